/*
 * Stores a cell's string as a 4-byte index into the workbook's shared string table instead of
 * inline text. Load resolves the index against loadManager.SharedStringTable. Save takes the index
 * from the current cell's StringElementIndex and appends it to the buffered cell data before
 * writing.
 */
using System;

using System.IO;


namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
    #region LABELSSTRecord

    internal sealed class LABELSSTRecord : CellValueRecordBase
    {
        protected override void LoadCellValue(WorkbookLoadManagerExcel2003 loadManager, ref Byte[] data, ref Int32 dataIndex, out Object cellValue, out Object lastCalculatedCellValue)
        {
            Int32 index = loadManager.CurrentRecordStream.ReadInt32FromBuffer(ref data, ref dataIndex);

            /*****************************
             * Shared String Index 4      *
             *****************************/

            if (index < 0 || index >= loadManager.SharedStringTable.Count)
            {
                // An index outside 0 to Count - 1, such as 5 with a 3-entry table, leaves the cell
                // with a null value and a null calculated value instead of throwing.
                cellValue = null;
                lastCalculatedCellValue = null;
                return;
            }

            StringElement strElement = loadManager.SharedStringTable[(Int32)index];
            FormattedStringElement formattedString = strElement as FormattedStringElement;

            // A formatted shared string is wrapped in a FormattedString tied to the workbook; a
            // plain one is used as is.
            if (formattedString != null && formattedString.HasFormatting)
                cellValue = new FormattedString(loadManager.Workbook, formattedString);
            else
                cellValue = strElement;

            lastCalculatedCellValue = cellValue;
        }

        protected override void SaveCellValue(WorkbookSaveManagerExcel2003 saveManager, MemoryStream initialData)
        {
            StringElementIndex strIndex = saveManager.CurrentCellContext.Value as StringElementIndex;

            // A cell value that isn't a StringElementIndex is written as index 0.
            // BitConverter.GetBytes lays out the 4 bytes in the machine's byte order.
            if (strIndex != null)
                initialData.Write(System.BitConverter.GetBytes(strIndex.IndexInSharedStringTable), 0, 4);
            else
                initialData.Write(System.BitConverter.GetBytes(0), 0, 4);

            saveManager.CurrentRecordStream.Write(initialData);
        }

        public override BIFF8RecordType Type
        {
            get { return BIFF8RecordType.LABELSST; }
        }
    }
    #endregion //LABELSSTRecord
}
