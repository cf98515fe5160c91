/*
 * Code-behind for a history search list that passes list events to the
 * BuscaHistoricoTarefaViewModel taken from BindingContext. Each CelulaTarefaHistoricoViewModel
 * that appears hands its Historico to PagineAsync, and a tapped one hands its Historico to
 * TrateHistoricoSelecionado before the selection is cleared.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Agenda;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Agenda
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BuscaHistoricoTarefaView : ContentView
    {
        /// <summary>
        /// Read from BindingContext on every access; it is null when the context is of another
        /// type.
        /// </summary>
        private BuscaHistoricoTarefaViewModel ViewModel => BindingContext as BuscaHistoricoTarefaViewModel;

        public BuscaHistoricoTarefaView()
        {
            InitializeComponent();
        }

        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var cell = e.Item as CelulaTarefaHistoricoViewModel;
            if (cell != null)
            {
                // Runs for every history cell that appears, not only the last one, and passes that
                // cell's Historico.
                ViewModel.PagineAsync(cell.Historico);
            }
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null && e.SelectedItem is CelulaTarefaHistoricoViewModel)
            {
                var cell = e.SelectedItem as CelulaTarefaHistoricoViewModel;
                // The selection is cleared after handling so that tapping the same row again
                // raises ItemSelected. The clearing re-enters this handler with a null item, which
                // the check above skips.
                ViewModel.TrateHistoricoSelecionado(cell.Historico);
                (sender as ListView).SelectedItem = null;
            }
        }
    }
}
