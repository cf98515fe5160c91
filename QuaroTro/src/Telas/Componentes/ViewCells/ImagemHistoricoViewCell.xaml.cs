/*
 * List cell that loads its XAML and exposes its binding context as a
 * CelulaImagemHistoricoViewModel through a property that yields null for any other context type.
 */
using QuaroTro.Telas.Models;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Componentes.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImagemHistoricoViewCell : ViewCell
    {
        private CelulaImagemHistoricoViewModel ViewModel => BindingContext as CelulaImagemHistoricoViewModel;

        public ImagemHistoricoViewCell()
        {
            InitializeComponent();
        }

        private void Image_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }
}
