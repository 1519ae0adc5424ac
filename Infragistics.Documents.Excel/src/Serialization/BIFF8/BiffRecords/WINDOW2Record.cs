/*
 * Reads and writes per-worksheet window settings for the worksheet on the context stack: a 16-bit
 * flag word, top row and left column, gridline color index, and page-break and normal
 * magnifications. Load writes into Worksheet.DisplayOptions, choosing frozen or unfrozen pane
 * settings by the frozen bit it has just read. Save packs the same properties back. Both methods
 * leave the stream untouched when no worksheet is on the stack. A stored magnification of 0 stands
 * for the view's default on both sides.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Documents.Excel;
using Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords;



namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	/// <summary>
	/// Encapsulates the BIFF8 record 'WINDOW2'.
	/// </summary>
	/// <remarks>
	/// <p class="body">
	/// MSDN:<br/>
	/// Specifies window settings for the current worksheet.
	/// </p>
	/// </remarks>
	internal class WINDOW2Record : Biff8RecordBase
	{
		#region Methods

		#region Overridden

		#region Load

		public override void Load(WorkbookLoadManagerExcel2003 loadManager)
		{
			// Without a current worksheet the record is not read at all.
			Worksheet currentWorksheet = loadManager.ContextStack.Get<Worksheet>();
			if ( currentWorksheet == null )
				return;
			
			ushort flags = loadManager.CurrentRecordStream.ReadUInt16();

			currentWorksheet.DisplayOptions.ShowFormulasInCells          = ( flags & 0x0001 ) == 1;
			currentWorksheet.DisplayOptions.ShowGridlines                = ( flags & 0x0002 ) == 2;
			currentWorksheet.DisplayOptions.ShowRowAndColumnHeaders      = ( flags & 0x0004 ) == 4;
			// Set before rwTop and colLeft are read, because the branch below uses this value to
			// pick frozen or unfrozen settings.
			currentWorksheet.DisplayOptions.PanesAreFrozen				= ( flags & 0x0008 ) == 8;
			currentWorksheet.DisplayOptions.ShowZeroValues               = ( flags & 0x0010 ) == 16;
			currentWorksheet.DisplayOptions.UseAutomaticGridlineColor    = ( flags & 0x0020 ) == 32;
			currentWorksheet.DisplayOptions.OrderColumnsRightToLeft      = ( flags & 0x0040 ) == 64;
			currentWorksheet.DisplayOptions.ShowOutlineSymbols           = ( flags & 0x0080 ) == 128;
			
			// Only page break preview is applied. When the bit is clear, View keeps its previous
			// value. Bits 0x0100, 0x0200 and 0x0400 are not read.
			bool pageBreakPreview    = ( flags & 0x0800 ) == 2048;

			// if the page break preview was saved, set it
			if ( pageBreakPreview )
				currentWorksheet.DisplayOptions.View = WorksheetView.PageBreakPreview;

			// In both branches these become the first row of the bottom pane and the first column
			// of the right pane.
			ushort rwTop = loadManager.CurrentRecordStream.ReadUInt16();
			ushort colLeft = loadManager.CurrentRecordStream.ReadUInt16();

			// if they are frozen, set the frozen pane values, otherwise the unfrozen ones
			if ( currentWorksheet.DisplayOptions.PanesAreFrozen )
			{
				currentWorksheet.DisplayOptions.FrozenPaneSettings.FirstColumnInRightPane = colLeft;
				currentWorksheet.DisplayOptions.FrozenPaneSettings.FirstRowInBottomPane = rwTop;
			}
			else
			{
				currentWorksheet.DisplayOptions.UnfrozenPaneSettings.FirstColumnInRightPane = colLeft;
				currentWorksheet.DisplayOptions.UnfrozenPaneSettings.FirstRowInBottomPane = rwTop;
			}

			// gridline color
			currentWorksheet.DisplayOptions.GridlineColorIndex = loadManager.CurrentRecordStream.ReadUInt16();

			// Discarded. Save writes 0 here.
			loadManager.CurrentRecordStream.ReadUInt16(); // unused

			// page break magnification
			int magnification = loadManager.CurrentRecordStream.ReadUInt16();

			// cannot exceed 400 or be less than 10
			if ( magnification == 0 ) magnification = 60;
			// The 0 default is substituted before clamping. For example, a stored 0 becomes 60 and
			// stays 60.
			Utilities.EnsureMagnificationIsValid( ref magnification );
			currentWorksheet.DisplayOptions.MagnificationInPageBreakView = magnification;

			// normal view magnification
			magnification = loadManager.CurrentRecordStream.ReadUInt16();

			// cannot exceed 400 or be less than 10
			if ( magnification == 0 ) magnification = 100;
			Utilities.EnsureMagnificationIsValid( ref magnification );
			currentWorksheet.DisplayOptions.MagnificationInNormalView = magnification;

			// The trailing 32-bit value is discarded. Save writes 0.
			loadManager.CurrentRecordStream.ReadUInt32(); // unused
		}

		#endregion // Load

		#region Save

		/// <summary>
		/// Writes fields in Load's order. Nothing is written without a worksheet on the context
		/// stack.
		/// </summary>
		public override void Save(WorkbookSaveManagerExcel2003 saveManager)
		{
			Worksheet currentWorksheet = saveManager.ContextStack.Get<Worksheet>();
			if ( currentWorksheet == null )
				return;

			// figure out what to write for the flags
			ushort value = 0x0000;
			value |= currentWorksheet.DisplayOptions.ShowFormulasInCells			? ( ushort )0x0001 : ( ushort )0x0000;
			value |= currentWorksheet.DisplayOptions.ShowGridlines					? ( ushort )0x0002 : ( ushort )0x0000;
			value |= currentWorksheet.DisplayOptions.ShowRowAndColumnHeaders		? ( ushort )0x0004 : ( ushort )0x0000;
			// PanesAreFrozen sets both 0x0008 and 0x0100. Load reads back only 0x0008.
			value |= currentWorksheet.DisplayOptions.PanesAreFrozen					? ( ushort )0x0008 : ( ushort )0x0000;
			value |= currentWorksheet.DisplayOptions.ShowZeroValues					? ( ushort )0x0010 : ( ushort )0x0000;
			value |= currentWorksheet.DisplayOptions.UseAutomaticGridlineColor		? ( ushort )0x0020 : ( ushort )0x0000;
			value |= currentWorksheet.DisplayOptions.OrderColumnsRightToLeft		? ( ushort )0x0040 : ( ushort )0x0000;
			value |= currentWorksheet.DisplayOptions.ShowOutlineSymbols				? ( ushort )0x0080 : ( ushort )0x0000;
			value |= currentWorksheet.DisplayOptions.PanesAreFrozen					? ( ushort )0x0100 : ( ushort )0x0000;
			// Bits 0x0200 and 0x0400 are both set only for the workbook's selected worksheet.
			value |= currentWorksheet == currentWorksheet.Workbook.WindowOptions.SelectedWorksheet ? ( ushort )0x0200 : ( ushort )0x0000;
			value |= currentWorksheet == currentWorksheet.Workbook.WindowOptions.SelectedWorksheet ? ( ushort )0x0400 : ( ushort )0x0000;
			value |= currentWorksheet.DisplayOptions.View == WorksheetView.PageBreakPreview ? ( ushort )0x0800 : ( ushort )0x0000;

			saveManager.CurrentRecordStream.Write( value );

			// Frozen: a row or column is written only when no rows or columns are frozen on that
			// axis, otherwise 0. For example, FrozenRows 3 writes 0, while FrozenRows 0 with
			// FirstRowInBottomPane 12 writes 12.
			if ( currentWorksheet.DisplayOptions.PanesAreFrozen )
			{
				if ( currentWorksheet.DisplayOptions.FrozenPaneSettings.FrozenRows == 0 )
					saveManager.CurrentRecordStream.Write( ( ushort )currentWorksheet.DisplayOptions.FrozenPaneSettings.FirstRowInBottomPane );
				else
					saveManager.CurrentRecordStream.Write( ( ushort )0 );

				if ( currentWorksheet.DisplayOptions.FrozenPaneSettings.FrozenColumns == 0 )
					saveManager.CurrentRecordStream.Write( ( ushort )currentWorksheet.DisplayOptions.FrozenPaneSettings.FirstColumnInRightPane );
				else
					saveManager.CurrentRecordStream.Write( ( ushort )0 );

			}
			else
			{
				// Unfrozen: with no top pane the bottom pane's first row is written, otherwise the
				// top pane's first row. Load stores either value into FirstRowInBottomPane.
				if ( currentWorksheet.DisplayOptions.UnfrozenPaneSettings.TopPaneHeight == 0 )
					saveManager.CurrentRecordStream.Write( ( ushort )currentWorksheet.DisplayOptions.UnfrozenPaneSettings.FirstRowInBottomPane );
				else
					saveManager.CurrentRecordStream.Write( ( ushort )currentWorksheet.DisplayOptions.UnfrozenPaneSettings.FirstRowInTopPane );

				// Same rule for columns, using LeftPaneWidth.
				if ( currentWorksheet.DisplayOptions.UnfrozenPaneSettings.LeftPaneWidth == 0 )
					saveManager.CurrentRecordStream.Write( ( ushort )currentWorksheet.DisplayOptions.UnfrozenPaneSettings.FirstColumnInRightPane );
				else
					saveManager.CurrentRecordStream.Write( ( ushort )currentWorksheet.DisplayOptions.UnfrozenPaneSettings.FirstColumnInLeftPane );
			}
			
			// grid line color
			saveManager.CurrentRecordStream.Write( ( ushort )currentWorksheet.DisplayOptions.GridlineColorIndex );

			// reserved
			saveManager.CurrentRecordStream.Write( ( ushort )0 );

			// zoom magnifications
			int magnification = currentWorksheet.DisplayOptions.MagnificationInPageBreakView;
			// 60 is written as 0 except in page break preview, where it is written explicitly.
			// Load turns 0 back into 60.
			if ( magnification == 60 && currentWorksheet.DisplayOptions.View != WorksheetView.PageBreakPreview )
				magnification = 0; // 0 is the same as 60, so just write 0 (this is what excel does)
			saveManager.CurrentRecordStream.Write( ( ushort )magnification );

			magnification = currentWorksheet.DisplayOptions.MagnificationInNormalView;
			// 100 is written as 0 except in Normal view. For example, Normal view at 100 writes
			// 100, and page layout view at 100 writes 0.
			if ( magnification == 100 && currentWorksheet.DisplayOptions.View != WorksheetView.Normal )
				magnification = 0; // 0 is the same as 100, so just write 0 (this is what excel does)
			saveManager.CurrentRecordStream.Write( ( ushort )magnification );
			// Trailing 32-bit value, discarded by Load.
			saveManager.CurrentRecordStream.Write( ( uint )0 );

		}

		#endregion // Save

		#endregion // Overridden

		#endregion Methods

		#region Properties

		#region Overridden

		/// <summary>
		/// Identifies this class as handling the WINDOW2 record.
		/// </summary>
		public override BIFF8RecordType Type
		{
			get
			{
				return BIFF8RecordType.WINDOW2;
			}
		}

		#endregion // Overridden

		#endregion // Properties
	}
}
