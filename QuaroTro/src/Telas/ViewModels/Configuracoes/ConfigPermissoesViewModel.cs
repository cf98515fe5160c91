/*
 * Builds the list of permission cells for the settings screen, one cell per permission, and
 * rebuilds it after changes. Each cell is tagged with the index 1–7 that
 * ConfigPermissoesShowViewModel uses. Its indicator is Go when the permission is allowed and Info
 * when it is not. Android gets seven cells in index order; any other system gets five, with no
 * phone or files cell and with background data placed before push. Selecting a cell pushes the
 * detail screen for that index. The detail screen calls the static Reload after a request, which
 * clears and refills this list.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Telas.Views.Configuracoes;
using QuaroTro.Util;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using CydaTro;

namespace QuaroTro.Telas.ViewModels.Configuracoes
{
    public class ConfigPermissoesViewModel : BaseViewModel, INavegacaoView
    {
        /// <summary>
        /// Filled by Start in a fixed order and cleared by ReloadPermissoesAsync; it is changed
        /// only through the AddSafeAsync and ClearSafeAsync helpers.
        /// </summary>
        public ObservableCollection<CelulaGenericaViewModel> ItensPermissao { get; set; }

        /// <summary>
        /// Builds a new Command wrapping PermitaTodas on each read.
        /// </summary>
        public Command Permitir
        {
            get { return new Command(PermitaTodas); }
        }

        /// <summary>
        /// Reload is static and shared, so the detail screen can refresh this list without holding
        /// a reference to it; it holds the list opened last.
        /// </summary>
        public static Action Reload { get; set; }

        public NavegacaoViewModel Navegacao { get; set; }

        public ConfigPermissoesViewModel()
        {
            ItensPermissao = new ObservableCollection<CelulaGenericaViewModel>();

            // Each new instance replaces the handler of the static Reload, so a Reload call reloads
            // only the list opened last and a closed one is not kept alive by it.
            Reload = async () => { await ReloadPermissoesAsync(); };
            // Start is async void, so the constructor returns while the cells are still being
            // added.
            Start();
        }

        public void PosConstrutor()
        {
            Navegacao.TextoSegundoBotao = string.Empty;
            Navegacao.SegundoBotao = null;
        }

        /// <summary>
        /// On Android it asks for every permission and rebuilds the list. On other systems it only
        /// opens the permissions screen and does not reload the list here. The trace action is
        /// recorded in both branches.
        /// </summary>
        public async void PermitaTodas()
        {
            if (UtilAmbiente.SistemaOperacional == Enumeradores.SO.Android)
            {
                await UtilPermissao.Instancia.CheckTodasAsPermissoes();
                await ReloadPermissoesAsync();
            }
            else
            {
                await DependencyService.Get<Controladores.IControladorPermissoes>().AbraTelaDePermissoes();
            }
            UtilTrace.Instancia.TraceAcao("Configurações/Permitir tudo");
        }

        /// <summary>
        /// The list is cleared before rebuilding. Start is not awaited, so this returns before the
        /// list is filled again.
        /// </summary>
        public async Task ReloadPermissoesAsync()
        {
            await ItensPermissao.ClearSafeAsync();
            Start();
        }

        /// <summary>
        /// Any system other than Android takes the iOS branch.
        /// </summary>
        private async void Start()
        {
            try
            {
                if (UtilAmbiente.SistemaOperacional == Enumeradores.SO.Android)
                {
                    await ShowPermissoesAndroid();
                }
                else
                {
                    await ShowPermissoesIOS();
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// The fourth argument of each cell is the index passed on selection. Here they come in the
        /// order 1, 2, 3, 7, 6, so indexes 4 and 5 are never offered.
        /// </summary>
        private async Task ShowPermissoesIOS()
        {

            bool PodeGps = await UtilPermissao.Instancia.Pode<LocationPermission>(Permission.Location);
            // For example, a location check returning true gives a Go indicator and false gives
            // Info; every cell below follows the same rule.
            await ItensPermissao.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica("", "Localização", "", 1, PodeGps ? Enumeradores.IndicadorCellView.Go : Enumeradores.IndicadorCellView.Info, ""));

            bool PodeCamera = await UtilPermissao.Instancia.Pode<CameraPermission>(Permission.Camera);
            await ItensPermissao.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica("", "Câmera", "", 2, PodeCamera ? Enumeradores.IndicadorCellView.Go : Enumeradores.IndicadorCellView.Info, ""));

            bool PodeGaleria = await UtilPermissao.Instancia.Pode<PhotosPermission>(Permission.Photos);
            await ItensPermissao.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica("", "Galeria", "", 3, PodeGaleria ? Enumeradores.IndicadorCellView.Go : Enumeradores.IndicadorCellView.Info, ""));

            bool PodeDados = await UtilPermissao.Instancia.PodeDadosEmBackgroundAsync();
            await ItensPermissao.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica("", "Dados em segundo plano", "", 7, PodeDados ? Enumeradores.IndicadorCellView.Go : Enumeradores.IndicadorCellView.Info, ""));

            bool PodeNotificacao = await UtilPermissao.Instancia.PodeNotificarPushAsync();
            await ItensPermissao.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica("", "Notificações de push", "", 6, PodeNotificacao ? Enumeradores.IndicadorCellView.Go : Enumeradores.IndicadorCellView.Info, ""));
        }

        /// <summary>
        /// Adds seven cells in index order 1 through 7, each awaited before the next, so the list
        /// fills from top to bottom.
        /// </summary>
        private async Task ShowPermissoesAndroid()
        {
            bool PodeGps = await UtilPermissao.Instancia.Pode<LocationPermission>(Permission.Location);
            await ItensPermissao.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica("", "Localização", "", 1, PodeGps ? Enumeradores.IndicadorCellView.Go : Enumeradores.IndicadorCellView.Info, ""));

            bool PodeCamera = await UtilPermissao.Instancia.Pode<CameraPermission>(Permission.Camera);
            await ItensPermissao.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica("", "Câmera", "", 2, PodeCamera ? Enumeradores.IndicadorCellView.Go : Enumeradores.IndicadorCellView.Info, ""));

            bool PodeGaleria = await UtilPermissao.Instancia.Pode<PhotosPermission>(Permission.Photos);
            await ItensPermissao.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica("", "Galeria", "", 3, PodeGaleria ? Enumeradores.IndicadorCellView.Go : Enumeradores.IndicadorCellView.Info, ""));

            bool PodeLigacoes = await UtilPermissao.Instancia.Pode<PhonePermission>(Permission.Phone);
            await ItensPermissao.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica("", "Ligações", "", 4, PodeLigacoes ? Enumeradores.IndicadorCellView.Go : Enumeradores.IndicadorCellView.Info, ""));

            bool PodeArquivos = await UtilPermissao.Instancia.Pode<StoragePermission>(Permission.Storage);
            await ItensPermissao.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica("", "Arquivos", "", 5, PodeArquivos ? Enumeradores.IndicadorCellView.Go : Enumeradores.IndicadorCellView.Info, ""));

            bool PodeNotificacao = await UtilPermissao.Instancia.PodeNotificarPushAsync();
            await ItensPermissao.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica("", "Notificações de push", "", 6, PodeNotificacao ? Enumeradores.IndicadorCellView.Go : Enumeradores.IndicadorCellView.Info, ""));

            bool PodeDados = await UtilPermissao.Instancia.PodeDadosEmBackgroundAsync();
            await ItensPermissao.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica("", "Dados em segundo plano", "", 7, PodeDados ? Enumeradores.IndicadorCellView.Go : Enumeradores.IndicadorCellView.Info, ""));
        }

        /// <summary>
        /// Index is the number stored on the selected cell and is handed to PushNavegacao with the
        /// detail view model and view types.
        /// </summary>
        public async void TrateItemSelecionado(int Index)
        {
            await VelneviaNavegacao.PushNavegacao<ConfigPermissoesShowViewModel, ConfigPermissoesShowView>(true, Index);
        }
    }
}
