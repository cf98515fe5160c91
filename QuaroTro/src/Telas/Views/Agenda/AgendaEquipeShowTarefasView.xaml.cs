/*
 * Code-behind for a task list that passes search, selection, paging and swipe gestures to the
 * AgendaEquipeShowTarefasViewModel held in BindingContext. Typed text goes to Pesquise, and
 * emptying the box sends an empty query. A chosen task cell goes to TrateItemEscolhido, after
 * which the selection is cleared. Reaching the list's end asks for another page, and swipes move
 * between screens through VelneviaNavegacao.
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
    public partial class AgendaEquipeShowTarefasView : ContentView
    {
        /// <summary>
        /// Read from BindingContext on every access, so it follows rebinding and is null when no
        /// matching view model is bound; the search and selection handlers use ?. for that case.
        /// </summary>
        private AgendaEquipeShowTarefasViewModel ViewModel => BindingContext as AgendaEquipeShowTarefasViewModel;

        public AgendaEquipeShowTarefasView()
        {
            InitializeComponent();
        }

        private void entSearch_SearchButtonPressed(object sender, EventArgs e)
        {
            var ent1 = sender as Componentes.Forms.VelneviaSearch;
            ViewModel?.Pesquise(ent1.Text);
        }
        private void entSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            var ent1 = sender as Componentes.Forms.VelneviaSearch;
            if (string.IsNullOrEmpty(ent1.Text))
                ViewModel?.Pesquise("");
        }
        private void VelneviaListSwipe_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Setting SelectedItem to null below raises SelectionChanged again with an empty
            // selection, and this check makes that second call do nothing.
            if (e.CurrentSelection?.FirstOrDefault() != null)
            {
                if (e.CurrentSelection.FirstOrDefault() is CelulaTarefaViewModel celulaTarefaViewModel)
                {
                    ViewModel?.TrateItemEscolhido(celulaTarefaViewModel);
                }
                ((CollectionView)sender).SelectedItem = null;
            }
        }
        /// <summary>
        /// Pages when the last task comes into view (RemainingItemsThreshold 0).
        /// </summary>
        private void VelneviaListSwipe_RemainingItemsThresholdReached(object sender, EventArgs e)
        {
            try
            {
                // No page is requested while IsBusy is set or while itens holds no tasks.
                if (ViewModel.IsBusy || ViewModel.itens.Count == 0)
                    return;

                ViewModel.PagineAsync();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Swipe navigation is ignored while the view model is busy, as in the home's agenda.
        /// </summary>
        private void LstAgenda_SwipeRight(object sender, EventArgs e)
        {
            if (ViewModel.IsBusy) return;
            VelneviaNavegacao.SlideDireita();
        }

        private void LstAgenda_SwipeLeft(object sender, EventArgs e)
        {
            if (ViewModel.IsBusy) return;
            VelneviaNavegacao.SlideEsquerda();
        }
    }
}
