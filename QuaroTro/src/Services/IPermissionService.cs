/*
 * Permission queries, each returning a task of bool; CheckAndRequest members are paired with
 * CheckOnly counterparts for notifications and media images, video and audio.
 */
using System.Threading.Tasks;

namespace QuaroTro.Services
{
    public interface IPermissionService
    {
        Task<bool> CheckAndRequestPostNotifications();
        Task<bool> CheckOnlyPostNotifications();
        Task<bool> CheckAndRequestMediaImagesRead();
        Task<bool> CheckOnlyMediaImagesRead();
        Task<bool> CheckAndRequestMediaVideoRead();
        Task<bool> CheckOnlyMediaVideoRead();
        Task<bool> CheckAndRequestMediaAudioRead();
        Task<bool> CheckOnlyMediaAudioRead();
        Task<bool> CheckPermissionStorage();
        Task<bool> CheckPermissionCamera();
        Task<bool> CheckPermissionBatteryStatus();
        Task<bool> CheckPermissionLocationAlways();
        Task<bool> CheckPermissionLocationWhenInUse();
        Task<bool> CheckPermissionLembretesAlarme();
        Task<bool> CheckPermissionPhotos();
        /// <summary>
        /// The only synchronous member, returning an int rather than a task.
        /// </summary>
        int GetSDKInt();
    }
}
