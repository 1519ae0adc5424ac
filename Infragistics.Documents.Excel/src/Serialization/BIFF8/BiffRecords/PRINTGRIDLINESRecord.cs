/*
 * Carries the worksheet's print-gridlines flag as one 16-bit value. Both directions take the
 * Worksheet from the context stack and read or write nothing when none is current.
 */
using System;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	internal class PRINTGRIDLINESRecord : Biff8RecordBase
	{
		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
			Worksheet worksheet = loadManager.ContextStack.Get<Worksheet>();
			if ( worksheet == null )
			{
				return;
			}

			// Any nonzero value loads as true.
			worksheet.PrintOptions.PrintGridlines = Convert.ToBoolean( loadManager.CurrentRecordStream.ReadUInt16() );
		}

		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
			Worksheet worksheet = saveManager.ContextStack.Get<Worksheet>();
			if ( worksheet == null )
			{
				return;
			}

			// Save writes exactly 1 for true and 0 for false.
			saveManager.CurrentRecordStream.Write( Convert.ToUInt16( worksheet.PrintOptions.PrintGridlines ) );
		}

		public override BIFF8RecordType Type
		{
			get { return BIFF8RecordType.PRINTGRIDLINES; }
		}
	}
}
