/*
 * Code-behind for a profile list view. A tapped row's Objeto is handed to
 * PerfilPontoBaseViewModel.TrateItem as an int key, and then the selection is cleared so the same
 * row can be tapped again.
 */
using QuaroTro.Telas.ViewModels.Perfil;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Perfil
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PerfilPontoBaseView : ContentView
    {
        private PerfilPontoBaseViewModel ViewModel { get => BindingContext as PerfilPontoBaseViewModel; }

        public PerfilPontoBaseView()
        {
            InitializeComponent();
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                var item = e.SelectedItem as Models.CelulaGenericaViewModel;

                // Objeto is unboxed with a direct cast, which throws if it holds anything other
                // than a boxed int.
                ViewModel.TrateItem((int)item.Objeto);
                ((ListView)sender).SelectedItem = null;
            }
        }
    }
}
