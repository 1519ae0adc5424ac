/*
 * Reads and writes the left print margin as one double, using the print options from the context
 * stack. Both directions do nothing when there are no print options.
 */
using System;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	#region LEFTMARGINRecord

	[Biff8RecordClass()]
	internal class LEFTMARGINRecord : Biff8RecordBase
	{
		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
			PrintOptions printOptions = loadManager.ContextStack.Get<PrintOptions>();
			
			if ( printOptions == null )
				return;

			// The value is stored as read, with no range check or unit conversion.
			printOptions.LeftMargin = loadManager.CurrentRecordStream.ReadDouble();
		}

		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
			PrintOptions printOptions = saveManager.ContextStack.Get<PrintOptions>();
			if ( printOptions == null )
				return;

			saveManager.CurrentRecordStream.Write( printOptions.LeftMargin );
		}

		public override BIFF8RecordType Type
		{
			get
			{
				return BIFF8RecordType.LEFTMARGIN;
			}
		}
	}

	#endregion //LEFTMARGINRecord
}
