using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Agenda;

using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Agenda
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgendaEquipeShowTarefasView : ContentView
    {
        private AgendaEquipeShowTarefasViewModel ViewModel => BindingContext as AgendaEquipeShowTarefasViewModel;

        public AgendaEquipeShowTarefasView()
        {
            InitializeComponent();
        }

        private void entSearch_SearchButtonPressed(object sender, EventArgs e)
        {
            var ent1 = sender as Componentes.Forms.VelneviaSearch;
            ViewModel?.Pesquise(ent1.Text);
        }
        /// <summary>
        /// Reads the text from the sender rather than e.NewTextValue. Empty text searches with ""
        /// to reset the list.
        /// </summary>
        private void entSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            var ent1 = sender as Componentes.Forms.VelneviaSearch;
            if (string.IsNullOrEmpty(ent1.Text))
                ViewModel?.Pesquise("");
        }
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                // Selections of any other type are ignored but still cleared.
                if (e.SelectedItem is CelulaTarefaViewModel celulaTarefaViewModel)
                {
                    ViewModel?.TrateItemEscolhido(celulaTarefaViewModel);
                }
                ((ListView)sender).SelectedItem = null;
            }
        }
        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            try
            {
                // Skips paging while a load is running or the list is empty, so one scroll does
                // not queue overlapping page requests.
                if (ViewModel.IsBusy || ViewModel.itens.Count == 0)
                    return;

                var view = e.Item as CelulaTarefaViewModel;

                // Pages only when the appearing task has the same CodigoTarefa as the last item.
                // If the last item has no Tarefa, the comparison is against null.
                if (view.Tarefa.CodigoTarefa == ViewModel.itens.LastOrDefault()?.Tarefa?.CodigoTarefa)
                    ViewModel.PagineAsync();
            }
            catch (Exception)
            {

            }
        }
    }
}
