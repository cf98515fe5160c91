using QuaroTro.Telas.ViewModels.ViewModelComponente;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Componentes.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupComplementoAssinaturaView : PopupPage
    {
        public PopupComplementoAssinaturaView()
        {
            InitializeComponent();
            BindingContext = new PopupComplementoAssinaturaViewModel();
        }
    }
}
