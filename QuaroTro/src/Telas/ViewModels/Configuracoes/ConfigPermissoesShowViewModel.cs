/*
 * Drives the detail screen for one permission, selected by an integer index from 1 to 7: 1
 * location, 2 camera, 3 gallery, 4 phone, 5 files, 6 push notifications, 7 background data. The
 * constructor stores the index and starts StartAsync, which fills the title, the explanation, the
 * button visibility and the button text from the current permission state. The Permitir command
 * runs Permita, which dispatches the same index to a handler. The handler checks the permission,
 * requests it, and opens the permissions screen if that request fails. It then calls the static
 * ConfigPermissoesViewModel.Reload so the list screen is rebuilt with the new state. An index
 * outside 1–7 matches no case in either switch, so the screen stays empty and the button does
 * nothing.
 */
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Util;
using CydaTro;

namespace QuaroTro.Telas.ViewModels.Configuracoes
{
    public class ConfigPermissoesShowViewModel : BaseViewModel, INavegacaoView
    {
        /// <summary>
        /// StartAsync is not awaited, so the constructor returns before the permission checks
        /// finish; the bound properties are filled in later and reach the view through SetProperty.
        /// </summary>
        public ConfigPermissoesShowViewModel(int Item)
        {
            IndexItem = Item;
            StartAsync();
        }

        /// <summary>
        /// Must be one of the values 1–7 that the list screen gives its cells, because both
        /// switches below use it to choose the same permission.
        /// </summary>
        private int IndexItem { get; set; }

        private string _Titulo;
        public string Titulo
        {
            get { return _Titulo; }
            set { SetProperty(ref _Titulo, value); }
        }

        private string _Explicacao;
        public string Explicacao
        {
            get { return _Explicacao; }
            set { SetProperty(ref _Explicacao, value); }
        }

        /// <summary>
        /// Set to the negation of the permission check for every item except push;
        /// MostreNotificacoesPush always sets it to true.
        /// </summary>
        private bool _ShowPermitir;
        public bool ShowPermitir
        {
            get { return _ShowPermitir; }
            set { SetProperty(ref _ShowPermitir, value); }
        }

        private string _TextoBotao;
        public string TextoBotao
        {
            get { return _TextoBotao; }
            set { SetProperty(ref _TextoBotao, value); }
        }

        /// <summary>
        /// A new Command wrapping Permita is built on every read of the property.
        /// </summary>
        public Command Permitir
        {
            get
            {
                return new Command(Permita);
            }
        }

