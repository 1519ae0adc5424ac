/*
 * Moves the workbook's Precision setting to and from one 16-bit value by casting the enum
 * directly, so the stored numbers must match the Precision enum's values.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	internal class PRECISIONRecord : Biff8RecordBase
	{
		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
			// There is no range check, so an unknown value becomes an undefined Precision member.
			loadManager.Workbook.Precision = ( Precision )loadManager.CurrentRecordStream.ReadUInt16();
		}

		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
			saveManager.CurrentRecordStream.Write( ( ushort )saveManager.Workbook.Precision );
		}

		public override BIFF8RecordType Type
		{
			get { return BIFF8RecordType.PRECISION; }
		}
	}
}
