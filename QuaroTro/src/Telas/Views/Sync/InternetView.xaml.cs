/*
 * Network status list whose only code-behind behaviour is to clear each selection as soon as it
 * happens.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using QuaroTro.Telas.ViewModels.Sync;
using QuaroTro.Telas.ViewModels;
using QuaroTro.Telas.Models;

namespace QuaroTro.Telas.Views.Sync
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InternetView : ContentView
    {
        public InternetView()
        {
            InitializeComponent();
        }

        void ListView_ItemSelected(object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem raises this event again with null, which this guard skips.
            if (e.SelectedItem is object)
            {
                (sender as ListView).SelectedItem = null;
            }
        }
    }
}
