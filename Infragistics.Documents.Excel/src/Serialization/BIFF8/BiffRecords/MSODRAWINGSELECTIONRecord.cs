/*
 * Reads an MSODRAWINGSELECTION record through the Escher record loader. Save writes no bytes, so
 * the record body is empty when saved.
 */
using System;

using Infragistics.Documents.Excel.Serialization.BIFF8.EscherRecords;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
    internal class MSODRAWINGSELECTIONRecord : Biff8RecordBase
    {
        public override void Load(WorkbookLoadManagerExcel2003 loadManager)
        {
            EscherRecordBase.LoadRecord(loadManager, null);
        }

        public override void Save(WorkbookSaveManagerExcel2003 saveManager)
        {
        }

        public override BIFF8RecordType Type
        {
            get { return BIFF8RecordType.MSODRAWINGSELECTION; }
        }
    }
}
