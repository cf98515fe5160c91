/*
 * Code-behind that only runs the generated setup and exposes the binding context typed as
 * InformeEnderecoViewModel.
 */
using QuaroTro.Telas.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Endereco
{
    public partial class InformeEnderecoView : ContentView
    {
        public InformeEnderecoViewModel ViewModel => BindingContext as InformeEnderecoViewModel;

        public InformeEnderecoView()
        {
            InitializeComponent();
        }
    }
}
