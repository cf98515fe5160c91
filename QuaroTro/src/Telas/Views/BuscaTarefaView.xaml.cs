/*
 * Code-behind for a task search list whose view model is read from BindingContext. When the last
 * cell scrolls into view it asks the view model to load more tasks, and a tapped cell's task is
 * passed to the view model before the selection is cleared.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using QuaroTro.Telas.ViewModels;
using QuaroTro.Telas.Models;

namespace QuaroTro.Telas.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BuscaTarefaView : ContentView
    {
        public BuscaTarefaViewModel ViewModel => BindingContext as BuscaTarefaViewModel;

        public BuscaTarefaView()
        {
            InitializeComponent();
        }

        void ListView_ItemAppearing(System.Object sender, Xamarin.Forms.ItemVisibilityEventArgs e)
        {
            // Setting SelectedItem or recycling cells can raise this with a null item, so only
            // real items are checked.
            if(e.Item is object)
            {
                // The last-item check runs on a background task so scrolling is not held up, and
                // the refresh is posted back to the main thread.
                _ = Task.Factory.StartNew(() =>
                    {
                        if(ViewModel.ehUltimoItemListView(e.Item as CelulaTarefaViewModel))
                        {
                            Device.BeginInvokeOnMainThread(() =>
                                ViewModel.RefreshTasks?.Execute(null)
                            );
                        }
                    }
                );
            }            
        }

        void ListView_ItemSelected(object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            // Clearing the selection below raises ItemSelected again with null, which this guard
            // ignores.
            if (e.SelectedItem is object)
            {
                var celula = e.SelectedItem as CelulaTarefaViewModel;
                // The selection is reset afterwards so tapping the same row again still raises
                // ItemSelected.
                ViewModel.TrateTarefaSelecionada(celula.Tarefa);
                (sender as ListView).SelectedItem = null;
            }
        }
    }
}
