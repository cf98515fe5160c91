/*
 * Forwards a SearchBar's text edits and search-button presses to the bar's own SearchCommand, with
 * true for typing and false for a button press.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

using Xamarin.Essentials;


namespace QuaroTro.Telas.ViewModels
{
    public class TextChangedBehavior : Behavior<SearchBar>
    {
        void Bindable_TextChanged(object sender, TextChangedEventArgs e)
        {
            ((SearchBar)sender).SearchCommand?.Execute(true);
        }
        void Bindable_SearchButtonPressed(object sender, EventArgs e)
        {
            ((SearchBar)sender).SearchCommand?.Execute(false);
        }
        protected override void OnDetachingFrom(SearchBar bindable)
        {
            base.OnDetachingFrom(bindable);
            // Unhooking both handlers here stops the detached bar from still firing SearchCommand.
            bindable.TextChanged -= Bindable_TextChanged;
            bindable.SearchButtonPressed -= Bindable_SearchButtonPressed;
        }
    }
}
