/*
 * Content view whose layout and behaviour come entirely from its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Erro
{
    public partial class ErroView : ContentView
    {
        public ErroView()
        {
            InitializeComponent();
        }
    }
}
