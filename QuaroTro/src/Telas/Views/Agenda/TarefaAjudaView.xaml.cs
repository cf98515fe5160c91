/*
 * Code-behind for a help list whose cells carry an int in Objeto. Picking a row passes that int to
 * the bound TarefaAjudaViewModel's TrateItemEscolhido, then clears the selection so the row can be
 * chosen again.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Agenda;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Agenda
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TarefaAjudaView : ContentView
    {

        private TarefaAjudaViewModel ViewModel => BindingContext as TarefaAjudaViewModel;

        public TarefaAjudaView()
        {
            InitializeComponent();
        }

        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                CelulaGenericaViewModel celulaViewModel = e.SelectedItem as CelulaGenericaViewModel;
                ViewModel.TrateItemEscolhido((int)celulaViewModel.Objeto);
                ((ListView)sender).SelectedItem = null; ;
            }
        }
    }
}
