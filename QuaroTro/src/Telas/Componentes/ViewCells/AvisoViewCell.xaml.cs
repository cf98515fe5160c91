/*
 * Xamarin.Forms list cell with no logic of its own; all its content comes from the paired XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Componentes.ViewCells
{
    public partial class AvisoViewCell : ViewCell
    {
        public AvisoViewCell()
        {
            InitializeComponent();
        }
    }
}
