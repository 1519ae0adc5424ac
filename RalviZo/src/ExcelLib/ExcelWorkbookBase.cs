/*
 * Abstract workbook in the common model: each engine supplies its sheets, its format's row and
 * column limits, and saving to a new path or its own.
 */
using System.IO.Compression;
using RalviZo.Lib;
using Ionic.Zip;

namespace RalviZo.ExcelLib
{
	public abstract class ExcelWorkbookBase
	{
		public abstract ExcelWorksheetsBase Sheets
		{
			get;
		}

		public abstract int MaxRowCount
		{
			get;
		}

		public abstract int MaxColumnCount
		{
			get;
		}

		public abstract void Save(string fileName);

		public abstract void Save();
	}
}
