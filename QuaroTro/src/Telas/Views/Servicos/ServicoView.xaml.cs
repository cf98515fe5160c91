/*
 * Service list with search and paging. Selected rows, appearing rows and search bar events are
 * passed to ServicoViewModel, and each selection is cleared after it is handled.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using QuaroTro.Telas.ViewModels.Servicos;
using QuaroTro.Telas.Models;

namespace QuaroTro.Telas.Views.Servicos
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServicoView : ContentView
    {
        private ServicoViewModel ViewModel => BindingContext as ServicoViewModel;

        public ServicoView()
        {
            InitializeComponent();
        }

        void ListView_ItemSelected(object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem is object)
            {
                var servicosEscolhido = e.SelectedItem as CelulaGenericaViewModel;
                // The row is cast with as, so an item that is not CelulaGenericaViewModel throws
                // NullReferenceException when ObjToServico is read.
                ViewModel?.TrateServicoSelecionado(servicosEscolhido.ObjToServico);
                (sender as ListView).SelectedItem = null;
            }
        }

        void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // Each appearing row is offered for paging without awaiting; the view model decides
            // whether it is near the end.
            ViewModel?.PagineAsync(e.Item as CelulaGenericaViewModel);
        }

        async void VelneviaEntry_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            // Reads the SearchBar's Text rather than the event args; clearing the box reruns the
            // search so the full list comes back.
            if (string.IsNullOrEmpty((sender as SearchBar).Text))
            {
                if (ViewModel != null)
                    await ViewModel.BusqueAsync();
            }
        }

        async void VelneviaSearch_SearchButtonPressed(System.Object sender, System.EventArgs e)
        {
            // The search button is ignored for empty text, because the empty case is already
            // handled by TextChanged.
            if (!string.IsNullOrEmpty((sender as SearchBar).Text))
            {
                if (ViewModel != null)
                    await ViewModel.BusqueAsync();
            }
        }
    }
}
