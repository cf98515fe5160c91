// Stands in for Rg.Plugins.Popup (Rg.Plugins.Popup.Pages.PopupPage): a page shown over the current one.
using Xamarin.Forms;

// The app's XAML names the package's assembly; this maps that namespace onto this one.
[assembly: XmlnsDefinition("clr-namespace:Rg.Plugins.Popup.Pages;assembly=Rg.Plugins.Popup", "Rg.Plugins.Popup.Pages")]

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        /// <summary>A tap outside the popup; true closes it.</summary>
        protected virtual bool OnBackgroundClicked()
        {
            return true;
        }
    }
}
