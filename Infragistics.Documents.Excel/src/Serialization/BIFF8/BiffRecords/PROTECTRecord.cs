using System;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	/// <summary>
	/// One record type serves both sheet and workbook protection. The context stack decides which
	/// one it refers to.
	/// </summary>
	internal class PROTECTRecord : Biff8RecordBase
	{
		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
			// Only exactly 1 means protected, so any other nonzero value loads as unprotected.
			bool protect = loadManager.CurrentRecordStream.ReadUInt16() == 1;

			// Since PROTECTRecord is output for both workbook protection and worksheet protection
			// we check to see which context we are in.
			Worksheet worksheet = loadManager.ContextStack.Get<Worksheet>();
			if ( worksheet != null )
				worksheet.Protected = protect;
			else
				loadManager.Workbook.Protected = protect;
		}

		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
			// The same worksheet-or-workbook choice as in Load, so the flag returns to the object
			// it came from.
			Worksheet worksheet = saveManager.ContextStack.Get<Worksheet>();
			if ( worksheet != null )
				saveManager.CurrentRecordStream.Write( Convert.ToUInt16( worksheet.Protected ) );
			else
				saveManager.CurrentRecordStream.Write( Convert.ToUInt16( saveManager.Workbook.Protected ) );
        }

		public override BIFF8RecordType Type
		{
			get { return BIFF8RecordType.PROTECT; }
		}
	}
}
