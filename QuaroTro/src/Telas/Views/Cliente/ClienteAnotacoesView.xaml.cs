/*
 * Code-behind for a client notes list that hands row events to the bound
 * ClienteAnotacoesViewModel. A picked row sends its Anotacao to MostreAnotacao before the
 * selection is cleared. Every row that appears sends its note to PagineAsync, which the view model
 * gets once for each visible row.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Clientes;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Cliente
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClienteAnotacoesView : ContentView
    {
        private ClienteAnotacoesViewModel ViewModel => BindingContext as ClienteAnotacoesViewModel;
        public ClienteAnotacoesView()
        {
            InitializeComponent();
        }
        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                CelulaAnotacaoClienteViewModel celulaViewModel = e.SelectedItem as CelulaAnotacaoClienteViewModel;
                ViewModel.MostreAnotacao(celulaViewModel.Anotacao);
                ((ListView)sender).SelectedItem = null;
            }
        }
        void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // The sender test limits paging calls to events raised by a ListView.
            if (e.Item != null && sender is ListView)
            {
                var anotacaoViewModel = e.Item as CelulaAnotacaoClienteViewModel;
                ViewModel.PagineAsync(anotacaoViewModel.Anotacao);
            }
        }
    }
}
