/*
 * Popup that creates its own view model and, when closed by the back button or by a tap outside
 * it, invokes the view model's Justificativa callback with an empty string before the base handler
 * runs.
 */
using QuaroTro.Telas.ViewModels.ViewModelComponente;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Componentes.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupJustificaPausaTarefa : PopupPage
    {
        PopupJustificaPausaTarefaViewModel ViewModel => BindingContext as PopupJustificaPausaTarefaViewModel;

        public PopupJustificaPausaTarefa()
        {
            InitializeComponent();

            BindingContext = new PopupJustificaPausaTarefaViewModel();
        }

        protected override bool OnBackButtonPressed()
        {
            // Runs only if the view model and a listener are both present, so whoever set
            // Justificativa gets an empty string for this dismissal.
            ViewModel?.Justificativa?.Invoke("");

            return base.OnBackButtonPressed();
        }

        protected override bool OnBackgroundClicked()
        {
            ViewModel?.Justificativa?.Invoke("");

            return base.OnBackgroundClicked();
        }
    }
}