        /// <summary>
        /// The handlers are async void and return to this method at their first await. This catch
        /// therefore only sees exceptions raised before that point.
        /// </summary>
        private void Permita()
        {
            try
            {
                switch (IndexItem)
                {
                    case 1:
                        {
                            TrateItemGps();
                            break;
                        }
                    case 2:
                        {
                            TrateItemCamera();
                            break;
                        }
                    case 3:
                        {
                            TrateItemGaleria();
                            break;
                        }
                    case 4:
                        {
                            TrateItemLigacoes();
                            break;
                        }
                    case 5:
                        {
                            TrateItemArquivos();
                            break;
                        }
                    case 6:
                        {
                            TrateItemPush();
                            break;
                        }
                    case 7:
                        {
                            TrateItemDadosSegundoPlano();
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        public NavegacaoViewModel Navegacao { get; set; }
        /// <summary>
        /// Clears the second navigation button for this screen. Navegacao must be assigned before
        /// this runs, or the first line throws a NullReferenceException.
        /// </summary>
        public void PosConstrutor()
        {
            Navegacao.TextoSegundoBotao = string.Empty;
            Navegacao.SegundoBotao = null;
        }

        /// <summary>
        /// Only cases 6 and 7 are awaited here. The other Mostre methods are async void, so they
        /// return at their first await and their later exceptions do not reach this catch.
        /// </summary>
        private async Task StartAsync()
        {
            try
            {
                switch (IndexItem)
                {
                    case 1:
                        {
                            MostreGps();
                            break;
                        }
                    case 2:
                        {
                            MostreCamera();
                            break;
                        }
                    case 3:
                        {
                            MostreGaleria();
                            break;
                        }
                    case 4:
                        {
                            MostreTelefone();
                            break;
                        }
                    case 5:
                        {
                            MostreArquivos();
                            break;
                        }
                    case 6:
                        {
                            await MostreNotificacoesPush();
                            break;
                        }
                    case 7:
                        {
                            await MostreDadosEmSegundoPlanoAsync();
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// Acts only when background data is not allowed; if it is already allowed, the button
        /// press does nothing. Otherwise it shows an alert and asks the platform controller to
        /// request the permission. If that request fails and isSafe is true, it opens the
        /// permissions screen.
        /// </summary>
        private async void TrateItemDadosSegundoPlano()
        {
            bool Pode = await UtilPermissao.Instancia.PodeDadosEmBackgroundAsync();

            if (!Pode)
            {
                await UtilDisplayAlert.DisplayAlertOk("O Velnevia precisa ter acesso a dados móveis em segundo plano.", false);

                bool sucesso = await DependencyService.Get<Controladores.IControladorPermissoes>().SolicitePermissaoDadosBk();

                if (!sucesso && UtilDependencyService.Instancia.isSafe)
                {
                    await DependencyService.Get<Controladores.IControladorPermissoes>().AbraTelaDePermissoes();
                }

                // Runs whatever the outcome of the request, so the list is rebuilt with the
                // current state.
                ConfigPermissoesViewModel.Reload?.Invoke();
            }
        }

        /// <summary>
        /// Requests the permission when push is not allowed. When push is allowed, it sends a
        /// sample notification instead, which matches the "Exemplo" button text set by
        /// MostreNotificacoesPush.
        /// </summary>
        private async void TrateItemPush()
        {
            if (!await UtilPermissao.Instancia.PodeNotificarPushAsync())
            {
                await UtilDisplayAlert.DisplayAlertOk("O Velnevia deseja lhe enviar notificações", false);
                // The result of this request is not read. On iOS with isSafe true, the permissions
                // screen is opened right after, whether or not the request succeeded.
                await DependencyService.Get<Controladores.IControladorPermissoes>().SolicitePermissaoNotificacaoPush();

                if (UtilAmbiente.SistemaOperacional == Enumeradores.SO.IOS && UtilDependencyService.Instancia.isSafe)
                {
                    await DependencyService.Get<Controladores.IControladorPermissoes>().AbraTelaDePermissoes();
                }
                ConfigPermissoesViewModel.Reload?.Invoke();
            }
            else
            {
                if (UtilDependencyService.Instancia.isSafe)
                {
                    DependencyService.Get<Controladores.IControladorDeNotificacaoMobile>().NotifiqueExemplo();
                }
            }
        }

        /// <summary>
        /// Denied and Unknown trigger a request here, as with camera and gallery, so a location
        /// permission that has never been asked is also requested from this button.
        /// </summary>
        private async void TrateItemGps()
        {
            try
            {
                // Granted and any other status fall through without a request, so pressing the
                // button then has no effect.
                PermissionStatus statusPermissao = await UtilPermissao.Instancia.ObtenhaStatusPermissao<LocationPermission>(Permission.Location);//Check status
                if (statusPermissao == PermissionStatus.Denied || statusPermissao == PermissionStatus.Unknown)
                {
                    bool sucesso = await UtilPermissao.Instancia.SolicitePermissao<LocationPermission>(Permission.Location, "O Velnevia precisa de acesso a sua localização");
                    if (!sucesso)
                    {
                        // A failed request leaves the permission off, so the permissions screen is
                        // opened for the user to change it there.
                        await DependencyService.Get<Controladores.IControladorPermissoes>().AbraTelaDePermissoes();
                    }
                    ConfigPermissoesViewModel.Reload?.Invoke();
                }


            }
            catch (Exception ex)
            {
                // Unlike the other handlers, this one catches its own exceptions, including those
                // thrown after an await.
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Follows the same check, request and fallback steps as TrateItemGps, with the camera
        /// permission and without a local catch.
        /// </summary>
        private async void TrateItemCamera()
        {
            PermissionStatus statusPermissao = await UtilPermissao.Instancia.ObtenhaStatusPermissao<CameraPermission>(Permission.Camera);//Check status

            if (statusPermissao == PermissionStatus.Denied || statusPermissao == PermissionStatus.Unknown)
            {
                bool sucesso = await UtilPermissao.Instancia.SolicitePermissao<CameraPermission>(Permission.Camera, "O Velnevia precisa de acesso a sua câmera");
                if (!sucesso)
                {
                    await DependencyService.Get<Controladores.IControladorPermissoes>().AbraTelaDePermissoes();
                }
                ConfigPermissoesViewModel.Reload?.Invoke();
            }
        }

        /// <summary>
        /// Same steps as TrateItemCamera, applied to the photos permission.
        /// </summary>
        private async void TrateItemGaleria()
        {
            PermissionStatus statusPermissao = await UtilPermissao.Instancia.ObtenhaStatusPermissao<PhotosPermission>(Permission.Photos);//Check status

            if (statusPermissao == PermissionStatus.Denied || statusPermissao == PermissionStatus.Unknown)
            {
                bool sucesso = await UtilPermissao.Instancia.SolicitePermissao<PhotosPermission>(Permission.Photos, "O Velnevia precisa de acesso a sua galeria");
                if (!sucesso)
                {
                    await DependencyService.Get<Controladores.IControladorPermissoes>().AbraTelaDePermissoes();
                }
                ConfigPermissoesViewModel.Reload?.Invoke();
            }
        }

        /// <summary>
        /// Same steps as TrateItemCamera, applied to the phone permission; only the Android list
        /// offers this item.
        /// </summary>
        private async void TrateItemLigacoes()
        {
            PermissionStatus statusPermissao = await UtilPermissao.Instancia.ObtenhaStatusPermissao<PhonePermission>(Permission.Phone);//Check status
            if (statusPermissao == PermissionStatus.Denied || statusPermissao == PermissionStatus.Unknown)
            {
                bool sucesso = await UtilPermissao.Instancia.SolicitePermissao<PhonePermission>(Permission.Phone, "O Velnevia precisa de acesso ao telefone");
                if (!sucesso)
                {
                    await DependencyService.Get<Controladores.IControladorPermissoes>().AbraTelaDePermissoes();
                }
                ConfigPermissoesViewModel.Reload?.Invoke();
            }
        }

        /// <summary>
        /// Same steps as TrateItemCamera, applied to the storage permission; only the Android list
        /// offers this item.
        /// </summary>
        private async void TrateItemArquivos()
        {
            PermissionStatus statusPermissao = await UtilPermissao.Instancia.ObtenhaStatusPermissao<StoragePermission>(Permission.Storage);//Check status
            if (statusPermissao == PermissionStatus.Denied || statusPermissao == PermissionStatus.Unknown)
            {
                bool sucesso = await UtilPermissao.Instancia.SolicitePermissao<StoragePermission>(Permission.Storage, "O Velnevia precisa acessar seus arquivos");
                if (!sucesso)
                {
                    await DependencyService.Get<Controladores.IControladorPermissoes>().AbraTelaDePermissoes();
                }
                ConfigPermissoesViewModel.Reload?.Invoke();
            }
        }

        /// <summary>
        /// The texts are set before the await, so the title and explanation appear at once and the
        /// button appears once the check returns. For example, if Pode returns false, ShowPermitir
        /// becomes true and the button is shown.
        /// </summary>
        private async void MostreGps()
        {
            Titulo = "Localização";
            Explicacao = "O Velnevia precisa da sua localização, para check-in e check-out nas tarefas, cadastro de nova tarefa no local, etc.";

            bool PodeGps = await UtilPermissao.Instancia.Pode<LocationPermission>(Permission.Location);
            ShowPermitir = !PodeGps;
            // The text is padded with spaces on both sides, unlike the push and background data
            // buttons.
            TextoBotao = "  Permitir  ";
        }

        private async void MostreCamera()
        {
            Titulo = "Câmera";
            Explicacao = "O Velnevia precisa de acesso a sua câmera, para quando você for fazer um relatório de tarefas e precisar tirar um foto, etc.";

            bool Pode = await UtilPermissao.Instancia.Pode<CameraPermission>(Permission.Camera);
            ShowPermitir = !Pode;
            TextoBotao = "  Permitir  ";
        }

        private async void MostreGaleria()
        {
            Titulo = "Galeria";
            Explicacao = "O Velnevia precisa de acesso a sua galeria de fotos, para quando você for fazer um relatório de tarefas e precisar escolher uma foto, etc.";

            bool Pode = await UtilPermissao.Instancia.Pode<PhotosPermission>(Permission.Photos);
            ShowPermitir = !Pode;
            TextoBotao = "  Permitir  ";
        }

        private async void MostreTelefone()
        {
            Titulo = "Telefone";
            Explicacao = "O Velnevia precisa de acesso ao seu telefone, para quando você quiser fazer uma ligação para um cliente, etc.";

            bool Pode = await UtilPermissao.Instancia.Pode<PhonePermission>(Permission.Phone);
            ShowPermitir = !Pode;
            TextoBotao = "  Permitir  ";
        }

        private async void MostreArquivos()
        {
            Titulo = "Arquivos";
            Explicacao = "O Velnevia precisa de acesso aos seus arquivos, para quando você quiser anexar algo em uma tarefa ou cliente.";

            bool Pode = await UtilPermissao.Instancia.Pode<StoragePermission>(Permission.Storage);
            ShowPermitir = !Pode;
            TextoBotao = "  Permitir  ";
        }

        /// <summary>
        /// Keeps the button visible in both states. When push is already allowed the button becomes
        /// a sample trigger, and TrateItemPush then sends a sample notification.
        /// </summary>
        private async Task MostreNotificacoesPush()
        {
            Titulo = "Notificações de push";
            Explicacao = "O Velnevia deseja lhe enviar notificações de push, para quando você receber uma tarefa, etc.";

            ShowPermitir = true;
            if (await UtilPermissao.Instancia.PodeNotificarPushAsync())
            {
                TextoBotao = "Exemplo";
            }
            else
            {
                TextoBotao = "Permitir";
            }
        }

        /// <summary>
        /// Same pattern as the Mostre methods, using the background data check and the unpadded
        /// "Permitir" text.
        /// </summary>
        private async Task MostreDadosEmSegundoPlanoAsync()
        {
            Titulo = "Dados em segundo plano";
            Explicacao = "O Velnevia precisa de acesso aos dados móveis em segundo plano, para transmissão das informações.";

            bool Pode = await UtilPermissao.Instancia.PodeDadosEmBackgroundAsync();
            ShowPermitir = !Pode;
            TextoBotao = "Permitir";
        }
    }
}
