/*
 * Reads and writes the SpreadsheetML pieces that several XLSX parts share: defined names, font
 * properties, rich-text runs, colors, cell values and drawing anchors. Loading is callback-driven.
 * The Register methods map namespace-qualified element names to Load methods on a part manager.
 * Each Load method finds its target (font, marker, anchor, string element, color) on the part
 * manager's context stack and fills it from values read by SpreadsheetMLMain or
 * DrawingMLSpreadsheetDrawing; most return without effect when no target is present. Some
 * callbacks push new objects (anchors, markers, a run font and a ColorInfo) so that later child
 * callbacks can find them. Saving goes the other way: each Save method starts an element through a
 * supplied or SpreadsheetMLMain writer and closes it with XmlWriteManager.WriteEndElement, so
 * start and end calls must stay paired.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using Infragistics.Documents.Excel.FormulaUtilities;
using Infragistics.Documents.Excel.FormulaUtilities.Tokens;
using Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Excel;
using Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions;
using ST_EditAs = Infragistics.Documents.OfficeOpenXml.Excel.ST_EditAs;
using ST_FontScheme = Infragistics.Documents.OfficeOpenXml.Excel.ST_FontScheme;
using ST_VerticalAlignRun = Infragistics.Documents.OfficeOpenXml.Core.ST_VerticalAlignRun;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	/// <summary>
	/// Holds no state of its own; everything a load callback needs is taken from the part manager's
	/// context stack or from the document manager behind it.
	/// </summary>
	internal static class ObjectModelCommonPartHelpers
	{
		/// <summary>
		/// The cast throws InvalidCastException if the part manager belongs to a document manager
		/// of any other type, so these helpers only work inside the object-model workbook loader
		/// and saver.
		/// </summary>
		private static ObjectModelExcelDocumentManager GetExcelDocumentManager(XmlPartManagerBase partManager)
		{
			return (ObjectModelExcelDocumentManager)partManager.DocumentManager;
		}

		#region Element loading functions

		/// <summary>
		/// Pushes an empty absolute anchor so the pos and ext callbacks that follow can find it on
		/// the context stack and fill in its position and size.
		/// </summary>
		private static void LoadAbsoluteAnchorElement(XmlPartManagerBase partManager)
		{
			partManager.ContextStack.Push(new CT_AbsoluteAnchor());
		}

		/// <summary>
		/// Only runs when a WorksheetShape is on the stack. The two flags choose the edit mode:
		/// move and size gives TwoCell, move without size gives OneCell, and no move gives Absolute
		/// even if size is set. A two-cell anchor is pushed in every case so that from and to
		/// markers have somewhere to attach.
		/// </summary>
		private static void LoadAnchorElement(XmlPartManagerBase partManager)
		{
			WorksheetShape wshp = partManager.ContextStack.Get<WorksheetShape>();

			if (wshp == null)
				return;

			bool fMoveWithCells;
			bool fSizeWithCells;
			SpreadsheetMLMain.ReadAnchorElement(partManager, out fMoveWithCells, out fSizeWithCells);

			ST_EditAs editAs = fMoveWithCells ?
				fSizeWithCells ? ST_EditAs.TwoCell : ST_EditAs.OneCell
				:
				ST_EditAs.Absolute;

			CT_TwoCellAnchor anchor = new CT_TwoCellAnchor() { EditAs = editAs, };
			partManager.ContextStack.Push(anchor);
		}

		/// <summary>
		/// Like the other font property callbacks, this writes into whatever IWorkbookFont is
		/// nearest on the stack, which is a run font pushed by LoadRPrElement or a style font
		/// pushed by another part.
		/// </summary>
		private static void LoadBElement(XmlPartManagerBase partManager)
		{
			IWorkbookFont font = partManager.ContextStack.Get<IWorkbookFont>();

			if (font == null)
				return;

			bool bold;
			SpreadsheetMLMain.ReadBElement(partManager, out bold);

			font.Bold = Utilities.ToExcelDefaultableBoolean(bold);
		}

		/// <summary>
		/// Attaches the lock and print flags to whichever anchor kind is on the stack, since
		/// EG_Anchor covers one-cell, two-cell and absolute anchors alike.
		/// </summary>
		private static void LoadClientDataElement(XmlPartManagerBase partManager)
		{
			EG_Anchor anchor = partManager.ContextStack.Get<EG_Anchor>();
			if (anchor == null)
				return;

			bool fLocksWithSheet;
			bool fPrintsWithSheet;
			DrawingMLSpreadsheetDrawing.ReadClientDataElement(partManager, out fLocksWithSheet, out fPrintsWithSheet);

			anchor.ClientData = new CT_AnchorClientData()
			{
				FLocksWithSheet = fLocksWithSheet,
				FPrintsWithSheet = fPrintsWithSheet,
			};
		}

		/// <summary>
		/// Fills the marker pushed by LoadFromElement or LoadToElement; the column is zero-based as
		/// read, with no adjustment here.
		/// </summary>
		private static void LoadColElement(XmlPartManagerBase partManager)
		{
			CT_Marker marker = partManager.ContextStack.Get<CT_Marker>();

			if (marker == null)
				return;

			int col;
			DrawingMLSpreadsheetDrawing.ReadColElement(partManager, out col);

			marker.Col = col;
		}

		/// <summary>
		/// The offset is kept as the raw ST_Coordinate from the file, not converted to another
		/// unit.
		/// </summary>
		private static void LoadColOffElement(XmlPartManagerBase partManager)
		{
			CT_Marker marker = partManager.ContextStack.Get<CT_Marker>();

			if (marker == null)
				return;

			ST_Coordinate colOff;
			DrawingMLSpreadsheetDrawing.ReadColOffElement(partManager, out colOff);

			marker.ColOff = colOff;
		}

		/// <summary>
		/// Fills the ColorInfo that LoadRPrElement pushed; the parts stay unresolved until
		/// LoadRPrEndElement resolves them against the load manager.
		/// </summary>
		private static void LoadColorElement(XmlPartManagerBase partManager)
		{
			ColorInfo colorInfo = partManager.ContextStack.Get<ColorInfo>();

			if (colorInfo == null)
				return;

			bool? autoValue; uint? indexedValue; ST_UnsignedIntHex? rgbValue; uint? themeValue; double tintValue;
			SpreadsheetMLMain.ReadColorElement(partManager, out autoValue, out indexedValue, out rgbValue, out themeValue, out tintValue);

			colorInfo.Auto = autoValue;
			colorInfo.Indexed = indexedValue;
			colorInfo.RGB = rgbValue;
			colorInfo.Theme = themeValue;
			colorInfo.Tint = tintValue;
		}

		/// <summary>
		/// Lets the same color-loading code run with different element readers, as long as they
		/// report the auto, indexed, rgb, theme and tint attributes.
		/// </summary>
		public delegate void ReadCT_ColorElementCallback(XmlPartManagerBase partManager, out bool? autoValue, out uint? indexedValue, out ST_UnsignedIntHex? rgbValue, out uint? themeValue, out double tintValue);
		public delegate void ReadFontNameElementCallback(XmlPartManagerBase partManager, out string valValue);
		/// <summary>
		/// Resolves the raw color attributes into one WorkbookColorInfo by priority: auto true
		/// wins, then rgb, then theme, then indexed, and with none set the result is Automatic. For
		/// example, with rgb and theme both present the theme value is ignored.
		/// </summary>
		public static WorkbookColorInfo LoadColorInfo(XmlPartManagerBase partManager, ReadCT_ColorElementCallback callback)
		{
			bool? autom; uint? indexed; ST_UnsignedIntHex? rgb; uint? theme; double tint;
			callback(partManager, out autom, out indexed, out rgb, out theme, out tint);

			if (autom == true)
				return WorkbookColorInfo.Automatic;

			// A tint of exactly 0.0 is treated as no tint, which matches SaveColorInfo writing 0.0
			// when the color has no tint.
			double? tintValue = tint != 0.0
			? tint
			: (double?)null;

			uint? rgbValue = rgb.HasValue
				? (uint?)(uint)rgb.Value
				: null;

			// The unsigned hex value is cast to int with its bits kept, so an ARGB value with a
			// high alpha byte becomes a negative int before it is turned into a Color.
			if (rgbValue.HasValue)
				return new WorkbookColorInfo(Utilities.ColorFromArgb((int)rgbValue.Value), null, tintValue, true);

			if (theme.HasValue)
				return new WorkbookColorInfo(null, (WorkbookThemeColorType)theme.Value, tintValue, true);

			// Indexed colors need the workbook because the index is looked up in the workbook's
			// palette rather than converted directly.
			if (indexed.HasValue)
				return new WorkbookColorInfo(GetExcelDocumentManager(partManager).Workbook, (int)indexed.Value);

			return WorkbookColorInfo.Automatic;
		}

		/// <summary>
		/// Unlike LoadColorInfo, this copies the attributes as read and does not resolve them, so a
		/// caller can resolve them later once the load manager's theme data is available.
		/// </summary>
		public static ColorInfo LoadColorInfoInternal(XmlPartManagerBase partManager, ReadCT_ColorElementCallback callback)
		{
			bool? auto; uint? indexed; ST_UnsignedIntHex? rgb; uint? theme; double tint;
			callback(partManager, out auto, out indexed, out rgb, out theme, out tint);

			return new ColorInfo 
			{ 
				Auto = auto,
				Indexed = indexed,
				RGB = rgb,
				Theme = theme,
				Tint = tint,
			};
		}

		/// <summary>
		/// Handles definedName in two modes. Inside an external link part, shown by an
		/// ExternalWorkbookReference on the stack, it defers to the external loader. Otherwise it
		/// builds a NamedReference in the workbook, parses its formula and records it for saving.
		/// </summary>
		private static void LoadDefinedNameElement(XmlPartManagerBase partManager)
		{
			ObjectModelExcelDocumentManager manager = GetExcelDocumentManager(partManager);
			Workbook wb = manager.Workbook;

			ExternalWorkbookReference extWorkbook = partManager.ContextStack.Get<ExternalWorkbookReference>();
			if (null != extWorkbook)
			{
				LoadDefinedNameElement_External(partManager, manager, wb, extWorkbook);
				return;
			}

			string definedName;
			string value;
			string comment;
			string customMenu;
			string description;
			string helpKey;
			string statusBar;
			uint? localSheetId;
			bool hidden;
			bool function;
			bool vbProcedure;
			bool xlm;
			uint? functionGroupId;
			string shortcutKey;
			bool publishToServer;
			bool workbookParameter;
			SpreadsheetMLMain.ReadDefinedNameElement(partManager,
				out value,
				out definedName,
				out comment,
				out customMenu,
				out description,
				out helpKey,
				out statusBar,
				out localSheetId,
				out hidden,
				out function,
				out vbProcedure,
				out xlm,
				out functionGroupId,
				out shortcutKey,
				out publishToServer,
				out workbookParameter);

			#region BC39252

			// Built-in names are stored without their prefix; for example "_xlnm.Print_Area"
			// becomes "Print_Area". SaveDefinedNameElement adds the prefix back for names flagged
			// IsBuiltIn.
			if (definedName.StartsWith("_xlnm."))
				definedName = definedName.Substring("_xlnm.".Length);
			#endregion //BC39252	

			#region BC40997

			object scope;
			// A sheet id inside the worksheet count scopes the name to that worksheet. With three
			// worksheets, id 2 picks the third one, while id 3 or a missing id falls back to
			// workbook scope.
			if (localSheetId.HasValue && localSheetId.Value < wb.Worksheets.Count)
				scope = wb.Worksheets[(int)localSheetId.Value];
			else
				scope = wb;

			NamedReference namedReference = new NamedReference(wb.NamedReferences, scope, hidden)
			{
				Name = definedName,
				IsFunction = function,
				Comment = comment,
			};
			#endregion //BC40997

			#region BC44308

			// The text is adjusted by reference before parsing, so this must come before
			// Formula.Parse.
			WorkbookLoadManagerExcel2007.PreprocessLoadedFormula(ref value);
			#endregion //BC44308	

			FormulaType type = FormulaType.NamedReferenceFormula;
			// The invariant culture and the load manager's ordered external references are passed
			// so that number formats and external workbook indexes in the stored formula text
			// resolve the same way on every machine.
			Formula formula = Formula.Parse(value, wb.CellReferenceMode, type, wb.CurrentFormat, CultureInfo.InvariantCulture, manager.LoadManager.OrderedExternalReferences);

			#region BC40997

			namedReference.FormulaInternal = formula;
			#endregion //BC40997

			#region BC39743

			// Save the infos so we can determine the character set to use when
			// saving the formula. We have to save this info for each reference.
			WorkbookLoadManagerExcel2007.NamedReferenceInfo info = new WorkbookLoadManagerExcel2007.NamedReferenceInfo();
			info.Hidden = hidden;
			info.Reference = namedReference;
			// The hidden flag is kept next to the reference because the info list, not the
			// NamedReference, is what later steps read it from.
			manager.LoadManager.NamedReferenceInfos.Add(info);
			#endregion //BC39743
		}

		/// <summary>
		/// Loads a defined name from an external link part into the workbook reference most
		/// recently added to the load manager. The link's workbook reference must already be in
		/// that list; an empty list would throw when the last entry is read.
		/// </summary>
		private static void LoadDefinedNameElement_External(XmlPartManagerBase partManager, ObjectModelExcelDocumentManager manager, Workbook workbook, ExternalWorkbookReference externalWorkbook)
		{
			string name;
			string value;
			uint? localSheetId;
			SpreadsheetMLMain.ReadDefinedNameElement(partManager, out name, out value, out localSheetId);

			List<WorkbookReferenceBase> workbookReferences = manager.LoadManager.WorkbookReferences;
			WorkbookReferenceBase workbookReference = workbookReferences[workbookReferences.Count - 1];
			object scope = workbookReference;

			if (localSheetId.HasValue)
			{
				// A sheet id scopes the name to that sheet of the external workbook; without one,
				// the name belongs to the external workbook as a whole.
				scope = workbookReference.GetWorksheetReference((int)localSheetId.Value);
			}

			NamedReferenceBase namedReference = workbookReference.GetNamedReference(name, scope, true);

			// A name without a value is still registered through GetNamedReference above, but it
			// gets no formula.
			if (value == null)
				return;

			// Stored values may omit the leading equals sign, so one is added before parsing; for
			// example "Sheet1!$A$1" becomes "=Sheet1!$A$1".
			if (!value.StartsWith("="))
				value = "=" + value;

			Formula formula = Formula.Parse(value, CellReferenceMode.A1, FormulaType.NamedReferenceWithLinks, workbook.CurrentFormat, CultureInfo.InvariantCulture, manager.LoadManager.OrderedExternalReferences);

			// Each 3D reference in the parsed formula is rebound to the external workbook, so a
			// reference such as Sheet1!$A$1 points into the linked file rather than the workbook
			// being loaded.
			Token[] postfixTokenList = formula.PostfixTokenList;
			for (int i = 0; i < postfixTokenList.Length; i++)
			{
				ReferenceToken refToken = postfixTokenList[i] as ReferenceToken;

				if (refToken != null && refToken.Is3DReference)
					refToken.SetWorkbookReference(externalWorkbook);
			}

			// The formula is assigned only after the tokens are rebound, so the named reference
			// never holds references that still point at the loading workbook.
			namedReference.FormulaInternal = formula;
		}

		/// <summary>
		/// Registered for the definedNames container so it has a handler; each child definedName
		/// does the actual work.
		/// </summary>
		private static void LoadDefinedNamesElement(XmlPartManagerBase partManager)
		{
		}

		/// <summary>
		/// The size is applied to a one-cell anchor first, then to an absolute anchor. Two-cell
		/// anchors take their size from their markers, and if neither anchor kind is found the
		/// value is discarded.
		/// </summary>
		private static void LoadExtElement(XmlPartManagerBase partManager)
		{
			ST_PositiveCoordinate cx;
			ST_PositiveCoordinate cy;
			DrawingMLSpreadsheetDrawing.ReadExtElement(partManager, out cx, out cy);

			CT_PositiveSize2D ext = new CT_PositiveSize2D()
			{
				CX = cx,
				CY = cy,
			};

			CT_OneCellAnchor oneCellAnchor = partManager.ContextStack.Get<CT_OneCellAnchor>();
			if (oneCellAnchor != null)
			{
				oneCellAnchor.Ext = ext;
				return;
			}

			CT_AbsoluteAnchor absoluteAnchor = partManager.ContextStack.Get<CT_AbsoluteAnchor>();
			if (absoluteAnchor != null)
			{
				absoluteAnchor.Ext = ext;
				return;
			}
		}

		/// <summary>
		/// The family is read but not stored; on save, SaveFontElementHelper works out the family
		/// again from the font name.
		/// </summary>
		private static void LoadFamilyElement(XmlPartManagerBase partManager)
		{
			int family;
			SpreadsheetMLMain.ReadFamilyElement(partManager, out family);
		}

		/// <summary>
		/// The marker is pushed before the anchor lookup, so col, row and offset children always
		/// have a target even when no anchor is found. A two-cell anchor takes precedence over a
		/// one-cell anchor.
		/// </summary>
		private static void LoadFromElement(XmlPartManagerBase partManager)
		{
			CT_Marker from = new CT_Marker();
			partManager.ContextStack.Push(from);

			CT_TwoCellAnchor anchor = partManager.ContextStack.Get<CT_TwoCellAnchor>();
			if (anchor != null)
			{
				anchor.From = from;
				return;
			}

			CT_OneCellAnchor oneCellAnchor = partManager.ContextStack.Get<CT_OneCellAnchor>();
			if (oneCellAnchor != null)
			{
				oneCellAnchor.From = from;
				return;
			}
		}

		private static void LoadIElement(XmlPartManagerBase partManager)
		{
			IWorkbookFont font = partManager.ContextStack.Get<IWorkbookFont>();

			if (font == null)
				return;

			bool italic;
			SpreadsheetMLMain.ReadIElement(partManager, out italic);

			font.Italic = Utilities.ToExcelDefaultableBoolean(italic);
		}

		/// <summary>
		/// The name reader is passed in because style fonts and run fonts store the name in
		/// different elements; RegisterFontPropertyElementCallbacks supplies the matching reader.
		/// </summary>
		private static void LoadNameElement(XmlPartManagerBase partManager, ReadFontNameElementCallback readElement)
		{
			IWorkbookFont font = partManager.ContextStack.Get<IWorkbookFont>();

			if (font == null)
				return;

			string val;
			readElement(partManager, out val);

			font.Name = val;
		}

		/// <summary>
		/// Pushes an empty one-cell anchor so the from, ext and clientData callbacks that follow
		/// can fill it.
		/// </summary>
		private static void LoadOneCellAnchorElement(XmlPartManagerBase partManager)
		{
			partManager.ContextStack.Push(new CT_OneCellAnchor());
		}

		/// <summary>
		/// Applies only to absolute anchors; anywhere else the element is ignored.
		/// </summary>
		private static void LoadPosElement(XmlPartManagerBase partManager)
		{
			CT_AbsoluteAnchor absoluteAnchor = partManager.ContextStack.Get<CT_AbsoluteAnchor>();

			if (absoluteAnchor == null)
				return;

			ST_Coordinate x;
			ST_Coordinate y;
			DrawingMLSpreadsheetDrawing.ReadPosElement(partManager, out x, out y);

			absoluteAnchor.Pos = new CT_Point2D()
			{
				X = x,
				Y = y,
			};
		}

		/// <summary>
		/// Runs are created when their rPr is seen, so the r element itself needs no work.
		/// </summary>
		private static void LoadRElement(XmlPartManagerBase partManager)
		{
		}

		/// <summary>
		/// Like LoadColElement, this stores the zero-based index as read into the marker on the
		/// stack.
		/// </summary>
		private static void LoadRowElement(XmlPartManagerBase partManager)
		{
			CT_Marker marker = partManager.ContextStack.Get<CT_Marker>();

			if (marker == null)
				return;

			int row;
			DrawingMLSpreadsheetDrawing.ReadRowElement(partManager, out row);

			marker.Row = row;
		}

		/// <summary>
		/// Like LoadColOffElement, this stores the raw coordinate without conversion.
		/// </summary>
		private static void LoadRowOffElement(XmlPartManagerBase partManager)
		{
			CT_Marker marker = partManager.ContextStack.Get<CT_Marker>();

			if (marker == null)
				return;

			ST_Coordinate rowOff;
			DrawingMLSpreadsheetDrawing.ReadRowOffElement(partManager, out rowOff);

			marker.RowOff = rowOff;
		}

		private static void LoadRPrElement(XmlPartManagerBase partManager)
		{
			// There should always be a formatted string to add the run to.
			FormattedStringElement stringElement = partManager.ContextStack.Get<FormattedStringElement>();

			if (stringElement == null)
				return;

			// A run starts at the number of characters loaded so far, because LoadTElement appends
			// each run's text after its rPr is handled. For example, after "Hello " has been
			// loaded, the next run starts at 6; with no text yet, it starts at 0.
			int firstFormattedCharAbsolute = 0;
			string unformattedString = stringElement.UnformattedString;

			if (unformattedString != null)
				firstFormattedCharAbsolute = stringElement.UnformattedString.Length;

			// This should add an empty FormattingRun to the FormattedString.FormattingRuns collection.
			FormattedStringRun stringRun = new FormattedStringRun(stringElement, firstFormattedCharAbsolute);
			stringElement.FormattingRuns.Add(stringRun);

			// This is the font we'll modify with the formatting info we get from this run node.
			IWorkbookFont font = stringRun.GetFontInternal(GetExcelDocumentManager(partManager).Workbook);
			// The run font is pushed so that the b, i, sz and other font callbacks registered for
			// this part write into this run.
			partManager.ContextStack.Push(font);

			// We need to default the font's color since its ColorInfo property isn't 
			// settable from this interface.
			ColorInfo colorInfo = new ColorInfo();
			// This ColorInfo collects the raw color attributes until LoadRPrEndElement resolves
			// them.
			partManager.ContextStack.Push(colorInfo);
		}

		/// <summary>
		/// Runs after all rPr children are loaded. It needs both the ColorInfo and the run's
		/// WorkbookFontProxy pushed by LoadRPrElement, and does nothing if either is missing.
		/// </summary>
		private static void LoadRPrEndElement(XmlPartManagerBase partManager)
		{
			ColorInfo colorInfo = partManager.ContextStack.Get<ColorInfo>();
			WorkbookFontProxy workbookFontProxy = partManager.ContextStack.Get<WorkbookFontProxy>();

			if (colorInfo == null || workbookFontProxy == null)
				return;

			ObjectModelExcelDocumentManager documentManager = GetExcelDocumentManager(partManager);

			// A default ColorInfo means no color element was present, so the font keeps its
			// existing color.
			if (!colorInfo.IsDefault)
			{
				// Now resolve the color info from the colorInfo parts we've loaded during the font parsing.
				workbookFontProxy.ColorInfo = colorInfo.ResolveColorInfo(documentManager.LoadManager);
			}

			// Resolves the run's font data against the defaults resolver on the stack and applies
			// it to the proxy, which finishes setting up the run's font.
			workbookFontProxy.SetFontFormatting(workbookFontProxy.Element.ResolvedFontData(partManager.ContextStack.Get<IWorkbookFontDefaultsResolver>()));
		}

		private static void LoadStrikeElement(XmlPartManagerBase partManager)
		{
			IWorkbookFont font = partManager.ContextStack.Get<IWorkbookFont>();

			if (font == null)
				return;

			bool strike;
			SpreadsheetMLMain.ReadStrikeElement(partManager, out strike);

			font.Strikeout = Utilities.ToExcelDefaultableBoolean(strike);
		}

		/// <summary>
		/// Sizes are stored in twentieths of a point: 11 pt gives 220 and 10.5 pt gives 210.
		/// Convert.ToInt32 rounds exact halves to the even neighbor.
		/// </summary>
		private static void LoadSzElement(XmlPartManagerBase partManager)
		{
			IWorkbookFont font = partManager.ContextStack.Get<IWorkbookFont>();

			if (font == null)
				return;

			double sz;
			SpreadsheetMLMain.ReadSzElement(partManager, out sz);

			// SaveFontElementHelper divides by 20.0 to go back to points.
			font.Height = Convert.ToInt32(sz * 20);
		}

		private static void LoadTElement(XmlPartManagerBase partManager)
		{
			StringElement stringElement = partManager.ContextStack.Get<StringElement>();

			if (stringElement == null)
				return;

			string text;
			SpreadsheetMLMain.ReadTElement(partManager, out text);

			// Text is appended, not replaced, so the t elements of all runs join into the full
			// unformatted string; concatenating onto a null string treats it as empty.
			stringElement.UnformattedString = stringElement.UnformattedString + text;
		}

		/// <summary>
		/// A to marker is only meaningful for two-cell anchors. When none is on the stack, nothing
		/// is pushed, and the col and row children that follow fill whatever marker is already on
		/// the stack.
		/// </summary>
		private static void LoadToElement(XmlPartManagerBase partManager)
		{
			CT_TwoCellAnchor anchor = partManager.ContextStack.Get<CT_TwoCellAnchor>();

			if (anchor == null)
				return;

			CT_Marker to = new CT_Marker();
			anchor.To = to;

			partManager.ContextStack.Push(to);
		}

		/// <summary>
		/// Unlike LoadAnchorElement, the edit mode here comes straight from the element's own
		/// editAs attribute.
		/// </summary>
		private static void LoadTwoCellAnchorElement(XmlPartManagerBase partManager)
		{
			ST_EditAs editAs;
			DrawingMLSpreadsheetDrawing.ReadTwoCellAnchorElement(partManager, out editAs);

			partManager.ContextStack.Push(new CT_TwoCellAnchor() { EditAs = editAs, });
		}

		private static void LoadUElement(XmlPartManagerBase partManager)
		{
			IWorkbookFont font = partManager.ContextStack.Get<IWorkbookFont>();

			if (font == null)
				return;

			ST_UnderlineValues underlineStyle;
			SpreadsheetMLMain.ReadUElement(partManager, out underlineStyle);

			// The file's underline value is mapped to the object model's underline enum by
			// Utilities.
			font.UnderlineStyle = Utilities.ToFontUnderlineStyle(underlineStyle);
		}

		/// <summary>
		/// Converts a cell's v text into a CLR value based on the ST_CellType on the context stack.
		/// Booleans, dates, numbers and errors are parsed with the invariant culture. A
		/// shared-string index is looked up in the load manager's table.
		/// </summary>
		public static object LoadVElementHelper(this XmlPartManagerBase partManager, short columnIndex)
		{
			string valWhereString;
			SpreadsheetMLMain.ReadVElement(partManager, out valWhereString);

			ObjectModelExcelDocumentManager documentManager = GetExcelDocumentManager(partManager);

			ST_CellType cellType = partManager.ContextStack.Get<ST_CellType>();
			switch (cellType)
			{
				case ST_CellType.Boolean:
					return (bool)ST_OnOff.Parse(valWhereString);
				case ST_CellType.Date:
					// DateTime.Parse here uses the invariant culture, like the number and error
					// cases.
					return DateTime.Parse(valWhereString, CultureInfo.InvariantCulture);
				case ST_CellType.Error:
					return FormulaParser.ParseError(valWhereString, CultureInfo.InvariantCulture);
				case ST_CellType.Number:
					// A number cell with no value yields null rather than zero.
					if (valWhereString == null)
						return null;

					return double.Parse(valWhereString, CultureInfo.InvariantCulture);
				default:
				// Any cell type not listed falls through to the string case, and a missing value
				// becomes an empty string, not null.
				case ST_CellType.String:
					return valWhereString ?? String.Empty;
				case ST_CellType.SharedString:
					if (valWhereString == null)
						return null;

					int index;
					// An index that is not an integer, or one at or past the end of the shared
					// string table, yields null instead of throwing.
					if (!int.TryParse(valWhereString, out index))
						return null;

					WorkbookLoadManagerExcel2007 loadManager = documentManager.LoadManager;
					if (index >= loadManager.SharedStringTable.Count)
						return null;

					StringElement stringElement = loadManager.SharedStringTable[index];

					FormattedStringElement formattedStringElement = stringElement as FormattedStringElement;

					// Only formatted entries are wrapped in a FormattedString bound to the
					// workbook; plain entries are returned as the shared StringElement itself.
					if (formattedStringElement != null && formattedStringElement.HasFormatting)
					{
						FormattedString formattedString = new FormattedString(documentManager.Workbook, stringElement);
						return formattedString;
					}

					return stringElement;
			}
		}

		private static void LoadVertAlignElement(XmlPartManagerBase partManager)
		{
			IWorkbookFont font = partManager.ContextStack.Get<IWorkbookFont>();

			if (font == null)
				return;

			ST_VerticalAlignRun vertAlign;
			SpreadsheetMLMain.ReadVertAlignElement(partManager, out vertAlign);

			// Maps the file's vertical alignment to the font's superscript or subscript style.
			font.SuperscriptSubscriptStyle = Utilities.ToFontSuperscriptSubscriptStyle(vertAlign);
		}

		/// <summary>
		/// A major or minor scheme replaces the font name with the load manager's current font for
		/// that scheme. This undoes the Cambria and Calibri scheme names that SaveFontElementHelper
		/// writes. None, or a null current font, leaves the name unchanged.
		/// </summary>
		private static void LoadSchemeElement(XmlPartManagerBase partManager)
		{
			IWorkbookFont font = partManager.ContextStack.Get<IWorkbookFont>();

			if (font == null)
				return;

			ST_FontScheme val;
			SpreadsheetMLMain.ReadSchemeElement(partManager, out val);

			WorkbookLoadManagerExcel2007 loadManager = GetExcelDocumentManager(partManager).LoadManager;

			WorkbookLoadManagerExcel2007.FontCollection fontCollection = null;
			switch (val)
			{
				case ST_FontScheme.Major:
					fontCollection = loadManager.MajorFonts;
					break;
				case ST_FontScheme.Minor:
					fontCollection = loadManager.MinorFonts;
					break;
				case ST_FontScheme.None:
					break;
			}

			if (fontCollection != null)
			{
				string fontName = fontCollection.GetCurrentFont();

				if (fontName != null)
					font.Name = fontName;
			} 
		}
		#endregion //Element loading functions

		#region RegisterCallbacks for common parts

		/// <summary>
		/// Callbacks are keyed by namespace plus local name, and only the strict SpreadsheetML
		/// namespace is registered here.
		/// </summary>
		public static void RegisterDefinedNamesElementCallbacks(XmlPartManagerBase partManager)
		{
			const string namespaceStrictString = "http://purl.oclc.org/ooxml/spreadsheetml/main/";

			partManager.RegisterOnElementLoadedCallback(namespaceStrictString + "definedName", LoadDefinedNameElement);
			partManager.RegisterOnElementLoadedCallback(namespaceStrictString + "definedNames", LoadDefinedNamesElement);
		}

		/// <summary>
		/// fontNameStrictElementName is the fully qualified element holding the font name, such as
		/// the rFont element passed by RegisterFormattedStringElementCallbacks. The lambda captures
		/// the matching reader so LoadNameElement keeps a single signature.
		/// </summary>
		public static void RegisterFontPropertyElementCallbacks(XmlPartManagerBase partManager, string fontNameStrictElementName, ReadFontNameElementCallback readFontNameElement)
		{
			const string namespaceStrictString = "http://purl.oclc.org/ooxml/spreadsheetml/main/";

			// Common for the fonts in styles and the fonts in shared string table items.
			partManager.RegisterOnElementLoadedCallback(namespaceStrictString + "b", LoadBElement);
			partManager.RegisterOnElementLoadedCallback(namespaceStrictString + "color", LoadColorElement);
			partManager.RegisterOnElementLoadedCallback(namespaceStrictString + "family", LoadFamilyElement);
			partManager.RegisterOnElementLoadedCallback(namespaceStrictString + "i", LoadIElement);
			partManager.RegisterOnElementLoadedCallback(fontNameStrictElementName, p => LoadNameElement(p, readFontNameElement));
			partManager.RegisterOnElementLoadedCallback(namespaceStrictString + "strike", LoadStrikeElement);
			partManager.RegisterOnElementLoadedCallback(namespaceStrictString + "sz", LoadSzElement);
			partManager.RegisterOnElementLoadedCallback(namespaceStrictString + "u", LoadUElement);
			partManager.RegisterOnElementLoadedCallback(namespaceStrictString + "vertAlign", LoadVertAlignElement);
			partManager.RegisterOnElementLoadedCallback(namespaceStrictString + "scheme", LoadSchemeElement);
		}

		public static void RegisterFormattedStringElementCallbacks(XmlPartManagerBase partManager)
		{
			const string namespaceStrictString = "http://purl.oclc.org/ooxml/spreadsheetml/main/";
			// LoadRElement does nothing; it is registered so the r element has a handler.
			partManager.RegisterOnElementLoadedCallback(namespaceStrictString + "r", LoadRElement);
			partManager.RegisterOnElementLoadedCallback(namespaceStrictString + "rPr", LoadRPrElement);
			// rPr is registered twice. The start callback pushes the run font and ColorInfo, the
			// child callbacks fill them, and this end callback applies them. Removing either
			// registration would leave run formatting unapplied.
			partManager.RegisterOnChildrenLoadedCallback(namespaceStrictString + "rPr", LoadRPrEndElement);
			partManager.RegisterOnElementLoadedCallback(namespaceStrictString + "t", LoadTElement);

			// Runs store their font name in rFont, so the shared font callbacks are registered
			// with the rFont reader.
			RegisterFontPropertyElementCallbacks(partManager, namespaceStrictString + "rFont", SpreadsheetMLMain.ReadRFontElement);
		}

		public static void RegisterShapeAnchorElementCallbacks(XmlPartManagerBase partManager)
		{
			const string namespaceSpreadsheetMl = "http://purl.oclc.org/ooxml/spreadsheetml/main/";
			const string namespaceSpreadsheetDrawing = "http://purl.oclc.org/ooxml/drawingml/spreadsheetDrawing/";

			// The anchor element comes from the SpreadsheetML namespace; every other anchor
			// element here comes from the spreadsheet drawing namespace.
			partManager.RegisterOnElementLoadedCallback(namespaceSpreadsheetMl + "anchor", LoadAnchorElement);
			partManager.RegisterOnElementLoadedCallback(namespaceSpreadsheetDrawing + "absoluteAnchor", LoadAbsoluteAnchorElement);
			partManager.RegisterOnElementLoadedCallback(namespaceSpreadsheetDrawing + "clientData", LoadClientDataElement);
			partManager.RegisterOnElementLoadedCallback(namespaceSpreadsheetDrawing + "col", LoadColElement);
			partManager.RegisterOnElementLoadedCallback(namespaceSpreadsheetDrawing + "colOff", LoadColOffElement);
			partManager.RegisterOnElementLoadedCallback(namespaceSpreadsheetDrawing + "ext", LoadExtElement);
			partManager.RegisterOnElementLoadedCallback(namespaceSpreadsheetDrawing + "from", LoadFromElement);
			partManager.RegisterOnElementLoadedCallback(namespaceSpreadsheetDrawing + "oneCellAnchor", LoadOneCellAnchorElement);
			partManager.RegisterOnElementLoadedCallback(namespaceSpreadsheetDrawing + "pos", LoadPosElement);
			partManager.RegisterOnElementLoadedCallback(namespaceSpreadsheetDrawing + "row", LoadRowElement);
			partManager.RegisterOnElementLoadedCallback(namespaceSpreadsheetDrawing + "rowOff", LoadRowOffElement);
			partManager.RegisterOnElementLoadedCallback(namespaceSpreadsheetDrawing + "to", LoadToElement);
			partManager.RegisterOnElementLoadedCallback(namespaceSpreadsheetDrawing + "twoCellAnchor", LoadTwoCellAnchorElement);
		}

		#endregion //RegisterCallbacks for common parts

		#region WriteElement Helpers

		/// <summary>
		/// Writes exactly one of auto, indexed, rgb or theme. Automatic gives auto; a system color
		/// gives its palette index; any other explicit color gives its ARGB value; otherwise the
		/// theme type, if set, gives theme. The tint is 0.0 when absent. saveMethod writes the
		/// start element and this method closes it.
		/// </summary>
		public static void SaveColorInfo(XmlPartManagerBase partManager,
			WorkbookColorInfo colorInfo, ColorableItem item, Action<XmlPartManagerBase, bool?, uint?, ST_UnsignedIntHex?, uint?, double> saveMethod)
		{
			Workbook workbook = GetExcelDocumentManager(partManager).Workbook;

			bool? auto = null;
			uint? indexed = null;
			ST_UnsignedIntHex? rgb = null;
			uint? theme = null;
			double tint = 0.0;

			if (colorInfo.IsAutomatic)
			{
				auto = true;
			}
			else
			{
				Color? colorValue = colorInfo.Color;

				if (null != colorValue)
				{
					// get the index value. if it will be saved as a system color, write the index instead
					Color color = colorInfo.Color.GetValueOrDefault();

					// The index depends on the ColorableItem, so the same system color may be
					// saved with different indexes for different items.
					if (Utilities.ColorIsSystem(color))
						indexed = (uint)colorInfo.GetIndex(workbook, item);
					else
						rgb = new ST_UnsignedIntHex((uint)Utilities.ColorToArgb(color));
				}
				else
				{
					WorkbookThemeColorType? themeType = colorInfo.ThemeColorType;

					if (themeType != null)
					{
						// get the theme value
						theme = (uint)colorInfo.ThemeColorType;
					}
				}
			}

			// tint will default to 0
			double? tintValue = colorInfo.Tint;

			if (tintValue != null)
				tint = colorInfo.Tint.GetValueOrDefault();

			saveMethod(partManager, auto, indexed, rgb, theme, tint);
			partManager.XmlWriteManager.WriteEndElement();
		}

		/// <summary>
		/// A null or default ColorInfo writes no element at all, so callers cannot rely on a color
		/// element being present.
		/// </summary>
		public static void SaveColorInfo(XmlPartManagerBase partManager,
			ColorInfo colorInfo, Action<XmlPartManagerBase, bool?, uint?, ST_UnsignedIntHex?, uint?, double> saveMethod)
		{
			if (colorInfo == null || colorInfo.IsDefault)
				return;

			saveMethod(partManager, colorInfo.Auto, colorInfo.Indexed, colorInfo.RGB, colorInfo.Theme, colorInfo.Tint);
			partManager.XmlWriteManager.WriteEndElement();
		}

		/// <summary>
		/// A NamedReference is written with its built-in prefix, sheet scope, comment, hidden and
		/// function flags, and its serialized formula; the other optional attributes are written as
		/// null or false. Any other NamedReferenceBase is written with only its name.
		/// </summary>
		private static void SaveDefinedNameElement(this XmlPartManagerBase partManager, NamedReferenceBase namedReferenceBase)
		{
			string name = namedReferenceBase.Name;

			NamedReference namedReference = namedReferenceBase as NamedReference;
			if (namedReference != null)
			{
				if (namedReference.IsBuiltIn)
					name = "_xlnm." + name;

				uint? localSheetId = null;

				Worksheet worksheet = namedReference.Scope as Worksheet;
				if (worksheet != null)
					localSheetId = (uint)worksheet.Index;

				string val = null;
				if (namedReference.FormulaInternal != null)
				{
					ObjectModelExcelDocumentManager manager = GetExcelDocumentManager(partManager);
					// The formula text comes from the save manager rather than the formula itself,
					// so it is written in the form the saver produces for stored formulas.
					val = manager.SaveManager.GetSerializableFormula(namedReference.FormulaInternal);
				}

				SpreadsheetMLMain.WriteDefinedNameElement(partManager,
					val, name, namedReference.Comment, null, null, null, null, localSheetId,
					namedReference.Hidden, namedReference.IsFunction, false, false, null, null, false, false);
				partManager.XmlWriteManager.WriteEndElement();
			}
			else
			{
				SpreadsheetMLMain.WriteDefinedNameElement(partManager, namedReferenceBase.Name, null, null);
				partManager.XmlWriteManager.WriteEndElement();
			}
		}

		/// <summary>
		/// Writes the definedNames element for the given collection of named references.
		/// </summary>
		/// <param name="partManager">The partManager whose save manager will be used.</param>
		/// <param name="workbookReference">The collection of named references to save.</param>
		public static void SaveDefinedNamesElement(this XmlPartManagerBase partManager, WorkbookReferenceBase workbookReference)
		{
			NamedReferenceCollection referenceCollection = workbookReference.NamedReferences;

			// An empty collection writes no definedNames element at all.
			if (referenceCollection.Count == 0)
				return;

			// Write the definedNames element.
			SpreadsheetMLMain.WriteDefinedNamesElement(partManager);

			// Write the definedName nodes.
			foreach (NamedReferenceBase namedReferenceBase in referenceCollection)
			{
				// A name without a formula, or with an empty token list, is skipped, but the
				// definedNames element has already been started and is still closed below.
				if (namedReferenceBase.FormulaInternal == null || namedReferenceBase.FormulaInternal.PostfixTokenList.Length == 0)
					continue;

				SaveDefinedNameElement(partManager, namedReferenceBase);
			}

			partManager.XmlWriteManager.WriteEndElement();
		}

		public static void SaveFontElement(this XmlPartManagerBase partManager, IWorkbookFont font)
		{
			// Style fonts use the font root and the name element; SaveRPrElement reuses the same
			// helper with rPr and rFont.
			SaveFontElementHelper(partManager, font, SpreadsheetMLMain.WriteFontElement, SpreadsheetMLMain.WriteNameElement);
		}

		/// <summary>
		/// Writes the child elements in a fixed order: name, family, b, i, strike, color, sz, u,
		/// vertAlign and scheme, then closes the root element. A null font writes nothing, not even
		/// the root.
		/// </summary>
		private static void SaveFontElementHelper(this XmlPartManagerBase partManager, IWorkbookFont font, Action<XmlPartManagerBase> writeRootElement, Action<XmlPartManagerBase, string> writeFontNameElement)
		{
			if (font == null)
				return;

			writeRootElement(partManager);

			// Swiss is used when there is no font name; with a name, the family is derived from it
			// and may be 0, in which case no family element is written.
			FontFamilyInternal fontFamily = FontFamilyInternal.Swiss;
			if (!String.IsNullOrEmpty(font.Name))
			{
				writeFontNameElement(partManager, font.Name);
				partManager.XmlWriteManager.WriteEndElement();

				// We will only write the family element if it is known.
				fontFamily = Utilities.GetFontFamilyInternal(font.Name);
			}

			// Now we only write it if it is not zero.
			if (fontFamily != 0)
			{
				SpreadsheetMLMain.WriteFamilyElement(partManager, (int)fontFamily);
				partManager.XmlWriteManager.WriteEndElement();
			}

			// Only an explicit True is written; False and Default are both left out.
			if (ExcelDefaultableBoolean.True == font.Bold)
			{
				SpreadsheetMLMain.WriteBElement(partManager, true);
				partManager.XmlWriteManager.WriteEndElement();
			}

			if (ExcelDefaultableBoolean.True == font.Italic)
			{
				SpreadsheetMLMain.WriteIElement(partManager, true);
				partManager.XmlWriteManager.WriteEndElement();
			}

			if (ExcelDefaultableBoolean.True == font.Strikeout)
			{
				SpreadsheetMLMain.WriteStrikeElement(partManager, true);
				partManager.XmlWriteManager.WriteEndElement();
			}

			if (font.ColorInfo != null)
			{
				SaveColorInfo(partManager, font.ColorInfo, ColorableItem.CellFont, SpreadsheetMLMain.WriteColorElement);
			}

			// The size is always written; for example a height of 220 becomes 11.
			SpreadsheetMLMain.WriteSzElement(partManager, font.Height / 20.0);
			partManager.XmlWriteManager.WriteEndElement();

			if (font.UnderlineStyle != 0 && font.UnderlineStyle != FontUnderlineStyle.Default)
			{
				// We don't save the Default UnderlineStyle. We default to none.
				SpreadsheetMLMain.WriteUElement(partManager, Utilities.ToST_UnderlineValues(font.UnderlineStyle));
				partManager.XmlWriteManager.WriteEndElement();
			}

			if (font.SuperscriptSubscriptStyle != 0 && font.SuperscriptSubscriptStyle != FontSuperscriptSubscriptStyle.Default)
			{
				// We don't save the Default SuperscriptSubscriptStyle. We default to none.
				SpreadsheetMLMain.WriteVertAlignElement(partManager, Utilities.ToST_VerticalAlignRun(font.SuperscriptSubscriptStyle));
				partManager.XmlWriteManager.WriteEndElement();
			}

			// We need to write a font scheme on the font for the major and minor font values.
			ST_FontScheme fontScheme;
			// Calibri is written with the minor scheme and Cambria with the major scheme; on load,
			// LoadSchemeElement maps these back to the theme's current minor or major font.
			if (font.Name == "Calibri")
				fontScheme = ST_FontScheme.Minor;
			else if (font.Name == "Cambria")
				fontScheme = ST_FontScheme.Major;
			else
				fontScheme = ST_FontScheme.None;

			if (fontScheme != ST_FontScheme.None)
			{
				SpreadsheetMLMain.WriteSchemeElement(partManager, fontScheme);
				partManager.XmlWriteManager.WriteEndElement();
			}

			partManager.XmlWriteManager.WriteEndElement();
		}

		/// <summary>
		/// Writes the given FormattedStringElement, and all of its runs, to the document as SharedString element data.
		/// </summary>
		/// <param name="element">The element to write out.</param>
		/// <param name="partManager">The partManager whose save manger will be used.</param>
		/// <param name="writeStartElement">The method to use to write the start of the element.</param>
		public static void SaveFormattedStringElement(this XmlPartManagerBase partManager, WorkbookSaveManagerExcel2007 saveManager, StringElement element, Action<XmlPartManagerBase> writeStartElement)
		{
			// Write the root element, the method varies by how the element is supposed to be written out 
			// (e.g. si is written differently than r).
			writeStartElement(partManager);

			string stringText = element.UnformattedString;
			FormattedStringElement formattedElement = element as FormattedStringElement;
			if (formattedElement != null && formattedElement.HasFormatting)
			{
				List<FormattingRunBase> runs = formattedElement.FormattingRuns;

				// If the first character doesn't start with a formatting run, output it with any formatting run.
				int firstRunStartChar = runs[0].FirstFormattedCharAbsolute;
				if (0 < firstRunStartChar)
				{
					SpreadsheetMLMain.WriteTElement(partManager, stringText.Substring(0, firstRunStartChar));
					partManager.XmlWriteManager.WriteEndElement();
				}

				// Every run is cast to FormattedStringRun, so a run of any other type would throw
				// here.
				for (int i = 0; i < runs.Count; i++)
					SaveRElement(partManager, saveManager, (FormattedStringRun)runs[i]);
			}
			else
			{
				// Write the text element.
				SpreadsheetMLMain.WriteTElement(partManager, stringText);
				partManager.XmlWriteManager.WriteEndElement();
			}

			partManager.XmlWriteManager.WriteEndElement();
		}

		/// <summary>
		/// Writes one r element holding an optional rPr and always a t with the run's text.
		/// </summary>
		private static void SaveRElement(this XmlPartManagerBase partManager, WorkbookSaveManagerExcel2007 saveManager, FormattedStringRun run)
		{
			// Write the root element.
			SpreadsheetMLMain.WriteRElement(partManager);

			// Write the rPr element.
			WorkbookFontProxy fontProxy = run.GetFontInternal(saveManager.Workbook);

			// Unless this is the first run and it's using the default font, write the font formatting
			if (run.FirstFormattedCharAbsolute != 0 || fontProxy.SaveIndex.GetValueOrDefault() != 0)
			{
				// If the save index is outside the range of the fonts in the save manger.
				// (e.g. using a default font at a non-zero character start location), then don't write 
				// out the save index. Excel interprets that as using the default font.
				if (fontProxy.SaveIndex != null && 
					fontProxy.SaveIndex.Value < saveManager.Fonts.Count)
				{
					// The font comes from the save manager's font list at the proxy's save index,
					// not from the proxy itself, so the run is written with the font that was
					// registered for saving.
					IWorkbookFont font = saveManager.Fonts[(int)fontProxy.SaveIndex.Value];

					// Write out the font info.
					partManager.SaveRPrElement(font);
				}
			}

			SpreadsheetMLMain.WriteTElement(partManager, run.UnformattedString);
			partManager.XmlWriteManager.WriteEndElement();

			// Write the end element.
			partManager.XmlWriteManager.WriteEndElement();
		}

		/// <summary>
		/// Run fonts use the rPr root and the rFont name element, with the same child order and
		/// rules as style fonts.
		/// </summary>
		public static void SaveRPrElement(this XmlPartManagerBase partManager, IWorkbookFont font)
		{
			SaveFontElementHelper(partManager, font, SpreadsheetMLMain.WriteRPrElement, SpreadsheetMLMain.WriteRFontElement);
		}

		#endregion //WriteElement Helpers
	}
}
