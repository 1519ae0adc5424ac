/*
 * Maps a zoom slider value to a display scale and back. Values of 1 or less pass through unchanged
 * in both directions. Above 1, Convert stretches the range by MaximumScale: 1.5 gives 1 + 20 × 0.5
 * = 11. ConvertBack reverses that: 11 gives (11 − 1 + 20) / 20 = 1.5.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Globalization;

namespace ConMasClient.Common
{
	/// <summary>
	/// スケール変換
	/// </summary>
	public class ScaleConverter : IValueConverter
	{
		/// <summary>
		/// 最小値
		/// </summary>
		private static readonly double MinimumScale = 0.05;
		/// <summary>
		/// 最大値
		/// </summary>
		private static readonly double MaximumScale = 20.0;

		/// <summary>
		/// スケール1以上の場合に縮小を反映して値を生成する.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The bound value must be a boxed double; any other type throws an
			// InvalidCastException.
			return Convert((double)value);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return ConvertBack((double)value);
		}

		public static double Convert(double value)
		{
			if (value > 1)
			{
				return (1 + MaximumScale * (value - 1));
			}
			{
				return value;
			}
		}

		public static double ConvertBack(double value)
		{
			if (value > 1)
			{
				// The input is capped at 20 before it is converted back, so the result never goes
				// above (20 − 1 + 20) / 20 = 1.95.
				value = Math.Max(Math.Min(value, MaximumScale), MinimumScale);
				return ((value - 1 + MaximumScale) / MaximumScale);
			}
			{
				return value;
			}
		}
	}
}
