using System;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	/// <summary>
	/// Selection record. On load it is only read past: the pane byte, the active row and column,
	/// the active range index, then 6 bytes for each range.
	/// </summary>
	class SELECTIONRecord : Biff8RecordBase
	{
		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
			loadManager.CurrentRecordStream.ReadByte();
			loadManager.CurrentRecordStream.ReadUInt16();
			loadManager.CurrentRecordStream.ReadUInt16();
			loadManager.CurrentRecordStream.ReadUInt16();
			ushort refCount = loadManager.CurrentRecordStream.ReadUInt16();
			for ( int i = 0; i < refCount; i++ )
			{
				loadManager.CurrentRecordStream.ReadUInt16();
				loadManager.CurrentRecordStream.ReadUInt16();
				loadManager.CurrentRecordStream.ReadByte();
				loadManager.CurrentRecordStream.ReadByte();
			}
		}

		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
			// Save always writes one selection of a single cell at A1 in pane 3, so the stored
			// selection is lost on a round trip.
			saveManager.CurrentRecordStream.Write( ( byte )3 ); // set pane to 3 so it never displays more than right hand pane
			saveManager.CurrentRecordStream.Write( ( ushort )0 ); // current row and column set to 0 so always start at upper right
			saveManager.CurrentRecordStream.Write( ( ushort )0 );
			saveManager.CurrentRecordStream.Write( ( ushort )0 );
			saveManager.CurrentRecordStream.Write( ( ushort )1 ); // only one ranged selected in right pane
			saveManager.CurrentRecordStream.Write( ( ushort )0 ); // top row starts at 0
			saveManager.CurrentRecordStream.Write( ( ushort )0 ); // bottom row starts at 0
			saveManager.CurrentRecordStream.Write( ( byte )0 ); // first column is 0
			saveManager.CurrentRecordStream.Write( ( byte )0 ); // last column is 0
		}

		public override BIFF8RecordType Type
		{
			get { return BIFF8RecordType.SELECTION; }
		}
	}
}
