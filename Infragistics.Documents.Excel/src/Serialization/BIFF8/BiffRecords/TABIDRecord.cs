/*
 * Reads and writes the sheet id list, one 16-bit value per sheet, in order. Load takes the count
 * from the record length: 10 bytes give 5 ids, stored under indices 0 to 4, and an odd trailing
 * byte is ignored. Save writes each worksheet's SheetId in collection order.
 */
using Infragistics.Documents.Excel;
using Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	/// <summary>
	/// Defines a Workerksheet Id
	/// </summary>
	internal class TABIDRecord : Biff8RecordBase
	{
		#region Methods

		#region Load Override

		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
			int recordDataLength = (int)loadManager.CurrentRecordStream.Length;
			int sheetCount = recordDataLength / 2;

			// Load all sheet ids
			for ( int i = 0; i < sheetCount; i++ )
			{
				ushort sheetId = loadManager.CurrentRecordStream.ReadUInt16( );
				loadManager.WorksheetIdsByIndex.Add( i, sheetId );
			}
		}
		#endregion // Load Override

		#region Save Override

		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
			for ( int i = 0; i < saveManager.Workbook.Worksheets.Count; i++ )
				saveManager.CurrentRecordStream.Write( saveManager.Workbook.Worksheets[i].SheetId );
		}
		#endregion // Save Override

		#region Type
		public override BIFF8RecordType Type
		{
			get { return BIFF8RecordType.TABID; }
		}
		#endregion // Type

		#endregion // Methods

	}
}
