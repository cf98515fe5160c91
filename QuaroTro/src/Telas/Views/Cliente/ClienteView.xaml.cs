/*
 * Code-behind for the client list that adds search and incremental loading to the bound
 * ClienteViewModel. The search button and an emptied search box both call FiltrarCliente, and
 * picking a row opens the cell's Cliente through ShowDetalhesCliente. While the box is empty, the
 * last row appearing loads more clients in the background through MostreClientes.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels;

using CydaTro.Objetos;

using System;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Cliente
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClienteView : ContentView
    {
        /// <summary>
        /// List size when more clients were last requested; 0 means no request since the search was
        /// last cleared, so loading starts again after a reset.
        /// </summary>
        private int QtdGlobal = 0;
        private ClienteViewModel ViewModel => BindingContext as ClienteViewModel;

        public ClienteView()
        {
            InitializeComponent();
            
        }
        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                CelulaGenericaViewModel celulaViewModel = e.SelectedItem as CelulaGenericaViewModel;
                ViewModel.ShowDetalhesCliente(celulaViewModel.Objeto as CydaTro.Objetos.Cliente);
                ((ListView)sender).SelectedItem = null;
            }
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
                QtdGlobal = 0;
            }
        }

        #region Eventos de Scroll

        private void ListaClientes_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (string.IsNullOrEmpty(ent_search.Text))
            {
                var source = listViewCliente.ItemsSource as System.Collections.ObjectModel.ObservableCollection<CelulaGenericaViewModel>;
                if (e.Item == null || source == null || source.Count == 0)
                    return;
                // Example: with 20 rows and QtdGlobal at 0, showing row 20 loads more and sets
                // QtdGlobal to 20; row 20 appearing again does nothing until the count changes.
                if (e.Item == source[source.Count - 1] && (QtdGlobal != source.Count) && ViewModel.IsInfinityScroll)
                {
                    ShowClientesAppearingOuBusca(false, source);
                    QtdGlobal = source.Count;
                }
            }
        }
        private void ShowClientesAppearingOuBusca(bool Espera, System.Collections.ObjectModel.ObservableCollection<CelulaGenericaViewModel> source)
        {
            Task.Run(async () =>
            {
                if (Espera)
                {
                    await Task.Delay(200);
                }

                this.ViewModel.MostreClientes(null, source.Count, source);
            });
        }

        #endregion

    }
}
