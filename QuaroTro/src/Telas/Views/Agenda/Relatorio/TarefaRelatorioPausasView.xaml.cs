/*
 * Loads the XAML layout for the report's pauses view; no view model is resolved in this class.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Agenda.Relatorio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TarefaRelatorioPausasView : ContentView
    {
        public TarefaRelatorioPausasView()
        {
            InitializeComponent();
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
        }
    }
}
