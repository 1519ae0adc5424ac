/*
 * Consumes this record's single 16-bit field on load without keeping it, and always writes zero on
 * save, so a value in the source file does not survive a round trip.
 */
using System;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	internal class PROT4REVPASSRecord : Biff8RecordBase
	{
		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
			// ignore, shared workbook protection password
			loadManager.CurrentRecordStream.ReadUInt16();
		}

		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
			// ignore, shared workbook protection password
			saveManager.CurrentRecordStream.Write( ( ushort )0 );
		}

		public override BIFF8RecordType Type
		{
			get { return BIFF8RecordType.PROT4REVPASS; }
		}
	}
}
