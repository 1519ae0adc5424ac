/*
 * Gathers the numeric cells in the current row whose values fit the compact RK encoding, so they
 * can be saved as one group. GetMultipleCellRKInfo gives a static filter callback to the base
 * helper, which fills the format, column index and value lists. The row and row cache come from
 * the save manager's current cell context. The filter stores each cell's encoded uint, not the
 * original number, so the value list holds encoded values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Infragistics.Documents.Excel.Serialization
{
    /// <summary>
    /// Contains information used to save the numeric values of multiple <see cref="WorksheetCell"/> instances in a row.
    /// </summary>
    /// <remarks>
    /// Each value saved out by this record is going to be represented by an <see cref="RKNumber"/> 
    /// </remarks>
    internal class MultipleCellRKInfo : MultipleCellValueInfo
    {
        private MultipleCellRKInfo(
            WorksheetRow row,
            WorksheetRowSerializationCache rowCache,
            List<WorksheetCellFormatData> cellFormats,
            List<short> columnIndexes,
            List<object> values
        )
            : base(row, rowCache, cellFormats, columnIndexes, values)
        {
        }

        public static MultipleCellRKInfo GetMultipleCellRKInfo(WorkbookSaveManagerExcel2003 saveManager)
        {
            List<WorksheetCellFormatData> cellFormats;
            List<short> colIndices;
            List<object> values;

            // When the helper reports false, null is returned and no instance is built.
            if (!GetMultipleCellInfoHelper( saveManager, ShouldIncludeValueCallback, out cellFormats, out colIndices, out values))
                return null;

            WorkbookSaveManagerExcel2003.CellContext ctx = saveManager.CurrentCellContext;

            return new MultipleCellRKInfo(ctx.Row, ctx.RowCache, cellFormats, colIndices, values);
        }

        private static readonly ShouldIncludeInMultipleCellValueCallback ShouldIncludeValueCallback = ShouldIncludeValue;

        private static bool ShouldIncludeValue(WorkbookSaveManagerExcel2003 saveManager, WorksheetRow row, CellDataContext cellDataContext, out object value)
        {
            // Cleared first, so every rejected cell leaves a null value.
            value = null;

            object worksheetCellValue = saveManager.GetSerializableCellValue( row, cellDataContext, false );

            // Non-numeric values are rejected here, before any conversion is tried.
            if (!Utilities.IsNumber(worksheetCellValue))
                return false;

            // Any numeric type is widened to double before encoding.
            double doubleValue = Convert.ToDouble( worksheetCellValue, CultureInfo.InvariantCulture );

            uint encodedValue;
            // Numbers that the encoder cannot represent are rejected, and value stays null.
            if (!Utilities.TryEncodeRKValue( doubleValue, out encodedValue))
                return false;

            // Boxed as a uint, so later readers of the value list get the encoded form.
            value = encodedValue;

            return true;
        }
    }
}
