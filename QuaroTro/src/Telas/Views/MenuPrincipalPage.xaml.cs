/*
 * Main menu page that hands the chosen menu item to its view model and turns the hardware back
 * button into a VelneviaNavegacao back navigation.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using QuaroTro.Telas.ViewModels;
using QuaroTro.Util;

namespace QuaroTro.Telas.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPrincipalPage : ContentPage
    {
        public MenuPrincipalViewModel ViewModel => BindingContext as MenuPrincipalViewModel;

        public MenuPrincipalPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // The back call is started on a background task and not awaited, and true is returned
            // at once so the system does not pop the page itself.
            _ = Task.Factory.StartNew(() => VelneviaNavegacao.Voltar(true));
            return true;
        }

        void OnItemSelecionado(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem is object && sender is ListView)
            {
                // The selection is cleared afterwards so the same menu entry can be picked again;
                // the resulting null selection fails the guard above.
                ViewModel.TrateMenuEscolhido(e.SelectedItem);
                (sender as ListView).SelectedItem = null;
            }
        }
    }
}
