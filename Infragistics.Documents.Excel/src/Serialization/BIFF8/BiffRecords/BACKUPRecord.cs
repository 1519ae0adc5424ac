/*
 * Handles a record with a single 16-bit value. Load reads it and discards it, and Save always
 * writes 0, so a nonzero loaded value does not survive a save.
 */
#region Using Directives

using System;

#endregion // Using Directives

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	internal class BACKUPRecord : Biff8RecordBase
	{
		#region Methods

		#region Load

		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
			loadManager.CurrentRecordStream.ReadUInt16( );
		}

		#endregion // Load

		#region Save

		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
			saveManager.CurrentRecordStream.Write( (ushort)0 );
		}

		#endregion // Save

		#endregion // Methods

		#region Properties

		#region Type

		public override BIFF8RecordType Type
		{
			get { return BIFF8RecordType.BACKUP; }
		}

		#endregion // Type

		#endregion // Properties
	}
}
