/*
 * Code-behind for a filter view that exposes its typed view model and strips periods from an entry
 * as its text changes.
 */
using QuaroTro.Telas.Componentes.Forms;
using QuaroTro.Telas.ViewModels.Agenda;
using Xamarin.Forms;

namespace QuaroTro.Telas.Views.Agenda
{
    public partial class TarefaFiltroGestorView : ContentView
    {
        public TarefaFiltroGestorViewModel ViewModel => BindingContext as TarefaFiltroGestorViewModel;

        public TarefaFiltroGestorView()
        {
            InitializeComponent();
        }

        private void VelneviaEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Setting Text re-raises this event, but the cleaned text has no period, so the
            // recursion stops.
            if (e.NewTextValue.Contains("."))
            {
                var item = (VelneviaEntry)sender;
                item.Text = item.Text.Replace(".", "")?.Trim();
            }
        }
    }
}
