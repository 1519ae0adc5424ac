using System;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Documents.Excel;
using Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords;



namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	/// <summary>
	/// Encapsulates the BIFF8 record 'VCENTER'.
	/// </summary>
	[ SuppressMessage( "Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "By design." ) ]
	internal class VCENTERRecord : Biff8RecordBase
	{
		#region Methods

		#region Overridden

		#region Load

		/// <summary>
		/// Applies only inside a context that has pushed print options, such as a custom view.
		/// Otherwise the record is skipped unread.
		/// </summary>
		public override void Load(WorkbookLoadManagerExcel2003 loadManager)
		{
			// when reading gets the current printoptions
			PrintOptions printOptions = loadManager.ContextStack.Get<PrintOptions>();
			if ( printOptions == null )
				return;

			// sets the vertical centering
			printOptions.CenterVertically = Convert.ToBoolean( loadManager.CurrentRecordStream.ReadUInt16() );
		}

		#endregion // Load

		#region Save

		/// <summary>
		/// When no print options are on the stack, the record body is left empty.
		/// </summary>
		public override void Save(WorkbookSaveManagerExcel2003 saveManager)
		{
			// saves only if we have a current pring option in the context stack
			PrintOptions printOptions = saveManager.ContextStack.Get<PrintOptions>();
			if ( printOptions == null )
				return;

			// saves the vertical centering of the printing
			saveManager.CurrentRecordStream.Write( Convert.ToUInt16( printOptions.CenterVertically ) );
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
				return BIFF8RecordType.VCENTER;
			}
		}

		#endregion // Overridden

		#endregion // Properties
	}
}
