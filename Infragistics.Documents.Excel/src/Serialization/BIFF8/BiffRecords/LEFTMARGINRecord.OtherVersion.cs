/*
 * Copies the left margin between the 8-byte double in a LEFTMARGIN record and the PrintOptions
 * found on the load or save context stack.
 */
using System;

 

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
    #region LEFTMARGINRecord

    internal class LEFTMARGINRecord : Biff8RecordBase
    {
        public override void Load(WorkbookLoadManagerExcel2003 loadManager)
        {
            PrintOptions printOptions = loadManager.ContextStack.Get<PrintOptions>();
            // With no PrintOptions on the stack, the margin is neither read nor applied.
            if (printOptions == null)
                return;

            /********************************
             * Value of Left Margin 8 Bytes *
             ********************************/
            printOptions.LeftMargin = loadManager.CurrentRecordStream.ReadDouble();
        }

        public override void Save(WorkbookSaveManagerExcel2003 saveManager)
        {
            PrintOptions printOptions = saveManager.ContextStack.Get<PrintOptions>();
            // Without PrintOptions the record body stays empty.
            if (printOptions == null)
                return;

            /********************************
             * Value of Left Margin 8 Bytes *
             ********************************/
            saveManager.CurrentRecordStream.Write(printOptions.LeftMargin);
        }

        public override BIFF8RecordType Type
        {
            get { return BIFF8RecordType.LEFTMARGIN; }
        }
    }
    #endregion //LEFTMARGINRecord
}
