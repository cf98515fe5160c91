/*
 * Shows a numeric string as currency in the current culture and reads typed text back as a decimal
 * with two implied decimal places. Convert returns the input unchanged when it cannot be parsed,
 * including null, because decimal.Parse throws and the catch passes the value through.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace QuaroTro.Telas.Componentes.Conversores
{
    public class CurrencyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var valor = decimal.Parse(value as string);
                // Zero and negative amounts both display as a zero currency amount.
                return valor > 0 ? valor.ToString("C") : 0M.ToString("C");
            }
            catch (Exception)
            {
                return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return 0;

            var text = Regex.Replace(value.ToString(), @"\D", "");

            if (text.Length <= 0)
                return 0.00M;

            long intValue;
            if (!long.TryParse(text, out intValue))
                return 0.00M;

            if (intValue <= 0)
                return 0.00M;

            // Every digit typed counts as cents: "R$ 12,34" strips to 1234 and returns 12.34M.
            return (decimal)intValue / 100;

        }
    }
}
