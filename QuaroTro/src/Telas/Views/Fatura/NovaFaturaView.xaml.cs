using CydaTro.Objetos;
using QuaroTro.Telas.ViewModels.Fatura;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Fatura
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NovaFaturaView : ContentView
    {
        public NovaFaturaView()
        {
            InitializeComponent();
        }

        // A tap on an installment opens its receipt popup.
        private void Parcela_Tapped(object sender, System.EventArgs e)
        {
            ((NovaFaturaViewModel)BindingContext).ShowPopupRecebimento(((Pagamento)((BindableObject)sender).BindingContext).NumeroParcela);
        }
    }
}
