/*
 * Home page code-behind that forwards left and right swipes to VelneviaNavegacao slide calls and
 * ignores the hardware back button. Its appearing and disappearing overrides only defer to the
 * base page.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using QuaroTro.Telas.ViewModels;
using QuaroTro.Util;

using Plugin.Media;
using Plugin.Media.Abstractions;



namespace QuaroTro.Telas.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// Null unless the XAML or a caller has set a HomeViewModel as BindingContext.
        /// </summary>
        private HomeViewModel viewModel => BindingContext as HomeViewModel;

        public HomePage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// Swipes move between neighbouring screens through VelneviaNavegacao rather than through
        /// this page.
        /// </summary>
        void SwipDireita(System.Object sender, SwipedEventArgs e)
        {
            VelneviaNavegacao.SlideDireita();
        }

        /// <summary>
        /// Mirror of the right swipe: a left swipe asks VelneviaNavegacao to slide the other way.
        /// </summary>
        void SwipEsquerda(System.Object sender, SwipedEventArgs e)
        {
            VelneviaNavegacao.SlideEsquerda();
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the system never pops this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
