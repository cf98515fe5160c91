/*
 * Code-behind that only loads the XAML layout for a permissions display view, with no handlers of
 * its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Configuracoes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfigPermissoesShowView : ContentView
    {
        public ConfigPermissoesShowView()
        {
            InitializeComponent();
        }
    }
}
