/*
 * Record type with no body: Load consumes nothing and Save writes nothing.
 */
#region Using Directives

using System;

#endregion // Using Directives

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	internal class OBPROJRecord : Biff8RecordBase
	{
		#region Methods

		#region Load

		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
		}

		#endregion // Load

		#region Save

		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
		}

		#endregion // Save

		#endregion // Methods

		#region Properties

		#region Type

		public override BIFF8RecordType Type
		{
			get { return BIFF8RecordType.OBPROJ; }
		}

		#endregion // Type

		#endregion // Properties
	}
}
