/*
 * Reads and writes the workbook window settings: bounds in twips, a flag word for minimized state,
 * scroll bars and tab bar visibility, then the selected sheet index, first visible tab, a
 * selected-sheet count and tab bar width. Load stores each value straight into
 * Workbook.WindowOptions, and Save writes the same properties back in the same order.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using Infragistics.Documents.Excel;
using Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords;



namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	/// <summary>
	/// Encapsulates the BIFF8 record 'WINDOW1'.
	/// </summary>
	[ SuppressMessage( "Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "By design." ) ]
	internal class WINDOW1Record : Biff8RecordBase
	{
		#region Methods

		#region Overridden

		#region Load

		public override void Load(WorkbookLoadManagerExcel2003 loadManager)
		{
			// Position is read as signed 16-bit and size as unsigned 16-bit. Save casts all four
			// to ushort, so a left of -10 is written as 65526 and reads back as -10.
			short xWn = loadManager.CurrentRecordStream.ReadInt16();
			short yWn = loadManager.CurrentRecordStream.ReadInt16();
			ushort dxWn = loadManager.CurrentRecordStream.ReadUInt16();
			ushort dyWn = loadManager.CurrentRecordStream.ReadUInt16();

			loadManager.Workbook.WindowOptions.BoundsInTwips = new Rectangle( ( int )xWn, ( int )yWn, ( int )dxWn, ( int )dyWn );

			ushort flags = loadManager.CurrentRecordStream.ReadUInt16();

			// Only bits 0x0002, 0x0008, 0x0010 and 0x0020 are used. Other bits are ignored on load
			// and written as zero on save.
			loadManager.Workbook.WindowOptions.Minimized       = ( flags & 0x0002 ) == 2;
			bool fHScroll = ( flags & 0x0008 ) == 8;
			bool fVScroll = ( flags & 0x0010 ) == 16;
			loadManager.Workbook.WindowOptions.TabBarVisible	 = ( flags & 0x0020 ) == 32;

			ScrollBars scrollBars = ScrollBars.None;
			scrollBars |= fHScroll ? ScrollBars.Horizontal : ScrollBars.None;
			scrollBars |= fVScroll ? ScrollBars.Vertical : ScrollBars.None;
			loadManager.Workbook.WindowOptions.ScrollBars = scrollBars;

			// Stored as a plain index here. Save writes it from SelectedWorksheet.Index.
			loadManager.Workbook.WindowOptions.SelectedWorksheetIndex = loadManager.CurrentRecordStream.ReadUInt16();
			loadManager.Workbook.WindowOptions.FirstVisibleTabIndex = loadManager.CurrentRecordStream.ReadUInt16();
			// The selected-sheet count is discarded. Save always writes 1.
			loadManager.CurrentRecordStream.ReadUInt16(); // number of selected worksheets

			loadManager.Workbook.WindowOptions.TabBarWidth = loadManager.CurrentRecordStream.ReadUInt16();
		}

		#endregion // Load

		#region Save

		/// <summary>
		/// Writes the fields in the order Load reads them.
		/// </summary>
		public override void Save(WorkbookSaveManagerExcel2003 saveManager)
		{
			saveManager.CurrentRecordStream.Write( ( ushort )saveManager.Workbook.WindowOptions.BoundsInTwips.Left );
			saveManager.CurrentRecordStream.Write( ( ushort )saveManager.Workbook.WindowOptions.BoundsInTwips.Top );
			saveManager.CurrentRecordStream.Write( ( ushort )saveManager.Workbook.WindowOptions.BoundsInTwips.Width );
			saveManager.CurrentRecordStream.Write( ( ushort )saveManager.Workbook.WindowOptions.BoundsInTwips.Height );

			ushort flags = 0x0000;
			// Each property sets exactly the bit Load tests for it.
			flags |= saveManager.Workbook.WindowOptions.Minimized	? ( ushort )0x0002 : ( ushort )0x0000;
			flags |= ( saveManager.Workbook.WindowOptions.ScrollBars & ScrollBars.Horizontal ) != 0 ? ( ushort )0x0008 : ( ushort )0x0000;
			flags |= ( saveManager.Workbook.WindowOptions.ScrollBars & ScrollBars.Vertical ) != 0 ? ( ushort )0x0010 : ( ushort )0x0000;
			flags |= saveManager.Workbook.WindowOptions.TabBarVisible ? ( ushort )0x0020 : ( ushort )0x0000;
			saveManager.CurrentRecordStream.Write( flags );

			// Requires a selected worksheet. A null SelectedWorksheet would throw a
			// NullReferenceException here.
			saveManager.CurrentRecordStream.Write( ( ushort )saveManager.Workbook.WindowOptions.SelectedWorksheet.Index );
			saveManager.CurrentRecordStream.Write( ( ushort )saveManager.Workbook.WindowOptions.FirstVisibleTabIndex );
			// Always a count of 1, matching the single selected worksheet written above.
			saveManager.CurrentRecordStream.Write( ( ushort )1 );
			saveManager.CurrentRecordStream.Write( ( ushort )saveManager.Workbook.WindowOptions.TabBarWidth );
		}

		#endregion // Save

		#endregion // Overridden

		#endregion Methods

		#region Properties

		#region Overridden

		public override BIFF8RecordType Type
		{
			get
			{
				return BIFF8RecordType.WINDOW1;
			}
		}

		#endregion // Overridden

		#endregion // Properties
	}
}
