/*
 * Sync status list that opens the detail screen for a tapped row and then clears the selection.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using QuaroTro.Telas.ViewModels.Sync;
using QuaroTro.Telas.ViewModels;
using QuaroTro.Telas.Models;
using QuaroTro.Util;

namespace QuaroTro.Telas.Views.Sync
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SyncView : ContentView
    {
        private SyncViewModel ViewModel => BindingContext as SyncViewModel;

        public SyncView()
        {
            InitializeComponent();
        }

        void ListView_ItemSelected(object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem is object)
            {
                var itemEscolhido = e.SelectedItem as CelulaGenericaViewModel;

                // The row's Objeto is sent as a string key for the status, so a null Objeto throws
                // here.
                ViewModel.ShowDetalhesStatus(itemEscolhido.Objeto.ToString());
                (sender as ListView).SelectedItem = null;
            }
        }
    }
}
