using System;
using System.Globalization;

namespace Infragistics.Documents.OfficeOpenXml.Word
{
	// 20.1.10.99 ST_WrapDistance (Distance from Text)
	/// <summary>Struct representation of 20.1.10.99 ST_WrapDistance (Distance from Text) - ST_WrapDistance</summary>
	/// <remarks>
	/// Per specification, "Any valid non-negative integer value within the allowed range of possible measurement
	/// values, where positive values represent outward distances and negative values are not allowed."<para/>
	/// Since this is non-negative, a uint was chosen for internal datatype.
	/// </remarks>
	internal struct ST_WrapDistance
	{
		private readonly uint _value;

		/// <summary>Constructor</summary>
		public ST_WrapDistance(uint value)
		{
			_value = value;
		}
		
		/// <summary>Parse string</summary>
		public static ST_WrapDistance Parse(string value)
		{
			return (ST_WrapDistance)UInt32.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
		}

		/// <summary>Try to parse string</summary>
		/// <remarks>Returns null if string cannot be parsed.</remarks>
		public static ST_WrapDistance? TryParse(string value)
		{
			uint tmpVal;
			if (UInt32.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out tmpVal))
				return (ST_WrapDistance)tmpVal;

			return null;
		}

		/// <summary>ToString</summary>
		public override string ToString()
		{
			return _value.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>Conversion to uint</summary>
		public static implicit operator uint(ST_WrapDistance value) { return value._value; }

		/// <summary>Conversion from uint</summary>
		public static implicit operator ST_WrapDistance(uint value) { return new ST_WrapDistance(value); }
	}
}
