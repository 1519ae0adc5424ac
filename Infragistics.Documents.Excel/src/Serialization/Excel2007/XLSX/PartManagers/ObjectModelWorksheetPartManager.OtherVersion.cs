/*
 * Reads and writes a worksheet part of an Excel 2007-and-later package, mapping its SpreadsheetML
 * elements to and from the Worksheet object model. On load, the constructor registers one callback
 * per element name, and the base XML reader calls them as elements are read. The callbacks pass
 * data through the ContextStack: worksheet pushes PrintOptions, row pushes the WorksheetRow, c
 * pushes its cell type, and dataValidation pushes its rule and base cell. They also share fields
 * of the single instance, such as _worksheet, _currentColumnIndex and _sharedFormulas. On save,
 * SaveCore first creates the dependent parts to get their relationship ids, then
 * SaveWorksheetElement writes the child elements in a fixed sequence.
 */
namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Text.RegularExpressions;
	using Infragistics.Documents.Core;
	using Infragistics.Documents.Core.Packaging;
	using Infragistics.Documents.Excel.FormulaUtilities;
	using Infragistics.Documents.Excel.FormulaUtilities.CalcEngine;
	using Infragistics.Documents.OfficeOpenXml;
	using Infragistics.Documents.OfficeOpenXml.Core;
	using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
	using Infragistics.Documents.OfficeOpenXml.Excel;
	using Infragistics.Documents.OfficeOpenXml.Excel.PartManagers;
	using NamespaceDefinitions = Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions;


	/// <summary>
	/// This class defines the format for a worksheet part that uses the object model.
	/// </summary>
	internal sealed class ObjectModelWorksheetPartManager : WorksheetPartManager
	{
		#region Delegates

		/// <summary>
		/// Signature shared by the formula1 and formula2 readers, so that LoadCT_FormulaElement can
		/// use one body for both and only swap the reader and the setter it is given.
		/// </summary>
		private delegate void ReadCT_FormulaElementCallback(XmlPartManagerBase partManager, out string value);

		#endregion // Delegates

		#region Constants

		/// <summary>
		/// ParseShapeId accepts only VML shape ids that start with this prefix. Its eight
		/// characters are exactly what the Substring(8) call strips before the number is parsed.
		/// </summary>
		public const string CommentShapeIdPrefix = "_x0000_s";

		#endregion // Constants

		#region Private Data Fields

		/// <summary>
		/// Filled by PopulateLegacyShapeAndControlCollections during save with the legacy shapes
		/// whose control data has the ActiveX content type. SaveControlsElement writes one control
		/// element per entry, so it must be populated before SaveWorksheetElement runs.
		/// </summary>
		private List<UnknownShape> _controlShapesInCurrentWorksheet;
		/// <summary>
		/// Column of the c element being read. LoadCElement sets it, and the f, v and is callbacks
		/// read it, because those children carry no address of their own and must target the cell
		/// opened last.
		/// </summary>
		private short _currentColumnIndex;
		/// <summary>
		/// Escape token that stands for a line break in data validation prompt and error
		/// descriptions. DataValidationEscapeDescription writes it and
		/// DataValidationUnescapeDescription reads it back.
		/// </summary>
		private const string DescriptionNewline = "_x000a_";

		/// <summary>
		/// Captured from the workbook in SaveCore. GetColumnString formats column letters with it,
		/// so it only holds a meaningful value while a save is in progress.
		/// </summary>
		private WorkbookFormat _currentFormatDuringSave;
		/// <summary>
		/// Comment shapes from the serialization cache plus unknown shapes that carry VML data.
		/// When it is non-empty, SaveCore creates a VML drawing part from it and gets the
		/// legacyDrawing relationship id.
		/// </summary>
		private List<WorksheetShape> _legacyShapesInCurrentWorksheet;
		/// <summary>
		/// Maps a shared-formula index (si) to the formula as it was applied to the cell that
		/// defined it. Later cells that reuse the same si look the formula up here. LoadCore resets
		/// it for each worksheet, so indexes never leak between sheets.
		/// </summary>
		private Dictionary<int, Formula> _sharedFormulas;
		/// <summary>
		/// Worksheet being loaded or saved. LoadCore and SaveCore overwrite it, and every instance
		/// callback reads it. Because the manager is a single static instance, only one worksheet
		/// is processed at a time.
		/// </summary>
		private Worksheet _worksheet;

		#endregion Private Data Fields

		#region Constructor

		/// <summary>
		/// Private so that only the static Instance exists. The registration table built here is
		/// therefore shared by every worksheet part the document manager loads.
		/// </summary>
		private ObjectModelWorksheetPartManager()
			: base()
		{
			// Element-loaded callbacks run when an element's start tag and attributes have been
			// read. Children-loaded callbacks, registered below for is and worksheet, run after
			// all of the element's children have been processed.
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.brk.Name, LoadBrkElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.c.Name, LoadCElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.colBreaks.Name, LoadColBreaksElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.col.Name, LoadColElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.cols.Name, LoadColsElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.control.Name, LoadControlElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.controlPr.Name, LoadControlPrElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.controls.Name, LoadControlsElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.customSheetView.Name, LoadCustomSheetViewElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.customSheetViews.Name, LoadCustomSheetViewsElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.dataValidation.Name, LoadDataValidationElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.dataValidations.Name, LoadDataValidationsElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.dimension.Name, LoadDimensionElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.drawing.Name, LoadDrawingElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.ext.Name, LoadExtElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.extLst.Name, LoadExtLstElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.f.Name, LoadFElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.formula1.Name, LoadFormula1Element);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.formula2.Name, LoadFormula2Element);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.headerFooter.Name, LoadHeaderFooterElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.@is.Name, LoadIsElement);
			// Runs after the rich-text children of the is element have been read into the
			// FormattedStringElement that LoadIsElement pushed, so the inline string is complete
			// when it is written to the cell.
			this.RegisterOnChildrenLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.@is.Name, LoadIsEndElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.legacyDrawing.Name, LoadLegacyDrawingElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.legacyDrawingHF.Name, LoadLegacyDrawingHFElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.mergeCell.Name, LoadMergeCellElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.mergeCells.Name, LoadMergeCellsElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.oddFooter.Name, LoadOddFooterElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.oddHeader.Name, LoadOddHeaderElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.outlinePr.Name, LoadOutlinePrElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.pageMargins.Name, LoadPageMarginsElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.pageSetup.Name, LoadPageSetupElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.pageSetUpPr.Name, LoadPageSetUpPrElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.pane.Name, LoadPaneElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.picture.Name, LoadPictureElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.printOptions.Name, LoadPrintOptionsElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.row.Name, LoadRowElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.rowBreaks.Name, LoadRowBreaksElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.sheetCalcPr.Name, LoadSheetCalcPrElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.sheetData.Name, LoadSheetDataElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.sheetFormatPr.Name, LoadSheetFormatPrElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.sheetPr.Name, LoadSheetPrElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.sheetProtection.Name, LoadSheetProtectionElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.sheetView.Name, LoadSheetViewElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.sheetViews.Name, LoadSheetViewsElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.tabColor.Name, LoadTabColorElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.tablePart.Name, LoadTablePartElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.tableParts.Name, LoadTablePartsElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.v.Name, LoadVElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.worksheet.Name, LoadWorksheetElement);
			// Runs once the whole worksheet has been read, so shape cleanup sees every shape
			// attached by the drawing, legacy drawing and control callbacks.
			this.RegisterOnChildrenLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.worksheet.Name, LoadWorksheetEndElement);
			// These two elements live in the 2009 namespace. They are only reached when
			// ShouldLoadChildren lets the enclosing ext element's children load.
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetML2009Main.slicer.Name, LoadSlicerElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetML2009Main.slicerList.Name, LoadSlicerListElement);

            // Adds the callbacks for formatted-string runs and shape anchors that this part shares
            // with other part managers, on top of the worksheet-specific table above.
            ObjectModelCommonPartHelpers.RegisterFormattedStringElementCallbacks(this);
            ObjectModelCommonPartHelpers.RegisterShapeAnchorElementCallbacks(this);
        } // ObjectModelWorksheetPartManager()

		#endregion Constructor

		#region Instance

		/// <summary>
		/// Gets an instance of the class.
		/// </summary>
		public static readonly ObjectModelWorksheetPartManager Instance = new ObjectModelWorksheetPartManager();

		#endregion // Instance

		#region Base Overrides

        #region LoadCore

        /// <summary>
        /// Prepares per-worksheet load state and locates the target worksheet before the base class
        /// parses the XML. If the load manager has no worksheet registered for this part's URI, it
        /// returns null and none of the element callbacks run.
        /// </summary>
        protected override object LoadCore()
		{
			// A fresh dictionary per part, so shared-formula indexes from a previously loaded
			// sheet cannot be matched by this one.
			_sharedFormulas = new Dictionary<int, Formula>();

            var documentManager = this.ExcelDocumentManager;
            var worksheetPartUri = documentManager.ActivePart.Uri.ToString();
            // The load manager keys worksheets by their part URI string. That URI must match the
            // one registered while the workbook part was read.
            _worksheet = documentManager.LoadManager.GetWorksheet(worksheetPartUri);

			if (_worksheet == null)
				return null;

			// Only now does the base class parse the XML. Every callback that reads _worksheet
			// depends on the assignment above having happened first.
			return base.LoadCore();
		} // LoadCore() 

		#endregion // LoadCore

        #region SaveCore
		/// <summary>
		/// Writes one worksheet part. The context must be a Worksheet, or nothing is written.
		/// Dependent parts are created first, because their relationship ids must exist before the
		/// worksheet XML refers to them. The order is: legacy collections, image background,
		/// drawing, comments, VML drawings, tables, pivot tables, and finally the worksheet element
		/// itself.
		/// </summary>
		protected override void SaveCore(object context)
		{
			Worksheet worksheet = context as Worksheet;

			if (worksheet == null)
				return;

			_worksheet = worksheet;

			// Stored before any element is written, because GetColumnString uses it for every cell
			// reference in sheetData.
			_currentFormatDuringSave = _worksheet.Workbook.CurrentFormat;

            ObjectModelExcelDocumentManager documentManager = this.ExcelDocumentManager;
            WorkbookSaveManagerExcel2007 saveManager = documentManager.SaveManager;
            WorksheetSerializationCache worksheetCache = saveManager.GetSerializationCache(worksheet);

			// Must run before the legacy-shape count check and before SaveControlsElement. Both
			// read the lists that this call rebuilds.
			this.PopulateLegacyShapeAndControlCollections(worksheet, worksheetCache);

			// A drawing part is needed only if at least one shape resolves for saving. The loop
			// stops at the first resolved shape, so for a sheet with 100 shapes where the first
			// resolves, only one lookup is made.
			bool shapesExist = false;
            for (int i = 0; i < worksheet.Shapes.Count; i++)
            {
				WorksheetShape resolvedShape = saveManager.GetResolvedShape(worksheet.Shapes[i]);
				if (resolvedShape != null)
				{
					shapesExist = true;
					break;
				}
			}

            // Starts with all ids null. Each CreatePart call below fills an id through an out
            // parameter, and the Save* methods skip any element whose id stayed null.
            WorksheetRelationships relationships = new WorksheetRelationships();

            // The background image id goes into the serialization cache instead of the
            // relationships struct. SavePictureElement later reads it from there.
            if (worksheet.ImageBackground != null)
                documentManager.CreateImagePart(worksheet.ImageBackground, worksheet.PreferredImageBackgroundFormat, out worksheetCache.ImageBackgroundId, null);

			if (shapesExist)
				documentManager.CreatePart(ObjectModelDrawingPartManager.Instance, worksheet, out relationships.DrawingRelationshipId, null);

            // The comments part gets no id here. Its relationship is found by type when the part
            // is read back, as in LoadLegacyDrawingElement.
            if (worksheetCache.CommentShapes.Count > 0)
				documentManager.CreatePart(ObjectModelCommentsPartManager.Instance, worksheet, null);

			if (_legacyShapesInCurrentWorksheet.Count > 0)
			{
				// Comments and unknown shapes with VML data go into one VML drawing part. Its id
				// is written as the legacyDrawing element.
				documentManager.CreatePart(ObjectModelVmlDrawingPartManager.Instance, _legacyShapesInCurrentWorksheet, out relationships.LegacyDrawingRelationshipId, null);
			}

			if (worksheet.LegacyDrawingHFInfo != null)
			{
				// Header/footer VML content is saved as a separate VML part with its own
				// relationship id.
				documentManager.CreatePart(ObjectModelVmlDrawingPartManager.Instance, worksheet.LegacyDrawingHFInfo, out relationships.LegacyDrawingHFRelationshipId, null);
			}

            // Creating table parts here registers a relationship per table on the active part.
            // SaveTablePartElement later looks those relationships up by table object.
            for (int i = 0; i < worksheet.Tables.Count; i++)
				documentManager.CreatePart(ObjectModelTablePartManager.Instance, worksheet.Tables[i], null);

            foreach (var pivotTableInfo in worksheet.GetPivotTables())
                documentManager.CreatePart(ObjectModelPivotTablePartManager.Instance, pivotTableInfo, null);

			// Written last, so that every relationship id and cache entry produced above is
			// available while the XML is emitted.
			this.SaveWorksheetElement(saveManager, ref relationships);
		} // SaveCore()

       #endregion // SaveCore

        #region ShouldLoadChildren

        /// <summary>
        /// Decides whether the children of an element are processed. An ext element's children are
        /// loaded only when its uri is the one SaveExtElement_SlicerList writes around the slicer
        /// list. Children of any other extension are skipped, and every other element name falls
        /// through to the base rule.
        /// </summary>
        public override bool ShouldLoadChildren(string strictElementName)
		{
            switch (strictElementName)
            {
                case NamespaceDefinitions.SpreadsheetMLMain.ext.Name:
                    string uri;
                    // Reads the uri attribute of the ext element being inspected. The same read
                    // happens again in LoadExtElement when the element is loaded.
                    NamespaceDefinitions.SpreadsheetMLMain.ReadExtElement(this, out uri);
                    switch (uri)
                    {
                        case "{A8765BA9-456A-4dab-B4F3-ACF838C121DE}":
                            return true;
                        default:
                            return false;
                    }

                default:
                    return base.ShouldLoadChildren(strictElementName);
            }
		} // ShouldLoadChildren()

       #endregion // ShouldLoadChildren

		#endregion // Base Overrides

		#region Other

		#region ApplyLegacyShapeData

		/// <summary>
		/// Copies VML-only data onto a shape: visibility, positioning mode, anchor cells with
		/// in-cell offsets, and the shape id. It is used for both comments and unknown shapes, and
		/// it needs _worksheet to resolve cells and measure cell sizes.
		/// </summary>
		private void ApplyLegacyShapeData(WorksheetShape shape, LegacyShapeData shapeData)
		{
			// VML stores the visibility in the style attribute.
			string style = shapeData.Style;
			// With no style attribute, the shape's Visible value is left as it was. With a style
			// that has no visibility entry, the shape becomes visible.
			if (style != null)
			{
				bool hidden = false;
				int visibilityIndex = style.IndexOf("visibility:");

				if (visibilityIndex >= 0)
				{
					int hiddenIndex = visibilityIndex + "visibility:".Length;
					// Compares the text right after "visibility:". For example,
					// "position:absolute;visibility:hidden" yields hidden, and
					// "visibility:visible" leaves hidden false.
					string hiddenString = string.Compare(style, hiddenIndex, "hidden", 0, "hidden".Length) == 0 ? "hidden" : null;

					if (hiddenString != null)
						hidden = true;

				} // end if (visibilityIndex >= 0)
				shape.Visible = !hidden;
			}

			// A missing value counts as false. The resulting mapping is: SizeWithCells not true
			// gives MoveAndSizeWithCells; otherwise MoveWithCells not true gives MoveWithCells;
			// both true give DontMoveOrSizeWithCells.
			bool moveWithCells = !shapeData.SizeWithCells.GetValueOrDefault();
			bool sizeWithCells = !shapeData.MoveWithCells.GetValueOrDefault();

			if (moveWithCells)
			{
				shape.PositioningMode = ShapePositioningMode.MoveAndSizeWithCells;
			}
			else if (sizeWithCells)
			{
				shape.PositioningMode = ShapePositioningMode.MoveWithCells;
			}
			else
			{
				shape.PositioningMode = ShapePositioningMode.DontMoveOrSizeWithCells;
			}

			// AnchorData holds eight integers in this order: column, column offset, row and row
			// offset of the top-left corner, then the same four values for the bottom-right
			// corner.
			int topColumnIndex = shapeData.AnchorData[0];
			int topColumnOff = shapeData.AnchorData[1];
			int topRowIndex = shapeData.AnchorData[2];
			int topRowOff = shapeData.AnchorData[3];
			int bottomColumnIndex = shapeData.AnchorData[4];
			int bottomColumnOff = shapeData.AnchorData[5];
			int bottomRowIndex = shapeData.AnchorData[6];
			int bottomRowOff = shapeData.AnchorData[7];

			shape.TopLeftCornerCell = _worksheet.Rows[topRowIndex].Cells[topColumnIndex];
			shape.BottomRightCornerCell = _worksheet.Rows[bottomRowIndex].Cells[bottomColumnIndex];

			double topColumnWidth = _worksheet.GetColumnWidthInPixels(topColumnIndex);
			double topRowHeight = _worksheet.GetRowHeightInPixels(topRowIndex);

            // Offsets become a percentage of the anchor cell's pixel size. For example, an offset
            // of 32 in a 64-pixel-wide column gives 50, and an offset of 10 in a 20-pixel-high row
            // gives 50.
            shape.TopLeftCornerPosition = new System.Drawing.PointF(
                (float)((100 * topColumnOff / topColumnWidth)),
                (float)((100 * topRowOff / topRowHeight)));

			double bottomColumnWidth = _worksheet.GetColumnWidthInPixels(bottomColumnIndex);
			double bottomRowHeight = _worksheet.GetRowHeightInPixels(bottomRowIndex);

            shape.BottomRightCornerPosition = new System.Drawing.PointF(
                (float)((100 * bottomColumnOff / bottomColumnWidth)),
                (float)((100 * bottomRowOff / bottomRowHeight)));

			// If neither VML id parses, the shape keeps whatever ShapeId it already had.
			uint? id = GetShapeId(shapeData);
			if (id != null)
				shape.ShapeId = id.Value;
		} // ApplyLegacyShapeData()

		#endregion // ApplyLegacyShapeData

		#region DataValidationEscapeDescription

		/// <summary>
		/// Line breaks are escaped before the description is written into the attribute. For
		/// example, "Line1\r\nLine2" becomes "Line1_x000a_Line2". CRLF is replaced first, so that
		/// it gives one token instead of two.
		/// </summary>
		private static string DataValidationEscapeDescription(string description)
		{
			if (description == null) return null;

			// 1. Any carriage-return/line-feed pair is turned into "_x000a_".
			// 2. Any individual line-feed is also turned into "_x000a_".
            string escapedDesc = description.Replace("\r\n", DescriptionNewline);
            escapedDesc = escapedDesc.Replace("\n", DescriptionNewline);

            return escapedDesc;
		} // DataValidationEscapeDescription()
		#endregion // DataValidationEscapeDescription

		#region DataValidationUnescapeDescription

		/// <summary>
		/// Reverses the escape without regard to case, so "_X000A_" also becomes a line feed.
		/// Because every token becomes a single "\n", a description saved with CRLF comes back with
		/// LF only.
		/// </summary>
		private static string DataValidationUnescapeDescription(string description)
		{
			if (description == null) return null;

            string unescapedDescription = Regex.Replace(description, DescriptionNewline, "\n", RegexOptions.IgnoreCase);
			return unescapedDescription;
		} // DataValidationUnescapeDescription()
		#endregion // DataValidationUnescapeDescription

		#region GetColumnString

		/// <summary>
		/// Converts a zero-based column index into its A1 letters under the format captured for the
		/// current save. For example, index 0 gives "A" and index 27 gives "AB". It only works
		/// during a save.
		/// </summary>
		private string GetColumnString(short columnIndex)
		{
			return CellAddress.GetColumnString(columnIndex, true, _currentFormatDuringSave, columnIndex, false, CellReferenceMode.A1);
		} // GetColumnString()
		#endregion // GetColumnString

		#region GetShapeId

        /// <summary>
        /// Tries the spid value first and the id value second. Each is accepted only if it carries
        /// CommentShapeIdPrefix followed by a number, so a shape whose ids have no prefix yields
        /// null.
        /// </summary>
        private static uint?  GetShapeId(LegacyShapeData shapeData)
        {
            uint? shapeId = ParseShapeId(shapeData.SpId);
            if (shapeId != null)
                return shapeId;

            shapeId = ParseShapeId(shapeData.ShapeId);
            if (shapeId != null)
                return shapeId;

            return null;
        } // GetShapeId()

		#endregion // GetShapeId

		#region LoadBrkElement

		/// <summary>
		/// Adds one page break to the collection that the enclosing rowBreaks or colBreaks element
		/// pushed. It returns early when no PrintOptions is on the stack or when no break
		/// collection was pushed.
		/// </summary>
		private static void LoadBrkElement(XmlPartManagerBase partManager)
		{
            PrintOptions printOptions = partManager.ContextStack.Get<PrintOptions>();
			
			if (printOptions == null)
				return;

			HorizontalPageBreakCollection horizontalBreaks = partManager.ContextStack.Get<HorizontalPageBreakCollection>();
			VerticalPageBreakCollection verticalBreaks = partManager.ContextStack.Get<VerticalPageBreakCollection>();

			if (horizontalBreaks == null && verticalBreaks == null)
				return;

			uint id;
			uint min;
            uint max;
			bool manuallyCreated;
            bool createdByPivotTable;

            NamespaceDefinitions.SpreadsheetMLMain.ReadBrkElement(
                partManager,
				out id,
				out min,
                out max,
				out manuallyCreated,
                out createdByPivotTable);

            // The workbook provides the row and column limits used below to recognise a max that
            // reaches the end of the sheet.
            var workbook = GetExcelDocumentManager(partManager).Workbook;

            // The vertical collection is present only under colBreaks, so its presence decides the
            // break's orientation.
            bool isVertical = verticalBreaks != null;

            // A min of 0 becomes null, which is the same value SaveBrkElement writes back as 0
            // through GetValueOrDefault.
            int? realMin = (int)min;
            if (min == 0u) realMin = null;

            // A max of 0, or one equal to the last row (for vertical breaks) or the last column
            // (for horizontal breaks), becomes null. For example, if MaxRowCount is 1048576, a
            // vertical break with max 1048575 is stored with a null Max.
            int? realMax = (int)max;

            if (max == 0u)
                realMax = null;
            else
            {
                if (isVertical)
                {
                    if (max == workbook.MaxRowCount - 1)
                        realMax = null;
                }
                else
                {
                    if (max == workbook.MaxColumnCountInternal - 1)
                        realMax = null;
                }
            }

            var pageBreak = isVertical
                ? (PageBreak)new VerticalPageBreak((int)id, realMin, realMax)
                : new HorizontalPageBreak((int)id, realMin, realMax);

            pageBreak.ManuallyCreated = manuallyCreated;
            pageBreak.CreatedByPivotTable = createdByPivotTable;
            // Links the break to a print area matched by id, min, max and orientation. The lookup
            // only succeeds if PrintAreas already holds a matching area.
            pageBreak.PrintArea = printOptions.PrintAreas.GetPrintArea(pageBreak.Id, pageBreak.Min, pageBreak.Max, isVertical);

            if (isVertical)
                verticalBreaks.Add((VerticalPageBreak)pageBreak);
            else
                horizontalBreaks.Add((HorizontalPageBreak)pageBreak);
		} // LoadBrkElement

        #endregion // LoadBrkElement

		#region LoadCElement

		/// <summary>
		/// Starts a cell. It works out the column, applies the cell's format without creating a
		/// value, and pushes the cell type for LoadVElement. It needs the WorksheetRow pushed by
		/// LoadRowElement and does nothing outside a row.
		/// </summary>
		private static void LoadCElement(XmlPartManagerBase partManager)
		{
			WorksheetRow row = partManager.ContextStack.Get<WorksheetRow>();

			if (row == null)
				return;

			string cellAddressReference;
			uint styleIndex;
			ST_CellType type;
			uint valueMetadataIndex;
			uint cellMetadataIndex;
			bool showPhonetic;

            NamespaceDefinitions.SpreadsheetMLMain.ReadCElement(
                partManager,
				out cellAddressReference,
				out styleIndex,
				out type,
				out valueMetadataIndex,
				out cellMetadataIndex,
				out showPhonetic);

            var loadManager = GetExcelDocumentManager(partManager);

            var worksheetPart = (ObjectModelWorksheetPartManager)partManager;
            // When the r attribute is present, its column is used directly. For example, "C7" sets
            // _currentColumnIndex to 2. A parse failure only raises a debug assertion.
            if (cellAddressReference != null)
            {
                int rowIndex;
                if (!Utilities.ParseA1CellAddress(cellAddressReference, WorkbookFormat.Excel2007, CultureInfo.InvariantCulture, out worksheetPart._currentColumnIndex, out rowIndex))
                {
					System.Diagnostics.Debug.Fail("Invalid cell reference"); 
                }
            }
            else
            {
                // When r is missing, the cell goes in the column after the last one loaded in this
                // row, and that counter is advanced. For example, if LastLoadedIndex is 4, the
                // cell goes in column 5.
                worksheetPart._currentColumnIndex = (short)++row.Cells.LastLoadedIndex;
            }

            WorksheetCellFormatData cellFormat = null;

            // An s index beyond the loaded cellXfs list falls back to the workbook's default
            // format instead of failing.
            if (styleIndex < loadManager.LoadManager.CellXfs.Count)
			    cellFormat = loadManager.LoadManager.CellXfs[(int)styleIndex].FormatDataObject;
            else
                cellFormat = loadManager.Workbook.CellFormats.DefaultElement;

			// Set the cell's format without creating the cell's value.
			row.SetCellFormatWhileLoading(worksheetPart._currentColumnIndex, cellFormat);

            // Pushed so that the v child, which reads ST_CellType? from the stack, knows how to
            // interpret its text.
            partManager.ContextStack.Push(type);
		} // LoadCElement
		
		#endregion // LoadCElements

		#region LoadColBreaksElement

		/// <summary>
		/// Pushes the vertical page break collection so that the brk children add column breaks to
		/// it. The count attributes are read but not applied, because the collection's contents
		/// define the count.
		/// </summary>
		private static void LoadColBreaksElement(XmlPartManagerBase partManager)
		{
            PrintOptions printOptions = partManager.ContextStack.Get<PrintOptions>();

			if (printOptions == null)
				return;

			uint count;
			uint manualBreakCount;

			NamespaceDefinitions.SpreadsheetMLMain.ReadColBreaksElement(
				partManager,
				out count,
				out manualBreakCount);

			partManager.ContextStack.Push(printOptions.VerticalPageBreaks);
		} // LoadColBreaksElement()

		#endregion // LoadColBreaksElement

		#region LoadColElement

		/// <summary>
		/// Forwards to the instance method. Registered callbacks are static and receive the base
		/// type, so the cast recovers this manager's fields.
		/// </summary>
		private static void LoadColElement(XmlPartManagerBase partManager)
		{
			((ObjectModelWorksheetPartManager)partManager).LoadColElement();
		} // LoadColElement()


		/// <summary>
		/// Turns one col element into a column block on the worksheet. Elements that carry nothing
		/// beyond the defaults are dropped, so they do not create blocks.
		/// </summary>
		private void LoadColElement()
		{
			uint min;
			uint max;
			double? width;
			uint cellFormatStyleIndex;
			bool hidden;
			bool bestFit;
			bool customWidth;
			bool collapsed;
			byte outlineLevel;
			bool phonetic;

            NamespaceDefinitions.SpreadsheetMLMain.ReadColElement(
                this,
				out min,
				out max,
				out width,
				out cellFormatStyleIndex,
				out hidden,
				out bestFit,
				out customWidth,
				out collapsed,
				out outlineLevel,
				out phonetic);

            var documentManager = GetExcelDocumentManager(this);
            var workbook = documentManager.Workbook;
            var worksheet = _worksheet;

            // Starts from the sheet default width. An explicit width overrides it after being
            // scaled by 256 and rounded half away from zero. For example, 8.43 gives 2158.08,
            // which becomes 2158, and SaveColElement divides by 256 to write it back.
            int pixelWidth = worksheet.DefaultColumnWidth;

            if (width != null)
                pixelWidth = (int)MathUtilities.MidpointRoundingAwayFromZero(width.Value * 256.0d);

            // A column counts as carrying data if it has customWidth, a width different from the
            // default, hidden, a non-zero outline level, or a non-default format.
            bool hasOtherData = false;
            
            if (customWidth)
                hasOtherData = true;

            else if (pixelWidth != worksheet.DefaultColumnWidth)
                hasOtherData = true;

            if (hidden)
                hasOtherData = true;

            if (outlineLevel != 0)
                hasOtherData = true;

            WorksheetCellFormatData cellFormatData = null;

            // A style index out of range is ignored, and the column keeps a null format.
            if (cellFormatStyleIndex < documentManager.LoadManager.CellXfs.Count)
            {
                WorksheetCellFormatData colCellFormatData = documentManager.LoadManager.CellXfs[(int)cellFormatStyleIndex].FormatDataObject;

                // A format equal to the workbook default is dropped, so a col element whose only
                // content is the default style is skipped.
                if (!colCellFormatData.EqualsInternal(workbook.CellFormats.DefaultElement))
                {
                    cellFormatData = colCellFormatData;
                    hasOtherData = true;
                }
            }

            if (!hasOtherData)
                return;

            // Column numbers in the XML are 1-based and inclusive. For example, min 1 and max 3
            // become columns 0 to 2 in the block.
            worksheet.OnColumnBlockLoaded(
                (short)(min - 1),
                (short)(max - 1),
                pixelWidth,
                hidden,
                outlineLevel, 
                cellFormatData);
		} // LoadColElement()

		#endregion // LoadColElement

		#region LoadColsElement

		private static void LoadColsElement(XmlPartManagerBase partManager)
		{
		} // LoadColsElement()

		#endregion // LoadColsElement

		#region LoadControlElement

		/// <summary>
		/// Links an ActiveX control relationship to the legacy shape with the same shape id. It
		/// creates that shape if no VML has produced it yet, and pushes it for the controlPr child.
		/// </summary>
		private static void LoadControlElement(XmlPartManagerBase partManager)
		{
			uint shapeId;
			string activeXpartId;
			string name;

            NamespaceDefinitions.SpreadsheetMLMain.ReadControlElement(
                partManager,
				out shapeId,
				out activeXpartId,
				out name);

            ObjectModelExcelDocumentManager documentManager = GetExcelDocumentManager(partManager);

			// If the relationship data is not control data, controlData is null and the shape
			// still gets registered, with null control data.
			RoundTripControlData controlData = documentManager.GetRelationshipDataFromActivePart(activeXpartId) as RoundTripControlData;

			if (controlData != null)
			{
				// The same control relationship is processed only once. A second control element
				// that points to data already consumed is ignored, and nothing is pushed for it.
				if (controlData.HasBeenConsumed)
					return;
				else
					controlData.HasBeenConsumed = true;
			}

			UnknownShape unknownShape;
			
			// This dictionary is shared with LoadLegacyDrawingElement, which can also create or
			// replace entries. Whichever of the two elements is read first creates the
			// UnknownShape, and the other one then finds it.
			if (!documentManager.LoadManager.LoadedLegacyShapesByShapeId.TryGetValue(shapeId, out unknownShape))
			{
				unknownShape = new UnknownShape();
				unknownShape.ShapeId = shapeId;
				documentManager.LoadManager.LoadedLegacyShapesByShapeId.Add(shapeId, unknownShape);
			}

			unknownShape.ControlData2007 = controlData;
			
			partManager.ContextStack.Push(unknownShape);
		} // LoadControlElement()

		#endregion // LoadControlElement

		#region LoadControlPrElement

		/// <summary>
		/// Reads the control's properties to consume the element. None of the values are stored on
		/// the pushed shape.
		/// </summary>
		private static void LoadControlPrElement(XmlPartManagerBase partManager)
		{
			bool locked;
			bool defaultSize;
			bool disabled;
			bool fillsDataOnLoad;
			bool listDataOnLoad;
			bool printable;
			bool autoFill;
			bool autoLine;
			bool autoPict;
			string altText;
			string macro;
			string helpId;
			string locationCellAtEnd;
			string cutVal;
			string editValOnSheet;
			NamespaceDefinitions.SpreadsheetMLMain.ReadControlPrElement(
                partManager,
				out locked,
				out defaultSize,
				out disabled,
				out fillsDataOnLoad,
				out listDataOnLoad,
				out printable,
				out autoFill,
				out autoLine,
				out autoPict,
				out altText,
				out macro,
				out helpId,
				out locationCellAtEnd,
				out cutVal,
				out editValOnSheet);
		} // LoadControlPrElement()

		#endregion // LoadControlPrElement

		#region LoadControlsElement

		private static void LoadControlsElement(XmlPartManagerBase partManager)
		{
		} // LoadControlsElement()

		#endregion // LoadControlsElement

		#region LoadCT_FormulaElement

        /// <summary>
        /// Parses a formula1 or formula2 value for the data validation rule on the stack and hands
        /// it to the given setter. It needs the cell that LoadDataValidationElement pushed, and the
        /// cell's address is passed with the formula, in the worksheet's reference mode.
        /// </summary>
        private static void LoadCT_FormulaElement(XmlPartManagerBase partManager,
            DataValidationRule rule, ReadCT_FormulaElementCallback readElement, Action<Formula, string> setFormula)
        {
            WorksheetCell cell = partManager.ContextStack.Get<WorksheetCell>();
            if (cell == null || cell.Worksheet == null)
                return;

            string value;
            // The delegate chooses which child element is read. The same body therefore serves
            // both formula1 and formula2.
            readElement(partManager, out value);

            var documentManager = GetExcelDocumentManager(partManager);
            var workbook = documentManager.Workbook;

            // The loaded text is adjusted in place before parsing. Parse must receive the
            // preprocessed string.
            WorkbookLoadManagerExcel2007.PreprocessLoadedFormula(ref value);

            // The rule's FormulaType decides how the text is parsed. Parsing always uses A1 mode
            // and the invariant culture, matching how the XML stores formulas.
            Formula formula = Formula.Parse(value, CellReferenceMode.A1, rule.FormulaType, workbook.CurrentFormat, CultureInfo.InvariantCulture, documentManager.LoadManager.OrderedExternalReferences);
            setFormula(formula, cell.ToString(cell.Worksheet.CellReferenceMode, false));
        }

		#endregion // LoadCT_FormulaElement

		#region LoadCustomSheetViewElement

		private static void LoadCustomSheetViewElement(XmlPartManagerBase partManager)
		{
			((ObjectModelWorksheetPartManager)partManager).LoadCustomSheetViewElement();
		} // LoadCustomSheetViewElement()

		/// <summary>
		/// Applies a customSheetView to the matching custom view of the workbook. It pushes that
		/// view's print and display options, so the pane and print children of the element update
		/// the view instead of the worksheet.
		/// </summary>
		private void LoadCustomSheetViewElement()
		{
			ST_Guid guid;
			uint scale;
			uint colorId;
			bool showPageBreaks;
			bool showFormulas;
			bool showGridLines;
			bool showRowCol;
			bool outlineSymbols;
			bool zeroValues;
			bool fitToPage;
			bool printArea;
			bool filter;
			bool showAutoFilter;
			bool hiddenRows;
			bool hiddenCols;
			ST_SheetState state;
			bool filterUnique;
			ST_SheetViewType view;
			bool showRuler;
			string topLeftCell;

			NamespaceDefinitions.SpreadsheetMLMain.ReadCustomSheetViewElement
			(
				this,
				out guid,
				out scale,
				out colorId,
				out showPageBreaks,
				out showFormulas,
				out showGridLines,
				out showRowCol,
				out outlineSymbols,
				out zeroValues,
				out fitToPage,
				out printArea,
				out filter,
				out showAutoFilter,
				out hiddenRows,
				out hiddenCols,
				out state,
				out filterUnique,
				out view,
				out showRuler,
				out topLeftCell
			);

            ObjectModelExcelDocumentManager excelDocumentManager = this.ExcelDocumentManager;
            Workbook workbook = excelDocumentManager.Workbook;
            CustomViewCollection customViews = workbook.CustomViews;
            // Custom views are matched by GUID. A view that the workbook did not load from its own
            // part is skipped, together with everything inside it.
            CustomView customView = customViews[(Guid)guid];

			if (customView == null)
				return;

			// Pushed for the print-related child callbacks, which read PrintOptions from the
			// stack.
			PrintOptions customViewPrintOptions = customView.GetPrintOptions(_worksheet);

			if (customViewPrintOptions != null)
				this.ContextStack.Push(customViewPrintOptions);

			CustomViewDisplayOptions displayOptions = customView.GetDisplayOptions(_worksheet);

			// Without display options for this worksheet, the element is abandoned. The print
			// options may already have been pushed, but the display settings are not applied.
			if (displayOptions == null)
				return;

			this.ContextStack.Push(displayOptions);

			displayOptions.MagnificationInCurrentView = (int)scale;

			// if no color was specified then all other color info is ignored
			if (colorId != 64)
				displayOptions.UseAutomaticGridlineColor = false;

			// The index is stored even when the automatic-color flag was left unchanged. Only the
			// flag depends on the comparison above.
			displayOptions.GridlineColorIndex = (int)colorId;

			displayOptions.ShowFormulasInCells = showFormulas;
			displayOptions.ShowGridlines = showGridLines;
			displayOptions.ShowRowAndColumnHeaders = showRowCol;
			displayOptions.ShowOutlineSymbols = outlineSymbols;
			displayOptions.ShowZeroValues = zeroValues;

			displayOptions.Visibility = Utilities.ToWorksheetVisibility(state);
			displayOptions.View = Utilities.ToWorksheetView(view);
			displayOptions.ShowRulerInPageLayoutView = showRuler;

			// The top-left cell becomes the first row and column of the bottom and right panes.
			// For example, "B3" sets column 1 and row 2. An unparsable address leaves the pane
			// settings unchanged.
			if (topLeftCell != null)
			{
				short leftColumnIndex;
				int topRowIndex;

				if (!Utilities.ParseA1CellAddress(topLeftCell, WorkbookFormat.Excel2007, CultureInfo.InvariantCulture, out leftColumnIndex, out topRowIndex))
				{
					return;
				}

				UnfrozenPaneSettings paneSettings = displayOptions.UnfrozenPaneSettings;

				paneSettings.FirstRowInBottomPane = topRowIndex;
				paneSettings.FirstColumnInRightPane = leftColumnIndex;
			}
		} // LoadCustomSheetViewElement()

		#endregion // LoadCustomSheetViewElement

		#region LoadCustomSheetViewsElement

		private static void LoadCustomSheetViewsElement(XmlPartManagerBase partManager)
		{
		} // LoadCustomSheetViewsElement()

		#endregion // LoadCustomSheetViewsElement

		#region LoadDataValidationElement

		private static void LoadDataValidationElement(XmlPartManagerBase partManager)
		{
			((ObjectModelWorksheetPartManager)partManager).LoadDataValidationElement();
		} // LoadDataValidationElement()

		/// <summary>
		/// Builds a DataValidationRule from a dataValidation element and adds it for the sqref
		/// ranges. It then pushes the rule and a base cell, so that formula1 and formula2 can be
		/// parsed relative to it.
		/// </summary>
		private void LoadDataValidationElement()
		{
			string sqref;
			ST_DataValidationType type;
			ST_DataValidationErrorStyle errorStyle;
			ST_DataValidationImeMode imeMode;
			ST_DataValidationOperator dvOperator;
			bool allowBlank;
			bool hideDropdown;
			bool showInputMessage;
			bool showErrorMessage;
			string errorTitle, error, promptTitle, prompt;

			NamespaceDefinitions.SpreadsheetMLMain.ReadDataValidationElement(
				this,
				out sqref,
				out type,
				out errorStyle,
				out imeMode,
				out dvOperator,
				out allowBlank,
				out hideDropdown,
				out showInputMessage,
				out showErrorMessage,
				out errorTitle,
				out error,
				out promptTitle,
				out prompt);

			DataValidationRule validationRule;
			// The rule class depends on the type. None gives any value, List gives a list with a
			// dropdown flag, Custom gives a formula rule, and the comparison types give a one- or
			// two-constraint rule.
			switch (type)
			{
				case ST_DataValidationType.None:
					validationRule = new AnyValueDataValidationRule();
					break;
				case ST_DataValidationType.List:
					var listValidationRule = new ListDataValidationRule();
					listValidationRule.ShowDropdown = !hideDropdown;
					validationRule = listValidationRule;
					break;
				case ST_DataValidationType.Custom:
					validationRule = new CustomDataValidationRule();
					break;
				case ST_DataValidationType.Whole:
				case ST_DataValidationType.Decimal:
				case ST_DataValidationType.Text_Length:
				case ST_DataValidationType.Time:
				case ST_DataValidationType.Date:
					// Between and NotBetween need two formulas. Every other operator gets a
					// one-constraint rule.
					switch (dvOperator)
                    {
                        case ST_DataValidationOperator.Between:
                        case ST_DataValidationOperator.NotBetween:
                            validationRule = new TwoConstraintDataValidationRule(
                                (TwoConstraintDataValidationOperator)dvOperator.ToDataValidationOperatorType(),
                                (DataValidationCriteria)type.ToDataValidationType());
                            break;

						default:
							validationRule = new OneConstraintDataValidationRule(
								(OneConstraintDataValidationOperator)dvOperator.ToDataValidationOperatorType(),
								(DataValidationCriteria)type.ToDataValidationType());
							break;
					}
					break;
				// An unrecognised type adds no rule and pushes nothing, so the formula children of
				// this element find no rule from it.
				default:
					return;
			}

			// Remove the newline escaping from the descriptions
            prompt = DataValidationUnescapeDescription(prompt);
            error = DataValidationUnescapeDescription(error);

			// Only the descriptions are unescaped. The titles are stored exactly as read.
			validationRule.AllowNullInternal = allowBlank;
			validationRule.ErrorStyle = errorStyle.ToDataValidationErrorStyle();
			validationRule.ShowInputMessage = showInputMessage;
			validationRule.ShowErrorMessageForInvalidValue = showErrorMessage;
			validationRule.InputMessageTitle = promptTitle;
			validationRule.InputMessageDescription = prompt;
			validationRule.ErrorMessageTitle = errorTitle;
			validationRule.ErrorMessageDescription = error;

			// The sqref value can list several ranges separated by spaces. All of them are added
			// to one collection, which is shared by the rule.
			WorksheetReferenceCollection references = new WorksheetReferenceCollection(_worksheet);
			references.Add(sqref, CellReferenceMode.A1);
			_worksheet.DataValidationRules.AddInternal(validationRule, references);

			WorksheetCell cell;
			// The base cell matches what SaveCT_Formula1Element uses on save. With one region and
			// no space in sqref, it is the region's top-left cell. For example, "B2:C5" gives B2,
			// while "B2 D4" gives A1.
			if (references.Regions.Count == 1 && sqref.IndexOf(' ') < 0)
				cell = references.TopLeftCell;
			else
				cell = _worksheet.GetCell("A1", CellReferenceMode.A1);

			// The rule is pushed before the cell. The formula callbacks look up both by type, so
			// each can be found.
			this.ContextStack.Push(validationRule);
			this.ContextStack.Push(cell);
		} // LoadDataValidationElement()

		#endregion // LoadDataValidationElement

		#region LoadDataValidationsElement

		/// <summary>
		/// Reads the attributes of the dataValidations container. The rules themselves are created
		/// per child element.
		/// </summary>
		private static void LoadDataValidationsElement(XmlPartManagerBase partManager)
		{
			bool disablePrompts;
			uint? xWindow;
			uint? yWindow;
			uint? count;

			NamespaceDefinitions.SpreadsheetMLMain.ReadDataValidationsElement(
				partManager,
				out disablePrompts,
				out xWindow,
				out yWindow,
				out count);
		} // LoadDataValidationsElement()

		#endregion // LoadDataValidationsElement

		#region LoadDimensionElement

		private static void LoadDimensionElement(XmlPartManagerBase partManager)
		{
			string @ref;

			NamespaceDefinitions.SpreadsheetMLMain.ReadDimensionElement(partManager, out @ref);
		} // LoadDimensionElement()

		#endregion // LoadDimensionElement

		#region LoadDrawingElement

		/// <summary>
		/// Forwards to the instance method, which needs _worksheet.
		/// </summary>
		private static void LoadDrawingElement(XmlPartManagerBase partManager)
		{
			((ObjectModelWorksheetPartManager)partManager).LoadDrawingElement();
		} // LoadDrawingElement()

		/// <summary>
		/// Attaches shapes from the DrawingML drawing part that this sheet refers to. The shapes
		/// were loaded with that part and are keyed by its path, so nothing is attached if that
		/// part produced no shapes.
		/// </summary>
		private void LoadDrawingElement()
		{
			string id;

			NamespaceDefinitions.SpreadsheetMLMain.ReadDrawingElement(this, out id);

            ObjectModelExcelDocumentManager excelDocumentManager = this.ExcelDocumentManager;
			WorkbookLoadManagerExcel2007 loadManager = excelDocumentManager.LoadManager;
			
			IPackageRelationship drawingRelationship = excelDocumentManager.GetRelationshipFromActivePart(id);
			// The relationship target is resolved to a part path, because the load manager indexes
			// root-level shapes by path, not by relationship id.
			string drawingPartPath = PackageUtilities.GetTargetPartPath(drawingRelationship).OriginalString;

            List<WorksheetShape> rootLevelShapes;
			if (loadManager.RootLevelShapesByDrawingPartName.TryGetValue(drawingPartPath, out rootLevelShapes))
			{
				foreach (WorksheetShape shape in rootLevelShapes)
				{
					loadManager.AttachRootLevelShapeToWorksheet(_worksheet, shape);
				}
			}
		} // LoadDrawingElement()

		#endregion // LoadDrawingElement

		#region LoadExtElement

		private static void LoadExtElement(XmlPartManagerBase partManager)
		{
			string uri;
			
			NamespaceDefinitions.SpreadsheetMLMain.ReadExtElement(partManager, out uri);
		} // LoadExtElement()

		#endregion // LoadExtElement

		#region LoadExtLstElement

		private static void LoadExtLstElement(XmlPartManagerBase partManager)
		{
		} // LoadExtLstElement()

		#endregion // LoadExtLstElement

		#region LoadFElement

		/// <summary>
		/// Applies a cell's f element to the current cell. Depending on the type, it creates a
		/// normal formula, a shared formula (defined or reused), an array formula over a range, or
		/// a data table. It needs the WorksheetRow on the stack and uses _currentColumnIndex from
		/// the enclosing c element.
		/// </summary>
		private static void LoadFElement(XmlPartManagerBase partManager)
		{
            ObjectModelWorksheetPartManager worksheetPart = (ObjectModelWorksheetPartManager)partManager;
			WorksheetRow row = partManager.ContextStack.Get<WorksheetRow>();

			if (row == null)
				return;

			ST_CellFormulaType type;
			bool alwaysCalculateArray;
			string @ref;
			bool dataTableCreates2d, dataTableUsesRowInput, firstInputCellDeleted, secondInputCellDeleted;
			string columnInputCellAddress, rowInputCellAddress;
			bool dirtyOnLoad;
			uint? si;
			bool assignsValueToName;
			string formula;

			NamespaceDefinitions.SpreadsheetMLMain.ReadFElement(partManager,
				out type,
				out alwaysCalculateArray,
				out @ref,
				out dataTableCreates2d,
				out dataTableUsesRowInput,
				out firstInputCellDeleted,
				out secondInputCellDeleted,
				out columnInputCellAddress,
				out rowInputCellAddress,
				out dirtyOnLoad,
				out si,
				out assignsValueToName,
				out formula);

			Worksheet worksheet = row.Worksheet;
            var loadManager = GetExcelDocumentManager(partManager);
            var workbook = loadManager.Workbook;

			// Input cell addresses are optional. An address that fails to parse leaves the
			// matching cell null instead of stopping the load.
			WorksheetCell columnCell = null, rowCell = null;
			if (columnInputCellAddress != null)
			{
				short columnIndex;
				int rowIndex;

				if (Utilities.ParseA1CellAddress(columnInputCellAddress, WorkbookFormat.Excel2007, CultureInfo.InvariantCulture, out columnIndex, out rowIndex))
					columnCell = worksheet.Rows[rowIndex].Cells[columnIndex];
			}

			if (rowInputCellAddress != null)
			{
				short columnIndex;
				int rowIndex;

				if (Utilities.ParseA1CellAddress(rowInputCellAddress, WorkbookFormat.Excel2007, CultureInfo.InvariantCulture, out columnIndex, out rowIndex))
					rowCell = worksheet.Rows[rowIndex].Cells[columnIndex];
			}

            // The ref attribute gives the range for array formulas and data tables. It is null
            // when absent.
            WorksheetRegion @ref2 = @ref == null ? null : Utilities.ParseA1RegionAddress(@ref, worksheet, CultureInfo.InvariantCulture);

            // The formula text is adjusted before any of the branches below parse it.
            WorkbookLoadManagerExcel2007.PreprocessLoadedFormula(ref formula);
            Formula newFormula;

            switch (type)
            {
                case ST_CellFormulaType.Normal:
                    newFormula = Formula.Parse(formula, CellReferenceMode.A1, FormulaType.Formula, workbook.CurrentFormat, CultureInfo.InvariantCulture, loadManager.LoadManager.OrderedExternalReferences);
                    // The flag is only set when true, so a formula never gets false assigned
                    // explicitly from this attribute.
                    if (dirtyOnLoad)
						newFormula.IsDirtyOnLoad = dirtyOnLoad;

                    // Applies to the current cell only. Its calculated result arrives later from
                    // the v element.
                    newFormula.ApplyTo(row, worksheetPart._currentColumnIndex);
                    break;
                
                case ST_CellFormulaType.DataTable:
                    if (@ref2 != null)
                    {
                        // The XML range covers only the interior cells. The region is widened by
                        // one row above and one column to the left before it is added. For
                        // example, ref C3:D5 (rows 2 to 4, columns 2 to 3) becomes rows 1 to 4 and
                        // columns 1 to 3, which is B2:D5.
                        @ref2 = worksheet.GetCachedRegion(
                            @ref2.FirstRow - 1,
                            @ref2.FirstColumn - 1,
                            @ref2.LastRow,
                            @ref2.LastColumn);

                        WorksheetCell columnInputCell = null;
                        WorksheetCell rowInputCell = null;

                        // With dt2D, both parsed addresses are used. Otherwise the address read
                        // from r1 goes to the column input when dtr is set, and to the row input
                        // when it is not.
                        if (dataTableCreates2d)
                        {
                            columnInputCell = columnCell;
                            rowInputCell = rowCell;
                        }
                        else if (dataTableUsesRowInput)
                        {
                            columnInputCell = columnCell;
                        }
                        else
                        {
                            rowInputCell = columnCell;
                        }

                        worksheet.DataTables.Add(@ref2, rowInputCell, columnInputCell);
                    }
                    break;

                case ST_CellFormulaType.Shared:
                    // A shared f element with text defines the shared formula. One with no text
                    // reuses the formula already stored under its si.
                    if (formula != null)
                    {
                        newFormula = Formula.Parse(formula, CellReferenceMode.A1, FormulaType.Formula, workbook.CurrentFormat, CultureInfo.InvariantCulture, loadManager.LoadManager.OrderedExternalReferences);
                        if (dirtyOnLoad)
                            newFormula.IsDirtyOnLoad = dirtyOnLoad;

                        newFormula.ApplyTo(row, worksheetPart._currentColumnIndex);

                        // If we have a shared index that the next cell will reference we'll populate the 
                        // dictionary but we'll use the application of the formula instead of the parsed
                        // formula instance so that we get any adjustments and data that is populated for
                        // the formula via the ApplyTo call.
                        //
                        if (si != null)
                            worksheetPart._sharedFormulas.Add((int)si.Value, row.GetCellFormulaInternal(worksheetPart._currentColumnIndex));
                    }
                    else
                    {
                        // A reuse whose si was never defined, or that has no si, is ignored, and
                        // the cell gets no formula.
                        if (si != null && worksheetPart._sharedFormulas.TryGetValue((int)si.Value, out newFormula))
                        {
                            // We have to apply the shared formula relative to the cell who defined the formula.
                            newFormula.ApplyTo(newFormula.OwningCellRow, newFormula.OwningCellColumnIndex, row, worksheetPart._currentColumnIndex);
                        }
                    }
                    break;

                case ST_CellFormulaType.Array:
                    // Array formulas are applied to their whole ref range in one call. If ref is
                    // missing, the formula is parsed but not applied to any cell.
                    newFormula = Formula.Parse(formula, CellReferenceMode.A1, FormulaType.ArrayFormula, loadManager.Workbook.CurrentFormat, CultureInfo.InvariantCulture, loadManager.LoadManager.OrderedExternalReferences);
                    if (dirtyOnLoad)
                        newFormula.IsDirtyOnLoad = dirtyOnLoad;
                    if (@ref2 != null)
                        newFormula.ApplyTo(@ref2);
                    break;
            }
		} // LoadFElement()
		
		#endregion // LoadFElement

		#region LoadFormula1Element

		/// <summary>
		/// Hands the formula1 child to the shared parser. It is only used inside a dataValidation
		/// that produced a rule.
		/// </summary>
		private static void LoadFormula1Element(XmlPartManagerBase partManager)
		{
			DataValidationRule rule = partManager.ContextStack.Get<DataValidationRule>();

			if (rule == null)
				return;

            LoadCT_FormulaElement(partManager, rule, NamespaceDefinitions.SpreadsheetMLMain.ReadFormula1Element, rule.SetFormula1);
		} // LoadFormula1Element()

		#endregion // LoadFormula1Element

		#region LoadFormula2Element

		/// <summary>
		/// Same as LoadFormula1Element, but reads formula2, which is the upper bound of
		/// two-constraint rules.
		/// </summary>
		private static void LoadFormula2Element(XmlPartManagerBase partManager)
		{
			DataValidationRule rule = partManager.ContextStack.Get<DataValidationRule>();

			if (rule == null)
				return;

			LoadCT_FormulaElement(partManager, rule, NamespaceDefinitions.SpreadsheetMLMain.ReadFormula2Element, rule.SetFormula2);
		} // LoadFormula2Element()

		#endregion // LoadFormula2Element

		#region LoadHeaderFooterElement

		/// <summary>
		/// Reads the header and footer flags. The header and footer text come from the oddHeader
		/// and oddFooter children, not from this element.
		/// </summary>
		private static void LoadHeaderFooterElement(XmlPartManagerBase partManager)
		{
			bool differentOddEven;
			bool differentFirst;
			bool scaleWithDoc;
			bool alignWithMargins;
			
			NamespaceDefinitions.SpreadsheetMLMain.ReadHeaderFooterElement(
				partManager,
				out differentOddEven,
				out differentFirst,
				out scaleWithDoc,
				out alignWithMargins);
		} // LoadHeaderFooterElement()

		#endregion // LoadHeaderFooterElement

		#region LoadIsElement

		/// <summary>
		/// Pushes an empty formatted string for the rich-text children of an inline string (is) to
		/// fill. LoadIsEndElement reads it after they have been processed.
		/// </summary>
		private static void LoadIsElement(XmlPartManagerBase partManager)
		{
			partManager.ContextStack.Push(new FormattedStringElement(StringElement.EmptyStringUTF8));
		} // LoadIsElement()

		#endregion // LoadIsElement

		#region LoadIsEndElement

		/// <summary>
		/// Stores the completed inline string into the current cell. Text with runs is stored as
		/// the formatted string element, and text without formatting is stored as a plain string.
		/// </summary>
		private static void LoadIsEndElement(XmlPartManagerBase partManager)
		{
			WorksheetRow row = partManager.ContextStack.Get<WorksheetRow>();
			FormattedStringElement sharedStringItem = partManager.ContextStack.Get<FormattedStringElement>();

			if (row == null || sharedStringItem == null)
				return;

			ObjectModelWorksheetPartManager worksheetPart = (ObjectModelWorksheetPartManager)partManager;

			if (sharedStringItem.HasFormatting)
				row.SetCellValue(worksheetPart._currentColumnIndex, sharedStringItem);
			else
				row.SetCellValue(worksheetPart._currentColumnIndex, sharedStringItem.UnformattedString);
		} // LoadIsEndElement()

		#endregion // LoadIsEndElement

		#region LoadLegacyDrawingElement

		private static void LoadLegacyDrawingElement(XmlPartManagerBase partManager)
		{
			((ObjectModelWorksheetPartManager)partManager).LoadLegacyDrawingElement();
		} // LoadLegacyDrawingElement()

		/// <summary>
		/// Reads the sheet's VML drawing. Shapes that sit on a cell with a comment become that
		/// comment's shape data, and the others become UnknownShape objects keyed by their VML id.
		/// The VML part must already have been parsed into LegacyShapeData for anything to be
		/// applied.
		/// </summary>
		private void LoadLegacyDrawingElement()
		{
			string id;

			NamespaceDefinitions.SpreadsheetMLMain.ReadLegacyDrawingElement(this, out id);

            ObjectModelExcelDocumentManager excelDocumentManager = this.ExcelDocumentManager;
			IPackageRelationship legacyDrawingRelationship = excelDocumentManager.ActivePart.GetRelationship(id);

			// Only internal targets are followed. A missing or external relationship leaves
			// comments and shapes without VML data.
			if (legacyDrawingRelationship == null ||
				legacyDrawingRelationship.TargetMode != RelationshipTargetMode.Internal)
				return;

			List<LegacyShapeData> legacyShapesData = excelDocumentManager.GetPartData(legacyDrawingRelationship) as List<LegacyShapeData>;

			if (legacyShapesData == null)
				return;

			string legacyDrawingPartPath = PackageUtilities.GetTargetPartPath(legacyDrawingRelationship).OriginalString;
			// Drops the raw VML document for this path, because the shapes have been extracted
			// from it. Only the header/footer path keeps its raw bytes, in
			// LoadLegacyDrawingHFElement.
			excelDocumentManager.LoadManager.LegacyDrawingDocuments.Remove(legacyDrawingPartPath);

			List<WorksheetCellCommentData> comments = null;

			// The comments part is found by relationship type for the current conformance class.
			// The first matching relationship is used, and if there is none the list stays empty.
			foreach (IPackageRelationship relationship in excelDocumentManager.ActivePart.GetRelationships())
			{
				if (relationship.RelationshipType == ((PartManagerBase)ObjectModelCommentsPartManager.Instance).GetRelationshipType(excelDocumentManager.Conformance))
				{
					comments = excelDocumentManager.GetPartData(relationship) as List<WorksheetCellCommentData>;
					break;
				}
			}

			if (comments == null)
				comments = new List<WorksheetCellCommentData>();

			// Comments are indexed by row and column for the lookup below. Two comments on the
			// same cell would make Dictionary.Add throw.
			Dictionary<WorksheetCellAddress, WorksheetCellCommentData> commentDictionary = new Dictionary<WorksheetCellAddress, WorksheetCellCommentData>();

			foreach (WorksheetCellCommentData comment in comments)
			{
				commentDictionary.Add(new WorksheetCellAddress(comment.RowIndex, comment.ColumnIndex), comment);
			}

			foreach (LegacyShapeData legacyShapeData in legacyShapesData)
			{
				// A VML shape with row and column that matches a loaded comment is treated as that
				// comment's box. It is positioned from the VML data and set on the cell, and the
				// remaining shape handling is skipped.
				if (legacyShapeData.Row != null && legacyShapeData.Column != null)
				{
					WorksheetRow row = _worksheet.Rows[legacyShapeData.Row.Value];
					short column = (short)legacyShapeData.Column.Value;

					WorksheetCellAddress address = new WorksheetCellAddress(row.Index, column);
					WorksheetCellCommentData commentInfo;
					if (commentDictionary.TryGetValue(address, out commentInfo))
					{
						WorksheetCellComment comment = commentInfo.Comment;

						this.ApplyLegacyShapeData(comment, legacyShapeData);

						row.SetCellCommentInternal(column, comment);

						continue;
					}
				}

				// Shapes without a usable VML id cannot be linked to controls or existing shapes,
				// so they are dropped.
				uint? shapeId = GetShapeId(legacyShapeData);
				if (shapeId != null)
				{
					WorksheetShapeCollection owningCollection;

					// Three cases follow. An existing UnknownShape is reused. Any other shape with
					// the same id is wrapped in a new UnknownShape that replaces it in its
					// collection. If no shape exists, a new one is created for the worksheet's
					// top-level shapes.
					var shape = _worksheet.GetShapeById(shapeId.Value, out owningCollection);
					var unknownShape = shape as UnknownShape;

					if (unknownShape == null)
					{
						if (shape == null)
						{
							unknownShape = new UnknownShape();
							owningCollection = _worksheet.Shapes;
						}
						else
						{
							unknownShape = new UnknownShape(shape);
							owningCollection.Remove(shape);
						}
					}

					unknownShape.ShapeData2007 = legacyShapeData;
					this.ApplyLegacyShapeData(unknownShape, legacyShapeData);

					// The indexer overwrites any entry that LoadControlElement created earlier, so
					// both paths end up sharing the same shape object.
					excelDocumentManager.LoadManager.LoadedLegacyShapesByShapeId[unknownShape.ShapeId] = unknownShape;

					owningCollection.Add(unknownShape);
				}
			}
		} // LoadLegacyDrawingElement()
		#endregion // LoadLegacyDrawingElement

		#region LoadLegacyDrawingHFElement

		private static void LoadLegacyDrawingHFElement(XmlPartManagerBase partManager)
		{
			((ObjectModelWorksheetPartManager)partManager).LoadLegacyDrawingHFElement();
		} // LoadLegacyDrawingHFElement()
		
		/// <summary>
		/// Keeps the header/footer VML part as raw bytes plus its parsed shapes on the worksheet.
		/// SaveCore can then write it back as its own VML part.
		/// </summary>
		private void LoadLegacyDrawingHFElement()
		{
			string id;

			NamespaceDefinitions.SpreadsheetMLMain.ReadLegacyDrawingHFElement(this, out id);

            ObjectModelExcelDocumentManager excelDocumentManager = this.ExcelDocumentManager;
			IPackageRelationship legacyDrawingRelationship = excelDocumentManager.ActivePart.GetRelationship(id);

			if (legacyDrawingRelationship == null ||
				legacyDrawingRelationship.TargetMode != RelationshipTargetMode.Internal)
				return;

			List<LegacyShapeData> legacyShapesData = excelDocumentManager.GetPartData(legacyDrawingRelationship) as List<LegacyShapeData>;

			if (legacyShapesData == null)
				return;

			string legacyDrawingPartPath = PackageUtilities.GetTargetPartPath(legacyDrawingRelationship).OriginalString;

			byte[] content;
			// The raw bytes are only available if the load manager still holds them for this path.
			// They are removed afterwards, so the same document is not attached twice.
			if (excelDocumentManager.LoadManager.LegacyDrawingDocuments.TryGetValue(legacyDrawingPartPath, out content))
			{
				_worksheet.LegacyDrawingHFInfo = new LegacyDrawingHFInfo(content, legacyShapesData);
				excelDocumentManager.LoadManager.LegacyDrawingDocuments.Remove(legacyDrawingPartPath);
			}
		} // LoadLegacyDrawingHFElement()

		#endregion // LoadLegacyDrawingHFElement

		#region LoadMergeCellElement

		private static void LoadMergeCellElement(XmlPartManagerBase partManager)
		{
			((ObjectModelWorksheetPartManager)partManager).LoadMergeCellElement();
		} // LoadMergeCellElement()
		
		/// <summary>
		/// Adds one merged region from a mergeCell ref such as "A1:C2". A ref that does not parse
		/// is skipped.
		/// </summary>
		private void LoadMergeCellElement()
		{
			string @ref;

			NamespaceDefinitions.SpreadsheetMLMain.ReadMergeCellElement(this, out @ref);

			WorksheetRegion region = Utilities.ParseA1RegionAddress(@ref, _worksheet, CultureInfo.InvariantCulture);

			if (region != null)
			{
				_worksheet.MergedCellsRegions.Add(region.FirstRow, region.FirstColumn, region.LastRow, region.LastColumn);
			}
		} // LoadMergeCellElement()

		#endregion // LoadMergeCellElement

		#region LoadMergeCellsElement

		private static void LoadMergeCellsElement(XmlPartManagerBase partManager)
		{
			uint? count;

			NamespaceDefinitions.SpreadsheetMLMain.ReadMergeCellsElement(partManager, out count);
		} // LoadMergeCellsElement()

		#endregion // LoadMergeCellsElement

		#region LoadOddFooterElement

		/// <summary>
		/// Stores the odd-page footer text on the PrintOptions at the top of the stack. That can be
		/// the worksheet's options or a custom view's options.
		/// </summary>
		private static void LoadOddFooterElement(XmlPartManagerBase partManager)
		{
            PrintOptions printOptions = partManager.ContextStack.Get<PrintOptions>();

			if (printOptions == null)
				return;

			string footer;

			NamespaceDefinitions.SpreadsheetMLMain.ReadOddFooterElement(
				partManager,
				out footer);

			printOptions.Footer = footer;
		} // LoadOddFooterElement()

		#endregion // LoadOddFooterElement

		#region LoadOddHeaderElement

		/// <summary>
		/// Stores the odd-page header text on the PrintOptions found on the stack. It does nothing
		/// outside a worksheet or custom view element.
		/// </summary>
		private static void LoadOddHeaderElement(XmlPartManagerBase partManager)
		{
            PrintOptions printOptions = partManager.ContextStack.Get<PrintOptions>();

			if (printOptions == null)
				return;

			string header;

			NamespaceDefinitions.SpreadsheetMLMain.ReadOddHeaderElement(
				partManager,
				out header);

			printOptions.Header = header;
		} // LoadOddHeaderElement()

		#endregion // LoadOddHeaderElement

		#region LoadOutlinePrElement

		private static void LoadOutlinePrElement(XmlPartManagerBase partManager)
		{
			((ObjectModelWorksheetPartManager)partManager).LoadOutlinePrElement();
		} // LoadOutlinePrElement()

		/// <summary>
		/// Copies the outline summary settings. summaryBelow is stored both as the worksheet flag
		/// and as the defaultable display option. That overrides the true value that
		/// LoadWorksheetElement set by default.
		/// </summary>
		private void LoadOutlinePrElement()
		{
			bool applyStyles;
			bool summaryBelow;
			bool summaryRight;
			bool showOutlineSymbols;

			NamespaceDefinitions.SpreadsheetMLMain.ReadOutlinePrElement(
				this,
				out applyStyles,
				out summaryBelow,
				out summaryRight,
				out showOutlineSymbols);

			_worksheet.ShowExpansionIndicatorBelowGroup = summaryBelow;
			_worksheet.DisplayOptions.ShowExpansionIndicatorBelowGroupedRows = summaryBelow.ToExcelDefaultableBoolean();
			_worksheet.DisplayOptions.ShowExpansionIndicatorToRightOfGroupedColumns = summaryRight.ToExcelDefaultableBoolean();
			_worksheet.DisplayOptions.ShowOutlineSymbols = showOutlineSymbols;
		} // LoadOutlinePrElement()

		#endregion // LoadOutlinePrElement

		#region LoadPageMarginsElement

		/// <summary>
		/// Copies the six margins unchanged onto the PrintOptions found on the stack.
		/// </summary>
		private static void LoadPageMarginsElement(XmlPartManagerBase partManager)
		{
            PrintOptions printOptions = partManager.ContextStack.Get<PrintOptions>();

			if (printOptions == null)
				return;

			double left;
			double right;
			double top;
			double bottom;
			double header;
			double footer;

			NamespaceDefinitions.SpreadsheetMLMain.ReadPageMarginsElement(
				partManager,
				out left,
				out right,
				out top,
				out bottom,
				out header,
				out footer);

			printOptions.LeftMargin = left;
			printOptions.RightMargin = right;
			printOptions.TopMargin = top;
			printOptions.BottomMargin = bottom;
			printOptions.HeaderMargin = header;
			printOptions.FooterMargin = footer;
		} // LoadPageMarginsElement()

		#endregion // LoadPageMarginsElement

		#region LoadPageSetupElement

		/// <summary>
		/// Copies pageSetup attributes onto the PrintOptions found on the stack. Paper height,
		/// width, usePrinterDefaults and the relationship id are read but not applied.
		/// </summary>
		private static void LoadPageSetupElement(XmlPartManagerBase partManager)
		{
            PrintOptions printOptions = partManager.ContextStack.Get<PrintOptions>();

			if (printOptions == null)
				return;

			uint paperSize;
			string paperHeight;
			string paperWidth;
			uint scale;
			uint firstPageNumber;
			uint fitToWidth;
			uint fitToHeight;
			ST_PageOrder pageOrder;
			ST_Orientation orientation;
			bool usePrinterDefaults;
			bool blackAndWhite;
			bool draft;
			ST_CellComments cellComments;
			bool useFirstPageNumber;
			ST_PrintError errors;
			uint horizontalDpi;
			uint verticalDpi;
			uint copies;
			string id;

			NamespaceDefinitions.SpreadsheetMLMain.ReadPageSetupElement(
				partManager,
				out paperSize,
				out paperHeight,
				out paperWidth,
				out scale,
				out firstPageNumber,
				out fitToWidth,
				out fitToHeight,
				out pageOrder,
				out orientation,
				out usePrinterDefaults,
				out blackAndWhite,
				out draft,
				out cellComments,
				out useFirstPageNumber,
				out errors,
				out horizontalDpi,
				out verticalDpi,
				out copies,
				out id);

			// Paper size codes that PaperSize does not define leave the current paper size
			// unchanged instead of storing an unknown value.
			PaperSize size = (PaperSize)(int)paperSize;
			if (Enum.IsDefined(typeof(PaperSize), size))
				printOptions.PaperSize = (PaperSize)(int)paperSize;

			// The scaling factor is set through a method with a false argument, not through a
			// property. The scaling type comes from pageSetUpPr in LoadPageSetUpPrElement.
			printOptions.SetScalingFactor((int)scale, false);
			printOptions.StartPageNumber = (int)firstPageNumber;
			printOptions.MaxPagesHorizontally = (int)fitToWidth;
			printOptions.MaxPagesVertically = (int)fitToHeight;
			printOptions.PageOrder = pageOrder.ToPageOrder();
			printOptions.Orientation = orientation.ToOrientation();
			printOptions.PrintInBlackAndWhite = blackAndWhite;
			printOptions.DraftQuality = draft;
			printOptions.PrintNotes = cellComments.ToPrintNotes();
			printOptions.PageNumbering = useFirstPageNumber ? PageNumbering.UseStartPageNumber : PageNumbering.AutoNumber;
			printOptions.PrintErrors = errors.ToPrintErrors();

			// Resolutions are clamped to the range 0 to 65535. For example, 70000 becomes 65535. A
			// uint above Int32.MaxValue wraps negative in the int cast (the default unchecked
			// context) and is then clamped to 0.
			printOptions.Resolution = Math.Max(0, Math.Min((int)horizontalDpi, UInt16.MaxValue));
			printOptions.VerticalResolution = Math.Max(0, Math.Min((int)verticalDpi, UInt16.MaxValue));
			printOptions.NumberOfCopies = (int)copies;
		} // LoadPageSetupElement()

		#endregion // LoadPageSetupElement

		#region LoadPageSetUpPrElement

		private static void LoadPageSetUpPrElement(XmlPartManagerBase partManager)
		{
			((ObjectModelWorksheetPartManager)partManager).LoadPageSetUpPrElement();
		} // LoadPageSetUpPrElement()

		/// <summary>
		/// Sets the scaling type from fitToPage. It writes to the worksheet's own PrintOptions, not
		/// to the one on the stack.
		/// </summary>
		private void LoadPageSetUpPrElement()
		{
			bool autoPageBreaks;
			bool fitToPage;

			NamespaceDefinitions.SpreadsheetMLMain.ReadPageSetUpPrElement(
				this,
				out autoPageBreaks,
				out fitToPage);

			if (fitToPage)
				_worksheet.PrintOptions.ScalingType = ScalingType.FitToPages;
			else
				_worksheet.PrintOptions.ScalingType = ScalingType.UseScalingFactor;
		} // LoadPageSetUpPrElement()

		#endregion // LoadPageSetUpPrElement

		#region LoadPaneElement

		/// <summary>
		/// Applies a pane element to the DisplayOptions on the stack. That can be the worksheet's
		/// options from sheetView or a custom view's options. The pane state decides whether the
		/// frozen or unfrozen settings receive the values.
		/// </summary>
		private static void LoadPaneElement(XmlPartManagerBase partManager)
		{
			DisplayOptions displayOptions = partManager.ContextStack.Get<DisplayOptions>();

			if (displayOptions == null)
				return;

			double horizontalSplitPosition;
			double verticalSplitPosition;
			string topSplitCellAddress;
			ST_Pane activePane;
			ST_PaneState state;

            NamespaceDefinitions.SpreadsheetMLMain.ReadPaneElement(
                partManager,
				out horizontalSplitPosition,
				out verticalSplitPosition,
				out topSplitCellAddress,
				out activePane,
				out state);

            // -1 marks "no top-left cell". The first row and column of the panes are only updated
            // when both indexes were parsed.
            short firstColumn = -1;
			int firstRow = -1;

			if (topSplitCellAddress != null)
			{
				Utilities.ParseA1CellAddress(topSplitCellAddress, WorkbookFormat.Excel2007, CultureInfo.InvariantCulture, out firstColumn, out firstRow);
			}

            // Only the split state gives unfrozen panes. Every other state is treated as frozen.
            switch (state)
            {
                case ST_PaneState.split:
                    {
						displayOptions.PanesAreFrozen = false;
						var unfrozenPaneSettings = displayOptions.UnfrozenPaneSettings;

						if (firstColumn > -1 && firstRow > -1)
						{
							unfrozenPaneSettings.FirstColumnInRightPane = firstColumn;
							unfrozenPaneSettings.FirstRowInBottomPane = firstRow;
						}

						// For split panes, xSplit and ySplit are sizes truncated to int. For
						// example, 2400.5 becomes 2400.
						unfrozenPaneSettings.LeftPaneWidth = (int)horizontalSplitPosition;
						unfrozenPaneSettings.TopPaneHeight = (int)verticalSplitPosition;
                        break;
                    }

                default:
                    {
						displayOptions.PanesAreFrozen = true;
						var frozenPaneSettings = displayOptions.FrozenPaneSettings;

						if (firstColumn > -1 && firstRow > -1)
						{
							frozenPaneSettings.FirstColumnInRightPane = firstColumn;
							frozenPaneSettings.FirstRowInBottomPane = firstRow;
						}

						// For frozen panes, the same attributes give the number of frozen columns
						// and rows. For example, xSplit 2 and ySplit 1 freeze two columns and one
						// row.
						frozenPaneSettings.FrozenColumns = (int)horizontalSplitPosition;
						frozenPaneSettings.FrozenRows = (int)verticalSplitPosition;
                        break;
                    }
            }
		} // LoadPaneElement()

		#endregion // LoadPaneElement

		#region LoadPictureElement

		private static void LoadPictureElement(XmlPartManagerBase partManager)
		{
			((ObjectModelWorksheetPartManager)partManager).LoadPictureElement();
		} // LoadPictureElement()

		/// <summary>
		/// Sets the worksheet background from the image referenced by the picture element. The
		/// image format it was loaded in is kept, so the image can be saved in that format again.
		/// </summary>
		private void LoadPictureElement()
		{
			string id;

			NamespaceDefinitions.SpreadsheetMLMain.ReadPictureElement(this, out id);

            ObjectModelExcelDocumentManager excelDocumentManager = this.ExcelDocumentManager;
			ImageData imageData = excelDocumentManager.GetRelationshipDataFromActivePart(id) as ImageData;

			if (imageData != null)
			{
				ImageHolder imageHolder = Utilities.GetImageHolder(imageData);
				_worksheet.ImageBackground = imageHolder.Image;
				_worksheet.PreferredImageBackgroundFormat = imageHolder.PreferredFormat;
			}
		} // LoadPictureElement()

		#endregion // LoadPictureElement

		#region LoadPrintOptionsElement

		/// <summary>
		/// Copies the centering, heading and gridline print flags. Gridlines print only if
		/// gridLinesSet is also true, which matches SavePrintOptionsElement always writing it as
		/// true.
		/// </summary>
		private static void LoadPrintOptionsElement(XmlPartManagerBase partManager)
		{
            PrintOptions printOptions = partManager.ContextStack.Get<PrintOptions>();

			if (printOptions == null)
				return;

			bool horizontalCentered;
			bool verticalCentered;
			bool headings;
			bool grid, gridSet;

			NamespaceDefinitions.SpreadsheetMLMain.ReadPrintOptionsElement(
				partManager,
				out horizontalCentered,
				out verticalCentered,
				out headings,
				out grid,
				out gridSet);

			printOptions.CenterHorizontally = horizontalCentered;
			printOptions.CenterVertically = verticalCentered;
			printOptions.PrintRowAndColumnHeaders = headings;
			printOptions.PrintGridlines = gridSet && grid;
		} // LoadPrintOptionsElement()

		#endregion // LoadPrintOptionsElement

		#region LoadRowElement

		private static void LoadRowElement(XmlPartManagerBase partManager)
		{
			((ObjectModelWorksheetPartManager)partManager).LoadRowElement();
		} // LoadRowElement()

		/// <summary>
		/// Selects or creates the row for a row element, applies its format, height, hidden state
		/// and outline level, and pushes it for the cell callbacks.
		/// </summary>
		private void LoadRowElement()
		{
			uint? rowIndex;
			List<string> columnRange;
			uint styleIndex;
			bool customFormat;
			double? height;
			bool hidden;
			bool customHeight;
			byte outlineLevel;
			bool collapsed;
			bool thickTop;
			bool thickBottom;
			bool showPhonetic;

			NamespaceDefinitions.SpreadsheetMLMain.ReadRowElement(
				this,
				out rowIndex,
				out columnRange,
				out styleIndex,
				out customFormat,
				out height,
				out hidden,
				out customHeight,
				out outlineLevel,
				out collapsed,
				out thickTop,
				out thickBottom,
				out showPhonetic);

			ObjectModelExcelDocumentManager excelDocumentManager = this.ExcelDocumentManager;
			WorksheetRow row = null;
			WorksheetRowCollection rowCollection = _worksheet.Rows;

			if (rowIndex != null)
			{
				// r is 1-based. For example, r="5" gives row index 4.
				row = rowCollection[(int)rowIndex.Value - 1];
			}
			else
			{
				bool preExistingRows = false;
				// Without r, the index advances past rows that already exist. For example, with
				// LastLoadedIndex 4 and rows 5 and 6 already created, the loop stops at 7 and that
				// row is used.
				for (; rowCollection.GetIfCreated(++rowCollection.LastLoadedIndex) != null; )
				{
					if (!preExistingRows)
						preExistingRows = true;
				}

				row = rowCollection[rowCollection.LastLoadedIndex];
			}

			// The row style is applied only when customFormat is set and the index is within the
			// loaded cellXfs list.
			if (customFormat && styleIndex < excelDocumentManager.LoadManager.CellXfs.Count)
			{
				row.CellFormat.SetFormatting(excelDocumentManager.LoadManager.CellXfs[(int)styleIndex].FormatDataObject);
			}

			// The height is scaled by 20. For example, ht 15 gives 300, and SaveRowElement divides
			// by 20 to write it back. Without a custom height, a sheet with a custom default
			// height stores its measured height on the row.
			if (customHeight && height != null)
				row.Height = (int)(height.Value * 20.0);
			else if (_worksheet.HasCustomDefaultRowHeight)
				row.Height = _worksheet.MeasuredRowHeight;

			row.Hidden = hidden;
			row.OutlineLevel = outlineLevel;

			// Pushed so that c, f, v and is children can find the row.
			this.ContextStack.Push(row);
		} // LoadRowElement()

		#endregion // LoadRowElement

		#region LoadRowBreaksElement

		/// <summary>
		/// Pushes the horizontal break collection so that the brk children become row breaks. The
		/// count attributes are read but not applied.
		/// </summary>
		private static void LoadRowBreaksElement(XmlPartManagerBase partManager)
		{
            PrintOptions printOptions = partManager.ContextStack.Get<PrintOptions>();

			if (printOptions == null)
				return;

			uint count;
			uint manualBreakCount;

			NamespaceDefinitions.SpreadsheetMLMain.ReadRowBreaksElement(
				partManager,
				out count,
				out manualBreakCount);

			partManager.ContextStack.Push(printOptions.HorizontalPageBreaks);
		} // LoadRowBreaksElement()

		#endregion // LoadRowBreaksElement

		#region LoadSheetCalcPrElement

		/// <summary>
		/// Reads the sheet calculation flag. SaveSheetCalcPrElement always writes true, whatever
		/// was loaded.
		/// </summary>
		private static void LoadSheetCalcPrElement(XmlPartManagerBase partManager)
		{
			bool fullCalcOnLoad;

			NamespaceDefinitions.SpreadsheetMLMain.ReadSheetCalcPrElement(
				partManager,
				out fullCalcOnLoad);
		} // LoadSheetCalcPrElement()

		#endregion

		#region LoadSheetDataElement

		private static void LoadSheetDataElement(XmlPartManagerBase partManager)
		{
		} // LoadSheetDataElement()

		#endregion // LoadSheetDataElement

		#region LoadSheetFormatPrElement

		private static void LoadSheetFormatPrElement(XmlPartManagerBase partManager)
		{
			((ObjectModelWorksheetPartManager)partManager).LoadSheetFormatPrElement();
		} // LoadSheetFormatPrElement()

		/// <summary>
		/// Sets the default column width and row height from sheetFormatPr. baseColWidth takes
		/// precedence over defaultColWidth, and the row height is applied only when customHeight is
		/// set.
		/// </summary>
		private void LoadSheetFormatPrElement()
		{
			double height;
			uint width;
			double? baseColumnWidth;
			bool customHeight;
			bool zeroHeight;
			bool thickTop;
			bool thickBottom;
			byte outlineLevelRow;
			byte outlineLevelCol;

			NamespaceDefinitions.SpreadsheetMLMain.ReadSheetFormatPrElement(
				this, 
				out height, 
				out width,
				out baseColumnWidth,
				out customHeight,
				out zeroHeight,
				out thickTop,
				out thickBottom,
				out outlineLevelRow,
				out outlineLevelCol);

			if (baseColumnWidth != null)
			{
				// These flags record that the default width came from baseColWidth, so
				// SaveSheetFormatPrElement writes baseColWidth back.
				_worksheet.hasExplicitlyLoadedDefaultColumnWidth = true;
				_worksheet.ShouldSaveDefaultColumnWidths256th = true;
				_worksheet.SetDefaultColumnWidth(baseColumnWidth.Value, WorksheetColumnWidthUnit.Character);
			}
			else if (width > 0)
			{
				// Used only when baseColWidth is absent and the width is positive. A zero width
				// keeps the worksheet's current default.
				_worksheet.SetDefaultColumnWidth(width, WorksheetColumnWidthUnit.CharacterPaddingExcluded, true);
			}

			// Scaled by 20 like row heights. For example, 18 gives 360.
			if (customHeight && height > 0)
				_worksheet.DefaultRowHeight = (int)(height * 20.0);
		} // LoadSheetFormatPrElement()

		#endregion // LoadSheetFormatPrElement

		#region LoadSheetPrElement

		private static void LoadSheetPrElement(XmlPartManagerBase partManager)
		{
			((ObjectModelWorksheetPartManager)partManager).LoadSheetPrElement();
		} // LoadSheetPrElement()

		/// <summary>
		/// Keeps only the code name from sheetPr. SaveSheetPrElement writes it back only when the
		/// workbook has VBA data.
		/// </summary>
		private void LoadSheetPrElement()
		{
			bool syncHorizontal;
			bool syncVertical;
			string syncRef;
			bool transitionEvaluation;
			bool transitionEntry;
			bool published;
			string codeName;
			bool filterMode;
			bool enableFormatConditionsCalculation;

			NamespaceDefinitions.SpreadsheetMLMain.ReadSheetPrElement(
				this,
				out syncHorizontal,
				out syncVertical,
				out syncRef,
				out transitionEvaluation,
				out transitionEntry,
				out published,
				out codeName,
				out filterMode,
				out enableFormatConditionsCalculation);

			_worksheet.VBAObjectName = codeName;
		} // LoadSheetPrElement()

		#endregion // LoadSheetPrElement

		#region LoadSheetProtectionElement

		private static void LoadSheetProtectionElement(XmlPartManagerBase partManager)
		{
			((ObjectModelWorksheetPartManager)partManager).LoadSheetProtectionElement();
		} // LoadSheetProtectionElement()

		/// <summary>
		/// Applies only the password hash and the sheet-protected flag. The individual permission
		/// attributes are read but not stored, and on save they are written from fixed values.
		/// </summary>
		private void LoadSheetProtectionElement()
		{
			ST_UnsignedShortHex? password;
			bool sheet;
			bool objects;
			bool scenarios;
			bool formatCells;
			bool formatColumns;
			bool formatRows;
			bool insertColumns;
			bool insertRows;
			bool insertHyperlinks;
			bool deleteColumns;
			bool deleteRows;
			bool selectLockedCells;
			bool sort;
			bool autoFilter;
			bool pivotTables;
			bool selectUnlockedCells;

			NamespaceDefinitions.SpreadsheetMLMain.ReadSheetProtectionElement(
				this,
				out password,
				out sheet,
				out objects,
				out scenarios,
				out formatCells,
				out formatColumns,
				out formatRows,
				out insertColumns,
				out insertRows,
				out insertHyperlinks,
				out deleteColumns,
				out deleteRows,
				out selectLockedCells,
				out sort,
				out autoFilter,
				out pivotTables,
				out selectUnlockedCells);

			// A missing password gives a null hash, and a present one is stored as its 16-bit
			// value.
			_worksheet.Excel2007PasswordHash = password == null ? null : (ushort?)password.Value;
			_worksheet.Protected = sheet;
		} // LoadSheetProtectionElement()

		#endregion // LoadSheetProtectionElement

		#region LoadSheetViewElement

		private static void LoadSheetViewElement(XmlPartManagerBase partManager)
		{
			((ObjectModelWorksheetPartManager)partManager).LoadSheetViewElement();
		} // LoadSheetViewElement()

		/// <summary>
		/// Applies the first sheetView to the worksheet's display options. Its DisplayOptions is
		/// pushed before the check for an earlier view.
		/// </summary>
		private void LoadSheetViewElement()
		{
			uint workbookViewId;
			bool windowProtection;
			bool showFormulas;
			bool showGridLines;
			bool showRowColHeaders;
			bool showZeros;
			bool rightToLeft;
			bool tabSelected;
			bool showRuler;
			bool showOutlineSymbols;
			bool defaultGridColor;
			bool showWhiteSpace;
			ST_SheetViewType view;
			string topLeftCell;
			uint colorId;
			uint zoomScale;
			uint zoomScaleNormal;
			uint zoomScaleSheetLayoutView;
			uint zoomScalePageLayoutView;

			NamespaceDefinitions.SpreadsheetMLMain.ReadSheetViewElement(
				this,
				out workbookViewId,
				out windowProtection,
				out showFormulas,
				out showGridLines,
				out showRowColHeaders,
				out showZeros,
				out rightToLeft,
				out tabSelected,
				out showRuler,
				out showOutlineSymbols,
				out defaultGridColor,
				out showWhiteSpace,
				out view,
				out topLeftCell,
				out colorId,
				out zoomScale,
				out zoomScaleNormal,
				out zoomScaleSheetLayoutView,
				out zoomScalePageLayoutView);

			DisplayOptions displayOptions = _worksheet.DisplayOptions;
			this.ContextStack.Push(displayOptions);

			// If we have already loaded a sheet view, we must have loaded more than one.
			// We don't handle multiple sheet views, so ignore subsequent sheet view elements
			if (_worksheet.HasLoadedSheetView)
				return;

			_worksheet.HasLoadedSheetView = true;

			// if no color was specified then all other color info is ignored
			if (colorId != 64)
				displayOptions.UseAutomaticGridlineColor = false;
			
			displayOptions.GridlineColorIndex = (int)colorId;
			displayOptions.OrderColumnsRightToLeft = rightToLeft;
			displayOptions.ShowFormulasInCells = showFormulas;
			displayOptions.ShowGridlines = showGridLines;
			displayOptions.ShowOutlineSymbols = showOutlineSymbols;
			displayOptions.ShowRowAndColumnHeaders = showRowColHeaders;
			displayOptions.ShowRulerInPageLayoutView = showRuler;
			displayOptions.ShowWhitespaceInPageLayoutView = showWhiteSpace;
			displayOptions.ShowZeroValues = showZeros;

			if (topLeftCell != null)
			{
				// The top-left visible cell becomes the first column and row of the left and top
				// panes. For example, "D10" gives column 3 and row 9. The parse result is not
				// checked.
				Utilities.ParseA1CellAddress(topLeftCell, WorkbookFormat.Excel2007, CultureInfo.InvariantCulture, out var leftColumnIndex, out var topRowIndex);

				displayOptions.UnfrozenPaneSettings.FirstColumnInLeftPane = leftColumnIndex;
				displayOptions.UnfrozenPaneSettings.FirstRowInTopPane = topRowIndex;
			}

			displayOptions.View = Utilities.ToWorksheetView(view);

			// Each view's magnification is passed through EnsureMagnificationIsValid, which may
			// change it before it is stored.
			int zoomScaleNormal_ = (int)zoomScaleNormal;
			Utilities.EnsureMagnificationIsValid(ref zoomScaleNormal_);
			displayOptions.MagnificationInNormalView = zoomScaleNormal_;

			int zoomScalePageLayoutView_ = (int)zoomScalePageLayoutView;
			Utilities.EnsureMagnificationIsValid(ref zoomScalePageLayoutView_);
			displayOptions.MagnificationInPageLayoutView = zoomScalePageLayoutView_;

			int zoomScaleSheetLayoutView_ = (int)zoomScaleSheetLayoutView;
			Utilities.EnsureMagnificationIsValid(ref zoomScaleSheetLayoutView_);
			displayOptions.MagnificationInPageBreakView = zoomScaleSheetLayoutView_;

			// The current zoom is stored as read, without the validation applied to the other
			// three.
			displayOptions.CurrentMagnificationLevel = (int)zoomScale;
		} // LoadSheetViewElement()

		#endregion // LoadSheetViewElement

		#region LoadSheetViewsElement

		private static void LoadSheetViewsElement(XmlPartManagerBase partManager)
		{
		} // LoadSheetViewsElement()

		#endregion // LoadSheetViewsElement

		#region LoadSlicerElement
		private static void LoadSlicerElement(XmlPartManagerBase partManager)
		{
			((ObjectModelWorksheetPartManager)partManager).LoadSlicerElement();
		}

		/// <summary>
		/// Keeps each slicer as the raw bytes resolved through its relationship. SaveSlicerElement
		/// writes those bytes back as a slicer part.
		/// </summary>
		private void LoadSlicerElement()
		{
			string id;
			NamespaceDefinitions.SpreadsheetML2009Main.ReadSlicerElement(this, out id);

			var documentManager = this.ExcelDocumentManager;
			var slicer = documentManager.GetRelationshipDataFromActivePart(id) as byte[];
			if (slicer != null)
				_worksheet.AddSlicer(slicer);
		}

		#endregion // LoadSlicerElement

		#region LoadSlicerListElement
		private static void LoadSlicerListElement(XmlPartManagerBase partManager)
		{
		} // LoadSlicerListElement()

		#endregion // LoadSlicerListElement

		#region LoadTabColorElement

		private static void LoadTabColorElement(XmlPartManagerBase partManager)
		{
			((ObjectModelWorksheetPartManager)partManager).LoadTabColorElement();
		} // LoadTabColorElement()
		
		/// <summary>
		/// The shared color reader turns the tabColor attributes into color info for the worksheet
		/// tab.
		/// </summary>
		private void LoadTabColorElement()
		{
			_worksheet.DisplayOptions.TabColorInfo = ObjectModelCommonPartHelpers.LoadColorInfo(
				this,
				NamespaceDefinitions.SpreadsheetMLMain.ReadTabColorElement);
		} // LoadTabColorElement()

		#endregion // LoadTabColorElement
		
		#region LoadTablePartElement

		private static void LoadTablePartElement(XmlPartManagerBase partManager)
		{
			((ObjectModelWorksheetPartManager)partManager).LoadTablePartElement();
		} // LoadTablePartElement()

		/// <summary>
		/// Adds the table that was built when the related table part was loaded. A relationship
		/// that resolves to something other than a WorksheetTable is ignored.
		/// </summary>
		private void LoadTablePartElement()
		{
			string id;

			NamespaceDefinitions.SpreadsheetMLMain.ReadTablePartElement(this, out id);

            ObjectModelExcelDocumentManager excelDocumentManager = this.ExcelDocumentManager;
            WorksheetTable table = excelDocumentManager.GetRelationshipDataFromActivePart(id) as WorksheetTable;

			if (table == null)
				return;

			_worksheet.Tables.InternalAdd(table);
		} // LoadTablePartElement()

		#endregion // LoadTablePartElement

		#region LoadTablePartsElement

		private static void LoadTablePartsElement(XmlPartManagerBase partManager)
		{
			uint? count;
			
			NamespaceDefinitions.SpreadsheetMLMain.ReadTablePartsElement(partManager, out count);
		} // LoadTablePartsElement()

		#endregion // LoadTablePartsElement

		#region LoadVElement

		/// <summary>
		/// Stores the cached value of the current cell. It needs both the row and the cell type
		/// that LoadCElement pushed.
		/// </summary>
		private static void LoadVElement(XmlPartManagerBase partManager)
		{
			WorksheetRow row = partManager.ContextStack.Get<WorksheetRow>();
			ST_CellType? cellType = partManager.ContextStack.Get<ST_CellType?>();

			if (row == null || cellType == null)
				return;

			ObjectModelWorksheetPartManager worksheetPart = (ObjectModelWorksheetPartManager)partManager;
			// The helper converts the v text into a value for the current column.
			object cellValue = ObjectModelCommonPartHelpers.LoadVElementHelper(partManager, worksheetPart._currentColumnIndex);
			WorksheetCellBlock cellBlock = row.GetCellBlock(worksheetPart._currentColumnIndex);

			object currentCellValue = cellBlock.GetCellValueRaw(row, worksheetPart._currentColumnIndex);
			// If the cell already holds a formula or data table, that object stays as the cell
			// value and the loaded value becomes its cached result. Otherwise the loaded value
			// becomes the cell's value.
			if (currentCellValue is Formula || currentCellValue is WorksheetDataTable)
			{
				// Use the calc engine cache which will set the current value without actually setting the cell value since we 
				// already have the cell value as the formula.
				row.SetCachedCalculatedValue(worksheetPart._currentColumnIndex, CalcUtilities.CreateExcelCalcValue(cellValue));
			}
			else
			{
				cellBlock.SetCellValueRaw(row, worksheetPart._currentColumnIndex, cellValue, false, out var newCellBlock);
				cellBlock = newCellBlock ?? cellBlock;
			}
		} // LoadVElement()
		#endregion // LoadVElement

		#region LoadWorksheetElement

		private static void LoadWorksheetElement(XmlPartManagerBase partManager)
		{
			((ObjectModelWorksheetPartManager)partManager).LoadWorksheetElement();
		} // LoadWorksheetElement()

		/// <summary>
		/// Sets the default summary-below value before outlinePr may change it. It pushes the
		/// worksheet's PrintOptions as the target for the page setup, margin, header/footer and
		/// break callbacks.
		/// </summary>
		private void LoadWorksheetElement()
		{
			this._worksheet.ShowExpansionIndicatorBelowGroup = true;
			this.ContextStack.Push(this._worksheet.PrintOptions);
		} // LoadWorksheetElement()

		private static void LoadWorksheetEndElement(XmlPartManagerBase partManager)
		{
			((ObjectModelWorksheetPartManager)partManager).LoadWorksheetEndElement();
		} // LoadWorksheetEndElement()

		/// <summary>
		/// Runs after every child has been read, so shapes added by the drawing, VML and control
		/// callbacks are all checked together.
		/// </summary>
		private void LoadWorksheetEndElement()
		{
			this._worksheet.Shapes.RemoveInvalidShapes();
		} // LoadWorksheetEndElement()

		#endregion // LoadWorksheetElement

		#region ParseShapeId
		
		/// <summary>
		/// Extracts the number from a VML shape id. For example, "_x0000_s1025" gives 1025, while a
		/// null id, an id without the prefix, or non-numeric text after it gives null.
		/// </summary>
		private static uint? ParseShapeId(string id)
		{
            if (id == null)
                return null;

			if (!id.StartsWith(CommentShapeIdPrefix))
				return null;

			string number = id.Substring(8);

			int idNumber;
			if (!int.TryParse(number, out idNumber))
				return null;

			return (uint)idNumber;
		} // ParseShapeId()

		#endregion // ParseShapeId

		#region PopulateLegacyShapeAndControlCollections

		/// <summary>
		/// Rebuilds both save-time lists for one worksheet. It adds comment shapes from the cache
		/// first, then walks the worksheet's shapes. It must be called before the lists are read in
		/// SaveCore and SaveControlsElement.
		/// </summary>
		public void PopulateLegacyShapeAndControlCollections(Worksheet worksheet, WorksheetSerializationCache cache)
		{
			_controlShapesInCurrentWorksheet = new List<UnknownShape>();
			_legacyShapesInCurrentWorksheet = new List<WorksheetShape>();

			foreach (WorksheetCellComment shape in cache.CommentShapes)
				_legacyShapesInCurrentWorksheet.Add(shape);

			this.PopulateLegacyShapeAndControlCollections(worksheet.Shapes);
		} // PopulateLegacyShapeAndControlCollections()

		/// <summary>
		/// Descends into groups recursively. Only UnknownShape objects with VML data count as
		/// legacy shapes, and of those, only ones with ActiveX control data are also saved as
		/// controls.
		/// </summary>
		private void PopulateLegacyShapeAndControlCollections(WorksheetShapeCollection shapes)
		{
			foreach (WorksheetShape shape in shapes)
			{
				WorksheetShapeGroup group = shape as WorksheetShapeGroup;

				if (group != null)
					this.PopulateLegacyShapeAndControlCollections(group.Shapes);

				else
				{
					UnknownShape unknownShape = shape as UnknownShape;

					if (unknownShape != null && unknownShape.ShapeData2007 != null)
					{
						_legacyShapesInCurrentWorksheet.Add(unknownShape);

						if (unknownShape.ControlData2007 != null && unknownShape.ControlData2007.ContentType == "application/vnd.ms-office.activeX+xml")
							_controlShapesInCurrentWorksheet.Add(unknownShape);
					}
				}
			}
		} // PopulateLegacyShapeAndControlCollections()

		#endregion // PopulateLegacyShapeAndControlCollections

		#region SaveBrkElement

		/// <summary>
		/// Writes one brk element. A null Min or Max is written as 0, which LoadBrkElement turns
		/// back into null.
		/// </summary>
		private void SaveBrkElement(PageBreak pageBreak)
		{
			NamespaceDefinitions.SpreadsheetMLMain.WriteBrkElement(
                this,
				(uint)pageBreak.Id,
				(uint)pageBreak.Min.GetValueOrDefault(),
				(uint)pageBreak.Max.GetValueOrDefault(),
				pageBreak.ManuallyCreated,
                pageBreak.CreatedByPivotTable);

            this.XmlWriteManager.WriteEndElement();
        } // SaveBrkElement()

		#endregion // SaveBrkElement

		#region SaveCElement

		/// <summary>
		/// Writes one c element. When the cell uses calculations, its formula goes into f and the
		/// calculated result into v. Otherwise the cell value itself is written. The reference
		/// joins the column letters and the row string. For example, "B" and "3" give "B3".
		/// </summary>
		private void SaveCElement(WorkbookSaveManagerExcel2007 saveManager, WorksheetRow row, WorksheetRowSerializationCache rowCache, string rowReferenceString, CellDataContext cellDataContext)
		{
			WorksheetCellBlock block = cellDataContext.CellBlock;
			// The value as stored, which can be a formula or data table object. It is only used
			// for the f element below.
			object cellValue = saveManager.GetSerializableCellValue(row, cellDataContext, false);
			object cellFormulaValue;
			bool useCalcValue;

			if (block != null && block.DoesCellUseCalculations(cellDataContext.DataType, cellDataContext.CellValue))
			{
				useCalcValue = true;
				// The calculated result replaces the stored value as the source of the cell type
				// and the v text.
				cellFormulaValue = saveManager.GetSerializableCellValue(row, cellDataContext, true);
			}
			else
			{
				useCalcValue = false;
				cellFormulaValue = cellValue;
			}

			ST_CellType cellType;
			string contents;

			// Chooses the t attribute and the v text from the value. If the contents come back
			// null, no v element is written.
			WorkbookSaveManagerExcel2007.GetCellValueInfo(cellFormulaValue, out cellType, out contents);

			NamespaceDefinitions.SpreadsheetMLMain.WriteCElement(
                this,
				GetColumnString(cellDataContext.ColumnIndex) + rowReferenceString,
				(uint)saveManager.GetCellFormatIndex(cellDataContext.CellFormatData),
				cellType,
				0u,
				0u,
				false);

			if (useCalcValue)
				SaveFElement(saveManager, row, cellDataContext.ColumnIndex, cellValue);

			if (contents != null)
            {
				NamespaceDefinitions.SpreadsheetMLMain.WriteVElementFast(this, contents);
				this.XmlWriteManager.WriteEndElement();
            }

			// </c>
			this.XmlWriteManager.WriteEndElement();
        } // SaveCElement()
		#endregion // SaveCElement

		#region SaveColBreaksElement

		/// <summary>
		/// Writes colBreaks with its total and manual counts, then one brk element per vertical
		/// break. Nothing is written when there are no vertical breaks.
		/// </summary>
		private void SaveColBreaksElement(PrintOptions printOptions)
		{
			if (printOptions.HasVerticalPageBreaks == false)
				return;

			NamespaceDefinitions.SpreadsheetMLMain.WriteColBreaksElement(
                this,
				(uint)printOptions.VerticalPageBreaks.Count,
				(uint)printOptions.VerticalPageBreaks.GetManualBreakCount());

			Utilities.ForEach(printOptions.VerticalPageBreaks, SaveBrkElement);

            this.XmlWriteManager.WriteEndElement(); // </colBreaks>
        } // SaveColBreaksElement()

		#endregion // SaveColBreaksElement

		#region SaveColElement

		/// <summary>
		/// Writes one col element for a column block. It converts the stored width back by dividing
		/// by 256 (for example, 2158 gives about 8.43) and makes the 0-based indexes 1-based.
		/// </summary>
		private void SaveColElement(
			WorkbookSaveManagerExcel2007 saveManager,
			WorksheetColumnBlock columnBlock)
		{
			double width = 0.0d;

			// A negative block width means no width of its own, so the sheet default width is
			// written instead.
			if (columnBlock.Width >= 0)
				width = (columnBlock.Width / 256.0d);
			else
				width = (_worksheet.DefaultColumnWidth / 256.0d);

			NamespaceDefinitions.SpreadsheetMLMain.WriteColElement(
                this,
				(uint)(columnBlock.FirstColumnIndex + 1),
				(uint)(columnBlock.LastColumnIndex + 1),
				width,
				columnBlock.CellFormat.IsEmpty ? 0u : (uint)saveManager.GetCellFormatIndex(columnBlock.CellFormat),
				columnBlock.Hidden,
				false,
				columnBlock.Width >= 0 && columnBlock.Width != _worksheet.DefaultColumnWidth,
				false,
				columnBlock.OutlineLevel,
				saveManager.DoesColumnBlockHaveCollapseIndicator(columnBlock));

            this.XmlWriteManager.WriteEndElement(); // </col>
        } // SaveColElement()

		#endregion // SaveColElement

		#region SaveColsElement

		/// <summary>
		/// Writes the cols element with one col per column block. It is skipped when the sheet has
		/// only one block and that block is empty.
		/// </summary>
		private void SaveColsElement(WorkbookSaveManagerExcel2007 saveManager)
		{
			List<WorksheetColumnBlock> columnBlocks = new List<WorksheetColumnBlock>(_worksheet.ColumnBlocks.Values);

			if (columnBlocks.Count == 1 && columnBlocks[0].IsEmpty)
				return;

			NamespaceDefinitions.SpreadsheetMLMain.WriteColsElement(
                this);

			columnBlocks.ForEach(b => SaveColElement(saveManager, b));

            this.XmlWriteManager.WriteEndElement(); // </cols>
        } // SaveColsElement()

		#endregion // SaveColsElement

		#region SaveControlElement

		/// <summary>
		/// Creates a part for the control's stored data under its own content type and path. It
		/// then writes a control element that links the shape id, the new relationship id and the
		/// VML shape id.
		/// </summary>
		private void SaveControlElement(UnknownShape control)
		{
			string controlPartId;

            this.ExcelDocumentManager.CreatePart(control.ControlData2007.ContentType, control.ControlData2007.PartPath, control.ControlData2007, out controlPartId, null);
			NamespaceDefinitions.SpreadsheetMLMain.WriteControlElement(this, control.ShapeId, controlPartId, control.ShapeData2007.ShapeId);
            this.XmlWriteManager.WriteEndElement();
        } // SaveControlElement()

		#endregion // SaveControlElement

		#region SaveControlsElement

		/// <summary>
		/// Writes the controls element only when PopulateLegacyShapeAndControlCollections found
		/// ActiveX controls.
		/// </summary>
		private void SaveControlsElement()
		{
            ObjectModelExcelDocumentManager excelDocumentManager = this.ExcelDocumentManager;

			if (_controlShapesInCurrentWorksheet.Count == 0)
				return;

			NamespaceDefinitions.SpreadsheetMLMain.WriteControlsElement(
                this);

			_controlShapesInCurrentWorksheet.ForEach(c => SaveControlElement(c));

            this.XmlWriteManager.WriteEndElement();
        } // SaveControlsElement()

		#endregion // SaveControlsElement

		#region SaveCT_Formula1Element

        /// <summary>
        /// Writes formula1 or formula2, depending on the delegates. The base cell is chosen the
        /// same way as on load: the top-left cell of a single region, otherwise "A1". A rule with
        /// no formula for this slot writes nothing.
        /// </summary>
        private void SaveCT_Formula1Element(WorkbookSaveManagerExcel2007 saveManager, Func<string, Formula> getFormula,
            WorksheetReferenceCollection references, Action<XmlPartManagerBase, string> writeFormulaElement)
        {
			string firstReference;

            if (references.Regions.Count == 1)
			{
	            WorksheetCell cell = references.TopLeftCell;
	            if (cell == null  || cell.Worksheet == null)
		            firstReference = "A1";
	            else
					firstReference = cell.ToString(cell.Worksheet.CellReferenceMode, false);
			}
			else
				firstReference = "A1";

            Formula formula = getFormula.Invoke(firstReference);

            if (formula == null)
                return;

			writeFormulaElement(this, saveManager.GetSerializableFormula(formula));

            this.XmlWriteManager.WriteEndElement();
        } // SaveCT_Formula1Element()

		#endregion // SaveCT_Formula1Element

		#region SaveCustomSheetViewElement

		/// <summary>
		/// Writes the customSheetView element of one custom view for this worksheet. It writes pane
		/// and print children only when they have something to save, and it skips views with no
		/// display options for this sheet.
		/// </summary>
		private void SaveCustomSheetViewElement(CustomView customView)
		{
			CustomViewDisplayOptions displayOptions = customView.GetDisplayOptions(_worksheet);

			if (displayOptions == null)
				return;

			HiddenRowCollection hiddenRows = customView.GetHiddenRows(_worksheet);
			HiddenColumnCollection hiddenCols = customView.GetHiddenColumns(_worksheet);

			PaneSettingsBase paneSettings = displayOptions.PanesAreFrozen ? (PaneSettingsBase)displayOptions.FrozenPaneSettings : displayOptions.UnfrozenPaneSettings;
			// The top-left cell comes from whichever pane settings are active, the same properties
			// that LoadCustomSheetViewElement fills from this attribute.
			string topLeftCell = CellAddress.GetCellReferenceString(paneSettings.FirstRowInBottomPane, paneSettings.FirstColumnInRightPane, WorkbookFormat.Excel2007, true, true, -1, -1, false, CellReferenceMode.A1);

			// These flags are always written as false.
			bool filter = false;
			bool filterUnique = false;
			bool fitToPage = false;
			bool printArea = false;

			NamespaceDefinitions.SpreadsheetMLMain.WriteCustomSheetViewElement(
                this,
				(ST_Guid)customView.Id,
				(uint)displayOptions.MagnificationInCurrentView,
				(uint)displayOptions.GridlineColorIndex,
				false,
				displayOptions.ShowFormulasInCells,
				displayOptions.ShowGridlines,
				displayOptions.ShowRowAndColumnHeaders,
				displayOptions.ShowOutlineSymbols,
				displayOptions.ShowZeroValues,
				fitToPage,
				printArea,
				filter,
				false,
				hiddenRows != null && hiddenRows.Count > 0,
				hiddenCols != null && hiddenCols.Count > 0,
				Utilities.ToST_SheetState(displayOptions.Visibility),
				filterUnique,
				Utilities.ToST_SheetViewType(displayOptions.View),
				displayOptions.ShowRulerInPageLayoutView,
				topLeftCell);

			if (displayOptions.ShouldSerializeFrozenPaneSettings() || displayOptions.ShouldSerializeUnfrozenPaneSettings())
				this.SavePaneElement(displayOptions);

            // The print children follow the order required inside customSheetView: breaks,
            // margins, print options, page setup, then header/footer.
            if (customView.SavePrintOptions)
            {
                var printOptions = customView.GetPrintOptions(_worksheet);

                if (printOptions != null)
                {
                    this.SaveRowBreaksElement(printOptions);
                    this.SaveColBreaksElement(printOptions);
                    this.SavePageMarginsElement(printOptions);
                    this.SavePrintOptionsElement(printOptions);
                    this.SavePageSetupElement(printOptions);
                    this.SaveHeaderFooterElement(printOptions);
                }
            }

            this.XmlWriteManager.WriteEndElement();
        } // SaveCustomSheetViewElement()
		#endregion // SaveCustomSheetViewElement

		#region SaveCustomSheetViewsElement

		/// <summary>
		/// Writes customSheetViews when the workbook has custom views. Each view's element is
		/// skipped inside SaveCustomSheetViewElement if it has no display options for this
		/// worksheet.
		/// </summary>
		private void SaveCustomSheetViewsElement()
		{
            Workbook workbook = this.ExcelDocumentManager.Workbook;

			if (!workbook.HasCustomViews)
				return;

			NamespaceDefinitions.SpreadsheetMLMain.WriteCustomSheetViewsElement(this);

			Utilities.ForEach(workbook.CustomViews, SaveCustomSheetViewElement);

            this.XmlWriteManager.WriteEndElement();
        } // SaveCustomSheetViewsElement()

		#endregion // SaveCustomSheetViewsElement

		#region SaveDataValidationElement

		/// <summary>
		/// Writes one dataValidation element for a rule and its ranges. The descriptions are
		/// escaped, and formula1 and formula2 follow as children.
		/// </summary>
		private void SaveDataValidationElement(
			WorkbookSaveManagerExcel2007 saveManager,
			KeyValuePair<DataValidationRule, WorksheetReferenceCollection> dvRuleAndReferences)
		{
			DataValidationRule dataValidationRule = dvRuleAndReferences.Key;
			WorksheetReferenceCollection references = dvRuleAndReferences.Value;

			// Only list rules have a dropdown. Every other rule is written with the dropdown
			// shown.
			bool hideDropdown = false;
			ListDataValidationRule listDVRule = dataValidationRule as ListDataValidationRule;

			if (listDVRule != null)
			{
				hideDropdown = !listDVRule.ShowDropdown;
			}

			NamespaceDefinitions.SpreadsheetMLMain.WriteDataValidationElement(
				this,
				references.ToString(CellReferenceMode.A1),
				dataValidationRule.ValidationType.ToST_DataValidationType(),
				dataValidationRule.ErrorStyle.ToST_DataValidationErrorStyle(),
				ST_DataValidationImeMode.NoControl,
				dataValidationRule.OperatorType.ToST_DataValidationOperator(),
				dataValidationRule.AllowNullInternal,
				hideDropdown,
				dataValidationRule.ShowInputMessage,
				dataValidationRule.ShowErrorMessageForInvalidValue,
				dataValidationRule.ErrorMessageTitle,
				DataValidationEscapeDescription(dataValidationRule.ErrorMessageDescription),
				dataValidationRule.InputMessageTitle,
				DataValidationEscapeDescription(dataValidationRule.InputMessageDescription));

			SaveCT_Formula1Element(saveManager, dataValidationRule.GetFormula1, references, NamespaceDefinitions.SpreadsheetMLMain.WriteFormula1Element);
			SaveCT_Formula1Element(saveManager, dataValidationRule.GetFormula2, references, NamespaceDefinitions.SpreadsheetMLMain.WriteFormula2Element);

			// </dataValidation>
			this.XmlWriteManager.WriteEndElement();
        } // SaveDataValidationElement()
		#endregion // SaveDataValidationElement

		#region SaveDataValidationsElement
		/// <summary>
		/// Writes dataValidations with the rule count, then one element per rule and reference
		/// collection.
		/// </summary>
		private void SaveDataValidationsElement(WorkbookSaveManagerExcel2007 saveManager)
		{
			
			if (!_worksheet.HasDataValidationRules)
				return;

			NamespaceDefinitions.SpreadsheetMLMain.WriteDataValidationsElement(
				this,
				false,
				null,
				null,
				(uint)_worksheet.DataValidationRules.Count);

			Utilities.ForEach(_worksheet.DataValidationRules, d => SaveDataValidationElement(saveManager, d));

            this.XmlWriteManager.WriteEndElement(); // </dataValidations>
        } // SaveDataValidationsElement()

		#endregion // SaveDataValidationsElement

		#region SaveDimensionElement

		/// <summary>
		/// Writes the used range taken from the serialization cache. Each end index is the first
		/// index of the undefined tail minus one, clamped at 0. For example, a tail starting at row
		/// 10 gives last row 9.
		/// </summary>
		private void SaveDimensionElement(WorkbookSaveManagerExcel2007 saveManager, WorksheetSerializationCache cache)
		{
			WorksheetRegion worksheetRegion = _worksheet.GetCachedRegion(
				(int)cache.FirstRow,
				(int)cache.FirstColumn,
				Math.Max(0, (int)cache.FirstRowInUndefinedTail - 1),
				Math.Max(0, cache.FirstColumnInUndefinedTail - 1));

			if (worksheetRegion == null)
				return;

			// A one-cell range is written as a single address, such as "A1". Anything larger is
			// written as a range, such as "A1:D10".
			string reference = worksheetRegion.IsSingleCell
											 ? worksheetRegion.TopRow.GetCellAddressString(
												(int)worksheetRegion.FirstColumnInternal, CellReferenceMode.A1, preferA1Notation: false,
												ignoreV2006ReferenceFormat: true, includeEndOfRowReferenceInOldFormat: true)
												: worksheetRegion.ToString(CellReferenceMode.A1, false, true, true);

			NamespaceDefinitions.SpreadsheetMLMain.WriteDimensionElement(this, reference);

            this.XmlWriteManager.WriteEndElement(); // </dimension>
        } // SaveDimensionElement()

		#endregion // SaveDimensionElement

		#region SaveDrawingElement

		/// <summary>
		/// Writes the drawing element only when SaveCore created a drawing part.
		/// </summary>
		private void SaveDrawingElement(string relationshipId)
		{
			if (relationshipId == null)
				return;

			NamespaceDefinitions.SpreadsheetMLMain.WriteDrawingElement(this, relationshipId);

            this.XmlWriteManager.WriteEndElement(); // </drawing>
        } // SaveDrawingElement()

		#endregion // SaveDrawingElement

		#region SaveExtElement_SlicerList
		/// <summary>
		/// Writes the ext element that holds the slicer list. It declares the 2009 namespace on it,
		/// then writes one slicer element per stored slicer. The uri is the one that
		/// ShouldLoadChildren accepts on load.
		/// </summary>
		private void SaveExtElement_SlicerList()
		{
			if (!_worksheet.HasSlicers)
				return;

			NamespaceDefinitions.SpreadsheetMLMain.WriteExtElement(this, "{A8765BA9-456A-4dab-B4F3-ACF838C121DE}");
			this.XmlWriteManager.WriteNamespaceDeclaration(NamespaceDefinitions.SpreadsheetML2009Main.Instance);
			{
				NamespaceDefinitions.SpreadsheetML2009Main.WriteSlicerListElement(this);
				Utilities.ForEach(_worksheet.GetSlicers(), this.SaveSlicerElement);

				// </slicerList>
				this.XmlWriteManager.WriteEndElement();
			}
			// </ext>
			this.XmlWriteManager.WriteEndElement();
		}
		#endregion // SaveExtElement_SlicerList

		#region SaveExtLstElement
		/// <summary>
		/// The extension list is written only for slicers, because they are the only extension this
		/// part saves.
		/// </summary>
		private void SaveExtLstElement()
		{
			bool hasSlicers = _worksheet.HasSlicers;

			if (!hasSlicers)
				return;

			NamespaceDefinitions.SpreadsheetMLMain.WriteExtLstElement(this);
			this.SaveExtElement_SlicerList();

			// </extLst>
			this.XmlWriteManager.WriteEndElement();
		}
		#endregion // SaveExtLstElement

		#region SaveFElement

		/// <summary>
		/// Writes an f element only for the cell that owns the formula, or for the first interior
		/// cell of a data table. Other cells covered by the same array formula or data table get no
		/// f element.
		/// </summary>
		private void SaveFElement(WorkbookSaveManagerExcel2007 saveManager, WorksheetRow row, short columnIndex,
			object cellValue)
		{
			Formula formula = cellValue as Formula;
			WorksheetDataTable dataTable = cellValue as WorksheetDataTable;

			bool shouldSaveFormula =
				(formula != null && formula.OwningCellRow == row && formula.OwningCellColumnIndex == columnIndex) ||
				(dataTable != null && dataTable.InteriorCells.FirstRow == row.Index &&
				 dataTable.InteriorCells.FirstColumnInternal == columnIndex);

			if (false == shouldSaveFormula)
				return;

			ArrayFormula arrayFormula = null;
			string reference = null;

			ST_CellFormulaType formulaType = ST_CellFormulaType.Normal;
			bool saveDataTable1d = false;
			bool saveDataTable2d = false;
			string columnInputCellAddress = null;
			string rowInputCellAddress = null;

			if (dataTable != null)
			{
				formulaType = ST_CellFormulaType.DataTable;

				WorksheetRegion region = dataTable.InteriorCells;

				// We should save out the references as A1 references.
				reference = region.ToString(CellReferenceMode.A1, false, true, true);

				WorksheetCell columnCell = dataTable.ColumnInputCell;
				WorksheetCell rowCell = dataTable.RowInputCell;
				// Both inputs set the 2D flag and write the row input as r1 and the column input
				// as r2. With only a row input, the 1D row flag is set and it goes in r1. With
				// only a column input, that cell goes in r1.
				bool hasTwoInputs = columnCell != null && rowCell != null;

				saveDataTable2d = hasTwoInputs;
				saveDataTable1d = rowCell != null;

				WorksheetCell cellReference = rowCell ?? columnCell;
				columnInputCellAddress = cellReference.ToString(CellReferenceMode.A1, false, true, true);

				if (hasTwoInputs)
				{
					rowInputCellAddress = columnCell.ToString(CellReferenceMode.A1, false, true, true);
				}
			}
			else if (formula != null)
			{
				switch (formula.Type)
				{
					default:
						break;

					// Array formulas also write their full cell range as the ref attribute. All
					// other formula types stay Normal without a ref.
					case FormulaType.ArrayFormula:
						formulaType = ST_CellFormulaType.Array;
						arrayFormula = (ArrayFormula)formula;

						// We should save out the references as A1 references.
						reference = arrayFormula.CellRange.ToString(CellReferenceMode.A1, false, true, true);

						break;
				}
			}

			// Get the calc reference for the current cell.
			WorksheetCellCalcReference cellReference2 = row.GetCellCalcReference(columnIndex);

			// Marks the formula for recalculation on the next load when its calc reference asks
			// for it.
			bool isAlwaysCalculated = cellReference2.ShouldBeRecalculatedOnNextLoad();

            string formulaValue = null;

            // Data tables have no formula text, so their f element carries only attributes.
            if (formula != null)
                formulaValue = saveManager.GetSerializableFormula(formula);

            NamespaceDefinitions.SpreadsheetMLMain.WriteFElement(
                this,
                formulaValue,			// Contents of the formula element.
                formulaType,			// Normal, array or data table formula.
                false,					// Always calculate the array formula.
                reference,				// For an array formula or a data table, the range of cells it covers.
                saveDataTable2d,		// For a data table, indicates whether it has two input cells.
                saveDataTable1d,		// For a one-dimensional data table, indicates whether the input cell is a row input cell.
                false,					// First input cell deleted.
                false,					// Second input cell deleted.
                columnInputCellAddress,	// The data table's first input cell.
                rowInputCellAddress,	// The data table's second input cell.
                isAlwaysCalculated,		// Indicates that the formula should be recalculated when the workbook is loaded.
                null,					// Shared formula index.
                false);

			// </f>
			this.XmlWriteManager.WriteEndElement();
        } // SaveFElement()

		#endregion // SaveFElement

		#region SaveHeaderFooterElement

		/// <summary>
		/// Writes headerFooter only when a header or footer text exists. The odd-page elements are
		/// written only for non-empty text. The first two flags are always false and the last two
		/// always true.
		/// </summary>
		private void SaveHeaderFooterElement(PrintOptions printOptions)
		{
			bool oddHeader = !String.IsNullOrEmpty(printOptions.Header);
			bool oddFooter = !String.IsNullOrEmpty(printOptions.Footer);

			if (!oddHeader && !oddFooter)
				return;

			NamespaceDefinitions.SpreadsheetMLMain.WriteHeaderFooterElement(
                this,
				false,
				false,
				true,
				true);

			if (oddHeader)
            {
				NamespaceDefinitions.SpreadsheetMLMain.WriteOddHeaderElement(this, printOptions.Header);
				this.XmlWriteManager.WriteEndElement(); // </oddHeader>
            }

			if (oddFooter)
            {
				NamespaceDefinitions.SpreadsheetMLMain.WriteOddFooterElement(this, printOptions.Footer);
				this.XmlWriteManager.WriteEndElement(); // </oddFooter>
            }

            this.XmlWriteManager.WriteEndElement(); // </headerFooter>
        } // SaveHeaderFooterElement()

		#endregion // SaveHeaderFooterElement

		#region SaveLegacyDrawingElement

		/// <summary>
		/// Writes legacyDrawing directly for Transitional conformance. For any other conformance
		/// class, it is wrapped in an AlternateContent choice that requires the VML namespace.
		/// </summary>
		private void SaveLegacyDrawingElement(string relationshipId)
		{
			if (relationshipId == null)
				return;

			if (this.DocumentManager.Conformance == ST_ConformanceClass.Transitional)
			{
				NamespaceDefinitions.SpreadsheetMLMain.WriteLegacyDrawingElement(this, relationshipId);
				this.XmlWriteManager.WriteEndElement();
			}
			else
			{
				this.XmlWriteManager.WriteAlternateContentElement(new[] { new AlternateContentChoice(Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions.VmlNamespace.Instance, () =>
				{
					NamespaceDefinitions.SpreadsheetMLMain.WriteLegacyDrawingElement(this, relationshipId);
					this.XmlWriteManager.WriteEndElement();
				}) },
				null);
			}
		} // SaveLegacyDrawingElement()

		#endregion // SaveLegacyDrawingElement

		#region SaveLegacyDrawingHFElement

		/// <summary>
		/// Writes legacyDrawingHF under the same conformance rule as SaveLegacyDrawingElement.
		/// </summary>
		private void SaveLegacyDrawingHFElement(string relationshipIdLegacy)
		{
			if (relationshipIdLegacy == null)
				return;

			if (this.DocumentManager.Conformance == ST_ConformanceClass.Transitional)
			{
				NamespaceDefinitions.SpreadsheetMLMain.WriteLegacyDrawingHFElement(this, relationshipIdLegacy);
				this.XmlWriteManager.WriteEndElement();
			}
			else
			{
				this.XmlWriteManager.WriteAlternateContentElement(new[] {new AlternateContentChoice(Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions.VmlNamespace.Instance, () =>
				{
					NamespaceDefinitions.SpreadsheetMLMain.WriteLegacyDrawingHFElement(this, relationshipIdLegacy);
					this.XmlWriteManager.WriteEndElement();
				})},
				null);
			}
		} // SaveLegacyDrawingHFElement()

		#endregion //SaveLegacyDrawingHFElement

		#region SaveMergeCellElement

		/// <summary>
		/// Writes one mergeCell element with the region as an A1 range, such as "B2:D4".
		/// </summary>
		private void SaveMergeCellElement(WorksheetMergedCellsRegion region)
		{
			NamespaceDefinitions.SpreadsheetMLMain.WriteMergeCellElement(
                this,
				region.ToString(CellReferenceMode.A1, false, true, true));

            this.XmlWriteManager.WriteEndElement(); // </mergeCell>
        } // SaveMergeCellElement()

		#endregion // SaveMergeCellElement

		#region SaveMergeCellsElement

		/// <summary>
		/// Writes mergeCells with its count and one child per region. It is skipped when no regions
		/// exist.
		/// </summary>
		private void SaveMergeCellsElement()
		{
			int mergeCellCount = _worksheet.MergedCellsRegions.Count;

			if (mergeCellCount == 0)
				return;

			NamespaceDefinitions.SpreadsheetMLMain.WriteMergeCellsElement(
                this,
				(uint)mergeCellCount);

			Utilities.ForEach(_worksheet.MergedCellsRegions, SaveMergeCellElement);

            this.XmlWriteManager.WriteEndElement(); // </mergeCells>
        } // SaveMergeCellsElement()

		#endregion // SaveMergeCellsElement

		#region SaveOutlinePrElement

		/// <summary>
		/// Writes the resolved outline summary settings, so that defaultable values are turned into
		/// concrete booleans.
		/// </summary>
		private void SaveOutlinePrElement()
		{
			NamespaceDefinitions.SpreadsheetMLMain.WriteOutlinePrElement(
                this,
				false,
				_worksheet.DisplayOptions.ShowExpansionIndicatorBelowGroupedRowsResolved,
				_worksheet.DisplayOptions.ShowExpansionIndicatorToRightOfGroupedColumnsResolved,
				_worksheet.DisplayOptions.ShowOutlineSymbols);

            this.XmlWriteManager.WriteEndElement(); // </outlinePr>
        } // SaveOutlinePrElement()

		#endregion // SaveOutlinePrElement

		#region SavePageMarginsElement

		/// <summary>
		/// Writes the six margins as they are stored.
		/// </summary>
		private void SavePageMarginsElement(PrintOptions printOptions)
		{
			NamespaceDefinitions.SpreadsheetMLMain.WritePageMarginsElement(
                this,
				printOptions.LeftMargin,
				printOptions.RightMargin,
				printOptions.TopMargin,
				printOptions.BottomMargin,
				printOptions.HeaderMargin,
				printOptions.FooterMargin);

            this.XmlWriteManager.WriteEndElement(); // </pageMargins>
        } // SavePageMarginsElement()

		#endregion // SavePageMarginsElement

		#region SavePageSetupElement

		/// <summary>
		/// Writes pageSetup only when the print options ask for it. Paper height, width and the
		/// relationship id are written as null, and usePrinterDefaults is always true.
		/// </summary>
		private void SavePageSetupElement(PrintOptions printOptions)
		{
			if (printOptions.ShouldSerializePageSetupInfo() == false)
				return;

			NamespaceDefinitions.SpreadsheetMLMain.WritePageSetupElement(
                this,
				(uint)printOptions.PaperSize,
				null,
				null,
				(uint)printOptions.ScalingFactor,
				(uint)printOptions.StartPageNumber,
				(uint)printOptions.MaxPagesHorizontally,
				(uint)printOptions.MaxPagesVertically,
				printOptions.PageOrder.ToST_PageOrder(),
				printOptions.Orientation.ToST_Orientation(),
				true,
				printOptions.PrintInBlackAndWhite,
				printOptions.DraftQuality,
				printOptions.PrintNotes.ToST_CellComments(),
				printOptions.PageNumbering == PageNumbering.UseStartPageNumber,
				printOptions.PrintErrors.ToST_PrintError(),
				(uint)printOptions.Resolution,
				(uint)printOptions.VerticalResolution,
				(uint)printOptions.NumberOfCopies,
				null);

            this.XmlWriteManager.WriteEndElement(); // </pageSetup>
        } // SavePageSetupElement()

		#endregion // SavePageSetupElement

		#region SavePageSetUpPrElement

		private void SavePageSetUpPrElement()
		{
			// We don't currently support saving this
			bool autoPageBreaks = true;
			bool fitToPage = _worksheet.PrintOptions.ScalingType == ScalingType.FitToPages;

			NamespaceDefinitions.SpreadsheetMLMain.WritePageSetUpPrElement(
                this,
				autoPageBreaks,
				fitToPage);

            this.XmlWriteManager.WriteEndElement(); // </pageSetUpPr>
        } // SavePageSetUpPrElement()

		#endregion // SavePageSetUpPrElement

		#region SavePaneElement

		/// <summary>
		/// Writes the pane element. For frozen panes, the top-left cell is the larger of the frozen
		/// count and the first row and column of the panes. For example, 2 frozen columns and 1
		/// frozen row give "C2". When both indexes are 0, the cell is omitted.
		/// </summary>
		private void SavePaneElement(DisplayOptions displayOptions)
		{
			var workbook = this.ExcelDocumentManager.Workbook;

			if (displayOptions.PanesAreFrozen)
			{
				FrozenPaneSettings paneSettings = displayOptions.FrozenPaneSettings;
				string topLeftCell = null;

				int colIndex = Math.Max(paneSettings.FrozenColumns, paneSettings.FirstColumnInRightPane);
				int rowIndex = Math.Max(paneSettings.FrozenRows, paneSettings.FirstRowInBottomPane);
				if (colIndex > 0 || rowIndex > 0)
					topLeftCell = CellAddress.GetCellReferenceString(rowIndex, colIndex, workbook.CurrentFormat, true, true, -1, -1, false, CellReferenceMode.A1);

				NamespaceDefinitions.SpreadsheetMLMain.WritePaneElement(
                    this,
					paneSettings.FrozenColumns, paneSettings.FrozenRows,
					topLeftCell,
					ST_Pane.bottomRight, ST_PaneState.frozen);
			}
			else
			{
				UnfrozenPaneSettings paneSettings = displayOptions.UnfrozenPaneSettings;
				string topLeftCell = null;

				// For split panes the cell is written when either index is non-zero.
				if (paneSettings.FirstColumnInRightPane > 0 || paneSettings.FirstRowInBottomPane > 0)
					topLeftCell = CellAddress.GetCellReferenceString(paneSettings.FirstRowInBottomPane, paneSettings.FirstColumnInRightPane, workbook.CurrentFormat, true, true, -1, -1, false, CellReferenceMode.A1);

				NamespaceDefinitions.SpreadsheetMLMain.WritePaneElement(
                    this,
					paneSettings.LeftPaneWidth, paneSettings.TopPaneHeight,
					topLeftCell,
					ST_Pane.bottomRight, ST_PaneState.split);
			}

            this.XmlWriteManager.WriteEndElement(); // </pane>
        } // SavePaneElement()

		#endregion // SavePaneElement

		#region SavePictureElement

		/// <summary>
		/// Writes the picture element only when the worksheet has a background image. It uses the
		/// id that SaveCore stored in the cache.
		/// </summary>
		private void SavePictureElement(WorkbookSaveManagerExcel2007 saveManager, WorksheetSerializationCache cache)
		{
			if (_worksheet.ImageBackground == null)
				return;

			NamespaceDefinitions.SpreadsheetMLMain.WritePictureElement(
                this,
				cache.ImageBackgroundId);

            this.XmlWriteManager.WriteEndElement(); // </picture>
        } // SavePictureElement()

		#endregion // SavePictureElement

		#region SavePrintOptionsElement

		/// <summary>
		/// gridLinesSet is always written as true, so the gridline flag always takes effect when
		/// the file is loaded again.
		/// </summary>
		private void SavePrintOptionsElement(PrintOptions printOptions)
		{
			NamespaceDefinitions.SpreadsheetMLMain.WritePrintOptionsElement(
                this,
				printOptions.CenterHorizontally,
				printOptions.CenterVertically,
				printOptions.PrintRowAndColumnHeaders,
				printOptions.PrintGridlines,
				true);

            this.XmlWriteManager.WriteEndElement(); // </printOptions>
        } // SavePrintOptionsElement()

		#endregion // SavePrintOptionsElement

		#region SaveRowElement

		/// <summary>
		/// Writes a row element and its cells. The height is divided by 20 (for example, 300 gives
		/// 15). A row without its own height gets the sheet's custom default height, if there is
		/// one.
		/// </summary>
		private void SaveRowElement(WorkbookSaveManagerExcel2007 saveManager,
			WorksheetRow row, WorksheetRowSerializationCache rowCache)
		{
			uint formatIndex = 0;
			bool customFormat = false;

			if (row.HasCellFormat && !row.CellFormatInternal.IsEmpty)
			{
				// A row format is written only when the row has a format and it is not empty.
				// Otherwise style 0 and customFormat false are written.
				formatIndex = saveManager.GetCellFormatIndex(row.CellFormatInternal.Element);
				customFormat = true;
			}

			double? height = null;
			bool customHeight = false;

			if (row.Height > -1)
			{
				height = row.Height / 20.0;
				customHeight = true;
			}
			else if (_worksheet.HasCustomDefaultRowHeight)
			{
				height = _worksheet.DefaultRowHeight / 20.0;
				customHeight = true;
			}

			NamespaceDefinitions.SpreadsheetMLMain.WriteRowElement(
                this,
				(uint)(row.Index + 1),
				null,
				formatIndex,
				customFormat,
				height,
				row.Hidden,
				customHeight,
				(byte)row.OutlineLevel,
				rowCache.HasCollapseIndicator,
				rowCache.HasThickTop,
				rowCache.HasThickBottom,
				false);

			// cell
			WorksheetCellFormatData rowCellFormatData = row.HasCellFormat ? row.CellFormatInternal.Element : null;

			// Built once per row and appended to each cell's column letters in SaveCElement.
			string rowReferenceString = CellAddress.GetRowString(row.Index, true, saveManager.Workbook.CurrentFormat, row.Index, false, CellReferenceMode.A1);

			foreach (CellDataContext cellDataContext in row.GetCellsWithData())
			{
				// A cell without its own format takes the row's format, and if there is none, the
				// format of its column block. The result is stored on the context before the cell
				// is written.
				if (cellDataContext.CellFormatData == null)
				{
					cellDataContext.CellFormatData = rowCellFormatData ?? 
						this._worksheet.GetColumnBlock(cellDataContext.ColumnIndex).CellFormat;
				}

				this.SaveCElement(saveManager, row, rowCache, rowReferenceString, cellDataContext);
			}

            this.XmlWriteManager.WriteEndElement(); // </row> 
        } // SaveRowElement()

		#endregion // SaveRowElement

		#region SaveRowBreaksElement

		/// <summary>
		/// Writes rowBreaks with its total and manual counts and one brk per horizontal break. It
		/// is skipped when there are none.
		/// </summary>
		private void SaveRowBreaksElement(PrintOptions printOptions)
		{
			if (printOptions.HasHorizontalPageBreaks == false)
				return;

			NamespaceDefinitions.SpreadsheetMLMain.WriteRowBreaksElement(
                this,
				(uint)printOptions.HorizontalPageBreaks.Count,
				(uint)printOptions.HorizontalPageBreaks.GetManualBreakCount());

			Utilities.ForEach(printOptions.HorizontalPageBreaks, SaveBrkElement);

            this.XmlWriteManager.WriteEndElement(); // </rowBreaks>
        } // SaveRowBreaksElement()

		#endregion // SaveRowBreaksElement

		#region SaveSheetCalcPrElement

		/// <summary>
		/// Always asks for a full calculation on load. The loaded value of this attribute is not
		/// kept.
		/// </summary>
		private void SaveSheetCalcPrElement()
		{
			bool fullCalcOnLoad = true;

			NamespaceDefinitions.SpreadsheetMLMain.WriteSheetCalcPrElement(this, fullCalcOnLoad);

            this.XmlWriteManager.WriteEndElement(); // </sheetCalcPr>
        } // SaveSheetCalcPrElement()
		#endregion // SaveSheetCalcPrElement

		#region SaveSheetDataElement

		/// <summary>
		/// Writes sheetData. Rows without a serialization cache entry are skipped, so only rows the
		/// save manager prepared appear.
		/// </summary>
		private void SaveSheetDataElement(WorkbookSaveManagerExcel2007 saveManager)
		{
            NamespaceDefinitions.SpreadsheetMLMain.WriteSheetDataElement(this);

            WorksheetRowCollection rowCollection = _worksheet.Rows;
            foreach (WorksheetRow row in rowCollection)
            {
                WorksheetRowSerializationCache rowCache = saveManager.GetSerializationCache(row);
                if (rowCache != null) SaveRowElement(saveManager, row, rowCache);
            }

            // </sheetData>
            this.XmlWriteManager.WriteEndElement();
		} // SaveSheetDataElement()
		#endregion // SaveSheetDataElement

		#region SaveSheetFormatPrElement

		private void SaveSheetFormatPrElement()
		{
			// The default row height is divided by 20, mirroring the scaling by 20 in
			// LoadSheetFormatPrElement.
			double customHeight = _worksheet.DefaultRowHeight / 20.0d;
			// The character width without padding is truncated to a whole number. For example,
			// 8.43 becomes 8.
			uint widthCharChars = (uint)MathUtilities.Truncate(_worksheet.GetDefaultColumnWidth(WorksheetColumnWidthUnit.CharacterPaddingExcluded));
			// baseColWidth is written only when the width was loaded from that attribute, which
			// LoadSheetFormatPrElement records.
			double? baseColumnWidth = _worksheet.ShouldSaveDefaultColumnWidths256th ? _worksheet.GetDefaultColumnWidth(WorksheetColumnWidthUnit.Character) : (double?)null;
			bool zeroHeight = false;
			bool thickTop = false;
			bool thickBottom = false;
			byte outlineLevelRow = 0;
			byte outlineLevelCol = 0;

			NamespaceDefinitions.SpreadsheetMLMain.WriteSheetFormatPrElement(
				this,
				customHeight,
				widthCharChars,
				baseColumnWidth,
				_worksheet.HasCustomDefaultRowHeight,
				zeroHeight,
				thickTop,
				thickBottom,
				outlineLevelRow,
				outlineLevelCol);

            this.XmlWriteManager.WriteEndElement(); // </sheetFormatPr>
        } // SaveSheetFormatPrElement()

		#endregion // SaveSheetFormatPrElement

		#region SaveSheetPrElement

		/// <summary>
		/// Writes sheetPr with the code name when the workbook has VBA data. Its children follow
		/// the order that sheetPr requires: tabColor (when set), outlinePr, then pageSetUpPr.
		/// </summary>
		private void SaveSheetPrElement()
		{
			var workbook = _worksheet.Workbook;

			string codeName = workbook.VBAData2007 == null ? null : _worksheet.VBAObjectName;

			bool syncHorizontal = false;
			bool syncVertical = false;
			string syncRef = null;
			bool transitionEvaluation = false;
			bool transitionEntry = false;
			bool published = true;
			bool filterMode = false;
			bool enableFormatConditionsCalculation = true;

			NamespaceDefinitions.SpreadsheetMLMain.WriteSheetPrElement(
                this,
				syncHorizontal,
				syncVertical,
				syncRef,
				transitionEvaluation,
				transitionEntry,
				published,
				codeName,
				filterMode,
				enableFormatConditionsCalculation);

			if (_worksheet.DisplayOptions.TabColorInfo != null)
				this.SaveTabColorElement();

			this.SaveOutlinePrElement();

			this.SavePageSetUpPrElement();

			// </sheetPr>
			this.XmlWriteManager.WriteEndElement();
		} // SaveSheetPrElement()

		#endregion // SaveSheetPrElement

		#region SaveSheetProtectionElement

		/// <summary>
		/// Writes sheetProtection only for protected sheets, with the stored password hash and a
		/// fixed set of permission flags.
		/// </summary>
		private void SaveSheetProtectionElement()
		{
			if (!_worksheet.Protected)
				return;

			NamespaceDefinitions.SpreadsheetMLMain.WriteSheetProtectionElement(
                this,
				(ST_UnsignedShortHex?)_worksheet.Excel2007PasswordHash,
				true, true, true,
				true, true, true,
				true, true, true,
				true, true, false,
				true, true, true,
				false);

            this.XmlWriteManager.WriteEndElement(); // </sheetProtection>
        } // SaveSheetProtectionElement()

		#endregion // SaveSheetProtectionElement

		#region SaveSheetViewElement

		/// <summary>
		/// Writes the sheet's single view with workbookViewId 0. The top-left cell comes from the
		/// first row and column of the top and left panes and is omitted when both are 0.
		/// </summary>
		private void SaveSheetViewElement()
		{
            Workbook workbook = this.ExcelDocumentManager.Workbook;

            DisplayOptions displayOptions = _worksheet.DisplayOptions;

			string topLeftCell = null;

			int colIndex = displayOptions.UnfrozenPaneSettings.FirstColumnInLeftPane;
			int rowIndex = displayOptions.UnfrozenPaneSettings.FirstRowInTopPane;

			if (colIndex > 0 || rowIndex > 0)
				topLeftCell = CellAddress.GetCellReferenceString(rowIndex, colIndex, workbook.CurrentFormat, true, true, -1, -1, false, CellReferenceMode.A1);

			NamespaceDefinitions.SpreadsheetMLMain.WriteSheetViewElement(
                this,
				0u,
				false,
				displayOptions.ShowFormulasInCells,
				displayOptions.ShowGridlines,
				displayOptions.ShowRowAndColumnHeaders,
				displayOptions.ShowZeroValues,
				displayOptions.OrderColumnsRightToLeft,
				false,
				displayOptions.ShowRulerInPageLayoutView,
				displayOptions.ShowOutlineSymbols,
				displayOptions.GridlineColorIndex == 64,
				displayOptions.ShowWhitespaceInPageLayoutView,
				Utilities.ToST_SheetViewType(displayOptions.View),
				topLeftCell,
				(uint)displayOptions.GridlineColorIndex,
				(uint)displayOptions.CurrentMagnificationLevel,
				(uint)displayOptions.MagnificationInNormalView,
				(uint)displayOptions.MagnificationInPageBreakView,
				(uint)displayOptions.MagnificationInPageLayoutView);

			FrozenPaneSettings frozenSettings = _worksheet.DisplayOptions.FrozenPaneSettings;
			UnfrozenPaneSettings unfrozenSettings = _worksheet.DisplayOptions.UnfrozenPaneSettings;

			// The pane element is only written based on whether the panes are frozen
			// and the settings there being present.
			//
			if( (displayOptions.PanesAreFrozen && (frozenSettings.HasHorizontalSplit || frozenSettings.HasVerticalSplit)) ||
				(!displayOptions.PanesAreFrozen && (unfrozenSettings.HasHorizontalSplit || unfrozenSettings.HasVerticalSplit)))
				this.SavePaneElement(displayOptions);

			// </sheetView>
			this.XmlWriteManager.WriteEndElement();
        } // SaveSheetViewElement()

		#endregion // SaveSheetViewElement

		#region SaveSheetViewsElement

		/// <summary>
		/// Always writes exactly one sheetView inside sheetViews.
		/// </summary>
		private void SaveSheetViewsElement()
		{
			NamespaceDefinitions.SpreadsheetMLMain.WriteSheetViewsElement(
                this);

			this.SaveSheetViewElement();

			// </sheetViews>
			this.XmlWriteManager.WriteEndElement();
		} // SaveSheetViewsElement()

		#endregion // SaveSheetViewsElement

		#region SaveSlicerElement
		/// <summary>
		/// Creates a slicer part from the stored bytes and writes a slicer element with the new
		/// relationship id.
		/// </summary>
		private void SaveSlicerElement(byte[] slicer)
		{
			var documentManager = this.ExcelDocumentManager;
			string id;
			documentManager.CreatePart(ObjectModelSlicerPartManager.Instance, slicer, out id, null);

			NamespaceDefinitions.SpreadsheetML2009Main.WriteSlicerElement(this, id);
			this.XmlWriteManager.WriteEndElement();
		}
		#endregion // SaveSlicerElement

		#region SaveTabColorElement

		/// <summary>
		/// The shared color writer emits tabColor from the tab color info for the worksheet-tab
		/// color item.
		/// </summary>
		private void SaveTabColorElement()
		{
            ObjectModelCommonPartHelpers.SaveColorInfo(
                this,
                _worksheet.DisplayOptions.TabColorInfo,
                ColorableItem.WorksheetTab,
                NamespaceDefinitions.SpreadsheetMLMain.WriteTabColorElement);
		} // SaveTabColorElement()

		#endregion // SaveTabColorElement

		#region SaveTablePartElement

		/// <summary>
		/// The relationship for the table was created by SaveCore, so this method only looks up its
		/// id. It relies on SaveCore having created the table parts first.
		/// </summary>
		private void SaveTablePartElement(WorksheetTable table)
		{
            string tableId = this.ExcelDocumentManager.GetRelationshipFromActivePart(table).Id;

			// The table is saved as a relationship, so get its id and write out the table part
			NamespaceDefinitions.SpreadsheetMLMain.WriteTablePartElement(this, tableId);

            this.XmlWriteManager.WriteEndElement(); // </tablePart>
        } // SaveTablePartElement()

		#endregion // SaveTablePartElement

		#region SaveTablePartsElement

		/// <summary>
		/// Writes tableParts with the table count and one tablePart per table. It is skipped when
		/// the sheet has no tables.
		/// </summary>
		private void SaveTablePartsElement()
		{
			if (_worksheet.Tables.Count == 0)
				return;

			NamespaceDefinitions.SpreadsheetMLMain.WriteTablePartsElement(
                this,
				(uint)_worksheet.Tables.Count);

			Utilities.ForEach(_worksheet.Tables, SaveTablePartElement);

            this.XmlWriteManager.WriteEndElement(); // </tableParts>
        } // SaveTablePartsElement()

		#endregion // SaveTablePartsElement

		#region SaveWorksheetElement

		/// <summary>
		/// Writes the worksheet root and its children. The calls follow the element order of the
		/// worksheet schema, so moving one changes the sequence written into the part. Each child
		/// method decides for itself whether it writes anything.
		/// </summary>
		private void SaveWorksheetElement(WorkbookSaveManagerExcel2007 saveManager,
			ref WorksheetRelationships relationships)
		{
			Workbook workbook = saveManager.Workbook;
			PrintOptions printOptions = _worksheet.PrintOptions;
			WorksheetSerializationCache worksheetCache = saveManager.GetSerializationCache(_worksheet);

			NamespaceDefinitions.SpreadsheetMLMain.WriteWorksheetElement(
				this);

			// The VML namespace is declared on the root only when a legacy drawing or
			// header/footer drawing will be written.
			if (relationships.LegacyDrawingRelationshipId != null || relationships.LegacyDrawingHFRelationshipId != null)
				this.XmlWriteManager.WriteNamespaceDeclaration(Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions.VmlNamespace.Instance);

			// CT_SheetPr
			this.SaveSheetPrElement();

			// CT_SheetDimension
			this.SaveDimensionElement(saveManager, worksheetCache);

			// CT_SheetViews
			this.SaveSheetViewsElement();

			// CT_SheetFormatPr
			this.SaveSheetFormatPrElement();

			// CT_Cols
			this.SaveColsElement(saveManager);

			// CT_SheetData
			this.SaveSheetDataElement(saveManager);

			// CT_SheetCalcPr
			this.SaveSheetCalcPrElement();

			// CT_SheetProtection
			this.SaveSheetProtectionElement();

			// CT_CustomSheetViews
			this.SaveCustomSheetViewsElement();

			// CT_MergeCells
			this.SaveMergeCellsElement();

			// CT_DataValidations
			this.SaveDataValidationsElement(saveManager);

			// CT_PrintOptions
			this.SavePrintOptionsElement(printOptions);

			// CT_PageMargins
			this.SavePageMarginsElement(printOptions);

			// CT_PageSetup
			this.SavePageSetupElement(printOptions);

			// CT_HeaderFooter
			this.SaveHeaderFooterElement(printOptions);

			// CT_PageBreakRows
			this.SaveRowBreaksElement(printOptions);

			// CT_PageBreakCols
			this.SaveColBreaksElement(printOptions);

			// CT_Drawing
			this.SaveDrawingElement(relationships.DrawingRelationshipId);

			// CT_SheetBackgroundPicture
			this.SavePictureElement(saveManager, worksheetCache);

			// CT_LegacyDrawing
            this.SaveLegacyDrawingElement(relationships.LegacyDrawingRelationshipId);

			// CT_LegacyDrawingHF
            this.SaveLegacyDrawingHFElement(relationships.LegacyDrawingHFRelationshipId);

            // Controls section for ActiveX controls
            this.SaveControlsElement();

			// <tableParts>
			this.SaveTablePartsElement();

			// CT_WorksheetExtensionList
			this.SaveExtLstElement();

			// </worksheet>
			this.XmlWriteManager.WriteEndElement();
		} // SaveWorksheetElement()

		#endregion // SaveWorksheetElement
        
		#region WorksheetRelationships structure

		/// <summary>
		/// Carries the relationship ids that SaveCore gets from CreatePart into
		/// SaveWorksheetElement. A null id means that part was not created, and the matching
		/// element is skipped.
		/// </summary>
		private struct WorksheetRelationships
		{
			public string DrawingRelationshipId;
			public string LegacyDrawingRelationshipId;
			public string LegacyDrawingHFRelationshipId;
		}

		#endregion

		#endregion // Other

		#region Properties

		#region ExcelDocumentManager

		/// <summary>
		/// Typed access to the document manager, so the instance methods can reach the load
		/// manager, the save manager, the workbook and the active part.
		/// </summary>
		public ObjectModelExcelDocumentManager ExcelDocumentManager
		{
			get { return GetExcelDocumentManager(this); }
		} // ExcelDocumentManager

		/// <summary>
		/// Used by the static callbacks, which receive only the base part manager. The cast assumes
		/// this manager is always driven by the object-model Excel document manager.
		/// </summary>
		private static ObjectModelExcelDocumentManager GetExcelDocumentManager(XmlPartManagerBase partManager)
		{
			return (ObjectModelExcelDocumentManager)partManager.DocumentManager;
		} // GetExcelDocumentManager()

		#endregion // ExcelDocumentManager

		#endregion // Properties
	}
}
