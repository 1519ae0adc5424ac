/*
 * Supplies the per-cell part of a MULBLANK record, a run of blank cells in one row where each cell
 * has only a 2-byte format index. The shared row and column handling is in
 * MultipleCellValueRecordBase.
 */
using System;

 

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
    internal class MULBLANKRecord : MultipleCellValueRecordBase
    {
        protected override CellDefinition[] LoadCellValues(WorkbookLoadManagerExcel2003 loadManager, Int32 numberOfCells, ref Byte[] data, ref Int32 dataIndex)
        {
            CellDefinition[] values = new CellDefinition[numberOfCells];

            for (Int32 i = 0; i < numberOfCells; i++)
            {
                // Only FormatIndex is filled; Value keeps its default, so these cells are loaded
                // with a format and no value.
                values[i].FormatIndex = loadManager.CurrentRecordStream.ReadUInt16FromBuffer(ref data, ref dataIndex);
            }

            return values;
        }


        protected override void SaveCellValues(WorkbookSaveManagerExcel2003 saveManager, CellDefinition[] value)
        {
            for (Int32 i = 0; i < value.Length; i++)
            {
                saveManager.CurrentRecordStream.Write(value[i].FormatIndex);
            }
        }

        public override BIFF8RecordType Type
        {
            get { return BIFF8RecordType.MULBLANK; }
        }
    }
}
