/*
 * Handles a cell whose number is stored in the compact 32-bit RK form. Load decodes the four bytes
 * into the cell value. Save converts the current cell value to double using the workbook's
 * resolved culture, encodes it, and appends the four bytes after the common cell data already in
 * initialData, then writes everything in one call.
 */
using System;
using System.Text;
using System.IO;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
    internal sealed class RKRecord : CellValueRecordBase
    {
        protected override void LoadCellValue( WorkbookLoadManagerExcel2003 loadManager, ref byte[] data, ref int dataIndex,
                                               out object cellValue, out object lastCalculatedCellValue )
        {
            cellValue = Utilities.DecodeRKValue( loadManager.CurrentRecordStream.ReadUInt32FromBuffer( ref data, ref dataIndex ) );
            // A constant cell has no separate calculated result, so the same decoded object fills
            // both outputs.
            lastCalculatedCellValue = cellValue;
        }

        protected override void SaveCellValue( WorkbookSaveManagerExcel2003 saveManager, MemoryStream initialData )
        {
            uint rkValue = 0;
            Utilities.TryEncodeRKValue( Convert.ToDouble( saveManager.CurrentCellContext.Value, saveManager.Workbook.CultureResolved ), out rkValue );
            // Exactly four bytes are appended to form the RK field after the data the base class
            // put in initialData.
            initialData.Write( BitConverter.GetBytes( rkValue ), 0, 4 );
            saveManager.CurrentRecordStream.Write( initialData );
        }

        public override BIFF8RecordType Type
        {
            get { return BIFF8RecordType.RK; }
        }
    }
}
