/*
 * Handles a record whose string payload is read and discarded on load and never written on save.
 */
#region Using Directives

using System;

#endregion // Using Directives

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	internal class WRITEACCESSRecord : Biff8RecordBase
	{
		#region Methods

		#region Load

		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
			// AS 2/15/08 BR29904
			// The length stored in the variable length field may not match the data actually
			// present in the record. This can cause an EndOfStreamException to be thrown.
			//
			try
			{
				// The string that is read is not kept; the call only moves the stream past it.
				loadManager.CurrentRecordStream.ReadFormattedString( LengthType.SixteenBit );
			}
			catch (System.IO.EndOfStreamException)
			{
			}
		}

		#endregion // Load

		#region Save

		/// <summary>
		/// Writes an empty body, so no data from the loaded record is carried over.
		/// </summary>
		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
		}

		#endregion // Save

		#endregion // Methods

		#region Properties

		#region Type

		public override BIFF8RecordType Type
		{
			get { return BIFF8RecordType.WRITEACCESS; }
		}

		#endregion // Type

		#endregion // Properties
	}
}
