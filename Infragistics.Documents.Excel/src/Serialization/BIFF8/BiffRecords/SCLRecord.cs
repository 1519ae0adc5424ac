/*
 * Converts the worksheet's zoom percentage to and from a numerator and denominator pair. The
 * current View decides which magnification property is used: Normal, PageBreakPreview, or page
 * layout for any other view. Load and Save do nothing when no Worksheet is on the context stack.
 */
using System;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	class SCLRecord : Biff8RecordBase
	{
		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
			Worksheet worksheet = loadManager.ContextStack.Get<Worksheet>();
			if ( worksheet == null )
			{
				return;
			}

			ushort numerator = loadManager.CurrentRecordStream.ReadUInt16();
			ushort denominator = loadManager.CurrentRecordStream.ReadUInt16();

			// The fraction is turned into a truncated percentage, so 3/2 gives 150 and 1/3 gives
			// 33. EnsureMagnificationIsValid may then adjust the value by reference before it is
			// stored.
			int value = (int)( ( double )numerator / ( double )denominator * 100 );
			Utilities.EnsureMagnificationIsValid( ref value );

			// Load stores the zoom under whichever view is already set, so the view must be known
			// before this record is read.
			if ( worksheet.DisplayOptions.View == WorksheetView.Normal )
				worksheet.DisplayOptions.MagnificationInNormalView = value;
			else if ( worksheet.DisplayOptions.View == WorksheetView.PageBreakPreview )
				worksheet.DisplayOptions.MagnificationInPageBreakView = value;
			else
				worksheet.DisplayOptions.MagnificationInPageLayoutView = value;
		}

		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
			Worksheet worksheet = saveManager.ContextStack.Get<Worksheet>();
			if ( worksheet == null )
			{
				return;
			}

			int value;
			if ( worksheet.DisplayOptions.View == WorksheetView.Normal )
				value = worksheet.DisplayOptions.MagnificationInNormalView;
			else if ( worksheet.DisplayOptions.View == WorksheetView.PageBreakPreview )
				value = worksheet.DisplayOptions.MagnificationInPageBreakView;
			else
				value = worksheet.DisplayOptions.MagnificationInPageLayoutView;

			// The percentage starts as value/100, and ReduceFraction may change both parts by
			// reference before each is written as 16 bits.
			int numerator = value;
			int denominator = 100;
			Utilities.ReduceFraction( ref numerator, ref denominator );
			saveManager.CurrentRecordStream.Write( ( ushort )numerator );
			saveManager.CurrentRecordStream.Write( ( ushort )denominator );
		}

		public override BIFF8RecordType Type
		{
			get { return BIFF8RecordType.SCL; }
		}
	}
}
