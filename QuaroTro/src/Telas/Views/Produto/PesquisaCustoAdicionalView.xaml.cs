/*
 * Code-behind for an additional-cost search list. Rows appearing on screen drive paging in
 * PesquisaCustoAdicionalViewModel. Both the search button and clearing the text run AutoComplete.
 */
using QuaroTro.Telas.ViewModels.Produto;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Produto
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PesquisaCustoAdicionalView : ContentView
    {
        public PesquisaCustoAdicionalViewModel ViewModel { get => BindingContext as PesquisaCustoAdicionalViewModel; }

        public PesquisaCustoAdicionalView()
        {
            InitializeComponent();
        }

        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // If the row is not a CelulaCheckBoxViewModel, the 'as' cast yields null and that null
            // is passed on.
            ViewModel?.PagineAsync(e.Item as Models.CelulaCheckBoxViewModel);
        }

        private void OnSearchBarButtonPressed(object sender, EventArgs args)
        {
            ViewModel.AutoComplete();
        }

        private void VelneviaEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only an empty or null text triggers the call. Typing does nothing until the button
            // is pressed, while clearing the box reruns AutoComplete at once.
            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                ViewModel.AutoComplete();
            }
        }
    }
}
