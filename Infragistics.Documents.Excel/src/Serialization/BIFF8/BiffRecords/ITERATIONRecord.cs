/*
 * Maps the 2-byte ITERATION flag to and from the workbook's IterativeCalculationsEnabled setting.
 */
using System;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
    #region ITERATIONRecord

    internal class ITERATIONRecord : Biff8RecordBase
    {
        /// <summary>
        /// Convert.ToBoolean turns any nonzero value into true, so only 0 reads as disabled.
        /// </summary>
        public override void Load(WorkbookLoadManagerExcel2003 loadManager)
        {
            /*****************************
            * Iterative Bool   2 bytes   *
            *****************************/
            loadManager.Workbook.IterativeCalculationsEnabled = Convert.ToBoolean(loadManager.CurrentRecordStream.ReadUInt16());
        }

        /// <summary>
        /// Convert.ToUInt16 writes true as 1 and false as 0.
        /// </summary>
        public override void Save(WorkbookSaveManagerExcel2003 saveManager)
        {
            /*****************************
            * Iterative Bool   2 bytes   *
            *****************************/
            saveManager.CurrentRecordStream.Write(Convert.ToUInt16(saveManager.Workbook.IterativeCalculationsEnabled));
        }

        public override BIFF8RecordType Type
        {
            get { return BIFF8RecordType.ITERATION; }
        }
    }
    #endregion //ITERATIONRecord
}
