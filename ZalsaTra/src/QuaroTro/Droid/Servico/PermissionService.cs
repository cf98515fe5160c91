using System.Threading.Tasks;

using Android;
using Android.Content.PM;
using AndroidX.Core.Content;

using QuaroTro.Services;

namespace QuaroTro.Droid.Servico
{
    /// <summary>
    /// Runtime permissions of the app. CheckOnly methods only read the state; the others ask the
    /// user through the main activity when the permission is not granted yet.
    /// </summary>
    public class PermissionService : IPermissionService
    {
        public Task<bool> CheckAndRequestPostNotifications() => CheckAndRequest(Manifest.Permission.PostNotifications);
        public Task<bool> CheckOnlyPostNotifications() => CheckOnly(Manifest.Permission.PostNotifications);
        public Task<bool> CheckAndRequestMediaImagesRead() => CheckAndRequest(Manifest.Permission.ReadMediaImages);
        public Task<bool> CheckOnlyMediaImagesRead() => CheckOnly(Manifest.Permission.ReadMediaImages);
        public Task<bool> CheckAndRequestMediaVideoRead() => CheckAndRequest(Manifest.Permission.ReadMediaVideo);
        public Task<bool> CheckOnlyMediaVideoRead() => CheckOnly(Manifest.Permission.ReadMediaVideo);
        public Task<bool> CheckAndRequestMediaAudioRead() => CheckAndRequest(Manifest.Permission.ReadMediaAudio);
        public Task<bool> CheckOnlyMediaAudioRead() => CheckOnly(Manifest.Permission.ReadMediaAudio);
        public Task<bool> CheckPermissionStorage() => CheckAndRequest(Manifest.Permission.ReadExternalStorage);
        public Task<bool> CheckPermissionCamera() => CheckAndRequest(Manifest.Permission.Camera);
        public Task<bool> CheckPermissionBatteryStatus() => CheckAndRequest(Manifest.Permission.BatteryStats);
        public Task<bool> CheckPermissionLocationAlways() => CheckAndRequest(Manifest.Permission.AccessBackgroundLocation);
        public Task<bool> CheckPermissionLocationWhenInUse() => CheckAndRequest(Manifest.Permission.AccessFineLocation);
        public Task<bool> CheckPermissionLembretesAlarme() => CheckAndRequest(Manifest.Permission.ScheduleExactAlarm);
        public Task<bool> CheckPermissionPhotos() => CheckAndRequest(Manifest.Permission.ReadMediaImages);

        public int GetSDKInt() => (int)Android.OS.Build.VERSION.SdkInt;

        Task<bool> CheckOnly(string permissao)
        {
            return Task.FromResult(ContextCompat.CheckSelfPermission(UtilApp.Contexto, permissao) == Permission.Granted);
        }

        async Task<bool> CheckAndRequest(string permissao)
        {
            if (await CheckOnly(permissao))
                return true;

            // Without the main activity there is no screen to ask from.
            var activity = MainActivity.Activity;
            if (activity == null)
                return false;

            return await activity.PecaPermissaoAsync(permissao);
        }
    }
}
