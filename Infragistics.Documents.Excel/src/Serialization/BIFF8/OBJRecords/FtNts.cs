/*
 * Reads and writes the comment sub-record of a drawing object, which carries a GUID, a shared-note
 * flag and a trailing 32-bit value. Load asks ObjUtilities to check the sub-record type and
 * returns null on a mismatch, then reads the fields in stream order. Save writes the type, a fixed
 * size and the same fields back in the same order, so the two methods must stay in step.
 */
using System;
using System.Linq;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.OBJRecords
{
    /// <summary>
    /// Contains information for serializing a comment's additional guid on new OBJ records.
    /// </summary>
    internal class FtNts
    {
        #region Fields

        /// <summary>
        /// Payload size after the type and size words: 16 GUID bytes + 2 + 4 = 22, which is 0x16.
        /// </summary>
        private const ushort RecordSize = 0x0016;

        private Guid guid;
        private ushort fSharedNote;
        private uint unused;

        #endregion Fields

        public FtNts() { }

        #region Methods

        #region Load

        /// <summary>
        /// Loads an <see cref="FtNts"/> from the specified <see cref="WorkbookLoadManagerExcel2003"/>.
        /// </summary>
        /// <param name="loadManager">The load manager being utilized.</param>
        /// <returns>A populated <see cref="FtNts"/> instance if successful; else null.</returns>
        public static FtNts Load(WorkbookLoadManagerExcel2003 loadManager)
        {
            if (!ObjUtilities.ReadAndVerifyFt(loadManager, OBJRecordType.Nts))
                return null;

            Biff8RecordStream recordStream = loadManager.CurrentRecordStream;

            FtNts record = new FtNts();

            // The stored size word is read past, and Save writes the fixed RecordSize instead of
            // this value.
            ushort cb = recordStream.ReadUInt16();
            // Sixteen raw bytes form the GUID, which matches the byte layout ToByteArray produces
            // on save.
            record.guid = new Guid(recordStream.ReadBytes(0x10));
            record.fSharedNote = recordStream.ReadUInt16();
            record.unused = recordStream.ReadUInt32();

            return record;
        }

        #endregion Load

        #region Save

        /// <summary>
        /// Serializes the data currently contained within into the specified save manager.
        /// </summary>
        /// <param name="saveManager">The save manager being utilized.</param>
        public void Save(WorkbookSaveManagerExcel2003 saveManager)
        {
            Biff8RecordStream recordStream = saveManager.CurrentRecordStream;

            // Field order must mirror Load: type, size, GUID, flag, then the trailing value.
            recordStream.Write((ushort)OBJRecordType.Nts);
            recordStream.Write(RecordSize);
            recordStream.Write(this.guid.ToByteArray());
            recordStream.Write(this.fSharedNote);
            recordStream.Write(this.unused);
        }

        #endregion Save

        #endregion Methods
    }
}
