/*
 * Stores the workbook's CellReferenceMode as one 16-bit value, casting the enum directly in both
 * directions with no range check on load.
 */
using System;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	class REFMODERecord : Biff8RecordBase
	{
		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
			loadManager.Workbook.CellReferenceMode = ( CellReferenceMode )loadManager.CurrentRecordStream.ReadUInt16();
		}

		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
			saveManager.CurrentRecordStream.Write( ( ushort )saveManager.Workbook.CellReferenceMode );
		}
		
		public override BIFF8RecordType Type
		{
			get { return BIFF8RecordType.REFMODE; }
		}
	}
}
