using System;
using Infragistics.Documents.Excel;
using Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	/// <summary>
	/// These together with several other records define the print setup for a sheet.
	/// </summary>
	internal class TOPMARGINRecord : Biff8RecordBase
	{
		#region Methods

		#region Load Override

		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
			PrintOptions printOptions = loadManager.ContextStack.Get<PrintOptions>( );

			if ( printOptions == null )
				return;

			printOptions.TopMargin = loadManager.CurrentRecordStream.ReadDouble( );
		}

		#endregion // Load Override

		#region Save Override

		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
			PrintOptions printOptions = saveManager.ContextStack.Get<PrintOptions>( );

			if ( printOptions == null )
				// This will just happen for charts that appear on their own
				return;

			saveManager.CurrentRecordStream.Write( printOptions.TopMargin );
		}
		#endregion // Save Override

		#region Type

		public override BIFF8RecordType Type
		{
			get { return BIFF8RecordType.TOPMARGIN; }
		}
		#endregion // Type

		#endregion // Methods
	}
}
