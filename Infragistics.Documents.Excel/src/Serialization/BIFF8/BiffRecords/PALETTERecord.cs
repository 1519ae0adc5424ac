/*
 * Copies the workbook's colour palette to and from a PALETTE record: a 2-byte entry count, then 4
 * bytes per entry holding red, green, blue and an unused byte.
 */
using System;

using System.Drawing;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
    #region PALETTERecord
    internal class PALETTERecord : Biff8RecordBase
    {
        /// <summary>
        /// Number of palette entries written on save, and the most read on load.
        /// </summary>
        private const Int32 ExpectedPaletteSize = 56;

        public override void Load(WorkbookLoadManagerExcel2003 loadManager)
        {
            /**************************
             * Palette               *
            **************************/
            var pal = loadManager.Workbook.Palette;

            Int32 count = loadManager.CurrentRecordStream.ReadUInt16();
            // A count of 60 reads only 56 entries; the bytes for the extra entries are left
            // unread.
            count = Math.Min(count, ExpectedPaletteSize);

            for (Int32 i = 0; i < count; i++)
            {
                Int32 r = loadManager.CurrentRecordStream.ReadByte();
                Int32 g = loadManager.CurrentRecordStream.ReadByte();
                Int32 b = loadManager.CurrentRecordStream.ReadByte();
                loadManager.CurrentRecordStream.ReadByte();
                // The fourth byte is ignored, and every colour is made fully opaque.
                pal[i] = Color.FromArgb(255, (byte)r, (byte)g, (byte)b);
            }
        }

        public override void Save(WorkbookSaveManagerExcel2003 saveManager)
        {
            /**************************
             * Palette               *
            **************************/
            var pal = saveManager.Workbook.Palette;

            // Save always writes all 56 entries, with the fourth byte set to 0.
            saveManager.CurrentRecordStream.Write((UInt16)ExpectedPaletteSize);

            for (int i = 0; i < ExpectedPaletteSize; i++)
            {
                var c = pal[i];
                saveManager.CurrentRecordStream.Write(c.R);
                saveManager.CurrentRecordStream.Write(c.G);
                saveManager.CurrentRecordStream.Write(c.B);
                saveManager.CurrentRecordStream.Write((byte)0);
            }
        }

        public override BIFF8RecordType Type
        {
            get { return BIFF8RecordType.PALETTE; }
        }
    }
    #endregion //PALETTERecord
}
