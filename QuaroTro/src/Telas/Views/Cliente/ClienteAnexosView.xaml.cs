/*
 * Code-behind for a client attachments list that passes the chosen cell to the bound
 * ClienteAnexosViewModel's TrateItemSelecionadoAsync.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Clientes;

using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Cliente
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClienteAnexosView : ContentView
    {
        public ClienteAnexosViewModel ViewModel => BindingContext as ClienteAnexosViewModel;
        public ClienteAnexosView()
        {
            InitializeComponent();
        }

        private async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                CelulaGenericaViewModel celulaViewModel = e.SelectedItem as CelulaGenericaViewModel;
                // The selection is cleared only after this awaited call finishes. Clearing it
                // re-raises the handler with a null item, which the check above ignores.
                await ViewModel.TrateItemSelecionadoAsync(celulaViewModel);
                ((ListView)sender).SelectedItem = null;
            }
        }
    }
}
