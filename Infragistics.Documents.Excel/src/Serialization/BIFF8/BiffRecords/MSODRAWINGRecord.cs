/*
 * Passes MSODRAWING record contents to EscherRecordBase.LoadRecord with a null second argument. On
 * save it builds a DrawingContainer from the save manager and lets it write the body.
 */
using System;

using Infragistics.Documents.Excel.Serialization.BIFF8.EscherRecords;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
    internal class MSODRAWINGRecord : Biff8RecordBase
    {
        public override void Load(WorkbookLoadManagerExcel2003 loadManager)
        {
            EscherRecordBase.LoadRecord(loadManager, null);
        }

        public override void Save(WorkbookSaveManagerExcel2003 saveManager)
        {
            DrawingContainer drw = new DrawingContainer(saveManager);
            drw.Save(saveManager);
        }

        public override BIFF8RecordType Type
        {
            get { return BIFF8RecordType.MSODRAWING; }
        }
    }
}
