/*
 * Code-behind for a reminder list: a tapped row's cell view model yields a Lembretes value for the
 * binding context's TrateLembrete, then the selection is cleared.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Lembrete;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Lembrete
{
    public partial class LembreteView : ContentView
    {
        #region Propriedades
        /// <summary>
        /// Null when the binding context is not a LembreteViewModel.
        /// </summary>
        LembreteViewModel ViewModel => BindingContext as LembreteViewModel;
        #endregion

        public LembreteView()
        {
            InitializeComponent();
        }

        #region Eventos da tela
        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection re-raises this event with a null item, which this check
            // skips.
            if (e.SelectedItem != null)
            {
                var itemGenericoVM = e.SelectedItem as CelulaGenericaViewModel;
                ViewModel.TrateLembrete((Enumeradores.Lembretes)itemGenericoVM.Objeto);
                ((ListView)sender).SelectedItem = null; //de-select item
            }

        }
        #endregion
    }
}
