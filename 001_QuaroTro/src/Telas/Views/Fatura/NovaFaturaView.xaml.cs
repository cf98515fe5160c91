using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Fatura
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NovaFaturaView : ContentView
    {
        public NovaFaturaView()
        {
            InitializeComponent();
        }
    }
}
