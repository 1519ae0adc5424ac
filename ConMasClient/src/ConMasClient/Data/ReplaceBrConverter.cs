/*
 * Turns each literal <br/> tag in the bound text into a newline for display; converting back
 * returns the value unchanged, newlines included.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace ConMasClient.Data
{
    public class ReplaceBrConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value.ToString().Replace("<br/>", "\n");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
