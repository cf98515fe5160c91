/*
 * Code-behind for showing a quote. Each time the BindingContext changes, the view hands its three
 * stack layouts to ProdutoOrcamentoShowViewModel to fill with products, services and costs.
 */
using QuaroTro.Telas.ViewModels.Produto;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Produto
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProdutoOrcamentoShowView : ContentView
    {
        public ProdutoOrcamentoShowViewModel ViewModel { get => BindingContext as ProdutoOrcamentoShowViewModel; }

        public ProdutoOrcamentoShowView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged() 
        {
            base.OnBindingContextChanged();

            // The base call comes first so that bindings update before the stacks are filled. If
            // the new context is not a ProdutoOrcamentoShowViewModel, all three calls are skipped.
            ViewModel?.MostreProdutos(stkProdutos);
            ViewModel?.MostreServicos(stkServicos);
            ViewModel?.MostreCustos(stkCustos);

        }
    }
}
