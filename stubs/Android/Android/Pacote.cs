// Stand-in for Android.Content.PM, Android.Content.Res and Android.Database of Mono.Android: the
// installed app's package data, resources looked up by name, cursors.
using System;
using Android.Content;

namespace Android.Content.PM
{
    public class ApplicationInfo : Java.Lang.Object
    {
        public int Uid => 10123;
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1
    }

    [Flags]
    public enum PackageInfoFlags
    {
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; internal set; }
        public int VersionCode { get; internal set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        /// <summary>The app's version: the build of its last database script (595, 11.00.40).</summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) => new PackageInfo { VersionName = "11.00.40", VersionCode = 595 };

        public Intent GetLaunchIntentForPackage(string packageName)
        {
            var inicial = Hospedeiro.AtividadeInicial(AppDomain.CurrentDomain.GetAssemblies());
            return inicial == null ? null : new Intent(App.Application.Context, inicial);
        }
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public Util.DisplayMetrics DisplayMetrics { get; } = new Util.DisplayMetrics();

        /// <summary>No resource is packaged under a name here: 0, "not found".</summary>
        public int GetIdentifier(string name, string defType, string defPackage) => 0;
    }

    public class ColorStateList : Java.Lang.Object
    {
        public static ColorStateList ValueOf(Graphics.Color color) => new ColorStateList();
    }
}

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        bool MoveToFirst();
        int GetColumnIndex(string columnName);
        int GetColumnIndexOrThrow(string columnName);
        string GetString(int columnIndex);
        void Close();
    }
}

namespace Android.Util
{
    /// <summary>The screen is a baseline (mdpi) one: a dp is a pixel.</summary>
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density => 1f;
    }
}
