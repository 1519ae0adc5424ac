/*
 * Abstract worksheet in the common model. It links back to its workbook, exposes the name, print
 * area and page header and footer text, and hands out ranges by address or by row and column.
 */
namespace RalviZo.ExcelLib
{
	public abstract class ExcelWorksheetBase
	{
		public abstract ExcelWorkbookBase Workbook
		{
			get;
		}

		public abstract string Name
		{
			get;
		}

		public abstract ExcelRangeBase PrintArea
		{
			get;
		}

		public abstract string PageHeader
		{
			set;
			get;
		}

		public abstract string PageFooter
		{
			set;
			get;
		}

		public abstract ExcelRangeBase GetRange(string Address);

		public abstract ExcelRangeBase GetRange(int row, int col);

		public abstract void ClearShapes();

		public abstract string ExistsPrintAreaOnePage();
	}
}
