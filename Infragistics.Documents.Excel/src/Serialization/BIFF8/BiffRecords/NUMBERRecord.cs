/*
 * Handles a NUMBER cell record, whose value is an 8-byte double appended after the common cell
 * data.
 */
using System;

 

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
    #region NUMBERRecord

    internal sealed class NUMBERRecord : CellValueRecordBase
    {
        protected override void LoadCellValue(WorkbookLoadManagerExcel2003 loadManager, ref Byte[] data, ref Int32 dataIndex, out Object cellValue, out Object lastCalculatedCellValue)
        {
            cellValue = loadManager.CurrentRecordStream.ReadDoubleFromBuffer(ref data, ref dataIndex);
            // A constant number is its own calculated result, so both outputs hold the same boxed
            // value.
            lastCalculatedCellValue = cellValue;
        }

        protected override void SaveCellValue(WorkbookSaveManagerExcel2003 saveManager, System.IO.MemoryStream initialData)
        {
            Double val = Convert.ToDouble(
                                            saveManager.CurrentCellContext.Value, 
                                            saveManager.Workbook.CultureResolved
                                         );            
            initialData.Write(System.BitConverter.GetBytes(val), 0, 8);
            saveManager.CurrentRecordStream.Write(initialData);
        }

        public override BIFF8RecordType Type
        {
            get { return BIFF8RecordType.NUMBER; }
        }
    }
    #endregion //NUMBERRecord
}
