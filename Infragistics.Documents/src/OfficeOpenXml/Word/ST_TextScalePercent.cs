using System;
using System.Globalization;
using System.Collections.Generic;
using Infragistics.Documents.OfficeOpenXml.Core;

namespace Infragistics.Documents.OfficeOpenXml.Word
{
	// 20.1.10.94 ST_TextScalePercent (Text Scale Percentage)
	/// <summary>Struct representation of 20.1.10.94 ST_TextScalePercent (Text Scale Percentage) - ST_TextScale_Percent</summary>
	/// <remarks>
	/// TS_TextScalePercent can be of the following forms<para/>
	/// Integer Number [Any integer value]<para/>
	/// Percentage As Integer Number [Any integer value]%
	/// </remarks>
	internal struct ST_TextScalePercent
	{
		// C# Implicit Conversion type is 'short'
		private readonly short _value;

		/// <summary>Constructor</summary>
		public ST_TextScalePercent(short value)
		{
			_value = value;
		}
		
		/// <summary>Object Equals check.</summary>
		public override bool Equals(object obj)
		{
			ST_TextScalePercent? tmp = obj as ST_TextScalePercent?;
			if (tmp == null)
				return false;

			return this == tmp.GetValueOrDefault();
		}

		/// <summary>Gets the hash code for this value.</summary>
		public override int GetHashCode()
		{
			return _value.GetHashCode();
		}

		/// <summary>ToString</summary>
		public override string ToString()
		{
			return this.ToString(ST_ConformanceClass.transitional);
		}


		/// <summary>ToString</summary>
		public string ToString(ST_ConformanceClass conformance)
		{
			switch( conformance )
			{
				case ST_ConformanceClass.transitional:
					return _value.ToString(CultureInfo.InvariantCulture);
				case ST_ConformanceClass.strict:
				default:
					return _value.ToString(CultureInfo.InvariantCulture) + "%";
			}
		}


		/// <summary>Try to parse string</summary>
		/// <remarks>Returns null if string cannot be parsed.</remarks>
		public static ST_TextScalePercent? TryParse(string value, ST_ConformanceClass conformance)
		{
			short tmpVal;
			switch( conformance )
			{
				case ST_ConformanceClass.transitional:
					// Looking for an integer
					if (!Int16.TryParse(value.Substring(0, value.Length), NumberStyles.Integer, CultureInfo.InvariantCulture, out tmpVal))
						return null;

					break;
				case ST_ConformanceClass.strict:
				default:
					// Looking for a percentage
					if (string.IsNullOrEmpty(value) || value[value.Length - 1] != '%')
						return null;
					
					if (!Int16.TryParse(value.Substring(0, value.Length - 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out tmpVal))
						return null;

					break;
			}

			return (ST_TextScalePercent)tmpVal;
		}

		/// <summary>Equality operator</summary>
		public static bool operator ==(ST_TextScalePercent a, ST_TextScalePercent b)
		{
			return a._value == b._value;
		}

		/// <summary>Inequality operator</summary>
		public static bool operator !=(ST_TextScalePercent a, ST_TextScalePercent b)
		{
			return !(a == b);
		}

		/// <summary>Conversion from short</summary>
		public static implicit operator ST_TextScalePercent(short value) { return new ST_TextScalePercent(value); }

		/// <summary>Conversion to short</summary>
		public static implicit operator short(ST_TextScalePercent value) { return value._value; }
	}
}
