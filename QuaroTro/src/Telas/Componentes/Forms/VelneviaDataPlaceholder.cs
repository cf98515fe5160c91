using System;
using Xamarin.Forms;

namespace QuaroTro.Telas.Componentes.Forms
{
    /// <summary>
    /// DatePicker que aceita data vazia, mostrando um texto no lugar da data enquanto não há escolha
    /// </summary>
    public class VelneviaDataPlaceholder : DatePicker
    {
        public static readonly BindableProperty NullableDateProperty = BindableProperty.Create(nameof(NullableDate), typeof(DateTime?), typeof(VelneviaDataPlaceholder), default(DateTime?), BindingMode.TwoWay, propertyChanged: OnNullableDateAlterada);

        private string _format;

        public DateTime? NullableDate
        {
            get { return (DateTime?)GetValue(NullableDateProperty); }
            set { SetValue(NullableDateProperty, value); }
        }

        private static void OnNullableDateAlterada(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as VelneviaDataPlaceholder)?.UpdateDate();
        }

        private void UpdateDate()
        {
            if (NullableDate.HasValue)
            {
                if (_format != null)
                    Format = _format;

                Date = NullableDate.Value;
                TextColor = Color.Black;
            }
            else
            {
                _format = Format;
                Format = "'Selecione a data'";
                TextColor = Color.Gray;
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

            // Uma data escolhida no picker passa a ser a data do campo
            if (propertyName == nameof(Date) && IsFocused)
                NullableDate = Date;
        }
    }
}
