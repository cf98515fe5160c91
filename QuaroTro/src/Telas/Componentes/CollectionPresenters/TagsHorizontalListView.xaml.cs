/*
 * A Xamarin.Forms view that exposes a tag sequence and a tag background color as bindable
 * properties, so both can be set in XAML or through data binding.
 */
using QuaroTro.Telas.Models;

using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Componentes.CollectionPresenters
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TagsHorizontalListView : ContentView
    {
        /// <summary>
        /// Defaults to null and binds one way, so the view only reads tags from its source and
        /// never writes them back.
        /// </summary>
        public static readonly BindableProperty TagsProperty =
            BindableProperty.Create(nameof(Tags), typeof(IEnumerable<TagGenerica>), typeof(TagsHorizontalListView), default(IEnumerable<TagGenerica>), BindingMode.OneWay);

        /// <summary>
        /// Stays white unless a caller sets another color.
        /// </summary>
        public static readonly BindableProperty TagBackgroundColorProperty =
            BindableProperty.Create(nameof(TagBackgroundColor), typeof(Color), typeof(TagsHorizontalListView), Color.White, BindingMode.OneWay);

        public IEnumerable<TagGenerica> Tags
        {
            get { return (IEnumerable<TagGenerica>)GetValue(TagsProperty); }
            set { SetValue(TagsProperty, value); }
        }

        public Color TagBackgroundColor
        {
            get { return (Color)GetValue(TagBackgroundColorProperty); }
            set { SetValue(TagBackgroundColorProperty, value); }
        }

        public TagsHorizontalListView()
        {
            // Loads the child elements declared in this view's compiled XAML.
            InitializeComponent();
        }
    }
}
