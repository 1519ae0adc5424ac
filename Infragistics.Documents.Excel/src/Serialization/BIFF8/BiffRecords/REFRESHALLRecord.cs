/*
 * Carries the workbook's RefreshAll flag as one 16-bit value. On load any nonzero value means
 * true; on save true is written as 1.
 */
using System;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	class REFRESHALLRecord : Biff8RecordBase
	{
		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
			loadManager.Workbook.RefreshAll = Convert.ToBoolean( loadManager.CurrentRecordStream.ReadUInt16() );
		}

		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
			saveManager.CurrentRecordStream.Write( Convert.ToUInt16( saveManager.Workbook.RefreshAll ) );
		}

		public override BIFF8RecordType Type
		{
			get { return BIFF8RecordType.REFRESHALL; }
		}
	}
}
