/*
 * Code-behind for a searchable equipment list of CelulaFotoComTagViewModel rows, which drives the
 * view model's MostreEquipamentos from three events. Pressing search runs it with the entry text.
 * Emptying the entry reruns it with an empty filter. When the last row appears while the entry is
 * empty and IsInfinityScroll is set, it is called with its third argument false. A tapped row
 * hands its EquipamentoFull to TrateEquipamentoSelecionado.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Agenda;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Agenda
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TarefaEquipamentosView : ContentView
    {
        TarefaEquipamentosViewModel View => BindingContext as TarefaEquipamentosViewModel;

        public TarefaEquipamentosView()
        {
            InitializeComponent();
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                var item = e.SelectedItem as CelulaFotoComTagViewModel;
                // Objeto is cast with as, so a non-EquipamentoFull object arrives as null. The
                // selection is cleared afterwards so the row can be tapped again.
                View.TrateEquipamentoSelecionado(item.Objeto as CydaTro.Objetos.Equipamentos.EquipamentoFull);
                (sender as ListView).SelectedItem = null;
            }
        }

        private void entSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only an emptied entry reloads here; typed text waits for the search button.
            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                View?.MostreEquipamentos("", false, true);
            }
        }

        private void OnSearchBarButtonPressed(object sender, EventArgs args)
        {
            View?.MostreEquipamentos(entSearch.Text, false, true);
        }

        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // Paging applies only to the unfiltered list; while a search term is present, reaching
            // the end loads nothing more.
            if (string.IsNullOrEmpty(entSearch.Text))
            {
                var listaProdutos = ListProdutos.ItemsSource as System.Collections.ObjectModel.ObservableCollection<CelulaFotoComTagViewModel>;
                if (e.Item != null && listaProdutos != null && listaProdutos.Count != 0)
                {
                    // The appearing item is compared by reference with the last row. With 20 rows,
                    // only the row at index 19 triggers a load.
                    if (e.Item == listaProdutos[listaProdutos.Count - 1] && View.IsInfinityScroll)
                    {
                        Task.Run(() => View.MostreEquipamentos("", false, false));
                    }
                }
            }
        }
    }
}
