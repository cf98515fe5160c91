/*
 * Code-behind for two help views that load their XAML; the sync view clears each list selection as
 * soon as it is made.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Agenda.Ajuda
{
    public partial class TarefaAjudaCheckinOutView : ContentView
    {
        public TarefaAjudaCheckinOutView()
        {
            InitializeComponent();
        }
    }


    public partial class TarefaAjudaSyncView : ContentView
    {
        public TarefaAjudaSyncView()
        {
            InitializeComponent();
        }


        #region Eventos de click
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection fires this handler again with null, which this check ignores.
            if (e.SelectedItem != null)
            {
                ((ListView)sender).SelectedItem = null;
            }
        }        
        #endregion Eventos de click
    }
}
