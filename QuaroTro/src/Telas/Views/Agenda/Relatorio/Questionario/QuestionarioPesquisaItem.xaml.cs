using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Agenda.Relatorio.Questionario;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Agenda.Relatorio.Questionario
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuestionarioPesquisaItem : ContentView
    {
        #region Propriedades

        /// <summary>
        /// Obtem a view model da tela.
        /// </summary>
        public QuestionarioPesquisaItemViewModel ViewModel => BindingContext as QuestionarioPesquisaItemViewModel;

        #endregion

        #region Construtores

        public QuestionarioPesquisaItem()
        {
            InitializeComponent();
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Evento que ocorre ao fazer a selecção de um item da lista.
        /// </summary>
        /// <param name="sender">Objeto ao qual o evento está vinculado, nesse caso <see cref="ListView"/>.</param>
        /// <param name="e">Parâmetros utilizados para o evento <see cref="SelectedItemChangedEventArgs"/></param>
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem at the end of this handler raises ItemSelected again with a
            // null item, so that second call returns here.
            if (e.SelectedItem == null)
                return;

            // Anything that is not a CelulaItemQuestionarioViewModel becomes null and is passed on
            // as null.
            var item = e.SelectedItem as CelulaItemQuestionarioViewModel;

            // ViewModel is null while the BindingContext is not a
            // QuestionarioPesquisaItemViewModel, and then the selection is ignored.
            ViewModel?.TrateItemSelecionado(item);

            ((ListView)sender).SelectedItem = null;
        }

        /// <summary>
        /// Evento que carrega sempre que um item aparecer na lista.
        /// </summary>
        /// <param name="sender">Objeto ao qual o evento está vinculado, nesse caso <see cref="ListView"/>.</param>
        /// <param name="e">Parâmetros utilizados para o evento <see cref="ItemVisibilityEventArgs"/></param>
        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (sender == null)
                return;

            // Runs for every item that scrolls into view. The returned task is not awaited, so
            // scrolling does not wait for a page to load.
            ViewModel?.PagineAsync(e.Item as CelulaItemQuestionarioViewModel);
        }

        /// <summary>
        /// Evento que ocorre ao alterar o texto da busca.
        /// </summary>
        /// <param name="sender">Objeto ao qual o evento está vinculado, nesse caso <see cref="VelneviaEntry"/>.</param>
        /// <param name="e">Parâmetros utilizados para o evento <see cref="TextChangedEventArgs"/></param>
        private async void VelneviaEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender == null)
                return;

            // Runs on every change of the text, including when it is cleared.
            var viewModel = ViewModel;
            if (viewModel != null)
                await viewModel.AutoCompleteBusca();
        }

        #endregion
    }
}
