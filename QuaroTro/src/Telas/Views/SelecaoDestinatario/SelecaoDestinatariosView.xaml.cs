using QuaroTro.Telas.ViewModels.ViewModelComponente;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.SelecaoDestinatario
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelecaoDestinatariosView : ContentView
    {
        private SelecaoDestinatariosViewModel ViewModel => BindingContext as SelecaoDestinatariosViewModel;

        public SelecaoDestinatariosView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (ViewModel != null)
                ViewModel.LimpaCampoTexto = () => entDestinatario.Text = string.Empty;
        }

        /// <summary>
        /// With text typed the second button adds it to the list; with the field empty it sends.
        /// </summary>
        private void entDestinatario_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (ViewModel?.Navegacao == null)
                return;

            ViewModel.Navegacao.TextoSegundoBotao = string.IsNullOrWhiteSpace(e.NewTextValue)
                ? SelecaoDestinatariosViewModel.NomeBotaoEnviar
                : SelecaoDestinatariosViewModel.NomeBotaoSelecionar;
            ViewModel.Navegacao.ParametroSegundoBotao = e.NewTextValue;
            ViewModel.AtribuiAcaoSegundoBotao();
        }
    }
}
