/*
 * Reads and writes the styles part of a SpreadsheetML package. It turns the stylesheet XML into
 * workbook fonts, fills, borders, number formats, cell formats, named cell styles, differential
 * formats, custom table styles and the color palette, and writes them back. On load, the
 * constructor binds each element name to a static handler. The handlers share state in two ways: a
 * parent element pushes onto the part manager's ContextStack the object its children fill, and
 * lists on the load manager collect entries in document order. Work that links entries together
 * waits until styleSheet ends, where fonts are resolved first, then style formats, then named
 * styles, then cell formats. On save, SaveCore writes the stylesheet's children in a fixed order
 * from the save manager's lists.
 */
namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;

	using Infragistics.Documents.Excel.Serialization;
	using Infragistics.Documents.OfficeOpenXml.Core;
	using Infragistics.Documents.OfficeOpenXml.Core.ContentTypes;
	using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
	using Infragistics.Documents.OfficeOpenXml.Excel;
	using Infragistics.Documents.OfficeOpenXml.Excel.ContentTypes;
	using Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions;
	using Infragistics.Documents.OfficeOpenXml.Excel.PartManagers;
	using Infragistics.Documents.OfficeOpenXml.Excel.XLSX;
	using System.Linq;

	/// <summary>
	/// Object model part manager for the Styles part.
	/// </summary>
	internal partial class ObjectModelStylesPartManager
		: StylesPartManager
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="ObjectModelStylesPartManager"/> class.
		/// </summary>
		protected ObjectModelStylesPartManager()
		{
			// Element-loaded callbacks run when an element starts, and many of them push an object
			// that their child elements look up with ContextStack.Get. The four children-loaded
			// callbacks, for dxf, indexedColors, styleSheet and tableStyles, run after the
			// children have been read, so they see everything those children filled in.
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/alignment", LoadAlignmentElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/bgColor", LoadBgColorElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/border", LoadBorderElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/borders", LoadBordersElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/bottom", LoadBottomElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/cellStyle", LoadCellStyleElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/cellStyles", LoadCellStylesElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/cellStyleXfs", LoadCellStyleXfsElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/cellXfs", LoadCellXfsElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/colors", LoadColorsElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/diagonal", LoadDiagonalElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/dxf", LoadDxfElement);
			// The dxf end handler converts the finished DxfInfo into a cell format. It must run
			// after font, fill, border, alignment, protection and numFmt children have attached
			// their parts to that DxfInfo.
			this.RegisterOnChildrenLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/dxf", LoadDxfEndElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/dxfs", LoadDxfsElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/end", LoadEndElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/fgColor", LoadFgColorElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/fill", LoadFillElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/fills", LoadFillsElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/font", LoadFontElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/fonts", LoadFontsElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/gradientFill", LoadGradientFillElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/horizontal", LoadHorizontalElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/indexedColors", LoadIndexedColorsElement);
			// The end handler copies the collected rgbColor entries into the workbook palette once
			// every entry has been read.
			this.RegisterOnChildrenLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/indexedColors", LoadIndexedColorsEndElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/left", LoadLeftElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/numFmt", LoadNumFmtElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/numFmts", LoadNumFmtsElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/patternFill", LoadPatternFillElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/protection", LoadProtectionElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/rgbColor", LoadRgbColorElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/right", LoadRightElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/start", LoadStartElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/stop", LoadStopElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/styleSheet", LoadStyleSheetElement);
			// The styleSheet end handler builds fonts, formats and styles from the lists gathered
			// while the earlier sections were read.
			this.RegisterOnChildrenLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/styleSheet", LoadStyleSheetEndElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/tableStyle", LoadTableStyleElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/tableStyleElement", LoadTableStyleElementElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/tableStyles", LoadTableStylesElement);
			// The end handler applies the default table style name only after every tableStyle in
			// the section has been added to the workbook.
			this.RegisterOnChildrenLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/tableStyles", LoadTableStylesEndElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/top", LoadTopElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/vertical", LoadVerticalElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/xf", LoadXfElement);

			// Font property children such as name are handled by a shared helper, which registers
			// one callback per property; the name element is read with the reader passed here.
			ObjectModelCommonPartHelpers.RegisterFontPropertyElementCallbacks(
				this, "http://purl.oclc.org/ooxml/spreadsheetml/main/name", SpreadsheetMLMain.ReadNameElement);
		}

		#endregion // Constructor

		#region Instance

		/// <summary>
		/// Gets the singleton instance of this class.
		/// </summary>
		public static readonly ObjectModelStylesPartManager Instance = new ObjectModelStylesPartManager();

		#endregion // Instance

		#region Overrides

		#region SaveCore

		/// <summary>
		/// Called after <see cref="PartManagerBase.BeginSave()"/> was invoked.
		/// </summary>
		/// <param name="context">The context from the base implementation.</param>
		protected override void SaveCore(object context)
		{
			// The whole stylesheet is written from the save manager's prepared lists (number
			// formats, fonts, fills, borders, xfs, styles, dxfs), which must already be filled
			// when saving begins.
			this.SaveStyleSheetElement(this.ExcelDocumentManager.SaveManager);
		}

		#endregion // SaveCore

		#endregion // Overrides

		#region Properties

		#region ExcelDocumentManager

		/// <summary>
		/// Gets the <see cref="ObjectModelExcelDocumentManager"/> instance.
		/// </summary>
		public ObjectModelExcelDocumentManager ExcelDocumentManager
		{
			get { return GetExcelDocumentManager(this); }
		}

		#endregion // ExcelDocumentManager

		#endregion // Properties

		#region Methods

		#region Static Methods

		#region DocumentManager

		private static ObjectModelExcelDocumentManager GetExcelDocumentManager(
			XmlPartManagerBase partManager)
		{
			// Every handler reaches the workbook and load or save managers through this cast, so a
			// part manager whose DocumentManager is another type makes the cast throw
			// InvalidCastException.
			return (ObjectModelExcelDocumentManager)partManager.DocumentManager;
		}

		#endregion // DocumentManager

		#region LoadAlignmentElement

		private static void LoadAlignmentElement(XmlPartManagerBase partManager)
		{
			// An alignment element can belong to a cell xf (FormatInfo) or a differential format
			// (DxfInfo). If neither is on the context stack, the element is ignored.
			FormatInfo formatInfo = partManager.ContextStack.Get<FormatInfo>();
			DxfInfo dxfInfo = partManager.ContextStack.Get<DxfInfo>();
			if (formatInfo == null && dxfInfo == null)
				return;

			ST_HorizontalAlignment? st_horizontalAlignment;
			ST_VerticalAlignment? st_verticalAlignment;
			uint? textRotation;
			bool wrapText;
			uint? indent;
			int? relativeIndent;
			bool justifyLastLine, shrinkToFit;
			uint? readingOrder;

			SpreadsheetMLMain.ReadAlignmentElement(partManager,
				out st_horizontalAlignment, out st_verticalAlignment, out textRotation, out wrapText,
				out indent, out relativeIndent, out justifyLastLine, out shrinkToFit, out readingOrder);

			// The raw schema enums are mapped to the object model's alignment enums; the remaining
			// values are stored as read, with nullable ones left null when the attribute was
			// absent.
			AlignmentInfo alignmentInfo = new AlignmentInfo
			{
				Horizontal = Utilities.ToHorizontalCellAlignment(st_horizontalAlignment),
				Vertical = Utilities.ToVerticalCellAlignment(st_verticalAlignment),
				TextRotation = textRotation,
				WrapText = wrapText,
				Indent = indent,
				RelativeIndent = relativeIndent,
				JustifyLastLine = justifyLastLine,
				ShrinkToFit = shrinkToFit,
				ReadingOrder = readingOrder
			};

			// When both contexts are found, the same AlignmentInfo instance is assigned to each,
			// so a later change to one is seen by the other.
			if (formatInfo != null)
				formatInfo.Alignment = alignmentInfo;

			if (dxfInfo != null)
				dxfInfo.Alignment = alignmentInfo;
		}

		#endregion // LoadAlignmentElement

		#region LoadBgColorElement

		private static void LoadBgColorElement(XmlPartManagerBase partManager)
		{
			// START ELEMENT

			// >>> check parent element

			PatternFillInfo patternFill = partManager.ContextStack.Get<PatternFillInfo>();
			// bgColor is only meaningful inside patternFill; elsewhere it is skipped without
			// reading its attributes.
			if (patternFill == null)
				return;

			// <<< check parent element

			ColorInfo newColorInfo = ObjectModelCommonPartHelpers.LoadColorInfoInternal(partManager,
				SpreadsheetMLMain.ReadBgColorElement);
			// LoadColorInfoInternal reads the color attributes with the given reader and returns a
			// new ColorInfo, which becomes the pattern's background color.
			patternFill.BackgroundColor = newColorInfo;
		}

		#endregion // LoadBgColorElement

		#region LoadBorderElement

		private static void LoadBorderElement(XmlPartManagerBase partManager)
		{
			// START ELEMENT

			// >>> check parent element

			bool diagonalUp, diagonalDown, outline;
			// A border element starts a BorderInfo; its side children (left/start, right/end, top,
			// bottom, diagonal and so on) fill it in afterwards through LoadBorderSideElement.
			SpreadsheetMLMain.ReadBorderElement(partManager,
				out diagonalUp, out diagonalDown, out outline);

			BorderInfo borderInfo = new BorderInfo
			{
				DiagonalUp = diagonalUp,
				DiagonalDown = diagonalDown,
				Outline = outline
			};

			// <<< check parent element

			ObjectModelExcelDocumentManager excelDocumentManager = GetExcelDocumentManager(partManager);

			DxfInfo dxfInfo = partManager.ContextStack.Get<DxfInfo>();
			// Inside a dxf the border belongs to that differential format only. Otherwise it is
			// appended to the load manager's Borders list, in the order the borders appear in the
			// file.
			if (dxfInfo != null)
				dxfInfo.Border = borderInfo;
			else
				excelDocumentManager.LoadManager.Borders.Add(borderInfo);

			// The BorderInfo is pushed so that each side element can find it with
			// ContextStack.Get.
			partManager.ContextStack.Push(borderInfo);
		}

		#endregion // LoadBorderElement

		#region LoadBordersElement

		private static void LoadBordersElement(XmlPartManagerBase partManager)
		{
			// START ELEMENT

			uint? count;
			// The borders wrapper has no state of its own; each child border adds itself to the
			// Borders list.
			SpreadsheetMLMain.ReadBordersElement(partManager, out count);

			// >>> check parent element
			// Since there is no reference to the parent element, assume success
			// <<< check parent element
		}

		#endregion // LoadBordersElement

		#region LoadBorderSideElement

		/// <summary>
		/// Each border side element has its own reader in SpreadsheetMLMain, but all of them have
		/// this shape. That lets one loader serve left, right, start, end, top, bottom, diagonal,
		/// horizontal and vertical.
		/// </summary>
		private delegate void ReadCT_BorderElement(
			XmlPartManagerBase partManager,
			out ST_BorderStyle style);

		/// <summary>
		/// Shared loader for border sides: it reads the style attribute with the supplied reader,
		/// picks the target side through getBorderStyleInfo, and stores the converted line style
		/// there.
		/// </summary>
		private static void LoadBorderSideElement(
			XmlPartManagerBase partManager,
			ReadCT_BorderElement readElement,
			Func<BorderInfo, BorderStyleInfo> getBorderStyleInfo,
			ST_ConformanceClass? expectedConformance = null)
		{
			// Some elements expect a specific conformance, but we do not fail if we encounter an
			// element that we expect but of another conformance anyway.

			// START ELEMENT

			// >>> check parent element

			BorderInfo borderInfo = partManager.ContextStack.Get<BorderInfo>();
			// A side element outside a border element has nowhere to go and is skipped.
			if (borderInfo == null)
				return;

			// <<< check parent element

			ST_BorderStyle st_borderStyle;
			readElement.Invoke(partManager, out st_borderStyle);

			// getBorderStyleInfo picks which side of the BorderInfo is filled. For example, b =>
			// b.Bottom makes a bottom element update BorderInfo.Bottom.
			BorderStyleInfo borderStyleInfo = getBorderStyleInfo(borderInfo);
			borderStyleInfo.BorderStyle = Utilities.ToCellBorderLineStyle(st_borderStyle);

			// NESTED CHILD ELEMENT
			// color

			partManager.ContextStack.Push(borderStyleInfo.ColorInfo);
		}

		#endregion // LoadBorderSideElement

		#region LoadBottomElement

		private static void LoadBottomElement(XmlPartManagerBase partManager)
		{
			// Fills the Bottom side of the enclosing BorderInfo.
			LoadBorderSideElement(partManager,
				SpreadsheetMLMain.ReadBottomElement,
				b => b.Bottom);
		}

		#endregion // LoadBottomElement

		#region LoadCellStyleElement

		private static void LoadCellStyleElement(XmlPartManagerBase partManager)
		{
			// START ELEMENT

			uint cellStyleXfId;
			// The name is kept as read; it is matched against built-in style names only when
			// styleSheet ends.
			string name;
			uint? builtinId, outlineStyle;
			bool hidden, customBuiltin;

			SpreadsheetMLMain.ReadCellStyleElement(partManager,
				out cellStyleXfId, out name, out builtinId, out outlineStyle, out hidden, out customBuiltin);

			// >>> check parent element
			// Nothing to check
			// <<< check parent element

			ObjectModelExcelDocumentManager excelDocumentManager = GetExcelDocumentManager(partManager);
			WorkbookLoadManagerExcel2007 loadManager = excelDocumentManager.LoadManager;

			// Cell styles are only recorded here. They cannot become workbook styles yet, because
			// the cellStyleXfs they point to are turned into format data at the end of styleSheet.
			// The uint xf id is cast to int; in an unchecked context, values above int.MaxValue
			// become negative and are later rejected by the range check.
			loadManager.CellStyles.Add(new StyleInfo
			{
				CellStyleXfId = (int)cellStyleXfId,
				Name = name,
				BuiltinId = builtinId,
				OutlineStyle = outlineStyle,
				Hidden = hidden,
				CustomBuiltin = customBuiltin
			});
		}

		#endregion // LoadCellStyleElement

		#region LoadCellStylesElement

		private static void LoadCellStylesElement(XmlPartManagerBase partManager)
		{
			// START ELEMENT

			uint? count;
			// The cellStyles wrapper has no state of its own; each cellStyle child adds itself to
			// CellStyles.
			SpreadsheetMLMain.ReadCellStylesElement(partManager, out count);

			// >>> check parent element
			// Since there is no relevant reference to the parent element, assume success
			// <<< check parent element
		}

		#endregion // LoadCellStylesElement

		#region LoadCellStyleXfsElement

		private static void LoadCellStyleXfsElement(XmlPartManagerBase partManager)
		{
			// START ELEMENT

			uint? count;
			// The count attribute is read but the list is not presized; entries are appended by
			// LoadXfElement.
			SpreadsheetMLMain.ReadCellStyleXfsElement(partManager, out count);

			// >>> check parent element
			// Since there is no relevant reference to the parent element, assume success
			// <<< check parent element

			ObjectModelExcelDocumentManager excelDocumentManager = GetExcelDocumentManager(partManager);
			// The load manager's CellStyleXfs list is pushed so that xf children append to it.
			// LoadXfElement also compares against this exact list reference to know which section
			// it is in.
			partManager.ContextStack.Push(excelDocumentManager.LoadManager.CellStyleXfs);
		}

		#endregion // LoadCellStyleXfsElement

		#region LoadCellXfsElement

		private static void LoadCellXfsElement(XmlPartManagerBase partManager)
		{
			// START ELEMENT
			
			uint? count;
			SpreadsheetMLMain.ReadCellXfsElement(partManager, out count);

			// >>> check parent element
			// Since there is no relevant reference to the parent element, assume success
			// <<< check parent element

			ObjectModelExcelDocumentManager excelDocumentManager = GetExcelDocumentManager(partManager);
			// Pushing CellXfs rather than CellStyleXfs makes the following xf elements go to the
			// cell format list and use the cell section's apply defaults.
			partManager.ContextStack.Push(excelDocumentManager.LoadManager.CellXfs);
		}

		#endregion // LoadCellXfsElement

		#region LoadColorsElement

		/// <summary>
		/// The colors wrapper holds nothing itself; indexedColors and its rgbColor children are
		/// handled by their own callbacks.
		/// </summary>
		private static void LoadColorsElement(XmlPartManagerBase partManager)
		{
			// START ELEMENT

			// CONTINUE READING
			// Everything else is read in child elements.
		}

		#endregion // LoadColorsElement

		#region LoadDiagonalElement

		private static void LoadDiagonalElement(XmlPartManagerBase partManager)
		{
			// Fills the Diagonal side; the diagonalUp and diagonalDown flags were already read
			// from the border element itself.
			LoadBorderSideElement(partManager,
				SpreadsheetMLMain.ReadDiagonalElement,
				b => b.Diagonal);
		}

		#endregion // LoadDiagonalElement

		#region LoadDxfElement

		/// <summary>
		/// A fresh DxfInfo is pushed so that font, numFmt, fill, alignment, border and protection
		/// children attach to this differential format instead of the shared lists.
		/// </summary>
		private static void LoadDxfElement(XmlPartManagerBase partManager)
		{
			// START ELEMENT

			// >>> check parent element
			// Nothing to check
			// <<< check parent element

			partManager.ContextStack.Push(new DxfInfo());
		}

		#endregion // LoadDxfElement

		#region LoadDxfEndElement

		private static void LoadDxfEndElement(XmlPartManagerBase partManager)
		{
			// END ELEMENT

			DxfInfo dxf = partManager.ContextStack.Get<DxfInfo>();
			// Without a DxfInfo on the stack there is nothing to convert.
			if (dxf == null)
				return;

			ObjectModelExcelDocumentManager excelDocumentManager = GetExcelDocumentManager(partManager);

			// We store a dxf as a CellFormat, which is essentially the same, but not completely
			// (e.g. fonts or number formats are different objects but have exactly the same effect).
			excelDocumentManager.LoadManager.Dxfs.Add(dxf.ToCellFormat(excelDocumentManager.LoadManager));
		}

		#endregion // LoadDxfEndElement

		#region LoadDxfsElement

		/// <summary>
		/// The dxfs wrapper has no state of its own; each dxf appends itself to Dxfs when it ends,
		/// so list positions match dxf indexes.
		/// </summary>
		private static void LoadDxfsElement(XmlPartManagerBase partManager)
		{
			// START ELEMENT

			uint? count;
			SpreadsheetMLMain.ReadDxfsElement(partManager, out count);

			// >>> check parent element
			// Since there is no relevant reference to the parent element, assume success
			// <<< check parent element
		}

		#endregion // LoadDxfsElement

		#region LoadEndElement

		/// <summary>
		/// Strict files name this side end, while others use right; both load into the Right side,
		/// so either spelling gives the same BorderInfo.
		/// </summary>
		private static void LoadEndElement(XmlPartManagerBase partManager)
		{
			// Depending on workbook conformance, either 'end' or 'right'
			LoadBorderSideElement(partManager,
				SpreadsheetMLMain.ReadEndElement,
				b => b.Right,
				ST_ConformanceClass.Strict);
		}

		#endregion // LoadEndElement

		#region LoadFgColorElement

		private static void LoadFgColorElement(XmlPartManagerBase partManager)
		{
			// START ELEMENT

			// >>> check parent element

			PatternFillInfo patternFill = partManager.ContextStack.Get<PatternFillInfo>();
			// fgColor is only meaningful inside patternFill; elsewhere it is skipped.
			if (patternFill == null)
				return;

			// <<< check parent element

			ColorInfo newColorInfo = ObjectModelCommonPartHelpers.LoadColorInfoInternal(partManager,
				SpreadsheetMLMain.ReadFgColorElement);
			patternFill.ForegroundColor = newColorInfo;
		}

		#endregion // LoadFgColorElement

		#region LoadFillElement

		/// <summary>
		/// A fill starts an empty FillInfo; its patternFill or gradientFill child fills it in.
		/// </summary>
		private static void LoadFillElement(XmlPartManagerBase partManager)
		{
			// START ELEMENT

			FillInfo fillInfo = new FillInfo();
			// The FillInfo is pushed before the dxf check, so child elements can find it whether
			// it ends up in a dxf or in the Fills list.
			partManager.ContextStack.Push(fillInfo);

			// >>> check parent element

			DxfInfo dxfInfo = partManager.ContextStack.Get<DxfInfo>();
			if (dxfInfo != null)
			{
				dxfInfo.Fill = fillInfo;
			}
			else
			{
				ObjectModelExcelDocumentManager excelDocumentManager = GetExcelDocumentManager(partManager);
				// Outside a dxf the fill is appended to Fills, in the order the fills appear in
				// the file.
				excelDocumentManager.LoadManager.Fills.Add(fillInfo);
			}

			// <<< check parent element
		}

		#endregion // LoadFillElement

		#region LoadFillsElement

		private static void LoadFillsElement(XmlPartManagerBase partManager)
		{
			// START ELEMENT

			uint? count;
			// The fills wrapper has no state of its own; each fill adds itself.
			SpreadsheetMLMain.ReadFillsElement(partManager, out count);

			// >>> check parent element
			// Since there is no relevant reference to the parent element, assume success
			// <<< check parent element
		}

		#endregion // LoadFillsElement

		#region LoadFontElement

		/// <summary>
		/// Each font element creates a WorkbookFontData bound to the workbook. Font property
		/// children fill it through the context stack, and a nested color element fills the
		/// ColorInfo pushed just after it.
		/// </summary>
		private static void LoadFontElement(XmlPartManagerBase partManager)
		{
			// START ELEMENT

			ObjectModelExcelDocumentManager excelDocumentManager = GetExcelDocumentManager(partManager);
			Workbook workbook = excelDocumentManager.Workbook;
			WorkbookFontData font = new WorkbookFontData(workbook);
			partManager.ContextStack.Push(font);

			// NESTED CHILD ELEMENT
			// color

			ColorInfo fontColorInfo = new ColorInfo();
			// The ColorInfo keeps a reference back to its font, so ParseFontInfos can later set
			// the resolved color on the right font.
			fontColorInfo.FontDataObject = font;
			partManager.ContextStack.Push(fontColorInfo);

			// >>> check parent element

			DxfInfo dxfInfo = partManager.ContextStack.Get<DxfInfo>();
			// A dxf keeps its own font and color. Only fonts outside dxfs are queued in
			// FontColorInfos, so only those become workbook fonts in ParseFontInfos.
			if (dxfInfo != null)
			{
				dxfInfo.FontColorInfo = fontColorInfo;
				dxfInfo.Font = font;
			}
			else
			{
				excelDocumentManager.LoadManager.FontColorInfos.Add(fontColorInfo);
			}

			// <<< check parent element
		}

		#endregion // LoadFontElement

		#region LoadFontsElement

		private static void LoadFontsElement(XmlPartManagerBase partManager)
		{
			// START ELEMENT

			uint? count;
			// The fonts wrapper has no state of its own; each font queues itself.
			SpreadsheetMLMain.ReadFontsElement(partManager, out count);

			// >>> check parent element
			// Since there is no relevant reference to the parent element (fonts), assume success
			// <<< check parent element
		}

		#endregion // LoadFontsElement

		#region LoadGradientFillElement

		private static void LoadGradientFillElement(XmlPartManagerBase partManager)
		{
			// START ELEMENT

			// >>> check parent element

			FillInfo fillInfo = partManager.ContextStack.Get<FillInfo>();
			// A gradientFill outside a fill element is skipped.
			if (fillInfo == null)
				return;

			// <<< check parent element

			ST_GradientType type;
			double degree, left, right, top, bottom;

			SpreadsheetMLMain.ReadGradientFillElement(partManager,
				out type, out degree,
				out left, out right, out top, out bottom);

			// The gradient type, degree and the four edge positions are stored as read; stops are
			// added by later stop elements.
			GradientFillInfo gradientInfo = new GradientFillInfo
			{
				FillType = type,
				Degree = degree,
				Left = left,
				Right = right,
				Top = top,
				Bottom = bottom
			};

			fillInfo.GradientFill = gradientInfo;

			// The GradientFillInfo is pushed so that stop children can find it with
			// ContextStack.Get.
			partManager.ContextStack.Push(gradientInfo);
		}

		#endregion // LoadGradientFillElement

		#region LoadHorizontalElement

		private static void LoadHorizontalElement(XmlPartManagerBase partManager)
		{
			// Fills the Horizontal side of the enclosing BorderInfo.
			LoadBorderSideElement(partManager,
				SpreadsheetMLMain.ReadHorizontalElement,
				b => b.Horizontal);
		}

		#endregion // LoadHorizontalElement

		#region LoadIndexedColorsElement

		/// <summary>
		/// An empty color list is pushed; each rgbColor child appends to it, and the end callback
		/// copies it into the palette.
		/// </summary>
		private static void LoadIndexedColorsElement(XmlPartManagerBase partManager)
		{
			// START ELEMENT

			partManager.ContextStack.Push(new List<Color>());
		}

		#endregion // LoadIndexedColorsElement

		#region LoadIndexedColorsEndElement

		private static void LoadIndexedColorsEndElement(XmlPartManagerBase partManager)
		{
			// END ELEMENT

			List<Color> indexedColors = partManager.ContextStack.Get<List<Color>>();
			// If the list was never pushed, the palette is left unchanged.
			if (indexedColors == null)
				return;

			var palette = GetExcelDocumentManager(partManager).Workbook.Palette;
			// The first eight loaded entries are not copied. Entry i goes to palette slot i - 8,
			// so a full list of 64 entries fills slots 0 to 55, and a list of eight or fewer
			// entries changes nothing.
			for (int i = 8; i < indexedColors.Count; i++)
				palette[i - 8] = indexedColors[i];
		}

		#endregion // LoadIndexedColorsEndElement

		#region LoadLeftElement

		private static void LoadLeftElement(XmlPartManagerBase partManager)
		{
			// Fills the Left side of the enclosing BorderInfo; the Strict spelling start is
			// handled by LoadStartElement.
			LoadBorderSideElement(partManager,
				SpreadsheetMLMain.ReadLeftElement,
				b => b.Left,
				ST_ConformanceClass.Unknown);
		}

		#endregion // LoadLeftElement

		#region LoadNumFmtElement

		private static void LoadNumFmtElement(XmlPartManagerBase partManager)
		{
			// START ELEMENT

			uint numFmtId;
			string formatCode;

			// The same numFmt element serves the numFmts section and dxf children; the two differ
			// only in how the id is mapped.
			SpreadsheetMLMain.ReadNumFmtElement(partManager, out numFmtId, out formatCode);

			// >>> check parent element

			SerializationNumberFormatInfo numberFormatInfo = new SerializationNumberFormatInfo();

			DxfInfo dxfInfo = partManager.ContextStack.Get<DxfInfo>();
			// Inside a dxf the number format is attached to the DxfInfo, and its id is converted
			// with FromDxfIndex. SaveNumFmtElement applies ToDxfIndex on the way out, so the
			// conversion is reversed when the format is saved.
			if (dxfInfo != null)
			{
				dxfInfo.NumberFormat = numberFormatInfo;
				numFmtId = WorkbookFormatCollection.FromDxfIndex(numFmtId);
			}

			// <<< check parent element

			numberFormatInfo.FormatCode = formatCode;
			numberFormatInfo.FormatId = numFmtId;

			ObjectModelExcelDocumentManager excelDocumentManager = GetExcelDocumentManager(partManager);
			Workbook workbook = excelDocumentManager.Workbook;
			// Every numFmt, whether in a dxf or not, is registered with the workbook's formats
			// under its final id and code.
			workbook.Formats.AddLoadedFormat((int)numberFormatInfo.FormatId, numberFormatInfo.FormatCode);
		}

		#endregion // LoadNumFmtElement

		#region LoadNumFmtsElement

		private static void LoadNumFmtsElement(XmlPartManagerBase partManager)
		{
			// START ELEMENT

			uint? count;
			SpreadsheetMLMain.ReadNumFmtsElement(partManager, out count);

			// >>> check parent element
			// Since there is no relevant reference to the parent element, assume success
			// <<< check parent element
		}

		#endregion // LoadNumFmtsElement

		#region LoadPatternFillElement

		private static void LoadPatternFillElement(XmlPartManagerBase partManager)
		{
			// START ELEMENT

			// >>> check parent element

			FillInfo fillInfo = partManager.ContextStack.Get<FillInfo>();
			if (fillInfo == null)
				return;

			// <<< check parent element

			ST_PatternType? st_patternType;
			// A missing patternType attribute comes back as null; ToFillPatternStyle decides what
			// that maps to.
			SpreadsheetMLMain.ReadPatternFillElement(partManager, out st_patternType);

			PatternFillInfo patternFillInfo = new PatternFillInfo();
			patternFillInfo.PatternStyle = Utilities.ToFillPatternStyle(st_patternType);

			fillInfo.PatternFill = patternFillInfo;

			// The PatternFillInfo is pushed so that fgColor and bgColor children can set its
			// colors.
			partManager.ContextStack.Push(patternFillInfo);
		}

		#endregion // LoadPatternFillElement

		#region LoadProtectionElement

		private static void LoadProtectionElement(XmlPartManagerBase partManager)
		{
			// START ELEMENT

			// >>> check parent element

			FormatInfo formatInfo = partManager.ContextStack.Get<FormatInfo>();
			DxfInfo dxfInfo = partManager.ContextStack.Get<DxfInfo>();
			// Like alignment, protection applies to a cell xf or a dxf, and is ignored when
			// neither is on the stack.
			if (formatInfo == null && dxfInfo == null)
				return;

			// <<< check parent element

			bool? locked, hidden;

			SpreadsheetMLMain.ReadProtectionElement(partManager,
				out locked, out hidden);

			// Locked and Hidden stay null when their attributes are absent, keeping "not
			// specified" apart from an explicit false.
			ProtectionInfo protectionInfo = new ProtectionInfo
			{
				Locked = locked,
				Hidden = hidden
			};

			// When both contexts are present, both receive the same ProtectionInfo instance.
			if (formatInfo != null)
				formatInfo.Protection = protectionInfo;

			if (dxfInfo != null)
				dxfInfo.Protection = protectionInfo;
		}

		#endregion // LoadProtectionElement

		#region LoadRgbColorElement

		private static void LoadRgbColorElement(XmlPartManagerBase partManager)
		{
			// START ELEMENT

			List<Color> indexedColors = partManager.ContextStack.Get<List<Color>>();
			// rgbColor is only collected inside indexedColors; elsewhere it is skipped.
			if (indexedColors == null)
				return;

			ST_UnsignedIntHex? st_rgb;
			SpreadsheetMLMain.ReadRgbColorElement(partManager, out st_rgb);
			try
			{
				// A missing rgb attribute is read as 0. The alpha byte is then forced to fully
				// opaque, so 00FF0000 becomes FF0000FF-style opaque red (0xFFFF0000), and a
				// missing value becomes opaque black (0xFF000000).
				uint value = (uint)(st_rgb ?? 0);
				value |= 0xFF000000;
				Color color = Utilities.ColorFromArgb((int)value);
				// If the conversion throws, nothing is added for this entry, so later entries each
				// sit one position lower in the list.
				indexedColors.Add(color);
			}
			catch (Exception)
			{
				// Invalid ST_UnsignedIntHex value in value attribute (rgb); ignore error
			}
		}

		#endregion // LoadRgbColorElement

		#region LoadRightElement

		private static void LoadRightElement(XmlPartManagerBase partManager)
		{
			// Fills the Right side of the enclosing BorderInfo; the Strict spelling end is handled
			// by LoadEndElement.
			LoadBorderSideElement(partManager,
				SpreadsheetMLMain.ReadRightElement,
				b => b.Right,
				ST_ConformanceClass.Unknown);
		}

		#endregion // LoadRightElement

		#region LoadStartElement

		/// <summary>
		/// The Strict spelling start loads into the Left side, the same as left.
		/// </summary>
		private static void LoadStartElement(XmlPartManagerBase partManager)
		{
			// Depending on workbook conformance, either 'start' or 'left'
			LoadBorderSideElement(partManager,
				SpreadsheetMLMain.ReadStartElement,
				b => b.Left,
				ST_ConformanceClass.Strict);
		}

		#endregion // LoadStartElement

		#region LoadStopElement

		private static void LoadStopElement(XmlPartManagerBase partManager)
		{
			// START ELEMENT

			// >>> check parent element

			GradientFillInfo gradientInfo = partManager.ContextStack.Get<GradientFillInfo>();
			// A stop outside gradientFill is skipped.
			if (gradientInfo == null)
				return;

			// <<< check parent element

			double position;

			SpreadsheetMLMain.ReadStopElement(partManager, out position);

			StopInfo stopInfo = new StopInfo
			{
				Position = position
			};

			// The stop's ColorInfo is created empty and pushed, so the nested color element fills
			// it in.
			stopInfo.ColorInfo = new ColorInfo();
			partManager.ContextStack.Push(stopInfo.ColorInfo);

			// Stops are kept in document order on the gradient.
			gradientInfo.Stops.Add(stopInfo);
		}

		#endregion // LoadStopElement

		#region LoadStyleSheetElement

		private static void LoadStyleSheetElement(XmlPartManagerBase partManager)
		{
			// START ELEMENT

			// If we do not know the conformance and find a reference to a namespace that tells us
			// this is Strict, then make sure to update the workbook conformance.
			
			if (partManager.DocumentManager.Conformance == ST_ConformanceClass.Unknown 
				&& partManager.XmlReadManager.NamespaceUriRaw == SpreadsheetMLMain.Instance.GetNamespaceUri(ST_ConformanceClass.Strict))
				partManager.DocumentManager.UpdateConformance(ST_ConformanceClass.Strict);
		}

		#endregion // LoadStyleSheetElement

		#region LoadStyleSheetEndElement

		private static void LoadStyleSheetEndElement(XmlPartManagerBase partManager)
		{
			// END ELEMENT

			WorkbookLoadManagerExcel2007 loadManager = GetExcelDocumentManager(partManager).LoadManager;
			// Fonts are resolved first, so the workbook font list and default font exist before
			// any format data is built from the load manager.
			ParseFontInfos(loadManager);
			// Style xfs are turned into format data before the cellStyle entries are processed,
			// because each style takes its FormatDataObject from CellStyleXfs by index.
			ParseFormatInfos(loadManager, loadManager.CellStyleXfs);

			// StyleInfo

            foreach (StyleInfo styleInfo in loadManager.CellStyles)
			{
				// Styles whose xf id is outside CellStyleXfs are dropped. For example, with 3
				// style xfs, an id of 3 or of -1 (from a cast of 4294967295) creates no workbook
				// style.
				if (styleInfo.CellStyleXfId > -1 &&
					styleInfo.CellStyleXfId < loadManager.CellStyleXfs.Count)
				{
					WorksheetCellFormatData cellStyleXf =
						loadManager.CellStyleXfs[styleInfo.CellStyleXfId].FormatDataObject;

					// If the builtinId was not found, we check whether this is a known built-in
					// style. Depending on the workbook it was saved with, Excel stores the styles
					// in different ways. Older files store the builtinId. If the style has the
					// same name as a built-in style, we convert it to a built-in style.

					if (!styleInfo.BuiltinId.HasValue &&
						WorkbookStyleCollection.StyleTypesByName.TryGetValue(styleInfo.Name,
						out WorkbookStyleCollection.BuiltInStyleInfo builtInStyleInfo))
					{
						// The name lookup supplies both the built-in type and its outline level,
						// so the style is then treated exactly as if builtinId had been stored.
						styleInfo.BuiltinId = (uint)builtInStyleInfo.Type;
						styleInfo.OutlineStyle = (uint)builtInStyleInfo.OutlineLevel;
					}

					WorkbookStyle newStyle;
					if (styleInfo.BuiltinId.HasValue)
					{
						// Convert.ToByte receives the nullable outline style boxed as object: a
						// missing value gives 0, and a value above 255 throws OverflowException.
						WorkbookBuiltInStyle builtInStyle =
							new WorkbookBuiltInStyle(loadManager.Workbook,
							cellStyleXf,
							(BuiltInStyleType)styleInfo.BuiltinId.Value,
							Convert.ToByte(styleInfo.OutlineStyle));

						builtInStyle.IsCustomized = styleInfo.CustomBuiltin;

						// Hidden built-in styles go to the collection's hidden set instead of the
						// visible list; user-defined styles carry no hidden handling here.
						if (styleInfo.Hidden)
							newStyle = loadManager.Workbook.Styles.AddHiddenStyle(builtInStyle);
						else
							newStyle = loadManager.Workbook.Styles.Add(builtInStyle);
					}
					else
					{
						newStyle = loadManager.Workbook.Styles.AddUserDefinedStyle(
							cellStyleXf, styleInfo.Name);
					}

					// When several styles share one xf id, each is added to the workbook, but only
					// the first is recorded in StylesByCellStyleXfId.
					if (!loadManager.StylesByCellStyleXfId.ContainsKey(styleInfo.CellStyleXfId))
						loadManager.StylesByCellStyleXfId.Add(styleInfo.CellStyleXfId,
							newStyle);
				}
			}

			// Cell xfs are parsed last, after StylesByCellStyleXfId is complete.
			ParseFormatInfos(loadManager, loadManager.CellXfs);
		}

		#endregion // LoadStyleSheetEndElement

		#region LoadTableStyleElement

		private static void LoadTableStyleElement(XmlPartManagerBase partManager)
		{
			// START ELEMENT

			string name;
			bool pivot, table;
			uint? count;

			// Both table and pivot flags are read; only the table flag decides whether a style is
			// created.
			SpreadsheetMLMain.ReadTableStyleElement(partManager,
				out name, out pivot, out table, out count);

			// >>> check parent element

			ObjectModelExcelDocumentManager excelDocumentManager = GetExcelDocumentManager(partManager);

			// While preset table styles load, no custom style is created or pushed, and nothing is
			// added to CustomTableStyles.
			if (!excelDocumentManager.LoadManager.IsLoadingPresetTableStyles)
			{
				if (table)
				{
					WorksheetTableStyle tableStyle = new WorksheetTableStyle(name, true);
					excelDocumentManager.Workbook.CustomTableStyles.Add(tableStyle);

					// The new style is pushed so that its tableStyleElement children can set
					// stripe sizes and area formats on it.
					partManager.ContextStack.Push(tableStyle);
				}
			}

			// <<< check parent element
		}

		#endregion // LoadTableStyleElement

		#region LoadTableStyleElementElement

		private static void LoadTableStyleElementElement(XmlPartManagerBase partManager)
		{
			// START ELEMENT

			// >>> check parent element
			// Not a child, we just require it

			WorksheetTableStyle tableStyle = partManager.ContextStack.Get<WorksheetTableStyle>();
			// Without a table style on the stack (for example, a pivot-only style), the area
			// element is skipped.
			if (tableStyle == null)
				return;

			// <<< check parent element

			ST_TableStyleType st_tableStyleType;
			uint size;
			uint? dxfId;
			SpreadsheetMLMain.ReadTableStyleElementElement(partManager,
				out st_tableStyleType, out size, out dxfId);

			// The schema enum value is reused numerically as an area. Values with no matching
			// WorksheetTableStyleArea member are dropped instead of being applied to a wrong area.
			WorksheetTableStyleArea area = (WorksheetTableStyleArea)st_tableStyleType;
			if (!Enum.IsDefined(typeof(WorksheetTableStyleArea), area))
				return;

			switch (area)
			{
				case WorksheetTableStyleArea.RowStripe:
					// A size of 1 is left unset, mirroring SaveTableStyleElementElement, which
					// writes 1 when no size is set. A size of 2 on a row stripe, for example, sets
					// RowStripeHeight to 2.
					if (size != 1)
						tableStyle.RowStripeHeight = (int)size;
					break;
				case WorksheetTableStyleArea.AlternateRowStripe:
					if (size != 1)
						tableStyle.AlternateRowStripeHeight = (int)size;
					break;
				case WorksheetTableStyleArea.ColumnStripe:
					if (size != 1)
						tableStyle.ColumnStripeWidth = (int)size;
					break;
				case WorksheetTableStyleArea.AlternateColumnStripe:
					if (size != 1)
						tableStyle.AlternateColumnStripeWidth = (int)size;
					break;
			}

			ObjectModelExcelDocumentManager excelDocumentManager = GetExcelDocumentManager(partManager);

			// For preset styles the dxf id is shifted down by one before the lookup. An id of 0
			// then wraps around in uint arithmetic to 4294967295, which fails the range check
			// below, so that area gets no format.
			if (excelDocumentManager.LoadManager.IsLoadingPresetTableStyles)
				dxfId = dxfId - 1;

			// The dxfs section is loaded before tableStyles, so Dxfs already holds the referenced
			// entry. An area without a dxfId, or with one outside Dxfs, gets no format.
			if (dxfId == null || dxfId.Value >= (uint)excelDocumentManager.LoadManager.Dxfs.Count)
				return;

			WorksheetCellFormatData dxfFormat = excelDocumentManager.LoadManager.Dxfs[(int)dxfId.Value];
			// For workbook styles an empty dxf adds no area format. Preset styles always get one,
			// even when empty.
			if (!dxfFormat.IsEmpty || excelDocumentManager.LoadManager.IsLoadingPresetTableStyles)
			{
				Workbook workbook = excelDocumentManager.Workbook;
				// Preset styles request their format proxy with a null workbook instead of the
				// loaded one.
				if (excelDocumentManager.LoadManager.IsLoadingPresetTableStyles)
					workbook = null;

				WorksheetTableAreaFormatProxy<WorksheetTableStyleArea> tableAreaFormat =
					tableStyle.AreaFormats.GetFormatProxy(workbook, area);

				// Only the format values that a table area accepts are copied from the dxf, one
				// value at a time, into the area's format proxy.
				foreach (CellFormatValue cellFormatValue in WorksheetCellFormatData.AllCellFormatValues)
				{
					if (WorksheetTableStyle.CanAreaFormatValueBeSet(cellFormatValue))
						Utilities.CopyCellFormatValue(
							dxfFormat, tableAreaFormat, cellFormatValue);
				}
			}
		}

		#endregion // LoadTableStyleElementElement

		#region TableStylesCollectionInfo

		/// <summary>
		/// Carries the defaultTableStyle name from the tableStyles start element to its end
		/// callback through the context stack; the default pivot style name read alongside it is
		/// not kept.
		/// </summary>
		private class TableStylesCollectionInfo
		{
			public readonly string DefaultTableStyle;

			public TableStylesCollectionInfo(
				string defaultTableStyle)
			{
				this.DefaultTableStyle = defaultTableStyle;
			}
		}

		#endregion // TableStylesCollectionInfo

		#region LoadTableStylesElement

		private static void LoadTableStylesElement(XmlPartManagerBase partManager)
		{
			// START ELEMENT

			uint? count;
			string defaultTableStyle, defaultPivotStyle;

			SpreadsheetMLMain.ReadTableStylesElement(partManager,
				out count, out defaultTableStyle, out defaultPivotStyle);

			// The info object is pushed so that LoadTableStylesEndElement can find the name after
			// all child table styles exist.
			TableStylesCollectionInfo tableStylesCollectionInfo =
				new TableStylesCollectionInfo(defaultTableStyle);
			partManager.ContextStack.Push(tableStylesCollectionInfo);
		}

		#endregion // LoadTableStylesElement

		#region LoadTableStylesEndElement

		private static void LoadTableStylesEndElement(XmlPartManagerBase partManager)
		{
			// END ELEMENT

			if (GetExcelDocumentManager(partManager).LoadManager.IsLoadingPresetTableStyles)
				return;

			// >>> check parent element
			// Used for what's next
			// <<< check parent element

			TableStylesCollectionInfo tableStylesCollectionInfo =
				partManager.ContextStack.Get<TableStylesCollectionInfo>();
			if (tableStylesCollectionInfo == null)
				return;

			Workbook workbook = GetExcelDocumentManager(partManager).Workbook;
			WorksheetTableStyle defaultTableStyle =
				workbook.GetTableStyle(tableStylesCollectionInfo.DefaultTableStyle);
			// A name that matches no table style in the workbook leaves the current default in
			// place.
			if (defaultTableStyle == null)
				return;

			workbook.DefaultTableStyle = defaultTableStyle;
		}

		#endregion // LoadTableStylesEndElement

		#region LoadTopElement

		private static void LoadTopElement(XmlPartManagerBase partManager)
		{
			// Fills the Top side of the enclosing BorderInfo.
			LoadBorderSideElement(partManager,
				SpreadsheetMLMain.ReadTopElement,
				b => b.Top);
		}

		#endregion // LoadTopElement

		#region LoadVerticalElement

		private static void LoadVerticalElement(XmlPartManagerBase partManager)
		{
			// Fills the Vertical side of the enclosing BorderInfo.
			LoadBorderSideElement(partManager,
				SpreadsheetMLMain.ReadVerticalElement,
				b => b.Vertical);
		}

		#endregion // LoadVerticalElement

		#region LoadXfElement

		private static void LoadXfElement(XmlPartManagerBase partManager)
		{
			// START ELEMENT

			// >>> check parent element

			List<FormatInfo> formatInfos = partManager.ContextStack.Get<List<FormatInfo>>();
			// An xf is only recorded inside cellStyleXfs or cellXfs, whose handlers push the
			// target list; elsewhere it is skipped.
			if (formatInfos == null)
				return;

			// <<< check parent element

			ObjectModelExcelDocumentManager excelDocumentManager
				= GetExcelDocumentManager(partManager);

			uint? numFmtId, fontId, fillId, borderId, cellStyleXfId;
			bool qp, pivotButton;
			bool? hasApplyNumberFormat, hasApplyFont, hasApplyFill, hasApplyBorder,
				hasApplyAlignment, hasApplyProtection;

			// Normally, the apply attributes are optional (and default to the opposite of the
			// containing section). However, a conformance strict schema does not allow for cell
			// styles in CellStyleXfs, but for cells in CellXfs. In byElementOpts, the definiton
			// states that the apply attributes should default to 'false' then, when obviously
			// nothing should be applied, independently of the containing section.
			bool fixed2 = formatInfos == excelDocumentManager.LoadManager.CellStyleXfs;
			// Reference equality with the load manager's CellStyleXfs list selects the section
			// default: absent apply attributes become true in cellStyleXfs and false in cellXfs.
			bool fixed3 = fixed2;

			SpreadsheetMLMain.ReadXfElement(partManager,
				out numFmtId, out fontId, out fillId, out borderId, out cellStyleXfId,
				out qp, out pivotButton,
				out hasApplyNumberFormat, out hasApplyFont, out hasApplyFill, out hasApplyBorder,
				out hasApplyAlignment, out hasApplyProtection);

			WorksheetCellFormatOptions formatOptions = WorksheetCellFormatOptions.None;
			// For example, an xf in cellXfs with only applyFont="1" gets just ApplyFontFormatting;
			// the same xf in cellStyleXfs gets all six flags, because the other absent attributes
			// fall back to true.
			if (hasApplyAlignment ?? fixed3)
				formatOptions |= WorksheetCellFormatOptions.ApplyAlignmentFormatting;
			if (hasApplyBorder ?? fixed3)
				formatOptions |= WorksheetCellFormatOptions.ApplyBorderFormatting;
			if (hasApplyFont ?? fixed3)
				formatOptions |= WorksheetCellFormatOptions.ApplyFontFormatting;
			if (hasApplyNumberFormat ?? fixed3)
				formatOptions |= WorksheetCellFormatOptions.ApplyNumberFormatting;
			if (hasApplyFill ?? fixed3)
				formatOptions |= WorksheetCellFormatOptions.ApplyFillFormatting;
			if (hasApplyProtection ?? fixed3)
				formatOptions |= WorksheetCellFormatOptions.ApplyProtectionFormatting;

			// The font, fill, border, number format and parent style ids are stored unresolved.
			// They are turned into format data later by ParseFormatInfos, once every referenced
			// list is complete.
			FormatInfo formatInfo = new FormatInfo
			{
				FormatOptions = formatOptions,
				BorderId = borderId,
				FillId = fillId,
				FontId = fontId,
				NumFmtId = numFmtId,
				PivotButton = pivotButton,
				QuotePrefix = qp,
				CellStyleXfId = cellStyleXfId
			};
			formatInfos.Add(formatInfo);

			// The FormatInfo is pushed so that alignment and protection children attach to this
			// xf.
			partManager.ContextStack.Push(formatInfo);
		}

		#endregion // LoadXfElement

		#region ParseFontInfos

		private static void ParseFontInfos(WorkbookLoadManagerExcel2007 loadManager)
		{
			// Fonts are resolved in the order their elements appeared, so positions in
			// loadManager.Fonts match the font indexes used in the file.
			foreach (ColorInfo fontColorInfo in loadManager.FontColorInfos)
			{
				WorkbookFontData font = fontColorInfo.FontDataObject;

				// Font colors are resolved only here, once the whole stylesheet, including any
				// custom palette, has been read.
				font.ColorInfo = fontColorInfo.ResolveColorInfo(loadManager);

                // The default font is the first one we add
                if (loadManager.Fonts.Count == 0)
					loadManager.Workbook.Fonts.DefaultElement = font;

				loadManager.Fonts.Add(font);
			}
		}

		#endregion // ParseFontInfos

		#region ParseFormatInfos

		private static void ParseFormatInfos(
			WorkbookLoadManagerExcel2007 loadManager,
			List<FormatInfo> formatInfos)
		{
			// Reference equality tells the style xf list apart from the cell xf list. Index 0 is
			// special in both, since the first entry of each section is treated as its default.
			bool isCellStyleXfs = formatInfos == loadManager.CellStyleXfs;
			for (int i = 0; i < formatInfos.Count; i++)
			{
				bool isCellXfsDefaultFormat = !isCellStyleXfs && i == 0;

				bool isCellStyleXfsDefaultFormat = isCellStyleXfs && i == 0;

				FormatInfo formatInfo = formatInfos[i];
				// Each FormatInfo is converted with the load manager and keeps the resulting
				// FormatDataObject. Named styles read it for style xfs, and later lookups read it
				// by position.
				formatInfo.FormatDataObject = formatInfo.CreateWorksheetCellFormatData(
					loadManager, isCellStyleXfs, isCellStyleXfsDefaultFormat);

				// The default format is the first one we add
				if (isCellXfsDefaultFormat)
					loadManager.Workbook.CellFormats.DefaultElement = formatInfo.FormatDataObject;
			}
		}

		#endregion // ParseFormatInfos

		#endregion // Static Methods

		#region Instance Methods

		#region SaveAlignmentElement

		private void SaveAlignmentElement(AlignmentInfo alignmentInfo)
		{
			// An alignment equal to the defaults is omitted entirely, so no empty alignment
			// element is written.
			if (alignmentInfo == null || alignmentInfo.IsDefault)
				return;

			SpreadsheetMLMain.WriteAlignmentElement(this,
				Utilities.ToST_HorizontalAlignment(alignmentInfo.Horizontal),
				Utilities.ToST_VerticalAlignment(alignmentInfo.Vertical),
				alignmentInfo.TextRotation,
				alignmentInfo.WrapText,
				alignmentInfo.Indent,
				alignmentInfo.RelativeIndent,
				alignmentInfo.JustifyLastLine,
				alignmentInfo.ShrinkToFit,
				alignmentInfo.ReadingOrder);
			// Each Write*Element call opens an element and the matching WriteEndElement closes it;
			// child elements must be written in between.
			this.XmlWriteManager.WriteEndElement();
		}

		#endregion // SaveAlignmentElement

		#region SaveBgColorElement

		private void SaveBgColorElement(ColorInfo colorInfo)
		{
			ObjectModelCommonPartHelpers.SaveColorInfo(
				this, colorInfo, SpreadsheetMLMain.WriteBgColorElement);
		}

		#endregion // SaveBgColorElement

		#region SaveBorderElement

		private void SaveBorderElement(BorderInfo borderInfo)
		{
			if (borderInfo == null)
				return;

			// Sides are written in a fixed order: start or left, end or right, top, bottom, then
			// diagonal. Horizontal and vertical are not written for a border.
			SpreadsheetMLMain.WriteBorderElement(this,
				borderInfo.DiagonalUp, borderInfo.DiagonalDown, borderInfo.Outline);

			this.SaveStartElement(borderInfo.Left);
			this.SaveEndElement(borderInfo.Right);
			this.SaveTopElement(borderInfo.Top);
			this.SaveBottomElement(borderInfo.Bottom);
			this.SaveDiagonalElement(borderInfo.Diagonal);

			this.XmlWriteManager.WriteEndElement();
		}

		#endregion // SaveBorderElement

		#region SaveBordersElement

		private void SaveBordersElement(WorkbookSaveManagerExcel2007 saveManager)
		{
			// The count attribute is the list length, so it always matches the number of border
			// children written.
			SpreadsheetMLMain.WriteBordersElement(this,
				(uint)saveManager.Borders.Count);

			saveManager.Borders.ForEach(this.SaveBorderElement);

			this.XmlWriteManager.WriteEndElement();
		}

		#endregion // SaveBordersElement

		#region SaveBorderSideElement

		private void SaveBorderSideElement(
			BorderStyleInfo borderStyleInfo,
			Action<XmlPartManagerBase, ST_BorderStyle> saveBorderElement)
		{
			// Every side is written, even one with no line style; ToST_BorderStyle decides which
			// schema value that becomes.
			saveBorderElement(this, Utilities.ToST_BorderStyle(borderStyleInfo.BorderStyle));

			ObjectModelCommonPartHelpers.SaveColorInfo(
				this, borderStyleInfo.ColorInfo, SpreadsheetMLMain.WriteColorElement);

			this.XmlWriteManager.WriteEndElement();
		}

		#endregion // SaveBorderSideElement

		#region SaveBottomElement

		private void SaveBottomElement(BorderStyleInfo borderStyleInfo)
		{
			this.SaveBorderSideElement(borderStyleInfo,
				SpreadsheetMLMain.WriteBottomElement);
		}

		#endregion // SaveBottomElement

		#region SaveCellStyleElement

		private void SaveCellStyleElement(StyleInfo styleInfo)
		{
			// The int CellStyleXfId is cast to uint for the attribute.
			SpreadsheetMLMain.WriteCellStyleElement(this,
				(uint)styleInfo.CellStyleXfId, styleInfo.Name,
				styleInfo.BuiltinId, styleInfo.OutlineStyle, styleInfo.Hidden,
				styleInfo.CustomBuiltin);
			this.XmlWriteManager.WriteEndElement();
		}

		#endregion // SaveCellStyleElement

		#region SaveCellStylesElement

		private void SaveCellStylesElement(WorkbookSaveManagerExcel2007 saveManager)
		{
			SpreadsheetMLMain.WriteCellStylesElement(this,
				(uint)saveManager.CellStyles.Count);

			saveManager.CellStyles.ForEach(this.SaveCellStyleElement);

			this.XmlWriteManager.WriteEndElement();
		}

		#endregion // SaveCellStylesElement

		#region SaveCellStyleXfsElement

        private void SaveCellStyleXfsElement(WorkbookSaveManagerExcel2007 saveManager)
        {
			SpreadsheetMLMain.WriteCellStyleXfsElement(this,
                    (uint)saveManager.CellStyleXfs.Count);

            // Style xfs are written with isStyleXf true, so their apply attributes are written
            // only where they differ from the style section default.
            saveManager.CellStyleXfs.ForEach(f => this.SaveXfElement(f, true));

            this.XmlWriteManager.WriteEndElement();
        }

		#endregion // SaveCellStyleXfsElement

		#region SaveCellXfsElement

		private void SaveCellXfsElement(WorkbookSaveManagerExcel2007 saveManager)
		{
			SpreadsheetMLMain.WriteCellXfsElement(this,
				(uint)saveManager.CellXfs.Count);
				
			// Cell xfs are written with isStyleXf false, the opposite default from style xfs.
			saveManager.CellXfs.ForEach(f => this.SaveXfElement(f, false));

			this.XmlWriteManager.WriteEndElement();
		}

		#endregion // SaveCellXfsElement

		#region SaveColorsElement

		private void SaveColorsElement()
		{
			// Save only if different from default

			var workbook = this.ExcelDocumentManager.Workbook;
			// A palette that is not custom produces no colors element at all.
			if (!workbook.Palette.IsCustom)
				return;

			SpreadsheetMLMain.WriteColorsElement(this);

			this.SaveIndexedColorsElement();

			this.XmlWriteManager.WriteEndElement();
		}

		#endregion // SaveColorsElement

		#region SaveDiagonalElement

		private void SaveDiagonalElement(BorderStyleInfo borderStyleInfo)
		{
			this.SaveBorderSideElement(borderStyleInfo,
				SpreadsheetMLMain.WriteDiagonalElement);
		}
		#endregion // SaveDiagonalElement

		#region SaveDxfElement

		private void SaveDxfElement(WorkbookSaveManagerExcel2007 saveManager, WorksheetCellFormatData dxf)
		{
			// DxfInfo splits the cell format data into the font, number format, fill, alignment,
			// border and protection parts written below; parts it leaves null are skipped by their
			// writers.
			DxfInfo dxfInfo = new DxfInfo(saveManager, dxf);

			SpreadsheetMLMain.WriteDxfElement(this);

			ObjectModelCommonPartHelpers.SaveFontElement(this, dxfInfo.Font);
			// The dxf number format id passes through ToDxfIndex, the reverse of FromDxfIndex on
			// load.
			this.SaveNumFmtElement(dxfInfo.NumberFormat, true);
			this.SaveFillElement(dxfInfo.Fill);
			this.SaveAlignmentElement(dxfInfo.Alignment);
			this.SaveBorderElement(dxfInfo.Border);
			this.SaveProtectionElement(dxfInfo.Protection);

			this.XmlWriteManager.WriteEndElement();
		}
		#endregion // SaveDxfElement

		#region SaveDxfsElement

		private void SaveDxfsElement(WorkbookSaveManagerExcel2007 saveManager)
		{
			SpreadsheetMLMain.WriteDxfsElement(this,
				(uint)saveManager.Dxfs.Count);

			// Dxfs are written in list order, so each dxf's position is the dxfId that table style
			// elements refer to.
			saveManager.Dxfs.ForEach(d => this.SaveDxfElement(saveManager, d));

			this.XmlWriteManager.WriteEndElement();
		}

		#endregion // SaveDxfsElement

		#region SaveEndElement

		private void SaveEndElement(BorderStyleInfo borderStyleInfo)
		{
			// Depending on workbook conformance, either 'end' or 'right'
			switch (this.DocumentManager.Conformance)
			{
				case ST_ConformanceClass.Unknown:
					this.SaveBorderSideElement(borderStyleInfo,
						SpreadsheetMLMain.WriteRightElement);
					break;
				default:
					this.SaveBorderSideElement(borderStyleInfo,
						SpreadsheetMLMain.WriteEndElement);
					break;
			}
		}

		#endregion // SaveEndElement

		#region SaveFgColorElement

		private void SaveFgColorElement(ColorInfo colorInfo)
		{
			ObjectModelCommonPartHelpers.SaveColorInfo(
				this, colorInfo, SpreadsheetMLMain.WriteFgColorElement);
		}

		#endregion // SaveFgColorElement

		#region SaveFillElement

		private void SaveFillElement(FillInfo fillInfo)
		{
			if (fillInfo == null)
				return;

			SpreadsheetMLMain.WriteFillElement(this);

			// The pattern is written before the gradient; either may be null and is then skipped.
			this.SavePatternFillElement(fillInfo.PatternFill);
			this.SaveGradientFillElement(fillInfo.GradientFill);

			this.XmlWriteManager.WriteEndElement();
		}

		#endregion // SaveFillElement

		#region SaveFillsElement

		private void SaveFillsElement(WorkbookSaveManagerExcel2007 saveManager)
		{
			SpreadsheetMLMain.WriteFillsElement(this,
				(uint)saveManager.Fills.Count);

			saveManager.Fills.ForEach(this.SaveFillElement);

			this.XmlWriteManager.WriteEndElement();
		}

		#endregion // SaveFillsElement

		#region SaveGradientFillElement

		private void SaveGradientFillElement(GradientFillInfo gradientFillInfo)
		{
			if (gradientFillInfo == null)
				return;

			SpreadsheetMLMain.WriteGradientFillElement(this,
				gradientFillInfo.FillType, gradientFillInfo.Degree,
				gradientFillInfo.Left, gradientFillInfo.Right, gradientFillInfo.Top, gradientFillInfo.Bottom);

			gradientFillInfo.Stops.ForEach(this.SaveStopElement);

			this.XmlWriteManager.WriteEndElement();
		}

		#endregion // SaveGradientFillElement

		#region SaveHorizontalElement

		private void SaveHorizontalElement()
		{
			// Writes a horizontal border side with style none and no color child.
			SpreadsheetMLMain.WriteHorizontalElement(this, ST_BorderStyle.none);
			this.XmlWriteManager.WriteEndElement();
		}

		#endregion // SaveHorizontalElement

		#region SaveIndexedColorsElement

		private void SaveIndexedColorsElement()
		{
			SpreadsheetMLMain.WriteIndexedColorsElement(this);

			var palette = this.ExcelDocumentManager.Workbook.Palette;
			// All 64 entries are written by absolute index, not by palette slot.
			for (int i = 0; i < 64; i++)
				this.SaveRgbColorElement(palette.GetColorAtAbsoluteIndex(i));

			this.XmlWriteManager.WriteEndElement();
		}

		#endregion // SaveIndexedColorsElement

		#region SaveNumFmtElement

		private void SaveNumFmtElement(
			SerializationNumberFormatInfo numberFormatInfo, bool isDxfInfo)
		{
			if (numberFormatInfo == null)
				return;

			// The id is copied into a local, so the dxf mapping does not change the stored
			// FormatId.
			uint numFmtId = numberFormatInfo.FormatId;
			if (isDxfInfo)
				numFmtId = WorkbookFormatCollection.ToDxfIndex(numFmtId);

			SpreadsheetMLMain.WriteNumFmtElement(this,
				numFmtId, numberFormatInfo.FormatCode);
			this.XmlWriteManager.WriteEndElement();
		}

		#endregion // SaveNumFmtElement

		#region SaveNumFmtsElement

		private void SaveNumFmtsElement(WorkbookSaveManagerExcel2007 saveManager)
		{
			int numberFormatCount = saveManager.NumberFormats.Count;
			// With no custom number formats, the numFmts element is left out entirely.
			if (numberFormatCount == 0)
				return;

			SpreadsheetMLMain.WriteNumFmtsElement(this,
				(uint)numberFormatCount);

			saveManager.NumberFormats.ForEach(
				n => this.SaveNumFmtElement(n, false));

			this.XmlWriteManager.WriteEndElement();
		}

		#endregion // SaveNumFmtsElement

		#region SavePatternFillElement

		private void SavePatternFillElement(PatternFillInfo patternFillInfo)
		{
			if (patternFillInfo == null)
				return;

			SpreadsheetMLMain.WritePatternFillElement(this,
				Utilities.ToST_PatternType(patternFillInfo.PatternStyle));

			// The foreground color is written before the background color. SaveColorInfo receives
			// the ColorInfo as it is, including null.
			this.SaveFgColorElement(patternFillInfo.ForegroundColor);
			this.SaveBgColorElement(patternFillInfo.BackgroundColor);

			this.XmlWriteManager.WriteEndElement();
		}

		#endregion // SavePatternFillElement

		#region SaveProtectionElement

		private void SaveProtectionElement(ProtectionInfo protectionInfo)
		{
			// Protection equal to the defaults is omitted, like alignment.
			if (protectionInfo == null || protectionInfo.IsDefault)
				return;

			SpreadsheetMLMain.WriteProtectionElement(this,
				protectionInfo.Locked, protectionInfo.Hidden);
			this.XmlWriteManager.WriteEndElement();
		}

		#endregion // SaveProtectionElement

		#region SaveRgbColorElement

		private void SaveRgbColorElement(Color color)
		{
			uint alphaRed = (uint)Utilities.ColorToArgb(color);
			// The alpha byte is cleared before writing, so 0xFF336699 is written as 0x00336699. On
			// load, LoadRgbColorElement sets it back to opaque.
			alphaRed &= 0x00FFFFFF;

			SpreadsheetMLMain.WriteRgbColorElement(this,
				new ST_UnsignedIntHex(alphaRed));
			this.XmlWriteManager.WriteEndElement();
		}

		#endregion // SaveRgbColorElement

		#region SaveRightAndLeftElement

		private void SaveStartElement(BorderStyleInfo borderStyleInfo)
		{
			// Depending on workbook conformance, either 'start' or 'left'
			switch (this.DocumentManager.Conformance)
			{
				case ST_ConformanceClass.Unknown:
					this.SaveBorderSideElement(borderStyleInfo,
						SpreadsheetMLMain.WriteLeftElement);
					break;
				default:
					this.SaveBorderSideElement(borderStyleInfo,
						SpreadsheetMLMain.WriteStartElement);
					break;
			}
		}

		#endregion // SaveRightAndLeftElement

		#region SaveStopElement

		private void SaveStopElement(StopInfo stopInfo)
		{
			SpreadsheetMLMain.WriteStopElement(this, stopInfo.Position);

			ObjectModelCommonPartHelpers.SaveColorInfo(
				this, stopInfo.ColorInfo, SpreadsheetMLMain.WriteColorElement);

			this.XmlWriteManager.WriteEndElement();
		}

		#endregion // SaveStopElement

		#region SaveStyleSheetElement

		private void SaveStyleSheetElement(WorkbookSaveManagerExcel2007 saveManager)
		{
			SpreadsheetMLMain.WriteStyleSheetElement(this);

			// Children are written in this fixed order, with numFmts first and colors last; each
			// section writer reads its own list from the save manager.
			this.SaveNumFmtsElement(saveManager);
			this.SaveFontsElement(saveManager);
			this.SaveFillsElement(saveManager);
			this.SaveBordersElement(saveManager);
			this.SaveCellStyleXfsElement(saveManager);
			this.SaveCellXfsElement(saveManager);
			this.SaveCellStylesElement(saveManager);
			this.SaveDxfsElement(saveManager);
			this.SaveTableStylesElement(saveManager);
			this.SaveColorsElement();

			this.XmlWriteManager.WriteEndElement();
		}

		#endregion // SaveStyleSheetElement

		#region SaveTableStyleElement

		private void SaveTableStyleElement(WorkbookSaveManagerExcel2007 saveManager, WorksheetTableStyle tableStyle)
		{
			// The sorted list orders the area entries by area value, and its count becomes the
			// tableStyle count attribute.
			SortedList<WorksheetTableStyleArea, uint> areaDxfIds =
				saveManager.GetTableStyleDxfIds(tableStyle);
			// Every custom style is written with both the pivot and table flags set to true.
			SpreadsheetMLMain.WriteTableStyleElement(this,
				tableStyle.Name, true, true, (uint)areaDxfIds.Count);

			Utilities.ForEach(areaDxfIds, p => this.SaveTableStyleElementElement(tableStyle, p));

			this.XmlWriteManager.WriteEndElement();
		}

		#endregion // SaveTableStyleElement

		#region SaveTableStyleElementElement

		private void SaveTableStyleElementElement(
			WorksheetTableStyle tableStyle,
			KeyValuePair<WorksheetTableStyleArea, uint> areaDxfId)
		{
			SpreadsheetMLMain.WriteTableStyleElementElement(this,
				Utilities.ToST_TableStyleType(areaDxfId.Key),
				tableStyle.GetAreaSize(areaDxfId.Key) ?? 1, areaDxfId.Value);
			this.XmlWriteManager.WriteEndElement();
		}

		#endregion // SaveTableStyleElementElement

		#region SaveTableStylesElement

		private void SaveTableStylesElement(WorkbookSaveManagerExcel2007 saveManager)
		{
			Workbook workbook = this.ExcelDocumentManager.Workbook;
			CustomTableStyleCollection customTableStyles = workbook.CustomTableStyles;

			// The workbook's default table style name is written, together with a fixed default
			// pivot style name.
			SpreadsheetMLMain.WriteTableStylesElement(this,
				(uint)customTableStyles.Count, workbook.DefaultTableStyle.Name,
				"PivotStyleLight16");

			Utilities.ForEach(customTableStyles, s => this.SaveTableStyleElement(saveManager, s));

			this.XmlWriteManager.WriteEndElement();
		}

		#endregion // SaveTableStylesElement

		#region SaveTopElement

		private void SaveTopElement(BorderStyleInfo borderStyleInfo)
		{
			this.SaveBorderSideElement(borderStyleInfo,
				SpreadsheetMLMain.WriteTopElement);
		}
		#endregion // SaveTopElement

		#region SaveVerticalElement

		private void SaveVerticalElement()
		{
			// Writes a vertical border side with style none and no color child.
			SpreadsheetMLMain.WriteVerticalElement(this, ST_BorderStyle.none);
			this.XmlWriteManager.WriteEndElement();
		}

		#endregion // SaveVerticalElement

		#region SaveXfElement

		private void SaveXfElement(FormatInfo formatInfo, bool isStyleXf)
		{
			bool applyAlignment = Utilities.TestFlag(formatInfo.FormatOptions,
				WorksheetCellFormatOptions.ApplyAlignmentFormatting);
			bool applyBorder = Utilities.TestFlag(formatInfo.FormatOptions,
				WorksheetCellFormatOptions.ApplyBorderFormatting);
			bool applyFill = Utilities.TestFlag(formatInfo.FormatOptions,
				WorksheetCellFormatOptions.ApplyFillFormatting);
			bool applyFont = Utilities.TestFlag(formatInfo.FormatOptions,
				WorksheetCellFormatOptions.ApplyFontFormatting);
			bool applyNumberFormat = Utilities.TestFlag(formatInfo.FormatOptions,
				WorksheetCellFormatOptions.ApplyNumberFormatting);
			bool applyProtection = Utilities.TestFlag(formatInfo.FormatOptions,
				WorksheetCellFormatOptions.ApplyProtectionFormatting);

			// As per the definition of the element, default value for apply attributes is the opposite of the
			// corresponding section
			// In byElementOpts, the definiton states that the apply attributes should default to 'false'
			// when obviously nothing should be applied, independently of the containing section.
			bool documentDefault = isStyleXf;

			// An apply attribute is written only when it differs from the section default. In
			// cellXfs, for example, applyFont true is written as true, while applyFill false is
			// omitted and reloads as false through the same default.
			SpreadsheetMLMain.WriteXfElement(this,
				formatInfo.NumFmtId, formatInfo.FontId, formatInfo.FillId, formatInfo.BorderId,
				formatInfo.CellStyleXfId, formatInfo.QuotePrefix, formatInfo.PivotButton,
				applyNumberFormat != documentDefault ? (bool?)applyNumberFormat : null,
				applyFont != documentDefault ? (bool?)applyFont : null,
				applyFill != documentDefault ? (bool?)applyFill : null,
				applyBorder != documentDefault ? (bool?)applyBorder : null,
				applyAlignment != documentDefault ? (bool?)applyAlignment : null,
				applyProtection != documentDefault ? (bool?)applyProtection : null);

			// Alignment and protection are written as children of the xf, after its attributes and
			// before the element is closed.
			this.SaveAlignmentElement(formatInfo.Alignment);
			this.SaveProtectionElement(formatInfo.Protection);

			this.XmlWriteManager.WriteEndElement();
		}

		#endregion // SaveXfElement

		#endregion // Instance Methods

		#endregion // Methods
	}
}
