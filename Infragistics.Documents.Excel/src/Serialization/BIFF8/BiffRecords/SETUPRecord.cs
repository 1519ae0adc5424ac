/*
 * Loads and saves page setup for the PrintOptions on the context stack. The fields come in a fixed
 * order: paper size, scaling, start page, fit-to-page counts, a 16-bit option bit field, two
 * resolutions, header and footer margins, and copies. Load unpacks the bit field into several
 * properties and, when bit 2 is set, replaces the paper, scaling, orientation, resolution and copy
 * values with fixed defaults. Save packs the bits back using OrientationResolved and never sets
 * bits 2 or 6.
 */
using System;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	class SETUPRecord : Biff8RecordBase
	{
		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
			PrintOptions options = loadManager.ContextStack.Get<PrintOptions>();
			if ( options == null )
			{
				return;
			}

			PaperSize paperSize = ( PaperSize )loadManager.CurrentRecordStream.ReadUInt16();
			ushort scalingFactor = loadManager.CurrentRecordStream.ReadUInt16();
			// The start page is read as signed, so it can be negative.
			options.StartPageNumber = loadManager.CurrentRecordStream.ReadInt16();
			options.MaxPagesHorizontally = loadManager.CurrentRecordStream.ReadUInt16();
			options.MaxPagesVertically = loadManager.CurrentRecordStream.ReadUInt16();
			ushort options2 = loadManager.CurrentRecordStream.ReadUInt16();
			ushort resolution = loadManager.CurrentRecordStream.ReadUInt16();
			ushort verticalResolution = loadManager.CurrentRecordStream.ReadUInt16();
			options.HeaderMargin = loadManager.CurrentRecordStream.ReadDouble();
			options.FooterMargin = loadManager.CurrentRecordStream.ReadDouble();
			ushort numberOfCopies = loadManager.CurrentRecordStream.ReadUInt16();

			// The bit layout is: bit 0 page order, 1 orientation, 2 settings-not-set, 3 black and
			// white, 4 draft, 5 notes, 6 no orientation, 7 page numbering, 9 notes at end, 10 and
			// 11 print errors. For example, 0xA2 sets orientation 1, notes and page numbering 1,
			// which leads to PrintAsDisplayed below.
			options.PageOrder = ( PageOrder )( options2 & 0x1 );
			Orientation orientation = ( Orientation )( ( options2 & 0x2 ) >> 1 );
			bool errorsAndOrientationNotSet = ( options2 & 0x4 ) == 0x4;
			options.PrintInBlackAndWhite = ( options2 & 0x8 ) == 0x8;
			options.DraftQuality = ( options2 & 0x10 ) == 0x10;
			bool printNotes = ( options2 & 0x20 ) == 0x20;
			bool noOrientation = ( options2 & 0x40 ) == 0x40;
			options.PageNumbering = ( PageNumbering )( ( options2 & 0x80 ) >> 7 );
			bool printNotesAtEnd = ( options2 & 0x200 ) == 0x200;
			options.PrintErrors = ( PrintErrors )( ( options2 & 0xC00 ) >> 10 );

			// if errorsAndOrietationNotSet is set then PLS values are not used so we must defaul to some values
			if ( errorsAndOrientationNotSet )
			{
				paperSize = PaperSize.Letter;
				scalingFactor = 100;
				orientation = Orientation.Portrait;
				resolution = 600;
				verticalResolution = 600;
				numberOfCopies = 1;
			}
			else if ( noOrientation )
			{
				orientation = Orientation.Portrait;
			}

			// Excel defaults to letter in this situation.
			if ( !Enum.IsDefined( typeof( PaperSize ), paperSize ) )
				paperSize = PaperSize.Letter;

			options.PaperSize = paperSize;
			options.SetScalingFactor(scalingFactor, false);
			options.Resolution = resolution;
			options.VerticalResolution = verticalResolution;
			options.NumberOfCopies = numberOfCopies;
			options.Orientation = orientation;

			// determine the value for print notes
			if ( printNotes )
			{
				if ( printNotesAtEnd )
					options.PrintNotes = PrintNotes.PrintAtEndOfSheet;
				else
					options.PrintNotes = PrintNotes.PrintAsDisplayed;
			}
			else
				options.PrintNotes = PrintNotes.DontPrint;
		}

		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
			PrintOptions options = saveManager.ContextStack.Get<PrintOptions>();
			if ( options == null )
			{
				return;
			}

			saveManager.CurrentRecordStream.Write( ( ushort )options.PaperSize );
			saveManager.CurrentRecordStream.Write( ( ushort )options.ScalingFactor );
			// The cast keeps the low 16 bits, so a negative start page reads back correctly
			// through ReadInt16.
			saveManager.CurrentRecordStream.Write( ( ushort )options.StartPageNumber );
			saveManager.CurrentRecordStream.Write( ( ushort )options.MaxPagesHorizontally );
			saveManager.CurrentRecordStream.Write( ( ushort )options.MaxPagesVertically );

			// write out the options byte
			ushort options2 = 0;
			options2 |= ( ushort )options.PageOrder;
			// OrientationResolved goes into bit 1; bits 2 and 6 stay clear, so a saved file is
			// never read back as having default settings.
			options2 |= ( ushort )( ( ushort )options.OrientationResolved << 1 );
			if ( options.PrintInBlackAndWhite ) options2 |= 0x8;
			if ( options.DraftQuality ) options2 |= 0x10;
			if ( options.PrintNotes != PrintNotes.DontPrint ) options2 |= 0x20;
			options2 |= ( ushort )( ( ushort )options.PageNumbering << 7 );
			// Bit 9 is set only for PrintAtEndOfSheet, and bit 5 is already set for any printing
			// choice, matching Load's decoding.
			if ( options.PrintNotes == PrintNotes.PrintAtEndOfSheet ) options2 |= 0x200;
			// PrintErrors goes into bits 10 and 11, and PageNumbering into bit 7 above.
			options2 |= ( ushort )( ( ushort )options.PrintErrors << 10 );
			saveManager.CurrentRecordStream.Write( options2 );

			saveManager.CurrentRecordStream.Write( ( ushort )options.Resolution );
			saveManager.CurrentRecordStream.Write( ( ushort )options.VerticalResolution );
			saveManager.CurrentRecordStream.Write( options.HeaderMargin );
			saveManager.CurrentRecordStream.Write( options.FooterMargin );
			saveManager.CurrentRecordStream.Write( ( ushort )options.NumberOfCopies );
		}

		public override BIFF8RecordType Type
		{
			get { return BIFF8RecordType.SETUP; }
		}
	}
}
