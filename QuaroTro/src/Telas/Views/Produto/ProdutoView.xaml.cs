/*
 * Code-behind for the product catalogue list. A tapped row passes its ObjToProduto to
 * ProdutoViewModel and then clears the selection. Appearing rows drive paging. Searching runs
 * BusqueAsync in two cases: when the search bar is cleared, and when the search button is pressed
 * with some text.
 */
using QuaroTro.Telas.ViewModels.Produto;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Produto
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProdutoView : ContentView
    {
        private ProdutoViewModel ViewModel { get => BindingContext as ProdutoViewModel; }

        public ProdutoView()
        {
            InitializeComponent();
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                var item = e.SelectedItem as Models.CelulaFotoComTagViewModel;

                ViewModel?.TrateProdutoSelecionado(item.ObjToProduto);
                ((ListView)sender).SelectedItem = null;
            }
        }

        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // The task is not awaited. A row that is not a CelulaFotoComTagViewModel is passed on
            // as null.
            ViewModel?.PagineAsync(e.Item as Models.CelulaFotoComTagViewModel);
        }

        private async void VelneviaEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // This reads the SearchBar's own Text rather than the event's NewTextValue. Typing
            // "abc" does nothing here, while deleting down to "" runs BusqueAsync at once.
            if (string.IsNullOrEmpty((sender as SearchBar).Text))
            {
                if (ViewModel != null)
                    await ViewModel.BusqueAsync();
            }
        }

        private async void VelneviaSearch_SearchButtonPressed(object sender, EventArgs e)
        {
            // Pressing search with an empty box does nothing, since the text-changed handler above
            // already searched when the box was cleared.
            if (!string.IsNullOrEmpty((sender as SearchBar).Text))
            {
                if (ViewModel != null)
                    await ViewModel.BusqueAsync();
            }
        }
    }
}
