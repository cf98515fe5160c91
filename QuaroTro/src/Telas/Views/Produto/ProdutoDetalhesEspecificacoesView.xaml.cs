/*
 * Code-behind that only loads the compiled XAML markup for a product specification view.
 */
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace QuaroTro.Telas.Views.Produto
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProdutoDetalhesEspecificacoesView : ContentView
    {
        public ProdutoDetalhesEspecificacoesView()
        {
            InitializeComponent();
        }
    }
}
