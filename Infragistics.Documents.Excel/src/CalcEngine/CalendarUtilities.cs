namespace Infragistics.Documents.Excel.CalcEngine
{
	using System;
	using System.Collections.Concurrent;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;

	#region CalendarUtilities

	/// <summary>
	/// Extension methods to support the compilation of projects built against Framework 4
	/// </summary>
	internal static class CalendarUtilities

	{
		#region CalendarUtilities Methods

		/// <summary>
		/// Counts eras through the public Calendar.Eras array, so this extension works against
		/// Framework 4 without any other era API.
		/// </summary>
		public static System.Int32 GetNumberOfEras(this System.Globalization.Calendar calendar)
		{
			// Eras builds a new array on each call.
			return calendar.Eras.Length;
		}

		#endregion //CalendarUtilities Methods
	}
	#endregion //CalendarUtilities
}
