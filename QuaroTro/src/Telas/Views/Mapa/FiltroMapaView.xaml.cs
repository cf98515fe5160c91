/*
 * Code-behind for a map filter list: each selected row holding a CelulaGenericaViewModel goes to
 * the view model's TrateItem, and the row is then deselected whatever its type.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Mapa;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Mapa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FiltroMapaView : ContentView
    {
        #region Propriedades
        public FiltroMapaViewModel ViewModel => BindingContext as FiltroMapaViewModel;
        #endregion

        public FiltroMapaView()
        {
            InitializeComponent();
        }

        #region Eventos da tela
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Skips the null-item event raised when the selection is cleared below.
            if (e.SelectedItem != null)
            {
                var itemGenericoVM = e.SelectedItem as CelulaGenericaViewModel;

                // Rows of other types are ignored but still deselected.
                if (itemGenericoVM != null)
                {
                    ViewModel.TrateItem(itemGenericoVM);
                }
                ((ListView)sender).SelectedItem = null;
            }

        }
        #endregion
    }
}
