/*
 * Time picker that copies its Time into a nullable, two-way bindable NullableDate and shows a
 * placeholder while that value is null. OnPropertyChanged copies every Time change into
 * NullableDate. UpdateDate, run when the binding context changes, either pushes NullableDate into
 * Time with the "HH:mm" format and black text, or stores the current Format in _format and
 * switches to a placeholder format in gray.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Componentes.Forms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class VelneviaTimePicker : TimePicker
    {
        public static readonly BindableProperty NullableDateProperty = BindableProperty.Create("NullableDate", typeof(TimeSpan?), typeof(VelneviaTimePicker), default, BindingMode.TwoWay);

        /// <summary>
        /// Holds the Format that was in use before the placeholder replaced it.
        /// </summary>
        private string _format;
        public TimeSpan? NullableDate
        {
            get { return (TimeSpan?)GetValue(NullableDateProperty); }
            set { SetValue(NullableDateProperty, value); }
        }

        private void OnTimePickerFocused(object sender, FocusEventArgs e)
        {
            Format = "HH:mm";
        }

        private void OnTimePickerUnfocused(object sender, FocusEventArgs e)
        {
            Format = "HH:mm";
            NullableDate = Time;
            Time = new TimeSpan(NullableDate.Value.Hours, NullableDate.Value.Minutes, 1);
            UpdateDate();
        }

        private void UpdateDate()
        {
            var current = this;

            if (NullableDate != null)
            {
                if (_format != null)
                Format = _format;

                Format = "HH:mm";
                // Assigning Time raises OnPropertyChanged, which writes the same value back into
                // NullableDate.
                Time = (TimeSpan)NullableDate;
                current.FontAttributes = FontAttributes.None;
                current.TextColor = Color.Black;
            }
            else
            {
                _format = Format;
                Format = "Selecione a \\hora";
                current.TextColor = Color.Gray;
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            UpdateDate();
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == nameof(Format))
            {
                return;
            }

            // Time is a non-nullable TimeSpan, so once a time is picked NullableDate is no longer
            // null, and the next UpdateDate shows the normal format.
            if (propertyName == nameof(Time))
                NullableDate = Time;
        }

    }
}
