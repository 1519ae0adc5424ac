/*
 * Handles the INTERFACEEND record, which carries no data: Load reads nothing and Save writes
 * nothing, so only the record type from Type identifies it.
 */
using System;

 

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
    #region INTERFACEENDRecord

    internal class INTERFACEENDRecord : Biff8RecordBase
    {
        public override void Load(WorkbookLoadManagerExcel2003 loadManager)
        {
            //Do nothing
        }

        public override void Save(WorkbookSaveManagerExcel2003 saveManager)
        {
            //Do nothing
        }

        public override BIFF8RecordType Type
        {
            get { return BIFF8RecordType.INTERFACEEND; }
        }
    }
    #endregion //INTERFACEENDRecord
}
