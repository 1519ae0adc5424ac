/*
 * Collects a run of blank cells in the current row so they can be saved together. The base helper
 * is given a static filter callback and fills the format, column index and value lists. The row
 * and row cache come afterwards from the save manager's current cell context. A cell passes the
 * filter when its serializable value resolves to null.
 */
using System.Collections.Generic;

namespace Infragistics.Documents.Excel.Serialization
{
    internal class MultipleCellBlankInfo : MultipleCellValueInfo
    {
        private MultipleCellBlankInfo(
            WorksheetRow row,
            WorksheetRowSerializationCache rowCache,
            List<WorksheetCellFormatData> cellFormats,
            List<short> columnIndexes,
            List<object> values
        )
            : base(row, rowCache, cellFormats, columnIndexes, values)
        {
        }

        public static MultipleCellBlankInfo GetMultipleCellBlankInfo( WorkbookSaveManagerExcel2003 saveManager)
        {
            List<WorksheetCellFormatData> cellFormats;
            List<short> colIndices;
            List<object> values;

            // When the helper reports false, no instance is built and null is returned, so callers
            // must check for null.
            if (!GetMultipleCellInfoHelper( saveManager, ShouldIncludeValueCallback, out cellFormats, out colIndices, out values))
                return null;

            // The row and row cache are read only after the helper succeeds, from the same current
            // cell context.
            WorkbookSaveManagerExcel2003.CellContext ctx = saveManager.CurrentCellContext;

            return new MultipleCellBlankInfo(ctx.Row, ctx.RowCache, cellFormats, colIndices, values);
        }

        /// <summary>
        /// Held in a static readonly field, so one delegate instance is reused on every call.
        /// </summary>
        private static readonly ShouldIncludeInMultipleCellValueCallback ShouldIncludeValueCallback = ShouldIncludeValue;

        /// <summary>
        /// The out value is always assigned, even for cells that are rejected.
        /// </summary>
        private static bool ShouldIncludeValue( WorkbookSaveManagerExcel2003 saveManager, WorksheetRow row, CellDataContext cellDataContext, out object value )
        {
            value = saveManager.GetSerializableCellValue( row, cellDataContext, false );

            return Utilities.IsNullResolved( value );
        }
    }
}
