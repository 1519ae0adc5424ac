using System;
using System.Collections.Generic;
using System.Drawing;
using Infragistics.Documents.Excel;
using Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords;
namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	/// <summary>
	/// Defines Text in a cell.
	/// </summary>
	internal class TXORecord : Biff8RecordBase
	{
		#region Methods

		#region Load Override
		/// <summary>
		/// Reads text for a comment or a shape. Fields are read in a fixed order: options,
		/// rotation, 6 skipped bytes, the text length, the run data length, then 4 skipped bytes.
		/// </summary>
		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
			ushort    options = loadManager.CurrentRecordStream.ReadUInt16();
			// Bits 1 to 3 hold the horizontal alignment code and bits 4 to 6 the vertical code.
			// Save writes them back into the same bit ranges.
			int       horizontalAlignment = Utilities.GetBits(options, 1, 3);
			int       verticalAlignment = Utilities.GetBits(options, 4, 6);
			ushort    rotation = loadManager.CurrentRecordStream.ReadUInt16(); 

			loadManager.CurrentRecordStream.Seek( 6, System.IO.SeekOrigin.Current );

			ushort    textLength = loadManager.CurrentRecordStream.ReadUInt16( ); 
			ushort    cbRuns = loadManager.CurrentRecordStream.ReadUInt16( );

			loadManager.CurrentRecordStream.Seek( 4, System.IO.SeekOrigin.Current );

			WorksheetShape drawingObject = loadManager.ContextStack.Get<WorksheetShape>();

			WorksheetCellComment  comment = drawingObject as WorksheetCellComment;
			WorksheetShapeWithText   text = drawingObject as WorksheetShapeWithText;

			if ( comment != null )
			{
				FormattedStringElement comText;
			if ( textLength == 0 )
				comText = new FormattedStringElement(StringElement.EmptyStringUTF8);
			else
			{
			StringElement unformattedText = loadManager.CurrentRecordStream.ReadFormattedString( textLength );
			comText = new FormattedStringElement( unformattedText.UnformattedString );

			// Each formatting run takes 8 bytes, so the byte length divided by 8 gives the number
			// of runs. Save writes one extra terminating run, and its start index equals the text
			// length.
			int runCount = cbRuns / 8;
			for ( int cch = 0; cch < runCount; cch++ )
			{
				ushort index        = loadManager.CurrentRecordStream.ReadUInt16();
				ushort fontIndex    = loadManager.CurrentRecordStream.ReadUInt16();
				loadManager.CurrentRecordStream.Seek( 4, System.IO.SeekOrigin.Current );

				// The terminating run, or any run at or past the end of the text, is read so the
				// stream advances, but it adds no formatting.
				if ( index < textLength )
				{
					FormattedStringRun formattedText = new FormattedStringRun( comText, index );

					formattedText.GetFont(loadManager.Workbook).SetFontFormatting( ResolveFont( loadManager, (int)fontIndex, true ) );

					comText.FormattingRuns.Add( formattedText );
				}
			}
			}
			comment.Text = new FormattedString(loadManager.Workbook, comText, false, false);
			}
			else if ( text != null )
			{
				FormattedText fmtTxt;
				if (textLength == 0)
					fmtTxt = new FormattedText(string.Empty);
				else
				{
				StringElement unformattedText = loadManager.CurrentRecordStream.ReadFormattedString( textLength );

				fmtTxt = new FormattedText( unformattedText.UnformattedString );

				// Apply formatting to the paragraphs
					using ( IEnumerator<FormattedTextParagraph>
					paraEnumerator = fmtTxt.Paragraphs.GetEnumerator() )
				{
					// Text with no paragraphs returns here. This skips alignment and also skips
					// setting the option flags and rotation on the shape.
					if ( !paraEnumerator.MoveNext() )
						return;

				FormattedTextParagraph curParagraph = paraEnumerator.Current;
						FormattedTextParagraph nextParagraph = paraEnumerator.MoveNext() ? paraEnumerator.Current : null;

						int count = cbRuns / 8;

						FormattedTextRun lastAddedRun = null;

				for (int j = 0; j < count; j++)
				{
					ushort index = loadManager.CurrentRecordStream.ReadUInt16();
					ushort fontIndex = loadManager.CurrentRecordStream.ReadUInt16();
						
					 loadManager.CurrentRecordStream.Seek(4, System.IO.SeekOrigin.Current);


							// Run indexes are absolute over the whole text. When a run reaches the
							// next paragraph's start, that paragraph becomes current before the
							// run is added.
							while (nextParagraph != null && nextParagraph.StartIndex <= index)
							{
					// If the first run does not start at the beginning of the paragraph, we need to add
					// one with unknown formatting to fill in the gap. This is the way Excel adds a run
					// apparently when you don't want the first extended or simple run format to apply to
					// the entire paragraph.
								if (index != nextParagraph.StartIndex && lastAddedRun != null)
					{
								// Create the new run
								FormattedTextRun unknownFormattedRun =
									new FormattedTextRun(nextParagraph, 0);

								// Initialize it to use the same font as the last added run. We don't
								// have an explicitly assigned font, so we should take the font of the
								// last run to prevent changing the paragraph formatting to that font
								unknownFormattedRun.InitializeFrom(lastAddedRun, loadManager.Workbook);

								nextParagraph.AddFormattingRun(unknownFormattedRun);
					}

								curParagraph = nextParagraph;
								nextParagraph = paraEnumerator.MoveNext() ? paraEnumerator.Current : null;
					}

					if ( index < textLength )
					{
								// The run's start is converted to an offset within its paragraph.
								// Example: index 12 in a paragraph starting at 10 gives offset 2.
								FormattedTextRun formattedText = new FormattedTextRun(
									curParagraph,
									index - curParagraph.StartIndex);

								formattedText.GetFont(loadManager.Workbook).SetFontFormatting( 
					ResolveFont( loadManager, (int)fontIndex, false ) );

							curParagraph.AddFormattingRun(formattedText);
								lastAddedRun = formattedText;
					}
				}
					}// End foreach paragraph
				} // End If(textLength 

				HorizontalTextAlignment cellHorizontalAlignment;

				// Unknown codes fall back to Center. The vertical codes 4 and 7 also map to
				// Center, because this vertical alignment has no justified or distributed value.
				switch ( horizontalAlignment )
				{	
					case 0x01: cellHorizontalAlignment = HorizontalTextAlignment.Left;    break;
					case 0x02: cellHorizontalAlignment = HorizontalTextAlignment.Center;  break;
					case 0x03: cellHorizontalAlignment = HorizontalTextAlignment.Right;   break;
					case 0x04: cellHorizontalAlignment = HorizontalTextAlignment.Justified;break;
					case 0x07: cellHorizontalAlignment = HorizontalTextAlignment.Distributed;  break;
					default:                     cellHorizontalAlignment = HorizontalTextAlignment.Center;  break;
				}

				VerticalTextAlignment cellVtAlignment;
				switch (verticalAlignment)
				{
					case 0x1: cellVtAlignment = VerticalTextAlignment.Top;     break;
					case 0x2: cellVtAlignment = VerticalTextAlignment.Center;  break;
					case 0x3: cellVtAlignment = VerticalTextAlignment.Bottom;  break;
					case 0x4: cellVtAlignment = VerticalTextAlignment.Center;  break;// Justified
					case 0x7: cellVtAlignment = VerticalTextAlignment.Center;  break; // Distributed
					default:  cellVtAlignment = VerticalTextAlignment.Center;  break;
				}
				fmtTxt.VerticalAlignment = cellVtAlignment;

										
				int paraCount = fmtTxt.Paragraphs.Count;

				// One horizontal alignment from the record is applied to every paragraph. Save
				// reads it back from the first paragraph only.
				for (int i=0; i<paraCount; i++)
                    fmtTxt.Paragraphs[i].Alignment = cellHorizontalAlignment;

                text.Text = fmtTxt;
			} 

			drawingObject.TxoOptionFlags = options;
			drawingObject.TxoRotation = rotation;
		}

		/// <summary>
		/// Returns the font for a run. A font whose color is a palette system color in the range 64
		/// to 81 gets a cloned copy with the matching window-text or info-text color. The default
		/// entry is left unchanged: 81 for comments and 64 for other text.
		/// </summary>
		private static WorkbookFontData ResolveFont(
			WorkbookLoadManagerExcel2003 loadManager,
			int fontIndex, bool isComment)
		{
			WorkbookFontData font = loadManager.Fonts[ fontIndex ];

			if ( font.ColorInfo != null )
			{
				Color? fontColorNullable = font.ColorInfo.Color;

				if ( fontColorNullable != null )
				{
					Color fontColor = fontColorNullable.Value;

					if ( Utilities.ColorIsSystem( fontColor ) )
					{
						int index = loadManager.Workbook.Palette.FindIndex(
							fontColor,
							ColorableItem.CellFont );

						// If the font color associated with the default cell
						// format then we will leave it alone
						if ( isComment )
						{
							if ( index == 81 )
								return font;
						}
						else if ( index == 64 )
							return font;


						if ( ( index >= 64 ) && ( index <= 81 ) )
						{
							// If the font color corresponds to a system color then
							// we need to assign the font color based on the compatible
							// palette. Assigned to true because we know that the system
							// colors are there and always at the same index
							font = font.CloneInternal( loadManager.Workbook );
							font.ColorInfo = new WorkbookColorInfo( (Color)( isComment ? Utilities.SystemColorsInternal.InfoTextColor : Utilities.SystemColorsInternal.WindowTextColor ) );

							return font;
						}
					}
				}
			}

			return font;
		}
		#endregion // Load Override

		#region Save Override

		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
			WorksheetShape    drawingObject = saveManager.ContextStack.Get<WorksheetShape>();

			if (drawingObject == null)
				return;

			WorksheetCellComment  comment       = drawingObject as WorksheetCellComment;
			WorksheetShapeWithText   text          = drawingObject as WorksheetShapeWithText;
			ushort    options       = drawingObject.TxoOptionFlags;

			if (text != null && text.Text != null )
			{
				// The mask 0xFF81 clears bits 1 to 6, which hold both alignment codes. All other
				// option bits loaded from the file are kept.
				options &= 0xFF81; // clear the horizontal and vertical alignment bits

				int vertAlign;

				switch( text.Text.VerticalAlignment )
				{
					case VerticalTextAlignment.Top:		vertAlign = 0x01; break;
					case VerticalTextAlignment.Center:	vertAlign = 0x02; break;
					case VerticalTextAlignment.Bottom:	vertAlign = 0x03; break;
					default:		                    vertAlign = 0x02; break; // Default to center aligning
				}
				Utilities.AddBits(ref options, vertAlign, 4, 6);

				int horzAlign = 0x02;

				// Only the first paragraph is used for aligning; without paragraphs the text is centered
				if ( text.Text.Paragraphs.Count != 0 )
				{
				switch(  text.Text.Paragraphs[0].Alignment )
				{
					case HorizontalTextAlignment.Left:		horzAlign = 0x01; break;
					case HorizontalTextAlignment.Center:	horzAlign = 0x02; break;
					case HorizontalTextAlignment.Right:		horzAlign = 0x03; break;
					case HorizontalTextAlignment.Justified:
					case HorizontalTextAlignment.JustifiedLow:
															horzAlign = 0x04; break;
					case HorizontalTextAlignment.Distributed:
					case HorizontalTextAlignment.ThaiDistributed:
									horzAlign = 0x07; break;

					default:		                                    horzAlign = 0x02; break; // Default to center aligning
				}
				}
				Utilities.AddBits(ref options, horzAlign, 1, 3);
			}


			saveManager.CurrentRecordStream.Write( options );

			saveManager.CurrentRecordStream.Write( drawingObject.TxoRotation );

			// This writes 6 zero bytes in place of the 6 bytes that Load skips.
			saveManager.CurrentRecordStream.Write( new byte[ 6 ] );
			// is BIFF8
			
			if ( comment != null )
			{
				FormattedStringElement fmtText = comment.Text.Element as FormattedStringElement;
				if (fmtText == null)
					fmtText = comment.Text.ConvertToFormattedStringElement( );
				List<FormattingRunBase> formattedRuns = new List<FormattingRunBase>( fmtText.FormattingRuns);
				// A single run starting at 0 is supplied when the text has none, so at least one
				// run is always written.
				if (formattedRuns.Count == 0)
					formattedRuns.Add(new FormattedStringRun(fmtText, 0));

				SaveText(saveManager, fmtText.UnformattedString, formattedRuns);

			}
			else if ( text != null )
			{
				if ( text.Text == null )
					// Write zero length text string
					SaveText(saveManager, string.Empty, new List<FormattingRunBase>());
				else
				{
					List<FormattingRunBase> textFormattedRuns = new List<FormattingRunBase>();

					for (int i = 0; i < text.Text.Paragraphs.Count; i++)
					{
						FormattedTextParagraph paragraph = text.Text.Paragraphs[i];
						textFormattedRuns.AddRange(paragraph.GetFormattingRuns( saveManager.Workbook ));
					}

					if (textFormattedRuns.Count == 0)
					{
						FormattedTextParagraph para;
						if (text.Text.Paragraphs.Count == 0) 
							para = text.Text.Paragraphs.Add(string.Empty);
						else
							para = text.Text.Paragraphs[0];
						textFormattedRuns.Add(new FormattedTextRun(para, 0));
					}

					SaveText(saveManager, text.Text.ToString(), textFormattedRuns);
				}
			}
		}

		/// <summary>
		/// Writes the text length, then the run data length, then 4 reserved bytes. For non-empty
		/// text it then writes the text and the runs, each starting a fresh block. Empty text stops
		/// after the header, with a run data length of 0.
		/// </summary>
		private static void SaveText(WorkbookSaveManagerExcel2003 saveManager, string unformattedString, List<FormattingRunBase> formattingRuns)
		{
			saveManager.CurrentRecordStream.Write((ushort)unformattedString.Length);

			int cch = formattingRuns.Count;
			if (unformattedString.Length == 0)
				saveManager.CurrentRecordStream.Write((ushort)0);
			else
				// Write the data length (It is (cch+1)*8, but since we must fill it
				// out to a 4 byte boundary, this is equal)
				saveManager.CurrentRecordStream.Write( (ushort)(8 * ( cch + 1 ) ) );
			
			// This field is saved in the official spec as an obsolete record
			saveManager.CurrentRecordStream.Write( new byte[ 4 ] );

			if ( unformattedString.Length == 0 )
				return;

			// Fflushes the current block to cap it off so we know we
			// can write a string in the event the current stream
			// block doesn't contain enough length to contain
			// the full string
			saveManager.CurrentRecordStream.CapCurrentBlock( );
			// Write the text itself
			saveManager.CurrentRecordStream.Write( unformattedString );
			saveManager.CurrentRecordStream.CapCurrentBlock();

			// There are always (cch+1) multiple formatting runs
			// Loop over the formatted text runs, storing how much text they apply to and
			// their fonts
			foreach ( FormattingRunBase rn in formattingRuns )
			{
				WorkbookFontProxy proxy = rn.GetFontInternal( saveManager.Workbook );
				// A font without a save index is written as index 0.
				ushort proxyIndex = proxy.SaveIndex.GetValueOrDefault();

				saveManager.CurrentRecordStream.Write( (ushort)( rn.FirstFormattedCharAbsolute ) );
				saveManager.CurrentRecordStream.Write( proxyIndex );
				saveManager.CurrentRecordStream.Write( new byte[ 4 ] ); // reserved
			}

			// Write the final empty run to end the data
			saveManager.CurrentRecordStream.Write( (ushort)( unformattedString.Length ) );
			saveManager.CurrentRecordStream.Write( (ushort)0 );
			saveManager.CurrentRecordStream.Write( new byte[ 4 ] ); // reserved
		}
		#endregion // Save Override

		#region Type

		public override BIFF8RecordType Type
		{
			get { return BIFF8RecordType.TXO; }
		}
		#endregion // Type

		#endregion // Methods
	}
}
