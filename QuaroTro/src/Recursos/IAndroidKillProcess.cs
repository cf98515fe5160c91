/*
 * Contract with one method, CloseApp, for an implementation to close the app.
 */
namespace QuaroTro.Recursos
{
    public interface IAndroidKillProcess 
    {
        void CloseApp();
    }
}
