/*
 * Requests and reports app permissions on Android and iOS through one shared, lazily created
 * instance. CheckTodasAsPermissoes is the entry point. It picks the platform path, and each path
 * awaits its requests one after another, so only one prompt is pending at a time. Most calls go
 * through the IControladorPermissoes dependency service and are guarded by
 * UtilDependencyService.Instancia.isSafe; when that flag is false, the query methods return fixed
 * defaults instead of asking the device. On Android SDK 33 and above, Storage status goes through
 * CheckReadingAndWritingAsync and its media permission checks.
 */
using System;
using System.Threading.Tasks;
using QuaroTro.Controladores;
using QuaroTro.Services;
using QuaroTro.Telas.ViewModels;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using CydaTro;
using DeviceInfo = Xamarin.Essentials.DeviceInfo;
using DevicePlatform = Xamarin.Essentials.DevicePlatform;

namespace QuaroTro
{
    public class UtilPermissao
    {
        /// <summary>
        /// Backing store for Instancia; it stays null until the first access creates the instance,
        /// which later accesses reuse.
        /// </summary>
        private static UtilPermissao _Instancia { get; set; }

        public static UtilPermissao Instancia
        {
            get
            {
                if (_Instancia == null)
                {
                    _Instancia = new UtilPermissao();
                }

                return _Instancia;
            }
        }

        /// <summary>
        /// Any OS value other than Android takes the iOS path. Exceptions from either path are
        /// passed to UtilExcessao.TrateExcessao with false and are not rethrown, so callers can
        /// await this without their own try block.
        /// </summary>
        public async Task CheckTodasAsPermissoes()
        {
            try
            {
                if (UtilAmbiente.SistemaOperacional == Enumeradores.SO.Android)
                {
                    await CheckPermissoesAndroid();
                }
                else
                {
                    await CheckPermissoesIOS();
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e, false);
            }
        }

        /// <summary>
        /// Location is requested first, which also shows the location disclosure alert in
        /// SolicitePermissao; push notifications are requested only when isSafe is set.
        /// </summary>
        private async Task CheckPermissoesIOS()
        {
            await SolicitePermissao<LocationPermission>(Permission.Location, "O Velnevia precisa de acesso a sua localização");

            if (UtilDependencyService.Instancia.isSafe)
            {
                await Xamarin.Forms.DependencyService.Get<IControladorPermissoes>().SolicitePermissaoNotificacaoPush();
            }
        }

        /// <summary>
        /// Returns before any prompt when isSafe is false, so the later checks never run with their
        /// fixed defaults. The order is location, storage, camera, photos, phone, then file access,
        /// notifications, background data and battery optimization, each awaiting the one before.
        /// </summary>
        private async Task CheckPermissoesAndroid()
        {
            if (!UtilDependencyService.Instancia.isSafe)
                return;

            // localização
            if (DeviceInfo.Version <= new Version(11, 0))
            {
                await SolicitePermissao<LocationWhenInUsePermission>(Permission.LocationWhenInUse, "O Velnevia precisa de acesso a sua localização");
            }
            else
            {
                await SolicitePermissao<LocationAlwaysPermission>(Permission.LocationAlways, "O Velnevia precisa de acesso a sua localização");
            }

            await SolicitePermissao<StoragePermission>(Permission.Storage, "O Velnevia precisa acessar seus arquivos");
            await SolicitePermissao<CameraPermission>(Permission.Camera, "O Velnevia precisa de acesso a sua câmera");
            await SolicitePermissao<PhotosPermission>(Permission.Photos, "O Velnevia precisa de acesso a sua galeria");
            await SolicitePermissao<PhonePermission>(Permission.Phone, "O Velnevia precisa de acesso ao telefone");

            // Errors from the storage and media checks are swallowed here so the notification,
            // background data and battery steps still run.
            try
            {
                // ler e gravar arquivos
                await CheckReadingAndWritingAsync();
            }
            catch (Exception)
            {
            }

            // Avisa usuário sobre recebimento de notificações
            if (!await PodeNotificarPushAsync())
            {
                await UtilDisplayAlert.DisplayAlertOk("O Velnevia deseja lhe enviar notificações", false);
                await Xamarin.Forms.DependencyService.Get<IControladorPermissoes>().SolicitePermissaoNotificacaoPush();
            }
            
            // Avisa usuário sobre recebimento de dados em background dependendo da solicitação de permissão
            if (!await PodeDadosEmBackgroundAsync())
            {
                await UtilDisplayAlert.DisplayAlertOk("O Velnevia precisa ter acesso a dados móveis em segundo plano.", false);
                await Xamarin.Forms.DependencyService.Get<IControladorPermissoes>().SolicitePermissaoDadosBk();
            }

            // Avisa usuário sobre a otimização de bateria
            if (!IgnoraOtimizacaoDeBateria())
            {
                await UtilDisplayAlert.DisplayAlertOk("É preciso ignorar a otimação de bateria para o app Velnevia.", false);
                await Xamarin.Forms.DependencyService.Get<IControladorPermissoes>().SolicitePermissaoIgnorarOtimizacaoBateria();
            }
        }

