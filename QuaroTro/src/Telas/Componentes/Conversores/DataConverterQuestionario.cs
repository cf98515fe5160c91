/*
 * Runs in the opposite direction to DataConverter: Convert reads a string into a DateTime through
 * UtilData.ObtenhaData and returns null when that gives default(DateTime), while ConvertBack takes
 * a DateTime, turns it to text with its own ToString and hands it with the culture to
 * UtilString.ObtenhaDataQuestionario.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace QuaroTro.Telas.Componentes.Conversores
{
    public class DataConverterQuestionario : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-string input becomes null through the as cast, and that null is what ObtenhaData
            // receives.
            var newValue = UtilData.ObtenhaData(value as string);
            if (newValue != default(DateTime))
            {
                return newValue;
            }
            else
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DateTime
                && !string.IsNullOrWhiteSpace(value.ToString()))
            {
                return UtilString.ObtenhaDataQuestionario(value.ToString(), culture);
            }
            else
            {
                return null;
            }
        }
    }
}
