/*
 * Negates a boolean for one-way bindings; converting back always throws NotSupportedException.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace ConMasClient.Data
{
    [ValueConversion(typeof(bool), typeof(bool))]
    public class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boolean target type is accepted, and the value itself must be a boxed bool or
            // the cast below throws.
            if (targetType != typeof(bool))
                throw new InvalidOperationException("the target must be a boolean");

            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
