// Stand-in for Android.OS, Android.Net, Android.Telephony, Android.Provider and Android.Runtime of
// Mono.Android: this machine answers as an Android 13 phone with no SIM and no battery saver.
using System;
using System.IO;
using Android.Content;

namespace Android.OS
{
    public static class BatteryManager
    {
        public const string ExtraLevel = "level";
        public const string ExtraScale = "scale";
        public const string ExtraStatus = "status";
        public const string ExtraPlugged = "plugged";
    }

    public enum BatteryPlugged
    {
        Ac = 1,
        Usb = 2,
        Wireless = 4
    }

    public enum BatteryStatus
    {
        Unknown = 1,
        Charging = 2,
        Discharging = 3,
        NotCharging = 4,
        Full = 5
    }

    public enum BuildVersionCodes
    {
        O = 26,
        Q = 29,
        S = 31,
        Tiramisu = 33
    }

    public class Build
    {
        public static string Manufacturer => "Linux";
        public static string Model => System.Environment.MachineName;

        public class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
            public static string Release => "13";
        }
    }

    public static class Environment
    {
        public const string DirectoryDocuments = "Documents";
        public const string DirectoryDownloads = "Download";
        public const string DirectoryPictures = "Pictures";

        /// <summary>The shared storage: "armazenamento" under the data folder.</summary>
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Path.Combine(Hospedeiro.PastaDados, "armazenamento"));

        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(Path.Combine(ExternalStorageDirectory.AbsolutePath, type));
    }

    public class Looper : Java.Lang.Object
    {
        public static Looper MainLooper { get; } = new Looper();
    }

    [Flags]
    public enum WakeLockFlags
    {
        Partial = 1
    }

    public class PowerManager : Java.Lang.Object
    {
        public static PowerManager FromContext(Context context) => (PowerManager)context.GetSystemService(Context.PowerService);

        public bool IsPowerSaveMode => false;

        public bool IsIgnoringBatteryOptimizations(string packageName) => true;

        /// <summary>There is no sleep here: a wake lock holds nothing.</summary>
        public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag) => new WakeLock();

        public class WakeLock : Java.Lang.Object
        {
            public void Acquire() { }
            public void Release() { }
        }
    }

    public interface IBinder
    {
    }

    public static class Process
    {
        public static int MyPid() => System.Environment.ProcessId;

        /// <summary>Killing the app's own process ends the app: its activities and UI loop.</summary>
        public static void KillProcess(int pid)
        {
            if (pid == MyPid())
                Hospedeiro.Encerre();
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly System.Uri Valor;
        readonly string Texto;

        Uri(string texto)
        {
            Texto = texto;
            System.Uri.TryCreate(texto, UriKind.Absolute, out Valor);
        }

        public string Scheme => Valor?.Scheme ?? (Texto.Contains(':') ? Texto.Substring(0, Texto.IndexOf(':')) : null);
        public string Authority => Valor?.Authority;
        public string Path => Valor == null ? null : System.Uri.UnescapeDataString(Valor.AbsolutePath);

        public static Uri Parse(string uriString) => new Uri(uriString);

        public static Uri FromFile(Java.IO.File file) => new Uri(new System.Uri(file.AbsolutePath).AbsoluteUri);

        public static Uri FromParts(string scheme, string ssp, string fragment) => new Uri(scheme + ":" + ssp + (fragment == null ? "" : "#" + fragment));

        public override string ToString() => Texto;
    }

    public enum RestrictBackgroundStatus
    {
        Disabled = 1,
        Whitelisted = 2,
        Enabled = 3
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        public RestrictBackgroundStatus RestrictBackgroundStatus => RestrictBackgroundStatus.Disabled;
    }
}

namespace Android.Net.Wifi
{
    public class WifiInfo : Java.Lang.Object
    {
        /// <summary>What Android reports when no Wi-Fi network is known.</summary>
        public string SSID => "<unknown ssid>";
    }

    public class WifiManager : Java.Lang.Object
    {
        public WifiInfo ConnectionInfo { get; } = new WifiInfo();
    }
}

namespace Android.Telephony
{
    /// <summary>No SIM: no operator.</summary>
    public class TelephonyManager : Java.Lang.Object
    {
        public string NetworkOperatorName => "";
    }
}

namespace Android.Provider
{
    public class Settings
    {
        public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";
        public const string ActionAppNotificationSettings = "android.settings.APP_NOTIFICATION_SETTINGS";
        public const string ActionIgnoreBackgroundDataRestrictionsSettings = "android.settings.IGNORE_BACKGROUND_DATA_RESTRICTIONS_SETTINGS";
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
        public const string ActionManageOverlayPermission = "android.settings.action.MANAGE_OVERLAY_PERMISSION";
        public const string ActionRequestIgnoreBatteryOptimizations = "android.settings.REQUEST_IGNORE_BATTERY_OPTIMIZATIONS";
        public const string ExtraAppPackage = "android.provider.extra.APP_PACKAGE";

        public static bool CanDrawOverlays(Context context) => true;

        public class Secure
        {
            public const string AndroidId = "android_id";

            /// <summary>The android_id is made once per install (64 random bits in hex) and kept in the data folder.</summary>
            public static string GetString(ContentResolver resolver, string name)
            {
                if (name != AndroidId)
                    return null;
                var arquivo = Path.Combine(Hospedeiro.PastaDados, "android_id");
                lock (typeof(Secure))
                {
                    if (!File.Exists(arquivo))
                        File.WriteAllText(arquivo, Convert.ToHexString(BitConverter.GetBytes(Random.Shared.NextInt64())).ToLowerInvariant());
                    return File.ReadAllText(arquivo);
                }
            }
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Constructor)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }

        public string Name { get; }
        public bool DoNotGenerateAcw { get; set; }
    }

    public static class ResourceIdManager
    {
        /// <summary>Resource ids are fixed constants here; there is nothing to update.</summary>
        public static void UpdateIdValues() { }
    }
}
