/*
 * Handles records that hold a run of cells in one row: a 2-byte row, a 2-byte first column, the
 * per-cell data, and a 2-byte last column at the very end. Load reads the row and first column and
 * takes the last column from the record's final two bytes. It then lets the subclass parse the
 * cells and applies each format and value to the row. Save writes the same layout from a
 * MultipleCellValueInfo, with the subclass writing the cell part.
 */
using System;


using System.Collections.Generic;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
    abstract class MultipleCellValueRecordBase : Biff8RecordBase
    {
        /// <summary>
        /// Subclasses read numberOfCells entries, continuing from dataIndex in the shared buffer.
        /// </summary>
        protected abstract CellDefinition[] LoadCellValues(WorkbookLoadManagerExcel2003 loadManager, Int32 numberOfCells, ref Byte[] data, ref Int32 dataIndex);

        protected abstract void SaveCellValues(WorkbookSaveManagerExcel2003 saveManager, CellDefinition[] value);

        public override void Load(WorkbookLoadManagerExcel2003 loadManager)
        {
            Worksheet worksheet = loadManager.ContextStack.Get<Worksheet>();
            if (worksheet == null)
                return;

            Byte[] data = new Byte[0];
            Int32 dataIndex = 0;
            UInt16 rw = loadManager.CurrentRecordStream.ReadUInt16FromBuffer(ref data, ref dataIndex);
            Int16 colFirst = loadManager.CurrentRecordStream.ReadInt16FromBuffer(ref data, ref dataIndex);

            UInt16 colLast;
            // When the buffer already holds the whole record, the last column is its final two
            // bytes; otherwise the stream is read at Length - 2.
            if (data.Length == loadManager.CurrentRecordStream.Length) //If we have everything buffered use it
            {
                colLast = System.BitConverter.ToUInt16(data, data.Length - 2);
            }
            else
            {
                // Seeking moves the stream position, so it is put back for the later buffered cell reads.
                Int64 savedPosition = loadManager.CurrentRecordStream.Position;
                loadManager.CurrentRecordStream.Position = loadManager.CurrentRecordStream.Length - 2;
                colLast = loadManager.CurrentRecordStream.ReadUInt16();
                loadManager.CurrentRecordStream.Position = savedPosition;
            }

            // Skips runs with a negative first column or a last column before the first, so at
            // least one cell is requested. For example, columns 2 to 5 give 5 - 2 + 1 = 4 cells.
            if (colFirst < 0 || colLast < colFirst || colLast > Int16.MaxValue)
                return;

            CellDefinition[] values = LoadCellValues(loadManager, colLast - colFirst + 1, ref data, ref dataIndex);

            WorksheetRow row = loadManager.GetRow(worksheet, rw);

            Int32 colCount = 0;
            for (Int16 colIndex = colFirst; colIndex <= colLast; colIndex++)
            {
                // values[colCount] is the cell at colFirst + colCount, and its FormatIndex selects
                // the entry in loadManager.Formats.
                WorksheetCellFormatData format = loadManager.Formats[values[colCount].FormatIndex];
                row.SetCellFormatWhileLoading(colIndex, format);
                row.SetCellValueRaw(colIndex, values[colCount].Value);
                colCount++;
            }
        }

        public override void Save(WorkbookSaveManagerExcel2003 saveManager)
        {
            MultipleCellValueInfo info = saveManager.ContextStack.Get<MultipleCellValueInfo>();

            if (info == null)
                return;

            /*****************************
            * Row                        *
            *****************************/
            saveManager.CurrentRecordStream.Write((UInt16)info.RowIndex);

            /*****************************
            * First Column               *
            *****************************/
            saveManager.CurrentRecordStream.Write((UInt16)info.FirstColumnIndex);

            CellDefinition[] cellDefinitions = new CellDefinition[info.NumberOfCells];

            /*********************************
            * List of the Cells              *
            * Each item has an XF Reference  *
            *********************************/
            for (Int32 i = 0; i < info.NumberOfCells; i++)
            {
                cellDefinitions[i].FormatIndex = saveManager.GetCellFormatIndex(info.GetCellFormat(i));
                cellDefinitions[i].Value = info.GetValue(i);
            }

            // The last column is written after the cell data, matching Load, which reads it from
            // the record's final two bytes.
            SaveCellValues(saveManager, cellDefinitions);

            /*****************************
                * Last Column                *
                *****************************/
            saveManager.CurrentRecordStream.Write((UInt16)info.LastColumnIndex);

        }
    }
}
