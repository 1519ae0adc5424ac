/*
 * Handles a record holding one 16-bit value. Load reads it into a local and keeps nothing, and
 * Save always writes zero, so the setting from a loaded file is neither stored in the model nor
 * written back.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	/// <summary>
	/// Encapsulates the BIFF8 record 'WINDOWPROTECT'.
	/// </summary>
	[ SuppressMessage( "Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "By design." ) ]
	internal class WINDOWPROTECTRecord : Biff8RecordBase
	{
		#region Methods

		#region Overridden

		#region Load

		public override void Load(WorkbookLoadManagerExcel2003 loadManager)
		{
			// Read only to consume the record. The local is never used.
			ushort flags = loadManager.CurrentRecordStream.ReadUInt16();
		}

		#endregion // Load

		#region Save

		public override void Save(WorkbookSaveManagerExcel2003 saveManager)
		{
			// Always zero, regardless of what was loaded.
			saveManager.CurrentRecordStream.Write( ( ushort )0 );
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
				return BIFF8RecordType.WINDOWPROTECT;
			}
		}

		#endregion // Overridden

		#endregion // Properties
	}
}
