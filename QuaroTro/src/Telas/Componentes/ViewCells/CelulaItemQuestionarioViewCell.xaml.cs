/*
 * List cell that loads its XAML and then sets a new CelulaItemQuestionarioViewModel as its binding
 * context, which stays until something replaces BindingContext.
 */
using QuaroTro.Telas.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Componentes.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CelulaItemQuestionarioViewCell : ViewCell
    {
        public CelulaItemQuestionarioViewCell()
        {
            InitializeComponent();

            BindingContext = new CelulaItemQuestionarioViewModel();
        }
    }
}
