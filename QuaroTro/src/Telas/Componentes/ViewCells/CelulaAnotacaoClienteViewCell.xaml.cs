/*
 * List cell defined entirely by its paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Componentes.ViewCells
{
    public partial class CelulaAnotacaoClienteViewCell : ViewCell
    {
        public CelulaAnotacaoClienteViewCell()
        {
            // Builds the XAML-declared views; it must run before any XAML-named element is used.
            InitializeComponent();
        }
    }
}
