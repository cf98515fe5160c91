// Stand-in for Xamarin.Forms.Platform.Android (the platform assembly of Xamarin.Forms): the Forms
// activity and the renderer bases. Forms runs without renderers; only a custom renderer the app registers
// (ExportRenderer) is made, for an element the phone touches (Platform.CreateRendererWithContext).
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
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

        public void SetElement(TView element) => OnElementChanged(new ElementChangedEventArgs<TView>(Element, element));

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

    public static class Platform
    {
        /// <summary>
        /// The renderer registered (ExportRenderer) for the element's type or the nearest base type, set to the element;
        /// null when none is registered.
        /// </summary>
        public static global::Android.Views.View CreateRendererWithContext(VisualElement element, Context context)
        {
            var registrados = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a => a.GetCustomAttributes(typeof(ExportRendererAttribute), false).Cast<ExportRendererAttribute>()).ToList();
            for (var tipo = element.GetType(); tipo != null; tipo = tipo.BaseType)
            {
                var registro = registrados.FirstOrDefault(r => r.HandlerType == tipo);
                if (registro == null)
                    continue;
                var renderizador = (global::Android.Views.View)Activator.CreateInstance(registro.TargetType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { context }, null);
                renderizador.GetType().GetMethod("SetElement").Invoke(renderizador, new object[] { element });
                return renderizador;
            }
            return null;
        }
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
