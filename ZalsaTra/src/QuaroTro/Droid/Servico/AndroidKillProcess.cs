using QuaroTro.Recursos;

namespace QuaroTro.Droid.Servico
{
    /// <summary>
    /// Closes the app by finishing the main activity and killing its own process.
    /// </summary>
    public class AndroidKillProcess : IAndroidKillProcess
    {
        public void CloseApp()
        {
            MainActivity.Activity?.Finish();
            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
        }
    }
}
