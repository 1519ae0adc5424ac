/*
 * Reads and writes a sheet's horizontal page breaks. The record holds a 16-bit count, then a row,
 * a first column and a last column for each break, all 16-bit. Load builds each break against the
 * matching print area, and Save writes the breaks in list order.
 */
using System;
using System.Linq;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	#region HORIZONTALPAGEBREAKSRecord

	[Biff8RecordClass()]
	internal class HORIZONTALPAGEBREAKSRecord : Biff8RecordBase
	{
		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
			// An empty record is skipped before the count is read, so a zero-length record adds no
			// breaks.
			if ( loadManager.CurrentRecordStream.Length == 0 )
				return;

			PrintOptions printOptions = loadManager.ContextStack.Get<PrintOptions>();

			if ( printOptions == null )
				return;

			ushort count = loadManager.CurrentRecordStream.ReadUInt16();

			for ( int i = 0; i < count; i++ )
			{
				ushort row = loadManager.CurrentRecordStream.ReadUInt16();
				ushort minCol = loadManager.CurrentRecordStream.ReadUInt16();
				ushort maxCol = loadManager.CurrentRecordStream.ReadUInt16();
				int? resolvedMinColumn = minCol;
				int? resolvedMaxColumn = maxCol;
				// The column bounds are passed as nullable values to find the print area the break
				// belongs to.
				HorizontalPageBreak pageBreak = new HorizontalPageBreak( row, printOptions.PrintAreas.GetPrintArea( row, resolvedMinColumn, resolvedMaxColumn, false ) );
				printOptions.HorizontalPageBreaks.Add( pageBreak );
			}
		}

		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
			PrintOptions printOptions = saveManager.ContextStack.Get<PrintOptions>();

			if ( printOptions == null )
				return;

			// The count is cast to 16 bits, as the format stores it.
			saveManager.CurrentRecordStream.Write( (ushort)printOptions.HorizontalPageBreaks.Count );
			for ( int i = 0; i < printOptions.HorizontalPageBreaks.Count; i++ )
			{
				PageBreak pb = printOptions.HorizontalPageBreaks[i];
				saveManager.CurrentRecordStream.Write( (ushort)pb.Id );
				saveManager.CurrentRecordStream.Write( (ushort)pb.MinResolved );
				// The last column is clamped to the workbook's column limit; with a limit of 256
				// columns, a MaxResolved of 20000 is written as 255.
				int maxResolved = Math.Min( pb.MaxResolved, saveManager.Workbook.MaxColumnCountInternal - 1 );
				saveManager.CurrentRecordStream.Write( (ushort)maxResolved );
			}
		}

		public override BIFF8RecordType Type
		{
			get
			{
				return BIFF8RecordType.HORIZONTALPAGEBREAKS;
			}
		}
	}

	#endregion //HORIZONTALPAGEBREAKSRecord
}
