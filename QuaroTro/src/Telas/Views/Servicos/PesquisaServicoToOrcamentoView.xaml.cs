/*
 * Service search list used while building a quote. Scrolling, the search bar and the plus and
 * minus taps on each cell are passed to PesquisaServicosToOrcamentoViewModel, and quantity changes
 * go through AddRemoveServicoAsync. Before any change, the cell's discount type and value are
 * copied onto the service object so the view model receives them together with the new quantity.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using QuaroTro.Telas.ViewModels.Servicos;
using QuaroTro.Telas.ViewModels;
using QuaroTro.Telas.Models;

namespace QuaroTro.Telas.Views.Servicos
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PesquisaServicoToOrcamentoView : ContentView
    {
        public PesquisaServicosToOrcamentoViewModel ViewModel => BindingContext as PesquisaServicosToOrcamentoViewModel;

        public PesquisaServicoToOrcamentoView()
        {
            InitializeComponent();
        }

        void ListView_ItemAppearing(System.Object sender, Xamarin.Forms.ItemVisibilityEventArgs e)
        {
            // Each appearing cell is offered to the view model, which decides whether to fetch the
            // next page; the call is not awaited, and items that are not CelulaOrcamentoViewModel
            // arrive as null.
            ViewModel?.PagineAsync(e.Item as CelulaOrcamentoViewModel);
        }

        async void OnSearchBarButtonPressed(object sender, EventArgs args)
        {
            await ViewModel.AutoComplete();
        }

        async void VelneviaEntry_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            // Only clearing the text reruns the autocomplete, so emptying the box reloads the list
            // while ordinary typing does not.
            if (string.IsNullOrEmpty(e.NewTextValue))
                await ViewModel.AutoComplete();
        }

        async void TapRemoveQtdeProduto_Tapped(Object sender, EventArgs e)
        {
            var celulaOrc = ((QuaroTro.Telas.Componentes.Forms.VelneviaClique)sender).BindingContext as CelulaOrcamentoViewModel;
            // The cell's Objeto is cast directly to Servicos, so any other object type throws
            // InvalidCastException here.
            var servico = (CydaTro.Objetos.Servicos)celulaOrc.Objeto;
            // The discount is copied even when the cell cannot be edited, so the service object
            // always reflects the cell's current discount.
            servico.TipoDesconto = celulaOrc.TipoDesconto;
            servico.ValorDesconto = celulaOrc.ValorDesconto;
            if (celulaOrc.PodeEditar)
            {
                // Quantidade is converted to short, so values beyond the short range throw
                // OverflowException.
                short qtde = Convert.ToInt16(celulaOrc.Quantidade);
                // The quantity never drops below zero: 1 becomes 0, and 0 stays 0 but is still
                // sent to the view model.
                if (qtde > 0)
                    qtde = (short)(qtde - 1);
                await ViewModel.AddRemoveServicoAsync(servico, qtde);
            }
        }


        async void TapAdicioneQtdeProduto_Tapped(Object sender, EventArgs e)
        {
            var celulaOrc = ((QuaroTro.Telas.Componentes.Forms.VelneviaClique)sender).BindingContext as CelulaOrcamentoViewModel;
            var servico = (CydaTro.Objetos.Servicos)celulaOrc.Objeto;
            servico.TipoDesconto = celulaOrc.TipoDesconto;
            servico.ValorDesconto = celulaOrc.ValorDesconto;
            if (celulaOrc.PodeEditar) {
            short qtde = Convert.ToInt16(celulaOrc.Quantidade);
            // No upper limit is checked here: 3 becomes 4, and the short cast wraps past 32767.
            qtde = (short)(qtde + 1);
            await ViewModel.AddRemoveServicoAsync(servico, qtde);
                
            }
        }




        void ListView_ItemSelected(object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem is object)
            {
                var servicoEscolhido = e.SelectedItem as CelulaOrcamentoViewModel;
                    // Rows that cannot be edited are only deselected and are never passed to the
                    // view model.
                    if (servicoEscolhido.PodeEditar)
                    {
                        // The discount is copied onto objToServico, the object actually handed to
                        // TrateServicoEscolhido.
                        servicoEscolhido.objToServico.TipoDesconto = servicoEscolhido.TipoDesconto;
                        servicoEscolhido.objToServico.ValorDesconto = servicoEscolhido.ValorDesconto;
                        ViewModel.TrateServicoEscolhido(servicoEscolhido.objToServico);
                        (sender as ListView).SelectedItem = null;
                    }

                (sender as ListView).SelectedItem = null;


            }
        }



    }
}
