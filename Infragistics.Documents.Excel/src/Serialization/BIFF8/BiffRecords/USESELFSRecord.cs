/*
 * Handles a record with a single 16-bit flags word. Load reads and discards it, and Save always
 * writes zero, so no value from a loaded file reaches the workbook model.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Documents.Excel;
using Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords;



namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	/// <summary>
	/// Encapsulates the BIFF8 record 'USESELFS'.
	/// </summary>
	[ SuppressMessage( "Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "By design." ) ]
	internal class USESELFSRecord : Biff8RecordBase
	{
		#region Methods

		#region Overridden

		#region Load

		public override void Load(WorkbookLoadManagerExcel2003 loadManager)
		{
			// Read only to consume the record's two bytes.
			loadManager.CurrentRecordStream.ReadUInt16(); // flags
		}

		#endregion // Load

		#region Save

		public override void Save(WorkbookSaveManagerExcel2003 saveManager)
		{
			// Always zero, whatever was loaded.
			saveManager.CurrentRecordStream.Write( ( ushort )0x0000 );
		}

		#endregion // Save

		#endregion // Overridden

		#endregion Methods

		#region Properties

		#region Overridden

		public override BIFF8RecordType Type
		{
			get
			{
				return BIFF8RecordType.USESELFS;
			}
		}

		#endregion // Overridden

		#endregion // Properties
	}
}
