/*
 * Code-behind for a payment-receipt popup that forwards UI events to the
 * PopupRecebimentoFaturaViewModel it reads from BindingContext. The checkbox calls
 * MarcarComoRecebido and each text change in the entry calls VerificaEdicaoValor. Closing by back
 * button or by a background tap first invokes the view model's PagamentoAction with null. Every
 * forward uses null-conditional calls, so nothing runs when the context is not that view model
 * type.
 */
using QuaroTro.Telas.Componentes.Forms;
using QuaroTro.Telas.ViewModels.ViewModelComponente;
using QuaroTro.Util;
using CydaTro;
using CydaTro.Objetos;
using Rg.Plugins.Popup.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Componentes.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PopupRecebimentoView : PopupPage
    {
        public PopupRecebimentoFaturaViewModel ViewModel => BindingContext as PopupRecebimentoFaturaViewModel;
        private string _TextoFormatado { get; set; } = "";

        public PopupRecebimentoView()
        {
            InitializeComponent();
            BindingContext = ViewModel;
        }

        protected override bool OnBackButtonPressed()
        {
            // Passes null, so the callback gets no payment value when the popup is dismissed
            // rather than completed.
            ViewModel?.PagamentoAction?.Invoke(null);
            return base.OnBackButtonPressed();
        }
        protected override bool OnBackgroundClicked()
        {
            ViewModel?.PagamentoAction?.Invoke(null);
            return base.OnBackgroundClicked();
        }

        private void CheckBox_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            ViewModel?.MarcarComoRecebido();
        }

        private void VelneviaEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            ViewModel?.VerificaEdicaoValor();
        }              
    }
}
