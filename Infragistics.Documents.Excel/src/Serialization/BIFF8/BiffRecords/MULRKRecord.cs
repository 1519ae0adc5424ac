/*
 * Supplies the per-cell part of a MULRK record: for each cell in the run, a 2-byte format index
 * followed by a 4-byte RK number.
 */
using System;

 

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
    internal class MULRKRecord : MultipleCellValueRecordBase
    {
        protected override CellDefinition[] LoadCellValues(WorkbookLoadManagerExcel2003 loadManager, Int32 numberOfCells, ref Byte[] data, ref Int32 dataIndex)
        {
            CellDefinition[] values = new CellDefinition[numberOfCells];

            for (Int32 i = 0; i < numberOfCells; i++)
            {
                values[i].FormatIndex = loadManager.CurrentRecordStream.ReadUInt16FromBuffer(ref data, ref dataIndex);
                // Utilities.DecodeRKValue turns the 32-bit RK field into the cell value.
                values[i].Value = Utilities.DecodeRKValue(loadManager.CurrentRecordStream.ReadUInt32FromBuffer(ref data, ref dataIndex));
            }

            return values;
        }

        protected override void SaveCellValues(WorkbookSaveManagerExcel2003 saveManager, CellDefinition[] value)
        {
            // Each cell takes 6 bytes, the format index followed by the value as a 32-bit field,
            // in the order Load reads them.
            for (Int32 i = 0; i < value.Length; i++)
            {
                saveManager.CurrentRecordStream.Write(value[i].FormatIndex);
                saveManager.CurrentRecordStream.Write((UInt32)value[i].Value);
            }
        }

        public override BIFF8RecordType Type
        {
            get { return BIFF8RecordType.MULRK; }
        }
    }
}
