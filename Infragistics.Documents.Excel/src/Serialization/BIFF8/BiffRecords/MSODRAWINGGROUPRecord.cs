/*
 * Passes MSODRAWINGGROUP record contents to the Escher record loader on load. On save it builds a
 * DrawingGroupContainer from the save manager and lets it write the record body.
 */
using System;

using Infragistics.Documents.Excel.Serialization.BIFF8.EscherRecords;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
    internal class MSODRAWINGGROUPRecord : Biff8RecordBase
    {
        public override void Load(WorkbookLoadManagerExcel2003 loadManager)
        {
            EscherRecordBase.LoadRecord(loadManager, null);
        }

        public override void Save(WorkbookSaveManagerExcel2003 saveManager)
        {
            DrawingGroupContainer drw = new DrawingGroupContainer(saveManager);
            drw.Save(saveManager);
        }

        public override BIFF8RecordType Type
        {
            get { return BIFF8RecordType.MSODRAWINGGROUP; }
        }
    }
}
