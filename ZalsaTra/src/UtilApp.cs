/*
 * Android helpers around the application context that read the package's version name and version
 * code and schedule a relaunch of the app.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;





public class UtilApp
{
    public static Context Contexto => Application.Context;
    /// <summary>
    /// Schedules the launch intent with an RTC alarm 3000 ms after UtilData.CurrentTimeMillis. It
    /// does not end the current process, and any error is ignored.
    /// </summary>
    public static void ReinicieApp()
    {
        try
        {
            Intent Intent = Contexto.PackageManager.GetLaunchIntentForPackage(Contexto.PackageName);
            // CancelCurrent replaces any pending intent that uses request code 0.
            PendingIntent mPendingIntent = PendingIntent.GetActivity(Contexto, 0, Intent, PendingIntentFlags.CancelCurrent);
            AlarmManager mgr = (AlarmManager)Contexto.GetSystemService(Context.AlarmService);
            mgr.Set(AlarmType.Rtc, UtilData.CurrentTimeMillis + 3000, mPendingIntent);
        }
        catch { }
    }

    public static string ObterNomeVersaoApp()
    {
        return Contexto.PackageManager.GetPackageInfo(Contexto.PackageName, 0).VersionName;
    }

    public static int ObterNumeroVersaoApp()
    {
        return Contexto.PackageManager.GetPackageInfo(Contexto.PackageName, 0).VersionCode;
    }
}
