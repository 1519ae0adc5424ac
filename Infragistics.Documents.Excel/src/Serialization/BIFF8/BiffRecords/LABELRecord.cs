/*
 * Loads a LABEL cell record, whose value is a string stored inline with a 16-bit length. Saving
 * writes the buffered cell data it is handed.
 */
using System;

using System.IO;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
    #region LABELRecord

    internal sealed class LABELRecord : CellValueRecordBase
    {
        protected override void LoadCellValue(WorkbookLoadManagerExcel2003 loadManager, ref Byte[] data, ref Int32 dataIndex, out Object cellValue, out Object lastCalculatedCellValue)
        {
            /**************************************************
             * Unformatted String containes 16 bit Lenght and *
             * contains 8bit GRBit flags ASCII string         *
             **************************************************/
            StringElement strElement = loadManager.CurrentRecordStream.ReadFormattedStringFromBuffer(LengthType.SixteenBit, ref data, ref dataIndex);

            // The element becomes a FormattedString only when it is a FormattedStringElement that
            // has formatting; a plain element is stored as the cell value directly.
            FormattedStringElement formattedString = strElement as FormattedStringElement;

            if (formattedString != null && formattedString.HasFormatting)
                cellValue = new FormattedString(loadManager.Workbook, formattedString);
            else
                cellValue = strElement;

            // A constant string has no separate calculated result, so both outputs hold the same
            // object.
            lastCalculatedCellValue = cellValue;

        }

        /// <summary>
        /// Writes initialData to the record stream unchanged; no string bytes are added here.
        /// </summary>
        protected override void SaveCellValue(WorkbookSaveManagerExcel2003 saveManager, MemoryStream initialData)
        {
            saveManager.CurrentRecordStream.Write(initialData);
        }

        public override BIFF8RecordType Type
        {
            get { return BIFF8RecordType.LABEL; }
        }
    }
    #endregion //LABELRecord
}
