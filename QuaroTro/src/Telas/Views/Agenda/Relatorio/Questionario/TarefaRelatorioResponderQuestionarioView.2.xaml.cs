/*
 * Loads this view's XAML at run time, then looks up the elements named "this" and
 * "listQuestionario" and stores them in the private fields.
 */
using QuaroTro.Telas.ViewModels.Agenda.Relatorio.Questionario;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Agenda.Relatorio.Questionario
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TarefaRelatorioResponderQuestionarioView : ContentView
    {
        private ContentView @this;
        private ListView listQuestionario;

        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(TarefaRelatorioResponderQuestionarioView));
            // These lookups must come after LoadFromXaml, because that call creates the named
            // elements the lookups search for.
            this.@this = this.FindByName<ContentView>("this");
            listQuestionario = this.FindByName<ListView>("listQuestionario");
        }
    }
}
