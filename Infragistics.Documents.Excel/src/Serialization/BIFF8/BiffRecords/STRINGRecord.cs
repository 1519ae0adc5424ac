/*
 * Carries a formula's string result. Load reads a string with a 16-bit length and pushes only its
 * plain text, with formatting dropped, onto the context stack. Save writes the current context
 * item, but only if it is a string.
 */
using System;
using Infragistics.Documents.Excel;
using Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	/// <summary>
	/// Stores a string value that is stored from the result of a formula.
	/// </summary>
	internal class STRINGRecord : Biff8RecordBase
	{
		#region Methods

		#region Load Override

		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
			string s = loadManager.CurrentRecordStream.ReadFormattedString( LengthType.SixteenBit ).UnformattedString;
			loadManager.ContextStack.Push( s );
		}

		#endregion // Load Override

		#region Save Override

		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
			// For a non-string item, "as" yields null, so nothing is written.
			string s = saveManager.ContextStack.Current as string;

			if ( s == null )
				return;

			saveManager.CurrentRecordStream.Write( s, LengthType.SixteenBit );
		}
		#endregion // Save Override

		#region Type

		public override BIFF8RecordType Type
		{
			get { return BIFF8RecordType.STRING; }
		}
		#endregion // Type

		#endregion // Methods
	}
}
