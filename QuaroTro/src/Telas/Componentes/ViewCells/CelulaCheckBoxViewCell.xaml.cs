/*
 * List cell whose layout lives in its XAML; the constructor only loads that markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Componentes.ViewCells
{
    public partial class CelulaCheckBoxViewCell : ViewCell
    {
        public CelulaCheckBoxViewCell()
        {
            InitializeComponent();
        }
    }
}
