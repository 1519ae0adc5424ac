using System;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	/// <summary>
	/// Recalculation id record. Its 8 bytes are read and thrown away, and Save writes no payload.
	/// </summary>
	class RECALCIDRecord : Biff8RecordBase
	{
		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
			// ignore all of this we don't need these values

			// <recordID> - unsigned integer, 2 bytes
			loadManager.CurrentRecordStream.ReadUInt16();

			// reserved - unsigned integer - 2 bytes
			loadManager.CurrentRecordStream.ReadUInt16();

			// recalc id - unsigned integer - 4 bytes
			loadManager.CurrentRecordStream.ReadUInt32();
		}

		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
			// nothing to save
		}

		public override BIFF8RecordType Type
		{
			get { return BIFF8RecordType.RECALCID; }
		}
	}
}
