/*
 * Wraps an Infragistics worksheet collection, keeping only the visible sheets, in workbook order,
 * in an array built once. Count and the indexer work on that filtered array, so hidden sheets
 * cannot be reached.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalviZo.ExcelLib
{
	public class ExcelWorksheetsInfra : ExcelWorksheetsBase
	{
		private Infragistics.Documents.Excel.WorksheetCollection _worksheets;
		private ExcelWorksheetBase[] _worksheet;

		internal ExcelWorksheetsInfra(Infragistics.Documents.Excel.WorksheetCollection worksheets, ExcelWorkbookBase workbook)
		{
			_worksheets = worksheets;
			List<ExcelWorksheetBase> worksheetList = new List<ExcelWorksheetBase>(_worksheets.Count);
			for (int i = 0; i < _worksheets.Count; i++)
			{
				// For sheets Visible, Hidden, Visible, Count is 2 and this[1] is the workbook's
				// third sheet.
				if (worksheets[i].DisplayOptions.Visibility == Infragistics.Documents.Excel.WorksheetVisibility.Visible)
				{
					worksheetList.Add(new ExcelWorksheetInfra(worksheets[i], workbook));
				}
			}

			_worksheet = worksheetList.ToArray();
		}

		public override int Count
		{
			get
			{
				return _worksheet.Length;
			}
		}

		public override ExcelWorksheetBase this[int i]
		{
			get
			{
				return _worksheet[i];
			}
		}
	}
}
