/*
 * Four photo-library access states, from undecided through denied and authorized to limited
 * access.
 */
namespace QuaroTro.EnumForms
{
    /// <summary>
    /// PhotoKit: PHAuthorizationStatus https://developer.apple.com/documentation/photokit/phauthorizationstatus
    /// </summary>
    public enum EnumPhotoAccessStatus
    {
        NotDetermined, 
        Denied,  
        Authorized, 
        Limited 
    }
}
