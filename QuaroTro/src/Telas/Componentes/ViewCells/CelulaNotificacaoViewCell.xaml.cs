/*
 * List cell that loads its XAML and then sets a new CelulaNotificacaoViewModel as its binding
 * context, which stays until BindingContext is replaced.
 */
using QuaroTro.Telas.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Componentes.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CelulaNotificacaoViewCell : ViewCell
    {
        public CelulaNotificacaoViewCell()
        {
            InitializeComponent();

            BindingContext = new CelulaNotificacaoViewModel();
        }
    }
}
