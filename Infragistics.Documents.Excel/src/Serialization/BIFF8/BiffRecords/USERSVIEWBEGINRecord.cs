/*
 * Reads and writes the per-worksheet part of a custom view: magnification, gridline color index, a
 * 32-bit option word, top-left row and column, split positions and split sizes. Load finds the
 * view by GUID, using the entry USERBVIEWRecord created, and applies the values to that view's
 * display options and print options for the worksheet on the context stack. It then pushes the
 * print options (only when SavePrintOptions is on), the display options and the custom view, and
 * USERSVIEWENDRecord pops the same entries in reverse. Save needs both a CustomView and a
 * Worksheet on the save context stack. It starts from defaults, overrides them from the view, and
 * writes the fields in Load's order. Split sizes are stored as row and column counts, which may be
 * fractional for unfrozen panes; Load turns these into twips using the sheet's row heights and
 * column widths, and Save turns them back.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Documents.Excel;
using Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords;



namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	/// <summary>
	/// Encapsulates the BIFF8 record 'USERSVIEWBEGIN'.
	/// </summary>
	/// <seealso cref="USERBVIEWRecord"/>
	/// <seealso cref="USERSVIEWENDRecord"/>
	internal class USERSVIEWBEGINRecord : Biff8RecordBase
	{
		#region Methods

		#region Overridden

		#region Load

		/// <summary>
		/// The push order at the end (print options, display options, custom view) is what
		/// USERSVIEWENDRecord relies on when it pops.
		/// </summary>
		public override void Load(WorkbookLoadManagerExcel2003 loadManager)
		{
			// read the guid of the view we will add this to
			Guid guid = new Guid( loadManager.CurrentRecordStream.ReadBytes( 16 ) );

			// get the view associated with this guid
			CustomView customView = loadManager.Workbook.CustomViews[ guid ];
			// If the GUID matches no view, the rest of the record is left unread and nothing is
			// pushed onto the context stack.
			if ( customView == null )
				return;

			// The sheet id in the record is discarded. The target worksheet comes from the context
			// stack instead.
			loadManager.CurrentRecordStream.ReadInt32(); // sheet id

			// get the current sheet for the display options we are going to make
			Worksheet currentWorksheet = loadManager.ContextStack.Get<Worksheet>();

			int magnification = loadManager.CurrentRecordStream.ReadInt32();
			int colorIndex = loadManager.CurrentRecordStream.ReadInt32();
			// Skipped. Save writes 0x00000003 into this slot.
			loadManager.CurrentRecordStream.ReadUInt32(); // unknown flags
			// Display bits 0x0002–0x0020, print bits 0x0040–0x0400, pane bits
			// 0x8000/0x20000/0x40000, visibility in bits 22–23, and view and ruler bits
			// 0x04000000, 0x08000000 and 0x20000000. Bit 0x0001 and the hidden-row/column bits
			// written by Save are not read.
			uint wOptFlags = loadManager.CurrentRecordStream.ReadUInt32();
			bool fDspFmla = ( wOptFlags & 0x00000002 ) == 0x00000002;
			bool fDspGrid = ( wOptFlags & 0x00000004 ) == 0x00000004;
			bool fDspRwCol = ( wOptFlags & 0x00000008 ) == 0x00000008;
			bool fDspGuts = ( wOptFlags & 0x00000010 ) == 0x00000010;
			bool fDspZeros = ( wOptFlags & 0x00000020 ) == 0x00000020;
			bool fHardCenterH = ( wOptFlags & 0x00000040 ) == 0x00000040;
			bool fHardCenterV = ( wOptFlags & 0x00000080 ) == 0x00000080;
			bool fHardPrintRwCol = ( wOptFlags & 0x00000100 ) == 0x00000100;
			bool fHardPrintGridLines = ( wOptFlags & 0x00000200 ) == 0x00000200;
			bool fFitToPage = ( wOptFlags & 0x00000400 ) == 0x00000400;
			// Frozen needs only bit 0x8000 set, though Save always writes both bits of 0x18000.
			bool fFrozen = ( wOptFlags & 0x00008000 ) == 0x00008000;
			bool fColumnsSplit = ( wOptFlags & 0x00020000 ) == 0x00020000;
			bool fRowsSplit = ( wOptFlags & 0x00040000 ) == 0x00040000;
			// Masking with 0x00C00000 and shifting by 22 gives 0–3. For example, 0x00400000
			// becomes 1.
			WorksheetVisibility state = ( WorksheetVisibility )( ( wOptFlags & 0x00C00000 ) >> 22 );
			bool fUsePgLay = ( wOptFlags & 0x08000000 ) == 0x08000000;
			// When both view bits are set, page break preview wins over page layout (see the View
			// assignment below).
			bool fBreakPreview = ( wOptFlags & 0x04000000 ) == 0x04000000;
			bool toolHideObj = ( wOptFlags & 0x20000000 ) == 0x20000000;

			ushort rwFirst = loadManager.CurrentRecordStream.ReadUInt16();
			// The second copy of each first row and column is ignored. Save writes rwFirst + 1 and
			// colFirst + 1 here.
			loadManager.CurrentRecordStream.ReadUInt16(); // rwFirst + 1
			ushort colFirst = loadManager.CurrentRecordStream.ReadUInt16();
			loadManager.CurrentRecordStream.ReadUInt16(); // colFirst + 1
			// These doubles hold whole counts when panes are frozen. For unfrozen split panes they
			// may be fractional row or column counts.
			double colsFrozen = loadManager.CurrentRecordStream.ReadDouble();
			double rowsFrozen = loadManager.CurrentRecordStream.ReadDouble();
			// These hold the first column and row after the split. Save writes ushort.MaxValue
			// when there is no split on that axis.
			ushort colBefore = loadManager.CurrentRecordStream.ReadUInt16();
			ushort rwBefore = loadManager.CurrentRecordStream.ReadUInt16();

			// get the display options for the sheet we are working on
			CustomViewDisplayOptions displayOptions = customView.GetDisplayOptions( currentWorksheet );
			if ( displayOptions != null )
			{
				displayOptions.PanesAreFrozen = fFrozen;
				if ( fFrozen ) // indicates we are frozen
				{
					if ( fRowsSplit )
					{
						// A count is rounded away from zero, so 2.5 becomes 3 frozen rows.
						displayOptions.FrozenPaneSettings.FrozenRows = ( int )Math.Round( rowsFrozen, MidpointRounding.AwayFromZero );
						displayOptions.FrozenPaneSettings.FirstRowInBottomPane = rwBefore;
					}
					else
					{
						// With frozen panes but no row split, rwFirst is taken as the first row of
						// the bottom pane. This reverses what Save does when FrozenRows is 0.
						displayOptions.FrozenPaneSettings.FirstRowInBottomPane = rwFirst;
					}

					if ( fColumnsSplit )
					{
						displayOptions.FrozenPaneSettings.FrozenColumns = ( int )Math.Round( colsFrozen, MidpointRounding.AwayFromZero );
						displayOptions.FrozenPaneSettings.FirstColumnInRightPane = colBefore;
					}
					else
					{
						displayOptions.FrozenPaneSettings.FirstColumnInRightPane = colFirst;
					}
				}
				else // unfrozen
				{
					if ( fRowsSplit ) 
					{
						displayOptions.UnfrozenPaneSettings.FirstRowInTopPane = rwFirst;
						displayOptions.UnfrozenPaneSettings.FirstRowInBottomPane = rwBefore;

						// Reset before the loop below adds row heights onto it.
						displayOptions.UnfrozenPaneSettings.TopPaneHeight = 0;

						int firstRowInPane = rwFirst;

						// Each step adds one full row height, or a fraction of the last row.
						// Example: rowsFrozen 2.5 starting at a row of 300 twips, followed by rows
						// of 300 and 400 twips, gives 300 + 300 + (int)(0.5 × 400) = 800. The
						// ushort.MaxValue bound stops the walk past the last row index.
						while ( rowsFrozen > 0.0d && firstRowInPane <= ushort.MaxValue )
						{
							int heightOfFirstRow = currentWorksheet.GetRowHeightInTwips( firstRowInPane );

							// Caps each step at one whole row, so only the final step can be
							// partial.
							double heightOfRow = Math.Min( 1.0d, rowsFrozen );
							
							// top pane height in twips, so convert rows frozen to height
							displayOptions.UnfrozenPaneSettings.TopPaneHeight += ( int )( heightOfRow * heightOfFirstRow );

							rowsFrozen -= 1.0d;
							firstRowInPane += 1;
						}


					}
					else
					{
						displayOptions.UnfrozenPaneSettings.FirstRowInTopPane = rwFirst;
					}

					if ( fColumnsSplit )
					{
						displayOptions.UnfrozenPaneSettings.FirstColumnInLeftPane = colFirst;
						displayOptions.UnfrozenPaneSettings.FirstColumnInRightPane = colBefore;

						displayOptions.UnfrozenPaneSettings.LeftPaneWidth = 0;

						int firstColumnInPane = colFirst;

						// Same conversion for columns. Example: colsFrozen 1.25 with column widths
						// 1000 and 800 twips gives 1000 + (int)(0.25 × 800) = 1200.
						while ( colsFrozen > 0.0d && firstColumnInPane <= ushort.MaxValue )
						{
							int widthOfFirstColumn = currentWorksheet.GetColumnWidthInTwips( firstColumnInPane );

							double widthOfColumn = Math.Min( 1.0d, colsFrozen );

							// left pane width in twips, so convert columns frozen to width
							displayOptions.UnfrozenPaneSettings.LeftPaneWidth += ( int )( widthOfColumn * widthOfFirstColumn );

							colsFrozen -= 1.0d;
							firstColumnInPane += 1;
						}
					}
					else
					{
						displayOptions.UnfrozenPaneSettings.FirstColumnInLeftPane = colFirst;
					}
				}

				// set dispaly options on worksheet display options
				if ( colorIndex != 64 )
					displayOptions.UseAutomaticGridlineColor = false;
				// Any index other than 64 turns off automatic gridline color. The index itself is
				// stored either way.
				displayOptions.GridlineColorIndex = colorIndex;
				// The flags map to exactly one view, with page break preview checked first.
				if ( fBreakPreview )
					displayOptions.View = WorksheetView.PageBreakPreview;
				else if ( fUsePgLay )
					displayOptions.View = WorksheetView.PageLayout;
				else
					displayOptions.View = WorksheetView.Normal;
				// Only the current-view magnification is set. The record carries no per-view
				// values.
				displayOptions.MagnificationInCurrentView = magnification;
				displayOptions.ShowFormulasInCells = fDspFmla;
				displayOptions.ShowGridlines = fDspGrid;
				displayOptions.ShowOutlineSymbols = fDspGuts;
				displayOptions.ShowRowAndColumnHeaders = fDspRwCol;
				// Bit 0x20000000 feeds ShowRulerInPageLayoutView, and Save writes that bit from
				// the same property.
				displayOptions.ShowRulerInPageLayoutView = toolHideObj;
				displayOptions.ShowZeroValues = fDspZeros;
				displayOptions.Visibility = state;
			}

			// see if we have to push a print options on the stack
			if ( customView.SavePrintOptions )
			{
				// get the print options
				PrintOptions printOptions = customView.GetPrintOptions( currentWorksheet );

				// push the printoptions on the stack so Setup and PageSetup records can use it for loading/saving
				loadManager.ContextStack.Push( printOptions );

				// we have to set some record quantities in this record, because it comes before to the other
				// records which deal with print options
				if ( printOptions != null )
				{
					printOptions.CenterHorizontally = fHardCenterH;
					printOptions.CenterVertically = fHardCenterV;
					printOptions.PrintGridlines = fHardPrintGridLines;
					printOptions.PrintRowAndColumnHeaders = fHardPrintRwCol;
					// The fit-to-page bit chooses between the two scaling types, so a view with
					// print options always gets one of them.
					if ( fFitToPage )
						printOptions.ScalingType = ScalingType.FitToPages;
					else
						printOptions.ScalingType = ScalingType.UseScalingFactor;
				}
			}
			// Display options are pushed even when null. This keeps the pushes balanced with the
			// unconditional pops in USERSVIEWENDRecord.
			loadManager.ContextStack.Push( displayOptions );

			// push custom view on the stack
			loadManager.ContextStack.Push( customView );
		}

		#endregion // Load

		#region Save

		/// <summary>
		/// Writes nothing unless both a CustomView and a Worksheet are on the context stack.
		/// Otherwise every field is always written, using defaults when the view has no settings
		/// for this sheet.
		/// </summary>
		public override void Save(WorkbookSaveManagerExcel2003 saveManager)
		{
			// custom view is required
			CustomView customView = saveManager.ContextStack.Get<CustomView>();
			Worksheet currentWorksheet = saveManager.ContextStack.Get<Worksheet>();
			if ( customView == null )
				return;

			if ( currentWorksheet == null )
				return;

			// initialize all our required variables before filling  them
			int magnification = 100;
			// These defaults apply when the view has no display options for the sheet. A color
			// index of 64 is the value Load treats as leaving automatic gridline color on.
			int colorIndex = 64;
			// This flag and unused_2 through unused_7 are never changed, so bits 0x0001,
			// 0x0800–0x4000 and 0x01000000–0x02000000 are always written clear.
			bool unused_1 = false;
			bool fDspFmla = false; 
			bool fDspGrid = true;
			bool fDspRwCol = true;
			bool fDspGuts = true;
			bool fDspZeros = true;
			bool fHardCenterH = false;
			bool fHardCenterV = false;
			bool fHardPrintRwCol = false;
			bool fHardPrintGridLines = false;
			bool fFitToPage = false;
			bool unused_2 = false;
			bool unused_3 = false;
			bool unused_4 = false;
			bool unused_5 = false;
			bool fFrozen = false;
			bool fColumnsSplit = false;
			bool fRowsSplit = false;
			bool fHiddenRows = false;
			bool fHiddenColumns = false;
			WorksheetVisibility state = WorksheetVisibility.Visible;
			bool unused_6 = false;
			bool unused_7 = false;
			bool fBreakPreview = false;
			bool fUsePgLay = false;
			// Defaults to true, so bit 0x20000000 is set unless display options say otherwise.
			bool toolHideObj = true;

			int rwFirst = 0;
			int colFirst = 0;
			double colsFrozen = 0;
			double rowsFrozen = 0;
			// ushort.MaxValue marks "no split" for colBefore and rwBefore. It is overwritten only
			// when a split exists on that axis.
			int colBefore = ushort.MaxValue;
			int rwBefore = ushort.MaxValue;

			CustomViewDisplayOptions displayOptions = customView.GetDisplayOptions( currentWorksheet );
			if ( displayOptions != null )
			{
				fFrozen = displayOptions.PanesAreFrozen;
				if ( displayOptions.PanesAreFrozen )
				{
					// figure out rwFirst and rwBefore
					if ( displayOptions.FrozenPaneSettings.FrozenRows > 0 )
					{
						fRowsSplit = true;
						// With frozen rows, rwFirst is 0 and the pane's first row goes to
						// rwBefore. Load reads it back from rwBefore because the row-split bit is
						// set.
						rwFirst = 0;
						rowsFrozen = displayOptions.FrozenPaneSettings.FrozenRows;
						rwBefore = ( int )displayOptions.FrozenPaneSettings.FirstRowInBottomPane;
					}
					else
					{
						fRowsSplit = false;
						// With no frozen rows, the first row of the bottom pane is written as
						// rwFirst, which Load maps back to the same property.
						rwFirst = ( int )displayOptions.FrozenPaneSettings.FirstRowInBottomPane;
						rowsFrozen = 0;
						rwBefore = ushort.MaxValue;
					}

					// figure out colFirst and colBefore
					if ( displayOptions.FrozenPaneSettings.FrozenColumns > 0 )
					{
						fColumnsSplit = true;
						colFirst = 0;
						colsFrozen = displayOptions.FrozenPaneSettings.FrozenColumns;
						colBefore = ( int )displayOptions.FrozenPaneSettings.FirstColumnInRightPane;
					}
					else
					{
						fColumnsSplit = false;
						colFirst = ( int )displayOptions.FrozenPaneSettings.FirstColumnInRightPane;
						colsFrozen = 0;
						colBefore = ushort.MaxValue;
					}
					
				}
				else
				{
					////// ROWS

					// figure out rwFirst and rwBefore
					if ( displayOptions.UnfrozenPaneSettings.TopPaneHeight > 0 )
					{
						// An unfrozen split is written as a fractional row count derived from
						// TopPaneHeight in twips.
						fRowsSplit = true;
						rwFirst = ( int )displayOptions.UnfrozenPaneSettings.FirstRowInTopPane;
						rwBefore = ( int )displayOptions.UnfrozenPaneSettings.FirstRowInBottomPane;

						// Despite its name, pixelTotal holds twips, because TopPaneHeight is in
						// twips.
						int pixelTotal =  displayOptions.UnfrozenPaneSettings.TopPaneHeight;
						rowsFrozen = 0;
						// There is no upper bound. The loop ends at the first row whose height is
						// at least the remaining total. Example: a height of 800 with rows of 300,
						// 300 and 400 gives 1, then 2 (200 left), then 2 + 200/400 = 2.5, which
						// matches the Load example.
						for ( int i = rwFirst; ; i ++ )
						{
							int rowSizeInTwips = currentWorksheet.GetRowHeightInTwips( i );
							if ( rowSizeInTwips < pixelTotal )
							{
								rowsFrozen += 1;
								pixelTotal -= rowSizeInTwips;
							}
							else
							{
								rowsFrozen += ( double )pixelTotal / ( double )rowSizeInTwips;
								break;
							}
						}
					}
					else
					{
						fRowsSplit = false;
						rwFirst = ( int )displayOptions.UnfrozenPaneSettings.FirstRowInTopPane;
						rwBefore = ushort.MaxValue;
					}

					////// COLUMNS

					// figure out colFirst and colBefore
					if ( displayOptions.UnfrozenPaneSettings.LeftPaneWidth > 0 )
					{
						fColumnsSplit = true;
						colFirst = ( int )displayOptions.UnfrozenPaneSettings.FirstColumnInLeftPane;
						colBefore = ( int )displayOptions.UnfrozenPaneSettings.FirstColumnInRightPane;
						// Same walk for columns. Example: a width of 1200 with columns of 1000 and
						// 800 gives 1 + 200/800 = 1.25.
						int pixelTotal = displayOptions.UnfrozenPaneSettings.LeftPaneWidth;
						colsFrozen = 0;
						for ( int i = colFirst; ; i++ )
						{
							int colWidth = currentWorksheet.GetColumnWidthInTwips( i );
							if ( colWidth < pixelTotal )
							{
								colsFrozen += 1;
								pixelTotal -= colWidth;
							}
							else
							{
								colsFrozen += ( double )pixelTotal / ( double )colWidth;
								break;
							}
						}
					}
					else
					{
						fColumnsSplit = false;
						colFirst = ( int )displayOptions.UnfrozenPaneSettings.FirstColumnInLeftPane;
						colBefore = ushort.MaxValue;
					}
				}

				// set dispaly options on worksheet display options
				colorIndex = displayOptions.GridlineColorIndex;
				// Any view other than Normal and PageBreakPreview is written with the page layout
				// bit.
				if ( displayOptions.View == WorksheetView.Normal )
				{
					fBreakPreview = false;
					fUsePgLay = false;
				}
				else if ( displayOptions.View == WorksheetView.PageBreakPreview )
				{
					fBreakPreview = true;
					fUsePgLay = false;
				}
				else
				{
					fBreakPreview = false;
					fUsePgLay = true;
				}
				magnification = displayOptions.MagnificationInCurrentView;
				fDspFmla = displayOptions.ShowFormulasInCells;
				fDspGrid = displayOptions.ShowGridlines;
				fDspGuts = displayOptions.ShowOutlineSymbols;
				fDspRwCol = displayOptions.ShowRowAndColumnHeaders;
				// Written from the same property Load fills from bit 0x20000000.
				toolHideObj = displayOptions.ShowRulerInPageLayoutView;
				fDspZeros = displayOptions.ShowZeroValues;
				state = displayOptions.Visibility;
			}

			// Print settings are taken whenever the view has them for this sheet, regardless of
			// SavePrintOptions. When there are none, the print bits stay clear.
			PrintOptions printOptions = customView.GetPrintOptions( currentWorksheet );
			if ( printOptions != null )
			{
				fHardCenterH = printOptions.CenterHorizontally;
				fHardCenterV = printOptions.CenterVertically;
				fHardPrintGridLines = printOptions.PrintGridlines;
				fHardPrintRwCol = printOptions.PrintRowAndColumnHeaders;
				fFitToPage = printOptions.ScalingType == ScalingType.FitToPages;
			}

			// hidden collections
			HiddenColumnCollection hiddenColumns = customView.GetHiddenColumns( currentWorksheet );
			// The hidden bits are set only for non-empty collections. Load does not read these
			// bits.
			if ( hiddenColumns != null && hiddenColumns.Count > 0 )
				fHiddenColumns = true ;
			HiddenRowCollection hiddenRows = customView.GetHiddenRows( currentWorksheet );
			if ( hiddenRows != null && hiddenRows.Count > 0 )
				fHiddenRows = true;

			// The flags are packed bit by bit into the layout Load unpacks. For frozen panes both
			// 0x8000 and 0x10000 are set.
			uint wOptFlags = 0;

			if ( unused_1 )
				wOptFlags |= 0x00000001;

			if ( fDspFmla )
				wOptFlags |= 0x00000002;

			if ( fDspGrid )
				wOptFlags |= 0x00000004;

			if ( fDspRwCol )
				wOptFlags |= 0x00000008;

			if ( fDspGuts )
				wOptFlags |= 0x00000010;

			if ( fDspZeros )
				wOptFlags |= 0x00000020;

			if ( fHardCenterH )
				wOptFlags |= 0x00000040;

			if ( fHardCenterV )
				wOptFlags |= 0x00000080;

			if ( fHardPrintRwCol )
				wOptFlags |= 0x00000100;

			if ( fHardPrintGridLines )
				wOptFlags |= 0x00000200;

			if ( fFitToPage )
				wOptFlags |= 0x00000400;

			if ( unused_2 )
				wOptFlags |= 0x00000800;

			if ( unused_3 )
				wOptFlags |= 0x00001000;

			if ( unused_4 )
				wOptFlags |= 0x00002000;

			if ( unused_5 )
				wOptFlags |= 0x00004000;

			if ( fFrozen )
				wOptFlags |= 0x00018000;

			if ( fColumnsSplit )
				wOptFlags |= 0x00020000;

			if ( fRowsSplit )
				wOptFlags |= 0x00040000;

			if ( fHiddenRows )
				wOptFlags |= 0x00080000;

			if ( fHiddenColumns )
				wOptFlags |= 0x00200000;

			// visibible
			wOptFlags |= ( uint )( ( uint )state << 22 );

			if ( unused_6 )
				wOptFlags |= 0x01000000;

			if ( unused_7 )
				wOptFlags |= 0x02000000;

			if ( fBreakPreview )
				wOptFlags |= 0x04000000;

			if ( fUsePgLay )
				wOptFlags |= 0x08000000;

			// After this, the fields are written in Load's read order.
			if ( toolHideObj )
				wOptFlags |= 0x20000000;

			// write guid
			saveManager.CurrentRecordStream.Write( customView.Id.ToByteArray() );

			// write sheetId
			saveManager.CurrentRecordStream.Write( ( int )currentWorksheet.SheetId );

			// write magnification
			saveManager.CurrentRecordStream.Write( magnification );

			// write gridline color
			saveManager.CurrentRecordStream.Write( colorIndex );

			// write unknown flags
			saveManager.CurrentRecordStream.Write( ( uint )0x00000003 );
			
			// write wOptFlags
			saveManager.CurrentRecordStream.Write( wOptFlags );

			// write rwFirst
			saveManager.CurrentRecordStream.Write( ( ushort )rwFirst );

			// write rwFirst + 1
			saveManager.CurrentRecordStream.Write( ( ushort )( rwFirst + 1 ) );

			// write colFirst
			saveManager.CurrentRecordStream.Write( ( ushort )colFirst );

			// write colFirst + 1
			saveManager.CurrentRecordStream.Write( ( ushort )( colFirst + 1 ) );

			// write colsFrozen
			saveManager.CurrentRecordStream.Write( colsFrozen );

			// write rowsFrozen
			saveManager.CurrentRecordStream.Write( rowsFrozen );

			// write colBefore
			saveManager.CurrentRecordStream.Write( ( ushort )colBefore );

			// write rwBefore
			saveManager.CurrentRecordStream.Write( ( ushort )rwBefore );

		}

		#endregion // Save

		#endregion // Overridden

		#endregion Methods

		#region Properties

		#region Overridden

		/// <summary>
		/// Identifies this class as handling the USERSVIEWBEGIN record.
		/// </summary>
		public override BIFF8RecordType Type
		{
			get
			{
				return BIFF8RecordType.USERSVIEWBEGIN;
			}
		}

		#endregion // Overridden

		#endregion // Properties
	}
}
