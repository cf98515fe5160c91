/*
 * Turns a time string into a TimeSpan and a TimeSpan back through UtilString.ObtenhaHora. Convert
 * can return different types: the current time formatted as text for blank or non-string input, an
 * empty string when parsing throws, and a TimeSpan otherwise.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace QuaroTro.Telas.Componentes.Conversores
{
    public class TimeConverterQuestionario : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (string.IsNullOrWhiteSpace(value as string))
                return UtilString.FormataHora(DateTime.Now.TimeOfDay);

            try
            {
                // A parsed time of exactly midnight becomes 00:00:00.001, so this branch never
                // returns TimeSpan.Zero; "14:30" yields 14:30:00.
                return DateTime.Parse(value as string).TimeOfDay != TimeSpan.Zero ? DateTime.Parse(value as string).TimeOfDay :
                    DateTime.Parse(value as string).TimeOfDay.Add(TimeSpan.FromMilliseconds(1));
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is TimeSpan
                && !string.IsNullOrWhiteSpace(value.ToString()))
            {
                // The TimeSpan is turned into text with its default ToString, for example
                // "14:30:00", before ObtenhaHora parses it.
                return UtilString.ObtenhaHora(value.ToString());
            }
            else
            {
                return null;
            }
        }
    }
}
