/*
 * Moves the right print margin, an 8-byte double, between the stream and the PrintOptions on the
 * context stack. When no PrintOptions is current, nothing is read or written.
 */
using System;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	class RIGHTMARGINRecord : Biff8RecordBase
	{
		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
			PrintOptions printOptions = loadManager.ContextStack.Get<PrintOptions>();
			if ( printOptions == null )
			{
				return;
			}

			printOptions.RightMargin = loadManager.CurrentRecordStream.ReadDouble();
		}

		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
			PrintOptions printOptions = saveManager.ContextStack.Get<PrintOptions>();
			if ( printOptions == null )
			{
				return;
			}

			saveManager.CurrentRecordStream.Write( printOptions.RightMargin );
		}

		public override BIFF8RecordType Type
		{
			get { return BIFF8RecordType.RIGHTMARGIN; }
		}
	}
}
