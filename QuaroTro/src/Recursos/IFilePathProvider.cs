/*
 * Contract with one method returning the folder path for certificate files.
 */
namespace QuaroTro.Recursos
{
    public interface IFilePathProvider
    {
        string GetCertificateFolderPath();
    }
}
