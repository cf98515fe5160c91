/*
 * Code-behind for a list of cells in a CollectionView. The selected CelulaGenericaViewModel holds
 * an int code in Objeto, which is passed to ExecuteAcaoDaCelula.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Agenda;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Agenda
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TarefaShowView : ContentView
    {
        TarefaShowViewModel ViewModel => BindingContext as TarefaShowViewModel;

        public TarefaShowView()
        {
            InitializeComponent();
        }

        private void CollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var item = e.CurrentSelection?.FirstOrDefault() as CelulaGenericaViewModel;
            if (item != null)
            {
                var acao = item.Objeto;
                // The (int) cast unboxes Objeto, so it must hold a boxed int. The selection is
                // cleared in every case, including an empty one, so the same cell can be chosen
                // again.
                ViewModel.ExecuteAcaoDaCelula((int)acao);
            }
            (sender as CollectionView).SelectedItem = null;
        }
    }
}
