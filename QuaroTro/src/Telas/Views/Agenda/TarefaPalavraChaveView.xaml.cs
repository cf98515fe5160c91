/*
 * Loads the XAML layout for TarefaPalavraChaveView; the class adds no behaviour.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Agenda
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TarefaPalavraChaveView : ContentView
    {
        public TarefaPalavraChaveView()
        {
            InitializeComponent();
        }
    }
}
