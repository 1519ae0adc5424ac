/*
 * Holds one colour's kind, a raw colour value and a tint.
 */
using System;

namespace Infragistics.Documents.Excel.Serialization.BIFF8
{
	internal class FullColorExtInfo
	{
		public XColorType colorType;
		public UInt32 xClrValue;
		public Int16 nTintShade;
	}
}
