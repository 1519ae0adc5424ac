/*
 * Prepares a workbook for writing by walking it once and filling lookup tables that an abstract
 * subclass reads from SaveCore. These tables hold fonts, differential formats (dxfs), extra shared
 * strings, shape and object ids, per-row and per-worksheet extents, and the workbook, worksheet
 * and named references that formulas use. Save fixes the order: cell formats, then strings, custom
 * table styles, worksheets, shapes and references, and only then SaveCore. InitShapes needs the
 * worksheet caches that InitWorksheet creates, and it reads their comment shapes. One nested
 * visitor gathers fonts from strings, comments, charts and text shapes. The other walks formula
 * tokens to keep every reference they touch.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;
using Infragistics.Documents.Excel.FormulaUtilities;
using Infragistics.Documents.Excel.FormulaUtilities.Tokens;
using Infragistics.Documents.Excel.Filtering;
using Infragistics.Documents.Excel.Serialization.BIFF8;
using Infragistics.Documents.Excel.Sorting;
using Infragistics.Documents.Excel.Serialization.BIFF8.EscherRecords;

namespace Infragistics.Documents.Excel.Serialization
{
    /// <summary>
    /// Base for format-specific writers. It also serves as the visitor that turns color filters and
    /// color sort conditions into dxfs, so table columns and filters can point at a dxf index.
    /// </summary>
    internal abstract class WorkbookSaveManager : WorkbookSerializationManager,
        IColorFilterVisitor<bool, WorksheetCellFormatData>,
        IColorSortConditionVisitor<WorksheetTableColumn, bool>
    {
        #region Member Variables

        /// <summary>
        /// Column blocks found by InitWorksheetColumnBlock to sit beside a hidden block with a
        /// deeper outline level. DoesColumnBlockHaveCollapseIndicator answers from this set.
        /// </summary>
        private readonly HashSet<WorksheetColumnBlock> _columnBlocksWithCollapseIndicators;
        /// <summary>
        /// Dxf index for each table column whose sort condition sorts by fill or font color. Set by
        /// the sort-condition visitor methods; a later visit for the same column overwrites the
        /// entry.
        /// </summary>
        private readonly Dictionary<WorksheetTableColumn, uint> _columnSortConditionDxfIds;
        /// <summary>
        /// Maps resolved font data to its position in Fonts so that equal fonts share one entry.
        /// Lookups depend on the equality that WorkbookFontData defines.
        /// </summary>
        private readonly Dictionary<WorkbookFontData, UInt16> _fontIndexHash;
        /// <summary>
        /// Maps each source shape to the shape actually written after PrepareShapeForSerialization.
        /// Shapes that collapse to nothing get no entry.
        /// </summary>
        private readonly Dictionary<WorksheetShape, WorksheetShape> _resolvedShapeMap;
        /// <summary>
        /// Rows that have data or thick or medium borders. A row with no entry writes nothing of
        /// its own.
        /// </summary>
        private readonly Dictionary<WorksheetRow, WorksheetRowSerializationCache> _rowSerializationCaches;
        /// <summary>
        /// Keyed by StringBuilder instance: StringBuilder does not override Equals(object), so two
        /// builders with equal text are separate keys, but each maps to the same index when the
        /// text matches a shared string.
        /// </summary>
        private readonly Dictionary<StringBuilder, int> _stringBuilderToSharedStringIndexMap;
        private readonly Dictionary<WorkbookStyle, UInt16> _styleFormatXfIds;
        /// <summary>
        /// Strings from StringBuilder cells that have no equal entry in the workbook's shared
        /// string table. Their indices continue after that table's entries, the same order
        /// GetSharedStrings yields.
        /// </summary>
        private readonly List<StringElement> _supplementalSharedStringTable;
        /// <summary>
        /// Per table style, the dxf index of each area. The SortedList keeps areas ordered by their
        /// enum value.
        /// </summary>
        private readonly Dictionary<WorksheetTableStyle, SortedList<WorksheetTableStyleArea, uint>> _tableStyleAreaDxfIds;
        /// <summary>
        /// One cache per worksheet, created in InitWorksheet. It holds the used range, outline
        /// levels, comment shapes and shape-id bounds.
        /// </summary>
        private readonly Dictionary<Worksheet, WorksheetSerializationCache> _worksheetSerializationCaches;

        /// <summary>
        /// The next unused shape id after the last worksheet has been processed.
        /// </summary>
        private uint _maxShapeId;
        /// <summary>
        /// Sum of the reference counts in the shared string table, plus one for each cell whose
        /// value is a StringBuilder.
        /// </summary>
        private uint _totalStringsUsedInDocument;
        /// <summary>
        /// Set in InitShapesHelper when any resolved shape is a chart; Save reads it right after
        /// InitShapes.
        /// </summary>
        private bool _workbookHasCharts;
        /// <summary>
        /// Set when any shape survives preparation or any worksheet has cell-owned comments.
        /// </summary>
        private bool _workbookHasShapes;

        #endregion Member Variables

        #region Constructor

        protected WorkbookSaveManager(Workbook workbook, string filePath)
            : base(workbook, filePath)
        {
            _columnBlocksWithCollapseIndicators = new HashSet<WorksheetColumnBlock>();
            _columnSortConditionDxfIds = new Dictionary<WorksheetTableColumn, uint>();
            _fontIndexHash = new Dictionary<WorkbookFontData, UInt16>();
            _resolvedShapeMap = new Dictionary<WorksheetShape, WorksheetShape>();
            _rowSerializationCaches = new Dictionary<WorksheetRow, WorksheetRowSerializationCache>();
            _stringBuilderToSharedStringIndexMap = new Dictionary<StringBuilder, int>();
            _styleFormatXfIds = new Dictionary<WorkbookStyle, UInt16>();
            _supplementalSharedStringTable = new List<StringElement>();
            _tableStyleAreaDxfIds = new Dictionary<WorksheetTableStyle, SortedList<WorksheetTableStyleArea, uint>>();
            _worksheetSerializationCaches = new Dictionary<Worksheet, WorksheetSerializationCache>();
        }
        #endregion Constructor

        #region Methods

        #region Public

        public abstract UInt16 GetCellFormatIndex(WorksheetCellFormatData cellFormat);

        public abstract UInt16 GetStyleFormatIndex(WorkbookStyle style);

        /// <summary>
        /// Called first in Save, before strings and worksheets add fonts and dxfs.
        /// </summary>
        public abstract void InitializeCellFormats();

        #region IColorFilterVisitor<bool,WorksheetCellFormatData> Members


        /// <summary>
        /// The fill is resolved against the workbook, so the dxf carries concrete colors. The dxf
        /// is not added to Dxfs here; CreateDxf returns it to the caller. The bool argument is not
        /// used.
        /// </summary>
        WorksheetCellFormatData IColorFilterVisitor<bool, WorksheetCellFormatData>.VisitFillFilter(FillFilter value, bool argument)
        {
            WorksheetCellFormatData dxf = Workbook.CreateNewWorksheetCellFormatInternal(WorksheetCellFormatType.DifferentialFormat);
            dxf.IsForFillOrSortCondition = true;
            dxf.Fill = value.Fill.ToResolvedColorFill(this.Workbook);
            return dxf;
        }

        /// <summary>
        /// A font-color filter is written as a solid fill pattern built from the resolved font
        /// color and white, not as a font setting.
        /// </summary>
        WorksheetCellFormatData IColorFilterVisitor<bool, WorksheetCellFormatData>.VisitFontColorFilter(FontColorFilter value, bool argument)
        {
            WorksheetCellFormatData dxf = Workbook.CreateNewWorksheetCellFormatInternal(WorksheetCellFormatType.DifferentialFormat);
            dxf.IsForFillOrSortCondition = true;
            Color resolvedColor = value.FontColorInfo.GetResolvedColor(this.Workbook);
            dxf.Fill = new CellFillPattern(new WorkbookColorInfo(resolvedColor), new WorkbookColorInfo(Utilities.ColorsInternal.White), FillPatternStyle.Solid, null, true);
            return dxf;
        }

        #endregion

        #region IColorSortConditionVisitor<WorksheetTableColumn,bool> Members


        /// <summary>
        /// Unlike the fill filter, the sort fill is stored without resolving. The dxf is appended
        /// to Dxfs at once and its index recorded for the column. The return value carries no
        /// information.
        /// </summary>
        bool IColorSortConditionVisitor<WorksheetTableColumn, bool>.VisitFillSortCondition(FillSortCondition value, WorksheetTableColumn column)
        {
            WorksheetCellFormatData dxf = Workbook.CreateNewWorksheetCellFormatInternal(WorksheetCellFormatType.DifferentialFormat);
            dxf.IsForFillOrSortCondition = true;
            dxf.Fill = value.Fill;
            _columnSortConditionDxfIds[column] = this.AddDxf(dxf);
            return true;
        }

        /// <summary>
        /// Only the font color is set on the new dxf. Its index is recorded for the column just as
        /// for fill sorts.
        /// </summary>
        bool IColorSortConditionVisitor<WorksheetTableColumn, bool>.VisitFontColorSortCondition(FontColorSortCondition value, WorksheetTableColumn column)
        {
            WorksheetCellFormatData dxf = Workbook.CreateNewWorksheetCellFormatInternal(WorksheetCellFormatType.DifferentialFormat);
            dxf.IsForFillOrSortCondition = true;
            dxf.Font.ColorInfo = value.FontColorInfo;
            _columnSortConditionDxfIds[column] = this.AddDxf(dxf);
            return true;
        }


        #endregion

        /// <summary>
        /// The index is the count before the add, so the first dxf gets 0 and the third gets 2.
        /// Nothing is deduplicated: adding equal formats twice gives two indices.
        /// </summary>
        public UInt32 AddDxf(WorksheetCellFormatData dxf)
        {
            UInt32 index = (uint)this.Dxfs.Count;
            this.Dxfs.Add(dxf);
            return index;
        }

        /// <summary>
        /// The proxy's font is resolved against the given defaults, and may be null for
        /// shared-string-table strings. Equal resolved fonts reuse the stored index. Either way the
        /// proxy's SaveIndex is set, so every proxy passed in ends up with a valid index into
        /// Fonts.
        /// </summary>
        public void AddFont(WorkbookFontProxy fontProxy, IWorkbookFontDefaultsResolver defaultsResolver)
        {
            WorkbookFontData resolvedFontData = fontProxy.Element.ResolvedFontData(defaultsResolver);
            UInt16 saveIndex;

            if (!_fontIndexHash.TryGetValue(resolvedFontData, out saveIndex))
            {
                saveIndex = (UInt16)this.Fonts.Count;
                this.Fonts.Add(resolvedFontData);

                _fontIndexHash.Add(resolvedFontData, saveIndex);
            }

            fontProxy.SaveIndex = saveIndex;
        }

        /// <summary>
        /// Dispatches to VisitFillFilter or VisitFontColorFilter. The caller owns the result and
        /// must add it with AddDxf if it needs an index.
        /// </summary>
        public WorksheetCellFormatData CreateDxf(IColorFilter colorFilter)
        {
            return colorFilter.Accept<bool, WorksheetCellFormatData>(this, false);
        }

        public bool DoesColumnBlockHaveCollapseIndicator(WorksheetColumnBlock columnBlock)
        {
            return _columnBlocksWithCollapseIndicators.Contains(columnBlock);
        }

        /// <summary>
        /// Passes no border values, so the area format is never cloned here and the border dxf is
        /// always null.
        /// </summary>
        public void GetAreaFormatInfo<T>(WorksheetTableAreaFormatsCollection<T> areaFormats, T area, out WorkbookStyle style, out WorksheetCellFormatData dxf)
        {
            WorksheetCellFormatData dontCare;
            this.GetAreaFormatInfo<T>(areaFormats, area, out style, out dxf, out dontCare);
        }

        /// <summary>
        /// Without border values, dxf is the area's own format data, or null when it is empty. With
        /// border values, the listed settings are copied into a new borderDxf and reset on a clone,
        /// which leaves the stored format untouched. Example: with a left border and a fill and
        /// borderValues naming only the left border, borderDxf holds the border and dxf holds the
        /// fill.
        /// </summary>
        public void GetAreaFormatInfo<T>(WorksheetTableAreaFormatsCollection<T> areaFormats, T area, out WorkbookStyle style, out WorksheetCellFormatData dxf, out WorksheetCellFormatData borderDxf, params CellFormatValue[] borderValues)
        {
            style = null;
            dxf = null;
            borderDxf = null;

            // An area with no format yields null style and both dxfs null.
            var areaFormat = areaFormats.TryGetFormatProxy(area);

            if (areaFormat == null)
                return;

            WorksheetCellFormatData areaFormatData = areaFormat.Element;
            style = areaFormatData.Style;

            if (borderValues.Length > 0)
            {
                areaFormatData = areaFormatData.CloneInternal();
                borderDxf = this.Workbook.CreateNewWorksheetCellFormatInternal(WorksheetCellFormatType.DifferentialFormat);

                for (int i = 0; i < borderValues.Length; i++)
                {
                    CellFormatValue cellFormatValue = borderValues[i];
                    Utilities.CopyCellFormatValue(areaFormatData, borderDxf, cellFormatValue);
                    areaFormatData.ResetValue(cellFormatValue);
                }

                // A border dxf that received no set values is dropped, so callers see null rather
                // than an empty format.
                if (borderDxf.IsEmpty)
                    borderDxf = null;

                // Once the border values have moved out, the clone must not still claim border
                // formatting when it no longer has any border value.
                if (!areaFormatData.IsAnyBorderPropertySet())
                    areaFormatData.FormatOptions &= ~WorksheetCellFormatOptions.ApplyBorderFormatting;
            }

            if (!areaFormatData.IsEmpty)
                dxf = areaFormatData;
        }

        /// <summary>
        /// Null means the column has no color-based sort condition.
        /// </summary>
        public uint? GetColumnSortConditionDxfIds(WorksheetTableColumn column)
        {
            uint value;

            if (_columnSortConditionDxfIds.TryGetValue(column, out value))
                return value;

            return null;
        }

        /// <summary>
        /// Returns null for shapes dropped during preparation, such as groups left with no
        /// children.
        /// </summary>
        public WorksheetShape GetResolvedShape(WorksheetShape shape)
        {
            WorksheetShape resolvedShape;
            _resolvedShapeMap.TryGetValue(shape, out resolvedShape);
            return resolvedShape;
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a worksheet that InitWorksheet
        /// has not processed.
        /// </summary>
        public WorksheetSerializationCache GetSerializationCache(Worksheet worksheet)
        {
            return _worksheetSerializationCaches[worksheet];
        }

        /// <summary>
        /// Returns null for rows with neither data nor thick or medium borders.
        /// </summary>
        public WorksheetRowSerializationCache GetSerializationCache(WorksheetRow row)
        {
            WorksheetRowSerializationCache rowSerializationCache;
            _rowSerializationCaches.TryGetValue(row, out rowSerializationCache);
            return rowSerializationCache;
        }

        /// <summary>
        /// Inside a merged region only the top-left cell gives a value; every other cell of the
        /// region yields null. When calculated values are asked for and the cell uses calculations,
        /// the computed result replaces the stored value.
        /// </summary>
        public object GetSerializableCellValue(WorksheetRow row, CellDataContext cellDataContext, bool getCalculatedFormulaValues = false)
        {
            short columnIndex = cellDataContext.ColumnIndex;

            WorksheetMergedCellsRegion region = row.GetCellAssociatedMergedCellsRegionInternal(columnIndex);

            if (region != null)
            {
                if (row.Index != region.FirstRow || columnIndex != region.FirstColumnInternal)
                    return null;
            }

            WorksheetCellBlock cellBlock = cellDataContext.CellBlock;

            if (cellBlock == null)
                return null;

            if (getCalculatedFormulaValues && cellBlock.DoesCellUseCalculations(cellDataContext.DataType, cellDataContext.CellValue))
                return GetSerializableCellValue(cellBlock.GetCalculatedValue(row, columnIndex));
            else
                return GetSerializableCellValue(cellBlock.GetCellValueRaw(row, columnIndex, this, cellDataContext.DataType, cellDataContext.CellValue));
        }

        /// <summary>
        /// A circularity error is written as the number 0. The casts to object make the test a
        /// reference comparison against the shared Circularity instance.
        /// </summary>
        private static object GetSerializableCellValue(object cellValue)
        {
            ErrorValue errorValue = cellValue as ErrorValue;

            if ((object)errorValue == (object)ErrorValue.Circularity)
                return 0.0;

            return cellValue;
        }

        /// <summary>
        /// Workbook table entries come first and supplemental ones after. InitWorksheetCell assigns
        /// supplemental indices on that same assumption.
        /// </summary>
        public IEnumerable<StringElement> GetSharedStrings()
        {
            foreach (var s in this.Workbook.SharedStringTable)
                yield return s;

            foreach (var s in _supplementalSharedStringTable)
                yield return s;
        }

        /// <summary>
        /// Creates and stores an empty list on first use, so the caller always gets a list it can
        /// add to.
        /// </summary>
        public SortedList<WorksheetTableStyleArea, uint> GetTableStyleDxfIds(WorksheetTableStyle tableStyle)
        {
            SortedList<WorksheetTableStyleArea, uint> tableStyleAreaDxfIds;

            if (!_tableStyleAreaDxfIds.TryGetValue(tableStyle, out tableStyleAreaDxfIds))
            {
                tableStyleAreaDxfIds = new SortedList<WorksheetTableStyleArea, uint>();
                _tableStyleAreaDxfIds[tableStyle] = tableStyleAreaDxfIds;
            }

            return tableStyleAreaDxfIds;
        }

        /// <summary>
        /// Runs every Init step and then SaveCore. OnSaving and OnSaved are paired through finally,
        /// so the collections are notified even when saving throws.
        /// </summary>
        public void Save()
        {
            Workbook workbook = this.Workbook;

            workbook.SharedStringTable.OnSaving();
            workbook.CellFormats.OnSaving();

            try
            {
                // Only a manual-calculation workbook that asks for it is recalculated. This
                // happens before values are read.
                if (workbook.CalculationMode == WorkbookCalculationMode.Manual && workbook.RecalculateBeforeSave)
                    workbook.Recalculate();

                this.InitializeCellFormats();
                this.InitStrings();
                // Custom table styles take their dxf indices before InitWorksheet adds dxfs for
                // color sort conditions.
                Utilities.ForEach(workbook.CustomTableStyles, this.InitWorksheetTableStyle);
                Utilities.ForEach(workbook.Worksheets, this.InitWorksheet);
                // InitShapes needs every worksheet cache, including its comment shapes, so it must
                // follow the worksheet loop. It also calls PopulateObjRecords on shapes that get
                // ids, before InitReferences reads shape macros.
                this.InitShapes();

                // The _workbookHasCharts flag is only set by InitShapes, which runs just above.
                if (_workbookHasCharts)
                {
                    foreach (var worksheet in workbook.Worksheets)
                    {
                        // this will force the worksheet parts to be created on the main workbook reference
                        // not on any child workbook references
                        workbook.CurrentWorkbookReference.GetWorksheetReference(worksheet.Name, null);
                    }
                }

                // References come last, after every formula-bearing object has been prepared.
                this.InitReferences();
                this.SaveCore();
            }
            finally
            {
                workbook.SharedStringTable.OnSaved();
                workbook.CellFormats.OnSaved();
            }
        }

        #endregion Public

        #region Protected

        /// <summary>
        /// Called by InitWorksheet for each image shape, including images nested in groups. The
        /// base does nothing.
        /// </summary>
        protected virtual void InitImageShape(IWorksheetImage imageShape)
        {
            // no-op
        }

        /// <summary>
        /// Replaces a group by what it reduces to. With no surviving children it becomes null and
        /// is dropped; with exactly one child it becomes that child. Example: a group holding an
        /// empty group and one picture becomes the picture. With two or more children the group is
        /// kept as it is. Children are only replaced in locals, and the group's Shapes list is not
        /// changed.
        /// </summary>
        protected virtual void PrepareShapeForSerialization(ref WorksheetShape shape)
        {
            WorksheetShapeGroup shapeGroup = shape as WorksheetShapeGroup;

            if (shapeGroup == null)
                return;

            int shapeCount = 0;
            WorksheetShape singleShape = null;

            for (int i = 0; i < shapeGroup.Shapes.Count; i++)
            {
                WorksheetShape child = shapeGroup.Shapes[i];
                PrepareShapeForSerialization(ref child);

                if (child != null)
                {
                    shapeCount++;

                    if (singleShape == null)
                        singleShape = child;

                    // Two surviving children are enough to keep the group, so counting stops
                    // there.
                    if (shapeCount > 1)
                        break;
                }
            }

            if (shapeCount == 0)
            {
                shape = null;
            }
            else if (shapeCount == 1)
            {
                shape = singleShape;
            }
        }

        protected abstract void SaveCore();

        #endregion Protected

        #region Private

        /// <summary>
        /// Gives the shape the current object id and advances the counter through the workbook.
        /// Shapes with no Cmo record, and OLE shapes of unknown type, consume no id.
        /// </summary>
        private void AssignObjId(WorksheetShape shape, ref ushort nextObjId)
        {
            shape.PopulateObjRecords();

            if (shape.Obj.Cmo == null)
                return;

            UnknownShape unkShape = shape as UnknownShape;

            if (unkShape != null && unkShape.IsOleShape)
                return;

            shape.Obj.Cmo.Id = nextObjId;

            if (shape.DrawingProperties1 != null)
            {
                for (int i = 0; i < shape.DrawingProperties1.Count; i++)
                {
                    var prop = shape.DrawingProperties1[i];

                    // The first picture-id drawing property gets the same number as the Cmo id;
                    // later ones are left alone.
                    if (prop.PropertyType == PropertyType.BLIPPictureId)
                    {
                        prop.Value = (uint)nextObjId;
                        break;
                    }
                }
            }

            this.Workbook.GetNextObjId(ref nextObjId);
        }

        /// <summary>
        /// Adds the font of each formatting run in every paragraph. The owning shape's defaults
        /// fill in unset font values.
        /// </summary>
        private void InitFormattedText(FormattedText formattedText, IWorkbookFontDefaultsResolver fontDefaultsResolver)
        {
            Workbook workbook = this.Workbook;

            foreach (var paragraph in formattedText.Paragraphs)
            {
                foreach (var formattingRun in paragraph.GetFormattingRuns(workbook))
                    this.AddFont(formattingRun.GetFontInternal(workbook), fontDefaultsResolver);
            }
        }

        /// <summary>
        /// Groups are not passed to InitImageShape themselves; only the image shapes inside them at
        /// any depth are.
        /// </summary>
        private void InitImagesFromShapes(WorksheetShapeCollection shapes)
        {
            if (shapes == null)
                return;

            foreach (var shape in shapes)
            {
                var group = shape as WorksheetShapeGroup;

                if (group != null)
                {
                    InitImagesFromShapes(group.Shapes);
                    continue;
                }

                var imageShape = shape as IWorksheetImage;

                if (imageShape != null)
                    this.InitImageShape(imageShape);
            }
        }

        /// <summary>
        /// Rebuilds the current workbook reference's named references from scratch, so entries from
        /// an earlier save do not pile up. The order is names used by shape macros, then visible
        /// names, hidden names and finally names derived from custom views.
        /// </summary>
        private void InitNamedReferences()
        {
            Workbook workbook = this.Workbook;

            workbook.CurrentWorkbookReference.ClearNamedReferences();

            foreach (var worksheet in this.Workbook.Worksheets)
                InitShapeMacroNamedReferences(worksheet.Shapes);

            if (this.Workbook.HasNamedReferences)
            {
                foreach (var namedReference in workbook.NamedReferences)
                    this.Workbook.CurrentWorkbookReference.AddNamedReference(namedReference);
            }

            if (workbook.HasHiddenNamedReferences)
            {
                foreach (var namedReference in workbook.HiddenNamedReferences)
                    this.Workbook.CurrentWorkbookReference.AddNamedReference(namedReference);
            }

            if (workbook.HasCustomViews)
                Utilities.ForEach(workbook.CustomViews, this.InitNamedReferencesFromCustomView);
        }

        /// <summary>
        /// A custom view that saves neither hidden rows and columns nor print options adds nothing.
        /// Otherwise, for each worksheet, it adds named references for hidden columns and rows, and
        /// hidden names for print titles and print areas.
        /// </summary>
        private void InitNamedReferencesFromCustomView(CustomView customView)
        {
            if (!customView.SaveHiddenRowsAndColumns && !customView.SavePrintOptions)
            {
                return;
            }

            foreach (Worksheet worksheet in Workbook.Worksheets)
            {
                if (customView.SaveHiddenRowsAndColumns)
                {
                    HiddenColumnCollection hiddenColumns = customView.GetHiddenColumns(worksheet);

                    if (hiddenColumns != null)
                    {
                        NamedReference namedRef = hiddenColumns.CreateNamedReference();
                        if (namedRef != null)
                        {
                            Workbook.CurrentWorkbookReference.AddNamedReference(namedRef);
                        }
                    }

                    HiddenRowCollection hiddenRows = customView.GetHiddenRows(worksheet);

                    if (hiddenRows != null)
                    {
                        NamedReference namedRef = hiddenRows.CreateNamedReference();
                        if (namedRef != null)
                        {
                            Workbook.CurrentWorkbookReference.AddNamedReference(namedRef);
                        }
                    }
                }

                if (customView.SavePrintOptions)
                {
                    PrintOptions printOptions = customView.GetPrintOptions(worksheet);

                    if (printOptions.ColumnsToRepeatAtLeft != null || printOptions.RowsToRepeatAtTop != null)
                    {
                        // The view id is formatted with "D", dashes become underscores and the
                        // text is uppercased. An id of "ab-cd" gives "Z_AB_CD_.wvu.PrintTitles".
                        string printTitlesName = string.Format(CultureInfo.InvariantCulture, "Z_{0}_.wvu.PrintTitles",
                            customView.Id.ToString("D").Replace("-", "_").ToUpper(CultureInfo.InvariantCulture));

                        NamedReference namedReference = null;

                        printOptions.UpdatePrintTitlesNamedReference(
                            Workbook, printTitlesName, ref namedReference, out bool _);

                        namedReference.Hidden = true;

                        Workbook.CurrentWorkbookReference.AddNamedReference(namedReference);
                    }

                    if (printOptions.HasPrintAreas)
                    {
                        string printAreaName = string.Format(CultureInfo.InvariantCulture, "Z_{0}_.wvu.PrintArea",
                            customView.Id.ToString("D").Replace("-", "_").ToUpper(CultureInfo.InvariantCulture));

                        NamedReference namedReference = null;

                        printOptions.UpdatePrintAreasNamedReference(
                            Workbook, printAreaName, ref namedReference, out bool _);

                        namedReference.Hidden = true;

                        Workbook.CurrentWorkbookReference.AddNamedReference(namedReference);
                    }
                }

            }
        }

        /// <summary>
        /// The current workbook reference is added before any reference found in formulas. Every
        /// formula, including those in named references, is then walked to retain the workbook,
        /// worksheet and named references it uses.
        /// </summary>
        public virtual void InitReferences()
        {
            var currentWorkbookReference = this.Workbook.CurrentWorkbookReference;
            this.WorkbookReferences.Add(currentWorkbookReference);

            this.InitNamedReferences();

            this.Workbook.IterateFormulas(currentWorkbookReference.NamedReferences, (Worksheet ws, Formula f) =>
            {
                FormulaContext context = new FormulaContext(this.Workbook, ws, f.OwningCellRow, f.OwningCellColumnIndex, f);

                var visitor = InitSerializationCacheFormulaHelper.Initialize(context, this);
                visitor.VisitAll();
            });
        }

        /// <summary>
        /// Recurses into groups, and still checks the group's own macro. Only NameX tokens that
        /// point at a local NamedReference are added.
        /// </summary>
        private void InitShapeMacroNamedReferences(WorksheetShapeCollection shapes)
        {
            foreach (var shape in shapes)
            {
                var shapeGroup = shape as WorksheetShapeGroup;

                if (shapeGroup != null)
                    InitShapeMacroNamedReferences(shapeGroup.Shapes);

                if (shape.Obj != null && shape.Obj.Macro != null)
                {
                    var formula = shape.Obj.Macro.GetFormula();

                    if (formula != null)
                    {
                        for (int i = 0; i < formula.PostfixTokenList.Length; i++)
                        {
                            var nameXToken = formula.PostfixTokenList[i] as NameXToken;

                            if (nameXToken != null)
                            {
                                var localNamedReference = nameXToken.NamedReference as NamedReference;

                                if (localNamedReference != null)
                                    this.Workbook.CurrentWorkbookReference.AddNamedReference(localNamedReference);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shape ids start at 1024, and each worksheet starts at the next multiple of 1024.
        /// Example: if the first sheet uses 1024 to 1030, the next id is 1031, which rounds up to
        /// 2048 for the second sheet. An empty sheet still uses one id for its patriarch. Object
        /// ids are seeded from 0xFFFF through GetNextObjId.
        /// </summary>
        private void InitShapes()
        {
            uint nextShapeId = 1024;
            ushort nextObjId = 0xffff;
            this.Workbook.GetNextObjId(ref nextObjId);

            foreach (var worksheet in this.Workbook.Worksheets)
            {
                nextShapeId = (uint)Utilities.RoundUpToMultiple((int)nextShapeId, 1024);
                this.InitShapes(worksheet, ref nextShapeId, ref nextObjId);
            }

            _maxShapeId = nextShapeId;
        }

        /// <summary>
        /// The patriarch takes the first id and counts as one shape. Worksheet shapes get ids
        /// unless the subclass limits ids to comment shapes; comment shapes always get them, after
        /// the other shapes. MaxAssignedShapeId is the last id used, or the patriarch id when none
        /// were used.
        /// </summary>
        private void InitShapes(Worksheet worksheet, ref uint nextShapeId, ref ushort nextObjId)
        {
            WorksheetSerializationCache cache = this.GetSerializationCache(worksheet);
            cache.NumberOfShapes = 1;
            cache.PatriarchShapeId = nextShapeId++;

            bool assignIdsToShapesOutsideCommentBoundaries = !OnlyAssignShapeIdsToCommentShapes;
            this.InitShapesHelper(cache, worksheet.Shapes, assignIdsToShapesOutsideCommentBoundaries, ref nextShapeId, ref nextObjId);

            this.InitShapesHelper(cache, cache.CommentShapes, true, ref nextShapeId, ref nextObjId);

            cache.MaxAssignedShapeId = nextShapeId - 1;
        }

        /// <summary>
        /// Every resolved shape, nested ones too, adds to NumberOfShapes. Ids are handed out depth
        /// first, with a group numbered before its children. Children are reached through
        /// group.Shapes and prepared again, so nested groups collapse the same way.
        /// </summary>
        private void InitShapesHelper(WorksheetSerializationCache cache, IEnumerable<WorksheetShape> shapes, bool shouldAssignIds, ref uint nextShapeId, ref ushort nextObjId)
        {
            foreach (WorksheetShape sourceShape in shapes)
            {
                WorksheetShape shape = sourceShape;
                this.PrepareShapeForSerialization(ref shape);

                if (shape == null)
                    continue;

                _resolvedShapeMap[sourceShape] = shape;
                _workbookHasShapes = true;

                if (shape is WorksheetChart)
                    _workbookHasCharts = true;

                cache.NumberOfShapes++;

                if (shouldAssignIds)
                {
                    shape.ShapeId = nextShapeId++;
                    // The object id and the shape id are both set on the resolved shape, which
                    // differs from the source shape when a group has been collapsed to its single
                    // child.
                    AssignObjId(shape, ref nextObjId);
                }

                var group = shape as WorksheetShapeGroup;

                if (group != null)
                    this.InitShapesHelper(cache, group.Shapes, shouldAssignIds, ref nextShapeId, ref nextObjId);
            }
        }

        /// <summary>
        /// Adds fonts of formatted shared strings with no defaults resolver, and sums their
        /// reference counts.
        /// </summary>
        private void InitStrings()
        {
            Tuple<WorkbookSaveManager, IWorkbookFontDefaultsResolver> argument = new Tuple<WorkbookSaveManager, IWorkbookFontDefaultsResolver>(this, null);

            foreach (var s in this.Workbook.SharedStringTable)
            {
                s.Accept(InitSerializationCacheHelper.Instance, argument);
                _totalStringsUsedInDocument += (uint)s.ReferenceCount;
            }
        }

        /// <summary>
        /// Works out the worksheet's used range and outline levels, picks the default row
        /// visibility, and creates the worksheet cache. It then collects fonts from comments and
        /// shapes and builds dxfs for table color sorts. Column and row maxima are exclusive, one
        /// past the last index. A worksheet with nothing to write gets zeros.
        /// </summary>
        private void InitWorksheet(Worksheet worksheet)
        {
            worksheet.CleanCachedRegions();
            this.InitImagesFromShapes(worksheet.Shapes);
            ushort? minColumn = null;
            ushort? maxColumn = null;
            uint? minRow = null;
            uint? maxRow = null;
            byte maxColumnOutlineLevel = 0;
            byte maxRowOutlineLevel = 0;
            WorksheetColumnBlock previousColumn = null;

            foreach (var columnBlock in worksheet.ColumnBlocks.Values)
            {
                // Only blocks that must be written widen the column range or the column outline
                // level.
                if (this.InitWorksheetColumnBlock(worksheet, columnBlock, previousColumn))
                {
                    maxColumnOutlineLevel = Math.Max(columnBlock.OutlineLevel, maxColumnOutlineLevel);

                    if (minColumn == null)
                        minColumn = (ushort)columnBlock.FirstColumnIndex;

                    maxColumn = (ushort)(columnBlock.LastColumnIndex + 1);
                }

                previousColumn = columnBlock;
            }

            int rowsLeftHiddenOfDefault = 0;
            int rowsLeftVisibleOfDefault = 0;

            // Rows never created take the worksheet default, so they count toward that default's
            // side of the vote.
            if (worksheet.DefaultRowHidden)
            {
                rowsLeftHiddenOfDefault = this.Workbook.MaxRowCount - worksheet.Rows.Count;
            }
            else
            {
                rowsLeftVisibleOfDefault = this.Workbook.MaxRowCount - worksheet.Rows.Count;
            }

            WorksheetRow previousRow = null;
            bool nextRowHasThickTop = false;

            foreach (var row in worksheet.Rows)
            {
                WorksheetRowSerializationCache rowSerializationCache = this.InitWorksheetRow(row, previousRow, worksheet.DefaultRowHidden, ref nextRowHasThickTop);

                // Created rows without data would also follow a default, so they vote by their own
                // Hidden state.
                if (!rowSerializationCache.HasData)
                {
                    if (row.Hidden)
                    {
                        rowsLeftHiddenOfDefault++;
                    }
                    else
                    {
                        rowsLeftVisibleOfDefault++;
                    }
                }

                previousRow = row;
            }

            // The majority becomes the default. Example: with 1,048,576 rows, 10 created and all
            // hidden, and the default visible, visible still wins by far, so the default stays
            // visible.
            bool isWorksheetBeingSwitchedToHidden = rowsLeftVisibleOfDefault < rowsLeftHiddenOfDefault;
            bool isRowVisibilityDifferentThanDefault = isWorksheetBeingSwitchedToHidden != worksheet.DefaultRowHidden;

            IEnumerator<WorksheetRow> rowEnumerator;

            // When the default flips, every row must be checked, including ones never created.
            // Each row that now differs from the new default has to be written explicitly.
            if (isRowVisibilityDifferentThanDefault)
            {
                rowEnumerator = worksheet.Rows.GetAllItemsEnumerator().GetEnumerator();
            }
            else
            {
                rowEnumerator = ((IEnumerable<WorksheetRow>)worksheet.Rows).GetEnumerator();
            }

            using (rowEnumerator)
            {
                while (rowEnumerator.MoveNext())
                {
                    var row = rowEnumerator.Current;

                    WorksheetRowSerializationCache rowSerializationCache;
                    this._rowSerializationCaches.TryGetValue(row, out rowSerializationCache);

                    // A row whose visibility differs from the chosen default is given data, so a
                    // row record is written for it.
                    if (row.Hidden != isWorksheetBeingSwitchedToHidden)
                    {
                        if (rowSerializationCache == null || !rowSerializationCache.HasData)
                        {
                            rowSerializationCache = new WorksheetRowSerializationCache(true, false, 0, 0);
                            this._rowSerializationCaches[row] = rowSerializationCache;
                        }
                    }

                    if (rowSerializationCache == null || !rowSerializationCache.HasData)
                    {
                        continue;
                    }

                    maxRowOutlineLevel = Math.Max(row.OutlineLevelInternal, maxRowOutlineLevel);

                    if (minRow == null)
                        minRow = (uint)row.Index;

                    maxRow = (uint)(row.Index + 1);

                    if (minColumn == null || rowSerializationCache.FirstCell < minColumn)
                        minColumn = rowSerializationCache.FirstCell;

                    if (maxColumn == null || rowSerializationCache.FirstCellInUndefinedTail > maxColumn)
                        maxColumn = rowSerializationCache.FirstCellInUndefinedTail;
                }
            }

            // The worksheet object itself is changed here, so the chosen default is what the
            // writer and the model both see.
            worksheet.DefaultRowHidden = isWorksheetBeingSwitchedToHidden;

            WorksheetSerializationCache worksheetSerializationCache =
                new WorksheetSerializationCache(
                    minColumn.GetValueOrDefault(),
                    maxColumn.GetValueOrDefault(),
                    minRow.GetValueOrDefault(),
                    maxRow.GetValueOrDefault(),
                    maxColumnOutlineLevel,
                    maxRowOutlineLevel);

            this._worksheetSerializationCaches[worksheet] = worksheetSerializationCache;

            // Cell comments are written as shapes. Their fonts use the comment as the defaults
            // resolver.
            if (worksheet.HasCellOwnedComments)
            {
                this._workbookHasShapes = true;
                worksheetSerializationCache.CommentShapes.AddRange(worksheet.CellOwnedComments.Values);
                foreach (var c in worksheetSerializationCache.CommentShapes)
                    c.Accept(InitSerializationCacheHelper.Instance, this);
            }

            foreach (var s in worksheet.Shapes)
                s.Accept(InitSerializationCacheHelper.Instance, this);

            Utilities.ForEach(worksheet.Tables, this.InitWorksheetTable);
        }

        /// <summary>
        /// Marks thick and medium borders for the row caches and maps StringBuilder cell values to
        /// shared string indices. A thick or medium top border marks the previous row as having a
        /// thick bottom, but only a thick top sets this row's thick-top flag. A thick or medium
        /// bottom sets hasThickBottom, while only a thick one flags the next row's top.
        /// </summary>
        private void InitWorksheetCell(WorksheetRow row, CellDataContext cellDataContext, ref bool hasThickTop, ref bool hasThickBottom, ref bool nextRowHasThickTop)
        {
            Worksheet worksheet = row.Worksheet;
            Workbook workbook = this.Workbook;

            if (cellDataContext.CellFormatData != null)
            {
                CellBorderLineStyle borderStyle = cellDataContext.CellFormatData.TopBorderStyleResolved;

                if (Utilities.IsThickBorderStyle(borderStyle) || Utilities.IsMediumBorderStyle(borderStyle))
                {
                    if (Utilities.IsThickBorderStyle(borderStyle))
                        hasThickTop = true;

                    if (row.Index > 0)
                    {
                        WorksheetRow previousRow = row.Worksheet.Rows[row.Index - 1];
                        WorksheetRowSerializationCache previousRowCache;

                        // The row above was processed earlier. If it had no cache, one is made
                        // with no data, just to carry the border flag.
                        if (!_rowSerializationCaches.TryGetValue(previousRow, out previousRowCache))
                        {
                            previousRowCache = new WorksheetRowSerializationCache(false, false, 0, 0);
                            _rowSerializationCaches[previousRow] = previousRowCache;
                        }

                        previousRowCache.HasThickBottom = true;
                    }
                }

                borderStyle = cellDataContext.CellFormatData.BottomBorderStyleResolved;

                if (Utilities.IsThickBorderStyle(borderStyle) || Utilities.IsMediumBorderStyle(borderStyle))
                {
                    hasThickBottom = true;

                    if (Utilities.IsThickBorderStyle(borderStyle) && row.Index < row.Worksheet.Rows.MaxCount - 1)
                    {
                        WorksheetRow nextRow = row.Worksheet.Rows[row.Index + 1];
                        nextRowHasThickTop = true;
                    }
                }
            }

            if (cellDataContext.HasValue && cellDataContext.CellBlock != null)
            {
                StringBuilder stringBuilderEntry = cellDataContext.CellBlock.GetCellValueIfStringBuilder(row, cellDataContext.ColumnIndex, cellDataContext.DataType, cellDataContext.CellValue);

                // Each distinct builder is resolved once, yet every occurrence counts toward the
                // total strings used.
                if (stringBuilderEntry != null)
                {
                    if (!_stringBuilderToSharedStringIndexMap.ContainsKey(stringBuilderEntry))
                    {
                        StringElement cell = new StringElement(stringBuilderEntry.ToString());

                        StringElement foundStringElement = workbook.SharedStringTable.Find(cell);

                        int index = 0;

                        if (foundStringElement != null)
                        {
                            index = workbook.SharedStringTable.FindStringIndex(foundStringElement);
                        }
                        else
                        {
                            // The new string takes the index just past all current strings.
                            // Example: with 5 table strings and 2 supplemental ones, it gets 7.
                            // Its fonts are resolved against the cell's format.
                            index = this.TotalSharedStringCount;
                            cell.Accept(InitSerializationCacheHelper.Instance, new Tuple<WorkbookSaveManager, IWorkbookFontDefaultsResolver>(this, cellDataContext.CellFormatData));
                            _supplementalSharedStringTable.Add(cell);
                        }

                        _stringBuilderToSharedStringIndexMap[stringBuilderEntry] = index;
                    }

                    _totalStringsUsedInDocument += 1;
                }
            }
        }

        /// <summary>
        /// Decides whether a column block must be written, and records collapse indicators. The
        /// neighbour compared is the previous block when indicators show to the right, and
        /// otherwise the block just after this one, if it exists. Example: a level-0 block whose
        /// neighbour is hidden at level 1 is collapsed. The block is also written when it has an
        /// outline level, a non-negative width or a non-empty format.
        /// </summary>
        private bool InitWorksheetColumnBlock(Worksheet worksheet, WorksheetColumnBlock columnBlock, WorksheetColumnBlock previousColumn)
        {
            int nextColumnOutlineLevel = 0;
            bool nextColumnHidden = false;

            if (worksheet.DisplayOptions.ShowExpansionIndicatorToRightOfGroupedColumnsResolved)
            {
                if (previousColumn != null)
                {
                    nextColumnOutlineLevel = previousColumn.OutlineLevel;
                    nextColumnHidden = previousColumn.Hidden;
                }
            }
            else
            {
                short nextColumnIndex = (short)(columnBlock.LastColumnIndex + 1);

                if (nextColumnIndex < worksheet.Columns.MaxCount)
                {
                    var nextColumn = worksheet.GetColumnBlock(nextColumnIndex);

                    if (nextColumn != null)
                    {
                        nextColumnOutlineLevel = nextColumn.OutlineLevel;
                        nextColumnHidden = nextColumn.Hidden;
                    }
                }
            }

            bool columnBlockIsGroupedAndCollapsed = nextColumnHidden && columnBlock.OutlineLevel < nextColumnOutlineLevel;

            if (columnBlockIsGroupedAndCollapsed)
                _columnBlocksWithCollapseIndicators.Add(columnBlock);

            return columnBlockIsGroupedAndCollapsed ||
                columnBlock.OutlineLevel != 0 ||
                columnBlock.Width >= 0 ||
                !columnBlock.CellFormat.IsEmpty;
        }

        /// <summary>
        /// Builds the cache for one created row. hasThickTop starts from the flag left by the
        /// previous row's thick bottoms, and the same ref flag then carries this row's thick
        /// bottoms onward. The neighbour used for the collapse test is the directly adjacent
        /// previous row when indicators show below, and otherwise the next row if it was created.
        /// Missing neighbours count as hidden or visible according to the worksheet default.
        /// </summary>
        private WorksheetRowSerializationCache InitWorksheetRow(WorksheetRow row, WorksheetRow previousRow, bool defaultRowHidden, ref bool nextRowHasThickTop)
        {
            bool rowHasData = false;
            ushort? rowMinCell = null;
            ushort? rowMaxCell = null;
            bool hasThickTop = nextRowHasThickTop;
            bool hasThickBottom = false;
            nextRowHasThickTop = false;

            int nextRowOutlineLevel = 0;
            bool nextRowHidden = defaultRowHidden;

            if (row.Worksheet.DisplayOptions.ShowExpansionIndicatorBelowGroupedRowsResolved)
            {
                if (previousRow != null && previousRow.Index + 1 == row.Index)
                {
                    nextRowOutlineLevel = previousRow.OutlineLevel;
                    nextRowHidden = previousRow.Hidden;
                }
            }
            else
            {
                var nextRow = row.Worksheet.Rows.GetIfCreated(row.Index + 1);

                if (nextRow != null)
                {
                    nextRowOutlineLevel = nextRow.OutlineLevel;
                    nextRowHidden = nextRow.Hidden;
                }
            }

            bool rowIsGroupedAndCollapsed = nextRowHidden && row.OutlineLevel < nextRowOutlineLevel;

            WorksheetCellFormatData rowCellFormatData =
                row.HasCellFormat ?
                    row.CellFormatInternal.Element :
                    this.Workbook.CellFormats.DefaultElement;

            // Cells come in column order, so the first one sets the minimum and the last sets the
            // exclusive maximum.
            foreach (CellDataContext cellDataContext in row.GetCellsWithData())
            {
                this.InitWorksheetCell(row, cellDataContext, ref hasThickTop, ref hasThickBottom, ref nextRowHasThickTop);

                rowHasData = true;

                if (rowMinCell == null)
                    rowMinCell = (ushort)cellDataContext.ColumnIndex;

                rowMaxCell = (ushort)(cellDataContext.ColumnIndex + 1);
            }

            // A row with no cell data still counts as having data when it is collapsed or has data
            // other than being hidden.
            if (!rowHasData)
                rowHasData = rowIsGroupedAndCollapsed || row.HasDataIgnoreHidden;

            WorksheetRowSerializationCache cache =
                new WorksheetRowSerializationCache(rowHasData, rowIsGroupedAndCollapsed, rowMinCell.GetValueOrDefault(), rowMaxCell.GetValueOrDefault())
                {
                    HasThickBottom = hasThickBottom,
                    HasThickTop = hasThickTop
                };

            // The cache is returned even when it is not stored, because InitWorksheet reads
            // HasData from it.
            if (rowHasData || hasThickTop || hasThickBottom)
                _rowSerializationCaches[row] = cache;

            nextRowHasThickTop = nextRowHasThickTop && hasThickBottom;

            return cache;
        }

        private void InitWorksheetTable(WorksheetTable table)
        {
            Utilities.ForEach(table.Columns, this.InitWorksheetTableColumn);
        }

        /// <summary>
        /// Only color-based sort conditions produce a dxf.
        /// </summary>
        private void InitWorksheetTableColumn(WorksheetTableColumn column)
        {
            IColorSortCondition colorSortCondition = column.SortCondition as IColorSortCondition;

            if (colorSortCondition != null)
                colorSortCondition.Accept(this, column);
        }

        /// <summary>
        /// Every area format of a custom table style gets its own dxf. Stripe areas whose size is
        /// not 1 also get an entry even with no format. Example: a RowStripeHeight of 2 with no
        /// RowStripe format adds an empty dxf for RowStripe.
        /// </summary>
        private void InitWorksheetTableStyle(WorksheetTableStyle tableStyle)
        {
            SortedList<WorksheetTableStyleArea, uint> tableStyleDxfIds = this.GetTableStyleDxfIds(tableStyle);

            foreach (var areaFormat in tableStyle.AreaFormats.GetFormatProxies())
            {
                tableStyleDxfIds.Add(areaFormat.Area, this.AddDxf(areaFormat.Element));
            }

            this.InitWorksheetTableStyleHelper(tableStyle, tableStyle.ColumnStripeWidth != 1, WorksheetTableStyleArea.ColumnStripe);
            this.InitWorksheetTableStyleHelper(tableStyle, tableStyle.AlternateColumnStripeWidth != 1, WorksheetTableStyleArea.AlternateColumnStripe);
            this.InitWorksheetTableStyleHelper(tableStyle, tableStyle.RowStripeHeight != 1, WorksheetTableStyleArea.RowStripe);
            this.InitWorksheetTableStyleHelper(tableStyle, tableStyle.AlternateRowStripeHeight != 1, WorksheetTableStyleArea.AlternateRowStripe);
        }

        /// <summary>
        /// Adds an empty dxf only when forced and no entry exists yet, so an area that already has
        /// a format is never added twice.
        /// </summary>
        private void InitWorksheetTableStyleHelper(WorksheetTableStyle tableStyle, bool forceWrite, WorksheetTableStyleArea area)
        {
            var tableStyleDxfIds = this.GetTableStyleDxfIds(tableStyle);

            if (forceWrite && !tableStyleDxfIds.ContainsKey(area))
            {
                WorksheetCellFormatData emptyDxf = this.Workbook.CreateNewWorksheetCellFormatInternal(WorksheetCellFormatType.DifferentialFormat);
                tableStyleDxfIds.Add(area, this.AddDxf(emptyDxf));
            }
        }
        #endregion Private

        #endregion Methods

        #region Properties

        #region Internal

        /// <summary>
        /// Valid only after Save has run InitShapes.
        /// </summary>
        public uint MaxShapeId
        {
            get { return _maxShapeId; }
        }

        public Dictionary<StringBuilder, int> StringBuilderToSharedStringIndexMap
        {
            get { return _stringBuilderToSharedStringIndexMap; }
        }

        public Dictionary<WorkbookStyle, UInt16> StyleFormatXfIds
        {
            get { return _styleFormatXfIds; }
        }

        /// <summary>
        /// Both the count of all shared strings and the index the next supplemental string
        /// receives.
        /// </summary>
        public int TotalSharedStringCount
        {
            get { return this.Workbook.SharedStringTable.Count + _supplementalSharedStringTable.Count; }
        }

        public uint TotalStringsUsedInDocument
        {
            get { return _totalStringsUsedInDocument; }
        }
        #endregion Internal

        #region Protected

        /// <summary>
        /// When true, worksheet shapes get no shape or object ids; comment shapes still get them.
        /// </summary>
        protected abstract bool OnlyAssignShapeIdsToCommentShapes { get; }

        protected bool WorkbookHasShapes
        {
            get { return _workbookHasShapes; }
        }
        #endregion Protected

        #endregion Properties

        /// <summary>
        /// A stateless singleton that adds fonts as it visits string elements and shapes. String
        /// visits take the save manager plus a font defaults resolver; shape visits take the save
        /// manager alone.
        /// </summary>
        private class InitSerializationCacheHelper : WorksheetShapeVisitor<WorkbookSaveManager, bool>,
            IStringElementVisitor<Tuple<WorkbookSaveManager, IWorkbookFontDefaultsResolver>, bool>
        {
            public static readonly InitSerializationCacheHelper Instance = new InitSerializationCacheHelper();

            private InitSerializationCacheHelper() { }

            /// <summary>
            /// Only runs that set a font add one; unformatted strings add nothing.
            /// </summary>
            bool IStringElementVisitor<Tuple<WorkbookSaveManager, IWorkbookFontDefaultsResolver>, bool>.VisitFormattedStringElement(FormattedStringElement value, Tuple<WorkbookSaveManager, IWorkbookFontDefaultsResolver> argument)
            {
                if (!value.HasFormatting)
                    return true;

                var saveManager = argument.Item1;
                var fontDefaultsResolver = argument.Item2;

                foreach (var formattingRun in value.FormattingRuns)
                {
                    if (formattingRun.HasFont)
                        saveManager.AddFont(formattingRun.GetFontInternal(saveManager.Workbook), fontDefaultsResolver);
                }
                return true;
            }

            /// <summary>
            /// Plain strings have no runs and need no fonts.
            /// </summary>
            bool IStringElementVisitor<Tuple<WorkbookSaveManager, IWorkbookFontDefaultsResolver>, bool>.VisitStringElement(StringElement value, Tuple<WorkbookSaveManager, IWorkbookFontDefaultsResolver> argument)
            {
                return true;
            }

            /// <summary>
            /// The comment is passed as the defaults resolver for its text's fonts.
            /// </summary>
            public override bool VisitWorksheetCellComment(WorksheetCellComment value, WorkbookSaveManager saveManager)
            {
                if (value.Text != null)
                    value.Text.Element.Accept(this, new Tuple<WorkbookSaveManager, IWorkbookFontDefaultsResolver>(saveManager, value));

                return true;
            }

            /// <summary>
            /// Chart fonts go straight into Fonts when not already present. They skip the index map
            /// and do not receive a SaveIndex.
            /// </summary>
            public override bool VisitWorksheetChart(WorksheetChart value, WorkbookSaveManager saveManager)
            {
                if (value.FontXInfos != null)
                {
                    foreach (FontXInfo fontXInfo in value.FontXInfos)
                    {
                        if (fontXInfo.WorkbookFont != null && !saveManager.Fonts.Contains(fontXInfo.WorkbookFont))
                            saveManager.Fonts.Add(fontXInfo.WorkbookFont);
                    }
                }
                return true;
            }

            /// <summary>
            /// A group adds nothing of its own; only its children are visited.
            /// </summary>
            public override bool VisitWorksheetShapeGroup(WorksheetShapeGroup value, WorkbookSaveManager saveManager)
            {
                foreach (WorksheetShape shape in value.Shapes)
                    shape.Accept(this, saveManager);

                return true;
            }

            /// <summary>
            /// The shape acts as the defaults resolver for its text's fonts.
            /// </summary>
            public override bool VisitWorksheetShapeWithText(WorksheetShapeWithText value, WorkbookSaveManager saveManager)
            {
                if (value.Text != null)
                    saveManager.InitFormattedText(value.Text, value);

                return true;
            }
        }

        /// <summary>
        /// Formula visitor that adds every workbook and worksheet reference a formula touches to
        /// the save manager's lists. It also rebinds name tokens to the named reference in the
        /// matching workbook reference. A single instance per thread is reused, and Initialize
        /// rebinds it for each formula.
        /// </summary>
        private class InitSerializationCacheFormulaHelper : FormulaTokenVisitor
        {
            #region Member Variables

            /// <summary>
            /// ThreadStatic gives each thread its own instance, so saves on different threads do
            /// not share state.
            /// </summary>
            [ThreadStatic]
            private static InitSerializationCacheFormulaHelper _instance;
            private WorkbookSaveManager _saveManager;

            #endregion Member Variables

            private InitSerializationCacheFormulaHelper() : base()
            {
            }

            /// <summary>
            /// Drops the save manager so the reused instance holds no reference to it between uses.
            /// </summary>
            public override void Reset()
            {
                _saveManager = null;
                base.Reset();
            }

            /// <summary>
            /// The token's named reference is swapped for the one found by name and scope. The
            /// token is then handled as a reference token, which retains its worksheet reference.
            /// </summary>
            public override void VisitNameToken(NameToken token)
            {
                NamedReferenceBase namedReferenceBase = token.NamedReference;
                RetainNamedReference(ref namedReferenceBase);
                token.NamedReference = namedReferenceBase;

                this.VisitReferenceToken(token);
            }

            public override void VisitReferenceToken(ReferenceToken token)
            {
                RetainWorksheetReference(token.WorksheetReference);
            }

            /// <summary>
            /// A structured table reference may name another workbook, so that workbook is retained
            /// as well as the worksheet.
            /// </summary>
            public override void VisitStructuredTableReference(StructuredTableReference token)
            {
                RetainWorkbookReference(token.WorkbookReference);
                VisitReferenceToken(token);
            }

            /// <summary>
            /// Returns the thread's shared instance with the save manager and formula context set;
            /// the caller then calls VisitAll.
            /// </summary>
            public static InitSerializationCacheFormulaHelper Initialize(FormulaContext context, WorkbookSaveManager saveManager)
            {
                if (_instance == null)
                    _instance = new InitSerializationCacheFormulaHelper();

                _instance._saveManager = saveManager;
                _instance.Context = context;
                return _instance;
            }

            /// <summary>
            /// A missing workbook reference means the current workbook, and a missing scope means
            /// that workbook's scope. The name is then looked up again in that reference.
            /// </summary>
            private void RetainNamedReference(ref NamedReferenceBase namedReferenceBase)
            {
                this.RetainWorkbookReference(namedReferenceBase.WorkbookReference);

                WorkbookReferenceBase workbookReference = namedReferenceBase.WorkbookReference ?? _saveManager.Workbook.CurrentWorkbookReference;

                object scope = namedReferenceBase.Scope ?? workbookReference.WorkbookScope;

                namedReferenceBase = workbookReference.GetNamedReference(namedReferenceBase.Name, scope, true);
            }

            /// <summary>
            /// Ignores null and adds each reference once, so the order is that of first use.
            /// </summary>
            private void RetainWorkbookReference(WorkbookReferenceBase workbookReference)
            {
                if (workbookReference == null)
                    return;

                if (!_saveManager.WorkbookReferences.Contains(workbookReference))
                    _saveManager.WorkbookReferences.Add(workbookReference);
            }

            /// <summary>
            /// The owning workbook reference is retained first, so it is listed before the
            /// worksheet reference is added.
            /// </summary>
            private void RetainWorksheetReference(WorksheetReference worksheetReference)
            {
                if (worksheetReference == null)
                    return;

                this.RetainWorkbookReference(worksheetReference.WorkbookReference);

                if (!_saveManager.WorksheetReferences.Contains(worksheetReference))
                    _saveManager.WorksheetReferences.Add(worksheetReference);
            }
        }
    }
}
