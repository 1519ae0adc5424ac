using System;
using System.Collections.Generic;
using Infragistics.Documents.OfficeOpenXml.Core;

namespace Infragistics.Documents.OfficeOpenXml.Word
{
	// 20.1.10.95 ST_TextScale (Text Scale Setting Override)
	/// <summary>Struct representation of 20.1.10.95 ST_TextScale (Text Scale Setting Override) - ST_TextScale_Percent</summary>
	internal struct ST_TextScale
	{
		// datatype is ST_TextScalePercent represented as a short
		private readonly ST_TextScalePercent _value;

		/// <summary>Constructor</summary>
		public ST_TextScale(ST_TextScalePercent value)
		{
			_value = value;
		}
		
		/// <summary>Object Equals check.</summary>
		public override bool Equals(object obj)
		{
			ST_TextScale? tmp = obj as ST_TextScale?;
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
			return _value.ToString(conformance);
		}


		/// <summary>Parse string</summary>
		/// <remarks>Will throw if string is not parseable.</remarks>
		public static ST_TextScale Parse(string value, ST_ConformanceClass conformance)
		{
			ST_TextScale? val = TryParse(value, conformance);
			if (val != null)
				return val.GetValueOrDefault();

			throw Infragistics.Documents.Core.Utilities.CreateFormatException<ST_TextScale>(value);
		}


		/// <summary>Try to parse string</summary>
		/// <remarks>Returns null if string cannot be parsed.</remarks>
		public static ST_TextScale? TryParse(string value, ST_ConformanceClass conformance)
		{
			ST_TextScalePercent? tmp = ST_TextScalePercent.TryParse(value, conformance);
			if (tmp == null)
				return null;

			return (ST_TextScale)tmp.GetValueOrDefault();
		}

		/// <summary>Equality operator</summary>
		public static bool operator ==(ST_TextScale a, ST_TextScale b)
		{
			return a._value == b._value;
		}

		/// <summary>Inequality operator</summary>
		public static bool operator !=(ST_TextScale a, ST_TextScale b)
		{
			return !(a == b);
		}

		/// <summary>Conversion from short</summary>
		public static implicit operator ST_TextScale(short value) { return new ST_TextScale((ST_TextScalePercent)value); }
		/// <summary>Conversion from ST_TextScalePercent</summary>
		public static implicit operator ST_TextScale(ST_TextScalePercent value) { return new ST_TextScale(value); }
		
		/// <summary>Conversion to short</summary>
		public static implicit operator short(ST_TextScale value) { return (short)value._value; }
		/// <summary>Conversion to ST_TextScalePercent</summary>
		public static implicit operator ST_TextScalePercent(ST_TextScale value) { return value._value; }
	}
}
