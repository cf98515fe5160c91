/*
 * Popup that creates its own view model and reports false through the view model's Retorno
 * callback in three cases: the back button, a tap on the background, and a tap gesture handler.
 */
using QuaroTro.Telas.ViewModels.ViewModelComponente;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Componentes.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupMensagemIndiqueGanhe : PopupPage
    {
        public PopupMensagemIndiqueGanheViewModel ViewModel => BindingContext as PopupMensagemIndiqueGanheViewModel;

        public PopupMensagemIndiqueGanhe()
        {
            InitializeComponent();

            BindingContext = new PopupMensagemIndiqueGanheViewModel();
        }
        protected override bool OnBackButtonPressed()
        {
            // The false result is sent before the base handler decides how the back press is
            // handled.
            ViewModel?.Retorno?.Invoke(false);
            return base.OnBackButtonPressed();
        }

        protected override bool OnBackgroundClicked()
        {
            ViewModel?.Retorno?.Invoke(false);
            return base.OnBackgroundClicked();
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Unlike the two overrides, this handler only reports false and leaves any closing of
            // the popup to the Retorno listener or to other code.
            ViewModel?.Retorno?.Invoke(false);
        }
    }
}
