/*
 * Code-behind for an app version list that forwards nothing: selecting a row only clears the
 * selection so no row stays highlighted.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Configuracoes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfigVersaoAppView : ContentView
    {
        public ConfigVersaoAppView()
        {
            InitializeComponent();
        }
        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                ((ListView)sender).SelectedItem = null;
            }
        }
    }
}
