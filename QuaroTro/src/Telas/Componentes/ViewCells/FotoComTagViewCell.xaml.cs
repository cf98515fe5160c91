using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Componentes.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FotoComTagViewCell : ViewCell
    {
        public FotoComTagViewCell()
        {
            InitializeComponent();
        }
    }
}
