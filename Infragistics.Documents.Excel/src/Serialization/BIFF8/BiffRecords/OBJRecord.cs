/*
 * Loads an OBJ record by handing the load manager to a new Obj, which reads the record itself.
 * Save writes no bytes, so the record body is empty when saved.
 */
using System;
using Infragistics.Documents.Excel.Serialization.BIFF8.OBJRecords;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
    #region OBJRecord

    internal class OBJRecord : Biff8RecordBase
    {
        public override void Load(WorkbookLoadManagerExcel2003 loadManager)
        {
            Obj obj = new Obj();
            obj.Load(loadManager);
        }

        public override void Save(WorkbookSaveManagerExcel2003 saveManager)
        {
        }

        public override BIFF8RecordType Type
        {
            get { return BIFF8RecordType.OBJ; }
        }
    }
    #endregion //OBJRecord
}
