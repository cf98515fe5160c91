/*
 * Code-behind that only loads the XAML layout for a view showing one client note.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Cliente
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClienteAnotacaoShowView : ContentView
    {
        public ClienteAnotacaoShowView()
        {
            InitializeComponent();
        }
    }
}
