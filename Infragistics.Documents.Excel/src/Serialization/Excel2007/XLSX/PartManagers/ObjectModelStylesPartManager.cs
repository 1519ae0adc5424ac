/*
 * Loads and saves the style sheet part of a workbook: number formats, fonts, fills, borders, the
 * two xf lists, named cell styles, differential formats, custom table styles and the indexed
 * colour palette. Reading is event driven: the constructor registers a static handler per element
 * name, and each handler finds its parent object on the part manager's context stack, fills it,
 * and pushes new objects for its own children to find. Most results are first collected in the
 * load manager's lists and only turned into workbook objects when the styleSheet element's
 * children are done, in a fixed order: fonts, style xfs, cell styles, then cell xfs. Writing
 * starts at SaveCore and walks the save manager's prepared lists in the element order the
 * SpreadsheetML styleSheet schema requires. The id attributes (font, fill, border, numFmt,
 * cellStyleXf, dxf) are list positions, so the order of every list matters on both paths.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;

using Ex = Infragistics.Documents.Excel;
using ST = Infragistics.Documents.OfficeOpenXml.Excel;
using SDK = Infragistics.Documents.OfficeOpenXml.Core;

using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Excel;
using Infragistics.Documents.OfficeOpenXml.Excel.PartManagers;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
    internal partial class ObjectModelStylesPartManager : StylesPartManager
    {
        /// <summary>
        /// Single shared instance, reachable only through this field because the constructor is
        /// protected. Read handlers are static and reach per-document data only through the part
        /// manager passed to them.
        /// </summary>
        public static readonly ObjectModelStylesPartManager Instance = new ObjectModelStylesPartManager();

        #region Constructors
        /// <summary>
        /// Element-loaded handlers run when an element is reached and set up state for its
        /// children. dxf, indexedColors, styleSheet and tableStyles also get a children-loaded
        /// handler, which runs once their child elements have filled that state.
        /// </summary>
        protected ObjectModelStylesPartManager()
        {
            #region Setup ReadManager Elements

            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/alignment", LoadAlignmentElement);
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/bgColor", LoadBgColorElement);
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/border", LoadBorderElement);
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/borders", LoadBordersElement);
            // Every border side element shares one handler; the lambda picks which BorderStyleInfo
            // of the current BorderInfo receives the style and colour.
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/bottom", p => LoadBorderSideElement(p, ST.NamespaceDefinitions.SpreadsheetMLMain.ReadBottomElement, b => b.Bottom));
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/cellStyle", LoadCellStyleElement);
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/cellStyles", LoadCellStylesElement);
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/cellStyleXfs", LoadCellStyleXfsElement);
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/cellXfs", LoadCellXfsElement);
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/colors", LoadColorsElement);
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/diagonal", p => LoadBorderSideElement(p, ST.NamespaceDefinitions.SpreadsheetMLMain.ReadDiagonalElement, b => b.Diagonal));
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/dxf", LoadDxfElement);
            this.RegisterOnChildrenLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/dxf", LoadDxfEndElement);
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/dxfs", LoadDxfsElement);
            // Both "end" and "right" map onto Right, and both "start" and "left" map onto Left, so
            // a border reads the same whichever side naming the file uses. Saving picks one pair
            // by conformance class.
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/end", p => LoadBorderSideElement(p, ST.NamespaceDefinitions.SpreadsheetMLMain.ReadEndElement, b => b.Right, SDK.ST_ConformanceClass.Transitional));
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/fgColor", LoadFgColorElement);
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/fill", LoadFillElement);
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/fills", LoadFillsElement);
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/font", LoadFontElement);
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/fonts", LoadFontsElement);
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/gradientFill", LoadGradientFillElement);
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/horizontal", p => LoadBorderSideElement(p, ST.NamespaceDefinitions.SpreadsheetMLMain.ReadHorizontalElement, b => b.Horizontal));
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/indexedColors", LoadIndexedColorsElement);
            this.RegisterOnChildrenLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/indexedColors", LoadIndexedColorsEndElement);
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/left", p => LoadBorderSideElement(p, ST.NamespaceDefinitions.SpreadsheetMLMain.ReadLeftElement, b => b.Left, SDK.ST_ConformanceClass.Strict));
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/numFmt", LoadNumFmtElement);
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/numFmts", LoadNumFmtsElement);
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/patternFill", LoadPatternFillElement);
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/protection", LoadProtectionElement);
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/rgbColor", LoadRgbColorElement);
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/right", p => LoadBorderSideElement(p, ST.NamespaceDefinitions.SpreadsheetMLMain.ReadRightElement, b => b.Right, SDK.ST_ConformanceClass.Strict));
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/start", p => LoadBorderSideElement(p, ST.NamespaceDefinitions.SpreadsheetMLMain.ReadStartElement, b => b.Left, SDK.ST_ConformanceClass.Transitional));
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/stop", LoadStopElement);
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/styleSheet", LoadStyleSheetElement);
            this.RegisterOnChildrenLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/styleSheet", LoadStyleSheetEndElement);
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/tableStyle", LoadTableStyleElement);
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/tableStyleElement", LoadTableStyleElementElement);
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/tableStyles", LoadTableStylesElement);
            this.RegisterOnChildrenLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/tableStyles", LoadTableStylesEndElement);
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/top", p => LoadBorderSideElement(p, ST.NamespaceDefinitions.SpreadsheetMLMain.ReadTopElement, b => b.Top));
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/vertical", p => LoadBorderSideElement(p, ST.NamespaceDefinitions.SpreadsheetMLMain.ReadVerticalElement, b => b.Vertical));
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/xf", LoadXfElement);



            // Font child elements such as name are registered through the shared helper so font
            // properties are read into the WorkbookFontData that LoadFontElement pushes.
            ObjectModelCommonPartHelpers.RegisterFontPropertyElementCallbacks(this,
                "http://purl.oclc.org/ooxml/spreadsheetml/main/name",
                ST.NamespaceDefinitions.SpreadsheetMLMain.ReadNameElement);

            #endregion
        }
        #endregion Constructors

        /// <summary>
        /// Casts the base DocumentManager on every access, so this part manager works only inside
        /// an ObjectModelExcelDocumentManager.
        /// </summary>
        public ObjectModelExcelDocumentManager ExcelDocumentManager
        {
            get { return GetExcelDocumentManager(this); }
        }

        #region Base class overrides

        /// <summary>
        /// The context argument is not used; the whole style sheet is written from the save
        /// manager's prepared lists.
        /// </summary>
        protected override void SaveCore(object context)
        {
            this.SaveStyleSheetElement(ExcelDocumentManager.SaveManager);
        }

        #endregion

        /// <summary>
        /// A plain cast, so it throws InvalidCastException if the part manager belongs to another
        /// kind of document manager.
        /// </summary>
        private static ObjectModelExcelDocumentManager GetExcelDocumentManager(XmlPartManagerBase partManager)
        {
            return (ObjectModelExcelDocumentManager)partManager.DocumentManager;
        }

        #region Read Methods

        /// <summary>
        /// Reads an alignment element into a new AlignmentInfo and attaches it to whichever xf or
        /// dxf is current on the context stack.
        /// </summary>
        private static void LoadAlignmentElement(XmlPartManagerBase partManager)
        {
            FormatInfo formatInfo = partManager.ContextStack.Get<FormatInfo>();
            DxfInfo dxfInfo = partManager.ContextStack.Get<DxfInfo>();

            // An alignment element that is under neither an xf nor a dxf is skipped without
            // reading its attributes.
            if (formatInfo == null && dxfInfo == null)
                return;

            ST.ST_HorizontalAlignment? ST_HorizonalAlignment;
            ST.ST_VerticalAlignment? ST_VerticalAlignment;
            uint? textRotation;
            bool wrapText;
            uint? indent;
            int? relativeIndent;
            bool justifyLastLine;
            bool shrinkToFit;
            uint? readingOrder;

            ST.NamespaceDefinitions.SpreadsheetMLMain.ReadAlignmentElement(
                partManager,
                out ST_HorizonalAlignment,
                out ST_VerticalAlignment,
                out textRotation,
                out wrapText,
                out indent,
                out relativeIndent,
                out justifyLastLine,
                out shrinkToFit,
                out readingOrder);

            AlignmentInfo alignmentInfo = new AlignmentInfo
            {
                Horizontal = Utilities.ToHorizontalCellAlignment(ST_HorizonalAlignment),
                Vertical = Utilities.ToVerticalCellAlignment(ST_VerticalAlignment),
                TextRotation = textRotation,
                WrapText = wrapText,
                Indent = indent,
                RelativeIndent = relativeIndent,
                JustifyLastLine = justifyLastLine,
                ShrinkToFit = shrinkToFit,
                ReadingOrder = readingOrder
            };

            // If both an xf and a dxf are found, both receive the same AlignmentInfo instance, so
            // a change through one is seen through the other.
            if (formatInfo != null)
                formatInfo.Alignment = alignmentInfo;

            if(dxfInfo != null)
                dxfInfo.Alignment = alignmentInfo;
        }

        /// <summary>
        /// The background colour of a pattern fill; nothing is read unless a PatternFillInfo is on
        /// the stack.
        /// </summary>
        private static void LoadBgColorElement(XmlPartManagerBase partManager)
        {
            PatternFillInfo patternFillInfo = partManager.ContextStack.Get<PatternFillInfo>();

            if (patternFillInfo == null)
                return;

            patternFillInfo.BackgroundColor =
                    ObjectModelCommonPartHelpers.LoadColorInfoInternal(partManager,
                        ST.NamespaceDefinitions.SpreadsheetMLMain.ReadBgColorElement);
        }

        /// <summary>
        /// Creates a BorderInfo from the diagonal and outline flags and pushes it so the side
        /// elements that follow fill in its sides.
        /// </summary>
        private static void LoadBorderElement(XmlPartManagerBase partManager)
        {
            bool diagonalUp;
            bool diagonalDown;
            bool outline;

            ST.NamespaceDefinitions.SpreadsheetMLMain.ReadBorderElement(
              partManager,
              out diagonalUp,
              out diagonalDown,
              out outline);

            BorderInfo borderInfo = new BorderInfo
            {
                DiagonalUp = diagonalUp,
                DiagonalDown = diagonalDown,
                Outline = outline
            };

            ObjectModelExcelDocumentManager odmgr = GetExcelDocumentManager(partManager);

            DxfInfo dxfInfo = partManager.ContextStack.Get<DxfInfo>();

            // A border inside a dxf belongs to that dxf only and is not added to the shared
            // Borders list. BorderId values in xf elements therefore count only top-level borders.
            if (dxfInfo != null)
                dxfInfo.Border = borderInfo;
            else if (odmgr.LoadManager.Borders.Count == 0)
            {
                // When the shared list is still empty, the stored entry is a fresh BorderInfo
                // whose five sides are set to None, not the parsed borderInfo. The parsed object
                // is still pushed below, so its side elements are read into it.
                BorderInfo defaultBorder = new BorderInfo();

                defaultBorder.Bottom.BorderStyle = CellBorderLineStyle.None;
                defaultBorder.Diagonal.BorderStyle = CellBorderLineStyle.None;
                defaultBorder.Left.BorderStyle = CellBorderLineStyle.None;
                defaultBorder.Right.BorderStyle = CellBorderLineStyle.None;
                defaultBorder.Top.BorderStyle = CellBorderLineStyle.None;

                odmgr.LoadManager.Borders.Add(defaultBorder);
            }
            else
                odmgr.LoadManager.Borders.Add(borderInfo);

            // Pushed on every path, including the dxf one, so side elements always find a
            // BorderInfo.
            partManager.ContextStack.Push(borderInfo);
        }

        /// <summary>
        /// The count attribute is read and discarded; list sizes come from the child elements
        /// actually read.
        /// </summary>
        private static void LoadBordersElement(XmlPartManagerBase partManager)
        {
            uint? count;
            ST.NamespaceDefinitions.SpreadsheetMLMain.ReadBordersElement(partManager, out count);
        }

        /// <summary>
        /// Matches the shape of the generated side-element readers so one loader can serve all of
        /// them.
        /// </summary>
        private delegate void ReadCT_BorderElement(XmlPartManagerBase partManager, out ST.ST_BorderStyle style);

        /// <summary>
        /// Shared loader for all border side elements. Reads the line style, stores it on the side
        /// chosen by getBorderStyleInfo, then readies that side's colour.
        /// </summary>
        private static void LoadBorderSideElement(
            XmlPartManagerBase partManager,
            ReadCT_BorderElement readElement,
            Func<BorderInfo, BorderStyleInfo> getBorderStyleInfo,
            SDK.ST_ConformanceClass? expectedConformance = null)
        {
            BorderInfo borderInfo = partManager.ContextStack.Get<BorderInfo>();

            // A side element outside a border element is ignored.
            if (borderInfo == null)
                return;

            ST.ST_BorderStyle ST_BorderStyle;
            readElement(partManager, out ST_BorderStyle);

            BorderStyleInfo borderStyleInfo = getBorderStyleInfo(borderInfo);
            borderStyleInfo.BorderStyle = Utilities.ToCellBorderLineStyle(ST_BorderStyle);

            // Pushing the side's ColorInfo lets a color child of this side write into it, so each
            // side keeps its own colour.
            partManager.ContextStack.Push(borderStyleInfo.ColorInfo);
        }

        /// <summary>
        /// Records one named cell style as a StyleInfo. Workbook styles are only built from these
        /// in LoadStyleSheetEndElement, after the style xfs they point to exist.
        /// </summary>
        private static void LoadCellStyleElement(XmlPartManagerBase partManager)
        {
            uint xfId;
            string name;
            uint? builtinId;
            uint? outlineStyle;
            bool hidden;
            bool customBuiltin;

            ST.NamespaceDefinitions.SpreadsheetMLMain.ReadCellStyleElement(
                partManager,
                out xfId,
                out name,
                out builtinId,
                out outlineStyle,
                out hidden,
                out customBuiltin);

            ObjectModelExcelDocumentManager odmgr = GetExcelDocumentManager(partManager);

            // xfId is kept as a list position into CellStyleXfs; entries whose id does not index
            // that list are later skipped by the range check in LoadStyleSheetEndElement.
            odmgr.LoadManager.CellStyles.Add(new StyleInfo
            {
                CellStyleXfId = (int)xfId,
                Name = name,
                BuiltinId = builtinId,
                OutlineStyle = outlineStyle,
                Hidden = hidden,
                CustomBuiltin = customBuiltin
            });
        }

        private static void LoadCellStylesElement(XmlPartManagerBase partManager)
        {
            uint? count;
            ST.NamespaceDefinitions.SpreadsheetMLMain.ReadCellStylesElement(partManager, out count);
        }

        /// <summary>
        /// Pushes the load manager's CellStyleXfs list so each xf child appends to it.
        /// LoadXfElement tells the two xf lists apart by reference, so the pushed object must be
        /// that exact list.
        /// </summary>
        private static void LoadCellStyleXfsElement(XmlPartManagerBase partManager)
        {
            uint? count;
            ST.NamespaceDefinitions.SpreadsheetMLMain.ReadCellStyleXfsElement(partManager, out count);

            ObjectModelExcelDocumentManager odmgr = GetExcelDocumentManager(partManager);

            partManager.ContextStack.Push(odmgr.LoadManager.CellStyleXfs);
        }

        /// <summary>
        /// Same as the style xf handler but with CellXfs; an xf read here gets applyX defaults of
        /// false.
        /// </summary>
        private static void LoadCellXfsElement(XmlPartManagerBase partManager)
        {
            uint? count;
            ST.NamespaceDefinitions.SpreadsheetMLMain.ReadCellXfsElement(partManager, out count);

            ObjectModelExcelDocumentManager odmgr = GetExcelDocumentManager(partManager);

            partManager.ContextStack.Push(odmgr.LoadManager.CellXfs);
        }

        private static void LoadColorsElement(XmlPartManagerBase partManager)
        {
            // Nothing special to do.
        }

        /// <summary>
        /// A new DxfInfo is pushed so the font, numFmt, fill, alignment, border and protection
        /// children attach to it instead of to the shared lists.
        /// </summary>
        private static void LoadDxfElement(XmlPartManagerBase partManager)
        {
            partManager.ContextStack.Push(new DxfInfo());
        }

        /// <summary>
        /// Runs after the dxf's children have been read, so the DxfInfo is complete when it is
        /// converted.
        /// </summary>
        private static void LoadDxfEndElement(XmlPartManagerBase partManager)
        {
            DxfInfo dxfInfo = partManager.ContextStack.Get<DxfInfo>();

            if (dxfInfo == null)
                return;

            ObjectModelExcelDocumentManager odmgr = GetExcelDocumentManager(partManager);

            // Dxfs grows in file order, so a dxf's position here is the dxfId that
            // tableStyleElement elements refer to.
            odmgr.LoadManager.Dxfs.Add(dxfInfo.ToCellFormat(odmgr.LoadManager));
        }

        private static void LoadDxfsElement(XmlPartManagerBase partManager)
        {
            uint? count;
            ST.NamespaceDefinitions.SpreadsheetMLMain.ReadDxfsElement(partManager, out count);
        }

        /// <summary>
        /// The foreground colour of a pattern fill; skipped unless a PatternFillInfo is on the
        /// stack.
        /// </summary>
        private static void LoadFgColorElement(XmlPartManagerBase partManager)
        {
            PatternFillInfo patternFillInfo = partManager.ContextStack.Get<PatternFillInfo>();

            if (patternFillInfo == null)
                return;

            patternFillInfo.ForegroundColor =
                    ObjectModelCommonPartHelpers.LoadColorInfoInternal(partManager,
                        ST.NamespaceDefinitions.SpreadsheetMLMain.ReadFgColorElement);
        }

        /// <summary>
        /// The FillInfo is pushed before anything else so patternFill and gradientFill children can
        /// find it.
        /// </summary>
        private static void LoadFillElement(XmlPartManagerBase partManager)
        {
            FillInfo fillInfo = new FillInfo();

            partManager.ContextStack.Push(fillInfo);

            DxfInfo dxf = partManager.ContextStack.Get<DxfInfo>();

            // A dxf fill stays on the dxf; only top-level fills go into Fills, whose positions are
            // the FillId values used by xf elements.
            if (dxf != null)
                dxf.Fill = fillInfo;
            else
            {
                ObjectModelExcelDocumentManager odmgr = GetExcelDocumentManager(partManager);

                odmgr.LoadManager.Fills.Add(fillInfo);
            }
        }

        private static void LoadFillsElement(XmlPartManagerBase partManager)
        {
            uint? count;
            ST.NamespaceDefinitions.SpreadsheetMLMain.ReadFillsElement(partManager, out count);
        }

        /// <summary>
        /// Pushes a new font and then a ColorInfo tied to it, so font property children and the
        /// font's color child both have a target.
        /// </summary>
        private static void LoadFontElement(XmlPartManagerBase partManager)
        {
            ObjectModelExcelDocumentManager odmgr = GetExcelDocumentManager(partManager);
            Workbook workbook = odmgr.Workbook;

            WorkbookFontData font = new WorkbookFontData(workbook);
            partManager.ContextStack.Push(font);

            ColorInfo colorInfo = new ColorInfo();
            // The ColorInfo keeps a link to its font so ParseFontInfos can later resolve the
            // colour and store it back on that font.
            colorInfo.FontDataObject = font;
            partManager.ContextStack.Push(colorInfo);

            DxfInfo dxf = partManager.ContextStack.Get<DxfInfo>();

            // A dxf font is held on the dxf; a top-level font is recorded only through its
            // ColorInfo in FontColorInfos, whose order gives the FontId positions.
            if (dxf != null)
            {
                dxf.FontColorInfo = colorInfo;
                dxf.Font = font;
            }
            else
                odmgr.LoadManager.FontColorInfos.Add(colorInfo);
        }

        private static void LoadFontsElement(XmlPartManagerBase partManager)
        {
            uint? count;
            ST.NamespaceDefinitions.SpreadsheetMLMain.ReadFontsElement(partManager, out count);
        }

        /// <summary>
        /// Reads a gradient fill into the current FillInfo and pushes it so stop elements can add
        /// to it.
        /// </summary>
        private static void LoadGradientFillElement(XmlPartManagerBase partManager)
        {
            FillInfo fillInfo = partManager.ContextStack.Get<FillInfo>();

            if (fillInfo == null)
                return;

            // Passed by ref, so the language requires these to be initialised before the call.
            ST.ST_GradientType type = default(ST.ST_GradientType);
            double degree = 0;
            double left = 0;
            double right = 0;
            double top = 0;
            double bottom = 0;

            ST.NamespaceDefinitions.SpreadsheetMLMain.ReadGradientFillElement(
                partManager,
                ref type,
                ref degree,
                ref left,
                ref right,
                ref top,
                ref bottom);

            GradientFillInfo gradientFillInfo = new GradientFillInfo
            {
                FillType = type,
                Degree = degree,
                Left = left,
                Right = right,
                Top = top,
                Bottom = bottom
            };

            // A fill can hold both a pattern and a gradient object; whichever children appear are
            // set.
            fillInfo.GradientFill = gradientFillInfo;

            partManager.ContextStack.Push(gradientFillInfo);
        }

        /// <summary>
        /// An empty colour list is pushed for the rgbColor children of indexedColors to append to.
        /// </summary>
        private static void LoadIndexedColorsElement(XmlPartManagerBase partManager)
        {
            partManager.ContextStack.Push(new List<Color>());
        }

        /// <summary>
        /// Copies the collected colours into the workbook palette after all rgbColor children have
        /// been read.
        /// </summary>
        private static void LoadIndexedColorsEndElement(XmlPartManagerBase partManager)
        {
            List<Color> colors = partManager.ContextStack.Get<List<Color>>();

            if (colors == null)
                return;

            ObjectModelExcelDocumentManager odmgr = GetExcelDocumentManager(partManager);
            // Entries from position 8 on are copied to the palette starting at slot 0. With 64
            // rgbColor entries, file entries 8 to 63 land in slots 0 to 55; a list of 8 or fewer
            // leaves the palette unchanged.
            WorkbookColorPalette palette = odmgr.Workbook.Palette;

            // We skip the first 8 entries since they aren't really indexed colors.
            for (int i = 8; i < colors.Count; i++)
                palette[i - 8] = colors[i];
        }

        /// <summary>
        /// Reads one number format and registers its id and code with the workbook's format
        /// collection.
        /// </summary>
        private static void LoadNumFmtElement(XmlPartManagerBase partManager)
        {
            uint formatId;
            string formatCode;

            ST.NamespaceDefinitions.SpreadsheetMLMain.ReadNumFmtElement(partManager, out formatId, out formatCode);

            SerializationNumberFormatInfo numberFormatInfo = new SerializationNumberFormatInfo();

            // Inside a dxf the format is also attached to the DxfInfo, and its id is moved into
            // the workbook id space with FromDxfIndex. SaveNumFmtElement applies ToDxfIndex to
            // reverse this.
            if (partManager.ContextStack.Get<DxfInfo>() != null)
            {
                partManager.ContextStack.Get<DxfInfo>().NumberFormat = numberFormatInfo;

                formatId = WorkbookFormatCollection.FromDxfIndex(formatId);
            }

            numberFormatInfo.FormatCode = formatCode;
            numberFormatInfo.FormatId = formatId;

            Workbook workbook = GetExcelDocumentManager(partManager).Workbook;
            // Registered in both cases, so dxf number formats also become known workbook formats
            // under their mapped ids.
            workbook.Formats.AddLoadedFormat((int)numberFormatInfo.FormatId, numberFormatInfo.FormatCode);
        }

        private static void LoadNumFmtsElement(XmlPartManagerBase partManager)
        {
            uint? count;
            ST.NamespaceDefinitions.SpreadsheetMLMain.ReadNumFmtsElement(partManager, out count);
        }

        /// <summary>
        /// Reads a pattern type into a new PatternFillInfo on the current fill and pushes it for
        /// the fgColor and bgColor children.
        /// </summary>
        private static void LoadPatternFillElement(XmlPartManagerBase partManager)
        {
            FillInfo fillInfo = partManager.ContextStack.Get<FillInfo>();

            if (fillInfo == null)
                return;

            ST.ST_PatternType? patternType;
            
            ST.NamespaceDefinitions.SpreadsheetMLMain.ReadPatternFillElement(
                partManager,
                out patternType);

            PatternFillInfo patternFillInfo = new PatternFillInfo();
            patternFillInfo.PatternStyle = Utilities.ToFillPatternStyle(patternType);

            fillInfo.PatternFill = patternFillInfo;
            partManager.ContextStack.Push(patternFillInfo);
        }

        /// <summary>
        /// Reads locked and hidden, which stay null when absent, and attaches them to the current
        /// xf and/or dxf in the same way as alignment.
        /// </summary>
        private static void LoadProtectionElement(XmlPartManagerBase partManager)
        {
            FormatInfo formatInfo = partManager.ContextStack.Get<FormatInfo>();
            DxfInfo dxfInfo = partManager.ContextStack.Get<DxfInfo>();

            // A protection element outside an xf or dxf is ignored.
            if (formatInfo == null && dxfInfo == null)
                return;

            bool? locked;
            bool? hidden;

            ST.NamespaceDefinitions.SpreadsheetMLMain.ReadProtectionElement(
                partManager,
                out locked,
                out hidden);

            ProtectionInfo protectionInfo = new ProtectionInfo
            {
                Locked = locked,
                Hidden = hidden
            };

            if (formatInfo != null)
                formatInfo.Protection = protectionInfo;

            if (dxfInfo != null)
                dxfInfo.Protection = protectionInfo;
        }

        /// <summary>
        /// Appends one palette colour, read from an rgbColor child of indexedColors, to the pushed
        /// list.
        /// </summary>
        private static void LoadRgbColorElement(XmlPartManagerBase partManager)
        {
            List<Color> colors = partManager.ContextStack.Get<List<Color>>();

            if (colors == null) 
                return;

            SDK.ST_UnsignedIntHex? rgb;
            ST.NamespaceDefinitions.SpreadsheetMLMain.ReadRgbColorElement(partManager, out rgb);

            // If reading or converting the value throws, the exception is caught and this entry is
            // simply not added to the list.
            try
            {
                // A missing rgb attribute is treated as 0, which the alpha step below turns into
                // opaque black (0xFF000000).
                uint value = (uint)(rgb ?? (SDK.ST_UnsignedIntHex)0u);

                // Theoretically, this color could have an Alpha value of zero 
                // at which point it will be ignored, so explicitly set it to 255. 
                value |= 0xFF000000;

                colors.Add(Utilities.ColorFromArgb((int)value));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds a gradient stop at the read position and pushes the stop's ColorInfo so the stop's
        /// color child fills it.
        /// </summary>
        private static void LoadStopElement(XmlPartManagerBase partManager)
        {
            GradientFillInfo gradientFillInfo = partManager.ContextStack.Get<GradientFillInfo>();

            if (gradientFillInfo == null)
                return;

            double position;
            ST.NamespaceDefinitions.SpreadsheetMLMain.ReadStopElement(partManager, out position);

            StopInfo stopInfo = new StopInfo { Position = position };
            stopInfo.ColorInfo = new ColorInfo();
            partManager.ContextStack.Push(stopInfo.ColorInfo);

            gradientFillInfo.Stops.Add(stopInfo);
        }

        /// <summary>
        /// If the document is being treated as Strict but this element's raw namespace is the
        /// Transitional one, the document's conformance is lowered to Transitional.
        /// </summary>
        private static void LoadStyleSheetElement(XmlPartManagerBase partManager)
        {
            if (partManager.DocumentManager.Conformance == SDK.ST_ConformanceClass.Strict &&
                partManager.XmlReadManager.NamespaceUriRaw == ST.NamespaceDefinitions.SpreadsheetMLMain.Instance.GetNamespaceUri(SDK.ST_ConformanceClass.Transitional))
            {
                partManager.DocumentManager.UpdateConformance(SDK.ST_ConformanceClass.Transitional);
            }
        }

        /// <summary>
        /// Turns everything collected in the load manager into workbook objects. The steps must
        /// keep this order: fonts first, then style xfs, then named styles that use the style xfs'
        /// format data, and cell xfs last.
        /// </summary>
        private static void LoadStyleSheetEndElement(XmlPartManagerBase partManager)
        {
            WorkbookLoadManagerExcel2007 loadManager = GetExcelDocumentManager(partManager).LoadManager;

            // Set up the default styles
            if (loadManager.CellStyles.Count == 0)
            {
                // A file with no cell styles gets one default StyleInfo, and the first cell xf is
                // replaced by an empty FormatInfo so the default cell format starts from defaults.
                loadManager.CellStyles.Add(new StyleInfo());

                if (loadManager.CellXfs.Count != 0)
                    loadManager.CellXfs[0] = new FormatInfo();
            }

            // Fonts are resolved before any xf is parsed, so the Fonts list is complete when the
            // format data objects, which receive the load manager, are created.
            ParseFontInfos(loadManager);

            // Style xfs must be parsed here, because the loop below reads their FormatDataObject.
            ParseFormatInfos(loadManager, loadManager.CellStyleXfs);

            foreach (StyleInfo si in loadManager.CellStyles)
            {
                // Styles whose xf id is negative or past the end of CellStyleXfs are skipped
                // entirely, so no workbook style is created for them.
                if (si.CellStyleXfId > -1 && si.CellStyleXfId < loadManager.CellStyleXfs.Count)
                {
                    WorksheetCellFormatData FormatData = loadManager.CellStyleXfs[si.CellStyleXfId].FormatDataObject;

                    // A style saved without a builtinId but with a known built-in name is treated
                    // as that built-in style, with its type and outline level taken from the name
                    // table.
                    if (si.BuiltinId == null && WorkbookStyleCollection.StyleTypesByName.ContainsKey(si.Name))
                    {
                        WorkbookStyleCollection.BuiltInStyleInfo styleInfo = WorkbookStyleCollection.StyleTypesByName[si.Name];

                        si.BuiltinId = (uint)styleInfo.Type;
                        si.OutlineStyle = (uint)styleInfo.OutlineLevel;
                    }

                    WorkbookStyle wbStyle;

                    if (si.BuiltinId != null)
                    {
                        // Convert.ToByte returns 0 for a null OutlineStyle and throws
                        // OverflowException for values above 255.
                        WorkbookBuiltInStyle builtInStyle = new WorkbookBuiltInStyle(
                            loadManager.Workbook, 
                            FormatData, 
                            (BuiltInStyleType)si.BuiltinId.Value, 
                            Convert.ToByte( si.OutlineStyle));

                        builtInStyle.IsCustomized = si.CustomBuiltin;

                        // Hidden styles go through separate Add methods for both built-in and
                        // user-defined styles.
                        if (si.Hidden)
                            wbStyle = loadManager.Workbook.Styles.AddHiddenStyle(builtInStyle);
                        else
                            wbStyle = loadManager.Workbook.Styles.Add(builtInStyle);
                    }
                    else
                    {
                        if (si.Hidden)
                            wbStyle = loadManager.Workbook.Styles.AddHiddenUserDefinedStyle(FormatData, si.Name);
                        else
                            wbStyle = loadManager.Workbook.Styles.AddUserDefinedStyle(FormatData, si.Name);
                    }

                    // When several styles share one style xf, only the first one read is kept in
                    // StylesByCellStyleXfId.
                    if (!loadManager.StylesByCellStyleXfId.ContainsKey(si.CellStyleXfId))
                        loadManager.StylesByCellStyleXfId.Add(si.CellStyleXfId, wbStyle);
                }
            }            

            // Cell xfs are parsed last, once StylesByCellStyleXfId is filled, so that map is
            // complete when each cell xf's format data is created from the load manager.
            ParseFormatInfos(loadManager, loadManager.CellXfs);
        }

        /// <summary>
        /// Carries the defaultTableStyle name on the context stack from the tableStyles start
        /// handler to its children-loaded handler, where the table styles it may name have already
        /// been read.
        /// </summary>
        private class TableStylesCollectionInfo
        {
            #region Constructors
            public TableStylesCollectionInfo(string defaultTableStyle)
            {
                DefaultTableStyle = defaultTableStyle;
            } 
            #endregion Constructors

            #region Properties
            #region public string DefaultTableStyle { get;}
            public readonly string DefaultTableStyle;
            #endregion //DefaultTableStyle 
            #endregion Properties
        }

        /// <summary>
        /// Creates a WorksheetTableStyle only for custom styles and pushes it so its
        /// tableStyleElement children can fill its area formats.
        /// </summary>
        private static void LoadTableStyleElement(XmlPartManagerBase partManager)
        {
            string name;
            bool pivot;
            bool custom;
            uint? count;

            ST.NamespaceDefinitions.SpreadsheetMLMain.ReadTableStyleElement(
                partManager,
                out name,
                out pivot,
                out custom,
                out count);

            ObjectModelExcelDocumentManager odmgr = GetExcelDocumentManager(partManager);

            // While preset table styles are being loaded, this handler creates nothing. The pivot
            // and count values are read but do not affect the result.
            if (odmgr.LoadManager.IsLoadingPresetTableStyles)
                return;
            else if (custom)
            {
                WorksheetTableStyle tableStyle = new WorksheetTableStyle(name, true);
                odmgr.Workbook.CustomTableStyles.Add(tableStyle);
                partManager.ContextStack.Push(tableStyle);
            }
        }

        /// <summary>
        /// Applies one tableStyleElement to the table style on the stack: it sets stripe sizes and
        /// copies the referenced dxf's values into the area's format.
        /// </summary>
        private static void LoadTableStyleElementElement(XmlPartManagerBase partManager)
        {
            WorksheetTableStyle tableStyle = partManager.ContextStack.Get<WorksheetTableStyle>();

            if (tableStyle == null)
                return;

            ST.ST_TableStyleType type = default(ST.ST_TableStyleType);
            uint size = 0;
            uint? dxfIndex = null;

            ST.NamespaceDefinitions.SpreadsheetMLMain.ReadTableStyleElementElement(
                partManager,
                ref type,
                ref size,
                ref dxfIndex);

            // These are really WorksheetTableStyleArea values
            WorksheetTableStyleArea area = (WorksheetTableStyleArea)type;

            // Types that have no WorksheetTableStyleArea member are skipped.
            if (!Enum.IsDefined(typeof(WorksheetTableStyleArea), area))
                return;

            // A size of 1 leaves the style's stripe sizes untouched. Saving writes 1 when no area
            // size is set, so such a value reads back as unset.
            if (size != 1)
            {
                switch (area)
                {
                    case WorksheetTableStyleArea.RowStripe:
                        tableStyle.RowStripeHeight = (int)size;
                        break;
                    case WorksheetTableStyleArea.AlternateRowStripe:
                        tableStyle.AlternateRowStripeHeight = (int)size;
                        break;
                    case WorksheetTableStyleArea.ColumnStripe:
                        tableStyle.ColumnStripeWidth = (int)size;
                        break;
                    case WorksheetTableStyleArea.AlternateColumnStripe:
                        tableStyle.AlternateColumnStripeWidth = (int)size;
                        break;
                }
            }

            ObjectModelExcelDocumentManager odmgr = GetExcelDocumentManager(partManager);

            // If we're in the middle of loading the preset table styles
            // then we have some strange behavior where the indices appear
            // to be off by one, so we adjust.
            if (odmgr.LoadManager.IsLoadingPresetTableStyles)
            {
                // Debug.Assert is checked only in debug builds. If dxfIndex is null, the decrement
                // leaves it null, and the check below returns.
                Debug.Assert(dxfIndex.HasValue);
                dxfIndex--;
            }

            // If the stylewas included it should be defined, but in case it
            // isn't then we just handle it gracefully.
            if (dxfIndex.HasValue == false || dxfIndex.Value >= odmgr.LoadManager.Dxfs.Count)
                return;

            // The index is a position in Dxfs, which was filled in file order by
            // LoadDxfEndElement.
            WorksheetCellFormatData dxfFormat = odmgr.LoadManager.Dxfs[(int)dxfIndex.Value];

            // It is possible that the element is empty in which case we don't
            // have any special formatting for it.
            if (dxfFormat.IsEmpty == false || odmgr.LoadManager.IsLoadingPresetTableStyles)
            {
                Workbook workbook = odmgr.Workbook;

                // We don't want to serialize style objects as part of the preset
                // collection.
                if (odmgr.LoadManager.IsLoadingPresetTableStyles)
                    workbook = null;

                // In preset mode the workbook argument is null, so the proxy is not tied to a
                // workbook. The loop below doubles the flag value on each pass, stepping through
                // each single-bit CellFormatValue from Alignment until _EndValue.
                WorksheetTableAreaFormatProxy<WorksheetTableStyleArea> formatProxy = tableStyle.AreaFormats.GetFormatProxy(workbook, area);
                

                // All the format values loaded are stored as defaults.
                // The definition of the table styles in this regard is different
                // from other formatting objects.
                //
                // We also don't track whether or not these values are set or not
                // since this information isn't used for serialization purposes.
                // This information *could* be used in designer scenarios.
                // However, we haven't come up with a good use case for isolating
                // user specified settings from defaults in third party designer
                // scenarios yet.
                for (CellFormatValue val = CellFormatValue.Alignment; val != CellFormatValue._EndValue; val = (CellFormatValue)((int)val << 1))
                    if (WorksheetTableStyle.CanAreaFormatValueBeSet(val))
                        Utilities.CopyCellFormatValue(dxfFormat, formatProxy, val);
            }
        }

        /// <summary>
        /// Reads the collection attributes; only defaultTableStyle is kept, and it is used once the
        /// child styles are loaded.
        /// </summary>
        private static void LoadTableStylesElement(XmlPartManagerBase partManager)
        {
            uint? count;
            string defaultTableStyle;
            string defaultPivotStyle;

            ST.NamespaceDefinitions.SpreadsheetMLMain.ReadTableStylesElement(
                partManager,
                out count,
                out defaultTableStyle,
                out defaultPivotStyle);

            partManager.ContextStack.Push(new TableStylesCollectionInfo(defaultTableStyle));
        }

        private static void LoadTableStylesEndElement(XmlPartManagerBase partManager)
        {
            // In preset mode the workbook's default table style is left as it is.
            if(GetExcelDocumentManager(partManager).LoadManager.IsLoadingPresetTableStyles)
                return;

            TableStylesCollectionInfo styles = partManager.ContextStack.Get<TableStylesCollectionInfo>();

            if (styles == null)
                return;

            Workbook workbook = GetExcelDocumentManager(partManager).Workbook;

            // The name is resolved through the workbook, so it can refer to a custom style read
            // just before in this element's children.
            WorksheetTableStyle prescribedStyle = workbook.GetTableStyle(styles.DefaultTableStyle);

            // If the name does not resolve, the workbook keeps its current default table style.
            if (prescribedStyle == null)
                return;

            workbook.DefaultTableStyle = prescribedStyle;
        }

        /// <summary>
        /// Reads one xf into the list on the stack, which is CellStyleXfs or CellXfs, and pushes it
        /// so alignment and protection children attach to it.
        /// </summary>
        private static void LoadXfElement(XmlPartManagerBase partManager)
        {
            List<FormatInfo> formatCollection = partManager.ContextStack.Get<List<FormatInfo>>();

            if (formatCollection == null)
                return;

            uint? numFormatId;
            uint? fontId;
            uint? fillId;
            uint? borderId;
            uint? cellStyleXfId;
            bool quotePrefix;
            bool pivotButton;
            bool? applyNumberFormat;
            bool? applyFont;
            bool? applyFill;
            bool? applyBorder;
            bool? applyAlignment;
            bool? applyProtection;

            ST.NamespaceDefinitions.SpreadsheetMLMain.ReadXfElement(
                partManager,
                out numFormatId,
                out fontId,
                out fillId,
                out borderId,
                out cellStyleXfId,
                out quotePrefix,
                out pivotButton,
                out applyNumberFormat,
                out applyFont,
                out applyFill,
                out applyBorder,
                out applyAlignment,
                out applyProtection);

            ObjectModelExcelDocumentManager odmgr = GetExcelDocumentManager(partManager);

            // Reference identity with CellStyleXfs decides which kind of xf this is; the pushed
            // list is the load manager's own list.
            bool styleXf = object.ReferenceEquals(formatCollection, odmgr.LoadManager.CellStyleXfs);

            // A missing applyX attribute means true for style xfs and false for cell xfs. For
            // example, an xf without applyFont gets ApplyFontFormatting under cellStyleXfs but not
            // under cellXfs.
            bool defaultState = styleXf;

            WorksheetCellFormatOptions flags = WorksheetCellFormatOptions.None;

            if ((applyAlignment ?? defaultState) == true)
                flags |= WorksheetCellFormatOptions.ApplyAlignmentFormatting;

            if ((applyBorder ?? defaultState) == true)
                flags |= WorksheetCellFormatOptions.ApplyBorderFormatting;

            if ((applyFont ?? defaultState) == true)
                flags |= WorksheetCellFormatOptions.ApplyFontFormatting;

            if ((applyNumberFormat ?? defaultState) == true)
                flags |= WorksheetCellFormatOptions.ApplyNumberFormatting;

            if ((applyFill ?? defaultState) == true)
                flags |= WorksheetCellFormatOptions.ApplyFillFormatting;

            if ((applyProtection ?? defaultState) == true)
                flags |= WorksheetCellFormatOptions.ApplyProtectionFormatting;

            // Ids stay as raw list positions here; CreateWorksheetCellFormatData resolves them
            // later in ParseFormatInfos.
            FormatInfo xf = new FormatInfo
            {
                FormatOptions = flags,
                BorderId = borderId,
                FillId = fillId,
                FontId = fontId,
                NumFmtId = numFormatId,
                PivotButton = pivotButton,
                QuotePrefix = quotePrefix,
                CellStyleXfId = cellStyleXfId
            };

            // Its position in the list is the index other elements use to refer to it, such as a
            // cell style's xfId or a cell's style index.
            formatCollection.Add(xf);
            partManager.ContextStack.Push(xf);
        }

        /// <summary>
        /// Turns each collected font colour into a resolved colour on its font and appends the font
        /// to Fonts, so Fonts keeps the file order of the top-level fonts.
        /// </summary>
        private static void ParseFontInfos(WorkbookLoadManagerExcel2007 loadManager)
        {
            foreach (ColorInfo fntClr in loadManager.FontColorInfos)
            {
                WorkbookFontData font = fntClr.FontDataObject;

                font.ColorInfo = fntClr.ResolveColorInfo(loadManager);

                // The first top-level font in the file becomes the workbook's default font
                // element.
                if (loadManager.Fonts.Count == 0)
                    loadManager.Workbook.Fonts.DefaultElement = font;

                loadManager.Fonts.Add(font);
            }
        }

        /// <summary>
        /// Creates the format data object for each FormatInfo in the given list; the same code
        /// serves both xf lists.
        /// </summary>
        private static void ParseFormatInfos(WorkbookLoadManagerExcel2007 loadManager, List<FormatInfo> formatInfos)
        {
            bool isStyleXf = object.ReferenceEquals(formatInfos, loadManager.CellStyleXfs);

            for (int i = 0; i < formatInfos.Count; i++)
            {
                // Cell xf 0 is the default cell format; its data becomes the workbook's default
                // CellFormats element.
                bool styleZero = !isStyleXf && i == 0;

                // Only style xf 0 is created with the default protection format flag.
                bool defaultProtectionFormat = isStyleXf && i == 0;

                FormatInfo formatInfo = formatInfos[i];

                // CreateWorksheetCellFormatData receives the load manager and isStyleXf, so the
                // same FormatInfo fields are handled differently for style xfs and cell xfs.
                formatInfo.FormatDataObject = formatInfo.CreateWorksheetCellFormatData(loadManager, isStyleXf, defaultProtectionFormat);

                if (styleZero)
                    loadManager.Workbook.CellFormats.DefaultElement = formatInfo.FormatDataObject;
            }
        }
        #endregion Read Methods

        #region Write Methods

        /// <summary>
        /// Writes an alignment element, or nothing when the info is null or reports IsDefault.
        /// </summary>
        private void SaveAlignmentElement(AlignmentInfo alignmentInfo)
        {
            if (alignmentInfo == null || alignmentInfo.IsDefault)
                return;

            // Horizontal
            ST.ST_HorizontalAlignment? horizontalAlignment = Utilities.ToST_HorizontalAlignment(alignmentInfo.Horizontal);

            // Vertical
            ST.ST_VerticalAlignment? verticalAlignment = Utilities.ToST_VerticalAlignment(alignmentInfo.Vertical);

            // TextRotation
            uint? textRotation = alignmentInfo.TextRotation;

            // WrapText
            bool wrapText = alignmentInfo.WrapText;

            // Indent
            uint? indent = alignmentInfo.Indent;

            // RelativeIndent
            int? relativeIndent = alignmentInfo.RelativeIndent;

            // JustifyLastLine
            bool justifyLastLine = alignmentInfo.JustifyLastLine;

            // ShrinkToFit
            bool shrinkToFit = alignmentInfo.ShrinkToFit;

            // ReadingOrder
            uint? readingOrder = alignmentInfo.ReadingOrder;

            // Each value is passed straight through except the two alignments, which are converted
            // to the schema enumerations.
            ST.NamespaceDefinitions.SpreadsheetMLMain.WriteAlignmentElement(
                this,
                horizontalAlignment,
                verticalAlignment,
                textRotation,
                wrapText,
                indent,
                relativeIndent,
                justifyLastLine,
                shrinkToFit,
                readingOrder);

            // End the element.
            XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes a pattern fill's bgColor through the shared colour writer.
        /// </summary>
        private void SaveBgColorElement(ColorInfo colorInfo)
        {
            ObjectModelCommonPartHelpers.SaveColorInfo(
                this,
                colorInfo,
                ST.NamespaceDefinitions.SpreadsheetMLMain.WriteBgColorElement);
        }

        /// <summary>
        /// Writes a border with its diagonal flags; null writes nothing.
        /// </summary>
        private void SaveBorderElement(BorderInfo borderInfo)
        {
            if (borderInfo == null)
                return;

            bool diagonalUp = borderInfo.DiagonalUp;

            bool diagonalDown = borderInfo.DiagonalDown;

            bool outline = borderInfo.Outline;

            // Side elements follow in schema order: start or left, end or right, top, bottom,
            // diagonal. Horizontal and vertical sides are not written by this method.
            ST.NamespaceDefinitions.SpreadsheetMLMain.WriteBorderElement(this, diagonalUp, diagonalDown, outline);

            // Left
            this.SaveStartElement(borderInfo.Left);

            // Right
            this.SaveEndElement(borderInfo.Right);

            // Top
            this.SaveTopElement(borderInfo.Top);

            // Bottom
            this.SaveBottomElement(borderInfo.Bottom);

            // Diagonal
            this.SaveDiagonalElement(borderInfo.Diagonal);

            XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the borders collection. The position of each entry is the borderId used by the xf
        /// elements saved later.
        /// </summary>
        private void SaveBordersElement(WorkbookSaveManagerExcel2007 saveManager)
        {
            ObjectModelExcelDocumentManager odmgr = this.ExcelDocumentManager;

            // The count attribute always matches the number of border elements written below.
            uint? count = (uint)saveManager.Borders.Count;

            ST.NamespaceDefinitions.SpreadsheetMLMain.WriteBordersElement(this, count);

            saveManager.Borders.ForEach(this.SaveBorderElement);

            XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes one side element with its line style and colour, then closes it. The caller
        /// supplies the writer, which fixes the element name.
        /// </summary>
        private void SaveBorderSideElement(BorderStyleInfo borderStyleInfo, Action<XmlPartManagerBase, ST.ST_BorderStyle> saveBorderElement)
        {
            saveBorderElement(this, Utilities.ToST_BorderStyle(borderStyleInfo.BorderStyle));

            ObjectModelCommonPartHelpers.SaveColorInfo(
                this,
                borderStyleInfo.ColorInfo,
                ST.NamespaceDefinitions.SpreadsheetMLMain.WriteColorElement);

            this.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Bottom sides use the same element name in both conformance classes.
        /// </summary>
        private void SaveBottomElement(BorderStyleInfo borderStyleInfo)
        {
            this.SaveBorderSideElement(borderStyleInfo, Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions.SpreadsheetMLMain.WriteBottomElement);
        }

        /// <summary>
        /// Writes a cellStyle entry from a StyleInfo with its fields unchanged.
        /// </summary>
        private void SaveCellStyleElement(
            StyleInfo styleInfo)
        {
            // A negative CellStyleXfId would be cast to a large unsigned value.
            uint xfId = (uint)styleInfo.CellStyleXfId;
            string name = styleInfo.Name;
            uint? builtinId = styleInfo.BuiltinId;
            uint? outlineStyle = styleInfo.OutlineStyle;
            bool hidden = styleInfo.Hidden;
            bool customBuiltin = styleInfo.CustomBuiltin;

            ST.NamespaceDefinitions.SpreadsheetMLMain.WriteCellStyleElement(
                this,
                xfId,
                name,
                builtinId,
                outlineStyle,
                hidden,
                customBuiltin);

            XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Named styles follow the xf lists, which their xfId values point into.
        /// </summary>
        private void SaveCellStylesElement(WorkbookSaveManagerExcel2007 saveManager)
        {
            uint? count = (uint)saveManager.CellStyles.Count;

            ST.NamespaceDefinitions.SpreadsheetMLMain.WriteCellStylesElement(this, count);

            saveManager.CellStyles.ForEach(this.SaveCellStyleElement);

            XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes every style xf with isStyleXf true, so applyX attributes are omitted when they
        /// are true.
        /// </summary>
        private void SaveCellStyleXfsElement(WorkbookSaveManagerExcel2007 saveManager)
        {
            uint? count = (uint)saveManager.CellStyleXfs.Count;

            ST.NamespaceDefinitions.SpreadsheetMLMain.WriteCellStyleXfsElement(this, count);

            saveManager.CellStyleXfs.ForEach(delegate(FormatInfo f)
                {
                    bool isStyleXf = true;
                    this.SaveXfElement(f, isStyleXf);
                });

            XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes every cell xf with isStyleXf false, so applyX attributes are omitted when they
        /// are false.
        /// </summary>
        private void SaveCellXfsElement(WorkbookSaveManagerExcel2007 saveManager)
        {
            uint? count = (uint)saveManager.CellXfs.Count;

            ST.NamespaceDefinitions.SpreadsheetMLMain.WriteCellXfsElement(this, count);

            saveManager.CellXfs.ForEach(delegate(FormatInfo f)
                {
                    bool isStyleXf = false;
                    this.SaveXfElement(f, isStyleXf);
                });

            XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the colors element only for a workbook whose palette is custom; otherwise the
        /// element is left out.
        /// </summary>
        private void SaveColorsElement()
        {
            Workbook workbook = ExcelDocumentManager.Workbook;

            if (!workbook.Palette.IsCustom)
                return;

            ST.NamespaceDefinitions.SpreadsheetMLMain.WriteColorsElement(this);

            SaveIndexedColorsElement();

            XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Diagonal sides use the same element name in both conformance classes.
        /// </summary>
        private void SaveDiagonalElement(BorderStyleInfo borderStyleInfo)
        {
            SaveBorderSideElement(borderStyleInfo, ST.NamespaceDefinitions.SpreadsheetMLMain.WriteDiagonalElement);
        }

        /// <summary>
        /// Builds a DxfInfo from the format data and writes the dxf's children. Each child writer
        /// returns early on null, so parts the DxfInfo lacks are left out.
        /// </summary>
        private void SaveDxfElement(WorkbookSaveManagerExcel2007 saveManager, WorksheetCellFormatData dxf)
        {
            DxfInfo dxfInfo = new DxfInfo(saveManager, dxf);

            // Children follow the schema order for a dxf: font, numFmt, fill, alignment, border,
            // protection.
            ST.NamespaceDefinitions.SpreadsheetMLMain.WriteDxfElement(this);

            ObjectModelCommonPartHelpers.SaveFontElement(this, dxfInfo.Font);

            bool isDxfInfo = true;

            // A dxf's number format id is converted with ToDxfIndex, which reverses the
            // FromDxfIndex mapping done on load.
            SaveNumFmtElement(dxfInfo.NumberFormat, isDxfInfo);

            SaveFillElement(dxfInfo.Fill);

            SaveAlignmentElement(dxfInfo.Alignment);

            SaveBorderElement(dxfInfo.Border);

            SaveProtectionElement(dxfInfo.Protection);

            XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Dxfs are written in list order, so each dxf's position is the dxfId that table style
        /// elements written later refer to.
        /// </summary>
        private void SaveDxfsElement(WorkbookSaveManagerExcel2007 saveManager)
        {
            uint? count = (uint)saveManager.Dxfs.Count;

            ST.NamespaceDefinitions.SpreadsheetMLMain.WriteDxfsElement(this, count);

            saveManager.Dxfs.ForEach((d) => this.SaveDxfElement(saveManager, d));

            XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the right side: Strict conformance uses the "right" element, Transitional and any
        /// other class use "end".
        /// </summary>
        private void SaveEndElement(BorderStyleInfo borderStyleInfo)
        {
            switch (this.DocumentManager.Conformance)
            {
                case SDK.ST_ConformanceClass.Transitional:
                default:
                    this.SaveBorderSideElement(borderStyleInfo, ST.NamespaceDefinitions.SpreadsheetMLMain.WriteEndElement);
                    break;
                case SDK.ST_ConformanceClass.Strict:
                    this.SaveBorderSideElement(borderStyleInfo, ST.NamespaceDefinitions.SpreadsheetMLMain.WriteRightElement);
                    break;
            }
        }

        private void SaveFgColorElement(ColorInfo colorInfo)
        {
            ObjectModelCommonPartHelpers.SaveColorInfo(
                this,
                colorInfo,
                ST.NamespaceDefinitions.SpreadsheetMLMain.WriteFgColorElement);
        }

        /// <summary>
        /// Writes a fill; null writes nothing.
        /// </summary>
        private void SaveFillElement(FillInfo fillInfo)
        {
            if (fillInfo == null)
                return;

            ST.NamespaceDefinitions.SpreadsheetMLMain.WriteFillElement(this);

            // Pattern and gradient are each written only when present, because both writers return
            // on null.
            SavePatternFillElement(fillInfo.PatternFill);
            SaveGradientFillElement(fillInfo.GradientFill);

            XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// The position of each fill is the fillId used by xf elements.
        /// </summary>
        private void SaveFillsElement(WorkbookSaveManagerExcel2007 saveManager)
        {
            uint? count = (uint)saveManager.Fills.Count;

            ST.NamespaceDefinitions.SpreadsheetMLMain.WriteFillsElement(this, count);

            saveManager.Fills.ForEach(SaveFillElement);

            XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the gradient attributes and then every stop in list order.
        /// </summary>
        private void SaveGradientFillElement(GradientFillInfo gradientFillInfo)
        {
            if (gradientFillInfo == null)
                return;

            ST.ST_GradientType type = gradientFillInfo.FillType;
            double degree = gradientFillInfo.Degree;
            double left = gradientFillInfo.Left;
            double right = gradientFillInfo.Right;
            double top = gradientFillInfo.Top;
            double bottom = gradientFillInfo.Bottom;


            ST.NamespaceDefinitions.SpreadsheetMLMain.WriteGradientFillElement(
                this,
                type,
                degree,
                left, 
                right, 
                top, 
                bottom);

            gradientFillInfo.Stops.ForEach(SaveStopElement);

            XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes a horizontal side element with line style value 0 and no colour child.
        /// </summary>
        private void SaveHorizontalElement()
        {
            // We always write out an unspecified border for the line style.
            ST.ST_BorderStyle lineStyle = 0;
            ST.NamespaceDefinitions.SpreadsheetMLMain.WriteHorizontalElement(this, lineStyle);

            XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the indexedColors list from the workbook palette.
        /// </summary>
        private void SaveIndexedColorsElement()
        {
            ST.NamespaceDefinitions.SpreadsheetMLMain.WriteIndexedColorsElement(this);

            Workbook workbook = ExcelDocumentManager.Workbook;

            WorkbookColorPalette palette = workbook.Palette;

            // Always 64 entries, read by absolute palette index. On load, entries from position 8
            // on are copied to palette slots starting at 0.
            const int maxCustomPaletteColor = 64;

            for (int i = 0; i < maxCustomPaletteColor; i++)
                this.SaveRgbColorElement((Color)palette.GetColorAtAbsoluteIndex(i));

            XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Saves a NumFmt element to the stylesheet part xml.
        /// </summary>
        /// <param name="numberFormatInfo">The number format info representing the info known by standard Excel formatting.</param>
        /// <param name="isDxfInfo">Flag indicating if the number format shared the same number space as differential formats.</param>
        private void SaveNumFmtElement(SerializationNumberFormatInfo numberFormatInfo, bool isDxfInfo)
        {
            // A null format writes nothing.
            if (numberFormatInfo == null)
                return;

            uint formatId = numberFormatInfo.FormatId;

            // Only dxf formats are converted; top-level formats keep the workbook id.
            if (isDxfInfo)
                formatId = WorkbookFormatCollection.ToDxfIndex(formatId);

            ST.NamespaceDefinitions.SpreadsheetMLMain.WriteNumFmtElement(
                this,
                formatId,
                numberFormatInfo.FormatCode);

            XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the numFmts collection, or nothing at all when there are no number formats to
        /// save.
        /// </summary>
        private void SaveNumFmtsElement(WorkbookSaveManagerExcel2007 saveManager)
        {
            int count = saveManager.NumberFormats.Count;

            if (count == 0)
                return;

            ST.NamespaceDefinitions.SpreadsheetMLMain.WriteNumFmtsElement(this, (uint)count);

            saveManager.NumberFormats.ForEach(
                n =>
                {
                    bool isDxfInfo = false;
                    this.SaveNumFmtElement(n, isDxfInfo);
                });

            XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes a pattern fill with its foreground colour and then its background colour.
        /// </summary>
        private void SavePatternFillElement(PatternFillInfo patternFillInfo)
        {
            if (patternFillInfo == null)
                return;

            ST.ST_PatternType? ST_PatternType = Utilities.ToST_PatternType(patternFillInfo.PatternStyle);

            ST.NamespaceDefinitions.SpreadsheetMLMain.WritePatternFillElement(this, ST_PatternType);

            this.SaveFgColorElement(patternFillInfo.ForegroundColor);

            this.SaveBgColorElement(patternFillInfo.BackgroundColor);

            XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes protection only when it is present and not default, so xf and dxf elements carry
        /// it only when needed.
        /// </summary>
        private void SaveProtectionElement(ProtectionInfo protectionInfo)
        {
            if (protectionInfo == null || protectionInfo.IsDefault)
                return;

            bool? locked = protectionInfo.Locked;
            bool? hidden = protectionInfo.Hidden;

            ST.NamespaceDefinitions.SpreadsheetMLMain.WriteProtectionElement(this, locked, hidden);

            XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes one palette colour as an rgbColor element.
        /// </summary>
        private void SaveRgbColorElement(Color color)
        {
            // The alpha channel is removed before writing; for example 0xFF336699 is written as
            // 0x00336699. On load, alpha is forced back to 0xFF.
            uint argb = (uint)(int)Utilities.ColorToArgb(color);

            // Strip out the alpha channel since it is ignored in the spec.
            argb &= 0x00FFFFFF;

            SDK.ST_UnsignedIntHex? rgb = new SDK.ST_UnsignedIntHex(argb);

            ST.NamespaceDefinitions.SpreadsheetMLMain.WriteRgbColorElement(this, rgb);

            XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes the left side: Strict conformance uses the "left" element, Transitional and any
        /// other class use "start".
        /// </summary>
        private void SaveStartElement(BorderStyleInfo borderStyleInfo)
        {
            switch (this.DocumentManager.Conformance)
            {
                case SDK.ST_ConformanceClass.Transitional:
                default:
                    this.SaveBorderSideElement(borderStyleInfo, ST.NamespaceDefinitions.SpreadsheetMLMain.WriteStartElement);
                    break;
                case SDK.ST_ConformanceClass.Strict:
                    this.SaveBorderSideElement(borderStyleInfo, ST.NamespaceDefinitions.SpreadsheetMLMain.WriteLeftElement);
                    break;
            }
        }

        /// <summary>
        /// Writes a gradient stop with its position and colour.
        /// </summary>
        private void SaveStopElement(StopInfo stopInfo)
        {
            double position = stopInfo.Position;

            ST.NamespaceDefinitions.SpreadsheetMLMain.WriteStopElement(this, position);

            ObjectModelCommonPartHelpers.SaveColorInfo(
                this,
                stopInfo.ColorInfo,
                ST.NamespaceDefinitions.SpreadsheetMLMain.WriteColorElement);

            XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Child collections are written in the order the styleSheet schema's sequence requires;
        /// reordering these calls would produce out-of-order markup.
        /// </summary>
        private void SaveStyleSheetElement(WorkbookSaveManagerExcel2007 saveManager)
        {
            ST.NamespaceDefinitions.SpreadsheetMLMain.WriteStyleSheetElement(this);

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

            XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes one custom table style and an element for each area that has a dxf id from the
        /// save manager.
        /// </summary>
        private void SaveTableStyleElement(WorkbookSaveManagerExcel2007 saveManager, WorksheetTableStyle tableStyle)
        {
            var styleSizesAndIndices = saveManager.GetTableStyleDxfIds(tableStyle);

            string name = tableStyle.Name;
            
            uint? count = (uint)styleSizesAndIndices.Count;

            // Both boolean arguments are passed as true, in the positions where loading reads
            // pivot and custom. A true custom flag is what makes LoadTableStyleElement recreate
            // the style.
            ST.NamespaceDefinitions.SpreadsheetMLMain.WriteTableStyleElement(
                this,
                name,
                true,
                true,
                count);

            // Each pair gives an area and the dxf index of its format within the dxfs collection
            // written just before.
            Utilities.ForEach(styleSizesAndIndices, p => this.SaveTableStyleElementElement(tableStyle, p));

            XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes one tableStyleElement with its type, size and dxf id.
        /// </summary>
        private void SaveTableStyleElementElement(WorksheetTableStyle tableStyle, KeyValuePair<WorksheetTableStyleArea, uint> areaDxfId)
        {
            ST.ST_TableStyleType type = Utilities.ToST_TableStyleType(areaDxfId.Key);

            var size = tableStyle.GetAreaSize(areaDxfId.Key);

            // An area with no size is written with size 1, which loading treats as leaving the
            // style's size unset.
            uint count = size ?? 1;

            uint? dxfId = areaDxfId.Value;

            ST.NamespaceDefinitions.SpreadsheetMLMain.WriteTableStyleElementElement(
                this,
                type,
                count,
                dxfId);

            XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// The tableStyles element is always written, even with no custom styles, because it
        /// carries the default table style name.
        /// </summary>
        private void SaveTableStylesElement(WorkbookSaveManagerExcel2007 saveManager)
        {
            Workbook workbook = this.ExcelDocumentManager.Workbook;

            // Even if there are no table styles defined, we still need to write out
            // what the default style would be.
            CustomTableStyleCollection tableStyles = workbook.CustomTableStyles;

            uint? count = (uint)tableStyles.Count;

            // The default style's name is written whichever style it is, custom or not; loading
            // resolves it back through GetTableStyle.
            string defaultTableStyle = workbook.DefaultTableStyle.Name;

            
            // We don't expect there to be a situation where we would
            // set this defaultPivotStyle attribute to anything meaningful in
            // our serialized output.
            string defaultPivotStyle = "PivotStyleLight16";

            ST.NamespaceDefinitions.SpreadsheetMLMain.WriteTableStylesElement(
                this,
                count,
                defaultTableStyle,
                defaultPivotStyle);

            Utilities.ForEach(tableStyles, s => this.SaveTableStyleElement(saveManager, s));

            XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Top sides use the same element name in both conformance classes.
        /// </summary>
        private void SaveTopElement(BorderStyleInfo borderStyleInfo)
        {
            this.SaveBorderSideElement(borderStyleInfo, ST.NamespaceDefinitions.SpreadsheetMLMain.WriteTopElement);
        }

        /// <summary>
        /// Writes a vertical side element with line style value 0 and no colour child.
        /// </summary>
        private void SaveVerticalElement()
        {
            ST.ST_BorderStyle lineStyle = 0;
            ST.NamespaceDefinitions.SpreadsheetMLMain.WriteVerticalElement(this, lineStyle);

            XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes one xf with its ids and flags, then any alignment and protection children.
        /// </summary>
        private void SaveXfElement(FormatInfo formatInfo, bool isStyleXf)
        {
            bool applyAlignment = Utilities.TestFlag(formatInfo.FormatOptions, WorksheetCellFormatOptions.ApplyAlignmentFormatting);
            bool applyBorder = Utilities.TestFlag(formatInfo.FormatOptions, WorksheetCellFormatOptions.ApplyBorderFormatting);
            bool applyFill = Utilities.TestFlag(formatInfo.FormatOptions, WorksheetCellFormatOptions.ApplyFillFormatting);
            bool applyFont = Utilities.TestFlag(formatInfo.FormatOptions, WorksheetCellFormatOptions.ApplyFontFormatting);
            bool applyNumberFormat = Utilities.TestFlag(formatInfo.FormatOptions, WorksheetCellFormatOptions.ApplyNumberFormatting);
            bool applyProtection = Utilities.TestFlag(formatInfo.FormatOptions, WorksheetCellFormatOptions.ApplyProtectionFormatting);
            // The default an applyX value is compared with matches the load defaults. For example,
            // a style xf with fill applied writes no applyFill attribute, while a cell xf with
            // fill applied writes applyFill true.
            bool defaultValues = isStyleXf;
            uint? numFmtId = formatInfo.NumFmtId;
            uint? fontId = formatInfo.FontId;
            uint? fillId = formatInfo.FillId;
            uint? borderId = formatInfo.BorderId;
            uint? xfId = formatInfo.CellStyleXfId;
            bool quotePrefix = formatInfo.QuotePrefix;
            bool pivotButton = formatInfo.PivotButton;

            // Only write out these elements if they differ from the default.
            ST.NamespaceDefinitions.SpreadsheetMLMain.WriteXfElement(
                this,
                numFmtId,
                fontId,
                fillId,
                borderId,
                xfId,
                quotePrefix,
                pivotButton, 
                applyNumberFormat != defaultValues ? (bool?)applyNumberFormat : null, 
                applyFont != defaultValues ? (bool?)applyFont : null, 
                applyFill != defaultValues ? (bool?)applyFill : null, 
                applyBorder != defaultValues ? (bool?)applyBorder : null, 
                applyAlignment != defaultValues ? (bool?)applyAlignment : null,
                applyProtection != defaultValues ? (bool?)applyProtection : null);

            // Alignment and protection follow as children, each left out when null or default.
            this.SaveAlignmentElement(formatInfo.Alignment);

            this.SaveProtectionElement(formatInfo.Protection);

            XmlWriteManager.WriteEndElement();
        }
        #endregion Write Methods
    }
}
