/*
 * Loads and saves the record for a custom table style. Load reads the flag word, the element count
 * and the name, and adds a named style to the workbook only when the custom bit is set. Save takes
 * the style from the save manager's context stack and writes only the custom bit, the count of the
 * style's differential format ids, and its name.
 */
using System;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	internal class TABLESTYLERecord : Biff8RecordBase
	{
		public override void Load(
			WorkbookLoadManagerExcel2003 loadManager)
		{
			loadManager.CurrentRecordStream.ReadFrtHeader();

			ushort flags = loadManager.CurrentRecordStream.ReadUInt16();
			bool fBuiltin = Utilities.TestBit( flags, 0 );
			bool fTemplate = Utilities.TestBit( flags, 1 );
			bool fCustom = Utilities.TestBit( flags, 2 );
			// Bits 0 to 2 hold the builtin, template and custom flags, and bits 3 through 15 are
			// read into amt.
			int amt = (int)Utilities.GetBits( flags, 3, 15 );

			uint cElement = loadManager.CurrentRecordStream.ReadUInt32();
			ushort cchName = loadManager.CurrentRecordStream.ReadUInt16();
			string name = loadManager.CurrentRecordStream.ReadUnicodeString( cchName );

			// Only the name is kept; the element count and the other flags are not applied here.
			if ( fCustom && name.Length > 0 )
				loadManager.Workbook.CustomTableStyles.Add( new WorksheetTableStyle( name ) );
		}

		public override void Save(WorkbookSaveManagerExcel2003 saveManager)
		{
			WorksheetTableStyle tableStyle = saveManager.ContextStack.Get<WorksheetTableStyle>();

			// With no style on the context stack nothing is written, not even the header.
			if (null == tableStyle)
				return;

			saveManager.CurrentRecordStream.WriteFrtHeader();

			ushort flags = 0;

			Utilities.SetBit( ref flags, true, 2 );//fCustom

			saveManager.CurrentRecordStream.Write( flags );
			saveManager.CurrentRecordStream.Write( (uint)saveManager.GetTableStyleDxfIds( tableStyle ).Count );
			// The length is a character count written ahead of the name, which is how Load reads
			// cchName.
			saveManager.CurrentRecordStream.Write( (ushort)tableStyle.Name.Length );
			saveManager.CurrentRecordStream.WriteUnicodeString( tableStyle.Name );
		}

		public override BIFF8RecordType Type
		{
			get { return BIFF8RecordType.TABLESTYLE; }
		}
	}
}
