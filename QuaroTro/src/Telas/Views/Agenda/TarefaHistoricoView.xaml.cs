/*
 * Code-behind for a task's history list, bound to TarefaHistoricoViewModel. Each appearing
 * CelulaTarefaHistoricoViewModel passes its Historico to PagineAsync, and a tapped one passes its
 * Historico to TrateHistoricoSelecionado.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Agenda;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Agenda
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TarefaHistoricoView : ContentView
    {
        /// <summary>
        /// Read from BindingContext on every access; it is null for any other context type.
        /// </summary>
        public TarefaHistoricoViewModel ViewModel => BindingContext as TarefaHistoricoViewModel;

        public TarefaHistoricoView()
        {
            InitializeComponent();
        }

        private void lstHistorico_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var cell = e.Item as CelulaTarefaHistoricoViewModel;
            if (cell != null)
            {
                // Called for every history cell that appears, not only the last one.
                ViewModel.PagineAsync(cell.Historico);
            }
        }

        private void lstHistorico_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if(e.SelectedItem != null && e.SelectedItem is CelulaTarefaHistoricoViewModel)
            {
                var cell = e.SelectedItem as CelulaTarefaHistoricoViewModel;
                // The selection is cleared afterwards so the same entry can be tapped again. The
                // null selection this causes re-enters the handler and fails the check.
                ViewModel.TrateHistoricoSelecionado(cell.Historico);
                (sender as ListView).SelectedItem = null;
            }
        }
    }
}
