/*
 * One gradient stop: colour kind and value, its position along the gradient, and a tint.
 */
using System;

namespace Infragistics.Documents.Excel.Serialization.BIFF8
{
	internal class GradStopInfo
	{
		public XColorType xclrType;
		public UInt32 xClrValue;
		public Double numPosition;
		public Double numTint;
	}
}
