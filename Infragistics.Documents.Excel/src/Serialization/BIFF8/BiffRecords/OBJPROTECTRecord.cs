/*
 * Reads and writes a worksheet's object-protection flag as a single 16-bit value. Load takes the
 * worksheet from the load context stack, creates its protection round-trip data if it has none
 * yet, and stores the flag. Save writes that flag back as 0 or 1.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	#region OBJPROTECTRecord

	/// <summary>
	/// Biff8 Record: OBJPROTECT (63h)
	/// </summary>
	[Biff8RecordClass()]
	internal class OBJPROTECTRecord : Biff8RecordBase
	{
		#region Public Methods

		/// <summary>
		/// Handles the records loading.
		/// </summary>
		[SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "High coplexity is acceptable." )]
		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
			Worksheet worksheet = loadManager.ContextStack.Get<Worksheet>();

			if ( null == worksheet )
				return;

			// The protection data is created only when missing, so an existing instance and any
			// values other records already put on it are kept.
			if ( null == worksheet.Excel2003SheetProtectionData )
				worksheet.Excel2003SheetProtectionData = new Excel2003SheetProtectionRoundTripData();

			// OBJECTS bit value
			unchecked
			{
				// Only the exact value 1 reads as true; 0, 2 or any other value reads as false.
				worksheet.Excel2003SheetProtectionData.OBJPROTECTValue = loadManager.CurrentRecordStream.ReadUInt16() == (ushort)1;
			}
		}

		/// <summary>
		/// Handles the records saving
		/// </summary>
		[SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "High coplexity is acceptable." )]
		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
			Worksheet worksheet = saveManager.ContextStack.Get<Worksheet>();

			// Without a worksheet in the save context nothing is written.
			if ( worksheet == null )
				return;

			// OBJECTS bit
			saveManager.CurrentRecordStream.Write( Convert.ToUInt16( worksheet.Excel2003SheetProtectionData.OBJPROTECTValue ) );
		}

		#endregion //Public Methods

		#region Properties

		#region Type

		/// <summary>
		/// Gets the <see cref="BIFF8RecordType"/> of the record.
		/// </summary>
		public override BIFF8RecordType Type
		{
			get
			{
				return BIFF8RecordType.OBJPROTECT;
			}
		}

		#endregion //Type

		#endregion //Properties
	}

	#endregion //OBJPROTECTRecord
}
