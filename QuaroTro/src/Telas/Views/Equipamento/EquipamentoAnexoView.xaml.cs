/*
 * Code-behind for a content view that lists equipment attachments; when a row is picked, it hands
 * the cell to the bound view model, then clears the selection.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QuaroTro.Telas.ViewModels.Equipamento;
using QuaroTro.Telas.Models;

namespace QuaroTro.Telas.Views.Equipamento
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EquipamentoAnexoView : ContentView
    {
        EquipamentoAnexoViewModel ViewModel => BindingContext as EquipamentoAnexoViewModel;

        public EquipamentoAnexoView()
        {
            InitializeComponent();
        }

        async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection below fires this handler again with a null item, which this
            // check skips.
            if (e.SelectedItem != null)
            {
                var celula = e.SelectedItem as CelulaGenericaViewModel;
                await ViewModel.TrateAnexoEscolhido(celula);
                ((ListView)sender).SelectedItem = null;
            }
        }
    }
}
