/*
 * Maps a PAGELAYOUTINFO record to a worksheet's page layout view settings: magnification, the
 * ruler and whitespace flags, and whether page layout is the active view. Both directions start
 * with a 12-byte header (record type, a 2-byte field and 8 reserved bytes) and need a worksheet on
 * the context stack.
 */
using System;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
    #region PAGELAYOUTINFORecord

    internal class PAGELAYOUTINFORecord : Biff8RecordBase
    {
        public override void Load(WorkbookLoadManagerExcel2003 loadManager)
        {
            Worksheet worksheet = loadManager.ContextStack.Get<Worksheet>();
            if (worksheet == null)
                return;

            loadManager.CurrentRecordStream.ReadUInt16(); // record type

            loadManager.CurrentRecordStream.ReadUInt16(); // future record flags

            loadManager.CurrentRecordStream.ReadBytes(8); // reserved

            Int32 value = loadManager.CurrentRecordStream.ReadUInt16();      // 'wmagnify'
            // A stored 0 is taken as 100 before Utilities.EnsureMagnificationIsValid adjusts the
            // value.
            if (value == 0)
                value = 100;
            Utilities.EnsureMagnificationIsValid(ref value);

            worksheet.DisplayOptions.MagnificationInPageLayoutView = value;

            UInt16 flags = loadManager.CurrentRecordStream.ReadUInt16();             // 'wgpfplayoutpageviewinfo'

            Boolean isPageLayoutViewActive = (flags & 0x0001) == 0x0001;
            worksheet.DisplayOptions.ShowRulerInPageLayoutView = (flags & 0x0002) == 0x0002;
            // Bit 0x0004 means whitespace is hidden, so a clear bit shows it.
            worksheet.DisplayOptions.ShowWhitespaceInPageLayoutView = !((flags & 0x0004) == 0x0004);

            // When bit 0x0001 is clear, the current View is left as it was rather than reset.
            if (isPageLayoutViewActive)
                worksheet.DisplayOptions.View = WorksheetView.PageLayout;
        }

        public override void Save(WorkbookSaveManagerExcel2003 saveManager)
        {
            Worksheet worksheet = saveManager.ContextStack.Get<Worksheet>();
            if (worksheet == null)
                return;

            /***********************************
             * Type  2 bytes                   *
            ***********************************/
            saveManager.CurrentRecordStream.Write((UInt16)this.Type);

            /***********************************
             * CBRecord  2 bytes               *
            ***********************************/
            saveManager.CurrentRecordStream.Write((UInt16)0);

            //Reserved
            saveManager.CurrentRecordStream.Write(new Byte[8]);

            //Magnification
            saveManager.CurrentRecordStream.Write((UInt16)worksheet.DisplayOptions.MagnificationInPageLayoutView);

            // Flags mirror Load: 0x0001 means page layout is the view, 0x0002 shows the ruler and
            // 0x0004 hides whitespace. For example, page layout with the ruler and hidden
            // whitespace gives 0x0007.
            UInt16 flags = 0;
            if (worksheet.DisplayOptions.View == WorksheetView.PageLayout)
                flags |= 0x0001;
            if (worksheet.DisplayOptions.ShowRulerInPageLayoutView)
                flags |= 0x0002;
            if (!worksheet.DisplayOptions.ShowWhitespaceInPageLayoutView)
                flags |= 0x0004;

            saveManager.CurrentRecordStream.Write(flags);
        }

        public override BIFF8RecordType Type
        {
            get { return BIFF8RecordType.PAGELAYOUTINFO; }
        }
    }
    #endregion //PAGELAYOUTINFORecord
}
