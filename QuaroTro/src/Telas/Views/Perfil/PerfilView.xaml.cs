/*
 * Code-behind that only loads the compiled XAML markup and has no event handlers.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Perfil
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PerfilView : ContentView
    {
        public PerfilView()
        {
            InitializeComponent();
        }
    }
}
