/*
 * Code-behind for choosing products for a quote. Selecting a row, or tapping its minus and plus
 * controls, copies the cell's discount type and value onto its product before handing the product
 * to PesquisaProdutoToOrcamentoViewModel. Rows whose PodeEditar is false are ignored for changes.
 * Appearing rows drive paging, and the search button or a cleared search box rerun
 * AutoCompleteAsync.
 */
using QuaroTro.Telas.Componentes.Forms;
using QuaroTro.Telas.ViewModels.Produto;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Produto
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PesquisaProdutoToOrcamentoView : ContentView
    {
        public PesquisaProdutoToOrcamentoViewModel ViewModel { get => BindingContext as PesquisaProdutoToOrcamentoViewModel; }

        public PesquisaProdutoToOrcamentoView()
        {
            InitializeComponent();
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if(e.SelectedItem != null)
            {
                var item = e.SelectedItem as Models.CelulaOrcamentoViewModel;

                // Only editable cells reach TrateProdutoEscolhido, carrying the discount shown in
                // the cell. The selection is cleared in both branches, so a tap on a non-editable
                // row simply deselects it.
                if (item.PodeEditar)
                {
                    item.objToProduto.TipoDesconto = item.TipoDesconto;
                    item.objToProduto.ValorDesconto = item.ValorDesconto;

                    ViewModel.TrateProdutoEscolhido(item.objToProduto);
                    ((ListView)sender).SelectedItem = null;
                }
                ((ListView)sender).SelectedItem = null;
            }
        }

        private async void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // Paging is awaited only once a view model is bound; the row is passed as null when it
            // is not a CelulaOrcamentoViewModel.
            if (ViewModel != null)
                await ViewModel.PagineAsync(e.Item as Models.CelulaOrcamentoViewModel);
        }

        private async void OnSearchBarButtonPressed(object sender, EventArgs args)
        {
            await ViewModel.AutoCompleteAsync();
        }

        private async void VelneviaEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // As in the other search views, only an emptied box triggers AutoCompleteAsync while
            // typing.
            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                await ViewModel.AutoCompleteAsync();
            }
        }

        private async void TapRemoveQtdeProduto_Tapped(object sender, EventArgs e)
        {
            // The tapped control's BindingContext is the row's cell, and its Objeto is cast to the
            // Produto.
            var item = ((VelneviaClique)sender).BindingContext as Models.CelulaOrcamentoViewModel;
            var prod = (CydaTro.Objetos.Produtos.Produto)item.Objeto;

            // The discount fields are copied before the PodeEditar check, so they are set even
            // when the row cannot be edited.
            prod.TipoDesconto = item.TipoDesconto;
            prod.ValorDesconto = item.ValorDesconto;

            if (item.PodeEditar)
            {
                decimal qdeNova = Convert.ToDecimal(item.Quantidade);

                // The decrement stops at zero. For example, 3 becomes 2, while 0 stays 0 and 0 is
                // still sent to AddRemoveProdutoAsync.
                if (qdeNova > 0m)
                {
                    qdeNova -= 1;
                }

                await ViewModel.AddRemoveProdutoAsync(prod, qdeNova);
            }
        }

        private async void TapAdicioneQtdeProduto_Tapped(object sender, EventArgs e)
        {
            var item = ((VelneviaClique)sender).BindingContext as Models.CelulaOrcamentoViewModel;
            var prod = (CydaTro.Objetos.Produtos.Produto)item.Objeto;

            prod.TipoDesconto = item.TipoDesconto;
            prod.ValorDesconto = item.ValorDesconto;

            if (item.PodeEditar)
            {
                decimal qdeNova = Convert.ToDecimal(item.Quantidade);

                // There is no upper bound here; for example, 3 becomes 4.
                qdeNova += 1;

                await ViewModel.AddRemoveProdutoAsync(prod, qdeNova);
            }
        }
    }
}
