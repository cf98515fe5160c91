/*
 * Page that shows the explanation chosen by the ExplicacaoApp value it is built with, by binding
 * to a new ExplicacaoViewModel made from that value.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using QuaroTro.Telas.ViewModels;

namespace QuaroTro.Telas.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExplicacaoPage : ContentPage
    {

        public ExplicacaoPage(Enumeradores.ExplicacaoApp ItemExplicacao)
        {
            InitializeComponent();
            BindingContext = new ExplicacaoViewModel(ItemExplicacao);
        }

    }
}
