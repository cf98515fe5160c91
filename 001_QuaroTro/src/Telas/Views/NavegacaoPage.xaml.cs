using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavegacaoPage : ContentPage
    {
        public NavegacaoPage()
        {
            InitializeComponent();
        }
    }
}
