/*
 * Code-behind for the list of quotes. Appearing rows drive paging, and a tapped row passes its
 * Orcamento to ProdutoOrcamentoHomeViewModel before the selection is cleared. Every text change
 * runs autocomplete. All calls are skipped while no view model is bound.
 */
using QuaroTro.Telas.ViewModels.Produto;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace QuaroTro.Telas.Views.Produto
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProdutoOrcamentoHomeView : ContentView
    {
        private ProdutoOrcamentoHomeViewModel ViewModel { get => BindingContext as ProdutoOrcamentoHomeViewModel; }

        public ProdutoOrcamentoHomeView()
        {
            InitializeComponent();
        }

        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // The task from PagineAsync is not awaited, so the handler returns at once.
            ViewModel?.PagineAsync(e.Item as Models.CelulaResumoOrcamentoViewModel);
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                var item = e.SelectedItem as Models.CelulaResumoOrcamentoViewModel;

                ViewModel?.TrateOrcamentoEscolhido(item.Orcamento);
                ((ListView)sender).SelectedItem = null;
            }
        }

        private void VelneviaEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Unlike the product search views, this runs on every change, including non-empty
            // text, and the returned task is not awaited.
            ViewModel?.AutoCompleteAsync();
        }
    }
}
