/*
 * A StackLayout that works as one tappable area. A tap recognizer is attached in the constructor,
 * and two bindable properties copy their values into that recognizer's Command and
 * CommandParameter through change callbacks. On Android, each child that is a VisualElement is
 * disabled as it is added.
 */
using Xamarin.Forms;

namespace QuaroTro.Telas.Componentes.Forms
{
    public class VelneviaClique : StackLayout
    {
        /// <summary>
        /// The single recognizer that runs the command; the constructor and both property callbacks
        /// all work on this instance.
        /// </summary>
        TapGestureRecognizer AcaoDoToque;
        public VelneviaClique()
        {
            AcaoDoToque = new TapGestureRecognizer();
            // Registered once here, so later binding changes only swap its command and parameter
            // and never add a second recognizer.
            GestureRecognizers.Add(AcaoDoToque);
        }

        protected override void OnChildAdded(Element child)
        {
            base.OnChildAdded(child);
            // Applies only on Android and only to children added after this layout exists;
            // children on other platforms keep their enabled state.
            if (Device.RuntimePlatform == Device.Android && child is VisualElement)
            {
                var view = (VisualElement)child;
                ((VisualElement)view).IsEnabled = false;
            }
        }

        /// <summary>
        /// Each change runs OnComandoToque, which copies the new command into AcaoDoToque.
        /// </summary>
        public static readonly BindableProperty ComandoToqueProperty = BindableProperty.Create(
            nameof(ComandoToque), typeof(Command), typeof(VelneviaClique), default(Command), BindingMode.TwoWay, null, OnComandoToque);

        public Command ComandoToque
        {
            get { return (Command)GetValue(ComandoToqueProperty); }
            set { SetValue(ComandoToqueProperty, value); }
        }

        /// <summary>
        /// Accepts any object, which OnParametroComandoToque copies unchanged to the recognizer's
        /// CommandParameter.
        /// </summary>
        public static readonly BindableProperty ParametroComandoToqueProperty = BindableProperty.Create(
            nameof(ParametroComandoToque), typeof(object), typeof(VelneviaClique), null, defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnParametroComandoToque);

        public object ParametroComandoToque
        {
            get { return GetValue(ParametroComandoToqueProperty); }
            set { SetValue(ParametroComandoToqueProperty, value); }
        }

        /// <summary>
        /// A null command detaches the previous command from the recognizer, so clearing the
        /// binding stops taps from running the old command.
        /// </summary>
        static void OnComandoToque(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is VelneviaClique control)
            {
                // A value of any other type is ignored, so the recognizer keeps whatever command
                // it had before.
                if (newValue is Command || newValue == null)
                    control.AcaoDoToque.Command = newValue as Command;
            }
        }

        static void OnParametroComandoToque(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is VelneviaClique control)
                control.AcaoDoToque.CommandParameter = newValue;
        }
    }
}
