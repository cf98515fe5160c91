using QuaroTro.Telas.Views;
using System;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels
{
    /// <summary>
    /// ViewModel para a view de navegação
    /// </summary>
    public class NavegacaoViewModel : BaseViewModel
    {

        private Xamarin.Forms.ContentView _conteudo;
        private bool _visibilidadeAcaoVoltar;
        private bool _mostrarBarraDeStatus;
        private bool _visibilidadeSegundoBotao;
        private object _parametroSegundoBotao;
        private string _textoSegundoBotao;
        private Command _segundoBotao;
        private bool _showBarraDeNavegacao;

        private bool _showBusy;
        private string _txtBusy;

        private bool _showAlertaSemConexao;

        private string _txtBanner;
        private bool _showBanner;

        private bool _showOtimizacaoBateria;

        /// <summary>
        /// Construtor
        /// </summary>
        public NavegacaoViewModel()
        {
            // Every bar element starts visible, and the second button starts hidden.
            // InicieSegundoBotaoComMenu then makes it visible by setting its text.
            MostrarBarraDeStatus = true;
            VisibilidadeAcaoVoltar = true;
            VisibilidadeSegundoBotao = false;
            ShowBarraDeNavegacao = true;

            InicieSegundoBotaoComMenu();
            AcaoVoltar = o => Util.VelneviaNavegacao.Voltar();
            Voltar = new Command(o =>
            {
                ClicouVoltar?.Invoke();
                AcaoVoltar?.Invoke(o);
            });
            // async void called from the constructor, so showOtimizacaoBateria is set only after
            // the Android status returns. Until then it stays false.
            SetDadosLayout();
        }

        private async void SetDadosLayout()
        {
            showOtimizacaoBateria = await Util.AmbienteForms.Instancia.GetStatusOtimizacaoBateriaAndroid();
        }
        

        /// <summary>
        /// Ação do botão voltar: por padrão volta para a tela anterior
        /// </summary>
        public Action<object> AcaoVoltar { get; set; }

        /// <summary>
        /// Avisa que o botão voltar foi clicado, antes da ação de voltar
        /// </summary>
        public Action ClicouVoltar { get; set; }

        /// <summary>
        /// Comando do botão voltar da barra de navegação
        /// </summary>
        public Command Voltar { get; }

        /// <summary>
        /// Define a página associada à view de navegação
        /// </summary>
        public ContentPage Page { get; set; }

        /// <summary>
        /// Define o conteúdo que deve ser carregado na view de navegação
        /// </summary>
        public ContentView Conteudo
        {
            get { return _conteudo; }
            set
            {
                SetProperty(ref _conteudo, value);
            }
        }


        /// <summary>
        /// Define se a ação de voltar estará visível no controle da barra de navegação
        /// </summary>
        public bool VisibilidadeAcaoVoltar
        {
            get { return _visibilidadeAcaoVoltar; }
            set { SetProperty(ref _visibilidadeAcaoVoltar, value); }
        }

        /// <summary>
        /// Define se a barra de status, topo do Navegador deve mostrar ou não
        /// </summary>
        public bool MostrarBarraDeStatus
        {
            get { return _mostrarBarraDeStatus; }
            set { SetProperty(ref _mostrarBarraDeStatus, value); }
        }

        /// <summary>
        /// Define a visibilidade do segundo botão
        /// </summary>
        public bool VisibilidadeSegundoBotao
        {
            get { return _visibilidadeSegundoBotao; }
            set { SetProperty(ref _visibilidadeSegundoBotao, value); }
        }

        /// <summary>
        /// Define o parametro para o segundo botão
        /// </summary>
        public object ParametroSegundoBotao
        {
            get { return _parametroSegundoBotao; }
            set { SetProperty(ref _parametroSegundoBotao, value); }
        }

        /// <summary>
        /// Define o texto para o segundo botão
        /// </summary>
        public string TextoSegundoBotao
        {
            get { return _textoSegundoBotao; }
            set
            {
                // Visibility follows the text, and changes only when the text actually changes.
                // Empty or whitespace text hides the button.
                if (SetProperty(ref _textoSegundoBotao, value))
                {
                    VisibilidadeSegundoBotao = !string.IsNullOrWhiteSpace(value);
                }
            }
        }

        /// <summary>
        /// Define a ação para o segundo botão da barra de navegação
        /// </summary>
        public Command SegundoBotao
        {
            get { return _segundoBotao; }
            set { SetProperty(ref _segundoBotao, value); }
        }

        /// <summary>
        /// Define se a barra de navegação deve mostrar ou não
        /// </summary>
        public bool ShowBarraDeNavegacao
        {
            get { return _showBarraDeNavegacao; }
            set { SetProperty(ref _showBarraDeNavegacao, value); }
        }

        /// <summary>
        /// Define se deve ser mostrado status de busy na tela
        /// </summary>
        /// <param name="busy">True para mostrar, false para ocultar</param>
        /// <param name="txt">Texto que deve ser mostrado no BUSY</param>
        public void SetBusy(bool busy, string txt)
        {
            try
            {

                showBusy = busy;
                // A null or empty text falls back to "Aguarde".
                txtBusy = string.IsNullOrEmpty(txt) ? "Aguarde" : txt;

            }
            catch (Exception)
            {


            }
        }

        /// <summary>
        /// Define se deve ser mostrado status de busy na tela
        /// </summary>
        public bool showBusy
        {
            get { return _showBusy; }
            set { SetProperty(ref _showBusy, value); }
        }

        /// <summary>
        /// Define o texto para o status de busy
        /// </summary>
        public string txtBusy
        {
            get { return _txtBusy; }
            set { SetProperty(ref _txtBusy, value); }
        }


        /// <summary>
        /// Define se deve ser mostrado status de sem conexão na tela
        /// </summary>
        public bool showAlertaSemConexao
        {
            get { return _showAlertaSemConexao; }
            set { SetProperty(ref _showAlertaSemConexao, value); }
        }

        /// <summary>
        /// Define o texto do Busy
        /// </summary>
        public void SetTextBusy(string txt)
        {
            // Text changes are ignored while the busy overlay is hidden, so SetBusy must be called
            // first.
            if (showBusy)
            {
                txtBusy = txt;
            }
        }

        /// <summary>
        /// Define o status da conexão
        /// </summary>
        public void SetStatusConexao(bool Conectado)
        {
            // Only this method shows the alert. CloseStatus hides it until the next report of a
            // lost connection.
            showAlertaSemConexao = !Conectado;
        }

        /// <summary>
        /// Close do aviso de status da conexão
        /// </summary>
        public Command CloseStatusConexao
        {
            get
            {
                return new Command(CloseStatus);
            }
        }

        /// <summary>
        /// Close do aviso status da conexão
        /// </summary>
        private void CloseStatus()
        {
            showAlertaSemConexao = false;
        }

        /// <summary>
        /// Deixa ativo o botão de menu principal
        /// </summary>
        private void InicieSegundoBotaoComMenu()
        {
            TextoSegundoBotao = "Menu";

            // The can-execute check reads IsBusy, but Command only re-evaluates it when
            // ChangeCanExecute is called. This code never calls it.
            SegundoBotao = new Command(AbraMenu, (b) => { return !IsBusy; });
            
        }


        private async void AbraMenu(object obj)
        {
            IsBusy = true;
            try
            {
                // The navigation stack is cleared before the menu is pushed, so the menu is the
                // only page left on the stack.
                await Util.VelneviaNavegacao.LimpaPilhaDeNavegacao();
                await Util.VelneviaNavegacao.Push<MenuPrincipalViewModel, MenuPrincipalPage>(false);
            }
            finally
            {
                IsBusy = false;
            }
            
        }

        /// <summary>
        /// Inativa segundo botao
        /// </summary>
        public void DesabiliteSegundoBotao()
        {
            // Empty text hides the button through the TextoSegundoBotao setter. The no-op command
            // keeps a tap that is already bound harmless.
            TextoSegundoBotao = "";
            SegundoBotao = new Command(() => { });
        }


        /// <summary>
        /// Define o texto do banner e se o banner deve ser exibido
        /// </summary>
        public void SetTxtBanner(string txt = "")
        {
            txtBanner = txt;
            // The banner shows only for non-empty text. Calling with no argument hides it.
            showBanner = !string.IsNullOrEmpty(txt);

        }

        /// <summary>
        /// Define o texto do banner
        /// </summary>
        public string txtBanner
        {
            get { return _txtBanner; }
            set { SetProperty(ref _txtBanner, value); }
        }


        /// <summary>
        /// Define se o banner deve ser exibido ou não
        /// </summary>
        public bool showBanner
        {
            get { return _showBanner; }
            set { SetProperty(ref _showBanner, value); }
        }

        /// <summary>
        /// Ativa a configuração para otimização de bateria do sistema
        /// </summary>
        public bool showOtimizacaoBateria
        {
            get { return _showOtimizacaoBateria; }
            set { SetProperty(ref _showOtimizacaoBateria, value); }
        }


        /// <summary>
        /// Fecha o banner
        /// </summary>
        private void CloseBanner()
        {
            SetTxtBanner("");
        }


        /// <summary>
        /// Abre as configurações de otimização de bateria do android
        /// </summary>
        private async void AbrirConfiguracaoOtimizacaoBateria()
        {
            // After the permission request, the status is read again, so the prompt reflects what
            // the user chose in the settings.
            await Xamarin.Forms.DependencyService.Get<Controladores.IControladorPermissoes>().SolicitePermissaoIgnorarOtimizacaoBateria();

            var ativo = await Util.AmbienteForms.Instancia.GetStatusOtimizacaoBateriaAndroid();

            showOtimizacaoBateria = ativo;
        }

        /// <summary>
        /// Close do Banner
        /// </summary>
        public Command FechaBanner
        {
            get
            {
                return new Command(CloseBanner);
            }
        }

        /// <summary>
        /// Abrir configurções de otimização de bateria do sistema operacional
        /// </summary>
        public Command ConfigOtimizacaoBateria
        {
            get
            {
                return new Command(AbrirConfiguracaoOtimizacaoBateria);
            }
        }
    }
}
