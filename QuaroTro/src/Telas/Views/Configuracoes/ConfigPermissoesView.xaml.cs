/*
 * Code-behind for a permissions list whose cells carry an int in Objeto. Picking a row passes that
 * int to the bound ConfigPermissoesViewModel's TrateItemSelecionado and then clears the selection;
 * the null event this raises is ignored by the check.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Configuracoes;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Configuracoes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfigPermissoesView : ContentView
    {
        private ConfigPermissoesViewModel ViewModel => BindingContext as ConfigPermissoesViewModel;
        public ConfigPermissoesView()
        {
            InitializeComponent();
        }
        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                CelulaGenericaViewModel celulaViewModel = e.SelectedItem as CelulaGenericaViewModel;
                ViewModel.TrateItemSelecionado((int)celulaViewModel.Objeto);
                ((ListView)sender).SelectedItem = null;
            }
        }
    }
}
