/*
 * Formats an integer as hours followed by 時間 and parses such text back to an integer.
 */
using System;
using System.Windows;
using System.Globalization;
using System.Windows.Data;


namespace ConMasClient.Data
{
    public class LeadTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var time = (int)value;
            // Integer division by 100 drops the remainder: 250 shows as "2時間", and converting that
            // text back gives 200, not 250.
            return String.Format("{0}時間", time / 100);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Int32.Parse(((string)value).Replace("時間", "")) * 100;
        }
    }
}
