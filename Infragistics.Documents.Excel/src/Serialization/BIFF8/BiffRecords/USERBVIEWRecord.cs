/*
 * Reads and writes the workbook-level part of a custom view: its GUID, window bounds in pixels,
 * tab bar width, a 16-bit option word and its name. Load creates a new CustomView in the
 * workbook's collection and fills its WindowOptions. The GUID assigned there is what
 * USERSVIEWBEGINRecord later uses to find the view for each worksheet. Save takes the view to
 * write from the save manager's context stack and writes nothing when none is there. Both methods
 * walk the fields in the same byte order, except for three trailing 16-bit words that Load
 * discards.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;

using Infragistics.Documents.Excel;
using Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords;



namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	/// <summary>
	/// Encapsulates the BIFF8 record 'USERBVIEW'.
	/// </summary>
	/// <seealso cref="USERSVIEWBEGINRecord"/>
	/// <seealso cref="USERSVIEWENDRecord"/>
	internal class USERBVIEWRecord : Biff8RecordBase
	{
		#region Methods

		#region Overridden

		#region Load

		/// <summary>
		/// Every field is read in fixed order from the current record stream, so skipping or
		/// reordering a read shifts all later values. The view is created only after the name, the
		/// last field, has been read.
		/// </summary>
		public override void Load(WorkbookLoadManagerExcel2003 loadManager)
		{
			// Read only to advance past this 32-bit value. Save writes a constant here and Load
			// keeps nothing from it.
			loadManager.CurrentRecordStream.ReadUInt32(); // unused flag

			int selectedSheetId = loadManager.CurrentRecordStream.ReadInt32();
			// The 16 bytes go through the Guid byte-array constructor, the inverse of the
			// ToByteArray call in Save, so the GUID round-trips unchanged.
			Guid guid = new Guid(loadManager.CurrentRecordStream.ReadBytes(16));
			// Bounds are read as signed 32-bit values. Save casts them to uint, which keeps the
			// same 32 bits, so a negative left or top reads back as the same negative number.
			int left = loadManager.CurrentRecordStream.ReadInt32();
			int top = loadManager.CurrentRecordStream.ReadInt32();
			int width = loadManager.CurrentRecordStream.ReadInt32();
			int height = loadManager.CurrentRecordStream.ReadInt32();
			ushort tabBarWidth = loadManager.CurrentRecordStream.ReadUInt16();
			// Bit layout used here and in Save: 0x0001 formula bar, 0x0002 status bar,
			// 0x0010/0x0020 horizontal/vertical scroll bars, 0x0040 tab bar, 0x0080 maximized,
			// bits 8–9 object display style, 0x0400 print options saved, 0x0800 hidden rows and
			// columns saved.
			ushort wOptFlags = loadManager.CurrentRecordStream.ReadUInt16();
			bool fDspFmla = ( wOptFlags & 0x00000001 ) == 0x00000001;
			// Despite its local name, this bit is stored as ShowStatusBar below, and Save sets
			// 0x0002 from ShowStatusBar, so the two sides agree.
			bool unused_1 = ( wOptFlags & 0x00000002 ) == 0x00000002;
			bool fDspHScroll = ( wOptFlags & 0x00000010 ) == 0x00000010;
			bool fDspVScroll = ( wOptFlags & 0x00000020 ) == 0x00000020;
			bool fDspTabs = ( wOptFlags & 0x00000040 ) == 0x00000040;
			bool maximized = ( wOptFlags & 0x00000080 ) == 0x00000080;
			// Masking with 0x0300 and shifting by 8 yields 0–3. For example, wOptFlags 0x0280
			// gives (0x0200 >> 8) = 2, and it also sets maximized through 0x0080.
			ObjectDisplayStyle objectDisplayStyle = ( ObjectDisplayStyle )( ( wOptFlags & 0x00000300 ) >> 8 );
			bool printOptionsSaved = ( wOptFlags & 0x00000400 ) == 0x00000400;
			bool hiddenRowsAndColsSaved = ( wOptFlags & 0x00000800 ) == 0x00000800;

			// The two scroll-bar bits are merged into one flags value. Both set gives Horizontal |
			// Vertical, and neither leaves None.
			ScrollBars scrollBars = ScrollBars.None;
			scrollBars |= fDspHScroll ? ScrollBars.Horizontal : ScrollBars.None;
			scrollBars |= fDspVScroll ? ScrollBars.Vertical : ScrollBars.None;

			// These three 16-bit words are read and thrown away so the stream is positioned at the
			// name.
			loadManager.CurrentRecordStream.ReadUInt16(); // reserved
			loadManager.CurrentRecordStream.ReadUInt16(); // unused

			ushort itabLast = loadManager.CurrentRecordStream.ReadUInt16(); // unused

			// The name has a 16-bit length prefix. Only the plain text is kept and any formatting
			// runs are dropped.
			string viewName = loadManager.CurrentRecordStream.ReadFormattedString( LengthType.SixteenBit ).UnformattedString;

			// The two "saved" flags are passed to Add rather than set afterwards, so the view is
			// created with them in place.
			CustomView customView = loadManager.Workbook.CustomViews.Add( viewName, printOptionsSaved, hiddenRowsAndColsSaved );

			customView.Id = guid;
			customView.WindowOptions.BoundsInPixels = new Rectangle( left, top, width, height );
			customView.WindowOptions.Maximized = maximized;
			customView.WindowOptions.ObjectDisplayStyle = objectDisplayStyle;
			customView.WindowOptions.ScrollBars = scrollBars;
			// The raw sheet id is stored as read. It is not resolved to a worksheet here.
			customView.WindowOptions.SelectedWorksheetTabId = selectedSheetId;
			customView.WindowOptions.ShowFormulaBar = fDspFmla;
			customView.WindowOptions.ShowStatusBar = unused_1;
			customView.WindowOptions.TabBarVisible = fDspTabs;
			customView.WindowOptions.TabBarWidth = tabBarWidth;
		}

		#endregion // Load

		#region Save

		/// <summary>
		/// Nothing is written unless a CustomView is on the context stack. Otherwise the fields are
		/// written in the order Load reads them.
		/// </summary>
		public override void Save(WorkbookSaveManagerExcel2003 saveManager)
		{
			// get the current view that we are saving
			CustomView customView = saveManager.ContextStack.Get<CustomView>();
			if ( customView == null )
				return;

			// write the unused flag
			saveManager.CurrentRecordStream.Write( ( uint )2190 );

			// get the selected worksheet
			Worksheet selectedWorksheet = customView.WindowOptions.SelectedWorksheet;

			// write the sheetID to the record
			// null worksheet indicates workbook scope
			if ( selectedWorksheet == null )
				saveManager.CurrentRecordStream.Write( ( uint )0 );
			else
				saveManager.CurrentRecordStream.Write( ( uint )selectedWorksheet.SheetId );

			// write the custom view guid to the record
			saveManager.CurrentRecordStream.Write( customView.Id.ToByteArray() );

			// write window bounds to stream
			saveManager.CurrentRecordStream.Write( ( uint )customView.WindowOptions.BoundsInPixels.Left );
			// Each bound is cast to uint, which writes the same 32 bits Load reads back with
			// ReadInt32.
			saveManager.CurrentRecordStream.Write( ( uint )customView.WindowOptions.BoundsInPixels.Top );
			saveManager.CurrentRecordStream.Write( ( uint )customView.WindowOptions.BoundsInPixels.Width );
			saveManager.CurrentRecordStream.Write( ( uint )customView.WindowOptions.BoundsInPixels.Height );

			// write tab bar width to stream
			saveManager.CurrentRecordStream.Write( ( ushort )customView.WindowOptions.TabBarWidth );


			// Bit 0x0004 is always set on save. Load does not test it.
			ushort flags = 0x0004; // reserved bits which are always on

			// setup flags
			if ( customView.WindowOptions.ShowFormulaBar )
				flags |= 0x0001;
			// This matches Load, which maps bit 0x0002 back to ShowStatusBar.
			if ( customView.WindowOptions.ShowStatusBar )
				flags |= 0x0002;
			if ( ( customView.WindowOptions.ScrollBars & ScrollBars.Horizontal ) != 0 )
				flags |= 0x0010;
			if ( ( customView.WindowOptions.ScrollBars & ScrollBars.Vertical ) != 0 )
				flags |= 0x0020;
			if ( customView.WindowOptions.TabBarVisible )
				flags |= 0x0040;
			if ( customView.WindowOptions.Maximized )
				flags |= 0x0080;
			// ObjectDisplayStyle is shifted into bits 8–9, so a value of 2 becomes 0x0200. Load
			// masks back only those two bits (0x0300).
			flags |= ( ushort )( ( ushort )customView.WindowOptions.ObjectDisplayStyle << 8 );
			if ( customView.SavePrintOptions )
				flags |= 0x0400;
			if ( customView.SaveHiddenRowsAndColumns )
				flags |= 0x0800;
			// Paired with the sheet id 0 written above when no worksheet is selected. Load does
			// not read bit 0x1000.
			if ( selectedWorksheet == null )
				flags |= 0x1000;

			// write flags to stream
			saveManager.CurrentRecordStream.Write( flags );

			// This constant and the next two words fill the three 16-bit slots that Load reads and
			// discards before the name.
			ushort itabLast = 100;
			
			// write unused itabLast to stream (granted it is useless...)
			saveManager.CurrentRecordStream.Write( itabLast );

			// write unused flags to stream
			saveManager.CurrentRecordStream.Write( Convert.ToUInt16( false ) );

			// write unused flags to stream
			saveManager.CurrentRecordStream.Write( ( ushort )65535 );

			// write name of custom view to stream
			saveManager.CurrentRecordStream.Write( customView.Name, LengthType.SixteenBit );
		}

		#endregion // Save

		#endregion // Overridden

		#endregion Methods

		#region Properties

		#region Overridden

		/// <summary>
		/// Identifies this class as handling the USERBVIEW record.
		/// </summary>
		public override BIFF8RecordType Type
		{
			get
			{
				return BIFF8RecordType.USERBVIEW;
			}
		}

		#endregion // Overridden

		#endregion // Properties
	}
}
