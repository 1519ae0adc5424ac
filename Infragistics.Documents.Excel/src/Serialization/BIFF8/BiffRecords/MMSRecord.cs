/*
 * Handles the MMS record, two 1-byte fields for the counts of menu and control records. Load reads
 * and discards both bytes, and Save always writes both as zero, so values from a loaded file are
 * not kept.
 */
using System;

 

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
    internal class MMSRecord : Biff8RecordBase
    {
        /// <summary>
        /// The two bytes are read only to move past them; nothing is stored.
        /// </summary>
        public override void Load(WorkbookLoadManagerExcel2003 loadManager)
        {
            /*********************************
             * ADDMENU / DELMENU Records 1 B  *
             *********************************/
            loadManager.CurrentRecordStream.ReadByte();

            /*********************************
             * ADDCTL / DELCTL Records 1 B    *
             *********************************/
            loadManager.CurrentRecordStream.ReadByte();
        }

        public override void Save(WorkbookSaveManagerExcel2003 saveManager)
        {
            /*********************************
             * ADDMENU / DELMENU Records 1 B  *
             *********************************/
            saveManager.CurrentRecordStream.Write((Byte)0);

            /*********************************
             * ADDCTL / DELCTL Records 1 B    *
             *********************************/
            saveManager.CurrentRecordStream.Write((Byte)0);
        }

        public override BIFF8RecordType Type
        {
            get { return BIFF8RecordType.MMS; }
        }
    }
}
