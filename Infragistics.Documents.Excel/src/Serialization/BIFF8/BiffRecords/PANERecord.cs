/*
 * Reads and writes the worksheet pane split record: two counts or sizes, the first row of the
 * bottom pane, the first column of the right pane, and an active-pane code, each a 16-bit value in
 * that order. Load and Save both take the Worksheet from the context stack and do nothing when
 * none is current. Load reads worksheet.DisplayOptions.PanesAreFrozen as already set, so that flag
 * must be assigned before this record loads. When panes are frozen the values go to
 * FrozenPaneSettings; otherwise they go to UnfrozenPaneSettings. Save writes the fields in the
 * same order Load reads them.
 */
using System;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	internal class PANERecord : Biff8RecordBase
	{
		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
			Worksheet worksheet = loadManager.ContextStack.Get<Worksheet>();
			if ( worksheet == null )
			{
				return;
			}

			// The first two fields are counts when panes are frozen, and pane width and height
			// when they are not.
			ushort frozenColumns = loadManager.CurrentRecordStream.ReadUInt16();
			ushort frozenRows = loadManager.CurrentRecordStream.ReadUInt16();
			ushort firstRowInBottomPane = loadManager.CurrentRecordStream.ReadUInt16();
			ushort firstColumnInRightPane = loadManager.CurrentRecordStream.ReadUInt16();
			// The active pane is read only to move the stream forward; Save works it out again
			// from the counts.
			loadManager.CurrentRecordStream.ReadUInt16(); // ignore active pane

			bool panesAreFrozen = worksheet.DisplayOptions.PanesAreFrozen;
			if ( panesAreFrozen )
			{
				// The scroll position is kept only for an axis that is actually frozen. With zero
				// frozen columns, the file's column value is dropped.
				if ( frozenColumns > 0 )
					worksheet.DisplayOptions.FrozenPaneSettings.FirstColumnInRightPane = firstColumnInRightPane;

				if ( frozenRows > 0 )
					worksheet.DisplayOptions.FrozenPaneSettings.FirstRowInBottomPane = firstRowInBottomPane;

				worksheet.DisplayOptions.FrozenPaneSettings.FrozenColumns = frozenColumns;
				worksheet.DisplayOptions.FrozenPaneSettings.FrozenRows = frozenRows;
			}
			else
			{
				if ( frozenColumns > 0 )
				{
					// The value held before this record is moved to FirstColumnInLeftPane, and
					// then FirstColumnInRightPane is replaced by the record's value.
					worksheet.DisplayOptions.UnfrozenPaneSettings.FirstColumnInLeftPane = worksheet.DisplayOptions.UnfrozenPaneSettings.FirstColumnInRightPane;
					worksheet.DisplayOptions.UnfrozenPaneSettings.FirstColumnInRightPane = firstColumnInRightPane;
				}

				if ( frozenRows > 0 )
				{
					// Same shift for rows: the previous FirstRowInBottomPane becomes
					// FirstRowInTopPane before the record's value replaces it.
					worksheet.DisplayOptions.UnfrozenPaneSettings.FirstRowInTopPane = worksheet.DisplayOptions.UnfrozenPaneSettings.FirstRowInBottomPane;
					worksheet.DisplayOptions.UnfrozenPaneSettings.FirstRowInBottomPane = firstRowInBottomPane;
				}

				worksheet.DisplayOptions.UnfrozenPaneSettings.LeftPaneWidth = frozenColumns;
				worksheet.DisplayOptions.UnfrozenPaneSettings.TopPaneHeight = frozenRows;
			}
		}

		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
			Worksheet worksheet = saveManager.ContextStack.Get<Worksheet>();
			if ( worksheet == null )
			{
				return;
			}

			if ( worksheet.DisplayOptions.PanesAreFrozen )
			{
				// The casts keep only the low 16 bits of each count.
				ushort frozenRows = ( ushort )worksheet.DisplayOptions.FrozenPaneSettings.FrozenRows;
				ushort frozenColumns = ( ushort )worksheet.DisplayOptions.FrozenPaneSettings.FrozenColumns;

				// save frozenColumns and frozenRows
				saveManager.CurrentRecordStream.Write( frozenColumns );
				saveManager.CurrentRecordStream.Write( frozenRows );

				// save firstRowInBottomPane
				if ( worksheet.DisplayOptions.FrozenPaneSettings.FrozenRows > 0 )
				{
					// The first visible row is kept at or below the frozen boundary. For example,
					// 3 frozen rows with FirstRowInBottomPane 1 writes 3.
					ushort firstRowInBottomPane = Math.Max( frozenRows, ( ushort )worksheet.DisplayOptions.FrozenPaneSettings.FirstRowInBottomPane );
					saveManager.CurrentRecordStream.Write( firstRowInBottomPane );
				}
				else
					saveManager.CurrentRecordStream.Write( ( ushort )0 );

				// save firstColumnInRightPane
				if ( worksheet.DisplayOptions.FrozenPaneSettings.FrozenColumns > 0 )
				{
					// Same clamp for columns: 2 frozen columns with FirstColumnInRightPane 0
					// writes 2.
					ushort firstColumnInRightPane = Math.Max( frozenColumns, ( ushort )worksheet.DisplayOptions.FrozenPaneSettings.FirstColumnInRightPane );
					saveManager.CurrentRecordStream.Write( firstColumnInRightPane );
				}
				else
					saveManager.CurrentRecordStream.Write( ( ushort )0 );

				// save active pane
				PaneLocation activePane;
				// Rows and columns both frozen gives BottomRight, rows only gives BottomLeft,
				// columns only gives TopRight, and neither gives TopLeft.
				if ( frozenRows != 0 && frozenColumns != 0 )
					activePane = PaneLocation.BottomRight;
				else if ( frozenRows != 0 )
					activePane = PaneLocation.BottomLeft;
				else if ( frozenColumns != 0 )
					activePane = PaneLocation.TopRight;
				else
					activePane = PaneLocation.TopLeft;

				// The enum's integer value is written as 16 bits.
				saveManager.CurrentRecordStream.Write( ( ushort )( int )activePane );
			}
			else
			{
				// Unfrozen splits store the pane sizes in the same two slots that frozen panes use
				// for counts.
				ushort leftPaneWidth = ( ushort )worksheet.DisplayOptions.UnfrozenPaneSettings.LeftPaneWidth;
				ushort topPaneHeight = ( ushort )worksheet.DisplayOptions.UnfrozenPaneSettings.TopPaneHeight;

				// save leftPaneWidth and topPaneHeight
				saveManager.CurrentRecordStream.Write( leftPaneWidth );
				saveManager.CurrentRecordStream.Write( topPaneHeight );

				// save firstRowInBottomPane
				if ( topPaneHeight > 0 )
					saveManager.CurrentRecordStream.Write( ( ushort )worksheet.DisplayOptions.UnfrozenPaneSettings.FirstRowInBottomPane );
				else
					saveManager.CurrentRecordStream.Write( ( ushort )0 );

				// save firstColumnInRightPane
				if ( leftPaneWidth > 0 )
					saveManager.CurrentRecordStream.Write( ( ushort )worksheet.DisplayOptions.UnfrozenPaneSettings.FirstColumnInRightPane );
				else
					saveManager.CurrentRecordStream.Write( ( ushort )0 );

				// save active pane
				PaneLocation activePane;
				// Same active-pane choice as in the frozen branch, based on which pane sizes are
				// positive.
				if ( topPaneHeight > 0 && leftPaneWidth > 0 )
					activePane = PaneLocation.BottomRight;
				else if ( topPaneHeight > 0 )
					activePane = PaneLocation.BottomLeft;
				else if ( leftPaneWidth > 0 )
					activePane = PaneLocation.TopRight;
				else
					activePane = PaneLocation.TopLeft;
				
				saveManager.CurrentRecordStream.Write( ( ushort )( int )activePane );
			}
		}

		public override BIFF8RecordType Type
		{
			get { return BIFF8RecordType.PANE; }
		}
	}
}
