using System;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	/// <summary>
	/// Sheet or workbook password record. A password is never loaded or saved here.
	/// </summary>
	internal class PASSWORDRecord : Biff8RecordBase
	{
		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
			// skip the password; protection itself is loaded by PROTECTRecord
			loadManager.CurrentRecordStream.ReadUInt16();
		}

		/// <summary>
		/// A zero hash is written whatever the workbook holds.
		/// </summary>
		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
			// always write an empty password
			saveManager.CurrentRecordStream.Write( ( ushort )0 );
		}

		public override BIFF8RecordType Type
		{
			get { return BIFF8RecordType.PASSWORD; }
		}
	}
}
