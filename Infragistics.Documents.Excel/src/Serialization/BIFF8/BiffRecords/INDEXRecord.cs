/*
 * Reads and writes a worksheet's INDEX record. The record is a 16-byte header followed by one
 * 4-byte entry for each 32-row block in the used range. The header holds an unused field, the
 * first used row, the first row after the used range, and a default-column-width address. Load
 * reads every field and discards it. Save takes the row range from the worksheet's serialization
 * cache and writes zero for the unused field, the address and every block entry.
 */
using System;

 

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
    #region INDEXRecord

    internal class INDEXRecord : Biff8RecordBase
    {
        /// <summary>
        /// Byte offset of the fourth 4-byte header field, the default-column-width address, which
        /// Save writes as zero.
        /// </summary>
        public const long PositionOfDefColWidthAddress = 12;
        /// <summary>
        /// Byte offset where the per-block entries begin, right after the four 4-byte header fields
        /// (4 × 4 = 16).
        /// </summary>
        public const long PositionOfDBCellAddresses = 16;

        public override void Load(WorkbookLoadManagerExcel2003 loadManager)
        {
            /*****************************
            * Unused Field  4 bytes      *
            *****************************/
            loadManager.CurrentRecordStream.ReadUInt32();

            /*****************************
            * First Used Row  4 bytes    *
            *****************************/
            UInt32 firstRow = loadManager.CurrentRecordStream.ReadUInt32();

            /*****************************
            * First Unused Row  4 bytes  *
            *****************************/
            UInt32 firstRowInUndefinedTail = loadManager.CurrentRecordStream.ReadUInt32();

            /*****************************
            * Address of  4 bytes        *
            * Def Col Width              *
            *****************************/
            loadManager.CurrentRecordStream.ReadUInt32();

            // Equal rows mean an empty used range, so no block entries follow the header.
            if (firstRow != firstRowInUndefinedTail)
            {
                // Number of 32-row blocks covering rows firstRow through firstRowInUndefinedTail -
                // 1. For example, first row 0 and tail 100 give (100 - 0 - 1) / 32 + 1 = 3 + 1 = 4
                // entries.
                Int32 length = (Int32)((firstRowInUndefinedTail - firstRow - 1) / 32 + 1);

                for (Int32 i = 0; i < length; i++)
                {
                    /*****************************
                    * Cell Block Info  4 bytes   *
                    *****************************/
                    loadManager.CurrentRecordStream.ReadUInt32();
                }
            }


        }

        public override void Save(WorkbookSaveManagerExcel2003 saveManager)
        {
            Worksheet worksheet = saveManager.ContextStack.Get<Worksheet>();
            // Without a worksheet on the context stack nothing is written, not even the header.
            if (worksheet == null)
                return;

            WorksheetSerializationCache ser = saveManager.GetSerializationCache(worksheet);

            /*****************************
            * Unused Field  4 bytes      *
            *****************************/
            saveManager.CurrentRecordStream.Write(0U);


            /*****************************
             * First Used Row  4 bytes    *
             *****************************/
            saveManager.CurrentRecordStream.Write(ser.FirstRow);


            /*****************************
             * First Unused Row  4 bytes  *
             *****************************/
            saveManager.CurrentRecordStream.Write(ser.FirstRowInUndefinedTail);


            /*****************************
            * Address of  4 bytes        *
            * Def Col Width              *
            *****************************/
            saveManager.CurrentRecordStream.Write(0U);


            if (ser.FirstRow != ser.FirstRowInUndefinedTail)
            {
                // Uses the same block count as Load, so a record written here is read back with
                // the same number of entries.
                Int32 length = (Int32)((ser.FirstRowInUndefinedTail - ser.FirstRow - 1) / 32 + 1);

                for (Int32 i = 0; i < length; i++)
                {
                    /*****************************
                    * Cell Block Info  4 bytes   *
                    *****************************/
                    saveManager.CurrentRecordStream.Write(0U);
                }
            }
        }

        public override BIFF8RecordType Type
        {
            get { return BIFF8RecordType.INDEX; }
        }
    }
    #endregion //INDEXRecord
}
