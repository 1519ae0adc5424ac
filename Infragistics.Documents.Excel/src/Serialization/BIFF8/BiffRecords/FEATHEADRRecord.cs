/*
 * Carries a worksheet's shared protection feature header through load and save as raw bytes. Load
 * skips the future-record header and reads the feature type. For the protection type it keeps
 * every remaining byte on the worksheet's protection data; other types are ignored. Save expects
 * the protection data itself as the current context item and writes the header, the type and the
 * bytes back.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	#region FEATHEADRRecord

	[Biff8RecordClass()]
	internal class FEATHEADRRecord : Biff8RecordBase
	{
		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
			loadManager.CurrentRecordStream.ReadFrtHeader();
			SharedFeatureType isf = (SharedFeatureType)loadManager.CurrentRecordStream.ReadUInt16();
			if ( isf == SharedFeatureType.Protection )
			{
				Worksheet ws = loadManager.ContextStack.Get<Worksheet>();

				if ( ws.Excel2003SheetProtectionData == null )
					ws.Excel2003SheetProtectionData = new Excel2003SheetProtectionRoundTripData();

				// Length minus position is the count of bytes after the type field, so the whole
				// rest of the record is kept.
				ws.Excel2003SheetProtectionData.FEATHEADRData = loadManager.CurrentRecordStream.ReadBytes((int)(loadManager.CurrentRecordStream.Length - loadManager.CurrentRecordStream.Position));
			}
		}

		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
			// This uses the current context item itself rather than a stack lookup; any other item
			// makes Save write nothing.
			Excel2003SheetProtectionRoundTripData ws = saveManager.ContextStack.Current as Excel2003SheetProtectionRoundTripData;
			if ( ws == null )
				return;

			saveManager.CurrentRecordStream.WriteFrtHeader();
			saveManager.CurrentRecordStream.Write( (ushort)SharedFeatureType.Protection );
			saveManager.CurrentRecordStream.Write(ws.FEATHEADRData);
		}

		public override BIFF8RecordType Type
		{
			get
			{
				return BIFF8RecordType.FEATHEADR;
			}
		}
	}

	#endregion //FEATHEADRRecord
}
