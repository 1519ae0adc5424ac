using System;
using Infragistics.Documents.Excel;
using System.Collections.Generic;
using Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords;
namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{

	/// <summary>
	/// Represents a Style information.
	/// </summary>
	internal class STYLERecord : Biff8RecordBase
	{
		#region Methods
		#region LoadHelper Static

		/// <summary>
		/// Builds the style for a deferred STYLE record and adds it to the workbook. It then marks,
		/// on every cell format that points at this style's format, which option groups differ from
		/// the style. The Formats list must already be loaded, because styleXFIndex indexes it
		/// directly.
		/// </summary>
		public static void LoadHelper( WorkbookLoadManagerExcel2003 loadManager, STYLERecordInfo info )
		{
			// get thw WorksheetCellFormatData object that corresponds to this WorkbookStyle
			WorksheetCellFormatData styleXF = loadManager.Formats[info.styleXFIndex];
			WorkbookStyle style;
			WorkbookStyleCollection.BuiltInStyleInfo infoFromDictionary;

			if ( info.isBuiltIn )
			{
				style = new WorkbookBuiltInStyle( loadManager.Workbook,
												  styleXF,
												  info.type,
												  info.outlineLevel );
			}
			else if ( WorkbookStyleCollection.StyleTypesByName.TryGetValue( info.name, out infoFromDictionary ) )
			{
				style = new WorkbookBuiltInStyle( loadManager.Workbook,
												  styleXF,
												  infoFromDictionary.Type,
												  infoFromDictionary.OutlineLevel );
			}
			else
			{
				style = new WorkbookUserDefinedStyle( loadManager.Workbook, styleXF, info.name );
			}

			// The result of Add replaces the local style, so later steps use the style the
			// collection kept. This may be a different instance from the one that was constructed.
			style = loadManager.Workbook.Styles.Add( style );

			loadManager.LoadedStyles.Add( style );

			// BIFF2-7 have us save out the style formatting info (excepting locked and hidden props)
			// into all of the cell formats that reference this style. So, we'll get this style's formatting
			// information and set the format option prop on blank cells we created before if their info differs
			List<WorksheetCellFormatData> childrenXfs;

			// Format records that point at this style were collected earlier by the style's format
			// index. A style with no children skips the whole comparison.
			if ( loadManager.ChildrenXfsByStyleId.TryGetValue( info.styleXFIndex, out childrenXfs ) )
			{
				WorksheetCellFormatData swCellFormatData = style.StyleFormatInternal;

				#region ApplyResolvedStyleOptions Loop

				// loop through all the xfs that got mapped to this style
				for ( int index = 0; index < childrenXfs.Count; index++ )
				{
					WorksheetCellFormatData child = childrenXfs[index];

					// set the style to this style
					child.Style = style;

					// now check all the format options against the style's and set the
					// according format option flag on the xf
					WorksheetCellFormatOptions options = child.FormatOptions;

					// alignment
					if ( !Utilities.TestFlag( options, WorksheetCellFormatOptions.ApplyAlignmentFormatting ) )
					{
						if (
							child.AlignmentResolved != swCellFormatData.AlignmentResolved ||
							child.IndentResolved != swCellFormatData.IndentResolved ||
							child.RotationResolved != swCellFormatData.RotationResolved ||
							child.ShrinkToFitResolved != swCellFormatData.ShrinkToFitResolved ||
							child.VerticalAlignmentResolved != swCellFormatData.VerticalAlignmentResolved ||
							child.WrapTextResolved != swCellFormatData.WrapTextResolved
						)
							options |= WorksheetCellFormatOptions.ApplyAlignmentFormatting;
					}

					// border
					if ( !Utilities.TestFlag( options, WorksheetCellFormatOptions.ApplyBorderFormatting ) )
					{
						if (
							child.BottomBorderColorInfoResolved != swCellFormatData.BottomBorderColorInfoResolved ||
							child.BottomBorderStyleResolved != swCellFormatData.BottomBorderStyleResolved ||
							child.DiagonalBorderColorInfoResolved != swCellFormatData.DiagonalBorderColorInfoResolved ||
							child.DiagonalBordersResolved != swCellFormatData.DiagonalBordersResolved ||
							child.DiagonalBorderStyleResolved != swCellFormatData.DiagonalBorderStyleResolved ||
							child.LeftBorderColorInfoResolved != swCellFormatData.LeftBorderColorInfoResolved ||
							child.LeftBorderStyleResolved != swCellFormatData.LeftBorderStyleResolved ||
							child.RightBorderColorInfoResolved != swCellFormatData.RightBorderColorInfoResolved ||
							child.RightBorderStyleResolved != swCellFormatData.RightBorderStyleResolved ||
							child.TopBorderColorInfoResolved != swCellFormatData.TopBorderColorInfoResolved ||
							child.TopBorderStyleResolved != swCellFormatData.TopBorderStyleResolved
							)
							options |= WorksheetCellFormatOptions.ApplyBorderFormatting;
					}

					// fill
					if ( !Utilities.TestFlag( options, WorksheetCellFormatOptions.ApplyFillFormatting ) && !object.Equals( child.FillResolved, swCellFormatData.FillResolved ) )
						options |= WorksheetCellFormatOptions.ApplyFillFormatting;

					// font
					if ( !Utilities.TestFlag( options, WorksheetCellFormatOptions.ApplyFontFormatting ) )
					{
						if (
							child.FontBoldResolved != swCellFormatData.FontBoldResolved ||
							child.FontColorInfoResolved != swCellFormatData.FontColorInfoResolved ||
							child.FontHeightResolved != swCellFormatData.FontHeightResolved ||
							child.FontItalicResolved != swCellFormatData.FontItalicResolved ||
							child.FontNameResolved != swCellFormatData.FontNameResolved ||
							child.FontStrikeoutResolved != swCellFormatData.FontStrikeoutResolved ||
							child.FontSuperscriptSubscriptStyleResolved != swCellFormatData.FontSuperscriptSubscriptStyleResolved ||
							child.FontUnderlineStyleResolved != swCellFormatData.FontUnderlineStyleResolved
						)
							options |= WorksheetCellFormatOptions.ApplyFontFormatting;
					}

					// number
					if ( !Utilities.TestFlag( options, WorksheetCellFormatOptions.ApplyNumberFormatting ) && child.FormatStringResolved != swCellFormatData.FormatStringResolved )
						options |= WorksheetCellFormatOptions.ApplyNumberFormatting;

					// cell protection
					if ( !Utilities.TestFlag( options, WorksheetCellFormatOptions.ApplyProtectionFormatting ) && child.LockedResolved != swCellFormatData.LockedResolved )
						options |= WorksheetCellFormatOptions.ApplyProtectionFormatting;

					// set the modified options on the child
					child.FormatOptions = options;

					// There can be cases where Excel writes out a format flag on a style
					// even if the value of the property is the same as the default cell
					// format xf it is based on. In these cases, we need to add the format
					// change to our collection so that it can be retrieved and used if a
					// style resets its format option flags even if the child xf does not
					// normally contain that change.
					child.CacheResolvedFormatOptionsValues( options, swCellFormatData );

					// reset the format option flags on the child that were explicitly set
					// on the style since they are now cached in the FormatOptionsResolved collection
					child.ResetFormatOptions( (WorksheetCellFormatOptions)( 0x3F & ~(int)options ) );

				}

				#endregion // ApplyResolvedStyleOptions Loop
			}
		}
		#endregion // LoadHelper Static

		#region Load Override

		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
		{
			STYLERecordInfo info = new STYLERecordInfo( );

			// Excel writes STYLE records directly after the XFS
			ushort rawXfData = loadManager.CurrentRecordStream.ReadUInt16( );

			// The low 12 bits hold the style's format index, and bit 15 marks a built-in style.
			// Example: 0x8005 gives format index 5 and built-in.
			info.styleXFIndex = ( rawXfData & 0xFFF );
			info.isBuiltIn = ( rawXfData & 0x8000 ) == 0x8000;

			// defer handling of reading the info so we don't recurse in the XF record reading

			if ( info.isBuiltIn )
			{
				info.type = (BuiltInStyleType)loadManager.CurrentRecordStream.ReadByte( );
				info.outlineLevel = (byte)loadManager.CurrentRecordStream.ReadByte( );
			}
			else
				info.name = loadManager.CurrentRecordStream.ReadFormattedString( LengthType.SixteenBit ).UnformattedString;

			// Styles are only queued here. LoadHelper runs later, once the format records exist,
			// so that reading styles does not recurse into reading formats.
			loadManager.DeferredSTYLERecords.Add( info );
		}
		#endregion // Load Override

		#region Save Override

		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
			WorkbookStyle style = saveManager.ContextStack.Get<WorkbookStyle>( );

			if ( style == null )
				return;

			// A negative index means the style has no format of its own in the saved list, so
			// format index 0 is used.
			int styleIndex = saveManager.GetStyleFormatIndex( style );

			// If the user defined a style property directly on a cell, the XF needed to represent
			// that cell usually won't match the index of the cell's actual named/intrinsic style.
			// In that case, supply the default style as the XF index.
			if ( styleIndex < 0 )
				styleIndex = 0;

			WorkbookBuiltInStyle builtInStyle = style as WorkbookBuiltInStyle;
			bool isBuiltIn = builtInStyle != null && builtInStyle.IsBuiltInStyleIn2003;
			ushort xfValues = 0;

			xfValues |= (ushort)styleIndex;
			// Bit 15 is set only for styles that count as built-in in the older format. Other
			// built-in styles are written by name, like user-defined ones.
			Utilities.SetBit( ref xfValues, isBuiltIn, 15 );

			saveManager.CurrentRecordStream.Write( xfValues );

			if ( isBuiltIn )
			{
				saveManager.CurrentRecordStream.Write( (byte)builtInStyle.Type );
				saveManager.CurrentRecordStream.Write( builtInStyle.OutlineLevel );
			}
			else
				saveManager.CurrentRecordStream.Write( style.Name, LengthType.SixteenBit );
		}
		#endregion // Save Override

		#region Type
		public override BIFF8RecordType Type
		{
			get { return BIFF8RecordType.STYLE; }
		}
		#endregion // Type
		#endregion // Methods
	}

	#region STYLERecordInfo
	internal class STYLERecordInfo
	{
		#region Member Variables

		public int styleXFIndex;
		public bool isBuiltIn;
		public BuiltInStyleType type;
		public byte outlineLevel;
		public string name;

		#endregion // Member Variables

	}
	#endregion // STYLERecordInfo
}
