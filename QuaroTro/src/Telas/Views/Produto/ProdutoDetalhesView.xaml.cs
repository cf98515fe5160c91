/*
 * Code-behind for a product detail view that forwards events to the ProdutoDetalhesViewModel in
 * BindingContext. A tapped row's Objeto, as an int, selects what TrateItemView shows. Losing focus
 * on the quantity editor passes its text on, and losing focus on the discount entry triggers
 * TrateDesconto.
 */
using QuaroTro.Telas.Componentes.Forms;
using QuaroTro.Telas.ViewModels.Produto;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Produto
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProdutoDetalhesView : ContentView
    {
        private ProdutoDetalhesViewModel ViewModel { get => BindingContext as ProdutoDetalhesViewModel; }

        public ProdutoDetalhesView()
        {
            InitializeComponent();
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                var item = e.SelectedItem as Models.CelulaGenericaViewModel;

                // Convert.ToInt32 is used rather than a cast, so any value convertible to int is
                // accepted, not only a boxed int.
                ViewModel?.TrateItemView(Convert.ToInt32(item.Objeto));
                ((ListView)sender).SelectedItem = null;
            }
        }

        private void VelneviaEditor_Unfocused(object sender, FocusEventArgs e)
        {
            // The editor's raw text is passed unchanged; any parsing is up to TrateQdeInformada.
            var val = sender as VelneviaEditor;

            ViewModel.TrateQdeInformada(val.Text);
        }

        private void VelneviaEntry_Unfocused(object sender, FocusEventArgs e)
        {
            ViewModel?.TrateDesconto();
        }
    }
}
