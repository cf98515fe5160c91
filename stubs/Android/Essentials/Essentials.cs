// Stand-in for Xamarin.Essentials (its Android implementation) on this machine: the members the app
// calls, working through the host (data folder, UI loop, the phone's position and picks).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    /// <summary>Kept in a file of the app's data folder (on a device: the keystore-backed preferences).</summary>
    public static class SecureStorage
    {
        static readonly object Trava = new object();

        static string Arquivo => Path.Combine(Hospedeiro.PastaDados, "securestorage.json");

        static Dictionary<string, string> Leia() => File.Exists(Arquivo) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(Arquivo)) : new Dictionary<string, string>();

        public static Task<string> GetAsync(string key)
        {
            lock (Trava)
                return Task.FromResult(Leia().TryGetValue(key, out var valor) ? valor : null);
        }

        public static Task SetAsync(string key, string value)
        {
            lock (Trava)
            {
                var valores = Leia();
                valores[key] = value;
                File.WriteAllText(Arquivo, JsonConvert.SerializeObject(valores));
            }
            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            lock (Trava)
            {
                var valores = Leia();
                var removeu = valores.Remove(key);
                File.WriteAllText(Arquivo, JsonConvert.SerializeObject(valores));
                return removeu;
            }
        }
    }

    public static class MainThread
    {
        public static bool IsMainThread => Hospedeiro.NaThreadDaUi;

        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread)
                action();
            else
                Hospedeiro.Poste(action);
        }

        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask)
        {
            if (IsMainThread)
                return funcTask();
            var feito = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
            Hospedeiro.Poste(async () =>
            {
                try
                {
                    await funcTask();
                    feito.SetResult(null);
                }
                catch (Exception ex)
                {
                    feito.SetException(ex);
                }
            });
            return feito.Task;
        }
    }

    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access) { NetworkAccess = access; }

        public NetworkAccess NetworkAccess { get; }
    }

    /// <summary>This machine reaches its servers: internet is available and never changes.</summary>
    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged { add { } remove { } }
    }

    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            Hospedeiro.Avise("Abrir: " + uri);
            return Task.CompletedTask;
        }
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred = 0,
        External = 1
    }

    public static class Browser
    {
        public static Task<bool> OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            Hospedeiro.Avise("Abrir no navegador: " + uri);
            return Task.FromResult(true);
        }
    }

    public static class Clipboard
    {
        public static Task SetTextAsync(string text)
        {
            Hospedeiro.Avise("Copiado: " + text);
            return Task.CompletedTask;
        }
    }

    public class ShareTextRequest
    {
        public string Text { get; set; }
        public string Uri { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            Hospedeiro.Avise($"Compartilhar: {request.Text} {request.Uri}".Trim());
            return Task.CompletedTask;
        }
    }

    public class EmailMessage
    {
        public List<string> To { get; set; }
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            Hospedeiro.Avise("E-mail para: " + string.Join("; ", message.To ?? new List<string>()));
            return Task.CompletedTask;
        }
    }

    public enum DistanceUnits
    {
        Kilometers = 0,
        Miles = 1
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double? Accuracy { get; set; }

        /// <summary>Haversine over the mean earth radius (6371 km), as Xamarin.Essentials does.</summary>
        public static double CalculateDistance(double latitudeStart, double longitudeStart, Location locationEnd, DistanceUnits units)
        {
            double rad(double g) => g * Math.PI / 180;
            var dLat = rad(locationEnd.Latitude - latitudeStart);
            var dLon = rad(locationEnd.Longitude - longitudeStart);
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(rad(latitudeStart)) * Math.Cos(rad(locationEnd.Latitude)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            var km = 6371 * 2 * Math.Asin(Math.Sqrt(a));
            return units == DistanceUnits.Miles ? km * 0.621371 : km;
        }
    }

    public enum GeolocationAccuracy
    {
        Default = 0,
        Best = 5
    }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
            DesiredAccuracy = accuracy;
            Timeout = timeout;
        }

        public GeolocationAccuracy DesiredAccuracy { get; }
        public TimeSpan Timeout { get; }
    }

    public static class Geolocation
    {
        /// <summary>The last position the phone gave; null when it gave none, as when no fix comes in time.</summary>
        public static Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            var posicao = Hospedeiro.Posicao;
            return Task.FromResult(posicao == null ? null : new Location(posicao.Latitude, posicao.Longitude) { Accuracy = posicao.Accuracy });
        }
    }

    public enum PermissionStatus
    {
        Unknown = 0,
        Denied = 1,
        Disabled = 2,
        Granted = 3,
        Restricted = 4
    }

    /// <summary>Every permission the app asks for is granted on this phone.</summary>
    public static class Permissions
    {
        public abstract class BasePermission
        {
        }

        public class LocationWhenInUse : BasePermission { }
        public class LocationAlways : BasePermission { }
        public class StorageRead : BasePermission { }
        public class StorageWrite : BasePermission { }

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() => Task.FromResult(PermissionStatus.Granted);

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() => Task.FromResult(PermissionStatus.Granted);
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string Nome;

        DevicePlatform(string nome) { Nome = nome; }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public bool Equals(DevicePlatform other) => Nome == other.Nome;
        public override bool Equals(object obj) => obj is DevicePlatform outra && Equals(outra);
        public override int GetHashCode() => Nome?.GetHashCode() ?? 0;
        public override string ToString() => Nome;

        public static bool operator ==(DevicePlatform a, DevicePlatform b) => a.Equals(b);
        public static bool operator !=(DevicePlatform a, DevicePlatform b) => !a.Equals(b);
    }

    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;

        public static Version Version => Version.TryParse(Android.OS.Build.VERSION.Release, out var v) ? v : new Version(int.Parse(Android.OS.Build.VERSION.Release), 0);
    }

    public static class VersionTracking
    {
        public static string CurrentVersion => Android.App.Application.Context.PackageManager.GetPackageInfo(Android.App.Application.Context.PackageName, 0).VersionName;
    }

    public class PickOptions
    {
        public static PickOptions Default => new PickOptions();
    }

    public class FileResult
    {
        public FileResult(string fullPath)
        {
            FullPath = fullPath;
            FileName = Path.GetFileName(fullPath);
        }

        public string FullPath { get; }
        public string FileName { get; }

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    public static class FilePicker
    {
        /// <summary>The picker stays open until the phone picks a file (Hospedeiro.EntregueArquivo); null if it cancels.</summary>
        public static async Task<FileResult> PickAsync(PickOptions options = null)
        {
            var caminho = await Hospedeiro.EscolhaArquivoAsync();
            return caminho == null ? null : new FileResult(caminho);
        }
    }

    public static class Platform
    {
        public static Android.App.Activity CurrentActivity => Hospedeiro.AtividadeCorrente;
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
    }

    public class FeatureNotEnabledException : InvalidOperationException
    {
    }

    public class PermissionException : UnauthorizedAccessException
    {
    }
}
