using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Produto
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemDeOrcamentoView : ContentView
    {
        public ItemDeOrcamentoView(string titulo, string valor)
        {
            InitializeComponent();

            lblTitulo.Text = titulo;
            lblValor.Text = valor;
        }
    }
}
