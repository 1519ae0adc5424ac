/*
 * Reads and writes the per-row record: row index, defined cell span, height, four reserved bytes,
 * and a 32-bit bit field. The bit field holds outline level, hidden, collapse, height-specified,
 * format-present and thick-border flags plus a format index. Load looks up the row, reports it
 * through OnRowLoaded, and applies only the height and format that the flags mark as present. Save
 * builds the 16 bytes from the row and its serialization cache in a MemoryStream and writes them
 * in one call. Rows with no cache produce no output.
 */
using System;
using System.Text;
using System.IO;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	class ROWRecord : Biff8RecordBase
	{
		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
			Worksheet worksheet = loadManager.ContextStack.Get<Worksheet>();
			if ( worksheet == null )
			{
				return;
			}

			// The empty buffer and the offset are passed by reference to the FromBuffer readers;
			// skipped fields are passed over by advancing the offset.
			byte[] buffer = new byte[0];
			int offset = 0;

			// 0 - Row Number
			ushort rowNumber = loadManager.CurrentRecordStream.ReadUInt16FromBuffer( ref buffer, ref offset );

			WorksheetRow row = worksheet.Rows[ rowNumber ];
			loadManager.OnRowLoaded( row );

			// 2 - First Defined Cell, 4 - Last Defined Cell
			offset += 4;

			// 6 - Height
			ushort height = loadManager.CurrentRecordStream.ReadUInt16FromBuffer( ref buffer, ref offset );

			// 8 - Reserved
			offset += 4; // we don't need this

			// 12 - Miscellaneous
			uint misc = loadManager.CurrentRecordStream.ReadUInt32FromBuffer( ref buffer, ref offset );
			// Bits 0 to 2 give an outline level from 0 to 7, bit 5 is hidden, bit 6 is
			// height-specified, bit 7 is format-present, and the mask takes bits 16 to 27 as the
			// format index. For example, 0x000F0061 gives outline 1, hidden, a height, and index
			// 15, but the format is not applied because bit 7 is clear.
			row.OutlineLevel = ( byte )( misc & 7U );
			row.Hidden = ( misc & 32U ) == 32U;
			bool heightSpecified = ( misc & 64U ) == 64U;
			bool isDefaultFormat = ( misc & 128U ) == 128U;
			int formatIndex = ( int )( ( misc & 268369920U ) >> 16 );

			if ( heightSpecified )
			{
				// Without the height-specified bit, the stored height is ignored and the row keeps
				// its existing height.
				row.Height = height;
			}

			if ( isDefaultFormat )
			{
				WorksheetCellFormatData format = loadManager.Formats[ formatIndex ];
				// A format equal to the workbook default is not set on the row.
				if ( !format.EqualsInternal( loadManager.Workbook.CellFormats.DefaultElement ) )
				{
					row.CellFormat.SetFormatting( format );
				}
			}
		}

		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
			WorksheetRow row = saveManager.ContextStack.Get<WorksheetRow>();
			if ( row == null )
			{
				return;
			}

			WorksheetRowSerializationCache serializationCache = saveManager.GetSerializationCache( row );
			if ( serializationCache == null )
			{
				return;
			}

			// Sixteen bytes: row, first cell, cell after the last defined one, height, reserved,
			// misc.
			MemoryStream initialData = new MemoryStream( 16 );

			// 0 Row number
			initialData.Write( BitConverter.GetBytes( ( ushort )row.Index ), 0, 2 );

			// 2 First defined cell
			initialData.Write( BitConverter.GetBytes( serializationCache.FirstCell ), 0, 2 );

			// 4 Last defined cell plus one
			initialData.Write( BitConverter.GetBytes( serializationCache.FirstCellInUndefinedTail ), 0, 2 );

			// 6 height
			int height;
			// A negative row height means no height of its own, so the worksheet default is
			// written instead.
			if ( row.Height >= 0 )
				height = row.Height;
			else
				height = row.Worksheet.DefaultRowHeight;

			ushort tempHeight = (ushort)height;

			initialData.Write( BitConverter.GetBytes( tempHeight ), 0, 2 );

			// 8 Reserved
			initialData.Write( BitConverter.GetBytes( ( uint )0 ), 0, 4 );

			// 12 Miscellaneous
			uint misc = ( uint )0;
			// Bit 8 is always set here, and the outline level fills the low bits.
			misc |= ( uint )( row.OutlineLevel | 256 );
			if ( serializationCache.HasCollapseIndicator )
			{
				misc |= 16U; // this sets collapse indicator.  Gridlines aren't speicified in row divider isn't displayed unless this is set.
			}
			if ( row.Hidden )
			{
				misc |= 32U;
			}

			WorksheetCellFormatData defaultFormat = saveManager.Workbook.CellFormats.DefaultElement;
			WorksheetCellFormatData format = row.HasCellFormat ? row.CellFormatInternal.Element : defaultFormat;

			// The height-specified bit is also set for rows without their own height when the
			// sheet has a custom default height, so the default written above is honored.
			if ( row.Height >= 0 || row.Worksheet.HasCustomDefaultRowHeight )
			{
				misc |= 64U; // this sets height specified to 1
			}

			// A negative lookup result is written as index 0.
			int formatIndex = saveManager.GetCellFormatIndex( format );

			// rows always set to default style index
			if ( formatIndex < 0 )
				formatIndex = 0;

			// Bit 7 marks a row format that differs from the workbook default, matching the check
			// Load makes before applying it.
			if ( !format.EqualsInternal( defaultFormat ) )
			{
				misc |= 128U;
			}
			misc |= ( uint )( formatIndex << 16 );

			// Bit 28 marks a thick top border and bit 29 a thick bottom border, both taken from
			// the cache.
			if ( serializationCache.HasThickTop )
			{
				misc |= 268435456U;
			}
			if ( serializationCache.HasThickBottom )
			{
				misc |= 536870912U;
			}
			initialData.Write( BitConverter.GetBytes( misc ), 0, 4 );

			saveManager.CurrentRecordStream.Write( initialData );
		}

		public override BIFF8RecordType Type
		{
			get { return BIFF8RecordType.ROW; }
		}
	}
}
