/*
 * Restyles the native search view of a VelneviaSearch. The search plate background is always
 * cleared. The element then gets one of two styles: a rounded drawable with a greyed magnifier
 * icon, or a border drawable tinted with its border colour and a collapsed icon. Native views are
 * found through framework resource ids, and most failures are caught and ignored, which leaves the
 * default look.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Widget;
using QuaroTro.Telas.Componentes.Forms;
using AndroidX.Core.Content;
using System;
using Xamarin.Forms.Platform.Android;

namespace ZalsaTra.CustomRender
{
    public class VelneviaSearchRenderer : SearchBarRenderer
    {

        public VelneviaSearchRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.SearchBar> e)
        {
            try
            {
                // The base call creates Control, so styling must come after it.
                base.OnElementChanged(e);
                SetElemento(e);
            }
            catch (Exception ex)
            {


            }
        }


        private void SetElemento(ElementChangedEventArgs<Xamarin.Forms.SearchBar> e)
        {
            try
            {
                // Without a native control there is nothing to style.
                if (Control == null) return;
                VelneviaSearch elemento = e.NewElement as VelneviaSearch;
                // The underline is cleared for both styles, before the branch.
                RemoveUnderScore();
                // If the element is not an VelneviaSearch, elemento is null here and the outer
                // catch ends the styling.
                if (elemento.BordaArredondada)
                {
                    SetBordaArredodanda(elemento);
                    MudeCorIconeSearch();
                }
                else
                {
                    SetBackGround(elemento);
                    RemoveIconeSearch();
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void MudeCorIconeSearch()
        {
            // The id is looked up by its full "android:id/" name, so type and package are null.
            // This method has no try of its own, so a missing icon view throws into SetElemento's
            // catch and stops the styling.
            int searchViewIconId = this.Context.Resources.GetIdentifier("android:id/search_mag_icon", null, null);
            var SearchViewIcon = (ImageView)Control.FindViewById(searchViewIconId);
            SearchViewIcon.SetColorFilter(Android.Graphics.Color.ParseColor("#9B9B9B"));
        }

        private void SetBordaArredodanda(VelneviaSearch entry)
        {
            Control.Background = ContextCompat.GetDrawable(UtilApp.Contexto, Resource.Drawable.Searchbar_Rounded);
        }

        private void RemoveIconeSearch()
        {
            try
            {

                int searchViewIconId = this.Context.Resources.GetIdentifier("android:id/search_mag_icon", null, null);
                var SearchViewIcon = (ImageView)Control.FindViewById(searchViewIconId);
                // 0×0 layout parameters hide the icon while it stays in the view tree.
                SearchViewIcon.LayoutParameters = new LinearLayout.LayoutParams(0, 0);
            }
            catch (Exception ex)
            {
            }
        }

        private void RemoveUnderScore()
        {
            try
            {
                int plateId = Resources.GetIdentifier("android:id/search_plate", null, null);
                Android.Views.View plate = Control.FindViewById(plateId);
                plate.SetBackgroundColor(Android.Graphics.Color.Transparent);
            }
            catch (Exception ex)
            {
            }
        }

        private void SetBackGround(VelneviaSearch entry)
        {
            try
            {
                // The "as" cast gives null for any other drawable type. The next line then throws
                // and is caught, leaving the control's current background.
                var gradient = ContextCompat.GetDrawable(UtilApp.Contexto, Resource.Drawable.searchBorder) as InsetDrawable;
                // Alpha runs from 0 to 255, so 120 makes the border drawable roughly half
                // transparent.
                gradient.SetAlpha(120);
                Control.Background = gradient;
                // The tint colours the border drawable with the element's CorDaBorda.
                Control.BackgroundTintList = ColorStateList.ValueOf(entry.CorDaBorda.ToAndroid());
                // Removes vertical padding and keeps the existing left and right padding.
                Control.SetPadding(Control.PaddingLeft, 0, Control.PaddingRight, 0);
            }
            catch (Exception ex)
            {
            }
        }

    }
}
