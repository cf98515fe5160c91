/*
 * Converts between TimeSpan values and display text: a zero TimeSpan or a non-TimeSpan shows as an
 * empty string and any other value is formatted by UtilString.FormataHora, while ConvertBack hands
 * non-blank strings to UtilString.ObtenhaHora and returns null otherwise.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace QuaroTro.Telas.Componentes.Conversores
{
    public class TimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is TimeSpan 
                && (TimeSpan)value != default(TimeSpan))
            {
                return UtilString.FormataHora((TimeSpan)value);
            }
            else
            {
                return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string 
                && !string.IsNullOrWhiteSpace(value.ToString()))
            {
                return UtilString.ObtenhaHora(value.ToString());
            }
            else
            {
                return null;
            }
        }
    }
}
