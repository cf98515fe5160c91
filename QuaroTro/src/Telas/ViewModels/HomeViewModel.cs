/*
 * Backs the home screen. It shows the agenda view as its content, starts a background service
 * environment, and reads two Android statuses (battery optimization and disabled push
 * notifications) into flags that drive a pending-permission banner. It also exposes bindable
 * busy-indicator and banner state. Each property raises change notification through SetProperty.
 * The commands open the main menu behind a re-entry flag, close the banner, or request a
 * permission and then re-read the status flags so the layout reflects the result.
 */
using QuaroTro.Controladores;
using CydaTro.Objetos;
using QuaroTro.Telas.ViewModels.Agenda;
using QuaroTro.Telas.Views;
using QuaroTro.Telas.Views.Agenda;
using QuaroTro.Telas.Views.Despesa;
using QuaroTro.Util;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels
{
    public class HomeViewModel : BaseViewModel
    {
        public HomeViewModel()
        {
     
            // The command's can-execute check reads the same EscolhendoMenu flag that
            // ShowMenuPrincipal sets while navigating.
            ShowMenu = new Command(ShowMenuPrincipal, PodeEscolherMenu);

            this.Conteudo = VelneviaNavegacao.ObtenhaView<AgendaViewModel, TarefaView>();

            // Fire-and-forget: the constructor does not wait for permission requests or service
            // startup, and exceptions from the task are not observed here.
            Task.Run(() => { InicieServico(); }).ConfigureAwait(false);

            // SetDadosLayout is async void, so the constructor returns before the status flags are
            // filled in. Bound views receive them later through property notifications.
            this.SetDadosLayout();

        }
        private void InicieServico()
        {

            DependencyService.Get<IControladorPermissoes>().SolicitePermissaoNotificacaoTeste();

            // The service environment is started only when isSafe is true; otherwise only the
            // notification permission request runs.
            if (UtilDependencyService.Instancia.isSafe)
                DependencyService.Get<IControladorDeAmbiente>().InicieAmbienteDeServico();
        }

        bool EscolhendoMenu { get; set; }

        public Command ShowMenu { get; set; }

        #region COMPONENTES

        private View _Conteudo;
        public View Conteudo
        {
            get => _Conteudo;
            set => SetProperty(ref _Conteudo, value);
        }
        

        #endregion

        #region METODOS
        private async void SetDadosLayout() {
            this.showOtimizacaoBateria = await AmbienteForms.Instancia.GetStatusOtimizacaoBateriaAndroid();
            this.showNotificacaoPush = await AmbienteForms.Instancia.GetStatusNotificacaoPushDesativadaAndroid();
            // For example, battery optimization true and push false gives showPermissaoPendente
            // true. It is false only when both statuses are false.
            this.showPermissaoPendente = this.showOtimizacaoBateria || this.showNotificacaoPush;
        }

        private async void ShowMenuPrincipal()
        {
            // Ignores a second tap while a menu push is still awaiting, so only one menu page is
            // pushed at a time.
            if (EscolhendoMenu)
                return;

            EscolhendoMenu = true;

            try
            {
                await VelneviaNavegacao.Push<MenuPrincipalViewModel, MenuPrincipalPage>();
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
            finally
            {
                // Reset in finally so a failed push, already shown by UtilEx, does not leave the
                // menu permanently blocked.
                EscolhendoMenu = false;
            }

        }

        private async void AddNovaDespesa()
        {
            var lTipoDespesa = await PesquisaItem.Instancia.PesquiseTipoDespesa();

            // A null result from the expense-type search stops here, before any navigation.
            if (lTipoDespesa == null)
                return;

            await VelneviaNavegacao.PushNavegacao<DespesaViewModel, DespesaEdicaoView>(true, lTipoDespesa, null, null);
        }

        private bool PodeEscolherMenu()
        {
            return !EscolhendoMenu;
        }

        #endregion

        #region BUSY
        public void SetBusy(bool busy, string txt)
        {
            try
            {
                showBusy = busy;
                // A null or empty text falls back to "Aguarde", so the busy overlay always has a
                // label.
                txtBusy = String.IsNullOrEmpty(txt) ? "Aguarde" : txt;
            }
            catch (Exception) { }
        }

        private bool _showBusy;
        public bool showBusy
        {
            get => _showBusy;
            set => SetProperty(ref _showBusy, value);
        }
        private string _txtBusy;
        public string txtBusy
        {
            get => _txtBusy;
            set => SetProperty(ref _txtBusy, value);
        }
        public void SetTextBusy(string txt)
        {
            // Text changes only while the busy indicator is shown; calls made while it is hidden
            // are dropped.
            if (showBusy) txtBusy = txt;
        }

        public void SetTxtBanner(string txt = "")
        {
            this.txtBanner = txt;
            // The banner is visible exactly when its text is non-empty, so clearing the text also
            // hides it.
            showBanner = String.IsNullOrEmpty(txt) ? false : true;
        }

        private string _txtBanner;
        public string txtBanner
        {
            get => _txtBanner;
            set => SetProperty(ref _txtBanner, value);
        }

        private bool _showBanner;
        public bool showBanner
        {
            get => _showBanner;
            set => SetProperty(ref _showBanner, value);
        }

        private bool _showOtimizacaoBateria;
        public bool showOtimizacaoBateria
        {
            get => _showOtimizacaoBateria;
            set => SetProperty(ref _showOtimizacaoBateria, value);
        }
       
        private bool _showNotificacaoPush;
        public bool showNotificacaoPush
        {
            get => _showNotificacaoPush;
            set => SetProperty(ref _showNotificacaoPush, value);
        }

        private bool _showPermissaoPendente;
        public bool showPermissaoPendente
        {
            get => _showPermissaoPendente;
            set => SetProperty(ref _showPermissaoPendente, value);
        }
        private void CloseBanner()
        {
            SetTxtBanner("");
        }

        /// <summary>
        /// Each read of this property builds a new Command instance.
        /// </summary>
        public Command FechaBanner { get => new Command(CloseBanner); }


        #endregion

        public Command ConfigOtimizacaoBateria { get => new Command(AbrirConfiguracaoOtimizacaoBateria); }

        private async void AbrirConfiguracaoOtimizacaoBateria()
        {
            await DependencyService.Get<IControladorPermissoes>().SolicitePermissaoIgnorarOtimizacaoBateria();
            // Runs after the permission request completes, so the refreshed flags can hide the
            // banner once the user has granted the exemption.
            this.SetDadosLayout();
        }
                
        public Command ConfigHabilitaNotificacaoPush { get => new Command(AbrirConfiguracaoNotificacaoPush); }    

        private async void AbrirConfiguracaoNotificacaoPush()
        {
            // Repeats InicieServico's sequence but awaits the permission request before starting
            // the service, then refreshes the flags.
            await DependencyService.Get<IControladorPermissoes>().SolicitePermissaoNotificacaoTeste();

            if (UtilDependencyService.Instancia.isSafe)
                DependencyService.Get<IControladorDeAmbiente>().InicieAmbienteDeServico();

            this.SetDadosLayout();
        }

    }
}
