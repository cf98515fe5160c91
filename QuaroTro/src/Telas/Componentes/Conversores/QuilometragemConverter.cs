/*
 * Shows a mileage value as text ending in " km" and reads typed text back as a number with one
 * implied decimal digit, converted to the binding's target type. Both directions treat null, blank
 * or text of 20 or more characters as no value.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace QuaroTro.Telas.Componentes.Conversores
{
    public class QuilometragemConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null 
                && !string.IsNullOrWhiteSpace(value.ToString())
                && value.ToString().Length < 20)
            {
                // The argument is a string, which has no custom formatting, so the "0,0#" pattern
                // has no effect: "1234.5" becomes "1234,5 km".
                return string.Format(CultureInfo.InvariantCulture, "{0:0,0#} km", value.ToString().Replace(".", ","));
            }
            else
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var toValue = value as string;
            if (toValue != null && 
                !string.IsNullOrWhiteSpace(value.ToString()) && 
                value.ToString().Length < 20)
            {
                var expressao = new Regex("[^\\d]");
                toValue = expressao.Replace(toValue, string.Empty);

                // Leading zeros are trimmed except when the whole value is "0"; "000" is trimmed
                // to an empty string.
                if (toValue != "0")
                {
                    toValue = toValue.TrimStart('0');
                }

                // A point goes before the last digit: "12.345,6 km" becomes "123456" and then
                // "12345.6". One digit "5" becomes "05" and then "0.5", and an empty string
                // becomes "0" and then ".0".
                if (toValue.Length > 1)
                {
                    toValue = toValue.Insert(toValue.Length - 1, ".");
                }
                else
                {
                    toValue = toValue.Insert(0, "0");
                    toValue = toValue.Insert(toValue.Length - 1, ".");
                }

                // The string is parsed with the invariant culture, so the point is always read as
                // the decimal separator.
                return !string.IsNullOrWhiteSpace(toValue)
                    ? System.Convert.ChangeType(toValue, targetType, CultureInfo.InvariantCulture)
                    : 0;
            }
            else
            {
                return 0;
            }
        }
    }
}
