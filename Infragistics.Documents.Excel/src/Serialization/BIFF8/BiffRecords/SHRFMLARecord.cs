/*
 * Loads a shared formula: the record gives a cell range and a parsed formula, which is stored
 * under the range's top-left address in SharedFormulasInCurrentWorksheet. It then settles cells
 * already queued in PendingSharedFormulaRoots with a cached value. Each queued cell inside the
 * range receives the formula and its cached value, and has its own formula recorded in the map.
 * Save writes nothing for this record.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	class SHRFMLARecord : Biff8RecordBase
	{
		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
			Worksheet worksheet = loadManager.ContextStack.Get<Worksheet>();
			if ( worksheet == null )
			{
				return;
			}

			byte[] buffer = new byte[0];
			int offset = 0;

			// The range is read as two 16-bit rows followed by two 8-bit columns, all zero-based.
			ushort startRow = loadManager.CurrentRecordStream.ReadUInt16FromBuffer( ref buffer, ref offset );
			ushort endRow = loadManager.CurrentRecordStream.ReadUInt16FromBuffer( ref buffer, ref offset );
			byte startCol = loadManager.CurrentRecordStream.ReadByteFromBuffer( ref buffer, ref offset );
			byte endCol = loadManager.CurrentRecordStream.ReadByteFromBuffer( ref buffer, ref offset );

			// Two bytes before the formula are read only to advance the offset.
			loadManager.CurrentRecordStream.ReadByteFromBuffer( ref buffer, ref offset );
			loadManager.CurrentRecordStream.ReadByteFromBuffer( ref buffer, ref offset );
			Formula parsedFormula = loadManager.LoadFormula( FormulaType.Value, ref buffer, ref offset );

			WorksheetRow startRowItem = worksheet.Rows[ startRow ];

			// now add the shared formula to the shared formula manager row and column indexes are base 0
			// so you don't need to do a + 1 here
			loadManager.SharedFormulasInCurrentWorksheet[ new WorksheetCellAddress( startRow, startCol ) ] = parsedFormula;

			// Looping over a copy lets matching entries be removed from PendingSharedFormulaRoots
			// inside the loop.
			foreach ( KeyValuePair<WorksheetCellAddress, Infragistics.Documents.Excel.CalcEngine.ExcelCalcValue> pendingEntry in new List<KeyValuePair<WorksheetCellAddress, Infragistics.Documents.Excel.CalcEngine.ExcelCalcValue>>( loadManager.PendingSharedFormulaRoots ) )
			{
				WorksheetCellAddress address = pendingEntry.Key;
				Infragistics.Documents.Excel.CalcEngine.ExcelCalcValue cachedValue = pendingEntry.Value;

				int currentRow = address.RowIndex;
				short currentColumn = address.ColumnIndex;
				// Bounds are inclusive. For a range of rows 2 to 5 and columns 1 to 3, a queued
				// cell at row 4, column 2 is handled, while row 6, column 2 stays queued.
				if ( ( startRow <= currentRow && currentRow <= endRow ) && ( startCol <= currentColumn && currentColumn <= endCol ) )
				{
					loadManager.PendingSharedFormulaRoots.Remove( address );
					WorksheetRow currentRow1 = worksheet.Rows[ currentRow ];
					parsedFormula.ApplyTo( currentRow1, currentColumn );
					// The cached result from the file is set after ApplyTo so it lands on the cell
					// that now holds the formula.
					currentRow1.SetCachedCalculatedValue( currentColumn, cachedValue );
					// The formula now on the cell is read back and stored under that cell's own
					// address.
					Formula currentRowFormula = currentRow1.GetCellFormulaInternal( currentColumn );
					loadManager.SharedFormulasInCurrentWorksheet[ new WorksheetCellAddress( currentRow, currentColumn ) ] = currentRowFormula;
				}
			}
		}

		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
			// shared formulas are not saved
		}

		public override BIFF8RecordType Type
		{
			get { return BIFF8RecordType.SHRFMLA; }
		}
	}
}
