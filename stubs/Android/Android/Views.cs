// Stand-in for Android.Views, Android.Widget, Android.Graphics and Android.Text of Mono.Android:
// the native view surface the renderers name. Nothing is drawn on this machine.
using System;
using System.IO;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public View(Context context) { Context = context; }

        public Context Context { get; }
        public Resources Resources => (Context ?? App.Application.Context).Resources;
        public Drawable Background { get; set; }
        public ColorStateList BackgroundTintList { get; set; }
        public IBinder WindowToken => null;
        public int PaddingLeft { get; private set; }
        public int PaddingRight { get; private set; }
        public int Right { get; set; }
        public int Width { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public View FindViewById(int id) => null;
        public virtual bool DispatchTouchEvent(MotionEvent e) => OnTouchEvent(e);
        public virtual bool OnTouchEvent(MotionEvent e) => false;
        public void SetBackground(Drawable background) => Background = background;
        public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);
        public void SetOnTouchListener(IOnTouchListener l) { }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingRight = right;
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }

            public bool HasFocus { get; }
        }

        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }
    }

    public class ViewGroup : View
    {
        public ViewGroup(Context context) : base(context) { }

        public class LayoutParams : Java.Lang.Object
        {
            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2
    }

    public class MotionEvent : Java.Lang.Object
    {
        public MotionEventActions Action { get; set; }
        public float RawX { get; set; }
        public float X { get; set; }
        public float RawY { get; set; }
        public long EventTime { get; set; }

        public float GetX() => X;
    }

    /// <summary>
    /// As Android's: a finger that leaves the touch slop (8 dp) scrolls; lifted, it flings when its speed over the last
    /// 100 ms passes 50 dp/s (at most 8000), else a finger that never left the slop taps. Density 1: dp are pixels.
    /// </summary>
    public class GestureDetector : Java.Lang.Object
    {
        const float Folga = 8, VelocidadeMinima = 50, VelocidadeMaxima = 8000;

        readonly IOnGestureListener Ouvinte;
        readonly System.Collections.Generic.List<MotionEvent> Movimento = new System.Collections.Generic.List<MotionEvent>();
        MotionEvent Toque;
        bool NaFolga;

        public GestureDetector(Context context, IOnGestureListener listener) { Ouvinte = listener; }

        public bool OnTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down)
                Movimento.Clear();
            Movimento.Add(e);
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    Toque = e;
                    NaFolga = true;
                    return Ouvinte.OnDown(e);
                case MotionEventActions.Move:
                    if (Toque == null)
                        return false;
                    if (NaFolga && Math.Abs(e.RawX - Toque.RawX) <= Folga && Math.Abs(e.RawY - Toque.RawY) <= Folga)
                        return false;
                    NaFolga = false;
                    var anterior = Movimento.Count > 1 ? Movimento[Movimento.Count - 2] : Toque;
                    return Ouvinte.OnScroll(Toque, e, anterior.RawX - e.RawX, anterior.RawY - e.RawY);
                case MotionEventActions.Up:
                    var tratou = false;
                    if (Toque != null && NaFolga)
                        tratou = Ouvinte.OnSingleTapUp(e);
                    else if (Toque != null)
                    {
                        var inicio = Movimento.Find(m => m.EventTime >= e.EventTime - 100);
                        var tempo = (e.EventTime - inicio.EventTime) / 1000f;
                        float vx = tempo > 0 ? Limite((e.RawX - inicio.RawX) / tempo) : 0, vy = tempo > 0 ? Limite((e.RawY - inicio.RawY) / tempo) : 0;
                        if (Math.Abs(vx) > VelocidadeMinima || Math.Abs(vy) > VelocidadeMinima)
                            tratou = Ouvinte.OnFling(Toque, e, vx, vy);
                    }
                    Movimento.Clear();
                    return tratou;
            }
            return false;
        }

        static float Limite(float v) => Math.Max(-VelocidadeMaxima, Math.Min(VelocidadeMaxima, v));

        public interface IOnGestureListener
        {
            bool OnDown(MotionEvent e);
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
            void OnLongPress(MotionEvent e);
            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
            void OnShowPress(MotionEvent e);
            bool OnSingleTapUp(MotionEvent e);
        }
    }

    [Flags]
    public enum SoftInput
    {
        AdjustResize = 0x10,
        AdjustPan = 0x20
    }

    public class Window : Java.Lang.Object
    {
        public SoftInput SoftInputMode { get; private set; }

        public void SetSoftInputMode(SoftInput mode) => SoftInputMode = mode;
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags
    {
        None = 0
    }

    public class InputMethodManager : Java.Lang.Object
    {
        /// <summary>There is no soft keyboard here: nothing was shown, nothing is hidden.</summary>
        public bool HideSoftInputFromWindow(OS.IBinder windowToken, HideSoftInputFlags flags) => false;
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class TextView : View
    {
        Drawable[] Compostos = new Drawable[4];

        public TextView(Context context) : base(context) { }

        public string Text { get; set; }
        public Text.InputTypes InputType { get; set; }

        public Drawable[] GetCompoundDrawables() => Compostos;

        public void SetCompoundDrawablesRelativeWithIntrinsicBounds(Drawable start, Drawable top, Drawable end, Drawable bottom) => Compostos = new[] { start, top, end, bottom };

        public void SetHintTextColor(Color color) { }

        public void SetTextColor(Color color) { }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }

        public void SetColorFilter(Color color) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public class SearchView : LinearLayout
    {
        public SearchView(Context context) : base(context) { }
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        ClassNumber = 0x2,
        NumberFlagSigned = 0x1000,
        NumberFlagDecimal = 0x2000
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int argb) { ToArgb = argb; }

        public int ToArgb { get; }

        public static Color Transparent => new Color(0);

        public static implicit operator int(Color color) => color.ToArgb;

        /// <summary>#RRGGBB or #AARRGGBB, as Color.parseColor.</summary>
        public static Color ParseColor(string colorString)
        {
            var hex = colorString.TrimStart('#');
            var valor = Convert.ToUInt32(hex, 16);
            return new Color((int)(hex.Length == 6 ? 0xFF000000 | valor : valor));
        }

        public static void ColorToHSV(Color color, float[] hsv)
        {
            var c = System.Drawing.Color.FromArgb(color.ToArgb);
            hsv[0] = c.GetHue();
            var max = Math.Max(c.R, Math.Max(c.G, c.B)) / 255f;
            var min = Math.Min(c.R, Math.Min(c.G, c.B)) / 255f;
            hsv[1] = max == 0 ? 0 : (max - min) / max;
            hsv[2] = max;
        }
    }

    public class ColorMatrix : Java.Lang.Object
    {
    }

    public class Rect : Java.Lang.Object
    {
        public int Left, Top, Right, Bottom;

        public int Width() => Right - Left;
    }

    /// <summary>A bitmap here is its encoded bytes and size; it is never drawn.</summary>
    public class Bitmap : Java.Lang.Object
    {
        internal byte[] Bytes;

        public int Width { get; internal set; }
        public int Height { get; internal set; }

        public sealed class CompressFormat
        {
            public static CompressFormat Png { get; } = new CompressFormat();
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) => new Bitmap { Bytes = src.Bytes, Width = dstWidth, Height = dstHeight };

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            if (Bytes == null)
                return false;
            stream.Write(Bytes, 0, Bytes.Length);
            return true;
        }
    }

    public static class BitmapFactory
    {
        /// <summary>No drawable is packaged here, so no resource decodes: null, as for a missing id.</summary>
        public static Bitmap DecodeResource(Resources res, int id) => null;
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        public Rect Bounds { get; set; } = new Rect();

        public void SetAlpha(int alpha) { }

        public void SetTint(int tintColor) { }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) { Color = color; }

        public Color Color { get; }
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Resources res, Bitmap bitmap) { Bitmap = bitmap; }

        public Bitmap Bitmap { get; }
    }

    public class InsetDrawable : Drawable
    {
    }

    public enum ShapeType
    {
        Rectangle = 0
    }

    public class GradientDrawable : Drawable
    {
        public void SetColor(int argb) { }
        public void SetCornerRadius(float radius) { }
        public void SetShape(ShapeType shape) { }
        public void SetStroke(int width, Color color) { }
    }
}
