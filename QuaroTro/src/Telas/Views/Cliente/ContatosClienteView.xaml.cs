/*
 * Code-behind for a client contacts list. The search button and an emptied search box both call
 * FiltrarCliente on the bound ContatosClienteViewModel. Tapping a row only clears the selection,
 * so no row stays highlighted and nothing reaches the view model.
 */
using QuaroTro.Telas.ViewModels;

using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Cliente
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContatosClienteView : ContentView
    {
        private ContatosClienteViewModel ViewModel => BindingContext as ContatosClienteViewModel;
        public ContatosClienteView()
        {
            InitializeComponent();
        }
        private void OnSearchBarButtonPressed(object sender, EventArgs args)
        {
            ViewModel.FiltrarCliente();
        }
        private void VelneviaSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                this.ViewModel.FiltrarCliente();
            }
        }

        private void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null)
                return;
            ListView list = sender as ListView;
            if (list != null)
                list.SelectedItem = null;
        }
    }
}
