/*
 * Loads and saves the workbook part of an XLSX package against the Workbook object model. On load,
 * the constructor registers one static callback per element name. LoadWorkbookElement pushes the
 * Workbook onto the context stack, and the other callbacks fetch it, or the CustomViewCollection
 * pushed for customWorkbookViews, from that stack and copy attribute values into it; they return
 * early when it is absent. On save, SaveCore first creates the dependent parts so their
 * relationship ids exist, and then SaveWorkbookElement writes the XML, pairing each Write call
 * with a WriteEndElement. The _pivotCacheRIds map carries pivot cache relationship ids from
 * SaveCore to SavePivotCacheElement.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Infragistics.Documents.Core;
using Infragistics.Documents.Core.MsoCrypto;
using Infragistics.Documents.Core.Packaging;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Excel;
using Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions;
using Infragistics.Documents.OfficeOpenXml.Excel.PartManagers;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	/// <summary>
	/// Holds the load callbacks and save logic for the workbook part. Every call reaches the
	/// package through the document manager returned by GetExcelDocumentManager, so that manager
	/// must be an ObjectModelExcelDocumentManager.
	/// </summary>
	internal abstract class ObjectModelWorkbookPartManagerBase : WorkbookPartManagerBase
	{
		#region Fields

		/// <summary>
		/// Maps each pivot cache definition's data to the relationship id returned when SaveCore
		/// created its part. It is rebuilt on every save and read back by SavePivotCacheElement.
		/// Because Add is used, the same definition data appearing twice in GetPivotCaches throws
		/// as a duplicate key.
		/// </summary>
		private Dictionary<RoundTripControlData, string> _pivotCacheRIds;

		#endregion  // Fields

		#region Static Methods

		#region LoadFileSharingElementHelper

		/// <summary>
		/// Reads the fileSharing element into the workbook's pending write-protection data. A
		/// reservationPassword attribute selects the 16-bit hash form; otherwise the hashed form
		/// with algorithm, verifier, salt and spin count is read. The workbook is changed only when
		/// validation data was built, so a fileSharing element with a user name but no password
		/// leaves FileWriteProtectedBy untouched.
		/// </summary>
		private static void LoadFileSharingElementHelper( XmlPartManagerBase partManager )
		{
			Workbook workbook = GetExcelDocumentManager( partManager ).Workbook;
			FileWriteProtectionValidationInfo validationData = null;
			string userName;
			// Attribute names are compared in their strict qualified form for this document
			// manager, so the test is the same whichever conformance class the file uses.
			if ( partManager.XmlReadManager.CurrentElementAttributes.Any( a => a.AttributeName.GetStrictQualifiedName( partManager.DocumentManager ) == "reservationPassword" ) )
			{
				ushort xorPasswordHash;
				SpreadsheetMLMain.ReadFileSharingElement( partManager, out userName, out _, out xorPasswordHash );
				validationData = FileWriteProtectionValidationInfo.Create( xorPasswordHash );
			}
			else
			{
				string algorithmSid;
				byte[] verifier, salt;
				uint? spinCount;
				// The discarded second output is used on neither path.
				SpreadsheetMLMain.ReadFileSharingElement( partManager, out userName, out _, out algorithmSid, out verifier, out salt, out spinCount );
				// Without a verifier, no validation data is created. A missing spin count is
				// passed on as 0.
				if ( verifier != null )
					validationData = FileWriteProtectionValidationInfo.Create( algorithmSid, verifier, salt, spinCount ?? 0 );
			}

			if ( validationData != null )
			{
				workbook.PendingFileWriteProtectionValidationInfo = validationData;
				workbook.FileWriteProtectedBy = userName;
			}
		} 

		#endregion  // LoadFileSharingElementHelper

		#endregion  // Static Methods

		#region Base Class Overrides

		#region Constructor

		/// <summary>
		/// Registers one callback per element, keyed by the strict qualified name, so the reader
		/// calls the matching static loader as each element loads. Container elements such as
		/// sheets or pivotCaches get empty callbacks; the work happens in their children's
		/// callbacks, which find their target on the context stack.
		/// </summary>
		protected ObjectModelWorkbookPartManagerBase()
		{
			this.RegisterOnElementLoadedCallback( SpreadsheetMLMain.Strict.BookViewsElement.QualifiedName,
				LoadBookViewsElement );
			this.RegisterOnElementLoadedCallback( SpreadsheetMLMain.Strict.CalcPrElement.QualifiedName,
				LoadCalcPrElement );
			this.RegisterOnElementLoadedCallback( SpreadsheetMLMain.Strict.CustomWorkbookViewElement.QualifiedName,
				LoadCustomWorkbookViewElement );
			this.RegisterOnElementLoadedCallback( SpreadsheetMLMain.Strict.CustomWorkbookViewsElement.QualifiedName,
				LoadCustomWorkbookViewsElement );
			this.RegisterOnElementLoadedCallback( SpreadsheetMLMain.Strict.ExtElement.QualifiedName,
				LoadExtElement );
			this.RegisterOnElementLoadedCallback( SpreadsheetMLMain.Strict.ExternalReferenceElement.QualifiedName,
				LoadExternalReferenceElement );
			this.RegisterOnElementLoadedCallback( SpreadsheetMLMain.Strict.ExternalReferencesElement.QualifiedName,
				LoadExternalReferencesElement );
			this.RegisterOnElementLoadedCallback( SpreadsheetMLMain.Strict.ExtLstElement.QualifiedName,
				LoadExtLstElement );
			this.RegisterOnElementLoadedCallback( SpreadsheetMLMain.Strict.FileSharingElement.QualifiedName,
				LoadFileSharingElement );
			this.RegisterOnElementLoadedCallback( SpreadsheetMLMain.Strict.PivotCacheElement.QualifiedName,
				LoadPivotCacheElement );
			this.RegisterOnElementLoadedCallback( SpreadsheetMLMain.Strict.PivotCachesElement.QualifiedName,
				LoadPivotCachesElement );
			this.RegisterOnElementLoadedCallback( SpreadsheetMLMain.Strict.SheetElement.QualifiedName,
				LoadSheetElement );
			this.RegisterOnElementLoadedCallback( SpreadsheetMLMain.Strict.SheetsElement.QualifiedName,
				LoadSheetsElement );
			this.RegisterOnElementLoadedCallback( SpreadsheetMLMain.Strict.WorkbookElement.QualifiedName,
				LoadWorkbookElement );
			this.RegisterOnElementLoadedCallback( SpreadsheetMLMain.Strict.WorkbookPrElement.QualifiedName,
				LoadWorkbookPrElement );
			this.RegisterOnElementLoadedCallback( SpreadsheetMLMain.Strict.WorkbookProtectionElement.QualifiedName,
				LoadWorkbookProtectionElement );
			this.RegisterOnElementLoadedCallback( SpreadsheetMLMain.Strict.WorkbookViewElement.QualifiedName,
				LoadWorkbookViewElement );
			// The slicer cache elements belong to the 2009 namespace. They are reached only inside
			// the ext element that ShouldLoadChildren lets through.
			this.RegisterOnElementLoadedCallback( SpreadsheetML2009Main.Strict.SlicerCacheElement.QualifiedName,
				LoadSlicerCacheElement );
			this.RegisterOnElementLoadedCallback( SpreadsheetML2009Main.Strict.SlicerCachesElement.QualifiedName,
				LoadSlicerCachesElement );

			// Defined names use callbacks shared through ObjectModelCommonPartHelpers rather than
			// ones declared here.
			ObjectModelCommonPartHelpers.RegisterDefinedNamesElementCallbacks( this );
		}

		#endregion  // Constructor

		#region CreateTargetLoadPriorityDictionary

		/// <summary>
		/// Ranks the theme, styles and shared-strings parts 0, 1 and 2 for loading relative to this
		/// part.
		/// </summary>
		public override Dictionary<PartManagerBase, int> CreateTargetLoadPriorityDictionary()
		{
			return new Dictionary<PartManagerBase, int>
							{
					{ ObjectModelThemePartManager.Instance, 0 },
					{ ObjectModelStylesPartManager.Instance, 1 },
					{ ObjectModelSharedStringsPartManager.Instance, 2 },
							};
		}

		#endregion  // CreateTargetLoadPriorityDictionary

		#region LoadCore

		protected override object LoadCore()
		{
			object returnValue = base.LoadCore();

			// The global-settings hook runs only after base.LoadCore has read the whole workbook
			// part, so every sheet, calculation and view setting is already on the workbook.
			this.ExcelDocumentManager.LoadManager.OnAfterLoadGlobalSettings();

			return returnValue;
		}

		#endregion  // LoadCore

		#region SaveCore

		/// <summary>
		/// Every dependent part is created before any workbook XML is written, because
		/// SaveWorkbookElement needs their relationships. Sheet elements look up each worksheet's
		/// relationship, externalReferences is built from the relationships on the active part, and
		/// pivotCache elements take their ids from _pivotCacheRIds.
		/// </summary>
		protected override void SaveCore( object context )
		{
			ObjectModelExcelDocumentManager pm = this.ExcelDocumentManager;
			WorkbookSaveManagerExcel2007 saveManager = this.ExcelDocumentManager.SaveManager;
			Workbook workbook = saveManager.Workbook;

			// Reset on each save so ids from an earlier save are never reused.
			_pivotCacheRIds = new Dictionary<RoundTripControlData, string>();

			string relationshipId;
			// Pivot cache definition parts are created here, ahead of the XML, unlike slicer cache
			// parts, which are created while their elements are written.
			foreach ( PivotCacheInfo pivotCache in workbook.GetPivotCaches() )
			{
				this.ExcelDocumentManager.CreatePart(
					ObjectModelPivotCacheDefinitionPartManager.Instance,
					pivotCache.PivotCacheDefinitionData,
					out relationshipId );
				_pivotCacheRIds.Add( pivotCache.PivotCacheDefinitionData, relationshipId );
			}

			// One part per worksheet. SaveSheetElement later finds its relationship by the
			// worksheet object.
			foreach ( Worksheet w in workbook.Worksheets )
				pm.CreatePart( ObjectModelWorksheetPartManager.Instance, w );

			pm.CreatePart( ObjectModelStylesPartManager.Instance );
			pm.CreatePart( ObjectModelThemePartManager.Instance );

			// The shared strings part is skipped when no strings were counted.
			if ( saveManager.TotalSharedStringCount != 0 )
				pm.CreatePart( ObjectModelSharedStringsPartManager.Instance );

			foreach ( WorkbookReferenceBase reference in saveManager.ExternalReferences.Keys )
			{
				// The current workbook's own reference is among the keys but gets no external link
				// part.
				if ( !(reference is CurrentWorkbookReference) )
					pm.CreatePart( ObjectModelExternalLinkPartManager.Instance, reference );
			}

			// The VBA part is created only when VBA data exists. SaveWorkbookElement writes the
			// code name under the same condition.
			if ( workbook.VBAData2007 != null )
				pm.CreatePart( ObjectModelVbaProjectPartManager.Instance );

			this.SaveWorkbookElement( saveManager );
		}

		#endregion  // SaveCore

		#region ShouldBeLoadedBeforeTarget

		/// <summary>
		/// Forces this part to load before every worksheet part. LoadSheetElement has then already
		/// added each worksheet and registered its part path with the load manager by the time the
		/// worksheet parts are read.
		/// </summary>
		public override bool ShouldBeLoadedBeforeTarget( PartManagerBase targetPartManagerPrototype )
		{
			if ( targetPartManagerPrototype is ObjectModelWorksheetPartManager )
				return true;

			return base.ShouldBeLoadedBeforeTarget( targetPartManagerPrototype );
		}

		#endregion  // ShouldBeLoadedBeforeTarget

		#region ShouldLoadChildren

		public override bool ShouldLoadChildren( string strictElementName )
		{
			switch ( strictElementName )
			{
				// For an ext element, children are loaded only when its uri equals the one
				// SaveExtElement_SlicerCaches writes. Every other extension's content is skipped
				// as a whole.
				case SpreadsheetMLMain.Strict.ExtElement.QualifiedName:
					string uri;
					// The uri is read here, before the element's own callback, which only reads it
					// again.
					SpreadsheetMLMain.ReadExtElement( this, out uri );
					switch ( uri )
					{
						case "{BBE1A952-AA13-448e-AADC-164F8A28A991}":
							return true;

						default:
							return false;
					}
			}

			return base.ShouldLoadChildren( strictElementName );
		}

		#endregion  // ShouldLoadChildren

		#endregion  // Base Class Overrides

		#region Private Methods

		#region Static Methods

		#region LoadBookViewsElement

		/// <summary>
		/// No data is kept from bookViews itself; each workbookView child is handled by
		/// LoadWorkbookViewElement.
		/// </summary>
		private static void LoadBookViewsElement( XmlPartManagerBase partManager )
		{
		} 

		#endregion  // LoadBookViewsElement

		#region LoadCalcPrElement

		/// <summary>
		/// Copies calcPr settings onto the workbook found on the context stack. Only the mode,
		/// reference style, iteration settings, precision and recalculate-before-save are kept. The
		/// calculation id and the file-open, completed, concurrency and full-calculation values are
		/// read and dropped, and SaveWorkbookElement writes fixed values in their place.
		/// </summary>
		private static void LoadCalcPrElement( XmlPartManagerBase partManager )
		{
			Workbook workbook = partManager.ContextStack.Get<Workbook>();
			if ( workbook == null )
				return;

			uint? calculationId;
			ST_CalcMode calculationMode;
			bool calculateOnFileOpen;
			ST_RefMode cellReferenceMode;
			bool isIterativeCalculationEnabled;
			uint maxRecursionIterations;
			double maxChange;
			bool useRealCellValues, isCalculationCompleted, recalculateBeforeSave, concurrentCalculation;
			uint? concurrentThreadCount;
			bool? forceFullCalculation;

			SpreadsheetMLMain.ReadCalcPrElement(
				partManager,
				out calculationId,
				out calculationMode,
				out calculateOnFileOpen,
				out cellReferenceMode,
				out isIterativeCalculationEnabled,
				out maxRecursionIterations,
				out maxChange,
				out useRealCellValues,
				out isCalculationCompleted,
				out recalculateBeforeSave,
				out concurrentCalculation,
				out concurrentThreadCount,
				out forceFullCalculation );

			workbook.CalculationMode = calculationMode.ToCalculationMode();
			workbook.CellReferenceMode = cellReferenceMode.ToCellReferenceMode();
			workbook.IterativeCalculationsEnabled = isIterativeCalculationEnabled;
			workbook.MaxRecursionIterations = (int)maxRecursionIterations;
			workbook.MaxChangeInIteration = maxChange;
			// A true useRealCellValues gives Precision.UseRealCellValues; false gives
			// UseDisplayedValue. SaveWorkbookElement compares against UseRealCellValues to write
			// the flag back.
			workbook.Precision = useRealCellValues ? Precision.UseRealCellValues : Precision.UseDisplayedValue;
			workbook.RecalculateBeforeSave = recalculateBeforeSave;
		} 

		#endregion  // LoadCalcPrElement

		#region LoadCustomWorkbookViewElement

		/// <summary>
		/// Fills a custom view from a customWorkbookView element. It reuses the view already in the
		/// collection with the same GUID, or creates one and adds it. It needs the
		/// CustomViewCollection pushed by LoadCustomWorkbookViewsElement; outside that container it
		/// returns before reading anything.
		/// </summary>
		private static void LoadCustomWorkbookViewElement( XmlPartManagerBase partManager )
		{
			CustomViewCollection customViews = partManager.ContextStack.Get<CustomViewCollection>();
			if ( customViews == null )
				return;

			string name;
			ST_Guid guid;
			uint activeSheetId, windowWidth, windowHeight;
			bool autoUpdate;
			uint? mergeInterval;
			bool changesSavedWin, onlySync, personalView, includePrintSettings, showRowColumnHeaders, isMaximized, isMinimized, showHorizontalScrollBar, showVerticalScrollBar, showSheetTabs;
			int windowLeft, windowTop;
			uint tabBarWidth;
			bool showFormulaBar, showStatusBar;

			ST_Comments comments;
			ST_Objects objectDrawingDisplayStyle;
			SpreadsheetMLMain.ReadCustomWorkbookViewElement( partManager,
				out name, out guid,
				out activeSheetId, out windowWidth, out windowHeight, out autoUpdate, out mergeInterval,
				out changesSavedWin, out onlySync, out personalView,
				out includePrintSettings, out showRowColumnHeaders, out isMaximized, out isMinimized,
				out showHorizontalScrollBar, out showVerticalScrollBar, out showSheetTabs,
				out windowLeft, out windowTop, out tabBarWidth,
				out showFormulaBar, out showStatusBar,
				out comments, out objectDrawingDisplayStyle );

			// The lookup by GUID makes a repeated element update the existing view instead of
			// adding a second view with the same Id.
			CustomView customView = customViews[ ( Guid )guid ];
			if ( customView == null )
			{
				customView = new CustomView( customViews.Workbook, true, true );
				customView.Id = ( Guid )guid;
				customViews.Add( customView );
			}

			CustomViewWindowOptions windowOptions = customView.WindowOptions;
			customView.Name = name;
			customView.SetSavePrintOptions( includePrintSettings );
			// Set through SetSaveHiddenRowsAndColumns. SaveCustomView writes
			// SaveHiddenRowsAndColumns back into this same attribute, so the value survives a load
			// and save unchanged.
			customView.SetSaveHiddenRowsAndColumns( showRowColumnHeaders );
			windowOptions.Maximized = isMaximized;
			// Scroll bars are rebuilt from None so flags from an earlier state don't survive.
			// Horizontal and vertical both true gives Horizontal | Vertical; both false leaves
			// None.
			windowOptions.ScrollBars = ScrollBars.None;
			if ( showHorizontalScrollBar )
				windowOptions.ScrollBars |= ScrollBars.Horizontal;
			if ( showVerticalScrollBar )
				windowOptions.ScrollBars |= ScrollBars.Vertical;
			windowOptions.TabBarVisible = showSheetTabs;
			// Custom view bounds are kept in pixels, unlike the workbook view's twips. For
			// example, left 10, top 20, width 800 and height 600 give a rectangle at (10, 20)
			// sized 800 by 600, with the unsigned sizes cast to int.
			windowOptions.BoundsInPixels = Utilities.CreateRectangle( windowLeft, windowTop, ( int )windowWidth, ( int )windowHeight );
			windowOptions.TabBarWidth = ( int )tabBarWidth;
			// This stores a sheet id, not a tab index. SaveCustomView writes back the SheetId of
			// the selected worksheet.
			windowOptions.SelectedWorksheetTabId = ( int )activeSheetId;
			windowOptions.ShowFormulaBar = showFormulaBar;
			windowOptions.ShowStatusBar = showStatusBar;
			windowOptions.ObjectDisplayStyle = objectDrawingDisplayStyle.ToObjectDisplayStyle();
		} 

		#endregion  // LoadCustomWorkbookViewElement

		#region LoadCustomWorkbookViewsElement

		private static void LoadCustomWorkbookViewsElement( XmlPartManagerBase partManager )
		{
			Workbook workbook = partManager.ContextStack.Get<Workbook>();
			if ( workbook == null )
				return;

			// Pushed so the customWorkbookView callbacks that follow can find the collection with
			// ContextStack.Get.
			partManager.ContextStack.Push( workbook.CustomViews );
		} 

		#endregion  // LoadCustomWorkbookViewsElement

		#region LoadExtElement

		private static void LoadExtElement( XmlPartManagerBase partManager )
		{
			string uri;
			// Only the uri is read. The children are handled by their own callbacks when
			// ShouldLoadChildren allows them.
			SpreadsheetMLMain.ReadExtElement( partManager, out uri );
		} 

		#endregion  // LoadExtElement

		#region LoadExternalReferenceElement

		private static void LoadExternalReferenceElement( XmlPartManagerBase partManager )
		{
			string relationshipId;
			SpreadsheetMLMain.ReadExternalReferenceElement( partManager, out relationshipId );

			var pm = GetExcelDocumentManager( partManager );
			// Resolves the relationship id to the data already loaded for the external link part.
			// Entries are appended in the order the elements appear, so the list keeps document
			// order.
			var reference = pm.GetRelationshipDataFromActivePart( relationshipId ) as WorkbookReferenceBase;
			pm.LoadManager.OrderedExternalReferences.Add( reference );
		} 

		#endregion  // LoadExternalReferenceElement

		#region LoadExternalReferencesElement

		private static void LoadExternalReferencesElement( XmlPartManagerBase partManager )
		{
		} 

		#endregion  // LoadExternalReferencesElement

		#region LoadExtLstElement

		private static void LoadExtLstElement( XmlPartManagerBase partManager )
		{
		} 

		#endregion  // LoadExtLstElement

		#region LoadFileSharingElement

		private static void LoadFileSharingElement( XmlPartManagerBase partManager )
		{
			LoadFileSharingElementHelper( partManager );
		}

		#endregion  // LoadFileSharingElement

		#region LoadPivotCacheElement

		/// <summary>
		/// Pairs the cacheId attribute with the pivot cache definition data loaded through the
		/// relationship. If that data is not RoundTripControlData, the element adds nothing. The
		/// cache id is kept so SavePivotCacheElement can write it back unchanged.
		/// </summary>
		private static void LoadPivotCacheElement( XmlPartManagerBase partManager )
		{
			Workbook workbook = partManager.ContextStack.Get<Workbook>();
			if ( workbook == null )
				return;

			uint cacheId;
			string relationshipId;
			SpreadsheetMLMain.ReadPivotCacheElement( partManager, out cacheId, out relationshipId );

			var pm = GetExcelDocumentManager( partManager );
			var pivotCacheDefinition = pm.GetRelationshipDataFromActivePart( relationshipId ) as RoundTripControlData;
			if ( pivotCacheDefinition != null )
				workbook.AddPivotCache( new PivotCacheInfo( pivotCacheDefinition, cacheId ) );
		} 

		#endregion  // LoadPivotCacheElement

		#region LoadPivotCachesElement

		private static void LoadPivotCachesElement( XmlPartManagerBase partManager )
		{
		} 

		#endregion  // LoadPivotCachesElement

		#region LoadSheetElement

		/// <summary>
		/// Adds a worksheet for each sheet element, in document order, keeping the file's sheetId
		/// and visibility. It then tells the load manager which part path holds the sheet's
		/// content, so the worksheet part, loaded after this one, can be matched to it.
		/// </summary>
		private static void LoadSheetElement( XmlPartManagerBase partManager )
		{
			Workbook workbook = partManager.ContextStack.Get<Workbook>();
			if ( workbook == null )
				return;

			string name;
			uint sheetId;
			ST_SheetState state;
			string relationshipId;
			SpreadsheetMLMain.ReadSheetElement( partManager,
				out name, out sheetId, out state, out relationshipId );

			// The unsigned sheetId is passed as a ushort when the sheet is created.
			Worksheet worksheet = workbook.Worksheets.Add( name, ( ushort )sheetId );
			worksheet.ShouldSaveDefaultColumnWidths256th = false;
			worksheet.DisplayOptions.Visibility = state.ToWorksheetVisibility();

			var relationship = partManager.DocumentManager.GetRelationshipFromActivePart( relationshipId );
			// The target path of the relationship is resolved from this workbook part and passed
			// on as its original string.
			string targetPartUri = relationship.GetTargetPartPath().OriginalString;
			GetExcelDocumentManager( partManager ).LoadManager.AddWorksheet( worksheet, targetPartUri );
		} 

		#endregion  // LoadSheetElement

		#region LoadSheetsElement

		private static void LoadSheetsElement( XmlPartManagerBase partManager )
		{
		} 

		#endregion  // LoadSheetsElement

		#region LoadSlicerCacheElement

		/// <summary>
		/// Keeps a slicer cache part only as a raw byte array; any other data behind the
		/// relationship is ignored. On save, SaveSlicerCacheElement writes these bytes out as a new
		/// part.
		/// </summary>
		private static void LoadSlicerCacheElement( XmlPartManagerBase partManager )
		{
			Workbook workbook = partManager.ContextStack.Get<Workbook>();
			if ( workbook == null )
				return;

			string relationshipId;
			SpreadsheetML2009Main.ReadSlicerCacheElement( partManager, out relationshipId );

			var pm = GetExcelDocumentManager( partManager );
			byte[] slicerCache = pm.GetRelationshipDataFromActivePart( relationshipId ) as byte[];
			if ( slicerCache != null )
				workbook.AddSlicerCache( slicerCache );
		} 

		#endregion  // LoadSlicerCacheElement

		#region LoadSlicerCachesElement

		private static void LoadSlicerCachesElement( XmlPartManagerBase partManager )
		{
		} 

		#endregion  // LoadSlicerCachesElement

		#region LoadWorkbookElement

		private static void LoadWorkbookElement( XmlPartManagerBase partManager )
		{
			ST_ConformanceClass strictConformanceClassAttr;
			// The conformance attribute is read but not used here. The document manager's
			// Conformance drives the protection and file-sharing choices instead.
			SpreadsheetMLMain.ReadWorkbookElement( partManager, out strictConformanceClassAttr );

			ObjectModelExcelDocumentManager pm = GetExcelDocumentManager( partManager );
			// From here on, ContextStack.Get<Workbook>() succeeds in the other callbacks; before
			// this push they return early.
			partManager.ContextStack.Push( pm.Workbook );
		} 

		#endregion  // LoadWorkbookElement

		#region LoadWorkbookPrElement

		/// <summary>
		/// Only the date system, object display style, VBA code name, saved external link values
		/// and default theme version are kept. The other workbookPr flags are read and dropped, and
		/// SaveWorkbookElement writes constants for them.
		/// </summary>
		private static void LoadWorkbookPrElement( XmlPartManagerBase partManager )
		{
			Workbook workbook = partManager.ContextStack.Get<Workbook>();
			if ( workbook == null )
				return;

			bool use1904DateSystem;
			ST_Objects objectDrawingDisplayStyle;
			bool showBorderUnselectedTables, filterPrivacy, promptedSolutions, showInkAnnotation, backupFile, saveExternalLinkValues;
			ST_UpdateLinks promptForUpdateExternalReferences;
			string vbaCodeName;
			bool hidePivotFieldList, showPivotChartFilter, allowRefreshQuery, publishItems, checkCompatibility, autoCompressPictures, refreshAllConnections;
			uint? defaultThemeVersion2007;
			bool compareSideBySideWithCurrentDocumentOnOpen;

			SpreadsheetMLMain.ReadWorkbookPrElement( partManager,
				out use1904DateSystem,
				out objectDrawingDisplayStyle,
				out showBorderUnselectedTables,
				out filterPrivacy,
				out promptedSolutions,
				out showInkAnnotation,
				out backupFile,
				out saveExternalLinkValues,
				out promptForUpdateExternalReferences,
				out vbaCodeName,
				out hidePivotFieldList,
				out showPivotChartFilter,
				out allowRefreshQuery,
				out publishItems,
				out checkCompatibility,
				out autoCompressPictures,
				out refreshAllConnections,
				out defaultThemeVersion2007,
				out compareSideBySideWithCurrentDocumentOnOpen );

			// A true 1904 flag gives From1904; false or absent gives From1900.
			workbook.DateSystem = use1904DateSystem ? DateSystem.From1904 : DateSystem.From1900;
			workbook.WindowOptions.ObjectDisplayStyle = objectDrawingDisplayStyle.ToObjectDisplayStyle();
			workbook.VBAObjectName = vbaCodeName;
			workbook.SaveExternalLinkedValues = saveExternalLinkValues;
			workbook.DefaultThemeVersion2007 = defaultThemeVersion2007;
		} 

		#endregion  // LoadWorkbookPrElement

		#region LoadWorkbookProtectionElement

		/// <summary>
		/// Only lockStructure reaches the model, as Workbook.Protected. The document's conformance
		/// picks the overload: transitional files carry 16-bit password values, while strict files
		/// carry algorithm, salt, hash and spin count strings.
		/// </summary>
		private static void LoadWorkbookProtectionElement( XmlPartManagerBase partManager )
		{
			Workbook workbook = partManager.ContextStack.Get<Workbook>();
			if ( workbook == null )
				return;

			bool lockStructure;
			bool lockWindows;
			bool revisionsLocked;

			if ( partManager.DocumentManager.Conformance == ST_ConformanceClass.Transitional )
			{
				ushort? workbookPassword, revisionsPassword;
				SpreadsheetMLMain.ReadWorkbookProtectionElement( partManager,
					out lockStructure,
					out lockWindows,
					out revisionsLocked,
					out workbookPassword,
					out revisionsPassword );
			}
			else
			{
				string workbookAlgorithmSid, revisionsAlgorithmSid;
				uint? workbookSpinCount, revisionsSpinCount;
				string workbookSalt, revisionsSalt, hashValue, revisionsHashValue;

				SpreadsheetMLMain.ReadWorkbookProtectionElement( partManager,
					out lockStructure,
					out lockWindows,
					out revisionsLocked,
					out workbookAlgorithmSid,
					out workbookSalt,
					out hashValue,
					out workbookSpinCount,
					out revisionsAlgorithmSid,
					out revisionsSalt,
					out revisionsHashValue,
					out revisionsSpinCount );
			}

			workbook.Protected = lockStructure;
		} 

		#endregion  // LoadWorkbookProtectionElement

		#region LoadWorkbookViewElement

		/// <summary>
		/// Copies a workbookView element onto the workbook's window options, with bounds in twips.
		/// Missing position or size attributes become 0 through GetValueOrDefault.
		/// SaveWorkbookElement writes zero values as absent attributes, so such bounds survive a
		/// load and save.
		/// </summary>
		private static void LoadWorkbookViewElement( XmlPartManagerBase partManager )
		{
			Workbook workbook = partManager.ContextStack.Get<Workbook>();
			if ( workbook == null )
				return;

			WorkbookWindowOptions windowOptions = workbook.WindowOptions;

			ST_Visibility state;
			bool isMinimized;
			bool showHorizontalScroll, showVerticalScroll, showSheetTabs;
			int? windowLeft, windowTop;
			uint? windowWidth, windowHeight;
			uint tabBarWidth;
			uint firstVisibleTabIndex;
			uint activeTab;
			bool filterPrivateReviewInformation;

			SpreadsheetMLMain.ReadWorkbookViewElement( partManager,
				out state,
				out isMinimized,
				out showHorizontalScroll,
				out showVerticalScroll,
				out showSheetTabs,
				out windowLeft,
				out windowTop,
				out windowWidth,
				out windowHeight,
				out tabBarWidth,
				out firstVisibleTabIndex,
				out activeTab,
				out filterPrivateReviewInformation );

			windowOptions.Minimized = isMinimized;
			windowOptions.ScrollBars = ScrollBars.None;
			if ( showHorizontalScroll )
				windowOptions.ScrollBars |= ScrollBars.Horizontal;
			if ( showVerticalScroll )
				windowOptions.ScrollBars |= ScrollBars.Vertical;
			windowOptions.TabBarVisible = showSheetTabs;
			windowOptions.BoundsInTwips = Utilities.CreateRectangle( windowLeft.GetValueOrDefault(), windowTop.GetValueOrDefault(), ( int )windowWidth.GetValueOrDefault(), ( int )windowHeight.GetValueOrDefault() );
			windowOptions.TabBarWidth = ( int )tabBarWidth;
			// firstSheet and activeTab are tab indexes, unlike the custom view's active sheet id.
			windowOptions.FirstVisibleTabIndex = ( int )firstVisibleTabIndex;
			windowOptions.SelectedWorksheetIndex = ( int )activeTab;
		} 

		#endregion  // LoadWorkbookViewElement

		#endregion  // Static Methods

		#region Instance Methods

		#region SaveCustomView

		/// <summary>
		/// Writes one customWorkbookView from a CustomView, the reverse of
		/// LoadCustomWorkbookViewElement. Values the model doesn't keep go out as false or null:
		/// auto-update, merge interval, changes-saved, only-sync, personal view and minimized.
		/// Comments are written as CommIndicator.
		/// </summary>
		private void SaveCustomView( CustomView customView )
		{
			CustomViewWindowOptions windowOptions = customView.WindowOptions;
			Rectangle bounds = windowOptions.BoundsInPixels;
			bool includePrintSettings = customView.SavePrintOptions;
			bool showRowColumnHeaders = customView.SaveHiddenRowsAndColumns;
			bool isMaximized = windowOptions.Maximized;
			// Flag test on the scroll bar enum: Horizontal | Vertical makes both booleans true,
			// and None makes both false.
			bool showHorizontalScrollBar = ( windowOptions.ScrollBars & ScrollBars.Horizontal ) == ScrollBars.Horizontal;
			bool showVerticalScrollBar = ( windowOptions.ScrollBars & ScrollBars.Vertical ) == ScrollBars.Vertical;
			bool showSheetTabs = windowOptions.TabBarVisible;
			int windowLeft = bounds.X;
			int windowTop = bounds.Y;
			uint windowWidth = ( uint )bounds.Width;
			uint windowHeight = ( uint )bounds.Height;
			uint tabBarWidth = ( uint )windowOptions.TabBarWidth;
			// With no selected worksheet, the active sheet id is written as 0.
			uint activeSheetId = ( uint )( windowOptions.SelectedWorksheet?.SheetId ?? 0 );
			bool showFormulaBar = windowOptions.ShowFormulaBar;
			bool showStatusBar = windowOptions.ShowStatusBar;
			ST_Objects objectDrawingDisplayStyle = windowOptions.ObjectDisplayStyle.ToST_Objects();

			SpreadsheetMLMain.WriteCustomWorkbookViewElement( this, customView.Name, ( ST_Guid )customView.Id,
				activeSheetId, windowWidth, windowHeight, false, null,
				false, false, false,
				includePrintSettings, showRowColumnHeaders, isMaximized,
				false,
				showHorizontalScrollBar, showVerticalScrollBar, showSheetTabs,
				windowLeft, windowTop, tabBarWidth,
				showFormulaBar, showStatusBar,
				ST_Comments.CommIndicator, objectDrawingDisplayStyle );

			// Closes the element that WriteCustomWorkbookViewElement opened; the Write...Element
			// helpers leave their element open for children.
			this.XmlWriteManager.WriteEndElement();
		} 

		#endregion  // SaveCustomView

		#region SaveExtElement_SlicerCaches

		/// <summary>
		/// Writes an ext element with the uri that ShouldLoadChildren accepts, declares the 2009
		/// namespace on it, then writes a slicerCaches list with one slicerCache per stored byte
		/// array. The two WriteEndElement calls close slicerCaches and then ext.
		/// </summary>
		private void SaveExtElement_SlicerCaches( Workbook workbook )
		{
			if ( !workbook.HasSlicerCaches )
				return;

			SpreadsheetMLMain.WriteExtElement( this, "{BBE1A952-AA13-448e-AADC-164F8A28A991}" );

			this.XmlWriteManager.WriteNamespaceDeclaration( SpreadsheetML2009Main.Instance, false );

			SpreadsheetML2009Main.WriteSlicerCachesElement( this );
			workbook.GetSlicerCaches().ForEach( this.SaveSlicerCacheElement );
			this.XmlWriteManager.WriteEndElement();

			this.XmlWriteManager.WriteEndElement();
		} 

		#endregion  // SaveExtElement_SlicerCaches

		#region SaveExtLstElement

		private void SaveExtLstElement( Workbook workbook )
		{
			// Slicer caches are the only extension written here, so with none the extLst element
			// is left out entirely.
			bool hasExtList = workbook.HasSlicerCaches;
			if ( !hasExtList )
				return;

			SpreadsheetMLMain.WriteExtLstElement( this );

			this.SaveExtElement_SlicerCaches( workbook );

			this.XmlWriteManager.WriteEndElement();
		} 

		#endregion  // SaveExtLstElement

		#region SaveFileSharingElement

		private void SaveFileSharingElement( Workbook workbook )
		{
			this.SaveFileSharingElementHelper( workbook );
		} 

		#endregion  // SaveFileSharingElement

		#region SaveFileSharingElementHelper

		/// <summary>
		/// Writes fileSharing only when a write-protection password is set. Transitional output
		/// carries the 16-bit ushort verifier of the password. Strict output carries a verifier
		/// from GetStrictVerifier, which also supplies the algorithm name, salt and spin count. The
		/// user name is FileWriteProtectedByResolved in both cases.
		/// </summary>
		private void SaveFileSharingElementHelper( Workbook workbook )
		{
			if ( !workbook.HasFileWriteProtectionPassword )
				return;

			byte[] password = workbook.GetFileWriteProtectionPasswordUnicode();
			if ( this.DocumentManager.Conformance == ST_ConformanceClass.Transitional )
			{
				string userName = workbook.FileWriteProtectedByResolved;
				ushort xorPasswordHash = FileWriteProtectionValidationInfo.GetXorObfuscationVerifier( password );
				SpreadsheetMLMain.WriteFileSharingElement( this, userName, false, xorPasswordHash );
			}
			else
			{
				string algorithmSid;
				byte[] salt;
				uint spinCount;
				byte[] verifier = FileWriteProtectionValidationInfo.GetStrictVerifier( password,
					out algorithmSid, out salt, out spinCount );

				string userName = workbook.FileWriteProtectedByResolved;
				string hashAlgorithm = algorithmSid;
				byte[] passwordVerifier = verifier;
				byte[] passwordSalt = salt;
				uint? passwordSpinCount = spinCount;

				SpreadsheetMLMain.WriteFileSharingElement( this, userName, false,
					hashAlgorithm, passwordVerifier, passwordSalt, passwordSpinCount );
			}
			// Closes the fileSharing element opened by whichever overload ran.
			this.XmlWriteManager.WriteEndElement();
		} 

		#endregion  // SaveFileSharingElementHelper

		#region SavePivotCacheElement

		private void SavePivotCacheElement( PivotCacheInfo pivotCache )
		{
			// The indexer throws if SaveCore created no part for this cache. The set of pivot
			// caches must therefore stay the same between SaveCore and SaveWorkbookElement.
			string relationshipId = _pivotCacheRIds[pivotCache.PivotCacheDefinitionData];

			SpreadsheetMLMain.WritePivotCacheElement( this,
				pivotCache.CacheId,
				relationshipId );

			this.XmlWriteManager.WriteEndElement();
		} 

		#endregion  // SavePivotCacheElement

		#region SavePivotCachesElement

		private void SavePivotCachesElement( Workbook workbook )
		{
			// With no pivot caches, the pivotCaches element is left out.
			if ( !workbook.HasPivotCaches )
				return;

			SpreadsheetMLMain.WritePivotCachesElement( this );

			workbook.GetPivotCaches().ForEach( this.SavePivotCacheElement );

			this.XmlWriteManager.WriteEndElement();
		}

		#endregion  // SavePivotCachesElement

		#region SaveSheetElement

		private void SaveSheetElement( Worksheet worksheet )
		{
			// Finds the relationship that SaveCore created for this worksheet's part, using the
			// worksheet object itself as the lookup key.
			string relationshipId = this.DocumentManager.GetRelationshipFromActivePart( worksheet ).Id;
			SpreadsheetMLMain.WriteSheetElement( this, worksheet.Name, ( uint )worksheet.SheetId, worksheet.DisplayOptions.Visibility.ToST_SheetState(), relationshipId );
			this.XmlWriteManager.WriteEndElement();
		} 

		#endregion  // SaveSheetElement

		#region SaveSlicerCacheElement

		private void SaveSlicerCacheElement( byte[] slicerCache )
		{
			string relationshipId;
			// The slicer cache part is created at the moment its element is written, and the
			// returned id goes straight into the element.
			this.ExcelDocumentManager.CreatePart(
				ObjectModelSlicerCachePartManager.Instance,
				slicerCache,
				out relationshipId );

			SpreadsheetML2009Main.WriteSlicerCacheElement( this, relationshipId );
			this.XmlWriteManager.WriteEndElement();
		} 

		#endregion  // SaveSlicerCacheElement

		#region SaveWorkbookElement

		/// <summary>
		/// Writes the workbook root and its children in a fixed sequence: fileVersion, fileSharing,
		/// workbookPr, workbookProtection, bookViews, sheets, externalReferences, definedNames,
		/// calcPr, customWorkbookViews, pivotCaches, extLst. Moving a call changes the element
		/// order in the file. Every child opened here or in a helper is closed before the next one
		/// starts.
		/// </summary>
		private void SaveWorkbookElement( WorkbookSaveManagerExcel2007 saveManager )
		{
			var workbook = saveManager.Workbook;
			var windowOptions = workbook.WindowOptions;
			var bounds = windowOptions.BoundsInTwips;

			SpreadsheetMLMain.WriteWorkbookElement( this, saveManager.DocumentManager.Conformance );

			// fileVersion is written with fixed values, not values from the model.
			SpreadsheetMLMain.WriteFileVersionElement( this, "xl", "5", "5", "9303", null );
			this.XmlWriteManager.WriteEndElement();

			this.SaveFileSharingElement( workbook );

			bool use1904DateSystem = workbook.DateSystem == DateSystem.From1904;
			ST_Objects objectDrawingDisplayStyle = windowOptions.ObjectDisplayStyle.ToST_Objects();
			// The code name is written only when VBA data exists, matching the VBA part that
			// SaveCore created.
			string vbaCodeName = workbook.VBAData2007 != null ? workbook.VBAObjectName : null;
			bool savePicturesAndLinkedImagesInsideWorkbook = workbook.SaveExternalLinkedValues;
			uint? defaultThemeVersion2007 = workbook.DefaultThemeVersion2007;
			// Most workbookPr flags are constants. Only the date system, object display style,
			// saved external link values, VBA code name and theme version come from the workbook.
			SpreadsheetMLMain.WriteWorkbookPrElement( this, use1904DateSystem, objectDrawingDisplayStyle, true, false, false, true, false, savePicturesAndLinkedImagesInsideWorkbook, ST_UpdateLinks.UserSet, vbaCodeName, false, false, false, false, false, true, false, defaultThemeVersion2007, true );
			this.XmlWriteManager.WriteEndElement();

			this.SaveWorkbookProtectionElement( workbook );

			// START BookViews element
			SpreadsheetMLMain.WriteBookViewsElement( this );

			bool isMinimized = windowOptions.Minimized;
			bool showHorizontalScrollBar = ( windowOptions.ScrollBars & ScrollBars.Horizontal ) == ScrollBars.Horizontal;
			bool showVerticalScrollBar = ( windowOptions.ScrollBars & ScrollBars.Vertical ) == ScrollBars.Vertical;
			bool showSheetTabs = windowOptions.TabBarVisible;
			// Zero coordinates or sizes are passed as null so their attributes are left out.
			// Bounds of (0, 0, 15000, 9000), for example, write only the width and height.
			int? windowLeft = bounds.X != 0 ? ( int? )bounds.X : null;
			int? windowTop = bounds.Y != 0 ? ( int? )bounds.Y : null;
			uint? windowWidth = bounds.Width != 0 ? ( uint? )bounds.Width : null;
			uint? windowHeight = bounds.Height != 0 ? ( uint? )bounds.Height : null;
			uint tabBarWidth = ( uint )windowOptions.TabBarWidth;
			uint firstVisibleTabIndex = ( uint )windowOptions.FirstVisibleTabIndex;
			// activeTab is the selected worksheet's index, which LoadWorkbookViewElement reads
			// back into SelectedWorksheetIndex.
			uint activeTab = ( uint )windowOptions.SelectedWorksheet.Index;
			SpreadsheetMLMain.WriteWorkbookViewElement(
				this,
				ST_Visibility.Visible,
				isMinimized,
				showHorizontalScrollBar,
				showVerticalScrollBar,
				showSheetTabs,
				windowLeft, windowTop, windowWidth, windowHeight,
				tabBarWidth,
				firstVisibleTabIndex,
				activeTab,
				true );
			this.XmlWriteManager.WriteEndElement();

			// END BookViews element
			this.XmlWriteManager.WriteEndElement();

			// START Sheets element
			SpreadsheetMLMain.WriteSheetsElement( this );

			workbook.Worksheets.ForEach( this.SaveSheetElement );

			// END Sheets element
			this.XmlWriteManager.WriteEndElement();

			// externalReferences lists the relationships of the external link type already on the
			// active part, so it relies on SaveCore having created those parts. With none, the
			// element is left out.
			string externalLinkRelationshipType = ObjectModelExternalLinkPartManager.Instance.GetRelationshipType( saveManager.DocumentManager.Conformance );
			var externalLinkRelationships = new List<IPackageRelationship>( saveManager.DocumentManager.ActivePart.GetRelationships().Where( 
				r => r.RelationshipType == externalLinkRelationshipType ) );
			if ( externalLinkRelationships.Count != 0 )
			{
				SpreadsheetMLMain.WriteExternalReferencesElement( this );
				foreach ( var relationship in externalLinkRelationships )
				{
					SpreadsheetMLMain.WriteExternalReferenceElement( this, relationship.Id );
					this.XmlWriteManager.WriteEndElement();
				}
				this.XmlWriteManager.WriteEndElement();
			}

			// Defined names are written against the workbook's own reference through the shared
			// helper.
			ObjectModelCommonPartHelpers.SaveDefinedNamesElement( this, workbook.CurrentWorkbookReference );

			ST_CalcMode calculationMode = workbook.CalculationMode.ToST_CalcMode();
			ST_RefMode cellReferenceMode = workbook.CellReferenceMode.ToST_RefMode();
			bool isIterativeCalculationEnabled = workbook.IterativeCalculationsEnabled;
			uint maxRecursionIterations = ( uint )workbook.MaxRecursionIterations;
			double maxChange = workbook.MaxChangeInIteration;
			bool useRealCellValues = workbook.Precision == Precision.UseRealCellValues;
			bool recalculateBeforeSave = workbook.RecalculateBeforeSave;
			// The calculation id, thread count and full-calculation flag go out as null, and the
			// file-open, completed and concurrent flags as constants. Only the values that
			// LoadCalcPrElement keeps come from the workbook.
			SpreadsheetMLMain.WriteCalcPrElement( this,
				null,
				calculationMode,
				false,
				cellReferenceMode,
				isIterativeCalculationEnabled,
				maxRecursionIterations,
				maxChange,
				useRealCellValues,
				true,
				recalculateBeforeSave,
				true,
				null,
				null );
			this.XmlWriteManager.WriteEndElement();

			// customWorkbookViews is written only when views exist, with one child per view from
			// SaveCustomView.
			if ( workbook.HasCustomViews )
			{ 
				SpreadsheetMLMain.WriteCustomWorkbookViewsElement( this );

				workbook.CustomViews.ForEach( this.SaveCustomView );

				this.XmlWriteManager.WriteEndElement();
			}

			this.SavePivotCachesElement( workbook );

			this.SaveExtLstElement( workbook );

			this.XmlWriteManager.WriteEndElement(); // </workbook>
		}

		#endregion  // SaveWorkbookElement

		#region SaveWorkbookProtectionElement

		/// <summary>
		/// Written only for a protected workbook, with lockStructure true, windows and revisions
		/// unlocked, and every password, hash, salt and spin count null in both conformance forms.
		/// </summary>
		private void SaveWorkbookProtectionElement( Workbook workbook )
		{
			if ( !workbook.Protected )
				return;

			if ( this.DocumentManager.Conformance == ST_ConformanceClass.Transitional )
			{
				bool lockStructure = workbook.Protected;
				ushort? workbookPassword = null;
				ushort? revisionsPassword = null;
				SpreadsheetMLMain.WriteWorkbookProtectionElement( this,
					lockStructure,
					false,
					false,
					workbookPassword,
					revisionsPassword );
			}
			else
			{
				bool lockStructure = workbook.Protected;
				string workbookAlgorithmSid = null, workbookSalt = null, workbookHashValue = null;
				uint? workbookSpinCount = null;
				string revisionsAlgorithmSid = null, revisionsSalt = null, revisionsHashValue = null;
				uint? revisionsSpinCount = null;

				SpreadsheetMLMain.WriteWorkbookProtectionElement( this,
					lockStructure,
					false,
					false,
					workbookAlgorithmSid,
					workbookSalt,
					workbookHashValue,
					workbookSpinCount,
					revisionsAlgorithmSid,
					revisionsSalt,
					revisionsHashValue,
					revisionsSpinCount );
			}

			this.XmlWriteManager.WriteEndElement();
		}

		#endregion  // SaveWorkbookProtectionElement

		#endregion  // Instance Methods

		#region Properties

		#region ExcelDocumentManager

		/// <summary>
		/// Instance form of GetExcelDocumentManager, used by the save code.
		/// </summary>
		public ObjectModelExcelDocumentManager ExcelDocumentManager
		{
			get { return GetExcelDocumentManager( this ); }
		} 

		#endregion  // ExcelDocumentManager

		#endregion  // Properties

		#endregion  // Private Methods

		#region Helper Methods

		#region GetExcelDocumentManager

		/// <summary>
		/// The cast throws InvalidCastException when the part manager's document manager is not an
		/// ObjectModelExcelDocumentManager.
		/// </summary>
		private static ObjectModelExcelDocumentManager GetExcelDocumentManager( XmlPartManagerBase partManager )
		{
			return ( ObjectModelExcelDocumentManager )partManager.DocumentManager;
		} 

		#endregion  // GetExcelDocumentManager

		#endregion  // Helper Methods
	}
}
