// Stands in for Plugin.Permissions (CrossPermissions, BasePermission and its kinds, Abstractions). Every permission
// is granted unless the phone revoked it (Pacotes.Telefone.PermissoesRevogadas); asking for a revoked one shows the
// phone's Allow/Deny dialog.
using System.Threading.Tasks;
using Pacotes;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Camera,
        Location,
        LocationAlways,
        LocationWhenInUse,
        Phone,
        Photos,
        Storage
    }

    public enum PermissionStatus
    {
        Denied,
        Granted,
        Unknown
    }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : BasePermission, new();
        Task<PermissionStatus> RequestPermissionAsync<T>() where T : BasePermission, new();
        Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission);
    }
}

namespace Plugin.Permissions
{
    public abstract class BasePermission
    {
        protected BasePermission(Permission permission)
        {
            Permission = permission;
        }

        public Permission Permission { get; }
    }

    public class CameraPermission : BasePermission { public CameraPermission() : base(Permission.Camera) { } }
    public class LocationPermission : BasePermission { public LocationPermission() : base(Permission.Location) { } }
    public class LocationAlwaysPermission : BasePermission { public LocationAlwaysPermission() : base(Permission.LocationAlways) { } }
    public class LocationWhenInUsePermission : BasePermission { public LocationWhenInUsePermission() : base(Permission.LocationWhenInUse) { } }
    public class PhonePermission : BasePermission { public PhonePermission() : base(Permission.Phone) { } }
    public class PhotosPermission : BasePermission { public PhotosPermission() : base(Permission.Photos) { } }
    public class StoragePermission : BasePermission { public StoragePermission() : base(Permission.Storage) { } }

    public static class CrossPermissions
    {
        public static IPermissions Current { get; } = new PermissoesDoTelefone();

        sealed class PermissoesDoTelefone : IPermissions
        {
            public Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : BasePermission, new()
            {
                return Task.FromResult(Status(new T().Permission));
            }

            public Task<PermissionStatus> RequestPermissionAsync<T>() where T : BasePermission, new()
            {
                var permissao = new T().Permission;
                if (Status(permissao) == PermissionStatus.Granted)
                    return Task.FromResult(PermissionStatus.Granted);

                var resultado = new TaskCompletionSource<PermissionStatus>();
                Telefone.Abra(new Dialogo("confirmacao", "Permissão", "Permitir que o app use: " + permissao + "?", new[] { "Permitir", "Negar" }, false, resposta =>
                {
                    if (resposta == "Permitir")
                        lock (Telefone.PermissoesRevogadas) Telefone.PermissoesRevogadas.Remove(permissao);
                    resultado.TrySetResult(Status(permissao));
                }));
                return resultado.Task;
            }

            public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission)
            {
                return Task.FromResult(Status(permission) == PermissionStatus.Denied);
            }

            static PermissionStatus Status(Permission permissao)
            {
                lock (Telefone.PermissoesRevogadas)
                    return Telefone.PermissoesRevogadas.Contains(permissao) ? PermissionStatus.Denied : PermissionStatus.Granted;
            }
        }
    }
}
