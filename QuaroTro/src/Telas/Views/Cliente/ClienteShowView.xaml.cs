/*
 * Code-behind for a client details view whose list cells carry an int in Objeto. Picking a row
 * passes that int to TrataItemSelecionado on the bound ClienteShowViewModel and then clears the
 * selection.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Cliente
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClienteShowView : ContentView
    {
        /// <summary>
        /// Re-read from BindingContext on each access.
        /// </summary>
        private ClienteShowViewModel ViewShow => BindingContext as ClienteShowViewModel;
        public ClienteShowView()
        {
            InitializeComponent();
        }
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                CelulaGenericaViewModel celula = e.SelectedItem as CelulaGenericaViewModel;
                ViewShow.TrataItemSelecionado((int)celula.Objeto);
                ((ListView)sender).SelectedItem = null;
            }
        }
    }
}