        /// <summary>
        /// Write access is requested only after read is granted, so a denied read leaves
        /// statusWrite at Denied and the result false. On Android with SDK 33 or above, the storage
        /// result is replaced by the media read result, and the battery, camera, location and alarm
        /// checks run only for their side effects.
        /// </summary>
        public static async Task<bool> CheckReadingAndWritingAsync()
        {
            var granted = false;

            var statusRead = Xamarin.Essentials.PermissionStatus.Denied;
            var statusWrite = Xamarin.Essentials.PermissionStatus.Denied;

            statusRead = await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.StorageRead>();

            if (statusRead == Xamarin.Essentials.PermissionStatus.Granted)
            {
                statusWrite = await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.StorageWrite>();
            }

            if (statusRead == Xamarin.Essentials.PermissionStatus.Granted && statusWrite == Xamarin.Essentials.PermissionStatus.Granted)
            {
                 granted = true;
            }

            if(DeviceInfo.Platform == DevicePlatform.Android)
            {
                IPermissionService _permissionService =  Xamarin.Forms.DependencyService.Get<IPermissionService>();

                // On SDK 33 and above every check still runs, and the returned value is true
                // only when all three media read permissions are granted.
                if (_permissionService != null && _permissionService.GetSDKInt() >= 33)
                {
                    granted = await _permissionService.CheckAndRequestMediaImagesRead();
                    granted &= await _permissionService.CheckAndRequestMediaVideoRead();
                    granted &= await _permissionService.CheckAndRequestMediaAudioRead();
                    await _permissionService.CheckPermissionBatteryStatus();
                    await _permissionService.CheckPermissionCamera();
                    await _permissionService.CheckPermissionLocationAlways();
                    await _permissionService.CheckPermissionLocationWhenInUse();
                    await _permissionService.CheckPermissionLembretesAlarme();
                }
            }

            return granted;
        }

        public async Task<bool> PodeLerArquivo()
        {
            // Tests the Android OS major version rather than the SDK number: 13 and later go
            // through the media checks, and everything else asks for the Storage status.
            if (DeviceInfo.Platform == DevicePlatform.Android && DeviceInfo.Version.Major >= 13)
            {
                return await CheckReadingAndWritingAsync();
            }

            var status = await ObtenhaStatusPermissao<StoragePermission>(Permission.Storage);

            return status == PermissionStatus.Granted;
        }

        /// <summary>
        /// When isSafe is false this returns true, the same answer as an already ignored
        /// optimization, so no prompt follows.
        /// </summary>
        public bool IgnoraOtimizacaoDeBateria()
        {
            if (!UtilDependencyService.Instancia.isSafe)
                return true;

            return Xamarin.Forms.DependencyService.Get<IControladorPermissoes>().IgnoraOtimizacaoDeBateria();
        }

