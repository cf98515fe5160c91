/*
 * Code-behind for a photo list in the task report. A tapped row, taken as a CelulaImagemViewModel,
 * runs its own EditeOuDownload, and the selection is then cleared so the same row can be tapped
 * again.
 */
using QuaroTro.Telas.ViewModels.Agenda.Relatorio;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Agenda.Relatorio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TarefaRelatorioFotoView : ContentView
    {
        public TarefaRelatorioFotoViewModel ViewModel => BindingContext as TarefaRelatorioFotoViewModel;

        public TarefaRelatorioFotoView()
        {
            InitializeComponent();
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                var cell = e.SelectedItem as Models.CelulaImagemViewModel;
                // The action runs on the cell itself, not through the view model. Clearing the
                // selection afterwards re-enters this handler with null, which is skipped.
                cell.EditeOuDownload();
                (sender as ListView).SelectedItem = null;
            }
        }
    }
}
