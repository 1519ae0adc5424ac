/*
 * Loads and saves a worksheet's default column width as one 16-bit value. It uses the worksheet
 * found on the context stack and does nothing when none is there.
 */
using System;
using Infragistics.Documents.Excel;
using Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	/// <summary>
	/// Defines the default column width for all columns in the sheet.
	/// </summary>
	internal class STANDARDWIDTHRecord : Biff8RecordBase
	{
		#region Methods

		#region Load Override

		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
			Worksheet worksheet = loadManager.ContextStack.Get<Worksheet>( );
			if ( worksheet == null )
				return;

			worksheet.DefaultColumnWidth = loadManager.CurrentRecordStream.ReadUInt16( );
			// Only loading sets this flag; this record's Save never reads it.
			worksheet.ShouldSaveDefaultColumnWidths256th = true;
		}

		#endregion // Load Override

		#region Save Override

		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
			Worksheet worksheet = saveManager.ContextStack.Get<Worksheet>( );
			if ( worksheet == null )
				return;

			// This is the same 16-bit field that Load reads, so a loaded width is written back
			// unchanged.
			saveManager.CurrentRecordStream.Write( (ushort)worksheet.DefaultColumnWidth );
		}
		#endregion // Save Override

		#region Type

		public override BIFF8RecordType Type
		{
			get { return BIFF8RecordType.STANDARDWIDTH; }
		}
		#endregion // Type

		#endregion // Methods
	}
}
