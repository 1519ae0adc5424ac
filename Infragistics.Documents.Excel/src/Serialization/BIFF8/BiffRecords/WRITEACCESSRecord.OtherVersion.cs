/*
 * Consumes a string with a 16-bit length prefix on load and discards it. Save writes no data, so
 * the string is not kept in the model.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Documents.Excel;



namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	[ SuppressMessage( "Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "By design." ) ]
	internal class WRITEACCESSRecord : Biff8RecordBase
	{
		#region Methods

		#region Overridden

		#region Load

		/// <summary>
		/// Only EndOfStreamException is swallowed, covering a record too short to hold the string.
		/// Any other exception from the read still propagates.
		/// </summary>
		public override void Load(WorkbookLoadManagerExcel2003 loadManager)
		{
			// microsoft excel sometimes writes a write access string of length 0 so lets
			// try to read it, but catch any EndOfStreamExceptions
			try
			{
				loadManager.CurrentRecordStream.ReadFormattedString( LengthType.SixteenBit );
			}
			catch ( System.IO.EndOfStreamException )
			{

			}
		}

		#endregion // Load

		#region Save

		/// <summary>
		/// The body is empty, so this method adds no bytes to the record.
		/// </summary>
		public override void Save(WorkbookSaveManagerExcel2003 saveManager)
		{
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
				return BIFF8RecordType.WRITEACCESS;
			}
		}

		#endregion // Overridden

		#endregion // Properties
	}
}
