/*
 * Reads and writes a worksheet's merged cell regions. The body is one or more groups, each a
 * 2-byte count followed by that many 8-byte entries: first row, last row, first column, last
 * column. Load adds each distinct region to MergedCellsRegions. Save fills groups while the
 * current block has room, back-patches each count and caps the block.
 */
using System;
using System.Collections.Generic;



using System.Drawing;


namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
    #region MERGEDCELLSRecord

    internal class MERGEDCELLSRecord : Biff8RecordBase
    {
        public override void Load(WorkbookLoadManagerExcel2003 loadManager)
        {
            Worksheet worksheet = loadManager.ContextStack.Get<Worksheet>();
            if (worksheet == null)
                return;

            Dictionary<Rectangle, Object> mergedCellHash = new Dictionary<Rectangle, Object>();

            // Loops until the stream is exhausted, because Save may split the regions into several
            // count-prefixed groups.
            while (loadManager.CurrentRecordStream.Position < loadManager.CurrentRecordStream.Length)
            {
                UInt16 nCassCRFs = loadManager.CurrentRecordStream.ReadUInt16();

                for (Int32 subRecord = 0; subRecord < nCassCRFs; ++subRecord)
                {
                    UInt16 rwFirst = loadManager.CurrentRecordStream.ReadUInt16();
                    UInt16 rwLast = loadManager.CurrentRecordStream.ReadUInt16();
                    UInt16 colFirst = loadManager.CurrentRecordStream.ReadUInt16();
                    UInt16 colLast = loadManager.CurrentRecordStream.ReadUInt16();

                    /***************************************************************
                     * Trying to locate possible duplicates of merged regions      *
                     * First step is to convert them to Rectangle class then       *
                     * we can use them as keys in a dictionary                     *
                     ***************************************************************/
                    Rectangle rect = Rectangle.FromLTRB(colFirst, rwFirst, colLast + 1, rwLast + 1);

                    // Right and bottom are one past the last column and row, so rows 0–1 and
                    // columns 2–3 give a 2×2 rectangle at (2, 0). A repeat of that region is found
                    // in mergedCellHash and skipped.
                    if (!mergedCellHash.ContainsKey(rect))
                    {
                        mergedCellHash.Add(rect, null);
                        worksheet.MergedCellsRegions.Add(rwFirst,
                            colFirst,
                            rwLast,
                            colLast);
                    }

                }
            }
        }

        public override void Save(WorkbookSaveManagerExcel2003 saveManager)
        {
            Worksheet worksheet = saveManager.ContextStack.Get<Worksheet>();
            if (worksheet == null)
                return;

            Int32 currentRegion = 0;

            // The do-while always writes at least one group, so a worksheet with no merged regions
            // still gets a single group with count 0.
            do
            {
                Int64 currentPosition = saveManager.CurrentRecordStream.Position;
                Int32 currentMergeRegionCount = 0;
                // Placeholder count; currentPosition remembers where it sits so the real count can
                // be written once the group is full.
                saveManager.CurrentRecordStream.Write((UInt16)0);

                WorksheetMergedCellsRegion region;

                while (currentRegion < worksheet.MergedCellsRegions.Count)
                {
                    region = worksheet.MergedCellsRegions[currentRegion];

                    // Each entry needs 8 bytes. When the block can't hold one more, the group ends
                    // and the remaining regions go into the next group.
                    if (saveManager.CurrentRecordStream.BytesAvailableInCurrentBlock < 8)
                        break;

                    saveManager.CurrentRecordStream.Write((UInt16)region.FirstRow);
                    saveManager.CurrentRecordStream.Write((UInt16)region.LastRow);
                    saveManager.CurrentRecordStream.Write((UInt16)region.FirstColumn);
                    saveManager.CurrentRecordStream.Write((UInt16)region.LastColumn);

                    currentMergeRegionCount++;
                    ++currentRegion;
                }

                Int64 afterMergeRegionsPosition = saveManager.CurrentRecordStream.Position;
                // Jumps back to the placeholder, writes the count, then returns to the end so
                // later writes don't overwrite the entries.
                saveManager.CurrentRecordStream.Position = currentPosition;

                saveManager.CurrentRecordStream.Write((UInt16)currentMergeRegionCount);

                saveManager.CurrentRecordStream.Position = afterMergeRegionsPosition;

                // Capping the block here makes the next group start in a fresh block.
                saveManager.CurrentRecordStream.CapCurrentBlock();

            } while (currentRegion < worksheet.MergedCellsRegions.Count);
        }

        public override BIFF8RecordType Type
        {
            get { return BIFF8RecordType.MERGEDCELLS; }
        }
    }
    #endregion //MERGEDCELLSRecord
}
