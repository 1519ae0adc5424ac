/*
 * Declares the PLS record type; Load reads nothing and Save writes no payload bytes.
 */
using System;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	internal class PLSRecord : Biff8RecordBase
	{
		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
			// ignore since we using SETUP instead
		}

		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
		}

		public override BIFF8RecordType Type
		{
			get { return BIFF8RecordType.PLS; }
		}
	}
}
