/*
 * Code-behind for a new-quote form that forwards control events to the NovoOrcamentoViewModel in
 * BindingContext. Text and focus changes on the entries trigger the view model's requester and
 * discount handling. Two radio buttons report which option is chosen, the client or the lead.
 */
using QuaroTro.Telas.ViewModels.Produto;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Produto
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NovoOrcamentoView : ContentView
    {
        public NovoOrcamentoViewModel ViewModel { get => BindingContext as NovoOrcamentoViewModel; }

        public NovoOrcamentoView()
        {
            InitializeComponent();
        }

        private void VelneviaEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // This runs on every keystroke; the null-conditional skips it until a view model is
            // bound.
            ViewModel?.TrateTxtChangeSolicitante();
        }

        private void VelneviaEntry_Unfocused(object sender, FocusEventArgs e)
        {
            ViewModel?.TrateDesconto();
        }

        private void RadioButton_Clicked_Cliente(object sender, System.EventArgs e)
        {
            RadioButton radioButton = (RadioButton)sender;

            if (radioButton.IsChecked)
            {
                // The handler acts only when the click leaves the button checked. The client radio
                // passes 0 and the lead radio below passes 1.
                ViewModel.ShowDadosRadioSelect(0, true);
            }
        }

        private void RadioButton_Clicked_Lead(object sender, System.EventArgs e)
        {
            RadioButton radioButton = (RadioButton)sender;

            if (radioButton.IsChecked)
            {
                ViewModel.ShowDadosRadioSelect(1, true);
            }
        }
    }
}
