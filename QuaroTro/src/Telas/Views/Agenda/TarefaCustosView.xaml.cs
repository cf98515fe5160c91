/*
 * Code-behind for the task costs form. When the entry loses focus, the view model's TrateDesconto
 * runs.
 */
using QuaroTro.Telas.ViewModels.Agenda;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Agenda
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TarefaCustosView : ContentView
    {
        public TarefaCustosViewModel ViewModel => BindingContext as TarefaCustosViewModel;

        public TarefaCustosView()
        {
            InitializeComponent();
        }

        private void VelneviaEntry_Unfocused(object sender, FocusEventArgs e)
        {
            // The null-conditional call skips TrateDesconto when BindingContext is not a
            // TarefaCustosViewModel.
            ViewModel?.TrateDesconto();
        }
    }
}
