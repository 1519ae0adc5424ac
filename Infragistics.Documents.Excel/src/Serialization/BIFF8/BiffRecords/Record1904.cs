/*
 * Reads and writes the workbook's date system as a 16-bit value that is cast straight to and from
 * the DateSystem enumeration, so the enumeration's numbers must match the stored ones. The
 * workbook comes from the manager, not the context stack.
 */
using System;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	#region Record1904

	/// <summary>
	/// Biff8 Record: 1904 (22h)
	/// </summary>
	[Biff8RecordClass()]
	internal class Record1904 : Biff8RecordBase
	{
		#region Public Methods

		/// <summary>
		/// Handles the records loading.
		/// </summary>
		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
			// 1904_VALUE
			loadManager.Workbook.DateSystem = (DateSystem)loadManager.CurrentRecordStream.ReadUInt16();
		}

		/// <summary>
		/// Handles the records saving
		/// </summary>
		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
			// 1904_VALUE
			saveManager.CurrentRecordStream.Write( (ushort)saveManager.Workbook.DateSystem );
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
				return BIFF8RecordType.Record1904;
			}
		}

		#endregion //Type
		
		#endregion //Properties
	}

	#endregion //Record1904
}
