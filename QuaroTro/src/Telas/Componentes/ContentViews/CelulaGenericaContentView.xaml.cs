using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Componentes.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CelulaGenericaContentView : ContentView
    {
        public CelulaGenericaContentView()
        {
            InitializeComponent();
        }
    }
}
