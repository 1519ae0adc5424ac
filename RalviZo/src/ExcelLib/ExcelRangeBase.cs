/*
 * Abstract cell range shared by both engines. It covers position and bounds, merge area, note
 * text, a string value, fills, borders and comment clearing. An engine may throw
 * NotSupportedException for the fill and border operations, as the COM engine does.
 */
using System.Drawing;

namespace RalviZo.ExcelLib
{
	public abstract class ExcelRangeBase
	{
		public abstract string Address
		{
			get;
		}

		public abstract int Row
		{
			get;
		}

		public abstract int Column
		{
			get;
		}

		public abstract int FirstRow
		{
			get;
		}

		public abstract int LastRow
		{
			get;
		}

		public abstract int FirstColumn
		{
			get;
		}

		public abstract int LastColumn
		{
			get;
		}

		public abstract ExcelRangeBase MergeArea
		{
			get;
		}

		public abstract string CommentText
		{
			get;
		}

		public abstract string Value
		{
			get;
			set;
		}

		public abstract void Fill(Color color, bool clearValue, bool clearDiagonalBorders);

		public abstract void FillBorder(Color color, ExcelBorders borderType);

		public abstract void FillBorderArround(Color color);

		public abstract void ClearComments();
	}
}
