/*
 * Loads a worksheet part's XML into a Worksheet object model and writes a Worksheet back out as
 * that XML. On load, the constructor maps each element name to a callback. Callbacks read
 * attributes and push context objects onto the part manager's context stack: print options,
 * display options, rows, cell types, validation rules and origin cells. Later child callbacks
 * fetch these with ContextStack.Get, and cell callbacks share the current column through an
 * instance field, so a c element must be handled before its f, v or is children. On save, SaveCore
 * first creates the related parts to learn their relationship ids, then SaveWorksheetElement
 * writes the child elements in a fixed order. Conditional formatting stays as raw XML, but its
 * references, dxf ids and formulas are turned into live objects on load and rewritten from them on
 * save.
 */
using Infragistics.Documents.Core;
using Infragistics.Documents.Core.Packaging;
using Infragistics.Documents.Excel.FormulaUtilities.CalcEngine;
using Infragistics.Documents.Excel.Serialization.Excel2007.PartManagers;
using Infragistics.Documents.Excel.Serialization.Excel2007.VML.Xml;
using Infragistics.Documents.Excel.FormulaUtilities;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Excel;
using Infragistics.Documents.OfficeOpenXml.Excel.PartManagers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions;
using System.Text;
using System.Text.RegularExpressions;
using NamespaceDefinitions = Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	/// <summary>
	/// One shared instance handles every worksheet part, so the member fields below describe only
	/// the part currently being loaded or saved. LoadCore and SaveCore set the fields they need at
	/// entry, and nothing carries over between parts except through those resets.
	/// </summary>
	internal sealed class ObjectModelWorksheetPartManager :
		WorksheetPartManager
	{
		/// <summary>
		/// The only instance; since the constructor is private, all callback registration happens
		/// once and is shared by every load.
		/// </summary>
		public static readonly ObjectModelWorksheetPartManager Instance = new ObjectModelWorksheetPartManager();

		#region Const/Type Definitions

		#region Custom Constants

		/// <summary>
		/// Escape sequence written in place of each line break in validation messages;
		/// DataValidationEscapeDescription writes it and DataValidationUnescapeDescription turns it
		/// back into a \n character.
		/// </summary>
		private const string DescriptionNewline = "_x000a_";

		/// <summary>
		/// Prefix of VML shape ids; ParseShapeId strips it and reads the rest of the id as a
		/// decimal number.
		/// </summary>
		public const string CommentShapeIdPrefix = "_x0000_s";
		#endregion //Custom Constants

		#region Private Delegates

		/// <summary>
		/// Signature shared by the formula1 and formula2 readers, so one LoadCT_FormulaElement
		/// overload can read either element's text into value and treat both the same way.
		/// </summary>
		private delegate void ReadCT_FormulaElementCallback( XmlPartManagerBase partManager, out string value );

		#endregion //Private Delegates

		#region WorksheetRelationships struct

		/// <summary>
		/// Relationship ids of parts created in SaveCore before the worksheet element is written.
		/// Each stays null when its part was not created, and the matching Save*Element method then
		/// writes nothing for it.
		/// </summary>
		private struct WorksheetRelationships
		{
			/// <summary>
			/// Id of the drawing part, set only when at least one top-level shape resolves to
			/// something the save manager can write.
			/// </summary>
			public string DrawingRelationshipId;
			/// <summary>
			/// Id of the VML part that holds comment shapes and UnknownShapes carrying VML data.
			/// </summary>
			public string LegacyDrawingRelationshipId;
			/// <summary>
			/// Id of the VML part rebuilt from LegacyDrawingHFInfo, the header/footer drawing data
			/// kept from load.
			/// </summary>
			public string LegacyDrawingHFRelationshipId;
		}
		#endregion //WorksheetRelationships struct

		#endregion //Const/Type Definitions

		#region Member Variables

		/// <summary>
		/// UnknownShapes whose control data has the ActiveX content type; filled by
		/// PopulateLegacyShapeAndControlCollections and written out by SaveControlsElement.
		/// </summary>
		private List<UnknownShape> _controlShapesInCurrentWorksheet;
		/// <summary>
		/// Column of the c element being loaded. LoadCElement sets it, and the f, v and is
		/// callbacks that follow inside the same cell read it to know which cell to fill.
		/// </summary>
		private short _currentColumnIndex;
		/// <summary>
		/// Workbook format captured at the start of SaveCore and used by GetColumnString for every
		/// cell address written.
		/// </summary>
		private WorkbookFormat _currentFormatDuringSave;
		/// <summary>
		/// Comment shapes followed by UnknownShapes that carry VML data; a non-empty list makes
		/// SaveCore create the VML drawing part.
		/// </summary>
		private List<WorksheetShape> _legacyShapesInCurrentWorksheet;
		/// <summary>
		/// Formulas keyed by the si attribute of shared f elements, so later cells that carry only
		/// si can copy the formula from the cell that defined it.
		/// </summary>
		private Dictionary<int, Formula> _sharedFormulas;
		/// <summary>
		/// Worksheet being loaded or saved; set in LoadCore from the part URI, or in SaveCore from
		/// the save context.
		/// </summary>
		private Worksheet _worksheet;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Registers a load callback for every handled element, keyed by its strict-namespace name.
		/// The is and worksheet elements also get children-loaded callbacks, which run after all
		/// their children, so the inline string is complete and every shape is present when they
		/// fire. Formatted string and shape anchor callbacks are registered by the shared helper at
		/// the end.
		/// </summary>
		private ObjectModelWorksheetPartManager()
		{
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/brk", LoadBrkElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/c", LoadCElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/colBreaks", LoadColBreaksElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/col", LoadColElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/cols", LoadColsElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/control", LoadControlElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/controlPr", LoadControlPrElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/controls", LoadControlsElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/customSheetView", LoadCustomSheetViewElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/customSheetViews", LoadCustomSheetViewsElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/dataValidation", LoadDataValidationElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/dataValidations", LoadDataValidationsElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/dimension", LoadDimensionElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/drawing", LoadDrawingElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/ext", LoadExtElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/extLst", LoadExtLstElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/f", LoadFElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/formula1", LoadFormula1Element );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/formula2", LoadFormula2Element );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/headerFooter", LoadHeaderFooterElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/hyperlink", LoadHyperlinkElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/hyperlinks", LoadHyperlinksElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/is", LoadIsElement );
			this.RegisterOnChildrenLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/is", LoadIsEndElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/legacyDrawing", LoadLegacyDrawingElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/legacyDrawingHF", LoadLegacyDrawingHFElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/mergeCell", LoadMergeCellElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/mergeCells", LoadMergeCellsElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/oddFooter", LoadOddFooterElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/oddHeader", LoadOddHeaderElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/outlinePr", LoadOutlinePrElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/pageMargins", LoadPageMarginsElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/pageSetup", LoadPageSetupElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/pageSetUpPr", LoadPageSetUpPrElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/pane", LoadPaneElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/picture", LoadPictureElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/printOptions", LoadPrintOptionsElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/row", LoadRowElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/rowBreaks", LoadRowBreaksElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/sheetCalcPr", LoadSheetCalcPrElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/sheetData", LoadSheetDataElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/sheetFormatPr", LoadSheetFormatPrElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/sheetPr", LoadSheetPrElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/sheetProtection", LoadSheetProtectionElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/sheetView", LoadSheetViewElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/sheetViews", LoadSheetViewsElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/tabColor", LoadTabColorElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/tablePart", LoadTablePartElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/tableParts", LoadTablePartsElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/v", LoadVElement );
			this.RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/worksheet", LoadWorksheetElement );
			this.RegisterOnChildrenLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/worksheet", LoadWorksheetEndElement );

			// Slicer elements live in their own namespace inside the ext element that
			// ShouldLoadChildren lets through.
			this.RegisterOnElementLoadedCallback( "http://schemas.microsoft.com/office/spreadsheetml/2009/9/main/slicer", LoadSlicerElement );
			this.RegisterOnElementLoadedCallback( "http://schemas.microsoft.com/office/spreadsheetml/2009/9/main/slicerList", LoadSlicerListElement );

			ObjectModelCommonPartHelpers.RegisterFormattedStringElementCallbacks( this );
			ObjectModelCommonPartHelpers.RegisterShapeAnchorElementCallbacks( this );
		}

		#endregion //Constructor

		#region Base Class Overrides

		#region GetUnknownElementAction

		/// <summary>
		/// An element reported as RoundTrip is kept as raw XML instead of being dropped;
		/// conditionalFormatting is then handed to OnUnknownStructureLoaded, which attaches live
		/// objects to it.
		/// </summary>
		public override UnknownElementAction GetUnknownElementAction( string strictElementName )
		{
			if ( strictElementName == "http://purl.oclc.org/ooxml/spreadsheetml/main/conditionalFormatting" )
				return UnknownElementAction.RoundTrip;

			return base.GetUnknownElementAction( strictElementName );
		}

		#endregion //GetUnknownElementAction

		#region LoadCore

		/// <summary>
		/// Returns null without reading any element when the load manager has no worksheet
		/// registered for this part's URI.
		/// </summary>
		protected override object LoadCore()
		{
			// Cleared for each part, so si values from one worksheet never resolve against another
			// worksheet's formulas.
			this._sharedFormulas = new Dictionary<int, Formula>( );

			ObjectModelExcelDocumentManager manager = this.ExcelDocumentManager;
			string partUri = manager.ActivePart.Uri.ToString( );
			this._worksheet = manager.LoadManager.GetWorksheet( partUri );
			if ( this._worksheet == null )
				return null;

			return base.LoadCore( );
		}

		#endregion //LoadCore

		#region OnUnknownStructureLoaded

		/// <summary>
		/// Turns a round-tripped conditionalFormatting block into live objects: each sqref item
		/// becomes a WorksheetCell or WorksheetRegion, each cfRule gets its dxf format, and each
		/// formula or cfvo val gets a parsed Formula. These values are stored as RoundTripTag on
		/// the cached XML until TryOverwriteRoundTripData rewrites the attributes at save time. The
		/// structure is then added to ConditionalFormattingRoundTripData for
		/// SaveConditionalFormatting.
		/// </summary>
		public override void OnUnknownStructureLoaded( UnknownStructure unknownStructure )
		{
			QualifiedNameInfo rootElementName = unknownStructure.RootElement.ElementName;
			string strictName = rootElementName.GetStrictQualifiedName( this.DocumentManager );
			switch ( strictName )
			{
				case "http://purl.oclc.org/ooxml/spreadsheetml/main/conditionalFormatting":
					ObjectModelExcelDocumentManager manager = this.ExcelDocumentManager;
					WorkbookLoadManagerExcel2007 loadManager = manager.LoadManager;

					// We'll turn the sqref attribute into a list of references so we don't have to recalculate
					// the references during save, and can much more accurately adapt to any row/column insertions,
					// deletions, or re-orderings.
					//
					AttributeValue? sqrefAttribute = unknownStructure.RootElement.GetAttribute( "sqref", this.DocumentManager );
					// Without sqref the structure is never added to
					// ConditionalFormattingRoundTripData, so it is not written back on save.
					if ( sqrefAttribute.HasValue == false )
						return;

					List<object> references = new List<object>( );
					// Example: sqref "A1 C3:D5" yields a cell for A1 and a region for C3:D5, kept
					// in that order; because they are live objects, row or column changes after
					// load move them.
					string[] sqref = sqrefAttribute.Value.Value.Split( ' ' );
					foreach ( string sqrefElement in sqref )
					{
						if ( sqrefElement.Contains( ":" ) )
							references.Add( this._worksheet.GetRegion( sqrefElement, CellReferenceMode.A1 ) );
						else
							references.Add( this._worksheet.GetCell( sqrefElement, CellReferenceMode.A1 ) );
					}

					unknownStructure.RootElement.RoundTripTag = references;


					// We'll need to look up local dxf formats from any cfRules and, traverse any of its child formula
					// or cfvo elements and determine the proper formula A1 string to use so we don't have to 
					// recalculate during save.
					//
					WorksheetCell referenceOriginCell = this._worksheet.Rows[ 0 ].Cells[ 0 ];
					foreach ( UnknownElementCache cfRule in unknownStructure.RootElement.GetChildren( "http://purl.oclc.org/ooxml/spreadsheetml/main/cfRule", manager ) )
					{
						WorksheetCellFormatData dxfElement;
						// TryGetDxf looks up the rule's dxf format; the tag lets
						// TryOverwriteRoundTripData register the format again on save and write
						// its new index into dxfId.
						if ( WorkbookLoadManagerExcel2007.TryGetDxf( cfRule, manager, out dxfElement ) )
							cfRule.RoundTripTag = dxfElement;

						// Formulas are parsed relative to cell A1 (row 0, column 0), and the tag
						// pairs each parsed Formula with that origin's address string. Descendants
						// are taken from the whole conditionalFormatting element.
						foreach ( UnknownElementCache formula in unknownStructure.RootElement.GetDescendants( "http://purl.oclc.org/ooxml/spreadsheetml/main/formula", manager ) )
							LoadCT_FormulaElement( this, referenceOriginCell, formula.Value, FormulaType.ConditionalFormattingFormula, ( f, a ) => formula.RoundTripTag = Tuple.Create<Formula, string>( f, a ) );

						foreach ( UnknownElementCache cfvo in unknownStructure.RootElement.GetDescendants( "http://purl.oclc.org/ooxml/spreadsheetml/main/cfvo", manager ) )
						{
							// Only the val attribute carries formula text; other cfvo attributes
							// are kept exactly as loaded.
							for ( int i = 0; i < cfvo.Attributes.Count; i++ )
							{
								AttributeValue attribute = cfvo.Attributes[ i ];
								if ( attribute.AttributeName.LocalName == "val" )
								{
									LoadCT_FormulaElement( this, referenceOriginCell, attribute.Value, FormulaType.ConditionalFormattingFormula, ( f, a ) => cfvo.RoundTripTag = Tuple.Create<Formula, string>( f, a ) );
								}
							}
						}
					}

					this._worksheet.ConditionalFormattingRoundTripData.Add( unknownStructure );
					break;

				default:
					base.OnUnknownStructureLoaded( unknownStructure );
					break;
			}
		}

		#endregion //OnUnknownStructureLoaded

		#region SaveCore

		/// <summary>
		/// Order matters: the legacy shape lists are built first because the VML and control
		/// decisions below read them, and every related part, comments included, is created before
		/// SaveWorksheetElement, so the worksheet XML can reference the relationship ids collected
		/// in relationships.
		/// </summary>
		protected override void SaveCore( object context )
		{
			Debug.Assert( context is Worksheet );

			Worksheet worksheet = context as Worksheet;
			if ( worksheet == null )
				return;

			this._worksheet = worksheet;
			// Captured here for GetColumnString, which the cell writer calls once for every cell.
			this._currentFormatDuringSave = this._worksheet.Workbook.CurrentFormat;

			ObjectModelExcelDocumentManager excelDocumentManager = this.ExcelDocumentManager;
			WorkbookSaveManagerExcel2007 saveManager = excelDocumentManager.SaveManager;

			WorksheetSerializationCache worksheetCache = saveManager.GetSerializationCache( worksheet );

			this.PopulateLegacyShapeAndControlCollections( worksheet, worksheetCache );
			
			// See if we have any OfficeArt shapes.
			//
			bool hasOfficeArtShape = false;
			// A drawing part is needed as soon as one top-level shape resolves to a non-null
			// saveable shape; the loop stops at the first one found.
			for ( int i = 0; i < worksheet.Shapes.Count; i++ )
			{
				WorksheetShape shape = saveManager.GetResolvedShape( worksheet.Shapes[ i ] );
				if ( shape != null )
				{
					hasOfficeArtShape = true;
					break;
				}
			}

			// Create relationships and get the corresponding IDs.
			//
			WorksheetRelationships relationships = new WorksheetRelationships( );

			// Image Background
			if ( worksheet.ImageBackground != null )
			{
				// ImageBackgroundId is filled by CreateImagePart only when conversion yields an
				// image; while it stays null, SavePictureElement writes nothing.
				Image image = worksheet.ImageBackground.ToImage( worksheet.PreferredImageBackgroundFormat );
				if ( image != null )
					excelDocumentManager.CreateImagePart( image, worksheet.PreferredImageBackgroundFormat, out worksheetCache.ImageBackgroundId, null );
			}

			// Drawing
			if ( hasOfficeArtShape )
				excelDocumentManager.CreatePart( ObjectModelDrawingPartManager.Instance, worksheet, out relationships.DrawingRelationshipId, null );

			// Comments
			if ( worksheetCache.CommentShapes.Count != 0 )
				excelDocumentManager.CreatePart( ObjectModelCommentsPartManager.Instance, worksheet, null );

			// VML Drawing
			if ( this._legacyShapesInCurrentWorksheet.Count != 0 )
			{
				excelDocumentManager.CreatePart( ObjectModelVmlDrawingPartManager.Instance, this._legacyShapesInCurrentWorksheet, out relationships.LegacyDrawingRelationshipId, null );
			}

			//  VML Drawing with HF info
			if ( worksheet.LegacyDrawingHFInfo != null )
			{
				excelDocumentManager.CreatePart( ObjectModelVmlDrawingPartManager.Instance, worksheet.LegacyDrawingHFInfo, out relationships.LegacyDrawingHFRelationshipId, null );
			}

			// Tables
			for ( int i = 0; i < worksheet.Tables.Count; i++ )
				excelDocumentManager.CreatePart( ObjectModelTablePartManager.Instance, worksheet.Tables[ i ], null );

			// Pivot Tables
			foreach( PivotTableInfo pivotTable in worksheet.GetPivotTables( ) )
			{
				excelDocumentManager.CreatePart( ObjectModelPivotTablePartManager.Instance, pivotTable, null );
			}

			// Create the Worksheet element after all relationships have been created.
			//
			this.SaveWorksheetElement( saveManager, ref relationships );
		}

		#endregion //SaveCore

		#region ShouldLoadChildren

		/// <summary>
		/// For an ext element, children are read only when its uri matches the one
		/// SaveExtElement_SlicerList writes for the slicer list; every other extension is skipped
		/// together with its content.
		/// </summary>
		public override bool ShouldLoadChildren( string strictElementName )
		{
			switch ( strictElementName )
			{
				// Based on the URI read from the ext element, we'll handle some other elements specially.
				//
				case "http://purl.oclc.org/ooxml/spreadsheetml/main/ext":
					string uri;
					NamespaceDefinitions.SpreadsheetMLMain.ReadExtElement( this, out uri );

					switch ( uri )
					{
						case "{A8765BA9-456A-4dab-B4F3-ACF838C121DE}":
							return true;
					}
					return false;
			}

			return base.ShouldLoadChildren( strictElementName );
		}

		#endregion //ShouldLoadChildren

		#region TryOverwriteRoundTripData
		/// <summary>
		/// Runs at save time for each cached element of a round-tripped structure and rewrites what
		/// depends on the current workbook: the sqref references, the dxfId index and formula text.
		/// Returning DeleteElement drops the element; Continue keeps it with any changes made here.
		/// </summary>
		public override OverwriteRoundTripDataResult TryOverwriteRoundTripData( UnknownElementCache elementData, Stack<UnknownElementCache> ancestorStack )
		{
			QualifiedNameInfo name = elementData.ElementName;
			switch ( name.GetStrictQualifiedName( this.ExcelDocumentManager ) )
			{
				case "http://purl.oclc.org/ooxml/spreadsheetml/main/conditionalFormatting":
					{
						// Set in OnUnknownStructureLoaded; without the tag the sqref is written
						// exactly as loaded.
						List<object> references = elementData.RoundTripTag as List<object>;
						if ( references == null )
							break;

						StringBuilder round = new StringBuilder( );
						foreach ( object reference in references )
						{
							string referenceString = null;
							WorksheetCell cell = reference as WorksheetCell;
							if ( cell != null )
							{
								// A cell or region whose Worksheet is null is left out of the new
								// sqref.
								if ( cell.Worksheet != null )
									referenceString = cell.ToString( CellReferenceMode.A1, false, true, true );
							}
							else
							{
								WorksheetRegion region = ( WorksheetRegion )reference;
								if ( region.Worksheet != null )
									referenceString = region.ToString( CellReferenceMode.A1, false, true, true );
							}

							if ( referenceString != null )
							{
								if ( round.Length != 0 )
									round.Append( ' ' );

								round.Append( referenceString );
							}
						}
						// Example: tag {A1, C3:D5}, with the region's Worksheet now null, gives
						// sqref "A1"; when no reference is left at all, the whole
						// conditionalFormatting element is dropped.
						if ( round.Length == 0 )
							return OverwriteRoundTripDataResult.DeleteElement;

						for ( int i = 0; i < elementData.Attributes.Count; i++ )
						{
							AttributeValue attribute = elementData.Attributes[ i ];
							if ( attribute.AttributeName.LocalName == "sqref" )
							{
								elementData.Attributes[ i ] = new AttributeValue( attribute.AttributeName, round.ToString( ) );
								break;
							}
						}
						break;
					}

				case "http://purl.oclc.org/ooxml/spreadsheetml/main/cfRule":
					{
						WorksheetCellFormatData dxf = elementData.RoundTripTag as WorksheetCellFormatData;
						if ( dxf == null )
							break;

						ObjectModelExcelDocumentManager manager = this.ExcelDocumentManager;
						WorkbookSaveManagerExcel2007 saveManager = manager.SaveManager;
						// AddDxf returns the index this format has in the styles being saved,
						// which replaces the dxfId read at load time.
						uint dxfId = saveManager.AddDxf( dxf );
						for ( int i = 0; i < elementData.Attributes.Count; i++ )
						{
							AttributeValue attribute = elementData.Attributes[ i ];
							if ( attribute.AttributeName.LocalName == "dxfId" )
							{
								elementData.Attributes[ i ] = new AttributeValue( attribute.AttributeName, dxfId.ToString( ) );
								break;
							}
						}
						break;
					}

				case "http://purl.oclc.org/ooxml/spreadsheetml/main/cfvo":
				case "http://purl.oclc.org/ooxml/spreadsheetml/main/formula":
					{
						Tuple<Formula, string> formulaAndReferenceString = elementData.RoundTripTag as Tuple<Formula, string>;
						if ( formulaAndReferenceString == null )
							break;

						ObjectModelExcelDocumentManager manager = this.ExcelDocumentManager;
						WorkbookSaveManagerExcel2007 saveManager = manager.SaveManager;
						// The formula text is produced from the Formula object, so it follows any
						// reference changes made to the workbook after load.
						string formulaText = saveManager.GetSerializableFormula( formulaAndReferenceString.Item1 );

						switch ( name.GetStrictQualifiedName( this.ExcelDocumentManager ) )
						{
							case "http://purl.oclc.org/ooxml/spreadsheetml/main/cfvo":
								for ( int i = 0; i < elementData.Attributes.Count; i++ )
								{
									AttributeValue attribute = elementData.Attributes[ i ];
									if ( attribute.AttributeName.LocalName == "val" )
									{
										elementData.Attributes[ i ] = new AttributeValue( attribute.AttributeName, formulaText );
										break;
									}
								}
								break;

							case "http://purl.oclc.org/ooxml/spreadsheetml/main/formula":
								// For formula the text is the element's content; for cfvo it lives
								// in the val attribute, replaced above.
								elementData.Value = formulaText;
								break;
						}
						break;
					}
			}

			return OverwriteRoundTripDataResult.Continue;
		}

		#endregion //TryOverwriteRoundTripData

		#endregion //Base Class Overrides

		#region Methods

		#region ApplyLegacyShapeData

		/// <summary>
		/// Copies VML anchoring and visibility onto a shape. AnchorData holds eight integers: from
		/// column, its offset, from row, its offset, then the same four for the to corner. Each
		/// offset is turned into a percentage of the anchor cell's width or height in pixels. The
		/// shape id comes from GetShapeId when either id attribute parses.
		/// </summary>
		private void ApplyLegacyShapeData( WorksheetShape shape, LegacyShapeData shapeData )
		{
			string style = shapeData.Style;
			if ( style != null )
			{
				// Visible is set only when a style exists; hidden is detected from the text right
				// after visibility: in the style.
				bool hidden = false;
				int visibilityStart = style.IndexOf( "visibility:" );
				if ( visibilityStart >= 0 )
				{
					int start = visibilityStart + "visibility:".Length;
					if ( string.Compare( style, start, "hidden", 0, "hidden".Length ) == 0 )
						hidden = true;
				}
				shape.Visible = !hidden;
			}

			// Both flags are negated: a missing or false SizeWithCells selects
			// MoveAndSizeWithCells; otherwise a missing or false MoveWithCells selects
			// MoveWithCells; only with both true is DontMoveOrSizeWithCells chosen.
			bool sizeWithCells = !shapeData.SizeWithCells.GetValueOrDefault( );
			bool moveWithCells = !shapeData.MoveWithCells.GetValueOrDefault( );

			if ( sizeWithCells )
				shape.PositioningMode = ShapePositioningMode.MoveAndSizeWithCells;
			else if ( moveWithCells )
				shape.PositioningMode = ShapePositioningMode.MoveWithCells;
			else
				shape.PositioningMode = ShapePositioningMode.DontMoveOrSizeWithCells;

			int fromCol = shapeData.AnchorData[ 0 ];
			int fromColOffset = shapeData.AnchorData[ 1 ];
			int fromRow = shapeData.AnchorData[ 2 ];
			int fromRowOffset = shapeData.AnchorData[ 3 ];
			int toCol = shapeData.AnchorData[ 4 ];
			int toColOffset = shapeData.AnchorData[ 5 ];
			int toRow = shapeData.AnchorData[ 6 ];
			int toRowOffset = shapeData.AnchorData[ 7 ];

			shape.TopLeftCornerCell = this._worksheet.Rows[ fromRow ].Cells[ fromCol ];
			shape.BottomRightCornerCell = this._worksheet.Rows[ toRow ].Cells[ toCol ];

			double fromColWidth = this._worksheet.GetColumnWidthInPixels( fromCol, false );
			double fromRowHeight = this._worksheet.GetRowHeightInPixels( fromRow, false );

			// Example: an offset of 32 in a 64-pixel column gives a horizontal position of 50, and
			// an offset of 10 in a 20-pixel row gives 50 vertically.
			shape.TopLeftCornerPosition = Utilities.CreatePointF( ( float )( ( 100 * fromColOffset ) / fromColWidth ), ( float )( ( 100 * fromRowOffset ) / fromRowHeight ) );

			double toColWidth = this._worksheet.GetColumnWidthInPixels( toCol, false );
			double toRowHeight = this._worksheet.GetRowHeightInPixels( toRow, false );

			shape.BottomRightCornerPosition = Utilities.CreatePointF( ( float )( ( 100 * toColOffset ) / toColWidth ), ( float )( ( 100 * toRowOffset ) / toRowHeight ) );

			uint? shapeId = ObjectModelWorksheetPartManager.GetShapeId( shapeData );
			if ( shapeId.HasValue )
				shape.ShapeId = shapeId.Value;
		}
		#endregion //ApplyLegacyShapeData

		#region DataValidationEscapeDescription

		/// <summary>
		/// Example: "a\r\nb\nc" becomes "a_x000a_b_x000a_c"; a lone \r is left as it is, and null
		/// stays null.
		/// </summary>
		private static string DataValidationEscapeDescription( string description )
		{
			if ( description == null )
				return null;

			// Excel normalizes all input messages to \r\n line endings.  Once we have replaced those
			// \r\n with escape sequences, there won't be any \r characters left over.  This means
			// if we find any \r characters (i.e. \r not followed by \n), the \r must've been added
			// via the object model, and thus the \r is meaningful.
			string result = description.Replace( "\r\n", ObjectModelWorksheetPartManager.DescriptionNewline );
			// Runs after the \r\n pass so the \n of a pair is not escaped a second time.
			result = result.Replace( "\n", ObjectModelWorksheetPartManager.DescriptionNewline );

			return result;
		}
		#endregion //DataValidationEscapeDescription

		#region DataValidationUnescapeDescription

		private static string DataValidationUnescapeDescription( string description )
		{
			if ( description == null )
				return null;

			// Matching ignores case, so an upper-case escape also becomes \n. After a save and a
			// load, text that had \r\n comes back with \n only.
			return Regex.Replace( description, ObjectModelWorksheetPartManager.DescriptionNewline, "\n", RegexOptions.IgnoreCase );
		}
		#endregion // DataValidationUnescapeDescription

		#region GetColumnString

		/// <summary>
		/// Returns the A1 column part of a cell address for a zero-based column index, using the
		/// format captured in SaveCore; SaveCElement appends the row string to it.
		/// </summary>
		private string GetColumnString( short columnIndex )
		{
			return Infragistics.Documents.Excel.FormulaUtilities.CellAddress.GetColumnString( columnIndex, true, this._currentFormatDuringSave, columnIndex, false, CellReferenceMode.A1 );
		}

		#endregion //GetColumnString

		#region GetShapeId

		/// <summary>
		/// Tries the SpId value first and falls back to ShapeId; returns null when neither has the
		/// prefix followed by a number.
		/// </summary>
		private static uint? GetShapeId( LegacyShapeData shapeData )
		{
			uint? id = ObjectModelWorksheetPartManager.ParseShapeId( shapeData.SpId );
			if ( id.HasValue )
				return id;

			id = ObjectModelWorksheetPartManager.ParseShapeId( shapeData.ShapeId );
			if ( id.HasValue )
				return id;

			return null;
		}

		#endregion //GetShapeId

		#region LoadBrkElement

		/// <summary>
		/// Reads one brk and adds it to whichever page break collection the enclosing rowBreaks or
		/// colBreaks element pushed. A zero min or max becomes null, and a max on the last row or
		/// column index also becomes null, so open-ended breaks load without explicit bounds.
		/// Example: a vertical break with min 0 and max MaxRowCount - 1 loads with both bounds
		/// null.
		/// </summary>
		private static void LoadBrkElement( XmlPartManagerBase partManager )
		{
			PrintOptions printOptions = partManager.ContextStack.Get<PrintOptions>( );
			if ( printOptions == null )
				return;

			HorizontalPageBreakCollection horizontalBreaks = partManager.ContextStack.Get<HorizontalPageBreakCollection>( );
			VerticalPageBreakCollection verticalBreaks = partManager.ContextStack.Get<VerticalPageBreakCollection>( );
			if ( horizontalBreaks == null && verticalBreaks == null )
				return;

			uint id, min, max;
			bool manualBreakCount, pivotTableBreak;
			NamespaceDefinitions.SpreadsheetMLMain.ReadBrkElement( partManager, out id, out min, out max, out manualBreakCount, out pivotTableBreak );

			Workbook workbook = ObjectModelWorksheetPartManager.GetExcelDocumentManager( partManager ).Workbook;

			// A vertical collection on the stack means a colBreaks element pushed it, so the break
			// is vertical.
			bool vertical = verticalBreaks != null;

			int? boundedMin = min != 0 ? ( int? )( int )min : null;
			int? boundedMax = max != 0 ? ( int? )( int )max : null;

			if ( vertical )
			{
				if ( max == workbook.MaxRowCount - 1 )
					boundedMax = null;
			}
			else
			{
				if ( max == workbook.MaxColumnCountInternal - 1 )
					boundedMax = null;
			}

			PageBreak pageBreak = vertical
				? ( PageBreak )new VerticalPageBreak( ( int )id, boundedMin, boundedMax )
				: new HorizontalPageBreak( ( int )id, boundedMin, boundedMax );

			pageBreak.ManuallyCreated = manualBreakCount;
			pageBreak.CreatedByPivotTable = pivotTableBreak;
			// Looks up the matching print area from the break's id, bounds and direction.
			pageBreak.PrintArea = printOptions.PrintAreas.GetPrintArea( pageBreak.Id, pageBreak.Min, pageBreak.Max, vertical );

			if ( vertical )
				verticalBreaks.Add( ( VerticalPageBreak )pageBreak );
			else
				horizontalBreaks.Add( ( HorizontalPageBreak )pageBreak );
		}
		#endregion //LoadBrkElement

		#region LoadCElement

		/// <summary>
		/// Starts a cell: fixes the current column, stores the cell format, and pushes the cell
		/// type. Value and formula are filled by the f, v or is callbacks that follow, which read
		/// _currentColumnIndex, and LoadVElement reads the pushed type back as a nullable
		/// ST_CellType.
		/// </summary>
		private static void LoadCElement( XmlPartManagerBase partManager )
		{
			WorksheetRow row = partManager.ContextStack.Get<WorksheetRow>( );
			if ( row == null )
				return;

			// Reads a 0- or 1-based cell reference.
			// Important: Explicit A1-cell references are always stored with indexes starting at 1.
			//
			string cellAddress;

			// Reads a 0-based index into a the collection of Cell Format information.
			// If no such format exists, the workbook default is used.
			//
			uint cellCellFormatID;

			// Reads how to interpret the value of the cell.
			//
			Infragistics.Documents.OfficeOpenXml.Excel.ST_CellType cellType;

			// We're not using the following out parameters.
			//
			uint numericalFormatID;
			uint cellAttributesID;
			bool thickTop;

			NamespaceDefinitions.SpreadsheetMLMain.ReadCElement( partManager, out cellAddress, out cellCellFormatID, out cellType, out numericalFormatID, out cellAttributesID, out thickTop );

			ObjectModelWorksheetPartManager objectModelPartManager = ( ObjectModelWorksheetPartManager )partManager;
			ObjectModelExcelDocumentManager ex = ObjectModelWorksheetPartManager.GetExcelDocumentManager( partManager );

			int rowIndex;
			// With an r attribute the column comes from the address; without one, the cell follows
			// the previous one in the row, tracked through LastLoadedIndex.
			if ( cellAddress != null )
			{
				bool ok = Utilities.ParseA1CellAddress( cellAddress, WorkbookFormat.Excel2007, CultureInfo.InvariantCulture, out objectModelPartManager._currentColumnIndex, out rowIndex );
				if ( !ok )
				{
					// ERROR: Could not parse cell address.
					//
				}
			}
			else
			{
				objectModelPartManager._currentColumnIndex = ( short )( row.Cells.LastLoadedIndex = row.Cells.LastLoadedIndex + 1 );
			}

			// Get the Format Data to associate with this cell.
			//
			WorksheetCellFormatData cellXfElement;
			// A style index outside the loaded cellXfs list falls back to the workbook's default
			// format instead of failing.
			if ( cellCellFormatID < ex.LoadManager.CellXfs.Count )
				cellXfElement = ex.LoadManager.CellXfs[ ( int )cellCellFormatID ].FormatDataObject;
			else
				cellXfElement = ex.Workbook.CellFormats.DefaultElement;

			// Associate the Format Data with the cell.
			//
			row.SetCellFormatWhileLoading( objectModelPartManager._currentColumnIndex, cellXfElement );

			// Push cell type on stack so we know how to interpret the V element's value.
			//
			partManager.ContextStack.Push( KnownBoxes.Get<Infragistics.Documents.OfficeOpenXml.Excel.ST_CellType>( cellType ) );

			// The rest of the values will be read from the subsequent elements (F, IS, or V).
			//
		}
		#endregion //LoadCElement

		#region LoadColBreaksElement

		/// <summary>
		/// Pushes the vertical page break collection so the brk children land there; the count
		/// attributes are read and not used, since SaveColBreaksElement recomputes them.
		/// </summary>
		private static void LoadColBreaksElement( XmlPartManagerBase partManager )
		{
			PrintOptions printOptions = partManager.ContextStack.Get<PrintOptions>( );
			if ( printOptions == null )
				return;

			uint count, manualBreakCount;
			NamespaceDefinitions.SpreadsheetMLMain.ReadColBreaksElement( partManager, out count, out manualBreakCount );

			partManager.ContextStack.Push( printOptions.VerticalPageBreaks );
		}
		#endregion //LoadColBreaksElement

		#region LoadColElement

		private static void LoadColElement( XmlPartManagerBase partManager )
		{
			( ( ObjectModelWorksheetPartManager ) partManager ).LoadColElement( );
		}

		/// <summary>
		/// Reads one col element covering a one-based min to max range, which is passed on
		/// zero-based. Width is stored in 256ths of the width read: 8.43 gives 2158 after rounding
		/// away from zero. The block reaches the worksheet only if it differs from the defaults in
		/// width, hidden state, outline level or format; otherwise it is skipped.
		/// </summary>
		private void LoadColElement( )
		{
			uint minIndex1;
			uint maxIndex1;
			double? width;
			uint cellFormatIndex;
			bool hidden;
			bool bestFit;
			bool customWidth;
			bool collapsedBarName;
			byte outlineLevel;
			bool anyOtherNames;
			NamespaceDefinitions.SpreadsheetMLMain.ReadColElement( this, out minIndex1, out maxIndex1, out width, out cellFormatIndex, out hidden, out bestFit, out customWidth, out collapsedBarName, out outlineLevel, out anyOtherNames );

			ObjectModelExcelDocumentManager excelDocumentManager = ObjectModelWorksheetPartManager.GetExcelDocumentManager( this );
			Workbook workbook = excelDocumentManager.Workbook;

			// Without a width attribute the block takes the current default, so it only matters
			// for its other properties.
			int widthInPixels = this._worksheet.DefaultColumnWidth;
			if ( width.HasValue )
			{
				widthInPixels = ( int )( width.Value * 256d ).MidpointRoundingAwayFromZero( );
				// A block whose max is 16384 supplies the default width when none has been set
				// yet, and later blocks are compared against it.
				if ( maxIndex1 == 16384 && this._worksheet.DefaultColumnWidth == 0 )
					this._worksheet.DefaultColumnWidth = widthInPixels;
			}

			bool anyMeaningfulData = false;
			// customWidth marks the block as meaningful even when its width equals the default.
			if ( customWidth )
				anyMeaningfulData = true;
			else if ( widthInPixels != this._worksheet.DefaultColumnWidth )
				anyMeaningfulData = true;

			if ( hidden )
				anyMeaningfulData = true;

			if ( outlineLevel != 0 )
				anyMeaningfulData = true;

			WorksheetCellFormatData formatDataToUse = null;
			if ( cellFormatIndex < excelDocumentManager.LoadManager.CellXfs.Count )
			{
				WorksheetCellFormatData cellFormatDataForBlock = excelDocumentManager.LoadManager.CellXfs[ ( int )cellFormatIndex ].FormatDataObject;
				// A format equal to the workbook default is left null, so the block carries no
				// explicit format.
				if ( !cellFormatDataForBlock.EqualsInternal( workbook.CellFormats.DefaultElement ) )
				{
					formatDataToUse = cellFormatDataForBlock;
					anyMeaningfulData = true;
				}
			}

			if ( !anyMeaningfulData )
				return;

			// We'll let the worksheet break the range into blocks of matching WAS APIs.
			//
			this._worksheet.OnColumnBlockLoaded( ( short )( minIndex1 - 1 ), ( short )( maxIndex1 - 1 ), widthInPixels, hidden, outlineLevel, formatDataToUse );
		}
		#endregion //LoadColElement

		#region LoadColsElement

		private static void LoadColsElement( XmlPartManagerBase partManager )
		{
		}
		#endregion //LoadColsElement

		#region LoadControlElement

		/// <summary>
		/// Links a control element to its shape: the shape found by id in
		/// LoadedLegacyShapesByShapeId, or a new UnknownShape registered there, gets the control
		/// part data and is pushed for the child elements.
		/// </summary>
		private static void LoadControlElement( XmlPartManagerBase partManager )
		{
			uint shapeID;
			string relID;
			string name;
			NamespaceDefinitions.SpreadsheetMLMain.ReadControlElement( partManager, out shapeID, out relID, out name );

			ObjectModelExcelDocumentManager ex = ObjectModelWorksheetPartManager.GetExcelDocumentManager( partManager );

			RoundTripControlData contentPart = ex.GetRelationshipDataFromActivePart( relID ) as RoundTripControlData;
			if ( contentPart != null )
			{
				// A control part is attached only once; a second control with the same
				// relationship data is ignored and nothing is pushed.
				if ( contentPart.HasBeenConsumed )
					return;

				contentPart.HasBeenConsumed = true;
			}

			UnknownShape shape;
			if ( !ex.LoadManager.LoadedLegacyShapesByShapeId.TryGetValue( shapeID, out shape ) )
			{
				shape = new UnknownShape( );
				shape.ShapeId = shapeID;
				ex.LoadManager.LoadedLegacyShapesByShapeId.Add( shapeID, shape );
			}
			shape.ControlData2007 = contentPart;

			partManager.ContextStack.Push( shape );
		}
		#endregion //LoadControlElement

		#region LoadControlPrElement
		/// <summary>
		/// Reads the controlPr attributes so the reader moves past them; none of the values are
		/// applied to the shape.
		/// </summary>
		private static void LoadControlPrElement( XmlPartManagerBase partManager )
		{
			bool locked;          // Applies to all controls
			bool disabled;        // Applies to all controls
			bool defaultSize;     // Applies to groups
			bool print;           // Applies to dialog sheets
			bool autoFill;        // Applies to buttons
			bool autoLine;        // Applies to the following: Check Box, Group Box, Option Button
			bool multilineText;   // Applies to text boxes
			bool verticalBar;     // Applies to spin buttons
			bool horizontalBar;   // Applies to spin buttons
			string cf;            // Applies to the following: Check Box, Drop Down, List Box, Option Button, Label
			string fmla;          // Applies to all controls
			string lockText;      // Applies to text boxes
			string shapeID;       // Applies to all controls
			string val;           // Applies to all controls
			string editValue;     // Applies to edit boxes

			NamespaceDefinitions.SpreadsheetMLMain.ReadControlPrElement( partManager, out locked, out disabled, out defaultSize, out print, out autoFill, out autoLine, out multilineText, out verticalBar, out horizontalBar, out cf, out fmla, out lockText, out shapeID, out val, out editValue );
		}
		#endregion //LoadControlPrElement

		#region LoadControlsElement

		private static void LoadControlsElement( XmlPartManagerBase partManager )
		{
		}
		#endregion //LoadControlsElement

		#region LoadCT_FormulaElement

		/// <summary>
		/// Reads a formula1 or formula2 element through the given reader and parses it relative to
		/// the origin cell that LoadDataValidationElement pushed. Nothing is parsed when there is
		/// no origin cell or it no longer belongs to a worksheet.
		/// </summary>
		private static void LoadCT_FormulaElement( XmlPartManagerBase partManager, DataValidationRule rule, ReadCT_FormulaElementCallback readElement, Action<Formula, string> setFormula )
		{
			WorksheetCell originCell = partManager.ContextStack.Get<WorksheetCell>( );
			if ( originCell == null || originCell.Worksheet == null )
				return;

			// Excel may interpret the formulas provided as R1C1.  It's unclear how this is determined, but
			// it doesn't seem be consistently specified for all data validation rules.  Infragistics' object
			// model permits the initial definition to be either A1/R1C1 or R1C1/A1, and both will round trip
			// properly but since we don't know what Excel is doing, we may not deserialize validations
			// properly.  Specifically, note the below:
			//
			// * Inf:   List Validation: A1 to Range(A1) w/ Formula1=combob1
			//   Excel: List Validation: Same, serializes to A1
			//   Infragistics round trip with Formula1 dropdown calculate - works (typed as R1C1)
			//   Infragistics unload/reload with Formula1 dropdown calculate - FAILS (guessed as A1)
			//
			// * Inf:   List Validation: A1 to A1 w/ Formula1=b1
			//   Excel: List validation: A1 to Range(A1) w/ Formula1="=B1"
			//   Infragistics round trip with Formula1 dropdown calculate - works (typed as R1C1)
			//   Infragistics unload/reload with Formula1 dropdown calculate - works (guessed as R1C1)
			//
			string value;
			readElement( partManager, out value );
			LoadCT_FormulaElement( partManager, originCell, value, rule.FormulaType, setFormula );
		}

		/// <summary>
		/// Parses formula text in A1 mode with invariant culture and the load manager's external
		/// references, then passes the Formula and the origin cell's address string to setFormula.
		/// Validation formulas and conditional formatting formulas both go through here.
		/// </summary>
		private static void LoadCT_FormulaElement( XmlPartManagerBase partManager, WorksheetCell originCell, string value, FormulaType formulaType, Action<Formula, string> setFormula )
		{
			ObjectModelExcelDocumentManager ex = ObjectModelWorksheetPartManager.GetExcelDocumentManager( partManager );
			Workbook workbook = ex.Workbook;

			WorkbookLoadManagerExcel2007.PreprocessLoadedFormula( ref value );

			setFormula( Formula.Parse( value, CellReferenceMode.A1, formulaType, workbook.CurrentFormat, CultureInfo.InvariantCulture, ex.LoadManager.OrderedExternalReferences ), originCell.ToString( originCell.Worksheet.CellReferenceMode, false ) );
		}
		#endregion //LoadCT_FormulaElement

		#region LoadCustomSheetViewElement

		private static void LoadCustomSheetViewElement( XmlPartManagerBase partManager )
		{
			( ( ObjectModelWorksheetPartManager )partManager ).LoadCustomSheetViewElement( );
		}

		/// <summary>
		/// Applies a customSheetView to the matching CustomView already on the workbook. Its
		/// PrintOptions and display options are pushed so pane, margin, page setup and break
		/// children apply to the view rather than the worksheet. A view whose guid is not on the
		/// workbook is skipped with nothing pushed.
		/// </summary>
		private void LoadCustomSheetViewElement( )
		{
			ST_Guid guid;
			uint scale;                         // Display Options: MagnificationInCurrentView
			uint colorId;                       // Display Options: GridlineColorIndex
			bool showPageBreaks;
			bool showFormula;                   // Display Options: ShowFormulasInCells
			bool showGridLine;                  // Display Options: ShowGridlines
			bool showRowCol;                    // Display Options: ShowRowAndColumnHeaders
			bool showOutlineSymbols;            // Display Options: ShowOutlineSymbols
			bool showZeros;                     // Display Options: ShowZeroValues
			bool fitToPage;
			bool printArea;
			bool filter;
			bool showAutoFilter;
			bool includesHiddenRows;
			bool includedHiddenColumns;
			ST_SheetState state;                // Display Options: Visibility
			bool filterUnique;
			ST_SheetViewType view;              // Display Options: View
			bool showRuler;                     // Display Options: ShowRulerInPageLayoutView
			string topLeftBaseCell;             // UnfrozenPaneSettings: FirstRowInBottomPane and FirstColumnInRightPane

			NamespaceDefinitions.SpreadsheetMLMain.ReadCustomSheetViewElement( this, out guid, out scale, out colorId, out showPageBreaks, out showFormula, out showGridLine, out showRowCol, out showOutlineSymbols, out showZeros, out fitToPage, out printArea, out filter, out showAutoFilter, out includesHiddenRows, out includedHiddenColumns, out state, out filterUnique, out view, out showRuler, out topLeftBaseCell );
			ObjectModelExcelDocumentManager excelDocumentManager = ExcelDocumentManager;
			Workbook workbook = excelDocumentManager.Workbook;

			// Grab the CustomView.
			// 
			CustomViewCollection customViews = workbook.CustomViews;
			CustomView customView = customViews[ ( Guid )guid ];
			if ( customView == null )
				return;

			// Grab the PrintOptions.
			// 
			PrintOptions printOptions = customView.GetPrintOptions( this._worksheet );
			// Pushed before the display options are checked, so print children still reach the
			// view when no display options exist.
			if ( printOptions != null )
				ContextStack.Push( printOptions );

			// Grab the DisplayOptions.
			// 
			CustomViewDisplayOptions displayOptions = customView.GetDisplayOptions( this._worksheet );
			if ( displayOptions == null )
			 	return;
			ContextStack.Push( displayOptions );

			// Setting DisplayOptions since we have access to the values.
			// 
			displayOptions.MagnificationInCurrentView = ( int )scale;
			// Any colorId other than 64 turns off automatic gridline color; LoadSheetViewElement
			// and SaveSheetViewElement use the same 64 test.
			if ( colorId != 64 )
				displayOptions.UseAutomaticGridlineColor = false;

			displayOptions.GridlineColorIndex = ( int )colorId;
			displayOptions.ShowFormulasInCells = showFormula;
			displayOptions.ShowGridlines = showGridLine;
			displayOptions.ShowRowAndColumnHeaders = showRowCol;
			displayOptions.ShowOutlineSymbols = showOutlineSymbols;
			displayOptions.ShowZeroValues = showZeros;
			displayOptions.Visibility = Utilities.ToWorksheetVisibility( state );
			displayOptions.View = Utilities.ToWorksheetView( view );
			displayOptions.ShowRulerInPageLayoutView = showRuler;

			// Setting UnfrozenPaneSettibgs
			// 
			if ( topLeftBaseCell != null )
			{
				short col;
				int row;

				// topLeftBaseCell sets the first row and column of the second unfrozen panes; an
				// unparsable address leaves both unchanged.
				if ( !Utilities.ParseA1CellAddress( topLeftBaseCell, WorkbookFormat.Excel2007, CultureInfo.InvariantCulture, out col, out row ) )
					return;

				UnfrozenPaneSettings unfrozenSettings = displayOptions.UnfrozenPaneSettings;
				unfrozenSettings.FirstRowInBottomPane = row;
				unfrozenSettings.FirstColumnInRightPane = col;
			}
		}
		#endregion //LoadCustomSheetViewElement

		#region LoadCustomSheetViewsElement
		private static void LoadCustomSheetViewsElement( XmlPartManagerBase partManager )
		{
		}
		#endregion //LoadCustomSheetViewsElement

		#region LoadDataValidationElement

		private static void LoadDataValidationElement( XmlPartManagerBase partManager )
		{
			( ( ObjectModelWorksheetPartManager )partManager ).LoadDataValidationElement( );
		}

		/// <summary>
		/// Builds a DataValidationRule from the element's type and operator, unescapes and applies
		/// the messages and flags, and adds it to the worksheet for the sqref ranges. The rule and
		/// an origin cell are pushed so formula1 and formula2 can be parsed and stored on it. A
		/// type or operator with no mapping returns before anything is added or pushed.
		/// </summary>
		private void LoadDataValidationElement( )
		{
			string sqref;
			ST_DataValidationType type;
			ST_DataValidationErrorStyle errorStyle;
			ST_DataValidationImeMode imeMode;
			ST_DataValidationOperator @operator;
			bool allowBlank;
			bool hideDropDown;
			bool showInputMessage;
			bool showErrorMessage;
			string errorTitle;
			string error;
			string promptTitle;
			string prompt;
			NamespaceDefinitions.SpreadsheetMLMain.ReadDataValidationElement( this, out sqref, out type, out errorStyle, out imeMode, out @operator, out allowBlank, out hideDropDown, out showInputMessage, out showErrorMessage, out errorTitle, out error, out promptTitle, out prompt );

			// Create the rule
			//
			DataValidationRule rule;
			switch ( type )
			{
				case ST_DataValidationType.None:
					rule = new AnyValueDataValidationRule( );
					break;

				case ST_DataValidationType.List:
					// hideDropDown is stored inverted as ShowDropdown; SaveDataValidationElement
					// inverts it back.
					rule = new ListDataValidationRule
					{
						ShowDropdown = !hideDropDown
					};
					break;

				case ST_DataValidationType.Custom:
					rule = new CustomDataValidationRule( );
					break;

				case ST_DataValidationType.Decimal:
				case ST_DataValidationType.Date:
				case ST_DataValidationType.TextLength:
				case ST_DataValidationType.Time:
				case ST_DataValidationType.WholeNumber:
					// Numeric, date, time and text-length types split by operator: between and not
					// between take two formulas, the rest one.
					switch ( @operator )
					{
						case ST_DataValidationOperator.Between:
						case ST_DataValidationOperator.NotBetween:
							rule = new TwoConstraintDataValidationRule( ( TwoConstraintDataValidationOperator )Utilities.ToDataValidationOperatorType( @operator ), Utilities.ToDataValidationType( type ) );
							break;

						case ST_DataValidationOperator.LessThan:
						case ST_DataValidationOperator.LessThanOrEqual:
						case ST_DataValidationOperator.Equal:
						case ST_DataValidationOperator.NotEqual:
						case ST_DataValidationOperator.GreaterThan:
						case ST_DataValidationOperator.GreaterThanOrEqual:
							rule = new OneConstraintDataValidationRule( ( OneConstraintDataValidationOperator )Utilities.ToDataValidationOperatorType( @operator ), Utilities.ToDataValidationType( type ) );
							break;

						default:
							return;
					}
					break;

				default:
					return;
			}

			// Assign known properties
			//
			error = DataValidationUnescapeDescription( error );
			prompt = DataValidationUnescapeDescription( prompt );

			rule.AllowNullInternal = allowBlank;
			rule.ErrorStyle = Utilities.ToDataValidationErrorStyle( errorStyle );
			rule.ShowInputMessage = showInputMessage;
			rule.ShowErrorMessageForInvalidValue = showErrorMessage;
			rule.InputMessageTitle = promptTitle;
			rule.InputMessageDescription = prompt;
			rule.ErrorMessageTitle = errorTitle;
			rule.ErrorMessageDescription = error;

			// Add the rule as a validation for the references.
			//
			WorksheetReferenceCollection references = new WorksheetReferenceCollection( this._worksheet );
			// sqref may list several space-separated ranges; all of them go into one collection
			// sharing the rule.
			references.Add( sqref, CellReferenceMode.A1 );

			this._worksheet.DataValidationRules.AddInternal( rule, references );

			// Push the rule and an empty cell on the stack.  The formulas will be added to the rule,
			// and the cell will be used to determine how to interpret unqualified references in the
			// formula.  If there is a only single reference which is the topleft cell of the rule,
			// we can use that cell since it gives the most accurate interpretation of any row-only
			// or column-only references.  Otherwise we'll just use A1, which is arbitrary, but is
			// the same fallback Excel uses.
			//
			WorksheetCell originCell;
			// Example: sqref "B2:C4" uses B2 as origin; "B2:C4 E5" falls back to A1.
			if ( references.Regions.Count == 1 && sqref.IndexOf( ' ' ) < 0 )
				originCell = references.TopLeftCell;
			else
				originCell = this._worksheet.GetCell( "A1", CellReferenceMode.A1 );

			this.ContextStack.Push( rule );
			this.ContextStack.Push( originCell );
		}
		#endregion //LoadDataValidationElement

		#region LoadDataValidationsElement
		/// <summary>
		/// The attributes are read to move past them; the count and window values are not kept,
		/// since SaveDataValidationsElement recomputes the count.
		/// </summary>
		private static void LoadDataValidationsElement( XmlPartManagerBase partManager )
		{
			bool disablePrompts;
			uint? xWindow;
			uint? yWindow;
			uint? count;
			NamespaceDefinitions.SpreadsheetMLMain.ReadDataValidationsElement( partManager, out disablePrompts, out xWindow, out yWindow, out count );
		}
		#endregion //LoadDataValidationsElement

		#region LoadDimensionElement

		private static void LoadDimensionElement( XmlPartManagerBase partManager )
		{
			string reference;
			NamespaceDefinitions.SpreadsheetMLMain.ReadDimensionElement( partManager, out reference );

			// This was used in the first versions of Excel 2007 format to indicate the cells used
			// on the worksheet.  This part is meant to be ignored as on reading and discarded on
			// writing as Excel now always computes the extents of the worksheet.
			//
		}
		#endregion //LoadDimensionElement

		#region LoadDrawingElement

		private static void LoadDrawingElement( XmlPartManagerBase partManager )
		{
			( ( ObjectModelWorksheetPartManager )partManager ).LoadDrawingElement( );
		}

		/// <summary>
		/// Attaches the shapes already loaded from the drawing part, found by the target path of
		/// the drawing relationship; a target with no loaded shapes adds nothing.
		/// </summary>
		private void LoadDrawingElement( )
		{
			string rel;
			NamespaceDefinitions.SpreadsheetMLMain.ReadDrawingElement( this, out rel );

			ObjectModelExcelDocumentManager excelDocumentManager = this.ExcelDocumentManager;
			WorkbookLoadManagerExcel2007 loadManager = excelDocumentManager.LoadManager;

			string targetName = excelDocumentManager.GetRelationshipFromActivePart( rel ).GetTargetPartPath( ).OriginalString;

			List<WorksheetShape> shapes;
			if ( loadManager.RootLevelShapesByDrawingPartName.TryGetValue( targetName, out shapes ) )
			{
				foreach ( WorksheetShape shape in shapes )
				{
					loadManager.AttachRootLevelShapeToWorksheet( this._worksheet, shape );
				}
			}
		}
		#endregion //LoadDrawingElement

		#region LoadExtElement

		/// <summary>
		/// Reads the uri only so the reader consumes it; ShouldLoadChildren makes the actual
		/// decision about the children.
		/// </summary>
		private static void LoadExtElement( XmlPartManagerBase partManager )
		{
			string uri;
			NamespaceDefinitions.SpreadsheetMLMain.ReadExtElement( partManager, out uri );
		}
		#endregion //LoadExtElement

		#region LoadExtLstElement

		private static void LoadExtLstElement( XmlPartManagerBase partManager )
		{
		}
		#endregion //LoadExtLstElement

		#region LoadFElement

		/// <summary>
		/// Handles the formula of the current cell in one of four forms. Shared formulas are parsed
		/// on the cell that has text and remembered by si; later cells with only si copy it from
		/// there. Normal formulas are parsed with a context for the current cell. Array formulas
		/// and data tables use the ref range, and ca marks the formula dirty on load.
		/// </summary>
		private static void LoadFElement( XmlPartManagerBase partManager )
		{
			ObjectModelWorksheetPartManager objectModelPartManager = ( ObjectModelWorksheetPartManager )partManager;
			WorksheetRow row = partManager.ContextStack.Get<WorksheetRow>( );
			if ( row == null )
				return;

			// The formula is stored one of three ways.
			//   * Standard formulas are stored as their text.
			//   * Array formulas are stored as their text, and the range to which the formula applies.
			//   * Shared formulas are stored on the primary cell as their text, and the range to which the 
			//     formula applies.  The non-primary cells store only the shared ID.
			//
			ST_CellFormulaType formulaType;
			bool alwaysCalculateArray;
			string @ref;
			bool dt2D;
			bool dtr;
			bool del1;
			bool del2;
			string r1;
			string r2;
			bool ca;
			uint? si;
			bool bx;
			string value;

			NamespaceDefinitions.SpreadsheetMLMain.ReadFElement( partManager, out formulaType, out alwaysCalculateArray, out @ref, out dt2D, out dtr, out del1, out del2, out r1, out r2, out ca, out si, out bx, out value );
			Worksheet worksheet = row.Worksheet;
			ObjectModelExcelDocumentManager excelDocumentManager = ObjectModelWorksheetPartManager.GetExcelDocumentManager( partManager );
			Workbook workbook = excelDocumentManager.Workbook;

			// Get the cells used in the Data Table definition.
			//
			WorksheetCell columnInputCell = null;
			WorksheetCell rowInputCell = null;
			short columnIndex;
			int rowIndex;
			// r1 and r2 are data table input cells; missing or unparsable addresses leave them
			// null.
			if ( r1 != null && Utilities.ParseA1CellAddress( r1, WorkbookFormat.Excel2007, CultureInfo.InvariantCulture, out columnIndex, out rowIndex ) )
				columnInputCell = worksheet.Rows[ rowIndex ].Cells[ columnIndex ];

			if ( r2 != null && Utilities.ParseA1CellAddress( r2, WorkbookFormat.Excel2007, CultureInfo.InvariantCulture, out columnIndex, out rowIndex ) )
				rowInputCell = worksheet.Rows[ rowIndex ].Cells[ columnIndex ];

			// Determine the region to which the formula applies.
			//
			WorksheetRegion formulaRegion = @ref == null ? null : Utilities.ParseA1RegionAddress( @ref, worksheet, CultureInfo.InvariantCulture );

			// Example: ref "B2:D5" gives region B2:D5; with no ref the region is null, and neither
			// an array formula nor a data table is created.
			WorkbookLoadManagerExcel2007.PreprocessLoadedFormula( ref value );

			switch ( formulaType )
			{
				case ST_CellFormulaType.Shared:
					// A shared f with text defines its group; the text is parsed once, and the
					// formula stored on this cell is remembered under si.
					if ( value != null )
					{
						Formula formula = Formula.Parse( value, CellReferenceMode.A1, FormulaType.Formula, workbook.CurrentFormat, CultureInfo.InvariantCulture, excelDocumentManager.LoadManager.OrderedExternalReferences );
						if ( ca )
							formula.IsDirtyOnLoad = ca;

						formula.ApplyTo( row, objectModelPartManager._currentColumnIndex );
						if ( si.HasValue )
							objectModelPartManager._sharedFormulas.Add( ( int )si.Value, row.GetCellFormulaInternal( objectModelPartManager._currentColumnIndex ) );
					}
					else if ( si.HasValue )
					{
						Formula oldFormula;
						// An si with no remembered formula is ignored, so the cell gets no
						// formula.
						if ( objectModelPartManager._sharedFormulas.TryGetValue( ( int )si.Value, out oldFormula ) )
							oldFormula.ApplyTo( oldFormula.OwningCellRow, oldFormula.OwningCellColumnIndex, row, objectModelPartManager._currentColumnIndex );
					}
					break;

				case ST_CellFormulaType.Normal:
					FormulaType type = FormulaType.Formula;
					// The context carries this cell's row and column, so the parser knows the
					// position the formula belongs to.
					Infragistics.Documents.Excel.FormulaUtilities.FormulaContext context = FormulaParser.CreateFormulaContext( excelDocumentManager.Workbook, worksheet, row, objectModelPartManager._currentColumnIndex, CultureInfo.InvariantCulture, CellReferenceMode.A1, type );

					Formula formula2 = Formula.Parse( value, type, context, excelDocumentManager.LoadManager.OrderedExternalReferences );
					if ( ca )
						formula2.IsDirtyOnLoad = ca;

					formula2.ApplyTo( row, objectModelPartManager._currentColumnIndex );
					break;

				case ST_CellFormulaType.Array:
					Formula formula3 = Formula.Parse( value, CellReferenceMode.A1, FormulaType.ArrayFormula, excelDocumentManager.Workbook.CurrentFormat, CultureInfo.InvariantCulture, excelDocumentManager.LoadManager.OrderedExternalReferences );
					if ( ca )
						formula3.IsDirtyOnLoad = ca;

					if ( formulaRegion != null )
					{
						ArrayFormula arrayFormula = ( ArrayFormula )formula3;
						arrayFormula.ApplyTo( formulaRegion );
					}
					break;

				case ST_CellFormulaType.DataTable:
					// The region reported for data tables always includes one extra column and one 
					// extra row.
					//
					if ( formulaRegion != null )
					{
						// Example: ref B2:D5 becomes A1:D5, taking in the row above and the column
						// to the left.
						formulaRegion = worksheet.GetCachedRegion( formulaRegion.FirstRow - 1, formulaRegion.FirstColumn - 1, formulaRegion.LastRow, formulaRegion.LastColumn );

						WorksheetCell referenceCell1 = null;
						WorksheetCell referenceCell2 = null;
						// With dt2D, r1 goes to referenceCell1 and r2 to referenceCell2; with dtr
						// alone, r1 goes to referenceCell1; otherwise r1 goes to referenceCell2.
						// The Add call below then receives referenceCell2 before referenceCell1.
						if ( dt2D )
						{
							// In this case, r1 is for the column and r2 for the row, just like
							// a -> Data -> Table dialog.
							//
							referenceCell1 = columnInputCell;
							referenceCell2 = rowInputCell;
						}
						else if ( dtr )
						{
							referenceCell1 = columnInputCell;
						}
						else
						{
							referenceCell2 = columnInputCell;
						}

						// We'll let the DataTable constructor do all the validation.
						//
						worksheet.DataTables.Add( formulaRegion, referenceCell2, referenceCell1 );
					}
					break;
			}
		}
		#endregion //LoadFElement

		#region LoadFormula1Element

		/// <summary>
		/// Parses formula1 into the DataValidationRule pushed by LoadDataValidationElement; outside
		/// a dataValidation there is no rule and nothing happens.
		/// </summary>
		private static void LoadFormula1Element( XmlPartManagerBase partManager )
		{
			DataValidationRule rule = partManager.ContextStack.Get<DataValidationRule>( );
			if ( rule == null )
				return;

			LoadCT_FormulaElement( partManager, rule, ( ObjectModelWorksheetPartManager.ReadCT_FormulaElementCallback )NamespaceDefinitions.SpreadsheetMLMain.ReadFormula1Element, rule.SetFormula1 );
		}
		#endregion //LoadFormula1Element

		#region LoadFormula2Element

		/// <summary>
		/// Same as LoadFormula1Element, for the second formula that two-constraint rules use.
		/// </summary>
		private static void LoadFormula2Element( XmlPartManagerBase partManager )
		{
			DataValidationRule rule = partManager.ContextStack.Get<DataValidationRule>( );
			if ( rule == null )
				return;

			LoadCT_FormulaElement( partManager, rule, ( ObjectModelWorksheetPartManager.ReadCT_FormulaElementCallback )NamespaceDefinitions.SpreadsheetMLMain.ReadFormula2Element, rule.SetFormula2 );
		}
		#endregion //LoadFormula2Element

		#region LoadHeaderFooterElement

		/// <summary>
		/// Header/footer flags are read and not kept; SaveHeaderFooterElement writes fixed values
		/// for them.
		/// </summary>
		private static void LoadHeaderFooterElement( XmlPartManagerBase partManager )
		{
			bool alignWithMargins;
			bool differentFirst;
			bool differentOddEven;
			bool scaleWithDoc;
			NamespaceDefinitions.SpreadsheetMLMain.ReadHeaderFooterElement( partManager, out alignWithMargins, out differentFirst, out differentOddEven, out scaleWithDoc );
		}
		#endregion //LoadHeaderFooterElement

		#region LoadHyperlinkElement

		private static void LoadHyperlinkElement( XmlPartManagerBase partManager )
		{
			( ( ObjectModelWorksheetPartManager )partManager ).LoadHyperlinkElement( );
		}

		/// <summary>
		/// Creates a hyperlink for the ref region. Without display text, the top-left cell's string
		/// value is used. The target comes from an external relationship and is combined with the
		/// location attribute by CombineHyperlinkTargetAndLocation.
		/// </summary>
		private void LoadHyperlinkElement( )
		{
			string @ref;
			string rel;
			string location;
			string tooltip;
			string display;
			NamespaceDefinitions.SpreadsheetMLMain.ReadHyperlinkElement( this, out @ref, out rel, out location, out tooltip, out display );

			WorksheetRegion region = this._worksheet.GetRegion( @ref );

			object displayValue;
			if ( display == null )
			{
				displayValue = region.TopRow.GetCellValueRaw( region.FirstColumnInternal );
				// A non-string value in the cell leaves display null.
				if ( WorksheetCellBlock.IsStringValue( displayValue ) )
					display = displayValue.ToString( );
			}

			string target = null;
			if ( rel != null )
			{
				Uri relationshipData = this.DocumentManager.GetRelationshipDataFromActivePart( rel ) as Uri;
				// Absolute URIs with a scheme other than file are escaped, absolute file URIs
				// become a local path, and relative URIs keep their text.
				if ( relationshipData != null )
				{
					// There are constraints on what the OPC URI can be used for and how it can be stored.  If the
					// URI is an absolute URI using our "file" scheme, we'll use the LocalPath property to get the native
					// path.
					//
					if ( relationshipData.IsAbsoluteUri && relationshipData.Scheme.ToLower( ) != "file" )
						target = Uri.EscapeUriString( relationshipData.ToString( ) );
					else if ( relationshipData.IsAbsoluteUri )
						target = relationshipData.LocalPath;
					else
						target = relationshipData.ToString( );
				}
			}

			object resolvedDestination = WorkbookLoadManager.CombineHyperlinkTargetAndLocation( this._worksheet.Workbook, target, location );
			WorksheetHyperlink item = new WorksheetHyperlink( region, resolvedDestination, display, tooltip );
			this._worksheet.Hyperlinks.Add( item );
		}
		#endregion //LoadHyperlinkElement

		#region LoadHyperlinksElement

		private static void LoadHyperlinksElement( XmlPartManagerBase partManager )
		{
		}
		#endregion //LoadHyperlinksElement

		#region LoadIsElement

		/// <summary>
		/// Starts an inline string with an empty formatted element; the formatted string callbacks
		/// registered in the constructor fill it from the child elements.
		/// </summary>
		private static void LoadIsElement( XmlPartManagerBase partManager )
		{
			partManager.ContextStack.Push( new FormattedStringElement( StringElement.EmptyStringUTF8 ) );
		}
		/// <summary>
		/// Runs after the is children are read and puts the string into the current cell: the
		/// formatted element when it has formatting, otherwise its plain text.
		/// </summary>
		private static void LoadIsEndElement( XmlPartManagerBase partManager )
		{
			WorksheetRow row = partManager.ContextStack.Get<WorksheetRow>( );
			FormattedStringElement element = partManager.ContextStack.Get<FormattedStringElement>( );
			if ( row == null || element == null )
				return;

			ObjectModelWorksheetPartManager objectModelPartManager = ( ObjectModelWorksheetPartManager )partManager;
			if ( element.HasFormatting )
				row.SetCellValue( objectModelPartManager._currentColumnIndex, element );
			else
				row.SetCellValue( objectModelPartManager._currentColumnIndex, element.UnformattedString );
		}
		#endregion //LoadIsElement

		#region LoadLegacyDrawingElement

		private static void LoadLegacyDrawingElement( XmlPartManagerBase partManager )
		{
			( ( ObjectModelWorksheetPartManager )partManager ).LoadLegacyDrawingElement( );
		}

		/// <summary>
		/// Loads comments and legacy shapes from a VML part. Each VML shape with a row and column
		/// is matched to the comment for that cell from the comments part, anchored and set on the
		/// cell. Other shapes with an id replace or join existing shapes as UnknownShape, which
		/// keeps the VML data for save. Shapes matching neither are dropped.
		/// </summary>
		private void LoadLegacyDrawingElement( )
		{
			string rel;
			NamespaceDefinitions.SpreadsheetMLMain.ReadLegacyDrawingElement( this, out rel );

			ObjectModelExcelDocumentManager excelDocumentManager = ObjectModelWorksheetPartManager.GetExcelDocumentManager( this );
			IPackageRelationship relationship = excelDocumentManager.ActivePart.GetRelationship( rel );

			// A missing or external relationship adds nothing.
			if ( ( object )relationship == null || relationship.TargetMode != RelationshipTargetMode.Internal )
				return;

			List<LegacyShapeData> shapeData2007 = excelDocumentManager.GetPartData( relationship ) as List<LegacyShapeData>;
			if ( shapeData2007 == null )
				return;

			string path = relationship.GetTargetPartPath( ).OriginalString;
			// Removing the path keeps LoadLegacyDrawingHFElement from also taking this part as
			// header/footer data.
			excelDocumentManager.LoadManager.LegacyDrawingDocuments.Remove( path );

			List<WorksheetCellCommentData> comments = null;
			// The comments part is found by relationship type; only the first match is used, and
			// none gives an empty list.
			foreach ( IPackageRelationship relation in excelDocumentManager.ActivePart.GetRelationships( ) )
			{
				if ( relation.RelationshipType != ObjectModelCommentsPartManager.Instance.GetRelationshipType( excelDocumentManager.Conformance ) )
					continue;
				comments = excelDocumentManager.GetPartData( relation ) as List<WorksheetCellCommentData>;
				break;
			}
			if ( comments == null )
				comments = new List<WorksheetCellCommentData>( );

			// The parts may be somewhat out of sync, but both will always have the cell addresses defined.
			// For each VML data part, we'll try and find a comment match; otherwise we'll add it
			// to the list of shapes since it may be a control.
			//
			Dictionary<WorksheetCellAddress, WorksheetCellCommentData> dataWithCellAddress = new Dictionary<WorksheetCellAddress, WorksheetCellCommentData>( );
			foreach ( WorksheetCellCommentData comment in comments )
			{
				// Two comments at the same row and column would make Add throw.
				dataWithCellAddress.Add( new WorksheetCellAddress( comment.RowIndex, comment.ColumnIndex ), comment );
			}

			foreach ( LegacyShapeData shapeData in shapeData2007 )
			{
				if ( shapeData.Row.HasValue && shapeData.Column.HasValue )
				{
					// If we're dealing with cell comments, we'll find our comment from the list, apply formatting
					// and then set.
					//
					WorksheetRow row = this._worksheet.Rows[ shapeData.Row.Value ];
					short column = ( short )shapeData.Column.Value;

					WorksheetCellAddress cellAddress = new WorksheetCellAddress( row.Index, column );
					WorksheetCellCommentData data;
					if ( dataWithCellAddress.TryGetValue( cellAddress, out data ) )
					{
						WorksheetCellComment shape = data.Comment;
						this.ApplyLegacyShapeData( shape, shapeData );

						row.SetCellCommentInternal( column, shape );
						continue;
					}
				}

				// Check to see if we're dealing with an OfficeArt shape.
				//
				uint? shapeId = GetShapeId( shapeData );
				if ( shapeId.HasValue )
				{
					WorksheetShapeCollection containingCollection;
					// GetShapeById also returns the collection holding the shape, which may belong
					// to a group.
					WorksheetShape shape = this._worksheet.GetShapeById( shapeId.Value, out containingCollection );

					UnknownShape unknownShape = shape as UnknownShape;
					if ( unknownShape == null )
					{
						if ( shape == null )
						{
							unknownShape = new UnknownShape( );
							containingCollection = this._worksheet.Shapes;
						}
						else
						{
							// A shape that is not an UnknownShape is wrapped, and the original is
							// removed from its collection; the wrapper is added back to that same
							// collection below.
							unknownShape = new UnknownShape( shape );
							containingCollection.Remove( shape );
						}
					}

					unknownShape.ShapeData2007 = shapeData;
					this.ApplyLegacyShapeData( unknownShape, shapeData );

					// Registered by id so a control element can attach its control data to this
					// shape.
					excelDocumentManager.LoadManager.LoadedLegacyShapesByShapeId[ unknownShape.ShapeId ] = unknownShape;

					containingCollection.Add( unknownShape );
					continue;
				}
			}
		}
		#endregion //LoadLegacyDrawingElement

		#region LoadLegacyDrawingHFElement

		private static void LoadLegacyDrawingHFElement( XmlPartManagerBase partManager )
		{
			( ( ObjectModelWorksheetPartManager )partManager ).LoadLegacyDrawingHFElement( );
		}

		/// <summary>
		/// Keeps the raw bytes of the header/footer VML part together with its parsed shapes, so
		/// the part can be written again on save. Only parts still listed in LegacyDrawingDocuments
		/// are taken, and taking one removes it from the list.
		/// </summary>
		private void LoadLegacyDrawingHFElement( )
		{
			string rel;
			NamespaceDefinitions.SpreadsheetMLMain.ReadLegacyDrawingHFElement( this, out rel );

			ObjectModelExcelDocumentManager excelDocumentManager = ObjectModelWorksheetPartManager.GetExcelDocumentManager( this );
			IPackageRelationship relationship = excelDocumentManager.ActivePart.GetRelationship( rel );

			if ( ( object )relationship == null || relationship.TargetMode != RelationshipTargetMode.Internal )
				return;

			List<LegacyShapeData> shapeData2007 = excelDocumentManager.GetPartData( relationship ) as List<LegacyShapeData>;
			if ( shapeData2007 == null )
				return;

			string path = relationship.GetTargetPartPath( ).OriginalString;
			byte[] originalDataAtPath;
			if ( excelDocumentManager.LoadManager.LegacyDrawingDocuments.TryGetValue( path, out originalDataAtPath ) )
			{
				this._worksheet.LegacyDrawingHFInfo = new LegacyDrawingHFInfo( originalDataAtPath, shapeData2007 );
				excelDocumentManager.LoadManager.LegacyDrawingDocuments.Remove( path );
			}
		}

		#endregion //LoadLegacyDrawingHFElement

		#region LoadMergeCellElement

		private static void LoadMergeCellElement( XmlPartManagerBase partManager )
		{
			( ( ObjectModelWorksheetPartManager ) partManager ).LoadMergeCellElement( );
		}

		/// <summary>
		/// An unparsable ref adds no merged region.
		/// </summary>
		private void LoadMergeCellElement( )
		{
			string @ref;
			NamespaceDefinitions.SpreadsheetMLMain.ReadMergeCellElement( this, out @ref );

			WorksheetRegion region = Utilities.ParseA1RegionAddress( @ref, this._worksheet, CultureInfo.InvariantCulture );
			if ( region != null )
				this._worksheet.MergedCellsRegions.Add( region.FirstRow, region.FirstColumn, region.LastRow, region.LastColumn );
		}
		#endregion //LoadMergeCellElement

		#region LoadMergeCellsElement
		private static void LoadMergeCellsElement( XmlPartManagerBase partManager )
		{
			uint? count;
			NamespaceDefinitions.SpreadsheetMLMain.ReadMergeCellsElement( partManager, out count );
		}
		#endregion //LoadMergeCellsElement

		#region LoadOddFooterElement

		private static void LoadOddFooterElement( XmlPartManagerBase partManager )
		{
			PrintOptions printOptions = partManager.ContextStack.Get<PrintOptions>( );
			if ( printOptions == null )
				return;

			string footer;
			NamespaceDefinitions.SpreadsheetMLMain.ReadOddFooterElement( partManager, out footer );
			printOptions.Footer = footer;
		}
		#endregion //LoadOddFooterElement

		#region LoadOddHeaderElement

		/// <summary>
		/// Header and footer text goes to the print options on top of the stack: the worksheet's
		/// own, or a custom view's inside customSheetView.
		/// </summary>
		private static void LoadOddHeaderElement( XmlPartManagerBase partManager )
		{
			PrintOptions printOptions = partManager.ContextStack.Get<PrintOptions>( );
			if ( printOptions == null )
				return;

			string header;
			NamespaceDefinitions.SpreadsheetMLMain.ReadOddHeaderElement( partManager, out header );
			printOptions.Header = header;
		}
		#endregion //LoadOddHeaderElement

		#region LoadOutlinePrElement

		private static void LoadOutlinePrElement( XmlPartManagerBase partManager )
		{
			( ( ObjectModelWorksheetPartManager )partManager ).LoadOutlinePrElement( );
		}

		/// <summary>
		/// Copies outline settings: summaryBelow goes to the worksheet flag and, with summaryRight,
		/// to the display options as defaultable booleans.
		/// </summary>
		private void LoadOutlinePrElement( )
		{
			bool applyStyles;
			bool summaryBelow;
			bool summaryRight;
			bool showOutlineSymbols;
			NamespaceDefinitions.SpreadsheetMLMain.ReadOutlinePrElement( this, out applyStyles, out summaryBelow, out summaryRight, out showOutlineSymbols );

			// Note that SummaryBelow is always assigned to ShowExpansionIndicatorBelowGroup,
			// so even if nothing is explicitly assigned, this will receive the default value.
			//
			this._worksheet.ShowExpansionIndicatorBelowGroup = summaryBelow;

			this._worksheet.DisplayOptions.ShowExpansionIndicatorBelowGroupedRows = Utilities.ToExcelDefaultableBoolean( summaryBelow );
			this._worksheet.DisplayOptions.ShowExpansionIndicatorToRightOfGroupedColumns = Utilities.ToExcelDefaultableBoolean( summaryRight );
			this._worksheet.DisplayOptions.ShowOutlineSymbols = showOutlineSymbols;
		}
		#endregion //LoadOutlinePrElement

		#region LoadPageMarginsElement

		/// <summary>
		/// Margins apply to the print options on top of the stack, so they land on a custom view
		/// when read inside customSheetView.
		/// </summary>
		private static void LoadPageMarginsElement( XmlPartManagerBase partManager )
		{
			PrintOptions printOptions = partManager.ContextStack.Get<PrintOptions>( );
			if ( printOptions == null )
				return;

			double left;
			double right;
			double top;
			double bottom;
			double header;
			double footer;
			NamespaceDefinitions.SpreadsheetMLMain.ReadPageMarginsElement( partManager, out left, out right, out top, out bottom, out header, out footer );

			printOptions.LeftMargin = left;
			printOptions.RightMargin = right;
			printOptions.TopMargin = top;
			printOptions.BottomMargin = bottom;
			printOptions.HeaderMargin = header;
			printOptions.FooterMargin = footer;
		}
		#endregion //LoadPageMarginsElement

		#region LoadPageSetupElement

		/// <summary>
		/// Copies page setup attributes to the current print options. A paper size code with no
		/// PaperSize member is ignored and the old size kept, and both resolutions are clamped to 0
		/// through 65535.
		/// </summary>
		private static void LoadPageSetupElement( XmlPartManagerBase partManager )
		{
			PrintOptions printOptions = partManager.ContextStack.Get<PrintOptions>( );
			if ( printOptions == null )
				return;

			uint paperSizeCode;
			string paperHeight;     // Can only be used with custom sizes and requires Orientation
			string paperWidth;      // Can only be used with custom sizes and requires Orientation
			uint scale;
			uint firstPageNumber;
			uint fitToWidth;
			uint fitToHeight;
			ST_PageOrder printDirection;
			ST_Orientation orientation;
			bool usePrinterDefaults;
			bool blackAndWhite;
			bool draft;
			ST_CellComments print;
			bool printUsesStartingPageNumber;
			ST_PrintError errorPrintMode;
			uint horizontalResolution;
			uint verticalResolution;
			uint copies;                // Number of physical copies to print
			string relationshipId;      // Relationship to a printerSettings XML part

			NamespaceDefinitions.SpreadsheetMLMain.ReadPageSetupElement( partManager, out paperSizeCode, out paperHeight, out paperWidth, out scale, out firstPageNumber, out fitToWidth, out fitToHeight, out printDirection, out orientation, out usePrinterDefaults, out blackAndWhite, out draft, out print, out printUsesStartingPageNumber, out errorPrintMode, out horizontalResolution, out verticalResolution, out copies, out relationshipId );

			PaperSize paperSize = ( PaperSize )( int )paperSizeCode;
			if ( Enum.IsDefined( typeof( PaperSize ), paperSize ) )
				printOptions.PaperSize = paperSize;

			printOptions.SetScalingFactor( ( int )scale, false );
			printOptions.StartPageNumber = ( int )firstPageNumber;
			printOptions.MaxPagesHorizontally = ( int )fitToWidth;
			printOptions.MaxPagesVertically = ( int )fitToHeight;
			printOptions.PageOrder = Utilities.ToPageOrder( printDirection );
			printOptions.Orientation = Utilities.ToOrientation( orientation );
			printOptions.PrintInBlackAndWhite = blackAndWhite;
			printOptions.DraftQuality = draft;
			printOptions.PrintNotes = Utilities.ToPrintNotes( print );
			printOptions.PageNumbering = printUsesStartingPageNumber ? PageNumbering.UseStartPageNumber : PageNumbering.Automatic;
			printOptions.PrintErrors = Utilities.ToPrintErrors( errorPrintMode );
			// Example: 70000 gives 65535; a uint above int.MaxValue turns negative in the cast and
			// gives 0.
			printOptions.Resolution = Math.Max( 0, Math.Min( ( int )horizontalResolution, ushort.MaxValue ) );
			printOptions.VerticalResolution = Math.Max( 0, Math.Min( ( int )verticalResolution, ushort.MaxValue ) );
			printOptions.NumberOfCopies = ( int )copies;
		}
		#endregion //LoadPageSetupElement

		#region LoadPageSetUpPrElement

		private static void LoadPageSetUpPrElement( XmlPartManagerBase partManager )
		{
			( ( ObjectModelWorksheetPartManager )partManager ).LoadPageSetUpPrElement( );
		}

		/// <summary>
		/// fitToPage picks the scaling mode; autoPageBreaks is read and not kept.
		/// </summary>
		private void LoadPageSetUpPrElement( )
		{
			bool autoPageBreaks;
			bool fitToPage;
			NamespaceDefinitions.SpreadsheetMLMain.ReadPageSetUpPrElement( this, out autoPageBreaks, out fitToPage );

			if ( fitToPage )
			{
				this._worksheet.PrintOptions.ScalingType = ScalingType.FitToPages;
			}
			else
			{
				this._worksheet.PrintOptions.ScalingType = ScalingType.UseScalingFactor;
			}
		}
		#endregion //LoadPageSetUpPrElement

		#region LoadPaneElement

		/// <summary>
		/// Applies a pane element to the display options on top of the stack. Split state fills the
		/// unfrozen settings, any other state the frozen ones, with xSplit and ySplit truncated to
		/// int. Example: frozen, xSplit 1, ySplit 2, topLeftCell C3 gives one frozen column, two
		/// frozen rows, and first right column and first bottom row both 2.
		/// </summary>
		private static void LoadPaneElement( XmlPartManagerBase partManager )
		{
			DisplayOptions displayOptions = partManager.ContextStack.Get<DisplayOptions>( );
			if ( displayOptions == null )
				return;

			// Up to two panes may be configured, one showing a different scroll position than the other.
			// The unfrozen settings are relative to the size of the window and a percentage of the width and height.
			//
			double displacedX;          // The horizontal position describing how much to display in the secondary (partial) panes.
			double displacedY;          // The vertical position describing how much to display in the secondary (partial) panes.
			string cellAddress;         // The cell reference that defines what column and row to display in the secondary (partial) panes.
			ST_Pane activePane;         // The pane that should have the selection in it
			ST_PaneState state;

			NamespaceDefinitions.SpreadsheetMLMain.ReadPaneElement( partManager, out displacedX, out displacedY, out cellAddress, out activePane, out state );

			short columnA1 = -1;
			int rowA1 = -1;
			// Without an address both stay -1, and the first row and column already set are kept.
			if ( cellAddress != null )
				Utilities.ParseA1CellAddress( cellAddress, WorkbookFormat.Excel2007, CultureInfo.InvariantCulture, out columnA1, out rowA1 );

			switch ( state )
			{
				case ST_PaneState.Split:
					displayOptions.PanesAreFrozen = false;

					UnfrozenPaneSettings unfrozenSettings = displayOptions.UnfrozenPaneSettings;
					if ( columnA1 > -1 && rowA1 > -1 )
					{
						unfrozenSettings.FirstColumnInRightPane = columnA1;
						unfrozenSettings.FirstRowInBottomPane = rowA1;
					}

					unfrozenSettings.LeftPaneWidth = ( int )displacedX;
					unfrozenSettings.TopPaneHeight = ( int )displacedY;
					break;

				default:
					displayOptions.PanesAreFrozen = true;

					FrozenPaneSettings frozenSettings = displayOptions.FrozenPaneSettings;
					if ( columnA1 > -1 && rowA1 > -1 )
					{
						frozenSettings.FirstColumnInRightPane = columnA1;
						frozenSettings.FirstRowInBottomPane = rowA1;
					}

					frozenSettings.FrozenColumns = ( int )displacedX;
					frozenSettings.FrozenRows = ( int )displacedY;
					break;
			}
		}
		#endregion //LoadPaneElement

		#region LoadPictureElement

		private static void LoadPictureElement( XmlPartManagerBase partManager )
		{
			( ( ObjectModelWorksheetPartManager )partManager ).LoadPictureElement( );
		}

		/// <summary>
		/// Loads the sheet background image from the related image part and remembers its preferred
		/// format, which SaveCore uses to write it back.
		/// </summary>
		private void LoadPictureElement( )
		{
			string imageRelID;
			NamespaceDefinitions.SpreadsheetMLMain.ReadPictureElement( this, out imageRelID );

			ObjectModelExcelDocumentManager manager = this.ExcelDocumentManager;
			ImageData imageData = manager.GetRelationshipDataFromActivePart( imageRelID ) as ImageData;
			if ( imageData != null )
			{
				ImageHolder holder = imageData.GetImageHolder( );

				this._worksheet.ImageBackground = holder.ToBitmap( );
				this._worksheet.PreferredImageBackgroundFormat = holder.PreferredFormat;
			}
		}
		#endregion //LoadPictureElement

		#region LoadPrintOptionsElement

		/// <summary>
		/// Gridlines print only when the gridLines attribute was present and true.
		/// </summary>
		private static void LoadPrintOptionsElement( XmlPartManagerBase partManager )
		{
			PrintOptions printOptions = partManager.ContextStack.Get<PrintOptions>( );
			if ( printOptions == null )
				return;

			bool centerHorizontally;
			bool centerVertically;
			bool gridLines;
			bool headings;
			bool gridLinesSet;
			NamespaceDefinitions.SpreadsheetMLMain.ReadPrintOptionsElement( partManager, out centerHorizontally, out centerVertically, out headings, out gridLines, out gridLinesSet );

			printOptions.CenterHorizontally = centerHorizontally;
			printOptions.CenterVertically = centerVertically;
			printOptions.PrintRowAndColumnHeaders = headings;
			printOptions.PrintGridlines = gridLinesSet ? gridLines : false;
		}
		#endregion //LoadPrintOptionsElement

		#region LoadRowElement

		private static void LoadRowElement( XmlPartManagerBase partManager )
		{
			( ( ObjectModelWorksheetPartManager )partManager ).LoadRowElement( );
		}

		/// <summary>
		/// Gets or creates the row and pushes it for its c children. A row without r takes the next
		/// index not yet created: with LastLoadedIndex 0 and row 1 existing, the loop stops at 2.
		/// Height in points is stored in twips, 20 per point, so 15 gives 300.
		/// </summary>
		private void LoadRowElement( )
		{
			// Reads a 0- or 1-based row index.
			// Important: Explicit A1-cell references are always stored with indexes starting at 1.
			//
			uint? rowIndex;

			List<string> cellsWithStoredValues;

			uint rowCellFormatID;

			bool rowHasCustomFormat;

			double? rowHeight;

			bool customHeight;

			bool hidden;

			byte outlineLevel;

			bool thickTop;

			bool thickBottom;

			bool showPhonetic;

			// This is a hint left by Excel if there is collapsed state information that needs
			// to be retrieved from the worksheet's outline properties.
			//
			bool collapsed;
			NamespaceDefinitions.SpreadsheetMLMain.ReadRowElement( this, out rowIndex, out cellsWithStoredValues, out rowCellFormatID, out rowHasCustomFormat, out rowHeight, out hidden, out customHeight, out outlineLevel, out collapsed, out thickTop, out thickBottom, out showPhonetic, true );

			ObjectModelExcelDocumentManager excelDocumentManager = this.ExcelDocumentManager;

			// This will create the row if it's not already created.
			//
			WorksheetRow worksheetRow = null;
			WorksheetRowCollection rows = this._worksheet.Rows;
			if ( rowIndex.HasValue )
			{
				// r is one-based: row 5 in the file is index 4.
				worksheetRow = rows[ ( int )rowIndex.Value - 1 ];
			}
			else
			{
				bool eatInitialEmpty = false;
				while ( rows.GetIfCreated( rows.LastLoadedIndex = rows.LastLoadedIndex + 1 ) != null )
				{
					if ( !eatInitialEmpty )
						eatInitialEmpty = true;
				}
				worksheetRow = rows[ rows.LastLoadedIndex ];
			}

			// Apply the formatting to the row.
			//
			if ( rowHasCustomFormat && rowCellFormatID < excelDocumentManager.LoadManager.CellXfs.Count )
				worksheetRow.CellFormat.SetFormatting( excelDocumentManager.LoadManager.CellXfs[ ( int )rowCellFormatID ].FormatDataObject );

			// Set the row height and whether it's custom or not.  If there's no row height specified,
			// there's initially no specified height, but then we should use the worksheet's default
			// row height.
			//
			if ( rowHeight.HasValue )
			{
				short rowHeightInTwips = ( short )( rowHeight.Value * 20d ).MidpointRoundingAwayFromZero( );
				if ( customHeight ) // == 1 to use custom height
				{
					worksheetRow.Height = rowHeightInTwips;
				}
				else
				{
					// Excel appears (from observed values) to assign measured height to heights
					// equal to the worksheet default, and custom heights to those specified.
					//
					worksheetRow.Height = rowHeightInTwips;
					// Without customHeight the height is also stored as the measured height.
					worksheetRow.HeightInternal = rowHeightInTwips;
				}
			}
			else if ( this._worksheet.HasCustomDefaultRowHeight )
			{
				// With no ht, a custom default height gives the worksheet's measured row height;
				// otherwise the default row height is used.
				worksheetRow.HeightInternal = ( short )this._worksheet.MeasuredRowHeight;
				worksheetRow.Height = worksheetRow.HeightInternal;
			}
			else
			{
				worksheetRow.Height = this._worksheet.DefaultRowHeight;
			}

			// Apply the other properties.
			//
			worksheetRow.HasThickBottom = thickBottom;
			worksheetRow.HasThickTop = thickTop;
			worksheetRow.HiddenInternal = hidden;
			worksheetRow.OutlineLevel = outlineLevel;

			this.ContextStack.Push( worksheetRow );
		}
		#endregion //LoadRowElement

		#region LoadRowBreaksElement

		/// <summary>
		/// Pushes the horizontal page break collection for the brk children; the counts are
		/// recomputed on save.
		/// </summary>
		private static void LoadRowBreaksElement( XmlPartManagerBase partManager )
		{
			PrintOptions printOptions = partManager.ContextStack.Get<PrintOptions>( );
			if ( printOptions == null )
				return;

			uint count;
			uint manualBreakCount;
			NamespaceDefinitions.SpreadsheetMLMain.ReadRowBreaksElement( partManager, out count, out manualBreakCount );

			partManager.ContextStack.Push( printOptions.HorizontalPageBreaks );
		}
		#endregion //LoadRowBreaksElement

		#region LoadSheetCalcPrElement
		/// <summary>
		/// fullCalcOnLoad is read and not kept; SaveSheetCalcPrElement decides it again on save.
		/// </summary>
		private static void LoadSheetCalcPrElement( XmlPartManagerBase partManager )
		{
			bool fullCalcOnLoad;
			NamespaceDefinitions.SpreadsheetMLMain.ReadSheetCalcPrElement( partManager, out fullCalcOnLoad );
		}
		#endregion //LoadSheetCalcPrElement

		#region LoadSheetDataElement

		/// <summary>
		/// Switches the reader to its fast path for everything under sheetData, which holds the
		/// rows and cells.
		/// </summary>
		private static void LoadSheetDataElement( XmlPartManagerBase partManager )
		{
			partManager.XmlReadManager.UseFastLoadingForDescendants( );
		}
		#endregion //LoadSheetDataElement

		#region LoadSheetFormatPrElement

		private static void LoadSheetFormatPrElement( XmlPartManagerBase partManager )
		{
			( ( ObjectModelWorksheetPartManager )partManager ).LoadSheetFormatPrElement( );
		}

		/// <summary>
		/// Sets worksheet defaults from sheetFormatPr. An explicit defaultColWidth wins and marks
		/// the width to be saved again; otherwise a positive baseColWidth sets it with padding
		/// excluded. Default row height is taken only when customHeight is set, converted to twips
		/// by truncation, so 12.75 gives 255.
		/// </summary>
		private void LoadSheetFormatPrElement( )
		{
			double defaultRowHeight;
			uint baseColumnWidth;
			double? defaultColumnWidth;
			bool customHeight;
			bool zeroHeight;
			bool thickTop;
			bool thickBottom;
			byte rowOutlineLevel;
			byte columnOutlineLevel;
			NamespaceDefinitions.SpreadsheetMLMain.ReadSheetFormatPrElement( this, out defaultRowHeight, out baseColumnWidth, out defaultColumnWidth, out customHeight, out zeroHeight, out thickTop, out thickBottom, out rowOutlineLevel, out columnOutlineLevel );

			if ( defaultColumnWidth.HasValue )
			{
				this._worksheet.hasExplicitlyLoadedDefaultColumnWidth = true;
				this._worksheet.ShouldSaveDefaultColumnWidths256th = true;
				this._worksheet.SetDefaultColumnWidth( defaultColumnWidth.Value, WorksheetColumnWidthUnit.Character );
			}
			else if ( baseColumnWidth > 0 )
			{
				this._worksheet.SetDefaultColumnWidth( baseColumnWidth, WorksheetColumnWidthUnit.CharacterPaddingExcluded, true );
			}

			if ( customHeight && defaultRowHeight > 0 )
			{
				this._worksheet.DefaultRowHeight = ( int )( defaultRowHeight * 20d );
			}

			this._worksheet.DefaultRowHasThickBottom = thickBottom;
			this._worksheet.DefaultRowHasThickTop = thickTop;
			this._worksheet.DefaultRowHidden = zeroHeight;
		}
		#endregion //LoadSheetFormatPrElement

		#region LoadSheetPrElement

		private static void LoadSheetPrElement( XmlPartManagerBase partManager )
		{
			( ( ObjectModelWorksheetPartManager )partManager ).LoadSheetPrElement( );
		}

		/// <summary>
		/// Only codeName is kept, as the worksheet's VBA object name.
		/// </summary>
		private void LoadSheetPrElement( )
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
			NamespaceDefinitions.SpreadsheetMLMain.ReadSheetPrElement( this, out syncHorizontal, out syncVertical, out syncRef, out transitionEvaluation, out transitionEntry, out published, out codeName, out filterMode, out enableFormatConditionsCalculation );

			this._worksheet.VBAObjectName = codeName;
		}
		#endregion // LoadSheetPrElement

		#region LoadSheetProtectionElement

		private static void LoadSheetProtectionElement( XmlPartManagerBase partManager )
		{
			( ( ObjectModelWorksheetPartManager )partManager ).LoadSheetProtectionElement( );
		}

		/// <summary>
		/// Reads protection in either its hashed form or its password form into round-trip data, so
		/// SaveSheetProtectionElement can write the same permission flags back. The sheet attribute
		/// alone decides whether the worksheet is protected.
		/// </summary>
		private void LoadSheetProtectionElement( )
		{
			Excel2007SheetProtectionRoundTripData data = new Excel2007SheetProtectionRoundTripData( );
			bool sheet;

			if ( NamespaceDefinitions.SpreadsheetMLMain.ShouldReadStrictSheetProtectionElement( this ) )
			{
				NamespaceDefinitions.SpreadsheetMLMain.ReadSheetProtectionElement( this, out data.algorithmName, out data.hashValue, out data.saltValue, out data.spinCount, out sheet, out data.objects, out data.scenarios, out data.formatCells, out data.formatColumns, out data.formatRows, out data.insertColumns, out data.insertRows, out data.insertHyperlinks, out data.deleteColumns, out data.deleteRows, out data.selectLockedCells, out data.sort, out data.autoFilter, out data.pivotTables, out data.selectUnlockedCells );
			}
			else
			{
				NamespaceDefinitions.SpreadsheetMLMain.ReadSheetProtectionElement( this, out data.password, out sheet, out data.objects, out data.scenarios, out data.formatCells, out data.formatColumns, out data.formatRows, out data.insertColumns, out data.insertRows, out data.insertHyperlinks, out data.deleteColumns, out data.deleteRows, out data.selectLockedCells, out data.sort, out data.autoFilter, out data.pivotTables, out data.selectUnlockedCells );
			}

			this._worksheet.Excel2007SheetProtectionData = data;
			this._worksheet.Protected = sheet;
		}
		#endregion //LoadSheetProtectionElement

		#region LoadSheetViewElement

		private static void LoadSheetViewElement( XmlPartManagerBase partManager )
		{
			( ( ObjectModelWorksheetPartManager )partManager ).LoadSheetViewElement( );
		}

		/// <summary>
		/// Applies the sheet view to the worksheet's display options. The options are pushed before
		/// the HasLoadedSheetView check, so pane children of every sheetView reach them, while the
		/// attributes are applied from the first view only.
		/// </summary>
		private void LoadSheetViewElement( )
		{
			uint workbookViewId;
			bool windowProtection;
			bool showFormulas;
			bool showGridLines;
			bool showRowColHeaders;
			bool showZero;
			bool rightToLeft;
			bool tabSelected;
			bool showRuler;
			bool showOutlineSymbols;
			bool defaultGridColor;
			bool showWhiteSpace;
			ST_SheetViewType view;
			string topLeftCell;
			uint colorId;
			uint scale;
			uint scaleNormal;
			uint scaleSLV;
			uint scalePageLayoutView;
			NamespaceDefinitions.SpreadsheetMLMain.ReadSheetViewElement( this, out workbookViewId, out windowProtection, out showFormulas, out showGridLines, out showRowColHeaders, out showZero, out rightToLeft, out tabSelected, out showRuler, out showOutlineSymbols, out defaultGridColor, out showWhiteSpace, out view, out topLeftCell, out colorId, out scale, out scaleNormal, out scaleSLV, out scalePageLayoutView );

			WorksheetDisplayOptions displayOptions = this._worksheet.DisplayOptions;
			this.ContextStack.Push( displayOptions );
			if ( this._worksheet.HasLoadedSheetView )
				return;

			this._worksheet.HasLoadedSheetView = true;

			// If there is a value specified for the gridLineColor, we'll turn off automatic coloring.
			//
			if ( colorId != 64 )
				displayOptions.UseAutomaticGridlineColor = false;

			displayOptions.GridlineColorIndex = ( int )colorId;

			displayOptions.OrderColumnsRightToLeft = rightToLeft;
			displayOptions.ShowFormulasInCells = showFormulas;
			displayOptions.ShowGridlines = showGridLines;
			displayOptions.ShowOutlineSymbols = showOutlineSymbols;
			displayOptions.ShowRowAndColumnHeaders = showRowColHeaders;
			displayOptions.ShowRulerInPageLayoutView = showRuler;
			displayOptions.ShowWhitespaceInPageLayoutView = showWhiteSpace;
			displayOptions.ShowZeroValues = showZero;

			if ( topLeftCell != null )
			{
				short col;
				int row;
				// topLeftCell gives the first visible column and row of the top-left pane.
				Utilities.ParseA1CellAddress( topLeftCell, WorkbookFormat.Excel2007, CultureInfo.InvariantCulture, out col, out row );
				displayOptions.UnfrozenPaneSettings.FirstColumnInLeftPane = col;
				displayOptions.UnfrozenPaneSettings.FirstRowInTopPane = row;
			}

			displayOptions.View = Utilities.ToWorksheetView( view );

			// Each stored magnification passes through EnsureMagnificationIsValid first; the
			// current zoom level is stored as read.
			int safeScaleNormal = ( int )scaleNormal;
			Utilities.EnsureMagnificationIsValid( ref safeScaleNormal );
			displayOptions.MagnificationInNormalView = safeScaleNormal;

			int safeScalePageLayoutView = ( int )scalePageLayoutView;
			Utilities.EnsureMagnificationIsValid( ref safeScalePageLayoutView );
			displayOptions.MagnificationInPageLayoutView = safeScalePageLayoutView;

			int safeScaleSLV = ( int )scaleSLV;
			Utilities.EnsureMagnificationIsValid( ref safeScaleSLV );
			displayOptions.MagnificationInPageBreakView = safeScaleSLV;

			displayOptions.CurrentMagnificationLevel = ( int )scale;
		}
		#endregion //LoadSheetViewElement

		#region LoadSheetViewsElement
		private static void LoadSheetViewsElement( XmlPartManagerBase partManager )
		{
		}
		#endregion //LoadSheetViewsElement

		#region LoadSlicerElement

		private static void LoadSlicerElement( XmlPartManagerBase partManager )
		{
			( ( ObjectModelWorksheetPartManager ) partManager ).LoadSlicerElement( );
		}
		/// <summary>
		/// Keeps the raw bytes of the related slicer part on the worksheet; SaveSlicerElement
		/// writes them out again as new parts.
		/// </summary>
		private void LoadSlicerElement( )
		{
			string relationshipId;
			NamespaceDefinitions.SpreadsheetML2009Main.ReadSlicerElement( this, out relationshipId );

			ObjectModelExcelDocumentManager manager = this.ExcelDocumentManager;
			byte[] slicerData = manager.GetRelationshipDataFromActivePart( relationshipId ) as byte[ ];
			if ( slicerData != null )
				this._worksheet.AddSlicer( slicerData );
		}
		#endregion //LoadSlicerElement

		#region LoadSlicerListElement

		private static void LoadSlicerListElement( XmlPartManagerBase partManager )
		{
		}

		#endregion //LoadSlicerListElement

		#region LoadTabColorElement

		private static void LoadTabColorElement( XmlPartManagerBase partManager )
		{
			( ( ObjectModelWorksheetPartManager )partManager ).LoadTabColorElement( );
		}

		private void LoadTabColorElement( )
		{
			this._worksheet.DisplayOptions.TabColorInfo = ObjectModelCommonPartHelpers.LoadColorInfo( this, NamespaceDefinitions.SpreadsheetMLMain.ReadTabColorElement );
		}
		#endregion // LoadTabColorElement

		#region LoadTablePartElement

		private static void LoadTablePartElement( XmlPartManagerBase partManager )
		{
			( ( ObjectModelWorksheetPartManager )partManager ).LoadTablePartElement( );
		}

		/// <summary>
		/// Adds the table loaded from the related table part; an unresolved relationship adds
		/// nothing.
		/// </summary>
		private void LoadTablePartElement( )
		{
			string rel;
			NamespaceDefinitions.SpreadsheetMLMain.ReadTablePartElement( this, out rel );

			ObjectModelExcelDocumentManager manager = this.ExcelDocumentManager;
			WorksheetTable table = manager.GetRelationshipDataFromActivePart( rel ) as WorksheetTable;
			if ( table == null )
				return;

			this._worksheet.Tables.InternalAdd( table );
		}
		#endregion //LoadTablePartElement

		#region LoadTablePartsElement

		private static void LoadTablePartsElement( XmlPartManagerBase partManager )
		{
			uint? count;
			NamespaceDefinitions.SpreadsheetMLMain.ReadTablePartsElement( partManager, out count );
		}
		#endregion //LoadTablePartsElement

		#region LoadVElement

		/// <summary>
		/// Stores the v text in the current cell. When the f element already put a formula or data
		/// table into the cell, the value becomes its cached result; otherwise it is the cell's
		/// value. Nothing happens outside a c element, because the row or pushed cell type would be
		/// missing.
		/// </summary>
		private static void LoadVElement( XmlPartManagerBase partManager )
		{
			WorksheetRow row = partManager.ContextStack.Get<WorksheetRow>( );
			Nullable<ST_CellType> cellType = partManager.ContextStack.Get<Nullable<ST_CellType>>( );

			if ( row == null || cellType == null )
				return;

			ObjectModelWorksheetPartManager objectModelPartManager = ( ObjectModelWorksheetPartManager )partManager;

			// We should have set the current column index when the C element was read.
			//
			object valueRaw = ObjectModelCommonPartHelpers.LoadVElementHelper( partManager, objectModelPartManager._currentColumnIndex );
			
			WorksheetCellBlock block = row.GetCellBlock( objectModelPartManager._currentColumnIndex );
			object existingValue = block.GetCellValueRaw( row, objectModelPartManager._currentColumnIndex );
			if ( existingValue is Formula || existingValue is WorksheetDataTable  )
				row.SetCachedCalculatedValue( objectModelPartManager._currentColumnIndex, valueRaw.CreateExcelCalcValue( ) );
			else
			{
				WorksheetCellBlock blockToSet;
				block.SetCellValueRaw( row, objectModelPartManager._currentColumnIndex, valueRaw, false, out blockToSet );
				block = blockToSet ?? block;
			}
		}
		#endregion //LoadVElement

		#region LoadWorksheetElement

		private static void LoadWorksheetElement( XmlPartManagerBase partManager )
		{
			( ( ObjectModelWorksheetPartManager )partManager ).LoadWorksheetElement( );
		}

		/// <summary>
		/// Pushes the worksheet's own print options for the whole part; customSheetView pushes its
		/// view's options above these for its children.
		/// </summary>
		private void LoadWorksheetElement( )
		{
			// Excel's default value
			//
			this._worksheet.ShowExpansionIndicatorBelowGroup = true;

			// This may have sub-elements that should go under the PrintOptions.
			//
			this.ContextStack.Push( this._worksheet.PrintOptions );
		}

		private static void LoadWorksheetEndElement( XmlPartManagerBase partManager )
		{
			( ( ObjectModelWorksheetPartManager )partManager ).LoadWorksheetEndElement( );
		}

		/// <summary>
		/// Runs after all children, so shapes from drawing, VML and control elements are all
		/// present when invalid ones are removed.
		/// </summary>
		private void LoadWorksheetEndElement( )
		{
			// Remove an shapes that can't currently be displayed.
			//
			this._worksheet.Shapes.RemoveInvalidShapes( );
		}
		#endregion //LoadWorksheetElement

		#region ParseShapeId

		/// <summary>
		/// Example: "_x0000_s1026" gives 1026; null, a different prefix or a rest that is not a
		/// number gives null.
		/// </summary>
		private static uint? ParseShapeId( string id )
		{
			// From the EMA:
			//
			//   _x0000_s1026
			//        A decimal encoding of the binary integer shape ID, from 0 - 9999.
			//        The ShapeID attribute is a reference that assists in locating
			//        additional XML pertaining to this VML shape.
			//
			if ( ( object )id == null )
				return null;


			if ( !id.StartsWith( ObjectModelWorksheetPartManager.CommentShapeIdPrefix ) )
			{
				// ERROR: Does not start with expected sequence of chars
				//
				return null;
			}

			string decimalString = id.Substring( "_x0000_s".Length );
			int intValue;
			if ( !int.TryParse( decimalString, out intValue ) )
			{
				// ERROR: Can't be parsed.
				//
				return null;
			}

			return ( uint )intValue;
		}
		#endregion //ParseShapeId

		#region PopulateLegacyShapeAndControlCollections

		/// <summary>
		/// Rebuilds the two shape lists for the worksheet being saved: every comment shape first,
		/// then each UnknownShape with VML data in the shape tree, with ActiveX ones also added to
		/// the control list.
		/// </summary>
		public void PopulateLegacyShapeAndControlCollections( Worksheet worksheet, WorksheetSerializationCache cache )
		{
			this._controlShapesInCurrentWorksheet = new List<UnknownShape>( );
			this._legacyShapesInCurrentWorksheet = new List<WorksheetShape>( );

			foreach( WorksheetCellComment comment in cache.CommentShapes )
				this._legacyShapesInCurrentWorksheet.Add( comment );

			this.PopulateLegacyShapeAndControlCollections( worksheet.Shapes );
		}

		/// <summary>
		/// Groups are searched recursively, so shapes inside groups are found; the groups
		/// themselves are not added.
		/// </summary>
		private void PopulateLegacyShapeAndControlCollections( WorksheetShapeCollection shapes )
		{
			foreach ( WorksheetShape shape in shapes )
			{
				WorksheetShapeGroup group = shape as WorksheetShapeGroup;
				if ( group != null )
				{
					this.PopulateLegacyShapeAndControlCollections( group.Shapes );
				}
				else
				{
					UnknownShape unknown = shape as UnknownShape;
					if ( unknown != null && unknown.ShapeData2007 != null )
					{
						this._legacyShapesInCurrentWorksheet.Add( unknown );
						if ( unknown.ControlData2007 != null && unknown.ControlData2007.ContentType == "application/vnd.ms-office.activeX+xml" )
							this._controlShapesInCurrentWorksheet.Add( unknown );
					}
				}
			}
		}
		#endregion //PopulateLegacyShapeAndControlCollections

		#region SaveBrkElement

		/// <summary>
		/// Null bounds are written as 0, which LoadBrkElement reads back as null.
		/// </summary>
		private void SaveBrkElement( PageBreak pageBreak )
		{
			uint id = ( uint )pageBreak.Id;
			uint min = ( uint )pageBreak.Min.GetValueOrDefault( );
			uint max = ( uint )pageBreak.Max.GetValueOrDefault( );
			bool manualBreakCount = pageBreak.ManuallyCreated;
			bool pivotTableBreak = pageBreak.CreatedByPivotTable;

			NamespaceDefinitions.SpreadsheetMLMain.WriteBrkElement( this, id, min, max, manualBreakCount, pivotTableBreak );
			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveBrkElement

		#region SaveCElement

		/// <summary>
		/// Writes one c element. For cells that use calculations, v holds the calculated result and
		/// an f element holds the formula; other cells write their value directly. The cell type
		/// follows the value written, and f is written before v, which LoadVElement relies on when
		/// it finds the formula already in the cell.
		/// </summary>
		private void SaveCElement( WorkbookSaveManagerExcel2007 saveManager, WorksheetRow row, WorksheetRowSerializationCache rowCache, string rowReferenceString, CellDataContext cellDataContext )
		{
			object cellValue = saveManager.GetSerializableCellValue( row, cellDataContext, false );

			bool useCalcValue;
			object valueToSerialize;

			WorksheetCellBlock cellBlock = cellDataContext.CellBlock;
			if ( cellBlock != null && cellBlock.DoesCellUseCalculations( cellDataContext.DataType, cellDataContext.CellValue ) )
			{
				useCalcValue = true;
				valueToSerialize = saveManager.GetSerializableCellValue( row, cellDataContext, true );
			}
			else
			{
				useCalcValue = false;
				valueToSerialize = cellValue;
			}
			
			ST_CellType cellTypeToSerialize;
			string valueString;
			WorkbookSaveManagerExcel2007.GetCellValueInfo( valueToSerialize, out cellTypeToSerialize, out valueString );

			// Column letters from GetColumnString followed by the row string built once per row in
			// SaveRowElement.
			string address = this.GetColumnString( cellDataContext.ColumnIndex ) + rowReferenceString;
			uint cellFormatIndex = saveManager.GetCellFormatIndex( cellDataContext.CellFormatData );

			ST_CellType cellType = cellTypeToSerialize;
			NamespaceDefinitions.SpreadsheetMLMain.WriteCElement( this, address, cellFormatIndex, cellType, 0, 0, false );

			if ( useCalcValue == true )
				this.SaveFElement( saveManager, row, cellDataContext.ColumnIndex, cellValue );

			// A null string means there is no value, so the cell is written without a v element.
			if ( valueString != null )
			{
				NamespaceDefinitions.SpreadsheetMLMain.WriteVElementFast( this, valueString );
				this.XmlWriteManager.WriteEndElement( );
			}

			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveCElement

		#region SaveColBreaksElement

		/// <summary>
		/// Writes colBreaks with its total and manual counts and one brk per vertical break;
		/// nothing when there are none.
		/// </summary>
		private void SaveColBreaksElement( PrintOptions printOptions )
		{
			if ( !printOptions.HasVerticalPageBreaks )
				return;

			uint count = ( uint )printOptions.VerticalPageBreaks.Count;
			uint manualBreakCount = ( uint )printOptions.VerticalPageBreaks.GetManualBreakCount( );
			NamespaceDefinitions.SpreadsheetMLMain.WriteColBreaksElement( this, count, manualBreakCount );

			printOptions.VerticalPageBreaks.ForEach( this.SaveBrkElement );

			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveColBreaksElement

		#region SaveColElement

		/// <summary>
		/// Writes one column block. Width is stored in 256ths, so 2560 is written as 10, and a
		/// negative width means the default applies. customWidth is set only for an explicit width
		/// different from the default, and style index 0 is written for an empty format.
		/// </summary>
		private void SaveColElement( WorkbookSaveManagerExcel2007 saveManager, WorksheetColumnBlock columnBlock )
		{
			double width = 0;
			if ( columnBlock.Width >= 0 )
				width = columnBlock.Width / 256.0;
			else
				width = this._worksheet.DefaultColumnWidth / 256.0;

			uint minIndex1 = ( uint )( columnBlock.FirstColumnIndex + 1 );
			uint maxIndex1 = ( uint )( columnBlock.LastColumnIndex + 1 );
			double? widthInCharUnits = width;
			uint cellCellFormatID = !columnBlock.CellFormat.IsEmpty ? ( uint )saveManager.GetCellFormatIndex( columnBlock.CellFormat ) : 0;
			bool hidden = columnBlock.Hidden;
			bool customWidth = ( columnBlock.Width >= 0 && columnBlock.Width != this._worksheet.DefaultColumnWidth );
			byte outlineLevel = ( byte )columnBlock.OutlineLevel;
			bool collapsed = saveManager.DoesColumnBlockHaveCollapseIndicator( columnBlock );

			NamespaceDefinitions.SpreadsheetMLMain.WriteColElement( this, minIndex1, maxIndex1, widthInCharUnits, cellCellFormatID, hidden, false, customWidth, false, outlineLevel, collapsed );

			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveColElement

		#region SaveColsElement

		/// <summary>
		/// A single empty block means no column differs from the defaults, so no cols element is
		/// written.
		/// </summary>
		private void SaveColsElement( WorkbookSaveManagerExcel2007 saveManager )
		{
			List<WorksheetColumnBlock> blocks = new List<WorksheetColumnBlock>( this._worksheet.ColumnBlocks.Values );
			if ( blocks.Count == 1 && blocks[ 0 ].IsEmpty )
				return;

			NamespaceDefinitions.SpreadsheetMLMain.WriteColsElement( this );

			blocks.ForEach( b => this.SaveColElement( saveManager, b ) );

			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveColsElement

		#region SaveConditionalFormatting

		private void SaveConditionalFormatting( )
		{
			// The serialized data for each of these unknown structures already includes the opening
			// and closing 'conditionalFormatting' tags, so we can just serialize the structure exactly
			// as loaded.
			//
			if ( !this._worksheet.HasConditionalFormattingRoundTripData )
				return;

			foreach ( UnknownStructure conditionalFormattingRoundTripElement in this._worksheet.ConditionalFormattingRoundTripData )
				this.XmlWriteManager.WriteUnknownStructure( conditionalFormattingRoundTripElement );
		}
		#endregion //SaveConditionalFormatting

		#region SaveControlElement

		/// <summary>
		/// Creates a new part from the control's saved data and writes a control element pointing
		/// to it, with the shape id and the VML ShapeId value as the name.
		/// </summary>
		private void SaveControlElement( UnknownShape control )
		{
			string id;
			this.ExcelDocumentManager.CreatePart( control.ControlData2007.ContentType, control.ControlData2007.PartPath, control.ControlData2007, out id, null );

			NamespaceDefinitions.SpreadsheetMLMain.WriteControlElement( this, control.ShapeId, id, control.ShapeData2007.ShapeId );

			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveControlElement

		#region SaveControlsElement

		private void SaveControlsElement( )
		{
			ObjectModelExcelDocumentManager excelDocumentManager = this.ExcelDocumentManager;

			if ( this._controlShapesInCurrentWorksheet.Count == 0 )
				return;

			NamespaceDefinitions.SpreadsheetMLMain.WriteControlsElement( this );

			this._controlShapesInCurrentWorksheet.ForEach( this.SaveControlElement );

			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveControlsElement

		#region SaveCT_Formula1Element

		/// <summary>
		/// Writes a formula1 or formula2 element for a validation rule. The rule gives its formula
		/// relative to an origin address: the top-left cell when there is one region, otherwise A1,
		/// matching the origin used on load. A null formula writes nothing.
		/// </summary>
		private void SaveCT_Formula1Element( WorkbookSaveManagerExcel2007 saveManager, Func<string, Formula> getFormula, WorksheetReferenceCollection references, Action<XmlPartManagerBase, string> writeFormulaElement )
		{
			string referenceStart;
			if ( references.Regions.Count == 1 )
			{
				WorksheetCell referenceOriginCell = references.TopLeftCell;
				if ( referenceOriginCell==null || referenceOriginCell.Worksheet == null )
					referenceStart = "A1";
				else
					referenceStart = referenceOriginCell.ToString( referenceOriginCell.Worksheet.CellReferenceMode, false );
			}
			else
			{
				referenceStart = "A1";
			}

			Formula formula = getFormula( referenceStart );
			if ( formula == null )
				return;

			writeFormulaElement( this, saveManager.GetSerializableFormula( formula ) );
			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveCT_Formula1Element

		#region SaveCustomSheetViewElement

		/// <summary>
		/// Writes one customSheetView for this worksheet; views with no display options for it are
		/// skipped. Children follow the order pane, breaks, margins, print options, page setup and
		/// header/footer, and the print children are written only when the view saves print
		/// options.
		/// </summary>
		private void SaveCustomSheetViewElement( CustomView customView )
		{
			// Grab the DisplayOptions.
			// 
			CustomViewDisplayOptions displayOptions = customView.GetDisplayOptions( this._worksheet );
			if ( displayOptions == null )
				return;

			// Grab the HiddenRowCollection and HiddenColumnCollection
			// 
			HiddenRowCollection hiddenRows = customView.GetHiddenRows( this._worksheet );
			HiddenColumnCollection hiddenColumns = customView.GetHiddenColumns( this._worksheet );

			// Calculate the UnfrozenPaneSetings.
			// 
			PaneSettingsBase settings = null;
			if ( !displayOptions.PanesAreFrozen )
				settings = displayOptions.UnfrozenPaneSettings;
			else
				settings = displayOptions.FrozenPaneSettings;
			// The base cell comes from whichever pane settings are active.
			string topLeftCell = Infragistics.Documents.Excel.FormulaUtilities.CellAddress.GetCellReferenceString( settings.FirstRowInBottomPane, settings.FirstColumnInRightPane, WorkbookFormat.Excel2007, true, true, -1, -1, false, CellReferenceMode.A1 );

			// Starting serializing data.
			// 
			ST_Guid guid = ( ST_Guid )customView.Id;
			uint scale = ( uint )displayOptions.MagnificationInCurrentView;
			uint colorId = ( uint )displayOptions.GridlineColorIndex;
			bool showPageBreaks = false;
			bool fitToPage = false;
			bool printArea = false;
			bool filter = false;
			bool showAutoFilter = false;
			bool showFormula = displayOptions.ShowFormulasInCells;
			bool showGridLine = displayOptions.ShowGridlines;
			bool showRowCol = displayOptions.ShowRowAndColumnHeaders;
			bool showOutlineSymbols = displayOptions.ShowOutlineSymbols;
			bool showZeros = displayOptions.ShowZeroValues;
			// The hidden row and column flags are set when the view hides any for this worksheet.
			bool includedHiddenRows = ( hiddenRows != null && hiddenRows.Count > 0 );
			bool includedHiddenColumns = ( hiddenColumns != null && hiddenColumns.Count > 0 );
			ST_SheetState state = Utilities.ToST_SheetState( displayOptions.Visibility );
			bool filterUnique = false;
			ST_SheetViewType view = Utilities.ToST_SheetViewType( displayOptions.View );
			bool showRuler = displayOptions.ShowRulerInPageLayoutView;
			string unfrozenCell = topLeftCell;
			NamespaceDefinitions.SpreadsheetMLMain.WriteCustomSheetViewElement( this, guid, scale, colorId, showPageBreaks, showFormula, showGridLine, showRowCol, showOutlineSymbols, showZeros, fitToPage, printArea, filter, showAutoFilter, includedHiddenRows, includedHiddenColumns, state, filterUnique, view, showRuler, unfrozenCell );

			// Write the Pane element.
			// 
			if ( displayOptions.ShouldSerializeFrozenPaneSettings( ) || displayOptions.ShouldSerializeUnfrozenPaneSettings( ) )
			{
				this.SavePaneElement( displayOptions );
			}

			if ( customView.SavePrintOptions )
			{
				PrintOptions printOptions = customView.GetPrintOptions( this._worksheet );
				if ( printOptions != null )
				{
					this.SaveRowBreaksElement( printOptions );
					this.SaveColBreaksElement( printOptions );
					this.SavePageMarginsElement( printOptions );
					this.SavePrintOptionsElement( printOptions );
					this.SavePageSetupElement( printOptions );
					this.SaveHeaderFooterElement( printOptions );
				}
			}

			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveCustomSheetViewElement

		#region SaveCustomSheetViewsElement

		/// <summary>
		/// Written only when the workbook has custom views; each view writes its settings for this
		/// worksheet.
		/// </summary>
		private void SaveCustomSheetViewsElement( )
		{
			Workbook workbook = this.ExcelDocumentManager.Workbook;
			if ( !workbook.HasCustomViews )
				return;

			NamespaceDefinitions.SpreadsheetMLMain.WriteCustomSheetViewsElement( this );

			workbook.CustomViews.ForEach( this.SaveCustomSheetViewElement );

			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveCustomSheetViewsElement

		#region SaveDataValidationElement

		/// <summary>
		/// Writes one dataValidation with its escaped messages and both formulas; the IME mode is
		/// always NoControl.
		/// </summary>
		private void SaveDataValidationElement( WorkbookSaveManagerExcel2007 saveManager, KeyValuePair<DataValidationRule, WorksheetReferenceCollection> dvRuleAndReferences )
		{
			DataValidationRule rule = dvRuleAndReferences.Key;
			WorksheetReferenceCollection references = dvRuleAndReferences.Value;

			bool hideDropDown = false;
			ListDataValidationRule listRule = rule as ListDataValidationRule;
			if ( listRule != null )
				hideDropDown = !listRule.ShowDropdown;

			// All ranges of the rule are joined into one sqref string.
			string sqref = references.ToString( CellReferenceMode.A1 );
			ST_DataValidationType type = Utilities.ToST_DataValidationType( rule.ValidationType );
			ST_DataValidationErrorStyle errorStyle = Utilities.ToST_DataValidationErrorStyle( rule.ErrorStyle );
			ST_DataValidationOperator @operator = Utilities.ToST_DataValidationOperator( rule.OperatorType );
			bool allowBlank = rule.AllowNullInternal;
			bool comboShowInput = rule.ShowInputMessage;
			bool comboShowError = rule.ShowErrorMessageForInvalidValue;
			string errorTitle = rule.ErrorMessageTitle;
			string error = DataValidationEscapeDescription( rule.ErrorMessageDescription );
			string promptTitle = rule.InputMessageTitle;
			string prompt = DataValidationEscapeDescription( rule.InputMessageDescription );
			NamespaceDefinitions.SpreadsheetMLMain.WriteDataValidationElement( this, sqref, type, errorStyle, ST_DataValidationImeMode.NoControl, @operator, allowBlank, hideDropDown, comboShowInput, comboShowError, errorTitle, error, promptTitle, prompt );
			this.SaveCT_Formula1Element( saveManager, rule.GetFormula1, references, NamespaceDefinitions.SpreadsheetMLMain.WriteFormula1Element );
			this.SaveCT_Formula1Element( saveManager, rule.GetFormula2, references, NamespaceDefinitions.SpreadsheetMLMain.WriteFormula2Element );

			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveDataValidationElement

		#region SaveDataValidationsElement

		/// <summary>
		/// count matches the number of rules written below.
		/// </summary>
		private void SaveDataValidationsElement( WorkbookSaveManagerExcel2007 saveManager )
		{
			if ( !this._worksheet.HasDataValidationRules )
				return;

			uint count = ( uint )this._worksheet.DataValidationRules.Count;
			NamespaceDefinitions.SpreadsheetMLMain.WriteDataValidationsElement( this, false, null, null, count );

			this._worksheet.DataValidationRules.ForEach( d => this.SaveDataValidationElement( saveManager, d ) );

			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveDataValidationsElement

		#region SaveDimensionElement

		/// <summary>
		/// Writes the used range from the serialization cache. The tail values are the first row
		/// and column past the data, so one is subtracted and clamped at 0. Example: starting at
		/// row 0 and column 0 with tails 10 and 3 gives A1:C10; a single-cell range is written as
		/// one address.
		/// </summary>
		private void SaveDimensionElement( WorkbookSaveManagerExcel2007 saveManager, WorksheetSerializationCache cache )
		{
			WorksheetRegion region = this._worksheet.GetCachedRegion( ( int )cache.FirstRow, ( int )cache.FirstColumn, Math.Max( 0, ( int )cache.FirstRowInUndefinedTail - 1 ), Math.Max( 0, cache.FirstColumnInUndefinedTail - 1 ) );
			if ( region == null )
				return;

			string regionReference = region.IsSingleCell ? region.TopRow.GetCellAddressString( ( int )region.FirstColumnInternal, CellReferenceMode.A1, false, true, true ) : region.ToString( CellReferenceMode.A1, false, true, true );
			NamespaceDefinitions.SpreadsheetMLMain.WriteDimensionElement( this, regionReference );

			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveDimensionElement

		#region SaveDrawingElement

		private void SaveDrawingElement( string relationshipId )
		{
			if ( relationshipId == null )
				return;

			NamespaceDefinitions.SpreadsheetMLMain.WriteDrawingElement( this, relationshipId );
			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveDrawingElement

		#region SaveExtElement_SlicerList

		/// <summary>
		/// Writes the ext element holding the slicer list, under the uri ShouldLoadChildren
		/// accepts, with the 2009 namespace declared on it so the slicer elements inside are
		/// qualified.
		/// </summary>
		private void SaveExtElement_SlicerList( )
		{
			if ( this._worksheet.HasSlicers == false )
				return;

			NamespaceDefinitions.SpreadsheetMLMain.WriteExtElement( this, "{A8765BA9-456A-4dab-B4F3-ACF838C121DE}" );

			// All extensions defined inside the ext element should be written with the proper namespaces defined so we qualify the URIs until we're out of the ext element.
			this.XmlWriteManager.WriteNamespaceDeclaration( NamespaceDefinitions.SpreadsheetML2009Main.Instance, false );
			{
				NamespaceDefinitions.SpreadsheetML2009Main.WriteSlicerListElement( this );
				this._worksheet.GetSlicers( ).ForEach( this.SaveSlicerElement );
				this.XmlWriteManager.WriteEndElement( );
			}
			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveExtElement_SlicerList

		#region SaveExtLstElement

		/// <summary>
		/// Slicers are the only extension written, so extLst appears only when the worksheet has
		/// slicers.
		/// </summary>
		private void SaveExtLstElement( )
		{
			bool extLstIsNeeded = this._worksheet.HasSlicers;

			if ( extLstIsNeeded == false )
				return;
			NamespaceDefinitions.SpreadsheetMLMain.WriteExtLstElement( this );

			if ( this._worksheet.HasSlicers )
				this.SaveExtElement_SlicerList( );

			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveExtLstElement

		#region SaveFElement

		/// <summary>
		/// Writes the f element only for the owning cell of a formula or the first interior cell of
		/// a data table; other cells sharing the formula write values only. Array formulas put
		/// their range in ref; data tables write their interior range, the input cells in r1 and
		/// r2, and no formula text. calc asks for recalculation on the next load.
		/// </summary>
		private void SaveFElement( WorkbookSaveManagerExcel2007 saveManager, WorksheetRow row, short columnIndex, object cellValue )
		{
			Formula formula = cellValue as Formula;
			WorksheetDataTable dataTable = cellValue as WorksheetDataTable;

			bool isSaveableFormula = (formula != null && formula.OwningCellRow == row && formula.OwningCellColumnIndex == columnIndex) ||
				( dataTable != null && dataTable.InteriorCells.FirstRow == row.Index && dataTable.InteriorCells.FirstColumnInternal == columnIndex );

			if ( isSaveableFormula == false )
				return;

			ArrayFormula array = null;
			string @ref = null;
			ST_CellFormulaType type = ST_CellFormulaType.Normal;

			bool dataTable2D = false;
			bool dataTableRow = false;

			string r1 = null;
			string r2 = null;
			if ( dataTable != null )
			{
				type = ST_CellFormulaType.DataTable;
				@ref = dataTable.InteriorCells.ToString( CellReferenceMode.A1, false, true, true );

				WorksheetCell columnInputCell = dataTable.ColumnInputCell;
				WorksheetCell rowInputCell = dataTable.RowInputCell;
				bool dataTable2DLocal = columnInputCell != null && rowInputCell != null;
				dataTable2D = dataTable2DLocal;
				dataTableRow = rowInputCell != null;

				// r1 takes the row input cell when set, otherwise the column input cell; r2 is
				// written only when both exist, and then holds the column input cell.
				r1 = ( rowInputCell ?? columnInputCell ).ToString( CellReferenceMode.A1, false, true, true );
				if ( dataTable2DLocal )
					r2 = columnInputCell.ToString( CellReferenceMode.A1, false, true, true );
			}
			else
			{
				switch ( formula.Type )
				{
					case FormulaType.ArrayFormula:
						type = ST_CellFormulaType.Array;
						array = ( ArrayFormula )formula;
						@ref = array.CellRange.ToString( CellReferenceMode.A1, false, true, true );
						break;

					default:
						type = ST_CellFormulaType.Normal;
						break;
				}
			}

			bool calc = row.GetCellCalcReference( columnIndex ).ShouldBeRecalculatedOnNextLoad( );

			string formulaText = null;
			if ( formula != null )
				formulaText = saveManager.GetSerializableFormula( formula );
			NamespaceDefinitions.SpreadsheetMLMain.WriteFElement( this, formulaText, type, false, @ref, dataTable2D, dataTableRow, false, false, r1, r2, calc, null, false );
			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveFElement

		#region SaveHeaderFooterElement

		/// <summary>
		/// Only odd-page header and footer text is written; headerFooter is skipped when both are
		/// null or empty.
		/// </summary>
		private void SaveHeaderFooterElement( PrintOptions printOptions )
		{
			bool hasOddHeader = !string.IsNullOrEmpty( printOptions.Header );
			bool hasOddFooter = !string.IsNullOrEmpty( printOptions.Footer );
			if ( !hasOddHeader && !hasOddFooter )
				return;

			NamespaceDefinitions.SpreadsheetMLMain.WriteHeaderFooterElement( this, false, false, true, true );

			if ( hasOddHeader )
			{
				NamespaceDefinitions.SpreadsheetMLMain.WriteOddHeaderElement( this, printOptions.Header );
				this.XmlWriteManager.WriteEndElement( );
			}

			if ( hasOddFooter )
			{
				NamespaceDefinitions.SpreadsheetMLMain.WriteOddFooterElement( this, printOptions.Footer );
				this.XmlWriteManager.WriteEndElement( );
			}

			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveHeaderFooterElement

		#region SaveHyperlinkElement

		/// <summary>
		/// Writes one hyperlink: the target path goes through an external relationship, and the
		/// location part goes in the location attribute.
		/// </summary>
		private void SaveHyperlinkElement( WorksheetHyperlink hyperlink )
		{
			string targetPath;
			string targetLocation;
			string display;
			WorkbookSaveManager.SeparateHyperlinkInfo( hyperlink, out targetPath, out targetLocation, out display );

			// Hyperlinks store relationship IDs to the referenced target.  This target need not exist,
			// but it needs to still exist as a relationship so should a file with the specified name
			// be newly created, the hyperlink can persist.
			//
			string referenceIdString = null;
			if ( targetPath != null )
				referenceIdString = this.DocumentManager.CreateExternalRelationship( new Uri( targetPath, UriKind.RelativeOrAbsolute ), this.ExcelDocumentManager.GetHyperlinkRelationshipType( ) );

			// The source cell's address is used when there is one, otherwise the whole source
			// region.
			string @ref = hyperlink.SourceCell != null
				? hyperlink.SourceCell.ToString( CellReferenceMode.A1, false, true, true )
				: hyperlink.SourceRegion.ToString( CellReferenceMode.A1, false, true, true );
			string tooltip = hyperlink.DisplayText ?? hyperlink.TargetAddress;

			if ( object.Equals( tooltip, hyperlink.SourceRegion.TopRow.GetCellValueRaw( hyperlink.SourceRegion.FirstColumnInternal ) ) )
				tooltip = null;

			NamespaceDefinitions.SpreadsheetMLMain.WriteHyperlinkElement( this, @ref, referenceIdString, targetLocation, hyperlink.ToolTip, hyperlink.DisplayText );

			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveHyperlinkElement

		#region SaveHyperlinksElement

		private void SaveHyperlinksElement( )
		{
			if ( !this._worksheet.HasHyperlinks )
				return;

			NamespaceDefinitions.SpreadsheetMLMain.WriteHyperlinksElement( this );
			this._worksheet.Hyperlinks.ForEach( this.SaveHyperlinkElement );
			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveHyperlinksElement

		#region SaveLegacyDrawingElement

		/// <summary>
		/// Transitional files get legacyDrawing directly. Other conformance classes wrap it in an
		/// AlternateContent choice that requires the VML namespace, with no fallback.
		/// </summary>
		private void SaveLegacyDrawingElement( string relationshipId )
		{
			if ( relationshipId == null )
				return;

			if ( this.DocumentManager.Conformance == ST_ConformanceClass.Transitional )
			{
				NamespaceDefinitions.SpreadsheetMLMain.WriteLegacyDrawingElement( this, relationshipId );
				this.XmlWriteManager.WriteEndElement( );
				return;
			}

			this.XmlWriteManager.WriteAlternateContentElement(

				new AlternateContentChoice[] { new AlternateContentChoice( Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions.VmlNamespace.Instance, ( ) =>
					{
						NamespaceDefinitions.SpreadsheetMLMain.WriteLegacyDrawingElement( this, relationshipId );
						this.XmlWriteManager.WriteEndElement( );
					} ) }, null );
		}
		#endregion //SaveLegacyDrawingElement

		#region SaveLegacyDrawingHFElement

		/// <summary>
		/// Same as SaveLegacyDrawingElement, for the header/footer VML relationship.
		/// </summary>
		private void SaveLegacyDrawingHFElement( string relationshipIdLegacy )
		{
			if ( relationshipIdLegacy == null )
				return;

			if ( this.DocumentManager.Conformance == ST_ConformanceClass.Transitional )
			{
				NamespaceDefinitions.SpreadsheetMLMain.WriteLegacyDrawingHFElement( this, relationshipIdLegacy );
				this.XmlWriteManager.WriteEndElement( );
				return;
			}

			this.XmlWriteManager.WriteAlternateContentElement(

				new AlternateContentChoice[] { new AlternateContentChoice( Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions.VmlNamespace.Instance, ( ) =>
				{
					NamespaceDefinitions.SpreadsheetMLMain.WriteLegacyDrawingHFElement( this, relationshipIdLegacy );
					this.XmlWriteManager.WriteEndElement( );
				} ) }, null );
		}
		#endregion //SaveLegacyDrawingHFElement

		#region SaveMergeCellElement

		private void SaveMergeCellElement( WorksheetMergedCellsRegion region )
		{
			string text = region.ToString( CellReferenceMode.A1, false, true, true );
			NamespaceDefinitions.SpreadsheetMLMain.WriteMergeCellElement( this, text );
			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveMergeCellElement

		#region SaveMergeCellsElement

		/// <summary>
		/// Written only when merged regions exist, with a count matching the regions written.
		/// </summary>
		private void SaveMergeCellsElement( )
		{
			int count = this._worksheet.MergedCellsRegions.Count;
			if ( count == 0 )
				return;

			uint? countToWrite = ( uint )count;
			NamespaceDefinitions.SpreadsheetMLMain.WriteMergeCellsElement( this, countToWrite );

			this._worksheet.MergedCellsRegions.ForEach( this.SaveMergeCellElement );

			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveMergeCellsElement

		#region SaveOutlinePrElement

		/// <summary>
		/// Writes the resolved outline values, so defaultable settings go out as plain booleans.
		/// </summary>
		private void SaveOutlinePrElement( )
		{
			bool isAlreadyAutomatic = false;

			bool showExpansionIndicatorBelowGroup = this._worksheet.DisplayOptions.ShowExpansionIndicatorBelowGroupedRowsResolved;
			bool showExpansionIndicatorRightOfGroup = this._worksheet.DisplayOptions.ShowExpansionIndicatorToRightOfGroupedColumnsResolved;
			bool showOutlineSymbols = this._worksheet.DisplayOptions.ShowOutlineSymbols;
			NamespaceDefinitions.SpreadsheetMLMain.WriteOutlinePrElement( this, isAlreadyAutomatic, showExpansionIndicatorBelowGroup, showExpansionIndicatorRightOfGroup, showOutlineSymbols );

			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveOutlinePrElement

		#region SavePageMarginsElement

		private void SavePageMarginsElement( PrintOptions printOptions )
		{
			double left = printOptions.LeftMargin;
			double right = printOptions.RightMargin;
			double top = printOptions.TopMargin;
			double bottom = printOptions.BottomMargin;
			double header = printOptions.HeaderMargin;
			double footer = printOptions.FooterMargin;

			NamespaceDefinitions.SpreadsheetMLMain.WritePageMarginsElement( this, left, right, top, bottom, header, footer );
			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SavePageMarginsElement

		#region SavePageSetupElement

		/// <summary>
		/// Skipped unless the print options have page setup data to write. Paper width, height and
		/// the printer settings relationship are written as null, and usePrinterDefaults as true.
		/// </summary>
		private void SavePageSetupElement( PrintOptions printOptions )
		{
			if ( !printOptions.ShouldSerializePageSetupInfo( ) )
				return;

			uint paperSizeCode = ( uint )( int )printOptions.PaperSize;
			uint scale = ( uint )printOptions.ScalingFactor;
			uint firstPageNumber = ( uint )printOptions.StartPageNumber;
			uint fitToWidth = ( uint )printOptions.MaxPagesHorizontally;
			uint fitToHeight = ( uint )printOptions.MaxPagesVertically;
			ST_PageOrder printDirection = Utilities.ToST_PageOrder( printOptions.PageOrder );
			ST_Orientation orientation = Utilities.ToST_Orientation( printOptions.Orientation );
			bool blackAndWhite = printOptions.PrintInBlackAndWhite;
			bool draft = printOptions.DraftQuality;
			ST_CellComments print = Utilities.ToST_CellComments( printOptions.PrintNotes );
			bool printUsesStartingPageNumber = printOptions.PageNumbering == PageNumbering.UseStartPageNumber;
			ST_PrintError errorPrintMode = Utilities.ToST_PrintError( printOptions.PrintErrors );
			uint horizontalResolution = ( uint )printOptions.Resolution;
			uint verticalResolution = ( uint )printOptions.VerticalResolution;
			uint copies = ( uint )printOptions.NumberOfCopies;
			NamespaceDefinitions.SpreadsheetMLMain.WritePageSetupElement( this, paperSizeCode, null, null, scale, firstPageNumber, fitToWidth, fitToHeight, printDirection, orientation, true, blackAndWhite, draft, print, printUsesStartingPageNumber, errorPrintMode, horizontalResolution, verticalResolution, copies, null );
			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SavePageSetupElement

		#region SavePageSetUpPrElement

		/// <summary>
		/// autoPageBreaks is always written as true; fitToPage reflects the scaling type.
		/// </summary>
		private void SavePageSetUpPrElement( )
		{
			bool fitToPage = this._worksheet.PrintOptions.ScalingType == ScalingType.FitToPages;

			NamespaceDefinitions.SpreadsheetMLMain.WritePageSetUpPrElement( this, true, fitToPage );
			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SavePageSetUpPrElement

		#region SavePaneElement

		/// <summary>
		/// Writes the pane for the frozen or split state; the active pane is always bottom-right.
		/// When frozen, the first cell of the bottom-right pane is at least just past the frozen
		/// rows and columns: 2 frozen columns with FirstColumnInRightPane 0 gives column index 2.
		/// When split, the cell is written when its row or its column is above 0.
		/// </summary>
		private void SavePaneElement( DisplayOptions displayOptions )
		{
			Workbook currentWorkbook = this.ExcelDocumentManager.Workbook;

			if ( displayOptions.PanesAreFrozen )
			{
				FrozenPaneSettings settings = displayOptions.FrozenPaneSettings;

				string cellReference = null;
				int sanitizedFirstColumnIndex = Math.Max( settings.FrozenColumns, settings.FirstColumnInRightPane );
				int sanitizedFirstRowIndex = Math.Max( settings.FrozenRows, settings.FirstRowInBottomPane );
				if ( sanitizedFirstColumnIndex > 0 || sanitizedFirstRowIndex > 0 )
					cellReference = Infragistics.Documents.Excel.FormulaUtilities.CellAddress.GetCellReferenceString( sanitizedFirstRowIndex, sanitizedFirstColumnIndex, currentWorkbook.CurrentFormat, true, true, -1, -1, false, CellReferenceMode.A1 );

				double xSplit = settings.FrozenColumns;
				double ySplit = settings.FrozenRows;
				string topLeftCell = cellReference;
				ST_PaneState state = ST_PaneState.Frozen;
				NamespaceDefinitions.SpreadsheetMLMain.WritePaneElement( this, xSplit, ySplit, topLeftCell, ST_Pane.BottomRight, state );
			}
			else
			{
				UnfrozenPaneSettings settings = displayOptions.UnfrozenPaneSettings;

				string cellReference = null;
				if ( settings.FirstColumnInRightPane > 0 || settings.FirstRowInBottomPane > 0 )
					cellReference = Infragistics.Documents.Excel.FormulaUtilities.CellAddress.GetCellReferenceString( settings.FirstRowInBottomPane, settings.FirstColumnInRightPane, currentWorkbook.CurrentFormat, true, true, -1, -1, false, CellReferenceMode.A1 );

				double xSplit = settings.LeftPaneWidth;
				double ySplit = settings.TopPaneHeight;
				string topLeftCell = cellReference;
				ST_PaneState state = ST_PaneState.Split;
				NamespaceDefinitions.SpreadsheetMLMain.WritePaneElement( this, xSplit, ySplit, topLeftCell, ST_Pane.BottomRight, state );
			}

			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SavePaneElement

		#region SavePictureElement

		/// <summary>
		/// ImageBackgroundId is set in SaveCore only when the background converted to an image.
		/// </summary>
		private void SavePictureElement( WorkbookSaveManagerExcel2007 saveManager, WorksheetSerializationCache cache )
		{
			if ( cache.ImageBackgroundId == null )
				return;

			NamespaceDefinitions.SpreadsheetMLMain.WritePictureElement( this, cache.ImageBackgroundId );
			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SavePictureElement

		#region SavePrintOptionsElement

		private void SavePrintOptionsElement( PrintOptions printOptions )
		{
			bool centerHorizontally = printOptions.CenterHorizontally;
			bool centerVertically = printOptions.CenterVertically;
			bool headings = printOptions.PrintRowAndColumnHeaders;
			bool gridLines = printOptions.PrintGridlines;

			// Always write this element to ensure it has preference over any other settings unrelated to print settings.
			//
			NamespaceDefinitions.SpreadsheetMLMain.WritePrintOptionsElement( this, centerHorizontally, centerVertically, headings, gridLines, true );

			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SavePrintOptionsElement

		#region SaveRowElement

		/// <summary>
		/// Writes a row's format, height and flags, then its cells. Height in twips is written in
		/// points, so 300 gives 15; -1 means no height unless the sheet has a custom default
		/// height. Cells without their own format take the row's format, otherwise their column
		/// block's format.
		/// </summary>
		private void SaveRowElement( WorkbookSaveManagerExcel2007 saveManager, WorksheetRow row, WorksheetRowSerializationCache rowCache )
		{
			uint rowCellFormatID = 0;

			bool rowHasCustomFormat = false;
			if ( row.HasCellFormat && !row.CellFormatInternal.IsEmpty )
			{
				rowCellFormatID = saveManager.GetCellFormatIndex( row.CellFormatInternal.Element );
				rowHasCustomFormat = true;
			}

			int rowHeightInTwips = row.GetHeight( true );
			double? rowHeight = null;
			if ( rowHeightInTwips > -1 )
				rowHeight = rowHeightInTwips / 20.0;
			else if ( this._worksheet.HasCustomDefaultRowHeight )
				rowHeight = this._worksheet.DefaultRowHeight / 20.0;

			uint rowIndex1 = ( uint )( row.Index + 1 );
			List<string> cellsWithStoredValues = null;
			uint rowCellFormatID2 = rowCellFormatID;
			bool rowHasCustomFormat2 = rowHasCustomFormat;
			double? rowHeight3 = rowHeight;
			bool hidden = row.Hidden;
			bool customHeight = row.HasCustomHeight;
			byte outlineLevel = ( byte )row.OutlineLevel;
			bool collapsed = rowCache.HasCollapseIndicator;
			bool thickTop = row.HasThickTop;
			bool thickBottom = row.HasThickBottom;
			NamespaceDefinitions.SpreadsheetMLMain.WriteRowElement( this, rowIndex1, cellsWithStoredValues, rowCellFormatID2, rowHasCustomFormat2, rowHeight3, hidden, customHeight, outlineLevel, collapsed, thickTop, thickBottom, false );

			WorksheetCellFormatData rowFormatData = row.HasCellFormat ? row.CellFormatInternal.Element : null;

			string rowOrigin = Infragistics.Documents.Excel.FormulaUtilities.CellAddress.GetRowString( row.Index, true, saveManager.Workbook.CurrentFormat, row.Index, false, CellReferenceMode.A1 );
			foreach ( CellDataContext cellDataContext in row.GetCellsWithData( ) )
			{
				// In the first beta of Excel 2007 (version 12), when the format of a row (or column) changes, each
				// cell within the row (or column) that actually has a value stores both the new (default) value, as well
				// as the explicit value as it had been before the row/column-wide change.  This lead to a memory layout
				// where cells had very different formats and would not be deduped back into the column/row format unless
				// the XF was reapplied, and it would have to be reapplied for each cell individually.  This changed for
				// the RTM of Excel 2007 (version 12) so that cells within a row or column with an altered format would
				// not store the default format explicitly -- instead it would look up the row/column format when needed,
				// and store only their explicitly defined values directly.
				//
				if ( cellDataContext.CellFormatData == null )
					cellDataContext.CellFormatData = rowFormatData ?? this._worksheet.GetColumnBlock( cellDataContext.ColumnIndex ).CellFormat;

				// Write each cell.
				//
				this.SaveCElement( saveManager, row, rowCache, rowOrigin, cellDataContext );
			}

			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveRowElement

		#region SaveRowBreaksElement

		/// <summary>
		/// Writes rowBreaks with its total and manual counts and one brk per horizontal break;
		/// nothing when there are none.
		/// </summary>
		private void SaveRowBreaksElement( PrintOptions printOptions )
		{
			if ( !printOptions.HasHorizontalPageBreaks )
				return;

			uint count = ( uint )printOptions.HorizontalPageBreaks.Count;
			uint manualBreakCount = ( uint )printOptions.HorizontalPageBreaks.GetManualBreakCount( );
			NamespaceDefinitions.SpreadsheetMLMain.WriteRowBreaksElement( this, count, manualBreakCount );

			printOptions.HorizontalPageBreaks.ForEach( this.SaveBrkElement );

			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveRowBreaksElement

		#region SaveSheetCalcPrElement
		/// <summary>
		/// Skipped when any external reference is an OLE link workbook; otherwise fullCalcOnLoad is
		/// written as true.
		/// </summary>
		private void SaveSheetCalcPrElement( )
		{
			if ( ExcelDocumentManager.SaveManager.ExternalReferences.Any( e => e.Key is OleLinkWorkbookReference ) )
				return;

			bool writeSheetCalcPrElement_fullCalcOnLoad = true;
			NamespaceDefinitions.SpreadsheetMLMain.WriteSheetCalcPrElement( this, writeSheetCalcPrElement_fullCalcOnLoad );
			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveSheetCalcPrElement

		#region SaveSheetDataElement

		/// <summary>
		/// Rows without a serialization cache have nothing to write and are skipped.
		/// </summary>
		private void SaveSheetDataElement( WorkbookSaveManagerExcel2007 saveManager )
		{
			NamespaceDefinitions.SpreadsheetMLMain.WriteSheetDataElement( this );

			foreach ( WorksheetRow row in this._worksheet.Rows )
			{
				WorksheetRowSerializationCache rowCache = saveManager.GetSerializationCache( row );
				if ( rowCache != null )
					this.SaveRowElement( saveManager, row, rowCache );
			}

			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveSheetDataElement

		#region SaveSheetFormatPrElement

		/// <summary>
		/// defaultColWidth is written only when the worksheet asks for it, and as 0 when every
		/// column block is hidden. The default row height goes out in points, so 300 twips gives
		/// 15, and baseColWidth is truncated to a whole number.
		/// </summary>
		private void SaveSheetFormatPrElement( )
		{
			byte rowOutlineLevel = 0;
			byte columnOutlineLevel = 0;

			double? defaultColumnWidth;
			if ( !this._worksheet.ShouldSaveDefaultColumnWidths256th )
			{
				defaultColumnWidth = null;
			}
			else
			{
				defaultColumnWidth = this._worksheet.GetDefaultColumnWidth( WorksheetColumnWidthUnit.Character );
			}

			if ( defaultColumnWidth != null )
			{
				bool allColumnsHidden = this._worksheet.ColumnBlocks.Values.All( b => b.Hidden );
				if ( allColumnsHidden )
					defaultColumnWidth = 0;
			}

			double defaultRowHeight = this._worksheet.DefaultRowHeight / 20.0;                              // The default size of a row, in points
			uint baseColumnWidth = ( uint )MathUtilities.Truncate(this._worksheet.GetDefaultColumnWidth( WorksheetColumnWidthUnit.CharacterPaddingExcluded ));
			bool customHeight = this._worksheet.HasCustomDefaultRowHeight;                                  // User has explicitly set the row height
			bool zeroHeight = this._worksheet.DefaultRowHidden;                                             // All rows are hidden by default
			bool thickTop = this._worksheet.DefaultRowHasThickTop;                                          // All rows have a thick top border by default
			bool thickBottom = this._worksheet.DefaultRowHasThickBottom;                                    // All rows have a thick bottom border by default

			NamespaceDefinitions.SpreadsheetMLMain.WriteSheetFormatPrElement( this, defaultRowHeight, baseColumnWidth, defaultColumnWidth, customHeight, zeroHeight, thickTop, thickBottom, rowOutlineLevel, columnOutlineLevel );

			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveSheetFormatPrElement

		#region SaveSheetPrElement

		/// <summary>
		/// Writes sheetPr with fixed flags and codeName only when the workbook has VBA data, then
		/// its children in the order tabColor, outlinePr, pageSetUpPr.
		/// </summary>
		private void SaveSheetPrElement( )
		{
			bool syncHorizontal = false;
			bool syncVertical = false;
			string syncRef = null;
			bool transitionEvaluation = false;
			bool transitionEntry = false;
			bool published = true;

			string codeName = null;
			if ( this._worksheet.Workbook.VBAData2007 != null )
				codeName = this._worksheet.VBAObjectName;

			bool filterMode = false;
			bool enableFormatConditionsCalculation = true;
			NamespaceDefinitions.SpreadsheetMLMain.WriteSheetPrElement( this, syncHorizontal, syncVertical, syncRef, transitionEvaluation, transitionEntry, published, codeName, filterMode, enableFormatConditionsCalculation );

			// Write the tab color.
			if ( this._worksheet.DisplayOptions.TabColorInfo != null )
				this.SaveTabColorElement( );

			// Write the outlinePr element.
			//
			this.SaveOutlinePrElement( );
			this.SavePageSetUpPrElement( );

			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveSheetPrElement

		#region SaveSheetProtectionElement

		/// <summary>
		/// Written only for protected sheets. Without loaded data, the listed permission flags
		/// default to true. The hashed form is written when the data calls for it, otherwise the
		/// password form.
		/// </summary>
		private void SaveSheetProtectionElement( )
		{
			if ( !this._worksheet.Protected )
				return;

			Excel2007SheetProtectionRoundTripData data = this._worksheet.Excel2007SheetProtectionData;
			if ( data == null )
			{
				data = new Excel2007SheetProtectionRoundTripData
				{
					objects = true,
					scenarios = true,
					formatCells = true,
					formatColumns = true,
					formatRows = true,
					insertColumns = true,
					insertRows = true,
					insertHyperlinks = true,
					deleteColumns = true,
					deleteRows = true,
					sort = true,
					autoFilter = true,
					pivotTables = true
				};
			}

			if ( data.ShouldSaveStrictSheetProtectionElement( this ) )
			{
				NamespaceDefinitions.SpreadsheetMLMain.WriteSheetProtectionElement( this, data.algorithmName, data.hashValue, data.saltValue, data.spinCount, true, data.objects, data.scenarios, data.formatCells, data.formatColumns, data.formatRows, data.insertColumns, data.insertRows, data.insertHyperlinks, data.deleteColumns, data.deleteRows, data.selectLockedCells, data.sort, data.autoFilter, data.pivotTables, data.selectUnlockedCells );
			}
			else
			{
				NamespaceDefinitions.SpreadsheetMLMain.WriteSheetProtectionElement( this, data.password, true, data.objects, data.scenarios, data.formatCells, data.formatColumns, data.formatRows, data.insertColumns, data.insertRows, data.insertHyperlinks, data.deleteColumns, data.deleteRows, data.selectLockedCells, data.sort, data.autoFilter, data.pivotTables, data.selectUnlockedCells );
			}
			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveSheetProtectionElement

		#region SaveSheetViewElement

		/// <summary>
		/// Writes the single sheetView with workbookViewId 0, the first visible cell only when it
		/// is not the first row and column, and a pane only when the active settings have a split.
		/// </summary>
		private void SaveSheetViewElement( )
		{
			Workbook currentWorkbook = this.ExcelDocumentManager.Workbook;

			WorksheetDisplayOptions displayOptions = this._worksheet.DisplayOptions;

			string topLeftCell = null;
			int firstColumnIndex1 = displayOptions.UnfrozenPaneSettings.FirstColumnInLeftPane;
			int firstRowIndex1 = displayOptions.UnfrozenPaneSettings.FirstRowInTopPane;
			if ( firstColumnIndex1 > 0 || firstRowIndex1 > 0 )
				topLeftCell = Infragistics.Documents.Excel.FormulaUtilities.CellAddress.GetCellReferenceString( firstRowIndex1, firstColumnIndex1, currentWorkbook.CurrentFormat, true, true, -1, -1, false, CellReferenceMode.A1 );

			FrozenPaneSettings frozenSettings = displayOptions.FrozenPaneSettings;
			UnfrozenPaneSettings unfrozenSettings = displayOptions.UnfrozenPaneSettings;

			uint workbookViewId = 0;
			bool windowProtection = false;
			bool showFormulas = displayOptions.ShowFormulasInCells;
			bool showGridLines = displayOptions.ShowGridlines;
			bool showRowColHeaders = displayOptions.ShowRowAndColumnHeaders;
			bool showZero = displayOptions.ShowZeroValues;
			bool rightToLeft = displayOptions.OrderColumnsRightToLeft;
			bool tabSelected = false;
			bool showRuler = displayOptions.ShowRulerInPageLayoutView;
			bool showOutlineSymbols = displayOptions.ShowOutlineSymbols;
			bool defaultColorIndex = displayOptions.GridlineColorIndex == 64;
			bool showWhitespace = displayOptions.ShowWhitespaceInPageLayoutView;
			ST_SheetViewType view = Utilities.ToST_SheetViewType( displayOptions.View );
			string topLeftCell2 = topLeftCell;
			uint colorId = ( uint )displayOptions.GridlineColorIndex;
			uint zoomScale = ( uint )displayOptions.CurrentMagnificationLevel;
			uint zoomScaleNormal = ( uint )displayOptions.MagnificationInNormalView;
			uint zoomScaleSLV = ( uint )displayOptions.MagnificationInPageBreakView;
			uint zoomScalePageLayoutView = ( uint )displayOptions.MagnificationInPageLayoutView;
			NamespaceDefinitions.SpreadsheetMLMain.WriteSheetViewElement( this, workbookViewId, windowProtection, showFormulas, showGridLines, showRowColHeaders, showZero, rightToLeft, tabSelected, showRuler, showOutlineSymbols, defaultColorIndex, showWhitespace, view, topLeftCell2, colorId, zoomScale, zoomScaleNormal, zoomScaleSLV, zoomScalePageLayoutView );

			if ( ( displayOptions.PanesAreFrozen && ( frozenSettings.HasHorizontalSplit || frozenSettings.HasVerticalSplit ) ) ||
				( !displayOptions.PanesAreFrozen && ( unfrozenSettings.HasHorizontalSplit || unfrozenSettings.HasVerticalSplit ) ) )
				this.SavePaneElement( displayOptions );

			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveSheetViewElement

		#region SaveSheetViewsElement

		private void SaveSheetViewsElement( )
		{
			NamespaceDefinitions.SpreadsheetMLMain.WriteSheetViewsElement( this );

			this.SaveSheetViewElement( );

			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveSheetViewsElement

		#region SaveSlicerElement

		/// <summary>
		/// Each slicer's bytes become a new part, and its relationship id goes into the slicer
		/// element.
		/// </summary>
		private void SaveSlicerElement( byte[] slicer )
		{
			string relationshipId;
			this.ExcelDocumentManager.CreatePart( ObjectModelSlicerPartManager.Instance, slicer, out relationshipId, null );

			NamespaceDefinitions.SpreadsheetML2009Main.WriteSlicerElement( this, relationshipId );
			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveSlicerElement

		#region SaveTabColorElement

		private void SaveTabColorElement( )
		{
			ObjectModelCommonPartHelpers.SaveColorInfo( this, this._worksheet.DisplayOptions.TabColorInfo, ColorableItem.WorksheetTab, NamespaceDefinitions.SpreadsheetMLMain.WriteTabColorElement );
		}
		#endregion //SaveTabColorElement

		#region SaveTablePartElement

		/// <summary>
		/// The relationship was created in SaveCore; its id is found from the table object.
		/// </summary>
		private void SaveTablePartElement( WorksheetTable table )
		{
			IPackageRelationship relationship = this.ExcelDocumentManager.GetRelationshipFromActivePart( table );
			NamespaceDefinitions.SpreadsheetMLMain.WriteTablePartElement( this, relationship.Id );
			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveTablePartElement

		#region SaveTablePartsElement

		private void SaveTablePartsElement( )
		{
			if ( this._worksheet.Tables.Count == 0 )
				return;

			uint? countToWrite = ( uint )this._worksheet.Tables.Count;
			NamespaceDefinitions.SpreadsheetMLMain.WriteTablePartsElement( this, countToWrite );

			this._worksheet.Tables.ForEach( this.SaveTablePartElement );

			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveTablePartsElement

		#region SaveWorksheetElement

		/// <summary>
		/// Writes the worksheet root and its children; the calls follow the element sequence of the
		/// worksheet schema, so their order must not change.
		/// </summary>
		private void SaveWorksheetElement( WorkbookSaveManagerExcel2007 saveManager, ref WorksheetRelationships relationships )
		{
			Workbook workbook = saveManager.Workbook;
			PrintOptions printOptions = this._worksheet.PrintOptions;
			WorksheetSerializationCache worksheetCache = saveManager.GetSerializationCache( this._worksheet );

			NamespaceDefinitions.SpreadsheetMLMain.WriteWorksheetElement( this );

			// The VML namespace is declared on the root only when a legacy drawing relationship
			// exists.
			if ( ( relationships.LegacyDrawingRelationshipId != null ) ||
				( relationships.LegacyDrawingHFRelationshipId != null ) )
				this.XmlWriteManager.WriteNamespaceDeclaration( Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions.VmlNamespace.Instance, false );

			this.SaveSheetPrElement( );
			this.SaveDimensionElement( saveManager, worksheetCache );
			this.SaveSheetViewsElement( );
			this.SaveSheetFormatPrElement( );
			this.SaveColsElement( saveManager );
			this.SaveSheetDataElement( saveManager );
			this.SaveSheetCalcPrElement( );
			this.SaveSheetProtectionElement( );
			this.SaveCustomSheetViewsElement( );
			this.SaveMergeCellsElement( );
			this.SaveConditionalFormatting( );
			this.SaveDataValidationsElement( saveManager );
			this.SaveHyperlinksElement( );
			this.SavePrintOptionsElement( printOptions );
			this.SavePageMarginsElement( printOptions );
			this.SavePageSetupElement( printOptions );
			this.SaveHeaderFooterElement( printOptions );
			this.SaveRowBreaksElement( printOptions );
			this.SaveColBreaksElement( printOptions );
			this.SaveDrawingElement( relationships.DrawingRelationshipId );
			this.SavePictureElement( saveManager, worksheetCache );
			this.SaveLegacyDrawingElement( relationships.LegacyDrawingRelationshipId );
			this.SaveLegacyDrawingHFElement( relationships.LegacyDrawingHFRelationshipId );
			this.SaveControlsElement( );
			this.SaveTablePartsElement( );
			this.SaveExtLstElement( );

			this.XmlWriteManager.WriteEndElement( );
		}
		#endregion //SaveWorksheetElement

		#endregion //Methods

		#region Properties

		#region ExcelDocumentManager

		/// <summary>
		/// Typed view of DocumentManager, used throughout load and save to reach the load and save
		/// managers.
		/// </summary>
		public ObjectModelExcelDocumentManager ExcelDocumentManager { get { return GetExcelDocumentManager( this ); } }

		#endregion //ExcelDocumentManager

		#region GetExcelDocumentManager

		private static ObjectModelExcelDocumentManager GetExcelDocumentManager( XmlPartManagerBase partManager )
		{
			return ( ObjectModelExcelDocumentManager )partManager.DocumentManager;
		}
		#endregion //GetExcelDocumentManager

		#endregion Properties
	}
}
