/*
 * Reads and discards one 16-bit field on load and writes a fixed zero on save, so this setting is
 * never carried from a loaded file into a saved one.
 */
using System;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	internal class PROT4REVRecord : Biff8RecordBase
	{
		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
			// ignore, shared workbook protection
			loadManager.CurrentRecordStream.ReadUInt16();
		}

		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
			// ignore, shared workbook protection
			saveManager.CurrentRecordStream.Write( ( ushort )0 );
		}

		public override BIFF8RecordType Type
		{
			get { return BIFF8RecordType.PROT4REV; }
		}
	}
}
