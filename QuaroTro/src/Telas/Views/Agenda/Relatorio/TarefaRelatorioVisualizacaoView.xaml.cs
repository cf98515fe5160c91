/*
 * Code-behind that builds the XAML view and exposes BindingContext as its view model, null when
 * the context is another type.
 */
using QuaroTro.Telas.ViewModels.Agenda.Relatorio;
using Xamarin.Forms;

namespace QuaroTro.Telas.Views.Agenda.Relatorio
{
    public partial class TarefaRelatorioVisualizacaoView : ContentView
    {
        public TarefaRelatorioVisualizacaoViewModel ViewModel => BindingContext as TarefaRelatorioVisualizacaoViewModel;

        public TarefaRelatorioVisualizacaoView()
        {
            InitializeComponent();
        }
    }
}
