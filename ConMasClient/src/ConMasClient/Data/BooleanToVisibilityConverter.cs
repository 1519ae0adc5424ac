/*
 * Turns a boolean into Visible or Collapsed for display, and back again; only Visible converts
 * back to true, so Hidden and Collapsed both give false.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace ConMasClient.Data
{
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class BooleanToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var visi = Visibility.Collapsed;
            // The value's text is parsed, so the string "True" works as well as a boxed bool; any
            // other text makes bool.Parse throw.
            if (bool.Parse(value.ToString()))
                visi = Visibility.Visible;

            return visi;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((Visibility)value == Visibility.Visible)
                return true;
            else
                return false;
        }
    }
}
