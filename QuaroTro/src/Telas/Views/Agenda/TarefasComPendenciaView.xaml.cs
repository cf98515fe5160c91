/*
 * Code-behind for the list of tasks with pending items. A tapped row, taken as a
 * CelulaTarefaExecucaoViewModel, is handed to TrateItemEscolhido, then the selection is cleared.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels;
using QuaroTro.Telas.ViewModels.Agenda;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Agenda
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TarefasComPendenciaView : ContentView
    {
        public TarefasComPendenciaViewModel ViewModel => BindingContext as TarefasComPendenciaViewModel;

        public TarefasComPendenciaView()
        {
            InitializeComponent();
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                var celula = e.SelectedItem as CelulaTarefaExecucaoViewModel;
                // The whole cell, not its task, is passed on. The clearing that follows re-raises
                // the event with null, which is skipped.
                ViewModel.TrateItemEscolhido(celula);
                (sender as ListView).SelectedItem = null;
            }
        }
    }
}
