/*
 * Code-behind for the report's mileage entry. Leaving the km field starts the view model's
 * UpdateQuilometragemAsync, so this handler runs once per exit from the field rather than per
 * keystroke.
 */
using QuaroTro.Telas.ViewModels.Agenda.Relatorio;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Agenda.Relatorio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TarefaRelatorioQuilometragemView : ContentView
    {
        public TarefaRelatorioQuilometragemViewModel ViewModel => BindingContext as TarefaRelatorioQuilometragemViewModel;

        public TarefaRelatorioQuilometragemView()
        {
            InitializeComponent();
        }

        private void EntKm_Unfocused(object sender, FocusEventArgs e)
        {
            // Started without awaiting, so the handler returns before the update finishes.
            ViewModel.UpdateQuilometragemAsync();
        }
    }
}
