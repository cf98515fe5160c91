/*
 * List cell whose layout and bindings come entirely from its compiled XAML; the code only loads
 * it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Componentes.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContatoViewCell : ViewCell
    {
        public ContatoViewCell()
        {
            InitializeComponent();
        }
    }
}
