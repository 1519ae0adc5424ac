/*
 * Handles the INTERFACEHDR record, whose only payload is a 2-byte code page. Load reads and
 * discards it. Save writes the code page of Encoding.Unicode, and the record reports that it is
 * not to be encrypted.
 */
using System;

using System.Text;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
    #region INTERFACEHDRRecord

    internal class INTERFACEHDRRecord : Biff8RecordBase
    {
        public override void Load(WorkbookLoadManagerExcel2003 loadManager)
        {
            /*****************************
            * Code Page  2 bytes         *
            *****************************/
            loadManager.CurrentRecordStream.ReadUInt16();
        }

        public override void Save(WorkbookSaveManagerExcel2003 saveManager)
        {
            /*****************************
            * Code Page  2 bytes         *
            *****************************/
            saveManager.CurrentRecordStream.Write((UInt16)Utilities.EncodingGetCodePage(Encoding.Unicode));
        }

        /// <summary>
        /// Returning false marks this record as one that is written without encryption.
        /// </summary>
        public override Boolean CanBeEncrypted
        {
            get { return false; }
        }

        public override BIFF8RecordType Type
        {
            get { return BIFF8RecordType.INTERFACEHDR; }
        }
    }
    #endregion //INTERFACEHDRRecord
}
