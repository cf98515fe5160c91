/*
 * Code-behind for a questionnaire-answering ContentView whose layout comes from XAML compiled at
 * build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using QuaroTro.Telas.ViewModels.Agenda.TarefaRelatorio.Questionarios;

namespace QuaroTro.Telas.Views.Agenda.Relatorio.Questionario
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TarefaRelatorioResponderQuestionarioView : ContentView
    {
        public TarefaRelatorioResponderQuestionarioView ()
        {
            // Builds the XAML-declared elements, so it must run before any of them are used.
            InitializeComponent ();
        }
    }
}
