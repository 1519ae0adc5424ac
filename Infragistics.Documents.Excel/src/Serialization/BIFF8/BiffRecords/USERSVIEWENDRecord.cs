/*
 * Closes a per-worksheet custom view block. Load pops the context-stack entries pushed by
 * USERSVIEWBEGINRecord, and Save writes a single 16-bit value of 1.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Documents.Excel;
using Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords;



namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	/// <summary>
	/// Encapsulates the BIFF8 record 'USERSVIEWEND'.
	/// </summary>
	/// <seealso cref="USERBVIEWRecord"/>
	/// <seealso cref="USERSVIEWBEGINRecord"/>
	internal class USERSVIEWENDRecord : Biff8RecordBase
	{
		#region Methods

		#region Overridden

		#region Load

		/// <summary>
		/// Returns early, neither reading nor popping, when no CustomView is on the stack.
		/// </summary>
		public override void Load(WorkbookLoadManagerExcel2003 loadManager)
		{
			// get the current custom view
			CustomView customView = loadManager.ContextStack.Get<CustomView>();
			if ( customView == null )
				return;

			// Read to consume the record and then discarded. Save writes 1 here.
			bool unused = Convert.ToBoolean( loadManager.CurrentRecordStream.ReadUInt16() );

			// custom view
			loadManager.ContextStack.Pop();
			
			// display options
			loadManager.ContextStack.Pop();

			// The same SavePrintOptions test as the push in USERSVIEWBEGINRecord, so the pop count
			// matches the push count.
			if ( customView.SavePrintOptions )
				loadManager.ContextStack.Pop();
		}

		#endregion // Load

		#region Save

		public override void Save(WorkbookSaveManagerExcel2003 saveManager)
		{
			saveManager.CurrentRecordStream.Write( Convert.ToUInt16( true ) );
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
				return BIFF8RecordType.USERSVIEWEND;
			}
		}

		#endregion // Overridden

		#endregion // Properties
	}
}
