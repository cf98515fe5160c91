// Stand-in for Xamarin.Forms.Platform.Android (the platform assembly of Xamarin.Forms): the Forms
// activity and the renderer bases. No renderer is made here; Forms runs without one.
using System;
using System.ComponentModel;
using Android.Content;
using Android.Widget;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : Attribute
    {
        public ExportRendererAttribute(Type handler, Type target)
        {
            HandlerType = handler;
            TargetType = target;
        }

        public Type HandlerType { get; }
        public Type TargetType { get; }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        /// <summary>The app becomes Application.Current and starts (OnStart) once OnCreate has returned.</summary>
        protected void LoadApplication(Application application)
        {
            Application.SetCurrentApplication(application ?? throw new ArgumentNullException(nameof(application)));
            global::Android.Hospedeiro.Poste(application.SendStart);
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public abstract class ViewRenderer<TView, TNativeView> : global::Android.Views.ViewGroup where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(Context context) : base(context) { }

        public TView Element { get; private set; }
        public TNativeView Control { get; }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            if (e.OldElement != null)
                e.OldElement.PropertyChanged -= OnElementPropertyChanged;
            Element = e.NewElement;
            if (e.NewElement != null)
                e.NewElement.PropertyChanged += OnElementPropertyChanged;
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }
    }

    public class FormsEditText : EditText
    {
        public FormsEditText(Context context) : base(context) { }
    }

    public class EntryRenderer : ViewRenderer<Entry, FormsEditText>
    {
        public EntryRenderer(Context context) : base(context) { }
    }

    public class SearchBarRenderer : ViewRenderer<SearchBar, SearchView>
    {
        public SearchBarRenderer(Context context) : base(context) { }
    }

    public class CollectionViewRenderer : ViewRenderer<ItemsView, global::Android.Views.View>
    {
        public CollectionViewRenderer(Context context) : base(context) { }
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self)
        {
            return new global::Android.Graphics.Color((int)((uint)(self.A * 255) << 24 | (uint)(self.R * 255) << 16 | (uint)(self.G * 255) << 8 | (uint)(self.B * 255)));
        }
    }

    public static class FontExtensions
    {
        /// <summary>Scaled pixels are dp here (font scale 1).</summary>
        public static float ToScaledPixel(this Font self) => self.UseNamedSize ? (float)Device.GetNamedSize(self.NamedSize, typeof(Label)) : (float)self.FontSize;
    }
}
