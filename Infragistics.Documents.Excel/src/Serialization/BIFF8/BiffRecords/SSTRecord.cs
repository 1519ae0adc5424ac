/*
 * Reads and writes the workbook's shared string table. On load, if records are still waiting for
 * their associated ext records, only this record's start position is stored for later and nothing
 * is read. Otherwise the formats are verified, the leading total is skipped, and the unique-string
 * count drives how many strings are read into the shared string table. On save, both counts are
 * written, then each shared string in order, and the position of every eighth string is added to
 * ExtSstData for the ExtSst buckets.
 */
using System;
using Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords;
using Infragistics.Documents.Excel;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	internal class SSTRecord : Biff8RecordBase
	{
		#region Methods

		#region Load Override

		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
			if ( loadManager.AreRecordsWaitingForAssociatedExtRecords )
			{
				// now that readonly sharedstrings work, defer this type of SST
				loadManager.DeferredSstRecordPosition = loadManager.CurrentRecordStream.GetStartOfRecord();
				return;
			}

			// Verification of the formats must occur before loading an SST. Excel can write an SST
			// record anywhere after the XFS.
			loadManager.VerifyFormatsLoaded();
			// Skipped because load needs only the unique count; Save writes
			// TotalStringsUsedInDocument into this slot.
			loadManager.CurrentRecordStream.ReadUInt32();
			uint totalUniqueStrings = loadManager.CurrentRecordStream.ReadUInt32();
			loadManager.CurrentRecordStream.ReadFormattedStringBlock( totalUniqueStrings, loadManager.SharedStringTable );
		}

		#endregion // Load Override

		#region Save Override

		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
			saveManager.CurrentRecordStream.Write( saveManager.TotalStringsUsedInDocument );
			saveManager.CurrentRecordStream.Write( (uint)saveManager.TotalSharedStringCount );

			bool removeCarriageReturn = saveManager.Workbook.ShouldRemoveCarriageReturnsOnSave;
			// Passed by ref so the count carries across every string: indices 0, 8 and 16 start
			// buckets, so 20 strings add 3 entries.
			int stringIndex = 0;

			foreach ( StringElement element in saveManager.GetSharedStrings( ) )
				SaveStringElement( saveManager, element, removeCarriageReturn, ref stringIndex );
		}

		private static void SaveStringElement( WorkbookSaveManagerExcel2003 saveManager, StringElement element, bool removeCarriageReturns, ref int stringIndex )
		{
			if ( ( stringIndex % 8 ) == 0 )
			{
				// This string is going to be the start of a new bucket in the ExtSst
				WorkbookSaveManagerExcel2003.ExtSstItem extSstItem = new WorkbookSaveManagerExcel2003.ExtSstItem( );
				extSstItem.AbsolutePosition = saveManager.CurrentRecordStream.Position;
				// Both the absolute position and the offset inside the current record block are
				// kept for each bucket start.
				extSstItem.OffsetInRecordBlock = saveManager.CurrentRecordStream.PositionInCurrentBlock;

				saveManager.ExtSstData.Add( extSstItem );
			}

			if ( removeCarriageReturns )
				element = element.RemoveCarriageReturns( saveManager.Workbook );

			saveManager.CurrentRecordStream.Write( element, LengthType.SixteenBit );
			// The count goes up after the write, so the next string's bucket check sees the new
			// count.
			stringIndex++;
		}
		#endregion // Save Override

		#region Type

		public override BIFF8RecordType Type
		{
			get { return BIFF8RecordType.SST; }
		}
		#endregion // Type

		#endregion // Methods
	}
}
