/*
 * Turns any bound value into a boolean that is true only when it is non-null and its text is not
 * blank; converting back always yields an empty string.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace QuaroTro.Telas.Componentes.Conversores
{
    /// <summary>Converts an empty input string to a boolean value.</summary>
    public class StringIsNotEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
                              CultureInfo culture)
        {
            return value != null && !string.IsNullOrWhiteSpace(value.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, 
                                  CultureInfo culture)
        {
            return string.Empty;
        }
    }
}
