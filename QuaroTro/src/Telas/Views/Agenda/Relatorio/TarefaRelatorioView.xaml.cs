/*
 * Code-behind that forwards a selected cell to the bound view model, then clears the selection,
 * and sizes the list to its content.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Agenda;
using System;
using System.Linq;
using Xamarin.Forms;

namespace QuaroTro.Telas.Views.Agenda.Relatorio
{
    public partial class TarefaRelatorioView : ContentView
    {
        public TarefaRelatorioViewModel ViewModel => BindingContext as TarefaRelatorioViewModel;
        public TarefaRelatorioView()
        {
            InitializeComponent();
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem re-raises this event with a null item, which this type check
            // skips.
            if (e.SelectedItem is CelulaGenericaViewModel celula)
            {
                ViewModel.ExecuteAcaoDaCelula(celula);

                // desseleciona a Lista
                (sender as ListView).SelectedItem = null;
            }
        }

        private void ListView_SizeChanged(object sender, EventArgs e)
        {
            var lista = sender as ListView;

            // Height becomes the sum of the realized cells' heights, so the list fits its content.
            if (lista != null)
                lista.HeightRequest = lista.TemplatedItems.Sum(x => x.Height);
        }
    }
}
