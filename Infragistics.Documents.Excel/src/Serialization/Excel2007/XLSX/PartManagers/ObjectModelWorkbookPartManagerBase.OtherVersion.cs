namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
    using Drawing = System.Drawing;
    using Infragistics.Documents;
    using Infragistics.Documents.Core;
    using Infragistics.Documents.Core.MsoCrypto;
    using Infragistics.Documents.Core.Packaging;
    using System.Runtime.InteropServices;
    using Infragistics.Documents.OfficeOpenXml;
    using Infragistics.Documents.OfficeOpenXml.Core;
    using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
    using Infragistics.Documents.OfficeOpenXml.Excel;
    using Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions;
    using Infragistics.Documents.OfficeOpenXml.Excel.PartManagers;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics.Contracts;
    using System.Linq;

    internal abstract class ObjectModelWorkbookPartManagerBase : WorkbookPartManagerBase
    {
        //// ECMA-376 Part 1:
        //// 18.2 Workbook:

        //// 18.2.1 bookViews (Book Views): 4230
        //// 18.2.2 calcPr (Calculation Properties): 4234
        //// 18.2.3 customWorkbookViews (Custom Workbook Views):4239
        //// 18.2.4 definedName (Defined Name): 4241
        //// 18.2.5 ext (Extension): 4244
        //// 18.2.6 externalReference (External Workbook Reference): 4245
        //// 18.2.7 externalReferences (External References): 4247
        //// 18.2.8 fileSharing (File Sharing Information): 4248
        //// 18.2.9 fileVersion (File Version): 4251
        //// 18.2.10 functionGroup (Function Group): 4253
        //// 18.2.11 functionGroups (Function Groups): 4256
        //// 18.2.12 ignoredError (Ignored Error): 4257
        //// 18.2.13 ignoredErrors (Ignored Errors): 4260
        //// 18.2.14 oleSize (Embedded Object Size): 4261
        //// 18.2.15 pivotCache (Pivot Cache Reference): 4262
        //// 18.2.16 pivotCaches (Pivot Caches): 4264
        //// 18.2.17 sheet (Sheet): 4265
        //// 18.2.18 sheets (Sheets): 4268
        //// 18.2.19 smartTagPr (Smart Tag Feature Support): 4269
        //// 18.2.20 smartTagType (Smart Tag Recognizer Type): 4270
        //// 18.2.21 smartTagTypes (SmartTag Recognizers): 4272
        //// 18.2.22 volatileDependencies (Volatile Dependency Information): 4273
        //// 18.2.23 volatileTopic (Real Time Data Item): 4274
        //// 18.2.24 volatileType (Real Time Data Source): 4277
        //// 18.2.25 volTypes (Real Time Data Sources): 4279
        //// 18.2.26 webPublishObject (Web Publishing Object): 4280
        //// 18.2.27 webPublishObjects (Web Publish Objects): 4282
        //// 18.2.28 webPublishing (Web Publishing Object): 4283
        //// 18.2.29 webPublishing (Web Publishing Object - Alternate Content): 4286
        //// 18.2.30 workbook (Main Workbook): 4287
        //// 18.2.31 workbookPr (Workbook Properties): 4292
        //// 18.2.32 workbookProtection (Workbook Protection): 4298
        //// 18.2.33 workbookView (Book View): 4302

        //// ECMA-376 [x]Extensions Part 1:
        //// 18.2 Workbook:

        //// 18.2.1 bookViews (Book Views): 4765
        //// 18.2.2 calcPr (Calculation Properties): 4769
        //// 18.2.4 customWorkbookView (Custom Workbook View): 4774
        //// 18.2.3 customWorkbookViews (Custom Workbook Views): 4775
        //// 18.2.5 definedName (Defined Name): 4777
        //// 18.2.6 ext (Extension): 4780
        //// 18.2.7 externalReference (External Workbook Reference): 4781
        //// 18.2.8 externalReferences (External References): 4782
        //// 18.2.9 extLst                  (Future Extension List)
        //// 18.2.10 fileSharing (File Sharing Information):            4784
        //// 18.2.11 fileVersion (File Version):                        4787
        //// 18.2.12 functionGroup (Function Group):                    4788
        //// 18.2.13 functionGroups (Function Groups):                  4791
        //// 18.2.14 ignoredError (Ignored Error):                      4792
        //// 18.2.15 ignoredErrors (Ignored Errors):                    4795
        //// 18.2.16 oleSize (Embedded Object Size):                    4796
        //// 18.2.17 pivotCache (Pivot Cache Reference):                4797
        //// 18.2.18 pivotCaches (Pivot Caches):                        4798
        //// 18.2.19 sheet (Sheet):                                     4799
        //// 18.2.20 sheets (Sheets):                                   4801
        //// 18.2.21 smartTagPr (Smart Tag Feature Support):            4802
        //// 18.2.22 smartTagType (Smart Tag Recognizer Type):          4803
        //// 18.2.23 smartTagTypes (SmartTag Recognizers):              4805
        //// 18.2.24 volatileDependencies (Volatile Dependency Information): 4806
        //// 18.2.25 volatileTopic (Real Time Data Item): 4807
        //// 18.2.26 volatileType (Real Time Data Source): 4810
        //// 18.2.27 volTypes (Real Time Data Sources): 4812
        //// 18.2.28 webPublishObject (Web Publishing Object): 4813
        //// 18.2.29 webPublishObjects (Web Publish Objects): 4815
        //// 18.2.30 webPublishing (Web Publishing Object): 4816
        //// 18.2.31 webPublishing (Web Publishing Object - Alternate Content): 4819
        //// 18.2.32 workbook (Main Workbook): 4829
        //// 18.2.33 workbookPr (Workbook Properties): 4836
        //// 18.2.34 workbookProtection (Workbook Protection): 4843
        //// 18.2.35 workbookView (Book View): 4847



        #region Instance Fields

        private System.Collections.Generic.Dictionary<RoundTripControlData, string> _pivotCacheRIds;

        #endregion Instance Fields

        #region Constructors

        /// <summary>
        /// Initializes a new <see cref="ObjectModelWorkbookPartManagerBase"/>.
        /// </summary>
        protected ObjectModelWorkbookPartManagerBase( ) : base( )
        {
            base.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/spreadsheetml/main/bookViews",
                ObjectModelWorkbookPartManagerBase.LoadBookViewsElement );

            base.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/spreadsheetml/main/calcPr",
                ObjectModelWorkbookPartManagerBase.LoadCalcPrElement );

            base.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/spreadsheetml/main/customWorkbookView",
                ObjectModelWorkbookPartManagerBase.LoadCustomWorkbookViewElement );

            base.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/spreadsheetml/main/customWorkbookViews",
                ObjectModelWorkbookPartManagerBase.LoadCustomWorkbookViewsElement );

            base.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/spreadsheetml/main/ext",
                ObjectModelWorkbookPartManagerBase.LoadExtElement );

            base.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/spreadsheetml/main/externalReference",
                ObjectModelWorkbookPartManagerBase.LoadExternalReferenceElement );

            base.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/spreadsheetml/main/externalReferences",
                ObjectModelWorkbookPartManagerBase.LoadExternalReferencesElement );

            base.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/spreadsheetml/main/extLst",
                ObjectModelWorkbookPartManagerBase.LoadExtLstElement );

            base.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/spreadsheetml/main/fileSharing",
                ObjectModelWorkbookPartManagerBase.LoadFileSharingElement );

            base.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/spreadsheetml/main/pivotCache",
                ObjectModelWorkbookPartManagerBase.LoadPivotCacheElement );

            base.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/spreadsheetml/main/pivotCaches",
                ObjectModelWorkbookPartManagerBase.LoadPivotCachesElement );

            base.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/spreadsheetml/main/sheet",
                ObjectModelWorkbookPartManagerBase.LoadSheetElement );

            base.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/spreadsheetml/main/sheets",
                ObjectModelWorkbookPartManagerBase.LoadSheetsElement );

            base.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/spreadsheetml/main/workbook",
                ObjectModelWorkbookPartManagerBase.LoadWorkbookElement );

            base.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/spreadsheetml/main/workbookPr",
                ObjectModelWorkbookPartManagerBase.LoadWorkbookPrElement );

            base.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/spreadsheetml/main/workbookProtection",
                ObjectModelWorkbookPartManagerBase.LoadWorkbookProtectionElement );

            base.RegisterOnElementLoadedCallback(
                "http://purl.oclc.org/ooxml/spreadsheetml/main/workbookView",
                ObjectModelWorkbookPartManagerBase.LoadWorkbookViewElement );


            base.RegisterOnElementLoadedCallback(
                "http://schemas.microsoft.com/office/spreadsheetml/2009/9/main/slicerCache",
                ObjectModelWorkbookPartManagerBase.LoadSlicerCacheElement );

            base.RegisterOnElementLoadedCallback(
              "http://schemas.microsoft.com/office/spreadsheetml/2009/9/main/slicerCaches",
              ObjectModelWorkbookPartManagerBase.LoadSlicerCachesElement );


            ObjectModelCommonPartHelpers.RegisterDefinedNamesElementCallbacks( this );
        }

        #endregion Constructors

        #region Base Class Overrides

        /// <summary>
        /// Creates a dictionary used to hold the relative loading priority of <see cref="PartManagerBase"/> instances that target the part managed by this <see cref="PartManagerBase"/>.
        /// </summary>
        /// <returns>
        /// A dictionary used to hold the relative loading priority of <see cref="PartManagerBase"/> instances that target the part managed by this <see cref="PartManagerBase"/>.
        /// </returns>
        public override Dictionary<PartManagerBase, int> CreateTargetLoadPriorityDictionary( )
        {
            // Theme loads first, styles second and shared strings third, because lower numbers
            // load earlier. Cell styles and string indexes in later parts rely on these tables
            // already being filled.
            return new Dictionary<PartManagerBase, int>( ) { { ObjectModelThemePartManager.Instance, 0 }
                                                           , { ObjectModelStylesPartManager.Instance, 1 }
                                                           , { ObjectModelSharedStringsPartManager.Instance, 2 }
                                                           };
        }



        /// <summary>
        /// Performs the loading of the <see cref="DocumentManager"/> and its managed package parts from the persistent state associated and returns the loaded object model.
        /// </summary>
        /// <returns>
        /// The loaded object model.
        /// </returns>
        /// <exception cref="Exception">
        /// No object model is associated with the <see cref="DocumentManager"/> and no
        /// new object model could be deserialized from a backing stream.
        /// </exception>
        protected override object LoadCore( )
        {
            object result = base.LoadCore( );

            // This runs only after the base load has read every part, so workbook-wide settings
            // are applied once the whole package is known.
            this.ExcelDocumentManager.LoadManager.OnAfterLoadGlobalSettings( );

            return result;
        }

        /// <summary>
        /// Performs the actual saving of the <see cref="DocumentManager"/> and its managed package parts to the persistent state associated.
        /// </summary>
        /// <param name="context">
        /// A caller supplied context used to pass array data to the core save method.
        /// </param>
        protected override void SaveCore( object context )
        {
            // Get the document manager.
            ObjectModelExcelDocumentManager documentManager = this.ExcelDocumentManager;
            // Parts are created in a set order: pivot cache definitions, worksheets, styles,
            // theme, shared strings, external links, VBA. The workbook element is written last, so
            // that every relationship it points to already exists.
            WorkbookSaveManagerExcel2007 saveManager = documentManager.SaveManager;

            // Get a reference to the workbook for ease in referencing.
            Workbook workbook = saveManager.Workbook;

            // Initialize the pivot cache reference ID dictionary.
            _pivotCacheRIds = new Dictionary<RoundTripControlData, string>( );

            // Create the pivot cache definition parts.
            foreach (PivotCacheInfo pivotCacheInfo in
                     workbook.GetPivotCaches( ))
            {
                // Create the part.
                string relationshipId;
                // The definition part has to exist before the workbook element is written, because
                // the pivotCache element refers to it only by the relationship id that comes back
                // here.
                documentManager.CreatePart(
                    ObjectModelPivotCacheDefinitionPartManager.Instance,
                    pivotCacheInfo.PivotCacheDefinitionData,
                    out relationshipId );

                // Save the association.
                _pivotCacheRIds.Add(
                    pivotCacheInfo.PivotCacheDefinitionData,
                    relationshipId );
            }

            // Create the worksheet parts.
            foreach (Worksheet worksheet in
                     workbook.Worksheets)
            {
                // Create the part.
                documentManager.CreatePart(
                    ObjectModelWorksheetPartManager.Instance,
                    worksheet,
                    relationshipId: null );
            }

            // Always write the style part, regardless of whether it is needed or not.
            documentManager.CreatePart(
                ObjectModelStylesPartManager.Instance,
                null,
                relationshipId: null );

            // Always write the theme part, regardless of whether it is needed or not.
            documentManager.CreatePart(
                ObjectModelThemePartManager.Instance,
                null,
                relationshipId: null );

            // The shared string part is written only when at least one shared string is counted.
            // With zero strings the package has no such part.
            if (saveManager.TotalSharedStringCount > 0)
            {
                // Create the shared string part.
                documentManager.CreatePart(
                    ObjectModelSharedStringsPartManager.Instance,
                    null,
                    relationshipId: null );
            }

            // Create the external link parts.
            foreach (var key in
                     saveManager.ExternalReferences.Keys)
            {
                // Skip the current workbook references.
                if (key is CurrentWorkbookReference) continue;

                // Get the reference as an external reference.
                ExternalWorkbookReference externalReference = key as ExternalWorkbookReference;
                // Keys that are neither current nor external workbook references get no part.
                if (externalReference == null) continue;

                // Create the part.
                documentManager.CreatePart(
                    ObjectModelExternalLinkPartManager.Instance,
                    externalReference,
                    relationshipId: null );
            }

            // The VBA project part is made only when VBA data was loaded or set.
            // SaveWorkbookElement also writes the code name under the same rule.
            if (workbook.VBAData2007 != null)
            {
                documentManager.CreatePart(
                    ObjectModelVbaProjectPartManager.Instance,
                    null,
                    relationshipId: null );
            }

            // Save the workbook element.
            this.SaveWorkbookElement(saveManager);
        }

        /// <summary>
        /// Determines whether the <see cref="DocumentManager"/> should be loaded before the target part manager is loaded.
        /// </summary>
        /// <param name="targetPartManagerPrototype">
        /// A <see cref="PartManagerBase"/> that targets the package part managed by this <see cref="PartManagerBase"/>.
        /// </param>
        /// <returns>
        /// True if the <see cref="DocumentManager"/> must be loaded before the target part manager is loaded; otherwise false.
        /// </returns>
        public override bool ShouldBeLoadedBeforeTarget( PartManagerBase targetPartManagerPrototype )
        {
            // Sheet elements are read here and register each worksheet with its target path
            // through AddWorksheet. This part therefore has to load before any worksheet part can
            // find its worksheet.
            if (targetPartManagerPrototype is ObjectModelWorksheetPartManager) return true;
            return base.ShouldBeLoadedBeforeTarget( targetPartManagerPrototype );
        }

        /// <summary>
        /// Determines whether the children of a specified requested element should be loaded.
        /// </summary>
        /// <param name="strictElementName">
        /// The strict name of the element being loaded.
        /// </param>
        /// <returns>
        /// 'True' if the children of the specified element should be loaded; otherwise 'false'.
        /// </returns>
        public override bool ShouldLoadChildren( string strictElementName )
        {
            // Returning false for an ext element skips its whole subtree. Only the extension whose
            // uri matches the one SaveExtElement_SlicerCaches writes is read into, which lets
            // slicerCache elements reach their callback. Every other extension is dropped on load.
            switch (strictElementName)
            {
                case "http://purl.oclc.org/ooxml/spreadsheetml/main/ext":
                    {
                        string uri;
                        // Reading the uri here has no side effects beyond the read, and the choice
                        // depends only on the uri's value.
                        SpreadsheetMLMain.ReadExtElement( this, out uri );
                        switch (uri)
                        {
                            // This must stay equal to the uri written in
                            // SaveExtElement_SlicerCaches, or saved slicer caches are never read
                            // back.
                            case "{BBE1A952-AA13-448e-AADC-164F8A28A991}":
                                return true;

                            default:
                                return false;
                        }
                    }


                default:
                    return base.ShouldLoadChildren( strictElementName );
            }
        }

        #endregion Base Class Overrides

        #region Methods

        #region Callback Methods

        /// <summary>
        /// bookViews needs no handling of its own. Its workbookView child has a separate callback.
        /// </summary>
        private static void LoadBookViewsElement( XmlPartManagerBase partManager )
        {
        }

        private static void LoadCalcPrElement( XmlPartManagerBase partManager )
        {
            var workbook = partManager.ContextStack.Get<Workbook>( );
            if (workbook == null) return;

            uint? calcId;
            ST_CalcMode calcMode;
            bool fullCalcOnLoad;
            ST_RefMode refMode;
            bool iterate;
            uint iterateCount;
            double iterateDelta;
            bool fullPrecision;
            bool calcCompleted;
            bool calcOnSave;
            bool concurrentCalc;
            uint? concurrentManualCount;
            bool? forceFullCalc;

            SpreadsheetMLMain.ReadCalcPrElement(
                partManager,
                out calcId,
                out calcMode,
                out fullCalcOnLoad,
                out refMode,
                out iterate,
                out iterateCount,
                out iterateDelta,
                out fullPrecision,
                out calcCompleted,
                out calcOnSave,
                out concurrentCalc,
                out concurrentManualCount,
                out forceFullCalc );

            // Only these calculation settings are kept on the workbook. The remaining attributes
            // are read so the element is consumed but are not stored.
            workbook.CalculationMode = calcMode.ToCalculationMode( );
            workbook.CellReferenceMode = refMode.ToCellReferenceMode( );
            workbook.IterativeCalculationsEnabled = iterate;
            // iterateCount is unsigned in the file and cast to int here. SaveWorkbookElement casts
            // it back.
            workbook.MaxRecursionIterations = (int)iterateCount;
            workbook.MaxChangeInIteration = iterateDelta;
            // fullPrecision true means real cell values are used. On save,
            // Precision.UseRealCellValues is written back as true.
            workbook.Precision = fullPrecision ? Precision.UseRealCellValues : Precision.DisplayedValuesOnly;
            workbook.RecalculateBeforeSave = calcOnSave;
        }

        private static void LoadCustomWorkbookViewElement( XmlPartManagerBase partManager )
        {
            var customViewCollection = partManager.ContextStack.Get<CustomViewCollection>( );
            if (customViewCollection == null) return;


            string name;
            ST_Guid guid;
            uint activeSheetId, width, height;
            bool autoUpdate;
            uint? mergeInterval;
            bool changesSavedWindow, onlySync, personalView, includePrintSettings, includeHiddenRowsAndColumns, saveAsMaximized, saveAsMinimized, showHorizontalScrollBar, showVerticalScrollBar, showSheetTabs;
            int left, top;
            uint tabBarWidth;
            bool showFormulaBar, showStatusBar;
            ST_Comments comments;
            ST_Objects showObjects;

            SpreadsheetMLMain.ReadCustomWorkbookViewElement(
                partManager,
                out name,
                out guid,
                out activeSheetId,
                out width,
                out height,
                out autoUpdate,
                out mergeInterval,
                out changesSavedWindow,
                out onlySync,
                out personalView,
                out includePrintSettings,
                out includeHiddenRowsAndColumns,
                out saveAsMaximized,
                out saveAsMinimized,
                out showHorizontalScrollBar,
                out showVerticalScrollBar,
                out showSheetTabs,
                out left,
                out top,
                out tabBarWidth,
                out showFormulaBar,
                out showStatusBar,
                out comments,
                out showObjects);


            // Views are matched by GUID. A view whose id already exists is updated in place, so a
            // duplicate GUID in the file ends up as one view holding the values of the last
            // element.
            var ss = customViewCollection[(Guid)guid];
            if (ss == null)
            {
                // The new view gets its id before it is added, so the collection can find it by
                // that id straight away.
                ss = new CustomView(customViewCollection.Workbook, true, true);
                ss.Id = (Guid)guid;
                customViewCollection.Add(ss);
            }

            var window = ss.WindowOptions;

            ss.Name = name;
            ss.SetSavePrintOptions( includePrintSettings );
            ss.SetSaveHiddenRowsAndColumns( includeHiddenRowsAndColumns );

            window.Maximized = saveAsMaximized;

            // The flags are cleared first and then rebuilt from the two attributes, so no earlier
            // value of this view carries over.
            window.ScrollBars = ScrollBars.None;
            if (showHorizontalScrollBar) window.ScrollBars |= ScrollBars.Horizontal;
            if (showVerticalScrollBar) window.ScrollBars |= ScrollBars.Vertical;

            window.TabBarVisible = showSheetTabs;
            // Custom view bounds are kept in pixels and workbook view bounds in twips.
            // SaveCustomView and SaveWorkbookElement write back the same unit that each of them
            // reads. Width and height are unsigned in the file and cast to int here.
            window.BoundsInPixels = new Drawing::Rectangle( left, top, (int)width, (int)height );
            window.TabBarWidth = (int)tabBarWidth;

            // The file holds a sheet id, not an index, so this is stored as a tab id.
            // SaveCustomView writes SheetId back, or 0 when no worksheet is selected.
            window.SelectedWorksheetTabId = (int)activeSheetId;

            window.ShowFormulaBar = showFormulaBar;
            window.ShowStatusBar = showStatusBar;


            window.ObjectDisplayStyle = showObjects.ToObjectDisplayStyle( );
        }


        private static void LoadCustomWorkbookViewsElement( XmlPartManagerBase partManager )
        {
            var workbook = partManager.ContextStack.Get<Workbook>( );
            if (workbook == null) return;

            // customWorkbookView callbacks look the collection up on the context stack, so it must
            // be pushed before any child view is read.
            partManager.ContextStack.Push( workbook.CustomViews );

        }

        /// <summary>
        /// Only the uri is read here. Whether children are walked is decided in ShouldLoadChildren.
        /// </summary>
        private static void LoadExtElement( XmlPartManagerBase partManager )
        {
            string uri;
            SpreadsheetMLMain.ReadExtElement( partManager, out uri );
        }

        private static void LoadExternalReferenceElement( XmlPartManagerBase partManager )
        {
            string relationshipId;
            SpreadsheetMLMain.ReadExternalReferenceElement( partManager, out relationshipId );

            // Store a reference the relationship for later processing.
            var documentManager = GetExcelDocumentManager( partManager );
            // The referenced part has already been loaded, so its data is taken from the
            // relationship. The list keeps document order, which keeps each external reference in
            // the position that formulas refer to by index.
            var externalWorkbookReference = documentManager.GetRelationshipDataFromActivePart( relationshipId ) as ExternalWorkbookReference;
            documentManager.LoadManager.OrderedExternalReferences.Add( externalWorkbookReference );
        }

        /// <summary>
        /// The container has nothing to read. Each externalReference child is handled on its own.
        /// </summary>
        private static void LoadExternalReferencesElement( XmlPartManagerBase partManager )
        {
        }

        /// <summary>
        /// The container has nothing to read. ShouldLoadChildren decides which ext children are
        /// entered.
        /// </summary>
        private static void LoadExtLstElement( XmlPartManagerBase partManager )
        {
        }

        private static void LoadFileSharingElement( XmlPartManagerBase partManager )
        {
            // The workbook comes from the document manager, not the context stack, so this element
            // is handled even if no workbook was pushed.
            Workbook workbook = GetExcelDocumentManager( partManager ).Workbook;

            FileWriteProtectionValidationInfo validationInfo = null;

            string userName;
            // Transitional files carry a 16-bit XOR verifier. Strict files carry an algorithm
            // name, hash, salt and spin count. The reader overload has to match the conformance
            // class of the document.
            if (partManager.DocumentManager.Conformance == ST_ConformanceClass.Transitional)
            {
                bool recommendReadOnly;
                ushort xorObfuscationKey;
                SpreadsheetMLMain.ReadFileSharingElement(
                    partManager,
                    out userName,
                    out recommendReadOnly,
                    out xorObfuscationKey );

                validationInfo = FileWriteProtectionValidationInfo.Create( xorObfuscationKey );
            }
            else
            {
                bool recommendReadOnly;
                string algorithmName;
                byte[] hashValue;
                byte[] saltValue;
                uint? spinCount;

                SpreadsheetMLMain.ReadFileSharingElement(
                    partManager,
                    out userName,
                    out recommendReadOnly,
                    out algorithmName,
                    out hashValue,
                    out saltValue,
                    out spinCount );

                // In strict files, write protection is set up only when a hash is present. A
                // missing spin count is passed as 0.
                if (hashValue != null)
                    validationInfo = FileWriteProtectionValidationInfo.Create(
                        algorithmName,
                        hashValue,
                        saltValue,
                        spinCount.HasValue ? spinCount.Value : 0 );
            }

            // The user name is stored only together with a verifier, so a fileSharing element
            // without a password leaves the workbook unprotected and unattributed.
            if (validationInfo != null)
            {
                // The verifier is kept as pending, not applied, so the password can be checked
                // later against it.
                workbook.PendingFileWriteProtectionValidationInfo = validationInfo;
                workbook.FileWriteProtectedBy = userName;
            }
        }

        private static void LoadPivotCacheElement( XmlPartManagerBase partManager )
        {
            var workbook = partManager.ContextStack.Get<Workbook>( );
            if (workbook == null) return;


            // Get the cache id.
            uint cacheId;

            // Get the relationship id.
            string pivotCacheDefinitionRelationshipId;
            SpreadsheetMLMain.ReadPivotCacheElement(
                partManager,
                out cacheId,
                out pivotCacheDefinitionRelationshipId );
            var documentManager = GetExcelDocumentManager( partManager );
            // Only relationships whose loaded data is round trip data become pivot caches. The
            // cache id from the file is kept so the saved pivotCache element writes back the same
            // id.
            var rtcd = documentManager.GetRelationshipDataFromActivePart( pivotCacheDefinitionRelationshipId ) as RoundTripControlData;
            if (rtcd != null)
            {
                workbook.AddPivotCache( new PivotCacheInfo( rtcd, cacheId ) );
            }
        }

        /// <summary>
        /// The container has nothing to read. Each pivotCache child is handled on its own.
        /// </summary>
        private static void LoadPivotCachesElement( XmlPartManagerBase partManager )
        {
        }

        private static void LoadSheetElement( XmlPartManagerBase partManager )
        {
            Workbook workbook = partManager.ContextStack.Get<Workbook>( );
            if (workbook == null) return;

            // Get attributes.
            string name;
            uint sheetId;
            ST_SheetState sheetState;
            string relationshipId;
            SpreadsheetMLMain.ReadSheetElement(
                partManager,
                out name,
                out sheetId,
                out sheetState,
                out relationshipId );

            // Create and add a worksheet to the workbook.
            var worksheet = workbook.Worksheets.Add( name, (ushort)sheetId );

            // Worksheets loaded from this format start with this flag cleared before any of their
            // own part is read.
            worksheet.ShouldSaveDefaultColumnWidths256th = false;

            // Initialize the worksheet's display options.
            worksheet.DisplayOptions.Visibility = sheetState.ToWorksheetVisibility( );

            // Get the target URI reference from the relationship.
            var packageRelationship = partManager.DocumentManager.GetRelationshipFromActivePart( relationshipId );
            // The original target path string is stored so the worksheet part loaded later can be
            // joined back to this worksheet.
            string targetPath = packageRelationship.GetTargetPartPath( ).OriginalString;

            // Add the worksheet and its target path to the load data.
            var saveManager = GetExcelDocumentManager( partManager );
            saveManager.LoadManager.AddWorksheet( worksheet, targetPath );
        }

        /// <summary>
        /// The container has nothing to read. Each sheet child adds its worksheet.
        /// </summary>
        private static void LoadSheetsElement( XmlPartManagerBase partManager )
        {
        }




        private static void LoadSlicerCacheElement( XmlPartManagerBase partManager )
        {
            var workbook = partManager.ContextStack.Get<Workbook>( );
            if (workbook == null) return;


            string cacheRelationshipId;
            SpreadsheetML2009Main.ReadSlicerCacheElement( partManager, out cacheRelationshipId );


            // Store a reference the relationship for later processing.
            var documentManager = GetExcelDocumentManager( partManager );
            // Slicer caches are kept as raw bytes and never parsed. A relationship whose data is
            // not a byte array is skipped.
            var cacheData = documentManager.GetRelationshipDataFromActivePart( cacheRelationshipId ) as byte[];
            if (cacheData != null)
            {
                workbook.AddSlicerCache( cacheData );
            }
        }

        /// <summary>
        /// The container has nothing to read. Each slicerCache child is handled on its own.
        /// </summary>
        private static void LoadSlicerCachesElement( XmlPartManagerBase partManager )
        {
        }

        private static void LoadWorkbookElement( XmlPartManagerBase partManager )
        {
            ST_ConformanceClass conformance;
            // Conformance is read so the element is consumed. The reader overloads below use the
            // document manager's Conformance value instead.
            SpreadsheetMLMain.ReadWorkbookElement(
                partManager,
                out conformance );


            // Pushing the workbook here is what lets the child callbacks find it through
            // ContextStack.Get. When this has not run they get null and return without doing
            // anything.
            partManager.ContextStack.Push( GetExcelDocumentManager( partManager ).Workbook );
        }

        private static void LoadWorkbookPrElement( XmlPartManagerBase partManager )
        {
            var workbook = partManager.ContextStack.Get<Workbook>( );
            if (workbook == null) return;

            bool date1904;
            ST_Objects showObjects;
            bool showBorderUnselectedTables, filterPrivacy, promptedSolutions, showInkAnnotation, backupFile, saveExternalLinkValues, showPivotChartFilter, allowRefreshQuery;
            ST_UpdateLinks updateLinks;
            string codeName;
            bool hidePivotFieldList, showPivotChartElementButton, checkCompatiblity, autoCompressPictures, refreshAllConnections, commitedChangesOnly, saveDataRegions;
            uint? defaultThemeVersion;
            bool publishItems;

            SpreadsheetMLMain.ReadWorkbookPrElement(
                partManager,
                out date1904,
                out showObjects,
                out showBorderUnselectedTables,
                out filterPrivacy,
                out promptedSolutions,
                out showInkAnnotation,
                out backupFile,
                out saveExternalLinkValues,
                out updateLinks,
                out codeName,
                out hidePivotFieldList,
                out showPivotChartElementButton,
                out checkCompatiblity,
                out autoCompressPictures,
                out refreshAllConnections,
                out commitedChangesOnly,
                out saveDataRegions,
                out defaultThemeVersion,
                out publishItems);

            // date1904 selects the 1904 date system. Otherwise the 1900 system is used, and
            // SaveWorkbookElement writes the same flag back from DateSystem.
            workbook.DateSystem = date1904 ? DateSystem.From1904 : DateSystem.From1900;
            // The object display style from workbookPr belongs to the workbook window. Custom
            // views read their own value from showObjects.
            workbook.WindowOptions.ObjectDisplayStyle = showObjects.ToObjectDisplayStyle( );
            workbook.VBAObjectName = codeName;
            workbook.SaveExternalLinkedValues = saveExternalLinkValues;
        }

        private static void LoadWorkbookProtectionElement( XmlPartManagerBase partManager )
        {
            var workbook = partManager.ContextStack.Get<Workbook>( );
            if (workbook == null) return;

            bool lockWindows, allowStructureChanges, lockRevision;

            // The reader overload must match the conformance class. Only the lock flags are used
            // after the branch.
            if (partManager.DocumentManager.Conformance == ST_ConformanceClass.Transitional)
            {
                ushort? xorPassword;
                ushort? xorRevisionsPassword;
                SpreadsheetMLMain.ReadWorkbookProtectionElement(
                    partManager,
                    out lockWindows,
                    out allowStructureChanges,
                    out lockRevision,
                    out xorPassword,
                    out xorRevisionsPassword);
            }
            else
            {
                string algorithmName;
                string hashValue;
                string saltValue;
                uint? spinCount;

                string revisionsAlgorithmName;
                string revisionsHashValue;
                string revisionsSaltValue;
                uint? revisionsSpinCount;

                SpreadsheetMLMain.ReadWorkbookProtectionElement(
                    partManager,
                    out lockWindows,
                    out allowStructureChanges,
                    out lockRevision,
                    out algorithmName,
                    out hashValue,
                    out saltValue,
                    out spinCount,
                    out revisionsAlgorithmName,
                    out revisionsHashValue,
                    out revisionsSaltValue,
                    out revisionsSpinCount);
            }

            // Only lockWindows is mapped to the workbook's Protected flag.
            workbook.Protected = lockWindows;
        }

        private static void LoadWorkbookViewElement( XmlPartManagerBase partManager )
        {
            var workbook = partManager.ContextStack.Get<Workbook>( );
            if (workbook == null) return;
            var windowsOptions = workbook.WindowOptions;

            ST_Visibility visibility;
            bool minimized, horizontalScroll, verticalScroll, tabBarVisible;
            int? left, top;
            uint? width, height;
            uint tabBarWidth;
            uint firstSheetIndex, activeSheetIndex;
            bool show;
            SpreadsheetMLMain.ReadWorkbookViewElement(
                partManager,
                out visibility,
                out minimized,
                out horizontalScroll,
                out verticalScroll,
                out tabBarVisible,
                out left,
                out top,
                out width,
                out height,
                out tabBarWidth,
                out firstSheetIndex,
                out activeSheetIndex,
                out show);

            windowsOptions.Minimized = minimized;
            // Clearing and then OR-ing gives, for example, Horizontal alone when only
            // horizontalScroll is true, and None when both are false.
            windowsOptions.ScrollBars = ScrollBars.None;
            if (horizontalScroll) windowsOptions.ScrollBars |= ScrollBars.Horizontal;
            if (verticalScroll) windowsOptions.ScrollBars |= ScrollBars.Vertical;
            windowsOptions.TabBarVisible = tabBarVisible;
            // Absent attributes become 0. On save, a 0 in any of these omits the attribute, so a
            // view without bounds stays without bounds after a round trip.
            windowsOptions.BoundsInTwips = new Drawing::Rectangle( left.GetValueOrDefault( ),
                                                      top.GetValueOrDefault( ),
                                                      (int)width.GetValueOrDefault( ),
                                                      (int)height.GetValueOrDefault( ) );
            windowsOptions.TabBarWidth = (int)tabBarWidth;
            windowsOptions.FirstVisibleTabIndex = (int)firstSheetIndex;
            windowsOptions.SelectedWorksheetIndex = (int)activeSheetIndex;
        }

        #endregion Callback Methods

        #region SaveCore Helpers

        /// <summary>
        /// Performs the save operation for a child element of an
        /// element associated with this <see cref="ObjectModelWorkbookPartManagerBase"/>.
        /// </summary>
        /// <param name="customView">
        /// The <see cref="CustomView"/> that requires serialization.
        /// </param>
        private void SaveCustomView( CustomView customView )
        {
            // Each view's values are read from its own window options, and only the fields listed
            // here are written.
            CustomViewWindowOptions windowOptions = customView.WindowOptions;
            var bounds = windowOptions.BoundsInPixels;

            SpreadsheetMLMain.WriteCustomWorkbookViewElement( this,
                                                              customView.Name,
                                                              (ST_Guid)customView.Id,
                                                              (uint)(windowOptions.SelectedWorksheet == null ? 0 : windowOptions.SelectedWorksheet.SheetId),
                                                              (uint)bounds.Width,
                                                              (uint)bounds.Height,
                                                              false,
                                                              null,
                                                              false,
                                                              false,
                                                              false,
                                                              customView.SavePrintOptions,
                                                              customView.SaveHiddenRowsAndColumns,
                                                              windowOptions.Maximized,
                                                              false,
                                                              windowOptions.ScrollBars.HasFlag( ScrollBars.Horizontal ),
                                                              windowOptions.ScrollBars.HasFlag( ScrollBars.Vertical ),
                                                              windowOptions.TabBarVisible,
                                                              bounds.X,
                                                              bounds.Y,
                                                              (uint)windowOptions.TabBarWidth,
                                                              windowOptions.ShowFormulaBar,
                                                              windowOptions.ShowStatusBar,
                                                              ST_Comments.Indicator,
                                                              windowOptions.ObjectDisplayStyle.ToST_Objects( )
                                                              );

            // Write the closing element tag.
            this.XmlWriteManager.WriteEndElement( );
        }

        private void SaveExtElement_SlicerCaches( Workbook workbook )
        {
            // Without slicer caches, no ext element is written at all.
            if (workbook.HasSlicerCaches == false) return;

            // This is the same uri ShouldLoadChildren accepts on load. Changing one without the
            // other loses slicer caches on the round trip.
            SpreadsheetMLMain.WriteExtElement( this, "{BBE1A952-AA13-448e-AADC-164F8A28A991}" );

            // The 2009 namespace is declared on the ext element so the slicerCaches child and its
            // children can use its prefix.
            this.XmlWriteManager.WriteNamespaceDeclaration( SpreadsheetML2009Main.Instance );

            SpreadsheetML2009Main.WriteSlicerCachesElement( this );

            workbook.GetSlicerCaches( )
                    .ForEach( this.SaveSlicerCacheElement );

            // The first call closes slicerCaches and the second closes the ext element.
            this.XmlWriteManager.WriteEndElement( );

            this.XmlWriteManager.WriteEndElement( );
        }



        /// <summary>
        /// Performs the save operation for a child element of an
        /// element associated with this <see cref="ObjectModelWorkbookPartManagerBase"/>.
        /// </summary>
        /// <param name="workbook">
        /// The <see cref="Workbook"/> whose extentions require serialization.
        /// </param>
        private void SaveExtLstElement( Workbook workbook )
        {
            // extLst is written only when some extension has data, and slicer caches are the only
            // extension checked here.
            var hasSlicerCache = workbook.HasSlicerCaches;

            // Bail if we don't have any extenstion data.
            if (hasSlicerCache == false) return;

            SpreadsheetMLMain.WriteExtLstElement( this );


            this.SaveExtElement_SlicerCaches( workbook );



            // End the extension list element.
            this.XmlWriteManager.WriteEndElement( );
        }

        /// <summary>
        /// Performs the save operation for a child element of an
        /// element associated with this <see cref="ObjectModelWorkbookPartManagerBase"/>.
        /// </summary>
        /// <param name="workbook">
        /// The <see cref="Workbook"/> whose file sharing information requires serialization.
        /// </param>
        private void SaveFileSharingElement( Workbook workbook )
        {
            // fileSharing is written only when a write protection password is set, which mirrors
            // the load side. There a verifier is required before the user name is taken.
            if (workbook.HasFileWriteProtectionPassword == false) return;

            byte[] fileWriteProtectionPasswordHashUnicode = workbook.GetFileWriteProtectionPasswordUnicode( );

            // The verifier written matches the document's conformance class: a XOR value for
            // transitional, a hash with algorithm, salt and spin count for strict. The same split
            // is used on load.
            if (this.DocumentManager.Conformance == ST_ConformanceClass.Transitional)
            {
                ushort xorValue = FileWriteProtectionValidationInfo.GetXorObfuscationVerifier( fileWriteProtectionPasswordHashUnicode );

                // Write the element.
                SpreadsheetMLMain.WriteFileSharingElement(
                    this,
                    workbook.FileWriteProtectedByResolved,
                    false,
                    xorValue );
            }
            else
            {
                string algorithmName;
                byte[] saltValue;
                uint spinCount;

                var hashValue = FileWriteProtectionValidationInfo.GetStrictVerifier(
                    fileWriteProtectionPasswordHashUnicode,
                    out algorithmName,
                    out saltValue,
                    out spinCount);

                SpreadsheetMLMain.WriteFileSharingElement(
                    this,
                    workbook.FileWriteProtectedByResolved,
                    false,
                    algorithmName,
                    hashValue,
                    saltValue,
                    spinCount);
            }

            // Write the closing tag.
            this.XmlWriteManager.WriteEndElement( );
        }

        /// <summary>
        /// Performs the save operation for a child element of an
        /// element associated with this <see cref="ObjectModelWorkbookPartManagerBase"/>.
        /// </summary>
        /// <param name="pivotCache">
        /// The <see cref="PivotCacheInfo"/> that requires serialization.
        /// </param>
        private void SavePivotCacheElement( PivotCacheInfo pivotCache )
        {
            // SaveCore fills this map before the workbook element is written, so every cache that
            // GetPivotCaches returns has an id here by now. Writing a pivotCache element without
            // that earlier step throws on the lookup.
            string pivotCacheDefinitionRId = _pivotCacheRIds[pivotCache.PivotCacheDefinitionData];

            SpreadsheetMLMain.WritePivotCacheElement( this, pivotCache.CacheId, pivotCacheDefinitionRId );

            // Write the end tag.
            this.XmlWriteManager.WriteEndElement( );
        }

        /// <summary>
        /// Performs the save operation for a child element of an
        /// element associated with this <see cref="ObjectModelWorkbookPartManagerBase"/>.
        /// </summary>
        /// <param name="workbook">
        /// The <see cref="Workbook"/> whose pivot caches require serialization.
        /// </param>
        private void SavePivotCachesElement( Workbook workbook )
        {
            // pivotCaches is written only when caches exist. Each child looks up the relationship
            // id that SaveCore recorded.
            if (workbook.HasPivotCaches == false) return;

            SpreadsheetMLMain.WritePivotCachesElement( this );

            // Save a pivot cache element for each pivot cache.
            workbook.GetPivotCaches( )
                    .ForEach( this.SavePivotCacheElement );

            // End the pivot caches element.
            this.XmlWriteManager.WriteEndElement( );
        }

        /// <summary>
        /// Performs the save operation for a child element of an
        /// element associated with this <see cref="ObjectModelWorkbookPartManagerBase"/>.
        /// </summary>
        /// <param name="worksheet">
        /// The <see cref="Worksheet"/> whose element requires serialization.
        /// </param>
        private void SaveSheetElement( Worksheet worksheet )
        {
            // Get the worksheet's relationship ID.
            string relationshipId = this.DocumentManager.GetRelationshipFromActivePart( worksheet ).Id;
            // The sheet id is written as stored, not renumbered, so the ids a custom view records
            // as its active sheet still match a sheet after a save and reload.
            SpreadsheetMLMain.WriteSheetElement( this,
                                                 worksheet.Name,
                                                 (uint)worksheet.SheetId,
                                                 worksheet.DisplayOptions.Visibility.ToST_SheetState( ),
                                                 relationshipId );

            // Write the closing tag.
            this.XmlWriteManager.WriteEndElement( );
        }

        /// <summary>
        /// Performs the save operation for a child element of an
        /// element associated with this <see cref="ObjectModelWorkbookPartManagerBase"/>.
        /// </summary>
        /// <param name="slicerCache">
        /// The raw data in the slicer cache.
        /// </param>
        private void SaveSlicerCacheElement( byte[] slicerCache )
        {
            string srid;
            // Each slicer cache gets a new part while the workbook element is being written, and
            // its relationship id is written at once. The raw bytes are saved back exactly as they
            // were loaded.
            this.ExcelDocumentManager.CreatePart( ObjectModelSlicerCachePartManager.Instance, slicerCache, out srid );

            SpreadsheetML2009Main.WriteSlicerCacheElement( this, srid );

            // write end element for slicer cache.
            this.XmlWriteManager.WriteEndElement( );
        }

        /// <summary>
        /// Performs the save operation for this element.
        /// </summary>
        /// <param name="saveManager">
        /// The <see cref="WorkbookSaveManagerExcel2007"/> associated with this <see cref="ObjectModelWorkbookPartManagerBase"/>.
        /// </param>
        private void SaveWorkbookElement( WorkbookSaveManagerExcel2007 saveManager )
        {
            // Get a reference to the workbook for ease in referencing.
            Workbook workbook = saveManager.Workbook;
            WorkbookWindowOptions wbWindowOptions = workbook.WindowOptions;
            var bounds = wbWindowOptions.BoundsInTwips;

            // Write the workbook element.
            SpreadsheetMLMain.WriteWorkbookElement( this, saveManager.DocumentManager.Conformance );

            // Child elements are written in the order the workbook schema requires: fileSharing,
            // workbookPr, workbookProtection, bookViews, sheets, externalReferences, definedNames,
            // calcPr, customWorkbookViews, pivotCaches, extLst. Moving a call changes the element
            // order in the saved file.
            this.SaveFileSharingElement( workbook );

            SpreadsheetMLMain.WriteWorkbookPrElement( this,
                                                      workbook.DateSystem == DateSystem.From1904,
                                                      wbWindowOptions.ObjectDisplayStyle.ToST_Objects( ),
                                                      true,
                                                      false,
                                                      false,
                                                      true,
                                                      false,
                                                      workbook.SaveExternalLinkedValues,
                                                      ST_UpdateLinks.UserSet,
                                                      workbook.VBAData2007 != null ? workbook.VBAObjectName : null,
                                                      false,
                                                      false,
                                                      false,
                                                      false,
                                                      false,
                                                      true,
                                                      false,
                                                      null,
                                                      true );

            // This closes workbookPr, which WriteWorkbookPrElement leaves open.
            this.XmlWriteManager.WriteEndElement( );

            this.SaveWorkbookProtectionElement( workbook );


            SpreadsheetMLMain.WriteBookViewsElement( this );
            SpreadsheetMLMain.WriteWorkbookViewElement( this,
                                                        ST_Visibility.visible,
                                                        wbWindowOptions.Minimized,
                                                        wbWindowOptions.ScrollBars.HasFlag( ScrollBars.Horizontal ),
                                                        wbWindowOptions.ScrollBars.HasFlag( ScrollBars.Vertical ),
                                                        wbWindowOptions.TabBarVisible,
                                                        bounds.X == 0 ? (int?)null : bounds.X,
                                                        bounds.Y == 0 ? (int?)null : bounds.Y,
                                                        bounds.Width == 0 ? (uint?)null : (uint)bounds.Width,
                                                        bounds.Height == 0 ? (uint?)null : (uint)bounds.Height,
                                                        (uint)wbWindowOptions.TabBarWidth,
                                                        (uint)wbWindowOptions.FirstVisibleTabIndex,
                                                        (uint)wbWindowOptions.SelectedWorksheet.Index,
                                                        true );
            // The first call closes workbookView and the second closes bookViews.
            this.XmlWriteManager.WriteEndElement( );
            this.XmlWriteManager.WriteEndElement( );

            SpreadsheetMLMain.WriteSheetsElement( this );
            workbook.Worksheets
                    .ForEach( this.SaveSheetElement );
            // This closes sheets after one sheet element per worksheet, written in collection
            // order.
            this.XmlWriteManager.WriteEndElement( );

            // The relationship type depends on conformance, so the filter has to use the same
            // class the parts were created under.
            string externalLinkRelationshipType = ObjectModelExternalLinkPartManager.Instance.GetRelationshipType( saveManager.DocumentManager.Conformance );
            // External link elements are taken from the relationships SaveCore made on the active
            // part, not from the references themselves. This keeps every written id equal to a
            // relationship that really exists, and the current workbook reference, which gets no
            // part, gets no element either.
            var externalLinkRelationships = new List<IPackageRelationship>( saveManager.DocumentManager.ActivePart.GetRelationships( )
                                                                           .Where( r => r.RelationshipType == externalLinkRelationshipType ) );

            if (externalLinkRelationships.Count > 0)
            {
                SpreadsheetMLMain.WriteExternalReferencesElement( this );
                foreach (var externalLinkRelationship in
                             externalLinkRelationships)
                {
                    SpreadsheetMLMain.WriteExternalReferenceElement( this, externalLinkRelationship.Id );
                    this.XmlWriteManager.WriteEndElement( );
                }

                // This closes externalReferences. The element is written only when at least one
                // external link relationship exists, so it is never left empty.
                this.XmlWriteManager.WriteEndElement( );
            }

            // Defined names are saved from the current workbook reference, after
            // externalReferences, so names that point into external workbooks refer to references
            // already listed.
            ObjectModelCommonPartHelpers.SaveDefinedNamesElement( this, workbook.CurrentWorkbookReference );

            // The calcId and the concurrency fields are written as null or fixed values. Only
            // settings the workbook keeps come from it.
            SpreadsheetMLMain.WriteCalcPrElement( this,
                                                  null,
                                                  workbook.CalculationMode.ToST_CalcMode( ),
                                                  false,
                                                  workbook.CellReferenceMode.ToST_RefMode( ),
                                                  workbook.IterativeCalculationsEnabled,
                                                  (uint)workbook.MaxRecursionIterations,
                                                  workbook.MaxChangeInIteration,
                                                  workbook.Precision == Precision.UseRealCellValues,
                                                  true,
                                                  workbook.RecalculateBeforeSave,
                                                  true,
                                                  null,
                                                  null );

            // This closes calcPr, which the writer leaves open.
            this.XmlWriteManager.WriteEndElement( );

            // customWorkbookViews is written only when views exist, so the file never gets an
            // empty element.
            if (workbook.HasCustomViews)
            {
                SpreadsheetMLMain.WriteCustomWorkbookViewsElement( this );
                workbook.CustomViews
                        .ForEach( this.SaveCustomView );
                this.XmlWriteManager.WriteEndElement( );
            }

            this.SavePivotCachesElement( workbook );

            this.SaveExtLstElement( workbook );

            // This closes the workbook element opened by WriteWorkbookElement.
            this.XmlWriteManager.WriteEndElement( );
        }

        /// <summary>
        /// Performs the save operation for a child element of an
        /// element associated with this <see cref="ObjectModelWorkbookPartManagerBase"/>.
        /// </summary>
        /// <param name="workbook">
        /// The <see cref="Workbook"/> whose workbook protection data requires serialization.
        /// </param>
        private void SaveWorkbookProtectionElement( Workbook workbook )
        {
            // workbookProtection is omitted when the workbook is not protected. When it is, only
            // the Protected flag is written, with every password field null.
            if (workbook.Protected == false) return;

            if (this.DocumentManager.Conformance == ST_ConformanceClass.Transitional)
            {
                SpreadsheetMLMain.WriteWorkbookProtectionElement(
                    this,
                    workbook.Protected,
                    false,
                    false,
                    null,
                    null);
            }
            else
            {
                SpreadsheetMLMain.WriteWorkbookProtectionElement(
                    this,
                    workbook.Protected,
                    false,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null);
            }
            // This closes workbookProtection, opened by either writer overload.
            this.XmlWriteManager.WriteEndElement();
        }

        #endregion SaveCore Helpers

        #endregion Methods

        #region Properties

        #region ExcelDocumentManager

        /// <summary>
        /// Returns the <see cref="ObjectModelExcelDocumentManager"/> associated with this <see cref="ObjectModelWorkbookPartManagerBase"/>.
        /// </summary>
        public ObjectModelExcelDocumentManager ExcelDocumentManager { get { return GetExcelDocumentManager( this ); } }

        #endregion ExcelDocumentManager

        #endregion Properties

        #region Static Methods

        #region GetExcelDocumentManager

        private static ObjectModelExcelDocumentManager GetExcelDocumentManager( XmlPartManagerBase partManager )
        {
            // The cast assumes every document manager used with this part manager is the Excel
            // object model one. Any other type throws InvalidCastException.
            return (ObjectModelExcelDocumentManager)partManager.DocumentManager;
        }

        #endregion GetExcelDocumentManager

        #endregion Static Methods
    }
}
