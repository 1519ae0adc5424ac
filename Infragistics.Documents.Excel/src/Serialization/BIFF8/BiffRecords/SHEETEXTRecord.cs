/*
 * Reads and writes the worksheet tab color record, which starts with a future-record header and a
 * 32-bit length. Load reads a palette index from the low bits of the next 32-bit word. If the
 * length is under 40, the tab color is built from that index; otherwise a flags word and a full
 * color follow, and the full color becomes the tab color. Save always writes the 40-byte form.
 */
using System;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
    internal class SHEETEXTRecord : Biff8RecordBase
    {
        /// <summary>
        /// Length of the full form; Load treats shorter lengths as index-only records.
        /// </summary>
        private const uint SHEETEXTRecordSize = 40;

        public override void Load( WorkbookLoadManagerExcel2003 loadManager )
        {
            Worksheet sheet = loadManager.ContextStack.Get<Worksheet>();
            if ( sheet == null )
            {
                return;
            }

            loadManager.CurrentRecordStream.ReadFrtHeader();
            uint length = loadManager.CurrentRecordStream.ReadUInt32();

            uint filter = loadManager.CurrentRecordStream.ReadUInt32();
            int index = Utilities.GetBits( filter, 0, 6 );

            // bail if we don't have enough bytes and default to old color value of tab color
            if ( length < SHEETEXTRecordSize )
            {
                // For short records only the palette index is known, so the tab color is built
                // from it against this workbook.
                sheet.DisplayOptions.TabColorInfo = new WorkbookColorInfo( loadManager.Workbook, index );
                return;
            }

            uint flags = loadManager.CurrentRecordStream.ReadUInt32();
            int rawIndex = Utilities.GetBits( flags, 0, 6 );
            bool changeAutomatic = Utilities.TestBit( flags, 7 );
            bool useIndex = Utilities.TestBit( flags, 8 );

            sheet.DisplayOptions.TabColorInfo = loadManager.CurrentRecordStream.ReadCFColor();
        }

        public override void Save( WorkbookSaveManagerExcel2003 saveManager )
        {
            Worksheet sheet = saveManager.ContextStack.Get<Worksheet>();
            if ( sheet == null )
            {
                return;
            }

            saveManager.CurrentRecordStream.WriteFrtHeader();
            saveManager.CurrentRecordStream.Write( SHEETEXTRecordSize );
            WorkbookColorInfo info = sheet.DisplayOptions.TabColorInfo;
            // The palette index is written as its own 32-bit field and is also packed into the low
            // bits of the flags word.
            int index = info.GetIndex( saveManager.Workbook, ColorableItem.WorksheetTab );
            saveManager.CurrentRecordStream.Write( index );
            uint flags = 0;
            Utilities.AddBits( ref flags, index, 0, 6 );
            // In the flags, bit 7 is set and bit 8 is cleared before the full color is written.
            Utilities.SetBit( ref flags, true, 7 );
            Utilities.SetBit( ref flags, false, 8 );
            saveManager.CurrentRecordStream.Write( flags );
            saveManager.CurrentRecordStream.WriteCFColor( info, ColorableItem.WorksheetTab );
        }

        public override BIFF8RecordType Type
        {
            get { return BIFF8RecordType.SHEETEXT; }
        }
    }
}
