/*
 * Code-behind for a notification list that passes list events to the NotificacoesViewModel held in
 * BindingContext. When a row is tapped, it hands over that row's notification and then clears the
 * selection. Each row that scrolls into view is also passed on, through ViewModel.Async.
 */
using QuaroTro.Telas.ViewModels.Notificacoes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Notificacoes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificacoesView : ContentView
    {
        /// <summary>
        /// Re-read from BindingContext on every access, so it is null whenever the context is not a
        /// NotificacoesViewModel.
        /// </summary>
        private NotificacoesViewModel ViewModel { get => BindingContext as NotificacoesViewModel; }

        public NotificacoesView()
        {
            InitializeComponent();
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                var item = e.SelectedItem as Models.CelulaNotificacaoViewModel;

                // Clearing SelectedItem raises ItemSelected again with a null item, which the
                // check above ignores. Clearing it also lets the same row be tapped again.
                ViewModel.TrateNotificacaoSelecionado(item.Notificacao);
                ((ListView)sender).SelectedItem = null;
            }
        }

        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item != null)
            {
                var item = e.Item as Models.CelulaNotificacaoViewModel;
                // This runs for every row that appears, not only the last one, and passes that
                // row's notification.
                ViewModel.Async(item.Notificacao);
            }
        }
    }
}
