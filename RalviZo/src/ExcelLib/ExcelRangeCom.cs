/*
 * Wraps a desktop spreadsheet application Range, reached through COM interop, in the common range
 * model. Address, bounds, note text and value are read straight from the COM object. Each COM
 * sub-object it fetches (interior, font, borders) is released in a finally block through
 * ComRelease, and Dispose releases the wrapped range itself, so every instance created needs its
 * own Dispose. Fill, FillBorder and FillBorderArround throw NotSupportedException in this engine,
 * and FillColor is the COM-specific way to color a range.
 */
using RalviZo.Lib;
using Microsoft.Office.Interop.Excel;
using System;
using System.Drawing;

namespace RalviZo.ExcelLib
{
	public class ExcelRangeCom : ExcelRangeBase, IDisposable
	{
		private Range _range;

		public ExcelRangeCom(Range range)
		{
			_range = range;
		}

		/// <summary>
		/// Row and column are relative to this range. Each returned wrapper holds its own COM
		/// reference and needs its own Dispose.
		/// </summary>
		public ExcelRangeBase this[int row, int col] => new ExcelRangeCom(_range[row, col]);

		public override string Address => _range.get_Address(Type.Missing, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing);

		public override int Row => _range.Row;

		public override int Column => _range.Column;

		public override string CommentText => _range.NoteText();

		public override ExcelRangeBase MergeArea 
		{
			get {
				return new ExcelRangeCom(_range.MergeArea);
			}
		}

		/// <summary>
		/// Cells is 1-based, so Cells[1] is the top-left cell.
		/// </summary>
		public override int FirstRow => _range.Cells[1].Row;

		/// <summary>
		/// The last cell of Cells gives the bottom-right corner. For B2:D5, Cells.Count is 12 and
		/// Cells[12] is D5, so LastRow is 5 and LastColumn is 4.
		/// </summary>
		public override int LastRow => _range.Cells[_range.Cells.Count].Row;

		public override int FirstColumn => _range.Cells[1].Column;

		public override int LastColumn => _range.Cells[_range.Cells.Count].Column;

		public override string Value
		{
			get
			{
				return ((object)_range.Value)?.ToString();
			}
			set
			{
				_range.Value = value;
			}
		}

		public Color BackgroundColor
		{
			get
			{
				Interior interior = null;
				try
				{
					interior = _range.Interior;
					// The interior color comes back as a Win32 value, and ColorTranslator turns it
					// into a System.Drawing.Color.
					return ColorTranslator.FromWin32((int)interior.Color);
				}
				finally
				{
					ComRelease.FinalReleaseComObjects(interior);
				}
			}
		}

		public void FillColor(Color color)
		{
			LogController.logger.Info("FillColor Start.");
			Interior interior = null;
			Microsoft.Office.Interop.Excel.Font font = null;
			Border borderDown = null;
			Border borderUp = null;
			Borders borders = null;
			try
			{
				// 背景色を[色]にする
				interior = _range.Interior;
				interior.Pattern = Constants.xlNone;
				interior.Color = color;

				// 文字色を[色]にする
				font = _range.Font;
				// Because the font gets the same color as the background, any text in the range
				// can no longer be seen.
				font.Color = color;

				// 斜線を[なし]にする
				borders = _range.Borders;
				borderDown = borders[XlBordersIndex.xlDiagonalDown];
				borderDown.LineStyle = XlLineStyle.xlLineStyleNone;
				borderUp = borders[XlBordersIndex.xlDiagonalUp];
				borderUp.LineStyle = XlLineStyle.xlLineStyleNone;
			}
			catch (Exception e)
			{
				LogController.logger.Error("FillColor Error.", e);
				throw e;
			}
			finally
			{
				// Every sub-object is released even when a step above throws. The order is the
				// reverse of how they were fetched.
				ComRelease.FinalReleaseComObjects(borderUp, borderDown, borders, font, interior);
				LogController.logger.Info("FillColor End.");
			}
		}

		public override void Fill(Color color, bool clearValue, bool clearDiagonalBorders)
		{
			throw new NotSupportedException();
		}

		public override void FillBorder(Color color, ExcelBorders borderType)
		{
			throw new NotSupportedException();
		}

		public override void FillBorderArround(Color color)
		{
			throw new NotSupportedException();
		}

		public override void ClearComments()
		{
			Range range = null;
			try
			{
				_range.ClearComments();
			}
			finally
			{
				ComRelease.FinalReleaseComObjects(range);
			}
		}

		#region Disposable

		public void Dispose()
		{
			ComRelease.FinalReleaseComObjects(_range);
		}

		#endregion
	}
}
