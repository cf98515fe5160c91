/*
 * Code-behind that passes list selections to the bound view model: each selected cell's Objeto is
 * cast to int and handled, then the list's selection is cleared so the same row can be tapped
 * again.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Configuracoes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Configuracoes
{
    public partial class ConfigGpsView : ContentView {
        private ConfigGpsViewModel ViewModel => BindingContext as ConfigGpsViewModel;

        public ConfigGpsView()
        {
            InitializeComponent();
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises this event again with null; this check skips that
            // second call.
            if (e.SelectedItem != null)
            {
                CelulaGenericaViewModel itemSelecionado = e.SelectedItem as CelulaGenericaViewModel;
                ViewModel.TrateItemSelecionado((int)itemSelecionado.Objeto);
                (sender as ListView).SelectedItem = null;
            }
        }
    }
}
