/*
 * Code-behind for a product's attachment list. A tapped row's cell is passed to
 * ProdutoDetalhesAnexosViewModel.TrateAnexoEscolhidoAsync, and the selection is cleared
 * afterwards.
 */
using QuaroTro.Telas.ViewModels.Produto;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Produto
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProdutoDetalhesAnexosView : ContentView
    {
        private ProdutoDetalhesAnexosViewModel ViewModel { get => BindingContext as ProdutoDetalhesAnexosViewModel; }

        public ProdutoDetalhesAnexosView()
        {
            InitializeComponent();
        }

        private async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                var item = e.SelectedItem as Models.CelulaGenericaViewModel;

                // The selection is cleared only after the awaited handling completes, so the row
                // stays selected meanwhile. If the call throws, the clear is not reached.
                await ViewModel.TrateAnexoEscolhidoAsync(item);
                ((ListView)sender).SelectedItem = null;
            }

        }
    }
}
