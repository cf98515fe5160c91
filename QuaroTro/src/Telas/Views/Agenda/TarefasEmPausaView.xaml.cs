/*
 * Code-behind for the list of paused tasks. A tapped CelulaTarefaExecucaoViewModel hands its
 * Tarefa to TrateTarefaEscolhida, then the selection is cleared.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QuaroTro.Telas.ViewModels.Agenda;
using QuaroTro.Telas.Models;

namespace QuaroTro.Telas.Views.Agenda
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TarefasEmPausaView : ContentView
    {
        public TarefasEmPausaViewModel ViewModel => BindingContext as TarefasEmPausaViewModel;

        public TarefasEmPausaView()
        {
            InitializeComponent();
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                var celula = e.SelectedItem as CelulaTarefaExecucaoViewModel;
                // The null-conditional skips the call when BindingContext is not a
                // TarefasEmPausaViewModel, but the selection is still cleared.
                ViewModel?.TrateTarefaEscolhida(celula.Tarefa);
                (sender as ListView).SelectedItem = null;
            }
        }
    }
}
