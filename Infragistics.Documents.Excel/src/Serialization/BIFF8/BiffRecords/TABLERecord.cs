using Infragistics.Documents.Excel;
using Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords;
using Infragistics.Documents.Excel.Serialization;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	/// <summary>
	/// Defines a worksheet table.
	/// </summary>
	internal class TABLERecord : Biff8RecordBase
	{
		#region Methods

		#region Load Override

		/// <summary>
		/// Reads a what-if data table. The stored first row and first column are one past the table
		/// region's first row and column, and the last row and column are stored as-is.
		/// </summary>
		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
			Worksheet worksheet = loadManager.ContextStack.Get<Worksheet>( );
			if ( worksheet == null )
				return;

			// row of first calculated cell
			ushort row1 = loadManager.CurrentRecordStream.ReadUInt16( );
			// row of last calculated cell
			ushort row2 = loadManager.CurrentRecordStream.ReadUInt16( );
			// column of first calculated cell
			byte col1 = (byte)loadManager.CurrentRecordStream.ReadByte( );
			// column of last calculated cell
			byte col2 = (byte)loadManager.CurrentRecordStream.ReadByte( );

			// orientation/type of table
			ushort orientationOfTable = loadManager.CurrentRecordStream.ReadUInt16( );

			// Bit 0x8 marks a table with two input cells. Bit 0x4 marks a single row input cell.
			// With neither bit set, the table has a single column input cell.
			bool isDoubleInputCell = ( orientationOfTable & 0x8 ) == 0x8;
			bool isRowInputCell = ( orientationOfTable & 0x4 ) == 0x4;

			// row index for the row input cell
			ushort rowIndexForRowInputCell = loadManager.CurrentRecordStream.ReadUInt16( );

			// column index for the row input cell
			ushort colIndexForRowInputCell = loadManager.CurrentRecordStream.ReadUInt16( );

			// row index for the column input cell
			ushort rowIndexForColInputCell = loadManager.CurrentRecordStream.ReadUInt16( );

			// column index for the column input cell
			ushort colIndexForColInputCell = loadManager.CurrentRecordStream.ReadUInt16( );

			WorksheetCell rowInputCell = null;
			WorksheetCell columnInputCell = null;

			// Differentiate between column and row input cells
			if ( isDoubleInputCell )
			{
				rowInputCell = worksheet.Rows[ rowIndexForRowInputCell ].Cells[colIndexForRowInputCell];
				columnInputCell = worksheet.Rows[ rowIndexForColInputCell ].Cells[colIndexForColInputCell];
			}
			else if ( isRowInputCell )
			{
				rowInputCell = worksheet.Rows[ rowIndexForRowInputCell ].Cells[colIndexForRowInputCell];
			}
			else
			{
				// A single column input cell is still read from the first pair of fields. The
				// second pair applies only to two-input tables, matching what Save writes.
				columnInputCell = worksheet.Rows[ rowIndexForRowInputCell ].Cells[colIndexForRowInputCell];
			}

			// Subtracting 1 undoes the offset added on save. Example: stored row1 = 5 and col1 = 3
			// give a region starting at row 4, column 2.
			worksheet.DataTables.Add( 
				worksheet.GetCachedRegion( row1 - 1, col1 - 1, row2, col2 ),
				columnInputCell,
				rowInputCell);
		}
		#endregion // Load Override

		#region Save Override

		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
			WorkbookSaveManagerExcel2003.CellContext current = saveManager.CurrentCellContext;

			WorksheetDataTable table = current.Value as WorksheetDataTable;

			if ( table == null )
				return;

			WorksheetRegion region = table.CellsInTable;
			// The first row and column are written plus one, and the last row and column
			// unchanged, mirroring Load.
			saveManager.CurrentRecordStream.Write( (ushort)( region.FirstRow + 1 ) );
			saveManager.CurrentRecordStream.Write( (ushort)region.LastRow );
			saveManager.CurrentRecordStream.Write( (byte)( region.FirstColumn + 1 ) );
			saveManager.CurrentRecordStream.Write( (byte)region.LastColumn );

			// Orientation/Type of Table
			ushort orientationType = 0;
			ushort row1Index = 0, col1Index = 0, row2Index = 0, col2Index = 0;

			// Cell index is purely based on it's inclusion in the record - both direct and 
			// indirect. This means that the column index for a row input cell will be stored in
			// the ColIndexForRowInputCell field, not the ColIndexForColumnInputCell field. The
			// row1Index or var1Index value is used for both row input cells and column input cells
			// while the col1Index or var1ColIndex value will be 0 for column input cells. ODT01999

			WorksheetCell rowInputCell = table.RowInputCell;
			WorksheetCell colInputCell = table.ColumnInputCell;

			if ( colInputCell != null && rowInputCell != null )
			{
				orientationType = (ushort)0x8;

				row1Index = (ushort)rowInputCell.RowIndex;
				col1Index = (ushort)rowInputCell.ColumnIndex;

				row2Index = (ushort)colInputCell.RowIndex;
				col2Index = (ushort)colInputCell.ColumnIndex;
			}
			else if ( rowInputCell != null )
			{
				orientationType = (ushort)0x4;

				row1Index = (ushort)rowInputCell.RowIndex;
				col1Index = (ushort)rowInputCell.ColumnIndex;
			}
			else
			{
				// The else branch assumes a column input cell exists. A table with neither input
				// cell would dereference null here.
				row1Index = (ushort)colInputCell.RowIndex;
				col1Index = (ushort)colInputCell.ColumnIndex;
			}

			saveManager.CurrentRecordStream.Write( orientationType );
			saveManager.CurrentRecordStream.Write( row1Index );
			saveManager.CurrentRecordStream.Write( col1Index );
			saveManager.CurrentRecordStream.Write( row2Index );
			saveManager.CurrentRecordStream.Write( col2Index );
		}
		#endregion // Save Override

		#region Type

		public override BIFF8RecordType Type
		{
			get { return BIFF8RecordType.TABLE; }
		}
		#endregion // Type

		#endregion // Methods
	}
}
