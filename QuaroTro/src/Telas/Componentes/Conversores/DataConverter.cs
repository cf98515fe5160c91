/*
 * Converts between DateTime values and display text: Convert formats any non-default DateTime
 * through UtilString.FormataData and shows default(DateTime) or a non-DateTime as an empty string,
 * while ConvertBack passes non-blank strings with the binding's culture to UtilString.ObtenhaData
 * and returns null otherwise.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace QuaroTro.Telas.Componentes.Conversores
{
    public class DataConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DateTime && (DateTime)value != default(DateTime))
            {
                return UtilString.FormataData((DateTime)value, false, true);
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
                return UtilString.ObtenhaData(value.ToString(), culture);
            }
            else
            {
                return null;
            }
        }
    }
}
