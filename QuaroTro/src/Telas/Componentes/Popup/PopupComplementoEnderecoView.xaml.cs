/*
 * Popup that creates its own view model and, when closed by the back button or by a tap outside
 * it, invokes the view model's Complemento callback with an empty string before the base handler
 * runs.
 */
using QuaroTro.Telas.ViewModels.ViewModelComponente;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Componentes.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupComplementoEnderecoView : PopupPage
    {
        public PopupComplementoEnderecoViewModel ViewModel => BindingContext as PopupComplementoEnderecoViewModel;

        public PopupComplementoEnderecoView()
        {
            InitializeComponent();

            BindingContext = new PopupComplementoEnderecoViewModel();
        }

        protected override bool OnBackButtonPressed()
        {
            // Runs only if the view model and a listener are both present, so a listener on
            // Complemento gets an empty string for this kind of dismissal.
            ViewModel?.Complemento?.Invoke("");

            return base.OnBackButtonPressed();
        }

        protected override bool OnBackgroundClicked()
        {
            ViewModel?.Complemento?.Invoke("");

            return base.OnBackgroundClicked();
        }
    }
}
