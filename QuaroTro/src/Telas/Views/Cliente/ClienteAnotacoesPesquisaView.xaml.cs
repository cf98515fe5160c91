/*
 * Code-behind for a searched list of client notes that hands row events to the bound
 * ClienteAnotacoesPesquisaViewModel. Every row that scrolls into view passes its Anotacao to
 * PagineAsync, so the view model is called once for each appearing row, not only at the list's
 * end. A picked row passes its note to ShowAnotacao, and the selection is then cleared.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Clientes;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Cliente
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClienteAnotacoesPesquisaView : ContentView
    {
        private ClienteAnotacoesPesquisaViewModel ViewModel => BindingContext as ClienteAnotacoesPesquisaViewModel;
        public ClienteAnotacoesPesquisaView()
        {
            InitializeComponent();
        }
        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item != null)
            {
                var anotacaoViewModel = e.Item as CelulaAnotacaoClienteViewModel;
                ViewModel.PagineAsync(anotacaoViewModel.Anotacao);
            }
        }
        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                CelulaAnotacaoClienteViewModel celulaViewModel = e.SelectedItem as CelulaAnotacaoClienteViewModel;
                // Clearing the selection below re-raises ItemSelected with null, which the check
                // above ignores.
                ViewModel.ShowAnotacao(celulaViewModel.Anotacao);
                ((ListView)sender).SelectedItem = null;
            }
        }
    }
}
