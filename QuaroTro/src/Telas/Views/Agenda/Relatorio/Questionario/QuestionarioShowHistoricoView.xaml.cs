using System;
using QuaroTro.Telas.ViewModels.Agenda.Relatorio.Questionario;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Agenda.Relatorio.Questionario
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuestionarioShowHistoricoView : ContentView
    {
        #region Propriedades

        /// <summary>
        /// Obtem a view model da tela.
        /// </summary>
        public QuestionarioShowHistoricoViewModel ViewModel => BindingContext as QuestionarioShowHistoricoViewModel;

        #endregion

        #region Construtores

        public QuestionarioShowHistoricoView()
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
            // Clearing the selection below fires this event again with null, which returns here.
            if (e.SelectedItem == null)
                return;

            var item = e.SelectedItem as QuaroTro.Telas.Models.CelulaGenericaViewModel;

            // The cell holds the checklist in Objeto. If Objeto is not a ResumoChk, null is
            // passed.
            ViewModel.TrateItemEscolhido(item.Objeto as CydaTro.Objetos.ResumoChk); 

            ((ListView)sender).SelectedItem = null;
        }

        private void entSearch_SearchButtonPressed(object sender, EventArgs e)
        {
            var txtPesquisa = entSearch.Text;

            // Typing alone does not filter; a search runs only when the search button is pressed.
            ViewModel.Search(txtPesquisa);
        }

        /// <summary>
        /// Only an emptied box searches here, with null rather than the empty text.
        /// </summary>
        private void entSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Se foi apagado e voltou o texto original

            if (String.IsNullOrEmpty(e.NewTextValue))
                ViewModel.Search(null);
        }

        #endregion
    }
}
