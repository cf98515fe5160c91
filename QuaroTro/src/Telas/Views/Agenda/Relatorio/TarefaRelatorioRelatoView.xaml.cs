/*
 * Code-behind for the report's free-text account. When the editor loses focus, the view model's
 * AtualizeRelato runs.
 */
using QuaroTro.Telas.ViewModels.Agenda.Relatorio;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Agenda.Relatorio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TarefaRelatorioRelatoView : ContentView
    {
        public TarefaRelatorioRelatoViewModel ViewModel => BindingContext as TarefaRelatorioRelatoViewModel;

        public TarefaRelatorioRelatoView()
        {
            InitializeComponent();
        }

        private void VelneviaEditor_Unfocused(object sender, FocusEventArgs e)
        {
            // Runs once each time the editor loses focus, not on every text change.
            ViewModel.AtualizeRelato();
        }
    }
}
