/*
 * Customises the native EditText behind each VelneviaEntry. OnElementChanged runs for each newly
 * attached element and sets the input type, background, optional clear and search icons and
 * keyboard behaviour. OnElementPropertyChanged reapplies the text colours. The nested touch
 * listener clears the text when the clear icon is tapped and records this in the entry's
 * ClicouLimparCampo flag. ReajusteTela changes the soft-input mode of the single activity window
 * reached through MainActivity.Activity, so the latest setting applies to the whole screen.
 * Exceptions in these handlers are caught and dropped.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;
using Android.Widget;
using QuaroTro.Droid;
using QuaroTro.Droid.UtilAndroid;
using QuaroTro.Telas.Componentes.Forms;
using AndroidX.Core.Content;
using System;
using System.Diagnostics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AppColor = Xamarin.Forms.Color;

[assembly: ExportRenderer(typeof(VelneviaEntry), typeof(QuaroTro.Droid.CustomRender.VelneviaEntryRenderer))]
namespace QuaroTro.Droid.CustomRender
{
    /// <summary>
    /// Android renderer for VelneviaEntry: applies rounded or underline border, optional clear and
    /// search icons, numeric input type and the soft-keyboard mode on focus.
    /// </summary>
    public class VelneviaEntryRenderer : EntryRenderer
    {
        public VelneviaEntryRenderer(Context context) : base(context) { }
        public VelneviaEntryRenderer() : base(null) { }

        /// <summary>
        /// Installed only when the clear icon is enabled; it holds the entry so it can report
        /// whether the last touch hit the icon.
        /// </summary>
        public class OnDrawableTouchListener : Java.Lang.Object, Android.Views.View.IOnTouchListener
        {
            private readonly VelneviaEntry Entry;
            public OnDrawableTouchListener(VelneviaEntry entry)
            {
                Entry = entry;
            }

            /// <summary>
            /// OnTouch(Event)
            /// </summary>
            public bool OnTouch(Android.Views.View v, MotionEvent e)
            {
                try 
                {
                    if (v is EditText && e.Action == MotionEventActions.Up)
                    {
                        EditText editText = (EditText)v;
                        // Index 2 is the right-hand compound drawable, and a tap counts when its x
                        // lies within that icon's width of the right edge: with width 600 and a
                        // 48-pixel icon, x from 552 up counts. With no right drawable the
                        // difference is null, the test is false and the tap falls through.
                        if (e.GetX() >= (editText.Width - editText.GetCompoundDrawables()[2]?.Bounds.Width()))
                        {
                            editText.Text = string.Empty;
                            Entry.ClicouLimparCampo = true;
                            // Returning true consumes the tap, so the EditText's own touch
                            // handling does not run for it.
                            return true;
                        }
                       
                    }

                    // Every other touch, including the Down before each Up, resets the flag, so it
                    // stays true only until the next touch event.
                    Entry.ClicouLimparCampo = false;
                    return false;
                }
                catch (Exception ex)
                {
                    return false; 
                }
            }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            try
            {
                base.OnElementChanged(e);

                if (e.NewElement != null)
                {
                    if (Element.Keyboard == Xamarin.Forms.Keyboard.Numeric)
                    {
                        // Number class with the signed and decimal flags, so negative and
                        // fractional values can be typed.
                        Control.InputType = (InputTypes.NumberFlagDecimal | InputTypes.NumberFlagSigned | InputTypes.ClassNumber);  //Aceitar Numeros e Virgula
                    }

                    var entry = e.NewElement as VelneviaEntry;

                    if (entry.BordaArredondada)
                    {
                        // Rounded style: a rectangle filled with BackgroundColor, stroked with the
                        // border width and colour, with 30 dp corners. The 15 dp horizontal and 5
                        // dp vertical padding keep the text off the curve.
                        GradientDrawable gd = new GradientDrawable();
                        gd.SetStroke(entry.LarguraDaBorda, entry.CorDaBorda.ToAndroid());
                        gd.SetColor((int)entry.BackgroundColor.ToAndroid());
                        gd.SetShape(ShapeType.Rectangle);
                        gd.SetCornerRadius(UtilUxAndroid.DpToPixels(Convert.ToSingle(30)));
                        Control.SetBackground(gd);

                        int dpValueLeftRight = (int)UtilUxAndroid.DpToPixels(Convert.ToSingle(15)); 
                        int dpValueTopBottom = (int)UtilUxAndroid.DpToPixels(Convert.ToSingle(5)); 
                        Control.SetPadding(dpValueLeftRight, dpValueTopBottom, dpValueLeftRight, dpValueTopBottom);
                    }
                    else
                    {
                        // Underline style: the stock EditText drawable at alpha 120 of 255, tinted
                        // with the border colour.
                        InsetDrawable d = ContextCompat.GetDrawable(UtilApp.Contexto, Resource.Drawable.abc_edit_text_material) as InsetDrawable;
                        d.SetAlpha(120);
                        Control.Background = d as Drawable;
                        Control.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(entry.CorDaBorda.ToAndroid());
                    }

                    if (entry.HabilitaIconeLimpar)
                    {
                        var iconeLimpar = ContextCompat.GetDrawable(UtilApp.Contexto, Resource.Drawable.ic_cancel);
                        iconeLimpar.SetTint(entry.CorDaBorda.ToAndroid());
                        // The icon goes in the end slot, which in a left-to-right layout is the
                        // right drawable the touch listener measures.
                        Control.SetCompoundDrawablesRelativeWithIntrinsicBounds(null, null, iconeLimpar, null);
                        Control.SetOnTouchListener(new OnDrawableTouchListener(entry));
                    }

                    if (entry.HabilitaIconeSearch)
                    {
                        var iconSearch = ContextCompat.GetDrawable(UtilApp.Contexto, Resource.Drawable.icon_search);
                        Bitmap bitmap = ((BitmapDrawable)iconSearch).Bitmap;
                        // The icon height is 1.5 times the entry font size converted to pixels,
                        // and its width is about 5/3 of that, truncated: a 20-pixel height gives a
                        // 33-pixel width.
                        var fontSize = Font.SystemFontOfSize(entry.FontSize * 1.5).ToScaledPixel(); // Convert to pixels
      
                        int targetHeight = Convert.ToInt32(fontSize);
                        Bitmap scaledBitmap = Bitmap.CreateScaledBitmap(bitmap, (int)(targetHeight*1.6666666666666665), targetHeight, true);
                        BitmapDrawable scaledIconSearch = new BitmapDrawable(UtilApp.Contexto.Resources, scaledBitmap);

                        scaledIconSearch.SetTint(entry.CorDaBorda.ToAndroid());
                        // This call sets all four relative slots, so the end slot becomes empty:
                        // when both icons are enabled, only the search icon stays.
                        Control.SetCompoundDrawablesRelativeWithIntrinsicBounds(scaledIconSearch, null, null, null);

                        entry.Focused += delegate { };
                    }


                    // When enabled, the window mode follows this entry's focus; otherwise the
                    // window is set to pan straight away.
                    if (entry.ReajusteTela)
                    {
                        Control.FocusChange += (s, ev) => ReajusteTela(s, ev, entry);
                    }
                    else
                    {
                        MainActivity.Activity.Window.SetSoftInputMode(SoftInput.AdjustPan);
                        Control.FocusChange -= (s, ev) => ReajusteTela(s, ev, entry);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                base.OnElementPropertyChanged(sender, e);
                // Both colours are reapplied on every property change, not only when a colour
                // property changes.
                Control.SetHintTextColor(Element.PlaceholderColor.ToAndroid());
                Control.SetTextColor(Element.TextColor.ToAndroid());
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Gaining focus makes the window resize for the soft keyboard, and losing focus sets it
        /// back to pan. Both cases then call OnReajusteTela with the focus state and 0.
        /// </summary>
        private void ReajusteTela(object sender, FocusChangeEventArgs e, VelneviaEntry entry)
        {
            try
            {
                if(e.HasFocus)
                {
                    MainActivity.Activity.Window.SetSoftInputMode(SoftInput.AdjustResize);
                    entry.OnReajusteTela?.Invoke(e.HasFocus, 0);
                }
                else
                {
                    MainActivity.Activity.Window.SetSoftInputMode(SoftInput.AdjustPan);
                    entry.OnReajusteTela?.Invoke(e.HasFocus, 0);
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
