/*
 * Formats a document-number string for display and reduces typed text back to its digits. Convert
 * measures what UtilString.ApenasNumeros returns and sends the raw and reduced text to the CPF or
 * CNPJ formatter by that length, while ConvertBack strips non-digits itself with a regex.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace QuaroTro.Telas.Componentes.Conversores
{
    public class CpfCnpjConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var texto = value as string;
            var apenasNumeros = UtilString.ApenasNumeros(texto);

            // Eleven characters or fewer go to FormataCpf and twelve or more to FormataCnpj, so a
            // 14-digit input takes the CNPJ path.
            if (apenasNumeros.Length <= 11)
                return UtilString.FormataCpf(apenasNumeros, texto);
            else
                return UtilString.FormataCnpj(apenasNumeros, texto);
        }

        /// <summary>
        /// Strips non-digits and returns the digit string that is left: "123.456.789-09" becomes
        /// "12345678909". Null returns int 0, while other unusable input returns 0.00M.
        /// </summary>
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

            // A string of only zeros parses to 0 and is rejected here, so "000.000.000-00" yields
            // 0.00M instead of "00000000000".
            if (intValue <= 0)
                return 0.00M;

            return text;

        }
    }
}
