/*
 * Holds a link named LinkToUp and its accompanying Key string.
 */
namespace CydaTro.ObjetosJSON
{
    public class PreSignedUrl
    {
        public string LinkToUp { get; set; }

        public string Key { get; set; }
    }
}
