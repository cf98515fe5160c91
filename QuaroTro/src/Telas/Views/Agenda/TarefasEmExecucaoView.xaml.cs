/*
 * Code-behind for the list of tasks in execution. A tapped CelulaTarefaExecucaoViewModel goes to
 * the view model's TrateTarefaSelecionada, after which the selection is reset.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels;
using QuaroTro.Telas.ViewModels.Agenda;
using QuaroTro.Util;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Agenda
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TarefasEmExecucaoView : ContentView
    {
        public TarefasEmExecucaoViewModel ViewModel => BindingContext as TarefasEmExecucaoViewModel;

        public TarefasEmExecucaoView()
        {
            InitializeComponent();
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                var celula = e.SelectedItem as CelulaTarefaExecucaoViewModel;
                // The whole cell is passed, and the selection is then cleared so the same row can
                // be tapped again.
                ViewModel.TrateTarefaSelecionada(celula);
                (sender as ListView).SelectedItem = null;
            }
        }
    }
}
