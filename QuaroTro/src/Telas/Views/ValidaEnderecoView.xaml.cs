/*
 * Address validation view whose code-behind only exposes the bound ValidaEnderecoViewModel; null
 * when another BindingContext is set.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using QuaroTro.Telas.ViewModels;

namespace QuaroTro.Telas.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ValidaEnderecoView : ContentView
    {
        public ValidaEnderecoViewModel ViewModel => BindingContext as ValidaEnderecoViewModel;

        public ValidaEnderecoView()
        {
            InitializeComponent();
        }
    }
}
