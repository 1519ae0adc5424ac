/*
 * Loads and saves the text record attached to a worksheet shape. The record holds option flags
 * with alignment bits, rotation, a character count and a run byte count, then the string and its
 * font runs. On load, a cell comment gets a FormattedString, and other text shapes get a
 * FormattedText split into paragraphs, with each absolute run start mapped to its paragraph. The
 * raw flags and rotation are kept on the shape so Save can write them back, replacing only the
 * alignment bits. SaveText writes the shared tail of counts, string and runs, ending with an extra
 * terminating run.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using Infragistics.Documents.Excel.Serialization;
using System.Diagnostics;

#endregion // Using Directives

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	internal class TXORecord : Biff8RecordBase
	{
		#region Methods

		#region Load

		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
			ushort optionFlags = loadManager.CurrentRecordStream.ReadUInt16();
			// Bits 1 to 3 hold the horizontal code and bits 4 to 6 the vertical code; Save writes
			// the same bit ranges.
			int horizontalAlignment				= Utilities.GetBits( optionFlags, 1, 3 );
			int verticalAlignment				= Utilities.GetBits( optionFlags, 4, 6 );

			ushort rotation = loadManager.CurrentRecordStream.ReadUInt16( );
			
			// reserved
			//
			loadManager.CurrentRecordStream.Seek( 6, System.IO.SeekOrigin.Current );

			// cchText is the character count and cbRun is the byte size of the run list, at 8
			// bytes per run.
			ushort cchText = loadManager.CurrentRecordStream.ReadUInt16( );
			ushort cbRun   = loadManager.CurrentRecordStream.ReadUInt16( );

			// reserved
			//
			loadManager.CurrentRecordStream.Seek( 4, System.IO.SeekOrigin.Current );

			// The shape is taken from the context stack, so the enclosing object's loading must
			// have pushed it first.
			WorksheetShape shape = loadManager.ContextStack.Get<WorksheetShape>( );
			WorksheetCellComment comment = shape as WorksheetCellComment;
			WorksheetShapeWithText shapeWithText = shape as WorksheetShapeWithText;

			if (comment != null)
			{
				#region Comments
				FormattedStringElement formattedStringElement;

				// Empty text has no string or runs to read.
				if (cchText == 0)
				{
					formattedStringElement = new FormattedStringElement(StringElement.EmptyStringUTF8);
				}
				else
				{
					StringElement unformattedString = loadManager.CurrentRecordStream.ReadFormattedString(cchText);

					formattedStringElement = new FormattedStringElement(unformattedString.UnformattedString);

					// Each run takes 8 bytes, so a cbRun of 24 gives three runs; the last is the
					// terminator, whose start equals cchText.
					int formatRunCount = cbRun / 8;

					for (int i = 0; i < formatRunCount; i++)
					{
						ushort firstFormattedCharIndex = loadManager.CurrentRecordStream.ReadUInt16();
						ushort fontIndex = loadManager.CurrentRecordStream.ReadUInt16();

						// Skips the 4 bytes that follow the font index in each run.
						loadManager.CurrentRecordStream.Seek(4, System.IO.SeekOrigin.Current);

						if (firstFormattedCharIndex < cchText) // ignore the extra run at the end
						{
							// For comments, run starts are absolute character indexes and are used
							// as they are.
							FormattedStringRun formatRun = new FormattedStringRun(formattedStringElement, firstFormattedCharIndex);
							// The font is resolved with the comment rules of ResolveFont before
							// being applied to the run.
							formatRun.GetFont(loadManager.Workbook).SetFontFormatting(ResolveFont(loadManager, fontIndex, true));
							formattedStringElement.FormattingRuns.Add(formatRun);
						}
					}
				}

				// Comments get no alignment handling; only the flags and rotation below are stored
				// for them.
				comment.Text = new FormattedString(loadManager.Workbook, formattedStringElement, false, false);
				#endregion // Comments
			}
			else if (shapeWithText != null)
			{
				#region Shapes
				FormattedText formattedText;

				if (cchText == 0)
				{
					formattedText = new FormattedText( string.Empty );
				}
				else
				{
					StringElement unformattedString = loadManager.CurrentRecordStream.ReadFormattedString( cchText );

					formattedText = new FormattedText( unformattedString.UnformattedString );
					using ( IEnumerator<FormattedTextParagraph> paragraphs = formattedText.Paragraphs.GetEnumerator( ) )
					{
						// With no paragraphs the method returns here, before the alignment, the
						// Text assignment and the storing of flags and rotation.
						if ( paragraphs.MoveNext( ) == false )
							return;

						FormattedTextParagraph currentParagraph = paragraphs.Current;
						// nextParagraph is kept one step ahead so each run can be tested against
						// the start of the following paragraph.
						FormattedTextParagraph nextParagraph = paragraphs.MoveNext( ) ? paragraphs.Current : null;

						int formatRunCount = cbRun / 8;
						
						FormattedTextRun previousTextRun = null;

						for ( int i = 0; i < formatRunCount; i++ )
						{
							ushort firstFormattedCharIndex = loadManager.CurrentRecordStream.ReadUInt16( );
							ushort fontIndex = loadManager.CurrentRecordStream.ReadUInt16( );

							loadManager.CurrentRecordStream.Seek( 4, System.IO.SeekOrigin.Current );

							// Each run can move the cursor forward one or more paragraphs. Example:
							// paragraph two starts at 10 and a run starts at 13, so a carry-over
							// run is added at offset 0 of paragraph two, then the run itself at
							// offset 3. A run starting exactly at 10 needs no carry-over.
							while ( nextParagraph != null && nextParagraph.StartIndex <= firstFormattedCharIndex )
							{
								if ( firstFormattedCharIndex != nextParagraph.StartIndex && previousTextRun != null )
								{
									// if the previous run belongs to the prior paragraph, we need
									// to add another run for the new paragraph to begin with the
									// formatting from the end of the previous paragraph
									FormattedTextRun newRun = new FormattedTextRun( nextParagraph, 0 );
									newRun.InitializeFrom( previousTextRun, loadManager.Workbook );
									nextParagraph.AddFormattingRun( newRun );
								}

								currentParagraph = nextParagraph;
								nextParagraph = paragraphs.MoveNext( ) ? paragraphs.Current : null;
							}

							if ( firstFormattedCharIndex < cchText )
							{
								// The run is stored relative to its paragraph: its absolute start
								// minus the paragraph's StartIndex.
								FormattedTextRun formatRun = new FormattedTextRun( currentParagraph, firstFormattedCharIndex - currentParagraph.StartIndex );
								formatRun.GetFont( loadManager.Workbook ).SetFontFormatting( ResolveFont( loadManager, fontIndex, false ) );
								currentParagraph.AddFormattingRun( formatRun );
								// Remembered so that a later paragraph can begin with this run's
								// formatting.
								previousTextRun = formatRun;
							}
						}
					}
				}

				VerticalTextAlignment vertAlign;
				// Codes 1 to 3 map to top, center and bottom, and codes 4 and 7 also load as
				// center. Any other value asserts in debug builds and falls back to center.
				switch ( verticalAlignment )
				{
					case 1:
						vertAlign = VerticalTextAlignment.Top;
						break;
					case 2:
						vertAlign = VerticalTextAlignment.Center;
						break;
					case 3:
						vertAlign = VerticalTextAlignment.Bottom;
						break;
					case 4:
					case 7:
						vertAlign = VerticalTextAlignment.Center;
						break;
					default:
Debug.Fail( "Invalid Object " );
						vertAlign = VerticalTextAlignment.Center;
						break;
				}

				formattedText.VerticalAlignment = vertAlign;

				HorizontalTextAlignment lclHorzAlign;

				// Codes 1, 2, 3, 4 and 7 map to left, center, right, justified and distributed.
				// Other values assert and fall back to center.
				switch ( horizontalAlignment )
				{
					case 1:
						lclHorzAlign = HorizontalTextAlignment.Left;
						break;
					case 2:
						lclHorzAlign = HorizontalTextAlignment.Center;
						break;
					case 3:
						lclHorzAlign = HorizontalTextAlignment.Right;
						break;
					case 4:
						lclHorzAlign = HorizontalTextAlignment.Justified;
						break;
					case 7:
						lclHorzAlign = HorizontalTextAlignment.Distributed;
						break;
					default:
						Debug.Assert(false, "Invalid Object ");
							lclHorzAlign = HorizontalTextAlignment.Center;
						break;
				}

				// since a paragraph has one alignment whereas the record has a single alignment,
				// we'll just set all paragraphs to the same alignment. note, this can start at
				// 0 because we haven't done anything yet that would add paragraphs because of a
				// formatting run 
				for ( int i = 0; i < formattedText.Paragraphs.Count; i++ )
					formattedText.Paragraphs[i].Alignment = lclHorzAlign;

				shapeWithText.Text = formattedText;
				#endregion // Shapes
			}

			// Kept raw on the shape so Save can write back the bits it doesn't recompute, along
			// with the rotation.
			shape.TxoOptionFlags = optionFlags;
			shape.TxoRotation = rotation;
		}

		// SSP 5/8/2007 BR21950
		// Moved the font resolution code to a sperate method.
		//
		private static WorkbookFontData ResolveFont( WorkbookLoadManagerExcel2003 loadManager, int fontIndex, bool isComment )
		{
			// Indexes the loaded font list directly, using fontIndex exactly as it was read from
			// the run.
			WorkbookFontData resolvedFontData = loadManager.Fonts[fontIndex];

            if (resolvedFontData.ColorInfo != null && resolvedFontData.ColorInfo.Color != null)
            {
                Color fontColor = resolvedFontData.ColorInfo.Color.Value;

                // Only system colors are remapped; fonts with a non-system color or no color are
                // returned unchanged.
                if (Utilities.ColorIsSystem(fontColor))
                {
                    // Palette indexes 64 through 81 are the range handled specially, and for
                    // comments index 81 is kept as it is.
                    int colorIndex = loadManager.Workbook.Palette.FindIndex(fontColor, ColorableItem.CellFont);

                    if (isComment)
                    {
                        if (colorIndex == 81)
                            return resolvedFontData;
                    }
                    else if (colorIndex == 64 || colorIndex == 64)
                        return resolvedFontData;

                    if (64 <= colorIndex && colorIndex <= 81)
                    {
                        // Cloned so that the shared entry in loadManager.Fonts keeps its original
                        // color for other runs and records.
                        resolvedFontData = resolvedFontData.CloneInternal(loadManager.Workbook);

                        // Comments get the info text color and shapes get the window text color.
                        resolvedFontData.ColorInfo = new WorkbookColorInfo(isComment
                            ? Utilities.SystemColorsInternal.InfoTextColor
                            : Utilities.SystemColorsInternal.WindowTextColor);
                    }
                }
            }

			return resolvedFontData;
		}

		#endregion // Load

		#region Save

		// MD 4/24/07 - BR22602
		// The numbers of runs and the lengths of the runs were incorrectly calculated. These have been
		// fixed.
		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
			// Save needs the shape on the context stack; without it, no bytes are written.
			WorksheetShape shape = saveManager.ContextStack.Get<WorksheetShape>( );
			if ( shape == null )
				return;

			WorksheetShapeWithText worksheetShape = shape as WorksheetShapeWithText;

			// Starts from the flags stored at load time, so bits outside the two alignment fields
			// survive a round trip.
			ushort optionFlags = shape.TxoOptionFlags;
            if ( worksheetShape != null && worksheetShape.Text != null)
			{
				// clear the flags for the horz & vert alignments
				optionFlags &= 0xFF81;

				int vertAlign;

				// 0xFF81 has bits 1 to 6 clear, which covers both three-bit alignment fields. Only
				// top, center and bottom have codes; any other value asserts and writes center
				// (2).
				switch ( worksheetShape.Text.VerticalAlignment )
				{
					case VerticalTextAlignment.Top:
						vertAlign = 1;
						break;
					case VerticalTextAlignment.Center:
						vertAlign = 2;
						break;
					case VerticalTextAlignment.Bottom:
						vertAlign = 3;
						break;
					default:
						Debug.Assert(false, "Invalid Object " + "Dont know what to do with this alignment Enum");
						vertAlign = 2;
						break;
				}

				// use 3 bits starting at bit 4 (0b0000000001110000)
				Utilities.AddBits( ref optionFlags, vertAlign, 4, 6 );

				// The record holds one horizontal value, so it is taken from the first paragraph
				// only, and center (2) is written when there are no paragraphs. JustifiedLow saves
				// as justified and ThaiDistributed as distributed, so they load back as Justified
				// and Distributed.
				int horzAlign = 2;
				if(worksheetShape.Text.Paragraphs.Count != 0)
				{
					switch ( worksheetShape.Text.Paragraphs[0].Alignment )
					{
						case HorizontalTextAlignment.Left:
							horzAlign = 1;
							break;

						case HorizontalTextAlignment.Center:
							horzAlign = 2;
							break;

						case HorizontalTextAlignment.Right:
							horzAlign = 3;
							break;

						case HorizontalTextAlignment.Justified:
						case HorizontalTextAlignment.JustifiedLow:
							horzAlign = 4;
							break;

						case HorizontalTextAlignment.Distributed:
						case HorizontalTextAlignment.ThaiDistributed:
							horzAlign = 7;
							break;

						default:

                            Debug.Assert(false, "Invalid Object " + "default :: Dont know what to do with this alignment Enum");
							vertAlign = 2;
							break;
					}
				}

				// use 3 bits starting at bit 1 (0b0000000000001110)
				Utilities.AddBits( ref optionFlags, horzAlign, 1, 3 );
			}

			// write in options & rotation
			//
			saveManager.CurrentRecordStream.Write( optionFlags );
			// Rotation is written back exactly as loaded; Save never recomputes it.
			saveManager.CurrentRecordStream.Write( shape.TxoRotation );

			// write in the 6 bytes of copied, reserved stuff
			//
			saveManager.CurrentRecordStream.Write( new byte[] { 0, 0, 0, 0, 0, 0 } );

			WorksheetCellComment comment = shape as WorksheetCellComment;
			if (comment != null)
			{
				#region Comments

				// populate the formatted string element
				FormattedStringElement formattedString = comment.Text.Element as FormattedStringElement;

				// if the element was from a worksheet in a different workbook or
				// was from a printing manager, we need to convert to a formatted string
				if (formattedString == null)
					formattedString = comment.Text.ConvertToFormattedStringElement();

				// Copied into a new list so the default run added below doesn't change the
				// element's own runs.
				List<FormattingRunBase> runs = new List<FormattingRunBase>(formattedString.FormattingRuns);

				// A comment with no formatting still gets one run at index 0, so its text has a
				// font ahead of the terminator.
				if ( runs.Count == 0 )
					runs.Add( new FormattedStringRun( formattedString, 0 ) );

				SaveText( saveManager, formattedString.UnformattedString, runs );
				#endregion // Comments
			}
			else
			{
				WorksheetShapeWithText shapeWithText = shape as WorksheetShapeWithText;
				if (shapeWithText != null)
				{
					#region Shapes
					// A shape without text writes zero counts and the reserved bytes, then stops.
					if (shapeWithText.Text == null)
					{
						// write in an empty char count
						SaveText(saveManager, string.Empty, new List<FormattingRunBase>());
						return;
					}

					// Runs from every paragraph are gathered in order. SaveText writes their
					// absolute starts, so paragraph-relative offsets are not used here.
					List<FormattingRunBase> runs = new List<FormattingRunBase>();
					for (int i = 0; i < shapeWithText.Text.Paragraphs.Count; i++)
					{
						FormattedTextParagraph paragraph = shapeWithText.Text.Paragraphs[i];
                        runs.AddRange(paragraph.GetFormattingRuns(saveManager.Workbook));
					}

                    // AS 3/9/11 TFS57807
                    // If there are no formatting runs, add a default run for the first paragraph
                    // so the text is still written out with a run.
                    //
                    if (runs.Count == 0)
                    {
                        FormattedTextParagraph firstParagraph;

                        // Adding an empty paragraph changes the shape's own Text as a side effect
                        // of saving.
                        if (shapeWithText.Text.Paragraphs.Count == 0)
                            firstParagraph = shapeWithText.Text.Paragraphs.Add(string.Empty);
                        else
                            firstParagraph = shapeWithText.Text.Paragraphs[0];

                        runs.Add(new FormattedTextRun(firstParagraph, 0));
                    }
						
						// The whole text from ToString is written, which matches the absolute run
						// starts.
						SaveText(saveManager, shapeWithText.Text.ToString(), runs);
					#endregion // Shapes
				}
			}
		}

        private static void SaveText(WorkbookSaveManagerExcel2003 saveManager, string unformattedString, List<FormattingRunBase> formattingRuns)
        {
            // write in the char count, number of format runs, an 4 bytes of empty stuff
            saveManager.CurrentRecordStream.Write((ushort)unformattedString.Length);

            // MD 7/31/07
            // At least if there are no characters, then there should not be any runs;
            int formatRunCount = formattingRuns.Count;
            // The run byte count includes the terminating run, so two runs give 8 * (2 + 1) = 24.
            // Empty text writes 0 and no runs.
            if ( unformattedString.Length == 0 )
                saveManager.CurrentRecordStream.Write( (ushort)0 );
            else
                saveManager.CurrentRecordStream.Write( (ushort)( 8 * ( formatRunCount + 1 ) ) );

			saveManager.CurrentRecordStream.Write( new byte[] { 0, 0, 0, 0 } );

            // With no characters, only the counts and reserved bytes are written.
            if (unformattedString.Length == 0)
                return;

            // kill the current block before inserting the string
			saveManager.CurrentRecordStream.CapCurrentBlock();

			saveManager.CurrentRecordStream.Write(unformattedString);

            // kill the current block before inserting the rich string run heads
            saveManager.CurrentRecordStream.CapCurrentBlock();

            foreach (FormattingRunBase formatRun in formattingRuns)
            {
                WorkbookFontProxy font = formatRun.GetFontInternal(saveManager.Workbook);
                // A font with no save index is written as index 0.
                ushort fontIndex = font.SaveIndex.GetValueOrDefault();

                // The start is cut to 16 bits, as the character count above is.
                saveManager.CurrentRecordStream.Write((ushort)formatRun.FirstFormattedCharAbsolute);
                saveManager.CurrentRecordStream.Write(fontIndex);
                saveManager.CurrentRecordStream.Write(new byte[] { 0, 0, 0, 0 });
            }

            // MD 9/12/07 - BR26481
            // The last run is there to tell Excel where the last format run ends, inclusive.
            // Write out another empty run at the end.
            saveManager.CurrentRecordStream.Write((ushort)unformattedString.Length);
            // The terminating run starts at the text length with font index 0, which is the extra
            // run that Load skips.
            saveManager.CurrentRecordStream.Write((ushort)0);
            saveManager.CurrentRecordStream.Write(new byte[] { 0, 0, 0, 0 });
		}

		#endregion // Save

		#endregion // Methods

		#region Properties

		#region Type

		public override BIFF8RecordType Type
		{
			get { return BIFF8RecordType.TXO; }
		}

		#endregion // Type

		#endregion // Properties
	}
}
