/*
 * Abstract sheet collection: each engine exposes a count and indexed access to its sheets.
 */
namespace RalviZo.ExcelLib
{
	public abstract class ExcelWorksheetsBase
	{
		public abstract int Count
		{
			get;
		}

		public abstract ExcelWorksheetBase this[int i]
		{
			get;
		}
	}
}
