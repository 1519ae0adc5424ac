/*
 * Reads and writes the legacy VML drawing part of a worksheet, which holds the shapes behind cell
 * comments and other legacy shapes. On load, the constructor has registered one static callback
 * per element name. The root callback puts a shape list on the shared context stack, and each
 * shape callback adds a LegacyShapeData to that list and pushes it. Child-element callbacks then
 * copy values into whichever shape or shapetype data they find on the stack, while the raw bytes
 * of the part are kept and a text box is cached whole. On save, stored raw bytes are either
 * written back unchanged, or a new document is built from the worksheet's shapes: the nested
 * visitor fills each shape's data from the object model, then the Save methods write shapetypes,
 * shapes and client data in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Infragistics.Documents.Core;
using Infragistics.Documents.Excel.FormulaUtilities;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Excel;
using Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
    /// <summary>
    /// Object model manager for vml drawings part.
    /// </summary>
    internal sealed class ObjectModelVmlDrawingPartManager : VmlDrawingPartManager
    {
        #region Constructor

        /// <summary>
        /// Builds the table from element name to load callback. Since the only instance is the
        /// static Instance field, the table is built once and shared by every load. Keys have the
        /// form namespace URI, a slash, then local name, except for the bare "xml" root.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This method is one big switch statement that can not really be optimized more")]
        private ObjectModelVmlDrawingPartManager()
            : base(false)
        {
            // The root handler must run before any shape or shapetype handler, because those look
            // up the list it pushes and do nothing when it is absent.
            this.RegisterOnElementLoadedCallback("xml", LoadXmlElement);

            // Image data is kept only when its relationship id resolves, in the active part, to
            // image content (see LoadImageDataElement).
            this.RegisterOnElementLoadedCallback("urn:schemas-microsoft-com:vml/imagedata", LoadImageDataElement);
            this.RegisterOnElementLoadedCallback("urn:schemas-microsoft-com:vml/path", LoadPathElement);
            // Shadow is read only to note that one exists; its attribute values are not kept.
            this.RegisterOnElementLoadedCallback("urn:schemas-microsoft-com:vml/shadow", LoadShadowElement);
            // Shape handling creates the LegacyShapeData that most of the handlers below write
            // into.
            this.RegisterOnElementLoadedCallback("urn:schemas-microsoft-com:vml/shape", LoadShapeElement);
            // A shapetype pushes its own data object, so lock, path and stroke children inside it
            // attach there rather than to a shape.
            this.RegisterOnElementLoadedCallback("urn:schemas-microsoft-com:vml/shapetype", LoadShapetypeElement);
            // Stroke values are recorded only when shapetype data is on the stack; inside a plain
            // shape they are dropped.
            this.RegisterOnElementLoadedCallback("urn:schemas-microsoft-com:vml/stroke", LoadStrokeElement);

            // Lock, like path, goes to shapetype data when one is on the stack and to shape data
            // otherwise.
            this.RegisterOnElementLoadedCallback("urn:schemas-microsoft-com:office:office/lock", LoadLockElement);

            // The anchor text must hold exactly eight comma-separated integers to be kept.
            this.RegisterOnElementLoadedCallback("urn:schemas-microsoft-com:office:excel/Anchor", LoadAnchorElement);
            this.RegisterOnElementLoadedCallback("urn:schemas-microsoft-com:office:excel/AutoFill", LoadAutoFillElement);
            this.RegisterOnElementLoadedCallback("urn:schemas-microsoft-com:office:excel/AutoLine", LoadAutoLineElement);
            this.RegisterOnElementLoadedCallback("urn:schemas-microsoft-com:office:excel/AutoPict", LoadAutoPictElement);
            this.RegisterOnElementLoadedCallback("urn:schemas-microsoft-com:office:excel/CF", LoadCFElement);
            // The ClientData handler sets only the object type; each child element listed after it
            // has its own handler.
            this.RegisterOnElementLoadedCallback("urn:schemas-microsoft-com:office:excel/ClientData", LoadClientDataElement);
            this.RegisterOnElementLoadedCallback("urn:schemas-microsoft-com:office:excel/ColHidden", LoadColHiddenElement);
            this.RegisterOnElementLoadedCallback("urn:schemas-microsoft-com:office:excel/Column", LoadColumnElement);
            this.RegisterOnElementLoadedCallback("urn:schemas-microsoft-com:office:excel/DefaultSize", LoadDefaultSizeElement);
            this.RegisterOnElementLoadedCallback("urn:schemas-microsoft-com:office:excel/FirstButton", LoadFirstButtonElement);
            // The macro text is parsed into a formula object at load time, so a parse failure
            // simply leaves it unset.
            this.RegisterOnElementLoadedCallback("urn:schemas-microsoft-com:office:excel/FmlaMacro", LoadFmlaMacroElement);
            this.RegisterOnElementLoadedCallback("urn:schemas-microsoft-com:office:excel/MapOCX", LoadMapOCXElement);
            this.RegisterOnElementLoadedCallback("urn:schemas-microsoft-com:office:excel/MoveWithCells", LoadMoveWithCellsElement);
            this.RegisterOnElementLoadedCallback("urn:schemas-microsoft-com:office:excel/NoThreeD", LoadNoThreeDElement);
            this.RegisterOnElementLoadedCallback("urn:schemas-microsoft-com:office:excel/PrintObject", LoadPrintObjectElement);
            this.RegisterOnElementLoadedCallback("urn:schemas-microsoft-com:office:excel/RowHidden", LoadRowHiddenElement);
            this.RegisterOnElementLoadedCallback("urn:schemas-microsoft-com:office:excel/Row", LoadRowElement);
            this.RegisterOnElementLoadedCallback("urn:schemas-microsoft-com:office:excel/SizeWithCells", LoadSizeWithCellsElement);
            // The two alignment handlers store an empty string instead of null, which keeps the
            // element on save.
            this.RegisterOnElementLoadedCallback("urn:schemas-microsoft-com:office:excel/TextHAlign", LoadTextHAlignElement);
            this.RegisterOnElementLoadedCallback("urn:schemas-microsoft-com:office:excel/TextVAlign", LoadTextVAlignElement);
            this.RegisterOnElementLoadedCallback("urn:schemas-microsoft-com:office:excel/Visible", LoadVisibleElement);
        }

        #endregion Constructor

        #region Methods

        #region Public

        /// <summary>
        /// Called by the XML stream reading when encountering a unknown element or attribute.
        /// </summary>
        /// <param name="strictElementName">The name for the element.</param>
        /// <returns>
        /// A value indicating what to do with the unknown element.
        /// </returns>
        public override UnknownElementAction GetUnknownElementAction(string strictElementName)
        {
            // Only the VML text box gets special handling. Caching keeps the whole element so
            // OnUnknownStructureLoaded can attach it to the current shape and
            // SaveClientDataElement can write it back unchanged. Every other name falls through to
            // the base rule.
            switch (strictElementName)
            {
                case "urn:schemas-microsoft-com:vml/textbox":
                    return UnknownElementAction.Cache;
                default:
                    return base.GetUnknownElementAction(strictElementName);
            }
        }

        /// <summary>
        /// Loads the part and returns the loaded object.
        /// </summary>
        /// <returns>
        /// An object containing the part's data.
        /// </returns>
        public override object Load()
        {
            // The property casts the document manager on every access, so it is read once into a
            // local.
            ObjectModelExcelDocumentManager excelDocumentManager = this.ExcelDocumentManager;

            // The whole part is read into memory first so the raw VML can be stored, keyed by the
            // active part's URI, for later use; after this read the stream sits at its end, so
            // parsing needs it rewound.
            byte[] rawVmlData = Core.Utilities.StreamToArray(this.PartStream);
            excelDocumentManager.LoadManager.LegacyDrawingDocuments.Add(
                excelDocumentManager.ActivePart.Uri.ToString(),
                rawVmlData);

            // Setting Position can throw on some streams; the exception is swallowed and the check
            // below decides whether a fallback is needed.
            try
            {
                if (this.PartStream.CanSeek)
                    this.PartStream.Position = 0;
            }
            catch
            {
            }

            // When the stream cannot seek, or rewinding did not reach zero, the parser is handed
            // an in-memory copy of the same bytes, so base.Load starts from the first byte in both
            // cases.
            if (!(this.PartStream.CanSeek && 0 == this.PartStream.Position))
            {
                this.PartStream = new MemoryStream(rawVmlData);
            }

            // Parsing drives the registered callbacks, which fill the shape list that
            // LoadXmlElement stores in LoadedData.
            return base.Load();
        }

        /// <summary>
        /// Notification that an unknown structure has been loaded.
        /// </summary>
        /// <param name="unknownStructure">The unknown structure that was loaded.</param>
        public override void OnUnknownStructureLoaded(UnknownStructure unknownStructure)
        {
            // The strict qualified name uses the same "namespace/local" form as
            // GetUnknownElementAction, so the same string literal matches in both places.
            string rootElementName = unknownStructure.RootElement.ElementName.GetStrictQualifiedName(this.DocumentManager);

            switch (rootElementName)
            {
                // The cached text box belongs to the nearest shape data on the context stack;
                // outside any shape it is dropped without reaching the base handler.
                case "urn:schemas-microsoft-com:vml/textbox":
                    LegacyShapeData shapeData = this.ContextStack.Get<LegacyShapeData>();
                    if (shapeData == null)
                        return;

                    shapeData.TextBoxCache = unknownStructure;
                    return;
            }

            base.OnUnknownStructureLoaded(unknownStructure);
        }

        #endregion Public

        #region Private

        /// <summary>
        /// Called during saving the xml to serialize the loaded data information.
        /// </summary>
        /// <param name="context">The loaded object that was returned by the <see cref="XmlPartManagerBase.Load"/> method.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "The SaveXmlElement method called will check")]
        protected override void SaveCore(object context)
        {
            // Read once, since the property casts the document manager on each access.
            var excelDocumentManager = this.ExcelDocumentManager;

            // The save context is either header/footer info that already holds finished VML bytes,
            // or anything else, in which case the document is rebuilt from worksheet shapes.
            var headerFooterInfo = context as LegacyDrawingHFInfo;

            if (null != headerFooterInfo)
            {
                // The stored bytes go out unchanged; nothing in the object model alters
                // header/footer drawing content here.
                this.PartStream.Write(headerFooterInfo.VmlDocumentContent, 0, headerFooterInfo.VmlDocumentContent.Length);

                // Each shape with an image gets its own image part. The part is created with the
                // ImageId kept at load time, which is the relationship id the raw VML's image data
                // used when it was read.
                foreach (var shapeData in headerFooterInfo.ShapeData)
                {
                    var holder = shapeData.ImageHolder;

                    if (null != holder)
                    {
                        excelDocumentManager.CreateImagePart(holder.Image, holder.PreferredFormat, out _, shapeData.ImageId);
                    }
                }

                // Returning here skips SaveXmlElement, so header/footer drawings are never
                // regenerated.
                return;
            }

            // Builds the document from the List<WorksheetShape> that the caller left on the
            // context stack; without that list nothing is written.
            this.SaveXmlElement(
                excelDocumentManager.SaveManager);
        }
        #endregion Private

        #region Public

        /// <summary>
        /// Indiates whether a declaration element should be written
        /// </summary>
        protected override bool ShouldWriteXmlDeclaration
        {
            // No XML declaration is written at the top of this part.
            get
            {
                return false;
            }
        }

        #endregion Public

        #region Load Methods

        /// <summary>
        /// Reads the raw anchor text, splits it on commas and stores each trimmed integer by
        /// position in AnchorData. For example "1, 15, 0, 2, 3, 15, 4, 2" gives AnchorData[0] = 1
        /// through AnchorData[7] = 2. A count other than eight leaves AnchorData untouched, while a
        /// non-numeric entry stops the loop and keeps the values already stored for earlier
        /// positions. SaveAnchorElement writes the array back joined with ", ".
        /// </summary>
        private static void LoadAnchorElement(XmlPartManagerBase partManager)
        {
            LegacyShapeData shapeData = partManager.ContextStack.Get<LegacyShapeData>();
            if (shapeData == null)
                return;

            string adjectivesRaw;
            // this method essentially calls to ReadStringElement so we can get the raw value
            ExcelNamespace.ReadAnchorElement(partManager, out adjectivesRaw);
            // there could be extra blanks between the values so remove them
            adjectivesRaw = adjectivesRaw.Trim();
            // A trailing comma produces a ninth, empty entry, which fails the count check below
            // and rejects the whole element.
            string[] adjectives = adjectivesRaw.Split(new char[] { ',' });
            const int ExpectedAdjectives = 8;
            if (adjectives.Length != ExpectedAdjectives)
                return;

            for (int i = 0; i < ExpectedAdjectives; i++)
            {
                string auj = adjectives[i];
                auj = auj.Trim();
                int v;

                // A parse failure returns at once, so positions after the bad entry keep whatever
                // they held before.
                if (!Int32.TryParse(auj, out v))
                    return;

                shapeData.AnchorData[i] = v;
            }
        }

        /// <summary>
        /// Copies the AutoFill flag into the current shape; SaveAutoFillElement writes it back only
        /// when it has a value.
        /// </summary>
        private static void LoadAutoFillElement(XmlPartManagerBase partManager)
        {
            LegacyShapeData shapeData = partManager.ContextStack.Get<LegacyShapeData>();
            if (shapeData == null)
                return;

            ExcelNamespace.ReadAutoFillElement(partManager, out var result);
            shapeData.AutoFill = result;
        }

        /// <summary>
        /// Same pattern for AutoLine: absent shape data means the value is read and discarded.
        /// </summary>
        private static void LoadAutoLineElement(XmlPartManagerBase partManager)
        {
            LegacyShapeData shapeData = partManager.ContextStack.Get<LegacyShapeData>();
            if (shapeData == null)
                return;

            ExcelNamespace.ReadAutoLineElement(partManager, out var result);
            shapeData.AutoLine = result;
        }

        /// <summary>
        /// Stores AutoPict for the current shape; an unset value is skipped on save.
        /// </summary>
        private static void LoadAutoPictElement(XmlPartManagerBase partManager)
        {
            LegacyShapeData shapeData = partManager.ContextStack.Get<LegacyShapeData>();
            if (shapeData == null)
                return;

            ExcelNamespace.ReadAutoPictElement(partManager, out var result);
            shapeData.AutoPict = result;
        }

        /// <summary>
        /// Stores the CF value; SaveCFElement writes it back only when set.
        /// </summary>
        private static void LoadCFElement(XmlPartManagerBase partManager)
        {
            LegacyShapeData shapeData = partManager.ContextStack.Get<LegacyShapeData>();
            if (shapeData == null)
                return;

            ST_CF result;
            ExcelNamespace.ReadCFElement(partManager, out result);
            shapeData.CF = result;
        }

        /// <summary>
        /// Sets the object type from the ClientData element. On save this value is written on every
        /// call, and for comments the visitor replaces it with Note.
        /// </summary>
        private static void LoadClientDataElement(XmlPartManagerBase partManager)
        {
            LegacyShapeData shapeData = partManager.ContextStack.Get<LegacyShapeData>();
            if (shapeData == null)
                return;

            ST_ObjectType result;
            ExcelNamespace.ReadClientDataElement(partManager, out result);
            shapeData.ObjectType = result;
        }

        /// <summary>
        /// Records whether the anchor column was hidden; for comments the visitor recomputes this
        /// from the worksheet before saving.
        /// </summary>
        private static void LoadColHiddenElement(XmlPartManagerBase partManager)
        {
            LegacyShapeData shapeData = partManager.ContextStack.Get<LegacyShapeData>();
            if (shapeData == null)
                return;

            ExcelNamespace.ReadColHiddenElement(partManager, out var result);
            shapeData.ColHidden = result;
        }

        /// <summary>
        /// Stores the column read from the drawing; for comments it is overwritten on save with the
        /// cell's column index.
        /// </summary>
        private static void LoadColumnElement(XmlPartManagerBase partManager)
        {
            LegacyShapeData shapeData = partManager.ContextStack.Get<LegacyShapeData>();
            if (shapeData == null)
                return;

            ExcelNamespace.ReadColumnElement(partManager, out var result);
            shapeData.Column = result;
        }

        /// <summary>
        /// Stores DefaultSize; written back only when it has a value.
        /// </summary>
        private static void LoadDefaultSizeElement(XmlPartManagerBase partManager)
        {
            LegacyShapeData shapeData = partManager.ContextStack.Get<LegacyShapeData>();
            if (shapeData == null)
                return;

            ExcelNamespace.ReadDefaultSizeElement(partManager, out var result);
            shapeData.DefaultSize = result;
        }

        /// <summary>
        /// Stores FirstButton; written back, last among client data children, only when set.
        /// </summary>
        private static void LoadFirstButtonElement(XmlPartManagerBase partManager)
        {
            LegacyShapeData shapeData = partManager.ContextStack.Get<LegacyShapeData>();
            if (shapeData == null)
                return;

            ExcelNamespace.ReadFirstButtonElement(partManager, out var result);
            shapeData.FirstButton = result;
        }

        /// <summary>
        /// Parses the macro formula text into a Formula bound to the workbook and to the worksheet
        /// on the context stack, using A1 references and the invariant culture. The text first
        /// passes through the load manager's shared preprocessing. Parsing also receives the load
        /// manager's ordered external references. Any exception is swallowed, which leaves
        /// FmlaMacro null so SaveFmlaMacroElement writes nothing for it.
        /// </summary>
        private static void LoadFmlaMacroElement(XmlPartManagerBase partManager)
        {
            LegacyShapeData shapeData = partManager.ContextStack.Get<LegacyShapeData>();
            if (shapeData == null)
                return;

            string rawValue;
            ExcelNamespace.ReadFmlaMacroElement(partManager, out rawValue);
            try
            {
                var edm = GetExcelDocumentManager(partManager);
                var wb = edm.Workbook;
                // Passing no row and column -1 builds a context that is not tied to any cell.
                FormulaContext formulaContext = FormulaParser.CreateFormulaContext(
                    wb,  // workbook
                    partManager.ContextStack.Get<Worksheet>(), // worksheet
                    null, // WorksheetRow
                    -1, // column index
                    System.Globalization.CultureInfo.InvariantCulture,  // culture info
                    CellReferenceMode.A1, // cell reference mode
                    FormulaType.Normal); // FormulaType

                // Preprocessing may rewrite the raw text in place before parsing, which is why it
                // is passed by ref.
                WorkbookLoadManagerExcel2007.PreprocessLoadedFormula(ref rawValue);

                // The parsed formula is assigned only after Parse succeeds, so a failure never
                // leaves a partial value.
                shapeData.FmlaMacro = Formula.Parse(
                        rawValue, // Formula Content
                        FormulaType.Normal,
                        formulaContext,
                        edm.LoadManager.OrderedExternalReferences);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reads every imagedata attribute to consume the element, but keeps only the relationship
        /// id. A null id, or an id whose relationship data in the active part is not
        /// Core.ImageData, leaves the shape unchanged. Otherwise both the id and an image holder
        /// are stored, and the header/footer save path later uses the two together to recreate the
        /// image part.
        /// </summary>
        private static void LoadImageDataElement(XmlPartManagerBase partManager)
        {
            LegacyShapeData shapeData = partManager.ContextStack.Get<LegacyShapeData>();
            if (shapeData == null)
                return;

            string id, src, cropleft, croptop, cropright, cropbottom, gain, blacklevel, gamma;
            bool? grayscale, bilevel;
            string chromakey, embosscolor, recolortarget, title, href, althref;
            float? movie;
            bool? detectmouseclick;
            float? oleid;
            string relationshipId, relationshipHref, relationshipPict, legacyRelationshipId;

            VmlNamespace.ReadImagedataElement(partManager,
                                              out id,
                                              out src,
                                              out cropleft,
                                              out croptop,
                                              out cropright,
                                              out cropbottom,
                                              out gain,
                                              out blacklevel,
                                              out gamma,
                                              out grayscale,
                                              out bilevel,
                                              out chromakey,
                                              out embosscolor,
                                              out recolortarget,
                                              out title,
                                              out href,
                                              out althref,
                                              out movie,
                                              out detectmouseclick,
                                              out oleid,
                                              out relationshipId,
                                              out relationshipHref,
                                              out relationshipPict,
                                              out legacyRelationshipId);

            // Without a relationship id there is no image to resolve, so the shape keeps no image.
            if (relationshipId == null)
                return;

            ObjectModelExcelDocumentManager excelDocumentManager = GetExcelDocumentManager(partManager);
            // The lookup is scoped to the active part, so the id must belong to this drawing's own
            // relationships.
            Core.ImageData imageData = excelDocumentManager.GetRelationshipDataFromActivePart(relationshipId) as Core.ImageData;
            if (imageData == null)
                return;

            shapeData.ImageId = relationshipId;
            shapeData.ImageHolder = Utilities.GetImageHolder(imageData);
        }

        /// <summary>
        /// Works under either a shapetype or a shape; when both are on the context stack the
        /// shapetype wins. Only Ext, ShapeType and Rotation are kept, which are the same three
        /// values SaveLockElement writes; all other lock attributes are dropped.
        /// </summary>
        private static void LoadLockElement(XmlPartManagerBase partManager)
        {
            LegacyShapeData shapeData = partManager.ContextStack.Get<LegacyShapeData>();
            LegacyShapeTypeData shapeTypeData = partManager.ContextStack.Get<LegacyShapeTypeData>();
            if (shapeData == null && shapeTypeData == null)
                return;

            ST_Ext? ext;
            bool? adjustHandles, aspects, cropping, grouping, rotation, selection,
                  text, ungrouping, ushapeType, verticies, shapeType;
            OfficeNamespace.ReadLockElement(partManager,
                                            out ext,
                                            out adjustHandles,
                                            out aspects,
                                            out cropping,
                                            out grouping,
                                            out rotation,
                                            out selection,
                                            out text,
                                            out ungrouping,
                                            out ushapeType,
                                            out verticies,
                                            out shapeType);

            // The lock object is attached before its fields are filled; because it is a reference,
            // the assignments below still reach the owner.
            var lockData = new LegacyShapeLockData();
            if (shapeTypeData != null)
                shapeTypeData.LockElement = lockData;
            else if (shapeData != null)
                shapeData.LockElement = lockData;

            lockData.Ext = ext;
            lockData.ShapeType = shapeType;
            lockData.Rotation = rotation;
        }

        private static void LoadMapOCXElement(XmlPartManagerBase partManager)
        {
            LegacyShapeData shapeData = partManager.ContextStack.Get<LegacyShapeData>();
            if (shapeData == null)
                return;

            ExcelNamespace.ReadMapOCXElement(partManager, out var result);
            shapeData.MapOCX = result;
        }

        private static void LoadMoveWithCellsElement(XmlPartManagerBase partManager)
        {
            LegacyShapeData shapeData = partManager.ContextStack.Get<LegacyShapeData>();
            if (shapeData == null)
                return;

            ExcelNamespace.ReadMoveWithCellsElement(partManager, out var result);
            shapeData.MoveWithCells = result;
        }

        private static void LoadNoThreeDElement(XmlPartManagerBase partManager)
        {
            LegacyShapeData shapeData = partManager.ContextStack.Get<LegacyShapeData>();
            if (shapeData == null)
                return;

            ExcelNamespace.ReadNoThreeDElement(partManager, out var result);
            shapeData.NoThreeD = result;
        }

        /// <summary>
        /// Like the lock handler, this attaches to shapetype data first and to shape data
        /// otherwise. Six values are kept, and they match the six non-null arguments
        /// SavePathElement writes. GradientShapeOk comes from the parsed boolean rather than the
        /// raw string form.
        /// </summary>
        private static void LoadPathElement(XmlPartManagerBase partManager)
        {
            LegacyShapeData shapeData = partManager.ContextStack.Get<LegacyShapeData>();
            LegacyShapeTypeData shapeTypeData = partManager.ContextStack.Get<LegacyShapeTypeData>();
            if (shapeData == null && shapeTypeData == null)
                return;

            string adj;
            string gradientShapeOk, limo, o_connecttype, o_connectlocs, o_connectangles;
            bool? fillOk, strokeOk, shadowOk, textPathOk, gradientShapeOkVal, connecttype, connectlocs, extrusionOk;
            ST_ConnectType? connecttypeval;


            VmlNamespace.ReadPathElement(partManager,
                                         out adj,
                                         out gradientShapeOk,
                                         out limo,
                                         out o_connecttype,
                                         out fillOk,
                                         out strokeOk,
                                         out shadowOk,
                                         out textPathOk,
                                         out gradientShapeOkVal,
                                         out connecttype,
                                         out connectlocs,
                                         out connecttypeval,
                                         out o_connectlocs,
                                         out o_connectangles,
                                         out extrusionOk);

            // Attaching happens before the fields are set; the object is shared by reference, so
            // the later assignments apply to the owner's copy.
            var pathData = new LegacyShapePathData();
            if (shapeTypeData != null)
                shapeTypeData.PathElement = pathData;
            else if (shapeData != null)
                shapeData.PathElement = pathData;

            pathData.ShadowOk = shadowOk;
            pathData.ExtrusionOk = extrusionOk;
            pathData.StrokeOk = strokeOk;
            pathData.FillOk = fillOk;
            pathData.GradientShapeOk = gradientShapeOkVal;
            pathData.ConnectType = connecttypeval;
        }

        private static void LoadPrintObjectElement(XmlPartManagerBase partManager)
        {
            LegacyShapeData shapeData = partManager.ContextStack.Get<LegacyShapeData>();
            if (shapeData == null)
                return;

            ExcelNamespace.ReadPrintObjectElement(partManager, out var result);
            shapeData.PrintObject = result;
        }

        private static void LoadRowElement(XmlPartManagerBase partManager)
        {
            LegacyShapeData shapeData = partManager.ContextStack.Get<LegacyShapeData>();
            if (shapeData == null)
                return;

            ExcelNamespace.ReadRowElement(partManager, out var result);
            shapeData.Row = result;
        }

        private static void LoadRowHiddenElement(XmlPartManagerBase partManager)
        {
            LegacyShapeData shapeData = partManager.ContextStack.Get<LegacyShapeData>();
            if (shapeData == null)
                return;

            ExcelNamespace.ReadRowHiddenElement(partManager, out var result);
            shapeData.RowHidden = result;
        }

        /// <summary>
        /// All shadow attributes are read but none is stored; only HasShadow is set. On save
        /// SaveShadowElement writes a fixed set of shadow attributes, so loaded colors, offsets and
        /// type are not carried through.
        /// </summary>
        private static void LoadShadowElement(XmlPartManagerBase partManager)
        {
            LegacyShapeData shapeData = partManager.ContextStack.Get<LegacyShapeData>();
            if (shapeData == null)
                return;

            string adj;
            bool? obscured, on;
            ST_ShadowType? shadowType;
            string color,
                   color2,
                   offset,
                   offset2,
                   transparency,
                   origin,
                   matrix;

            VmlNamespace.ReadShadowElement(partManager,
                                           out adj,
                                           out obscured,
                                           out shadowType,
                                           out on,
                                           out color,
                                           out color2,
                                           out offset,
                                           out offset2,
                                           out transparency,
                                           out origin,
                                           out matrix);

            shapeData.HasShadow = true;
        }

        /// <summary>
        /// Needs the list pushed by the root handler. Reads every shape attribute and keeps seven
        /// of them in a new LegacyShapeData. The entry is added to the list in document order and
        /// pushed, so the child handlers that follow find it. Fill color is not kept; on save it is
        /// derived from the shape's resolved fill instead.
        /// </summary>
        private static void LoadShapeElement(XmlPartManagerBase partManager)
        {
            List<LegacyShapeData> shapeDataList = partManager.ContextStack.Get<List<LegacyShapeData>>();
            if (shapeDataList == null)
                return;

            string id, style, href, target, className, title, alt, coordsize, coordorigin, wrapcoords;
            bool? print;
            string spid;
            bool? oned;
            string regroupid;
            bool? doubleclicknotify, button, userhidden, bullet, hr, hrstd, hrnoshade;
            float? hrpct;
            ST_HrAlign? hralign;
            bool? allowincell, allowoverlap, userdrawn;
            string bordertopcolor, borderleftcolor, borderbottomcolor, borderrightcolor,
                   dgmlayout, dgmnodekind, dgmlayoutmru;
            ST_InsetMode? insetmode;
            string chromakey;
            bool? filled;
            string fillcolor, opacity;
            bool? stroked;
            string strokecolor, strokeweight;
            bool? insetpen;
            float? spt;
            ST_ConnectorType? connectortype;
            ST_BWMode? bwmode, bwpure, bwnormal;
            bool? forcedash, oleicon, ole, preferrelative, cliptowrap, clip;
            string type, adj, path, gfxdata, equationxml;

            VmlNamespace.ReadShapeElement(
                partManager,
                out id,
                out style,
                out href,
                out target,
                out className,
                out title,
                out alt,
                out coordsize,
                out coordorigin,
                out wrapcoords,
                out print,
                out spid,
                out oned,
                out regroupid,
                out doubleclicknotify,
                out button,
                out userhidden,
                out bullet,
                out hr,
                out hrstd,
                out hrnoshade,
                out hrpct,
                out hralign,
                out allowincell,
                out allowoverlap,
                out userdrawn,
                out bordertopcolor,
                out borderleftcolor,
                out borderbottomcolor,
                out borderrightcolor,
                out dgmlayout,
                out dgmnodekind,
                out dgmlayoutmru,
                out insetmode,
                out chromakey,
                out filled,
                out fillcolor,
                out opacity,
                out stroked,
                out strokecolor,
                out strokeweight,
                out insetpen,
                out spt,
                out connectortype,
                out bwmode,
                out bwpure,
                out bwnormal,
                out forcedash,
                out oleicon,
                out ole,
                out preferrelative,
                out cliptowrap,
                out clip,
                out type,
                out adj,
                out path,
                out gfxdata,
                out equationxml);

            var shapeData = new LegacyShapeData
            {
                ShapeId = id,
                SpId = spid,
                Type = type,
                Style = style,
                Stroked = stroked,
                StrokeColor = strokecolor,
                InsetMode = insetmode
            };

            // Adding to the list makes the shape part of the loaded data; pushing makes it the
            // target of the child handlers that follow.
            shapeDataList.Add(shapeData);
            partManager.ContextStack.Push(shapeData);
        }

        /// <summary>
        /// Reads every shapetype attribute only to consume the element and keeps none of them. The
        /// pushed LegacyShapeTypeData is not added to the loaded list; it exists so lock, path and
        /// stroke children inside a shapetype don't land on a shape. Saved shapetypes come from
        /// fixed definitions in SaveXmlElement, not from loaded ones.
        /// </summary>
        private static void LoadShapetypeElement(XmlPartManagerBase partManager)
        {
            List<LegacyShapeData> shapeDataList = partManager.ContextStack.Get<List<LegacyShapeData>>();
            if (shapeDataList == null)
                return;

            string id, style, href, target, className, title, alt, coordsize, coordorigin, wrapcoords;
            bool? print;
            string spid;
            bool? oned;
            string regroupid;
            bool? doubleclicknotify, button, userhidden, bullet, hr, hrstd, hrnoshade;
            float? hrpct;
            ST_HrAlign? hralign;
            bool? allowincell, allowoverlap, userdrawn;
            string bordertopcolor, borderleftcolor, borderbottomcolor, borderrightcolor,
                   dgmlayout, dgmnodekind, dgmlayoutmru;
            ST_InsetMode? insetmode;
            string chromakey;
            bool? filled;
            string fillcolor, opacity;
            bool? stroked;
            string strokecolor, strokeweight;
            bool? insetpen;
            float? spt;
            ST_ConnectorType? connectortype;
            ST_BWMode? bwmode, bwpure, bwnormal;
            bool? forcedash, oleicon, ole, preferrelative, cliptowrap, clip;
            string adj, path, master;

            VmlNamespace.ReadShapetypeElement(
                partManager,
                out id,
                out style,
                out href,
                out target,
                out className,
                out title,
                out alt,
                out coordsize,
                out coordorigin,
                out wrapcoords,
                out print,
                out spid,
                out oned,
                out regroupid,
                out doubleclicknotify,
                out button,
                out userhidden,
                out bullet,
                out hr,
                out hrstd,
                out hrnoshade,
                out hrpct,
                out hralign,
                out allowincell,
                out allowoverlap,
                out userdrawn,
                out bordertopcolor,
                out borderleftcolor,
                out borderbottomcolor,
                out borderrightcolor,
                out dgmlayout,
                out dgmnodekind,
                out dgmlayoutmru,
                out insetmode,
                out chromakey,
                out filled,
                out fillcolor,
                out opacity,
                out stroked,
                out strokecolor,
                out strokeweight,
                out insetpen,
                out spt,
                out connectortype,
                out bwmode,
                out bwpure,
                out bwnormal,
                out forcedash,
                out oleicon,
                out ole,
                out preferrelative,
                out cliptowrap,
                out clip,
                out adj,
                out path,
                out master);

            partManager.ContextStack.Push(new LegacyShapeTypeData());
        }

        /// <summary>
        /// Stores SizeWithCells; on save the visitor replaces it according to the shape's
        /// positioning mode.
        /// </summary>
        private static void LoadSizeWithCellsElement(XmlPartManagerBase partManager)
        {
            LegacyShapeData shapeData = partManager.ContextStack.Get<LegacyShapeData>();
            if (shapeData == null)
                return;

            ExcelNamespace.ReadSizeWithCellsElement(partManager, out var result);
            shapeData.SizeWithCells = result;
        }

        /// <summary>
        /// Runs only under a shapetype. Of all stroke attributes only the join style is kept, which
        /// matches the single non-null value SaveStrokeElement writes.
        /// </summary>
        private static void LoadStrokeElement(XmlPartManagerBase partManager)
        {
            LegacyShapeTypeData shapeTypeData = partManager.ContextStack.Get<LegacyShapeTypeData>();
            if (shapeTypeData == null)
                return;

            string id;
            bool? on;
            string weight,
                   color,
                   color2;
            ST_StrokeLineStyle? linestyle;
            decimal? miterlimit;
            ST_StrokeJoinStyle? joinstyle;
            ST_StrokeEndCap? endCap;
            string dashstyle;

            ST_FillType? fillType;
            string src;
            ST_ImageAspect? imageAspect;
            string imageSize;
            bool? imagealignshape;
            string colorMode;
            ST_StrokeArrowType? startArrow;
            ST_StrokeArrowWidth? startArrowWidth;
            ST_StrokeArrowLength? startArrowLength;
            ST_StrokeArrowType? endArrow;
            ST_StrokeArrowWidth? endArrowWidth;
            ST_StrokeArrowLength? endArrowLength;
            string opacity;
            string href;
            string althref;
            bool? forcedash;
            string title;
            bool? insetpen;
            string relationshipId;

            VmlNamespace.ReadStrokeElement(partManager,
                                           out id,
                                           out on,
                                           out weight,
                                           out color,
                                           out color2,
                                           out linestyle,
                                           out miterlimit,
                                           out joinstyle,
                                           out endCap,
                                           out dashstyle,
                                           out fillType,
                                           out src,
                                           out imageAspect,
                                           out imageSize,
                                           out imagealignshape,
                                           out colorMode,
                                           out startArrow,
                                           out startArrowWidth,
                                           out startArrowLength,
                                           out endArrow,
                                           out endArrowWidth,
                                           out endArrowLength,
                                           out opacity,
                                           out href,
                                           out althref,
                                           out forcedash,
                                           out title,
                                           out insetpen,
                                           out relationshipId);

            shapeTypeData.StrokeElement = new LegacyShapeStrokeData {
                JoinStyle = joinstyle
            };
        }

        /// <summary>
        /// A missing value becomes an empty string instead of null. SaveTextHAlignElement skips
        /// only null, so an element that was present on load is written again, even when empty.
        /// </summary>
        private static void LoadTextHAlignElement(XmlPartManagerBase partManager)
        {
            LegacyShapeData shapeData = partManager.ContextStack.Get<LegacyShapeData>();
            if (shapeData == null)
                return;

            string result;
            ExcelNamespace.ReadTextHAlignElement(partManager, out result);
            shapeData.TextHAlign = result ?? string.Empty;
        }

        /// <summary>
        /// Same null-to-empty rule as the horizontal alignment, so the element survives a round
        /// trip.
        /// </summary>
        private static void LoadTextVAlignElement(XmlPartManagerBase partManager)
        {
            LegacyShapeData shapeData = partManager.ContextStack.Get<LegacyShapeData>();
            if (shapeData == null)
                return;

            string result;
            ExcelNamespace.ReadTextVAlignElement(partManager, out result);
            shapeData.TextVAlign = result ?? string.Empty;
        }

        /// <summary>
        /// Stores Visible. For non-comment shapes the visitor clears it on save and expresses
        /// hidden state through the style instead.
        /// </summary>
        private static void LoadVisibleElement(XmlPartManagerBase partManager)
        {
            LegacyShapeData shapeData = partManager.ContextStack.Get<LegacyShapeData>();
            if (shapeData == null)
                return;

            ExcelNamespace.ReadVisibleElement(partManager, out var result);
            shapeData.Visible = result;
        }

        /// <summary>
        /// Creates the shape list, makes it the part's loaded data and pushes it for the shape
        /// handlers. A drawing with no shapes still yields an empty list rather than null.
        /// </summary>
        private static void LoadXmlElement(XmlPartManagerBase partManager)
        {
            var shapeDataList = new List<LegacyShapeData>();
            partManager.LoadedData = shapeDataList;
            partManager.ContextStack.Push(shapeDataList);
        }

        #endregion Load Methods

        #region Save Methods

        /// <summary>
        /// Written on every call, with no value check, as the anchor values joined by ", ". For
        /// example AnchorData {1, 15, 0, 2, 3, 15, 4, 2} becomes "1, 15, 0, 2, 3, 15, 4, 2". Each
        /// Write call opens an element and the paired WriteEndElement closes it, a pairing that
        /// every Save method here keeps.
        /// </summary>
        private void SaveAnchorElement(LegacyShapeData shapeData)
        {
            ExcelNamespace.WriteAnchorElement(this, string.Join(", ", shapeData.AnchorData));

            this.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Nullable client data values are written only when set, so values never loaded or cleared
        /// by the visitor produce no element.
        /// </summary>
        private void SaveAutoFillElement(LegacyShapeData shapeData)
        {
            if (!shapeData.AutoFill.HasValue)
                return;

            ExcelNamespace.WriteAutoFillElement(this, shapeData.AutoFill.Value);
            this.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Same rule as AutoFill: no value, no element.
        /// </summary>
        private void SaveAutoLineElement(LegacyShapeData shapeData)
        {
            if (!shapeData.AutoLine.HasValue)
                return;

            ExcelNamespace.WriteAutoLineElement(this, shapeData.AutoLine.Value);
            this.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes AutoPict only when set.
        /// </summary>
        private void SaveAutoPictElement(LegacyShapeData shapeData)
        {
            if (!shapeData.AutoPict.HasValue)
                return;

            ExcelNamespace.WriteAutoPictElement(
                this, shapeData.AutoPict.Value);

            this.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes CF only when set.
        /// </summary>
        private void SaveCFElement(LegacyShapeData shapeData)
        {
            if (!shapeData.CF.HasValue)
                return;

            ExcelNamespace.WriteCFElement(
                this, shapeData.CF.Value);

            this.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// The path, lock and text box belong to the shape and come before client data; the order
        /// of the client data children below follows the schema sequence for client data.
        /// Moving one can produce a file that fails validation.
        /// </summary>
        private void SaveClientDataElement(WorkbookSaveManagerExcel2007 saveManager, LegacyShapeData shapeData)
        {
            this.SavePathElement(shapeData.PathElement);

            this.SaveLockElement(shapeData.LockElement);

            // The text box cached at load is written back verbatim; newly created comments have no
            // cache and get no text box.
            if (null != shapeData.TextBoxCache)
                this.XmlWriteManager.WriteUnknownStructure(shapeData.TextBoxCache);

            // Opens client data with the object type, which is written on every call. Everything
            // up to the WriteEndElement at the end of this method is nested inside it.
            ExcelNamespace.WriteClientDataElement(
                this, shapeData.ObjectType);

            this.SaveMoveWithCellsElement(shapeData);

            this.SaveSizeWithCellsElement(shapeData);

            this.SaveAnchorElement(shapeData);

            this.SaveRowElement(shapeData);

            this.SaveColumnElement(shapeData);

            this.SaveVisibleElement(shapeData);

            this.SaveRowHiddenElement(shapeData);

            this.SaveColHiddenElement(shapeData);

            this.SaveDefaultSizeElement(shapeData);

            this.SavePrintObjectElement(shapeData);

            this.SaveAutoFillElement(shapeData);

            this.SaveAutoLineElement(shapeData);

            this.SaveCFElement(shapeData);

            this.SaveAutoPictElement(shapeData);

            this.SaveMapOCXElement(shapeData);

            // The formula is converted by the save manager into its serializable text before
            // writing.
            this.SaveFmlaMacroElement(saveManager, shapeData);

            this.SaveTextHAlignElement(shapeData);

            this.SaveTextVAlignElement(shapeData);

            this.SaveNoThreeDElement(shapeData);

            this.SaveFirstButtonElement(shapeData);

            // Closes client data; the caller then closes the enclosing shape.
            this.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the column hidden flag only when set; for comments the visitor always fills it.
        /// </summary>
        private void SaveColHiddenElement(LegacyShapeData shapeData)
        {
            if (!shapeData.ColHidden.HasValue)
                return;

            ExcelNamespace.WriteColHiddenElement(
                this, shapeData.ColHidden.Value);

            this.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the column only when set.
        /// </summary>
        private void SaveColumnElement(LegacyShapeData shapeData)
        {
            if (!shapeData.Column.HasValue)
                return;

            ExcelNamespace.WriteColumnElement(
                this, shapeData.Column.Value);

            this.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes DefaultSize only when set.
        /// </summary>
        private void SaveDefaultSizeElement(LegacyShapeData shapeData)
        {
            if (!shapeData.DefaultSize.HasValue)
                return;

            ExcelNamespace.WriteDefaultSizeElement(
                this, shapeData.DefaultSize.Value);

            this.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes FirstButton only when set.
        /// </summary>
        private void SaveFirstButtonElement(LegacyShapeData shapeData)
        {
            if (!shapeData.FirstButton.HasValue)
                return;

            ExcelNamespace.WriteFirstButtonElement(
                this, shapeData.FirstButton.Value);

            this.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Skips the element when no formula was parsed at load, including when parsing failed.
        /// </summary>
        private void SaveFmlaMacroElement(WorkbookSaveManagerExcel2007 saveManager, LegacyShapeData shapeData)
        {
            if (shapeData.FmlaMacro == null)
                return;

            ExcelNamespace.WriteFmlaMacroElement(
                this, saveManager.GetSerializableFormula(shapeData.FmlaMacro));

            this.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Null lock data writes nothing. Only Ext, Rotation and ShapeType are written, the three
        /// values the load handler keeps, and every other lock attribute is passed as null.
        /// </summary>
        private void SaveLockElement(LegacyShapeLockData lockData)
        {
            if (lockData == null)
                return;

            OfficeNamespace.WriteLockElement(
                this,
                lockData.Ext,  // Ext
                null,  // AdjustHandles
                null,  // Aspects
                null,  // Cropping
                null,  // Grouping
                lockData.Rotation,  // Rotation
                null,  // Selection
                null,  // Text
                null,  // UGrouping
                null,  // UShapeType
                null,  // VerticiesData
                lockData.ShapeType);  // UType

            this.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes MapOCX only when set.
        /// </summary>
        private void SaveMapOCXElement(LegacyShapeData shapeData)
        {
            if (!shapeData.MapOCX.HasValue)
                return;

            ExcelNamespace.WriteMapOCXElement(
                this, shapeData.MapOCX.Value);

            this.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes MoveWithCells only when set; the visitor's positioning rules decide whether it is
        /// set.
        /// </summary>
        private void SaveMoveWithCellsElement(LegacyShapeData shapeData)
        {
            if (!shapeData.MoveWithCells.HasValue)
                return;

            ExcelNamespace.WriteMoveWithCellsElement(
                this, shapeData.MoveWithCells.Value);

            this.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes NoThreeD only when set.
        /// </summary>
        private void SaveNoThreeDElement(LegacyShapeData shapeData)
        {
            if (!shapeData.NoThreeD.HasValue)
                return;

            ExcelNamespace.WriteNoThreeDElement(
                this, shapeData.NoThreeD.Value);

            this.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Null path data writes nothing. The six values kept at load are passed through, and every
        /// other path attribute is written as null.
        /// </summary>
        private void SavePathElement(LegacyShapePathData pathData)
        {
            if (pathData == null)
                return;

            VmlNamespace.WritePathElement(
                this,
                null,  // Adj
                null,  // GardientShapeOkOriginal
                null,  // invx
                null,  // limo
                pathData.FillOk,  // fillOkStirng
                pathData.StrokeOk,  // strokeOkString
                pathData.ShadowOk,  // shadowOkString
                null,  // textOkString
                pathData.GradientShapeOk,  // gradientShapeOkString
                null,  // invx
                null,  // textPathOkString
                pathData.ConnectType,  // connectType
                null,  // connectlocs
                null,  // connectangles
                pathData.ExtrusionOk);  // extrusionOkString
            this.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes PrintObject only when set.
        /// </summary>
        private void SavePrintObjectElement(LegacyShapeData shapeData)
        {
            if (!shapeData.PrintObject.HasValue)
                return;

            ExcelNamespace.WritePrintObjectElement(
                this, shapeData.PrintObject.Value);

            this.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the row only when set; for comments the visitor fills it with the cell's row
        /// index.
        /// </summary>
        private void SaveRowElement(LegacyShapeData shapeData)
        {
            if (!shapeData.Row.HasValue)
                return;

            ExcelNamespace.WriteRowElement(
                this, shapeData.Row.Value);

            this.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the row hidden flag only when set.
        /// </summary>
        private void SaveRowHiddenElement(LegacyShapeData shapeData)
        {
            if (!shapeData.RowHidden.HasValue)
                return;

            ExcelNamespace.WriteRowHiddenElement(
                this, shapeData.RowHidden.Value);

            this.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the same fixed shadow for any shape with HasShadow: obscured, single type, on,
        /// and the named color black. No values from the loaded shadow are used.
        /// </summary>
        private void SaveShadowElement()
        {
            VmlNamespace.WriteShadowElement(
                this,
                null,  // Adj
                true,  // UObscured
                ST_ShadowType.single,  // UType
                true,  // UOn
                "black",  // UColor
                null,  // UColor2
                null,  // UOffset
                null,  // UOffset2
                null,  // UOpacity
                null,  // UOrigin
                null);  // UMatrix

            this.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes one shape: its attributes, an optional shadow, then client data, then closes the
        /// shape element. Fill color is emitted only when the resolved fill is solid; any other
        /// fill leaves it null. Shape is dereferenced without a null check, so every entry reaching
        /// here must carry one.
        /// </summary>
        private void SaveShapeElement(WorkbookSaveManagerExcel2007 saveManager, LegacyShapeData shapeData)
        {
            string fillcolor = null;
            var shapeFillSolid = shapeData.Shape.FillResolved as ShapeFillSolid;

            if (null != shapeFillSolid)
            {
                fillcolor = Utilities.ColorToHtml(shapeFillSolid.Color);
            }

            VmlNamespace.WriteShapeElement(
                this,
                shapeData.ShapeId,  // Id
                shapeData.Style,  // Style
                null, null, null, null, null, null, null, null,
                null,
                shapeData.SpId,  // Spid
                null, null,
                null, null, null, null, null, null, null,
                null, null,
                null, null, null,
                null, null, null, null, null, null, null,
                shapeData.InsetMode,  // Insetmode
                null, null,
                fillcolor,  // Fillcolor
                null,
                shapeData.Stroked,  // Stroked
                shapeData.StrokeColor,  // Strokecolor
                null, null, null, null,
                null, null, null,
                null, null, null, null, null, null,
                shapeData.Type,  // Type
                null, null, null, null);

            // The shadow comes before client data so it stays a sibling inside the shape, ahead of
            // the client data element.
            if (shapeData.HasShadow)
                this.SaveShadowElement();

            this.SaveClientDataElement(saveManager, shapeData);

            this.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes a shapetype with its Id, Coordsize, Spt and Path attributes, then its stroke,
        /// path and lock children in that order. A null child is skipped by its own Save method.
        /// </summary>
        private void SaveShapetypeElement(LegacyShapeTypeData shapeTypeData)
        {
            VmlNamespace.WriteShapetypeElement(
                this,
                shapeTypeData.Id,  // Id
                null, null, null, null, null, null,
                shapeTypeData.Coordsize,  // Coordsize
                null, null, null, null, null, null,
                null, null, null, null, null, null, null,
                null, null,
                null, null, null,
                null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null,
                shapeTypeData.Spt,  // Spt
                null, null, null, null, null, null, null, null, null, null, null,
                shapeTypeData.Path,  // Path
                null);

            this.SaveStrokeElement(shapeTypeData.StrokeElement);
            this.SavePathElement(shapeTypeData.PathElement);
            this.SaveLockElement(shapeTypeData.LockElement);

            this.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes SizeWithCells only when set.
        /// </summary>
        private void SaveSizeWithCellsElement(LegacyShapeData shapeData)
        {
            if (!shapeData.SizeWithCells.HasValue)
                return;

            ExcelNamespace.WriteSizeWithCellsElement(
                this, shapeData.SizeWithCells.Value);

            this.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Null stroke data writes nothing; only the join style is passed, and every other stroke
        /// attribute is null.
        /// </summary>
        private void SaveStrokeElement(LegacyShapeStrokeData strokeData)
        {
            if (strokeData == null)
                return;

            VmlNamespace.WriteStrokeElement(
                this,
                null,  // Id
                null,  // On
                null,  // Weight
                null,  // Color
                null,  // Color2
                null,  // Linestyle
                null,  // Miterlimit
                strokeData.JoinStyle,  // Joinstyle
                null,  // Endcap
                null,  // Dashstyle
                null,  // FillType
                null,  // Src
                null,  // ImageAspect
                null,  // ImageSize
                null,  // ImageAlignShape
                null,  // ColorMode
                null,  // StartArrow
                null,  // StartArrowWidth
                null,  // StartArrowLength
                null,  // EndArrow
                null,  // EndArrowWidth
                null,  // EndArrowLength
                null,  // Opacity
                null,  // Href
                null,  // Althref
                null,  // Forcedash
                null,  // Title
                null,  // Insetpen
                null);  // RelationshipId

            this.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// An empty string is still written; only null suppresses the element.
        /// </summary>
        private void SaveTextHAlignElement(LegacyShapeData shapeData)
        {
            if (null == shapeData.TextHAlign)
                return;

            ExcelNamespace.WriteTextHAlignElement(
                this, shapeData.TextHAlign);

            this.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Same rule as horizontal alignment: only null suppresses the element.
        /// </summary>
        private void SaveTextVAlignElement(LegacyShapeData shapeData)
        {
            if (null == shapeData.TextVAlign)
                return;

            ExcelNamespace.WriteTextVAlignElement(
                this, shapeData.TextVAlign);

            this.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes Visible only when set; for non-comment shapes the visitor has cleared it.
        /// </summary>
        private void SaveVisibleElement(LegacyShapeData shapeData)
        {
            if (!shapeData.Visible.HasValue)
                return;

            ExcelNamespace.WriteVisibleElement(
                this, shapeData.Visible.Value);

            this.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Builds the drawing from the worksheet's shapes on the context stack. Only unknown shapes
        /// with stored legacy data and cell comments produce entries. Each entry is filled by the
        /// visitor, then the root element is written with at most two shapetype definitions, chosen
        /// by which kinds of shape occur, followed by the shapes in list order.
        /// </summary>
        private void SaveXmlElement(WorkbookSaveManagerExcel2007 saveManager)
        {
            var list = this.ContextStack.Get<List<WorksheetShape>>();
            if (list == null)
                return;

            _ = this.ExcelDocumentManager;

            var shapeDataList = new List<LegacyShapeData>();
            bool hasComments = false;
            bool hasOtherShapes = false;
            foreach (var shape in list)
            {
                // An UnknownShape reuses the data kept from loading, and a comment starts from
                // fresh data. Any other shape kind, or an unknown shape whose ShapeData2007 is
                // null, is skipped.
                var unknownShape = shape as UnknownShape;
                LegacyShapeData shapeData = null;
                if (unknownShape != null)
                    shapeData = unknownShape.ShapeData2007;
                else if (shape is WorksheetCellComment)
                    shapeData = new LegacyShapeData();

                if (null != shapeData)
                {
                    // These two flags decide which shapetype definitions are written below, so a
                    // drawing with only comments gets only the comment definition.
                    if (shape as WorksheetCellComment != null)
                    {
                        hasComments = true;
                    }
                    else
                    {
                        hasOtherShapes = true;
                    }

                    // For unknown shapes the visitor updates the very object held in
                    // ShapeData2007, so the changes remain on the shape after saving.
                    shape.Accept<LegacyShapeData, bool>(UpdateLegacyShapeData.Instance, shapeData);

                    shapeDataList.Add(shapeData);
                }
            }
            var shapeTypeDataList = new List<LegacyShapeTypeData>();
            LegacyShapeTypeData shapeTypeData;
            // Comments share one shapetype definition. Its Id matches the Type the visitor gives
            // every comment ("#" followed by this Id), and it has a stroke join style and path
            // flags but no lock.
            if (hasComments)
            {
                shapeTypeData = new LegacyShapeTypeData();
                shapeTypeData.Id = "_x0000_t202";
                shapeTypeData.Coordsize = "21600,21600";
                shapeTypeData.Spt = 202;
                shapeTypeData.Path = "m,l,21600r21600,l21600,xe";
                shapeTypeData.StrokeElement = new LegacyShapeStrokeData();
                shapeTypeData.StrokeElement.JoinStyle = ST_StrokeJoinStyle.miter;
                shapeTypeData.PathElement = new LegacyShapePathData();
                shapeTypeData.PathElement.GradientShapeOk = true;
                shapeTypeData.PathElement.ConnectType = ST_ConnectType.rect;
                shapeTypeDataList.Add(shapeTypeData);
            }
            // Non-comment shapes get a second definition, written only when at least one such
            // shape exists. Its path flags are all off, and it includes a lock with the edit
            // extension and ShapeType set.
            if (hasOtherShapes)
            {
                shapeTypeData = new LegacyShapeTypeData();
                shapeTypeData.Id = "_x0000_t201";
                shapeTypeData.Coordsize = "21600,21600";
                shapeTypeData.Spt = 201;
                shapeTypeData.Path = "m,l,21600r21600,l21600,xe";
                shapeTypeData.StrokeElement = new LegacyShapeStrokeData();
                shapeTypeData.StrokeElement.JoinStyle = ST_StrokeJoinStyle.miter;
                shapeTypeData.PathElement = new LegacyShapePathData();
                shapeTypeData.PathElement.ShadowOk = false;
                shapeTypeData.PathElement.ExtrusionOk = false;
                shapeTypeData.PathElement.StrokeOk = false;
                shapeTypeData.PathElement.FillOk = false;
                shapeTypeData.PathElement.ConnectType = ST_ConnectType.rect;
                shapeTypeData.LockElement = new LegacyShapeLockData();
                shapeTypeData.LockElement.Ext = ST_Ext.edit;
                shapeTypeData.LockElement.ShapeType = true;
                shapeTypeDataList.Add(shapeTypeData);
            }

            // Opens the root element with no attributes; shapetypes are written first so they
            // precede the shapes in the document.
            EmptyNamespace.WriteXmlElement(this, null, null);
            shapeTypeDataList.ForEach(SaveShapetypeElement);

            // Shapes are written in the order of the worksheet's shape list, skipped kinds
            // excluded.
            shapeDataList.ForEach(
                s =>
                {
                    SaveShapeElement(saveManager, s);
                });

            // Closes the root element opened above.
            this.XmlWriteManager.WriteEndElement();
        }

        #endregion Save Methods

        #endregion Methods

        #region Properties

        /// <summary>
        /// Casts the base document manager on each access; a manager of another type throws
        /// InvalidCastException.
        /// </summary>
        public ObjectModelExcelDocumentManager ExcelDocumentManager
        {
            get { return GetExcelDocumentManager(this); }
        }

        #endregion Properties

        #region Statics

        /// <summary>
        /// Static so that the static load callbacks, which receive only the base part manager, can
        /// reach the same typed document manager.
        /// </summary>
        private static ObjectModelExcelDocumentManager GetExcelDocumentManager(XmlPartManagerBase partManager)
        {
            return (ObjectModelExcelDocumentManager)partManager.DocumentManager;
        }
        #endregion Statics

        #region Static Member

        /// <summary>
        /// Static instance, initialized on startup
        /// </summary>
        public static readonly ObjectModelVmlDrawingPartManager Instance = new ObjectModelVmlDrawingPartManager();
        #endregion

        #region UpdateLegacyShapeData Visitor class

        /// <summary>
        /// Fills a LegacyShapeData from an object-model shape just before saving. One shared
        /// instance is used through Instance. Both overrides shown return true, and both leave the
        /// data untouched when it is null.
        /// </summary>
        public class UpdateLegacyShapeData : WorksheetShapeVisitor<LegacyShapeData, bool>
        {
            /// <summary>
            /// Private constructor; use <see cref="Instance"/>.
            /// </summary>
            private UpdateLegacyShapeData()
            {
            }

            #region Visitor method overrides

            /// <summary>
            /// For a comment, copies the cell's row and column, the hidden state of that row and
            /// column, and sets a shadow, automatic inset mode, the Note object type and a Type
            /// pointing at the comment shapetype. A cell with no worksheet leaves the data as it
            /// was.
            /// </summary>
            public override bool VisitWorksheetCellComment(WorksheetCellComment value, LegacyShapeData shapeData)
            {
                if (null == shapeData)
                    return true;

                Worksheet ws = value.Cell.Worksheet;
                if (null == ws)
                    return true;

                // set information from the comment
                shapeData.ColHidden = ws.IsColumnHidden(value.Cell.ColumnIndexInternal);
                // The same column index is used for the hidden check above and for the stored
                // column, so the two always agree.
                shapeData.Column = value.Cell.ColumnIndexInternal;
                shapeData.RowHidden = ws.IsRowHidden(value.Cell.RowIndex);
                shapeData.Row = value.Cell.RowIndex;
                shapeData.HasShadow = true;
                shapeData.InsetMode = ST_InsetMode.auto;

                shapeData.ObjectType = ST_ObjectType.Note;
                // The resulting Type is the "#" prefix plus the Id that SaveXmlElement gives the
                // comment shapetype.
                shapeData.Type = "#" + "_x0000_t" + "202";

                // call the base to process the basic shape settings
                base.VisitWorksheetCellComment(value, shapeData);

                // Set after the base call, so whatever that call does to Visible, the comment's
                // own visibility is what gets saved.
                shapeData.Visible = value.Visible;

                return true;
            }

            /// <summary>
            /// For any shape, recomputes the anchor from where the shape is now placed, sets the
            /// spid from ShapeId, moves hidden state into the style, and maps the positioning mode
            /// onto the move and size flags. For example ShapeId 1025 gives the spid
            /// "_x0000_s1025".
            /// </summary>
            public override bool VisitWorksheetShape(WorksheetShape value, LegacyShapeData shapeData)
            {
                if (null == shapeData)
                    return true;

                // TFS160099: We now initialize the anchor data during save based on where the 
                // shape is currently rendered
                shapeData.InitializeAnchorData(value);

                // I think we're leaving the spid invalid so let's at least set it to something
                shapeData.SpId = "_x0000_s" + (int)value.ShapeId;
                // Clearing Visible makes SaveVisibleElement skip the element for these shapes;
                // hidden state is expressed through the style below.
                shapeData.Visible = null;

                // TFS142421 - By default we render hidden objects as if visible=true so we don't really know if they
                // are visible or not
                if (!value.Visible || !shapeData.VisibleResolved)
                {
                    // Replaces the first "visibility:" entry in the style with a hidden one. For
                    // example "position:absolute;visibility:visible;width:10pt" loses
                    // "visibility:visible;" to become "position:absolute;width:10pt", and then
                    // gains ";visibility:hidden" at the end. A null style becomes just
                    // "visibility:hidden".
                    var currentStyle = shapeData.Style ?? "";

                    int startIndex = currentStyle.IndexOf("visibility:");

                    if (startIndex >= 0)
                    {
                        // find the end of the value. could be a semi-colon if it wasn't the last
                        // specified item or go to the end of the string if it was the last item
                        int endIndex = currentStyle.IndexOf(";", startIndex);
                        // With no semicolon after it, the entry runs to the end of the string, so
                        // everything from its start is removed.
                        if (endIndex < 0)
                            currentStyle = currentStyle.Remove(startIndex);
                        else
                            currentStyle = currentStyle.Remove(startIndex, endIndex - startIndex + 1);
                    }

                    // A separator is added only when other style entries remain, so an otherwise
                    // empty style does not start with a semicolon.
                    if (currentStyle.Length > 0)
                        currentStyle += ";";

                    currentStyle += "visibility:hidden";

                    shapeData.Style = currentStyle;
                }

                // Null flags produce no element on save, since both Save methods skip unset
                // values. So the mode is expressed only through which flags are set.
                switch (value.PositioningMode)
                {
                    // The fixed-position mode sets both flags to true.
                    case ShapePositioningMode.DontMoveOrSizeWithCells:
                        shapeData.SizeWithCells = true;
                        shapeData.MoveWithCells = true;
                        break;

                    // According to the spec, if MoveWithCells is false the window should be resized instead of the shape whereas
                    // the default (by not specifying anything) is to do a move with cells
                    case ShapePositioningMode.MoveAndSizeWithCells:
                    // Move-and-size and any unlisted mode write neither flag.
                    default:
                        shapeData.MoveWithCells = null;
                        shapeData.SizeWithCells = null; // this seems to override the MoveWithCells
                        break;

                    // Move-only sets SizeWithCells and leaves MoveWithCells unwritten.
                    case ShapePositioningMode.MoveWithCells:
                        shapeData.SizeWithCells = true;
                        shapeData.MoveWithCells = null;
                        break;
                }

                return true;
            }

            /// <summary>
            /// Instance of a UpdateLegacyShapeData visitor
            /// </summary>
            public static readonly ObjectModelVmlDrawingPartManager.UpdateLegacyShapeData Instance = new UpdateLegacyShapeData();
            #endregion //Visitor method overrides
        }
        #endregion //UpdateLegacyShapeData Visitor class
    }
}
