/*
 * Describes a gradient fill: its type, an angle, four fill-to edge values and an array of stops.
 */
using System;

namespace Infragistics.Documents.Excel.Serialization.BIFF8
{
	internal class XFExtGradientInfo
	{
		public Int32 type;
		public Double numDegree;
		public Double numFillToLeft;
		public Double numFillToRight;
		public Double numFillToTop;
		public Double numFillToBottom;
		public GradStopInfo[] rgGradStops;
	}
}
