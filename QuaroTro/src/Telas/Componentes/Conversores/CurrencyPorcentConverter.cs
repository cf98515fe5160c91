/*
 * Formats a number with the current culture's "N" number format for display and reads typed text
 * back as a decimal with two implied decimal places. The same digit-stripping rules as the
 * currency converter apply, so separators and signs are dropped before parsing.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace QuaroTro.Telas.Componentes.Conversores
{
    public class CurrencyPorcentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && decimal.TryParse(value.ToString(), out decimal valor))
            {
                // Zero and negative values both show as a formatted zero.
                return valor > 0 ? decimal.Parse(valor.ToString()).ToString("N") : 0M.ToString("N");
            }
            else
            {
                // Unparseable non-null input is shown unchanged; null shows as a formatted zero.
                return value != null ? value : 0M.ToString("N");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return 0;

            var text = Regex.Replace(value.ToString(), @"\D", "");

            if (text.Length <= 0)
                return 0.00M;


            Int64 intValue;
            if (!Int64.TryParse(text, out intValue))
                return 0.00M;

            if (intValue <= 0)
                return 0.00M;

            // Example: "1.250,75" strips to 125075 and returns 1250.75M.
            return (decimal)intValue / 100;

        }
    }
}
