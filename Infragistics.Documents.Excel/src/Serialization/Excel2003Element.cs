/*
 * Builds the grouped-cell records for the Excel 2003 save path: one kind collects blank cells, the
 * other collects numbers that can be encoded as 32-bit RK values. Both factories pass a static
 * per-cell callback to the shared MultipleCellValueInfo helper, which fills the format,
 * column-index and value lists. They then take the row and row cache from the save manager's
 * current cell context, so they must be called while that context points at the row being written.
 * ImageHolder only pairs a bitmap with the image format it should preferably be written in.
 */
using System;
using System.Collections.Generic;

using Infragistics.Documents.Excel.Serialization.Excel2007;



namespace Infragistics.Documents.Excel.Serialization
{
	#region MultipleCellBlankInfo class

	internal class MultipleCellBlankInfo : MultipleCellValueInfo
	{
		#region Constructor

		private MultipleCellBlankInfo(
			WorksheetRow row, WorksheetRowSerializationCache rowCache, 
			List<WorksheetCellFormatData> cellFormats, List<short> columnIndexes, List<object> values)
			: base(row, rowCache, cellFormats, columnIndexes, values)
		{
		}

		#endregion //Constructor

		#region GetMultipleCellBlankInfo

		/// <summary>
		/// Returns null when the helper reports that it produced no group; otherwise wraps the
		/// gathered lists with the current row and its serialization cache.
		/// </summary>
		public static MultipleCellBlankInfo GetMultipleCellBlankInfo(WorkbookSaveManagerExcel2003 saveManager)
		{
			List<WorksheetCellFormatData> cellFormats;
			List<short> columnIndexes;
			List<object> values;
			if (false == MultipleCellValueInfo.GetMultipleCellInfoHelper(saveManager, ShouldIncludeValueCallback, out cellFormats, out columnIndexes, out values))
				return null;

			WorkbookSaveManagerExcel2003.CellContext context = saveManager.CurrentCellContext;

			return new MultipleCellBlankInfo(context.Row, context.RowCache, cellFormats, columnIndexes, values);
		}

		#region ShouldIncludeValue
		/// <summary>
		/// Always hands back the serializable value, but reports the cell as belonging to the group
		/// only when the save manager judges that value blank.
		/// </summary>
		private static bool ShouldIncludeValue(WorkbookSaveManagerExcel2003 saveManager, WorksheetRow row, CellDataContext cellDataContext, out object value)
		{
			value = saveManager.GetSerializableCellValue(row, cellDataContext, false);
			return WorkbookSaveManagerExcel2003.IsValueBlank(value);
		}
		#endregion //ShouldIncludeValue	
 
		#endregion //GetMultipleCellBlankInfo
	
		#region Fields

		/// <summary>
		/// Created once and shared, so every factory call reuses the same delegate instead of
		/// allocating one per row.
		/// </summary>
		private static readonly ShouldIncludeInMultipleCellValueCallback ShouldIncludeValueCallback = new ShouldIncludeInMultipleCellValueCallback(ShouldIncludeValue);

		#endregion //Fields
	}
	#endregion //MultipleCellBlankInfo class

	#region MultipleCellRKInfo class

	internal class MultipleCellRKInfo : MultipleCellValueInfo
	{
		#region Constructor

		private MultipleCellRKInfo(
			WorksheetRow row, WorksheetRowSerializationCache rowCache,
			List<WorksheetCellFormatData> cellFormats, List<short> columnIndexes, List<object> values)
			: base(row, rowCache, cellFormats, columnIndexes, values)
		{
		}

		#endregion //Constructor

		#region GetMultipleCellRKInfo

		public static MultipleCellRKInfo GetMultipleCellRKInfo(WorkbookSaveManagerExcel2003 saveManager)
		{
			List<WorksheetCellFormatData> cellFormats;
			List<short> columnIndexes;
			List<object> values;
			if (false == MultipleCellValueInfo.GetMultipleCellInfoHelper(saveManager, ShouldIncludeValueCallback, out cellFormats, out columnIndexes, out values))
				return null;

			WorkbookSaveManagerExcel2003.CellContext context = saveManager.CurrentCellContext;

			return new MultipleCellRKInfo(context.Row, context.RowCache, cellFormats, columnIndexes, values);
		}

		#region ShouldIncludeValue

		/// <summary>
		/// A cell is accepted only if its value is numeric and TryEncodeRKValue succeeds; on either
		/// rejection the out value stays null.
		/// </summary>
		private static bool ShouldIncludeValue(WorkbookSaveManagerExcel2003 saveManager, WorksheetRow row, CellDataContext cellDataContext, out object value)
		{
			value = null;

			object cellValue = saveManager.GetSerializableCellValue(row, cellDataContext, false);

			if (Utilities.IsNumber(cellValue) == false)
				return false;

			// The invariant culture keeps the numeric conversion independent of the current thread
			// culture.
			double dValue = Convert.ToDouble(cellValue, System.Globalization.CultureInfo.InvariantCulture);

			uint rkValue;

			if (Utilities.TryEncodeRKValue(dValue, out rkValue) == false)
				return false;

			// For efficiency, we'll store the 32-bit RK value in our list
			value = rkValue;

			// The list entry for this cell is the encoded uint rather than the original number.
			return true;
		}

		#endregion //ShouldIncludeValue	
 
		#endregion //GetMultipleCellRKInfo

		#region Fields

		private static readonly ShouldIncludeInMultipleCellValueCallback ShouldIncludeValueCallback = new ShouldIncludeInMultipleCellValueCallback(ShouldIncludeValue);

		#endregion //Fields
	}

	#endregion //MultipleCellRKInfo class


	#region ImageHolder

	internal class ImageHolder
	{
		public ImageHolder(System.Drawing.Bitmap image, System.Drawing.Imaging.ImageFormat preferredFormat)
		{
			this.image = image;
			this.preferredFormat = preferredFormat;
		}

		public System.Drawing.Bitmap Image { get { return this.image; } }
		public System.Drawing.Imaging.ImageFormat PreferredFormat { get { return this.preferredFormat; } }

		#region Fields

		private System.Drawing.Bitmap image;
		private System.Drawing.Imaging.ImageFormat preferredFormat;

		#endregion //Fields
	}

	#endregion //ImageHolder
}
