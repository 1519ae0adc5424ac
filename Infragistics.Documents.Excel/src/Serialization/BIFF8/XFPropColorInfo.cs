/*
 * Holds a colour's icv, temp8, nTintShade and dwRgba fields as plain public data.
 */
using System;

namespace Infragistics.Documents.Excel.Serialization.BIFF8
{
	internal class XFPropColorInfo
	{
		public Byte temp8;
		public Byte icv;
		public Int16 nTintShade;
		public UInt32 dwRgba;
	}
}
