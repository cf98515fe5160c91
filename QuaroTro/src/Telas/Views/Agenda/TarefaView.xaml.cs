/*
 * Code-behind for the agenda list bound to AgendaViewModel. Swiping right or left on the list
 * calls SlideDireita or SlideEsquerda on VelneviaNavegacao. Selecting a CelulaTarefaViewModel
 * hands its Tarefa to TrateTarefaSelecionada. Swipes and selections are ignored while IsBusy is
 * set, and the selection is cleared afterwards.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Agenda;
using QuaroTro.Util;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Agenda
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TarefaView : ContentView
    {
        public AgendaViewModel ViewModel => BindingContext as AgendaViewModel;

        public TarefaView()
        {
            InitializeComponent();
        }

        private void LstAgenda_SwipeRight(object sender, EventArgs e)
        {
            // A swipe made while IsBusy is true is dropped, not queued.
            if (ViewModel.IsBusy) return;
            VelneviaNavegacao.SlideDireita();
        }

        private void LstAgenda_SwipeLeft(object sender, EventArgs e)
        {
            if (ViewModel.IsBusy) return;
            VelneviaNavegacao.SlideEsquerda();
        }

        private void VelneviaListSwipe_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var tarefaGenerica = e.CurrentSelection?.FirstOrDefault() as CelulaTarefaViewModel;

            // A selection made while busy is discarded, but the clearing below still runs, so the
            // row does not stay highlighted.
            if (tarefaGenerica != null && !ViewModel.IsBusy)
            {
                ViewModel.TrateTarefaSelecionada(tarefaGenerica.Tarefa);
            }

            (sender as CollectionView).SelectedItem = null;
        }
    }
}
