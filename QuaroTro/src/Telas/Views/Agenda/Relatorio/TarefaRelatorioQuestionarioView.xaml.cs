/*
 * Code-behind for the report's questionnaire list. A tapped CelulaGenericaViewModel row passes its
 * Objeto, cast to ResumoChk, to TrateItemSelecionado, and the selection is reset so the row stays
 * tappable.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Agenda.Relatorio;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Agenda.Relatorio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TarefaRelatorioQuestionarioView : ContentView
    {
        public TarefaRelatorioQuestionarioViewModel ViewModel => BindingContext as TarefaRelatorioQuestionarioViewModel;

        public TarefaRelatorioQuestionarioView()
        {
            InitializeComponent();
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                var celula = e.SelectedItem as CelulaGenericaViewModel;
                // The as cast gives null when Objeto is not a ResumoChk, so TrateItemSelecionado
                // then receives null.
                ViewModel.TrateItemSelecionado(celula.Objeto as CydaTro.Objetos.ResumoChk);
                (sender as ListView).SelectedItem = null;
            }
        }
    }
}
