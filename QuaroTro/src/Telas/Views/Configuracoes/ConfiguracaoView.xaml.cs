/*
 * Code-behind for the settings menu whose cells carry an int in Objeto. Picking a row passes that
 * int to the bound ConfiguracaoViewModel's TrateItemEscolhidoAsync. The selection is cleared right
 * after the call returns, without awaiting it.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Configuracoes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfiguracaoView : ContentView
    {
        private ConfiguracaoViewModel ViewModel => BindingContext as ConfiguracaoViewModel;
        public ConfiguracaoView()
        {
            InitializeComponent();
        }
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                CelulaGenericaViewModel celulaViewModel = e.SelectedItem as CelulaGenericaViewModel;
                ViewModel.TrateItemEscolhidoAsync((int)celulaViewModel.Objeto);

                ((ListView)sender).SelectedItem = null;
            }
        }
    }
}