        public bool PermissaoNotificacaoAtivada()
        {
            if (!UtilDependencyService.Instancia.isSafe)
                return true;

            return Xamarin.Forms.DependencyService.Get<IControladorPermissoes>().PermissaoNotificacaoAtivada();
        }

        public async Task<bool> PodeDadosEmBackgroundAsync()
        {
            if (!UtilDependencyService.Instancia.isSafe)
                return true;

            return await Xamarin.Forms.DependencyService.Get<IControladorPermissoes>().PodeDadosBkAsync();
        }

        /// <summary>
        /// Unlike the battery and background data checks, this returns false when isSafe is false,
        /// so callers read it as not allowed.
        /// </summary>
        public async Task<bool> PodeNotificarPushAsync()
        {
            if (!UtilDependencyService.Instancia.isSafe)
                return false;

            return await Xamarin.Forms.DependencyService.Get<IControladorPermissoes>().PodeNotificarPushAsync();
        }

        /// <summary>
        /// Calls the controller's SolicitePermissaoNotificacaoTeste and returns its answer; it
        /// returns false without calling when isSafe is false.
        /// </summary>
        public async Task<bool> PodeNotificarPushTesteAsync()
        {
            if (!UtilDependencyService.Instancia.isSafe)
                return false;

            return await Xamarin.Forms.DependencyService.Get<IControladorPermissoes>().SolicitePermissaoNotificacaoTeste();
        }

        /// <summary>
        /// Returns false without prompting when isSafe is false. Only Permission.Location shows the
        /// extra disclosure alert first; in this class that value comes only from the iOS path,
        /// since the Android path passes LocationWhenInUse or LocationAlways.
        /// </summary>
        public async Task<bool> SolicitePermissao<T>(Permission P, string TextoJusticativa) where T : BasePermission, new()
        {
            if (!UtilDependencyService.Instancia.isSafe)
                return false;

            if (P == Permission.Location)
                await UtilDisplayAlert.DisplayAlertOk("Velnevia coleta dados de localização para melhorar sua experiência no aplicativo, promovendo check in e check out automáticos de tarefas. A localização é obtida mesmo com a aplicação encerrada, para garantir uma experiência contínua e surpreendente. \n\nO histórico de localização é salvo no sistema Velnevia, onde você pode obtê-lo com seu gerente.", false);

            return await Xamarin.Forms.DependencyService.Get<IControladorPermissoes>().SolicitePermissao<T>(P, TextoJusticativa);
        }

        /// <summary>
        /// True only for Granted; Denied, Unknown or any other status gives false.
        /// </summary>
        public async Task<bool> Pode<T>(Permission P) where T : BasePermission, new()
        {
            var status = await ObtenhaStatusPermissao<T>(P);

            return status == PermissionStatus.Granted;
        }

        /// <summary>
        /// On iOS the controller is asked directly, with no isSafe check. Elsewhere, Storage on SDK
        /// 33 and above maps the media check to Granted or Unknown, never Denied. Other permissions
        /// go to the controller when isSafe is set, and without it the result is Unknown.
        /// </summary>
        public async Task<PermissionStatus> ObtenhaStatusPermissao<T>(Permission P) where T : BasePermission, new()
        {
            if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
            {
                return await Xamarin.Forms.DependencyService.Get<IControladorPermissoes>().StatusPermissao<T>(P);
            }
            else
            {
                IPermissionService _permissionService = Xamarin.Forms.DependencyService.Get<IPermissionService>();

                // isSafe is tested first and && stops there, so GetSDKInt is not called when the
                // flag is false.
                if (UtilDependencyService.Instancia.isSafe && _permissionService.GetSDKInt() >= 33 && P == Permission.Storage)
                {
                    return (await CheckReadingAndWritingAsync()) ? PermissionStatus.Granted : PermissionStatus.Unknown;
                }

                if (UtilDependencyService.Instancia.isSafe)
                {
                    return await Xamarin.Forms.DependencyService.Get<IControladorPermissoes>().StatusPermissao<T>(P);
                }
            }

            return PermissionStatus.Unknown;
        }
    }
}
