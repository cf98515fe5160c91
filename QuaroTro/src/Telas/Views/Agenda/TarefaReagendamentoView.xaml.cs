/*
 * Loads the XAML layout for TarefaReagendamentoView; the class adds no behaviour.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Agenda
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TarefaReagendamentoView : ContentView
    {
        public TarefaReagendamentoView()
        {
            InitializeComponent();
        }
    }
}
