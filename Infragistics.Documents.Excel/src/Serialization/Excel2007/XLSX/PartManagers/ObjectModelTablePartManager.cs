/*
 * Loads and saves one worksheet table part as SpreadsheetML table markup. For loading, a single
 * shared instance registers one static handler per element. The handlers share state through the
 * part manager's context stack: the table element pushes a TableContext and the WorksheetTable,
 * filterColumn pushes a FilterColumnElementContext, filters pushes the FixedValuesFilter being
 * filled, and customFilters pushes a CustomFilterContext. Filters and sort conditions are gathered
 * in the TableContext and attached to columns only when the table element ends, after the
 * tableColumns children have created the columns. SaveCore registers the area-format dxfs first,
 * then writes the table start element and its autoFilter, sortState, tableColumns and
 * tableStyleInfo children, closing each element it opens.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using CT_CalendarType = Infragistics.Documents.OfficeOpenXml.Excel.ST_CalendarType;
using NamespaceDefinitions = Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions;
using ST_DateTimeGrouping = Infragistics.Documents.OfficeOpenXml.Excel.ST_DateTimeGrouping;
using ST_DynamicFilterType = Infragistics.Documents.OfficeOpenXml.Excel.ST_DynamicFilterType;
using ST_FilterOperator = Infragistics.Documents.OfficeOpenXml.Excel.ST_FilterOperator;
using ST_IconSetType = Infragistics.Documents.OfficeOpenXml.Excel.ST_IconSetType;
using ST_SortBy = Infragistics.Documents.OfficeOpenXml.Excel.ST_SortBy;
using ST_SortMethod = Infragistics.Documents.OfficeOpenXml.Excel.ST_SortMethod;
using ST_TableType = Infragistics.Documents.OfficeOpenXml.Excel.ST_TableType;
using ST_TotalsRowFunction = Infragistics.Documents.OfficeOpenXml.Excel.ST_TotalsRowFunction;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
    #region ObjectModelTablePartManager

    /// <summary>
    /// Sealed part manager whose constructor is private, so the static Instance field is the only
    /// object of this type; all load handlers are static and reach their state through the part
    /// manager argument passed to them.
    /// </summary>
    internal sealed class ObjectModelTablePartManager : OfficeOpenXml.Excel.PartManagers.TablePartManager
    {
        #region Constructor

        /// <summary>
        /// Each element name gets an element-loaded handler, which runs when the element's
        /// attributes are read. A few elements also get a children-loaded handler, which finishes
        /// work that needs the collected results of their children.
        /// </summary>
        private ObjectModelTablePartManager()
            : base()
        {
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/autoFilter", LoadAutoFilterElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/calculatedColumnFormula", LoadCalculatedColumnFormulaElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/colorFilter", LoadColorFilterElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/customFilter", LoadCustomFilterElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/customFilters", LoadCustomFiltersElement);
            // customFilters needs both handlers: the start handler pushes a context that collects
            // up to two customFilter children, and the end handler combines them into one filter.
            RegisterOnChildrenLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/customFilters", LoadCustomFiltersEndElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/dateGroupItem", LoadDateGroupItemElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/dynamicFilter", LoadDynamicFilterElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/filter", LoadFilterElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/filterColumn", LoadFilterColumnElement);
            // The filterColumn end handler hands the finished filter to the TableContext; without
            // it, a filter read from a child element would never reach the table.
            RegisterOnChildrenLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/filterColumn", LoadFilterColumnEndElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/filters", LoadFiltersElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/iconFilter", LoadIconFilterElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/sortCondition", LoadSortConditionElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/sortState", LoadSortStateElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/table", LoadTableElement);
            // The table end handler applies every collected filter and sort condition, once all
            // tableColumn elements have created the table's columns.
            RegisterOnChildrenLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/table", LoadTableEndElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/tableColumn", LoadTableColumnElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/tableColumns", LoadTableColumnsElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/tableStyleInfo", LoadTableStyleInfoElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/top10", LoadTop10Element);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/totalsRowFormula", LoadTotalsRowFormulaElement);
        }

        #endregion // Constructor

        #region Methods

        #region Public Methods

        /// <summary>
        /// Writes the whole table element for the WorksheetTable passed as the context object,
        /// registering dxfs with the save manager along the way.
        /// </summary>
        protected override void SaveCore(object context)
        {
            // Any context that is not a WorksheetTable writes nothing at all, not even an empty
            // table element.
            var table = context as WorksheetTable;
            if (table is null)
                return;

            var saveManager = this.ExcelDocumentManager.SaveManager;

            string dataAreaStyleName;
            uint? dataAreaDxfId;
            // Area formats are resolved before the start element is written, because their style
            // names and dxf ids are attributes of that element and AddDxf must assign the ids
            // first.
            SaveAreaFormat(saveManager, table.AreaFormats, WorksheetTableArea.DataArea, out dataAreaStyleName, out dataAreaDxfId);

            string headerRowAreaStyleName;
            uint? headerRowDxfId, headerRowBorderDxfId;
            // For the header row, only the bottom border values go to the separate border dxf; the
            // rest of the header row format goes to headerRowDxfId.
            SaveAreaFormat(saveManager, table.AreaFormats, WorksheetTableArea.HeaderRow, out headerRowAreaStyleName, out headerRowDxfId, out headerRowBorderDxfId, CellFormatValue.BottomBorderColorInfo, CellFormatValue.BottomBorderStyle);

            string wholeTableAreaStyleName;
            uint? wholeTableDxfId, wholeTableBorderDxfId;
            // The whole-table border dxf takes all four sides, left, top, right and bottom, each
            // as a colour and style pair.
            SaveAreaFormat(saveManager, table.AreaFormats, WorksheetTableArea.WholeTable, out wholeTableAreaStyleName, out wholeTableDxfId, out wholeTableBorderDxfId, CellFormatValue.LeftBorderColorInfo, CellFormatValue.LeftBorderStyle, CellFormatValue.TopBorderColorInfo, CellFormatValue.TopBorderStyle, CellFormatValue.RightBorderColorInfo, CellFormatValue.RightBorderStyle, CellFormatValue.BottomBorderColorInfo, CellFormatValue.BottomBorderStyle);

            string totalsRowAreaStyleName;
            uint? totalsRowDxfId, totalsRowBorderDxfId;
            // For the totals row, only the top border colour and style go to the border dxf,
            // mirroring the header row's bottom border.
            SaveAreaFormat(saveManager, table.AreaFormats, WorksheetTableArea.TotalsRow, out totalsRowAreaStyleName, out totalsRowDxfId, out totalsRowBorderDxfId, CellFormatValue.TopBorderColorInfo, CellFormatValue.TopBorderStyle);

            // Write some data is in the start 'table' element:
            var tableId = table.Id;

            var name = table.Name;

            var displayName = table.Name;

            var comment = table.Comment;

            // The region is written as an A1 reference string; LoadTableElement parses it back
            // with ParseRegionAddress in A1 mode.
            string wholeTableAddress = table.WholeTableRegion.ToString(CellReferenceMode.A1, false, true, true);
            // Visibility is written as a row count of 1 or 0; on load only a count of exactly 1
            // makes the header row visible.
            var headerRowCount = table.IsHeaderRowVisible ? 1u : 0u;
            var insertRowShown = table.IsInsertRowVisible;
            var insertRowDataShown = table.WereCellsShiftedToShowInsertRow;
            // Same 1 or 0 mapping as the header row; LoadTableElement treats only 1 as a visible
            // totals row.
            var totalsRowCount = table.IsTotalsRowVisible ? 1u : 0u;
            // Kept apart from totalsRowCount, so a table whose totals row is hidden now but was
            // shown before keeps that flag across a save and load.
            var totalsRowShown = table.HasTotalsRowEverBeenVisible;
            var tablePublished = table.Published;

            // Write the start 'table' element:
            NamespaceDefinitions.SpreadsheetMLMain.WriteTableElement(
                this, 
                tableId,
                name,
                displayName,
                comment,
                wholeTableAddress,
                ST_TableType.worksheet,
                headerRowCount, 
                insertRowShown,
                insertRowDataShown, 
                totalsRowCount,
                totalsRowShown,
                tablePublished, 
                headerRowDxfId, 
                dataAreaDxfId,
                totalsRowDxfId, 
                headerRowBorderDxfId,
                wholeTableBorderDxfId,
                totalsRowBorderDxfId,
                headerRowAreaStyleName,
                dataAreaStyleName,
                totalsRowAreaStyleName,
                null);

            // Children are written in the schema's order: autoFilter, sortState, tableColumns,
            // then tableStyleInfo. They stay nested inside the still-open table element.
            if (table.IsFilterUIVisible)
                this.SaveAutoFilterElement(saveManager, table);

            // A sortState element is written only when the sort settings report data; otherwise
            // the element is omitted.
            if (table.SortSettings.HasData)
                this.SaveSortStateElement(saveManager, table);

            // Columns are written even when the table has no filter or sort, because their names,
            // formulas and area formats live on the tableColumn elements.
            this.SaveTableColumnsElement(saveManager, table);
            // tableStyleInfo is always written last, just before the table element is closed.
            this.SaveTableStyleInfo(table);

            // End the 'table' element:
            this.XmlWriteManager.WriteEndElement();
        }

        #endregion // Public Methods

        #region Private Methods

        #region LoadAreaFormat

        /// <summary>
        /// Overload for areas without a separate border dxf. It passes a null border id and,
        /// through the params array, no border values.
        /// </summary>
        private static void LoadAreaFormat<T>(ObjectModelExcelDocumentManager manager, 
            WorksheetTableAreaFormatsCollection<T> areaFormats, T area, Func<T, CellFormatValue, bool> callback, string styleName, uint? dxfId)
        {
            LoadAreaFormat<T>(manager, areaFormats, area, callback, styleName, dxfId, null);
        }

        /// <summary>
        /// Turns a style name and up to two dxf indexes into format objects and hands them to the
        /// load manager for one area. A missing name or id yields a null argument rather than an
        /// error here.
        /// </summary>
        private static void LoadAreaFormat<T>(ObjectModelExcelDocumentManager manager, 
            WorksheetTableAreaFormatsCollection<T> areaFormats, T area, Func<T, CellFormatValue, bool> callback, string styleName, uint? dxfId, uint? borderDxfId, params CellFormatValue[] borderValues)
        {
            var workbook = manager.Workbook;

            WorkbookStyle style = null;
            // A null or empty style name means the area has no named style; otherwise the style is
            // looked up in the workbook by name.
            if (!string.IsNullOrEmpty(styleName))
                style = workbook.Styles[styleName];

            WorksheetCellFormatData formatData = null;
            if (dxfId.HasValue)
                formatData = manager.LoadManager.Dxfs[(int)dxfId.Value].CloneInternal();

            WorksheetCellFormatData borderFormatData = null;
            // The border dxf is handled the same way as the main one, but it is paired with
            // borderValues so that only those border properties are taken from it.
            if (borderDxfId.HasValue)
                borderFormatData = manager.LoadManager.Dxfs[(int)borderDxfId.Value].CloneInternal();

            // The callback lets the area collection decide which CellFormatValue may be set for
            // this area; the border values name which properties the border format supplies.
            manager.LoadManager.SetAreaFormatInfo(areaFormats, area, callback, style, formatData, borderFormatData, borderValues);
        }

        #endregion // LoadAreaFormat

        #region LoadAutoFilterElement

        /// <summary>
        /// Handles the autoFilter element inside a table. Its id attribute is read but not used,
        /// and the filter region itself is derived from the table rather than from this element.
        /// </summary>
        private static void LoadAutoFilterElement(OfficeOpenXml.Core.PartManagers.XmlPartManagerBase partManager)
        {
            string id;
            NamespaceDefinitions.SpreadsheetMLMain.ReadAutoFilterElement(partManager, out id);

            var tableContext = partManager.ContextStack.Get<WorksheetTable>();
            if (tableContext is not null)
            {
                // The filter button row is switched on only when the header row is visible. This
                // relies on LoadTableElement having already set IsHeaderRowVisible from
                // headerRowCount and reset IsFilterUIVisible to false.
                if (tableContext.IsHeaderRowVisible)
                    tableContext.IsFilterUIVisible = true;
            }
        }

        #endregion // LoadAutoFilterElement

        #region LoadCalculatedColumnFormulaElement

        /// <summary>
        /// Reads a calculatedColumnFormula child of a tableColumn and stores the parsed formula on
        /// the column found on the context stack.
        /// </summary>
        private static void LoadCalculatedColumnFormulaElement(OfficeOpenXml.Core.PartManagers.XmlPartManagerBase partManager)
        {
            var columnContext = partManager.ContextStack.Get<WorksheetTableColumn>();
            if (columnContext is null)
                return;

            string value;
            bool array;
            NamespaceDefinitions.SpreadsheetMLMain.ReadCalculatedColumnFormulaElement(partManager, out value, out array);

            var workbook = GetExcelDocumentManager(partManager).Workbook;
            // The formula text has no leading equals sign, so ParseCT_TableFormula adds one; the
            // array flag selects ArrayFormula parsing instead of Formula parsing.
            columnContext.SetColumnFormula(ParseCT_TableFormula(workbook, value, array), false);
        }

        #endregion // LoadCalculatedColumnFormulaElement

        #region LoadColorFilterElement

        /// <summary>
        /// Reads a colorFilter element and turns it into a fill filter or a font colour filter for
        /// the current filter column.
        /// </summary>
        private static void LoadColorFilterElement(OfficeOpenXml.Core.PartManagers.XmlPartManagerBase partManager)
        {
            FilterColumnElementContext filterColumnContext = partManager.ContextStack.Get<FilterColumnElementContext>();
            if (filterColumnContext is null)
                return;

            uint? dxfId;
            bool cellBased;
            NamespaceDefinitions.SpreadsheetMLMain.ReadColorFilterElement(partManager, out dxfId, out cellBased);

            // dxfId is an index into the load manager's Dxfs list; here the stored entry is used
            // as read, without calling CloneInternal.
            if (!dxfId.HasValue)
                return;

            WorksheetCellFormatData formatData = GetExcelDocumentManager(partManager).LoadManager.Dxfs[(int)dxfId.Value];

            // cellBased true means the filter matches cell fill and gives a FillFilter; false
            // gives a FontColorFilter. Both are created with a null owner, which
            // TableContext.OnLoaded sets later.
            if (cellBased)
                filterColumnContext.Filter = Filtering.FillFilter.CreateFillFilter(null, formatData);
            else
                filterColumnContext.Filter = Filtering.FontColorFilter.CreateFontColorFilter(null, formatData);
        }

        #endregion // LoadColorFilterElement

        #region LoadCustomFilterElement

        /// <summary>
        /// Reads one customFilter condition and adds it to the CustomFilterContext pushed by the
        /// enclosing customFilters element.
        /// </summary>
        private static void LoadCustomFilterElement(OfficeOpenXml.Core.PartManagers.XmlPartManagerBase partManager)
        {
            CustomFilterContext customFiltersContext = partManager.ContextStack.Get<CustomFilterContext>();
            if (customFiltersContext is null)
                return;

            string valueString = default;
            ST_FilterOperator type = default;
            NamespaceDefinitions.SpreadsheetMLMain.ReadCustomFilterElement(partManager, ref valueString, ref type);

            object value;
            double valueDouble;
            // The value is taken as a number when it parses in the invariant culture with float
            // styles, otherwise it is kept as text. For example, "10.5" becomes the double 10.5,
            // while "abc*" stays a string.
            if (double.TryParse(valueString, NumberStyles.Float, CultureInfo.InvariantCulture, out valueDouble))
            {
                value = valueDouble;
            }
            else
            {
                value = valueString;
            }

            // The factory may return null for an operator and value pair it does not accept; such
            // a condition is dropped and not added.
            Filtering.CustomFilterCondition customFilterCondition = Filtering.CustomFilterCondition.CreateCustomFilterCondition(type, value);
            if (customFilterCondition != null)
                customFiltersContext.AddCondition(customFilterCondition);
        }

        #endregion // LoadCustomFilterElement

        #region LoadCustomFiltersElement

        /// <summary>
        /// Reads the and attribute of customFilters and opens a context that collects its
        /// conditions.
        /// </summary>
        private static void LoadCustomFiltersElement(OfficeOpenXml.Core.PartManagers.XmlPartManagerBase partManager)
        {
            bool and;
            NamespaceDefinitions.SpreadsheetMLMain.ReadCustomFiltersElement(partManager, out and);

            // and true means both conditions must hold; false means either one may. The context
            // stays on the stack so the customFilter children and the end handler can find it.
            partManager.ContextStack.Push(new CustomFilterContext(and ? Filtering.ConditionalOperator.And : Filtering.ConditionalOperator.Or));
        }
        
        /// <summary>
        /// Runs after all customFilter children are read and stores the combined filter on the
        /// current filter column.
        /// </summary>
        private static void LoadCustomFiltersEndElement(OfficeOpenXml.Core.PartManagers.XmlPartManagerBase partManager)
        {
            FilterColumnElementContext filterColumnContext = partManager.ContextStack.Get<FilterColumnElementContext>();
            CustomFilterContext customFiltersContext = partManager.ContextStack.Get<CustomFilterContext>();
            if (filterColumnContext is null || customFiltersContext is null)
                return;

            // CreateFilter returns null when no condition was accepted; TableContext.AddFilter
            // later ignores a null filter, so the column ends up without a filter.
            filterColumnContext.Filter = customFiltersContext.CreateFilter();
        }
        #endregion // LoadCustomFiltersElement

        #region LoadDateGroupItemElement

        /// <summary>
        /// Reads a dateGroupItem inside a filters element and adds a fixed date group to the
        /// FixedValuesFilter pushed by LoadFiltersElement.
        /// </summary>
        private static void LoadDateGroupItemElement(OfficeOpenXml.Core.PartManagers.XmlPartManagerBase partManager)
        {
            Filtering.FixedValuesFilter fixedValuesFilterContext = partManager.ContextStack.Get<Filtering.FixedValuesFilter>();
            if (fixedValuesFilterContext is null)
                return;

            ST_DateTimeGrouping dateTimeGrouping = default;
            ushort year = default;
            ushort? month = default;
            ushort? day = default;
            ushort? hour = default;
            ushort? minute = default;
            ushort? second = default;
            // The year is always present; month, day, hour, minute and second are nullable because
            // a group only carries the parts down to its grouping level.
            NamespaceDefinitions.SpreadsheetMLMain.ReadDateGroupItemElement(partManager, ref dateTimeGrouping, ref year, ref month, ref day, ref hour, ref minute, ref second);

            Filtering.FixedDateGroup dateGroup = Filtering.FixedDateGroup.CreateFixedDateGroup(dateTimeGrouping,
                year,
                month,
                day,
                hour,
                minute,
                second);

            // A null result from CreateFixedDateGroup means no group is added, and the rest of the
            // filter is kept.
            if (dateGroup != null)
                fixedValuesFilterContext.DateGroups.Add(dateGroup);
        }

        #endregion // LoadDateGroupItemElement

        #region LoadDynamicFilterElement

        /// <summary>
        /// Reads a dynamicFilter element. Its attributes differ by conformance class, so two
        /// different read overloads and factories are used.
        /// </summary>
        private static void LoadDynamicFilterElement(OfficeOpenXml.Core.PartManagers.XmlPartManagerBase partManager)
        {
            FilterColumnElementContext filterColumnContext = partManager.ContextStack.Get<FilterColumnElementContext>();
            if (filterColumnContext is null)
                return;

            ObjectModelExcelDocumentManager manager = GetExcelDocumentManager(partManager);
            WorkbookLoadManager loadManager = manager.LoadManager;

            ST_DynamicFilterType type = default; 
            double? value = default, maxValue = default;
            // In Transitional documents, the value and maximum value are plain numbers, with dates
            // stored as numbers. The load manager is passed so the factory can turn those numbers
            // back into values.
            if (partManager.DocumentManager.Conformance == OfficeOpenXml.Core.ST_ConformanceClass.Transitional)
            {
                NamespaceDefinitions.SpreadsheetMLMain.ReadDynamicFilterElement(partManager, ref type, ref value, ref maxValue);

                filterColumnContext.Filter = Filtering.DynamicValuesFilter.CreateDynamicValuesFilter(loadManager,
                    null, type, value, maxValue);
            }
            else
            {
                DateTime? start = default;
                DateTime? end = default;

                // In other conformance classes, the range bounds are read as DateTime values, so
                // no conversion through the load manager is needed.
                NamespaceDefinitions.SpreadsheetMLMain.ReadDynamicFilterElement(partManager, ref type, ref value, ref start, ref end);

                filterColumnContext.Filter = Filtering.DynamicValuesFilter.CreateDynamicValuesFilter(null, type, value, start, end);
            }
        }

        #endregion // LoadDynamicFilterElement

        #region LoadFilterElement

        /// <summary>
        /// Reads a filter element holding one display value and adds it to the FixedValuesFilter
        /// currently on the stack.
        /// </summary>
        private static void LoadFilterElement(OfficeOpenXml.Core.PartManagers.XmlPartManagerBase partManager)
        {
            Filtering.FixedValuesFilter fixedValuesFilterContext = partManager.ContextStack.Get<Filtering.FixedValuesFilter>();
            if (fixedValuesFilterContext is null)
                return;

            string value;
            NamespaceDefinitions.SpreadsheetMLMain.ReadFilterElement(partManager, out value);

            // Values are added in document order, and duplicates are kept; SaveFixedValuesFilter
            // writes them back in the same order.
            fixedValuesFilterContext.DisplayValues.Add(value);
        }

        #endregion // LoadFilterElement

        #region LoadFilterColumnElement

        /// <summary>
        /// Opens a filter column. The hiddenButton and showButton attributes are read but not kept;
        /// the saver writes them back as false and true.
        /// </summary>
        private static void LoadFilterColumnElement(OfficeOpenXml.Core.PartManagers.XmlPartManagerBase partManager)
        {
            uint colId;
            bool hiddenButton, showButton;
            NamespaceDefinitions.SpreadsheetMLMain.ReadFilterColumnElement(partManager, out colId, out hiddenButton, out showButton);

            // colId is the column's position within the table, counting from zero. It is cast to
            // int and used later as an index into the table's Columns.
            partManager.ContextStack.Push(new FilterColumnElementContext((int)colId));
        }

        /// <summary>
        /// Passes the filter built by the child elements to the TableContext. A filterColumn with
        /// no recognised child leaves Filter null, which AddFilter ignores.
        /// </summary>
        private static void LoadFilterColumnEndElement(OfficeOpenXml.Core.PartManagers.XmlPartManagerBase partManager)
        {
            FilterColumnElementContext filterColumnContext = partManager.ContextStack.Get<FilterColumnElementContext>();
            TableContext tableContext = partManager.ContextStack.Get<TableContext>();
            if (filterColumnContext is null || tableContext is null)
                return;

            // Filters are not attached here, because the tableColumn elements that create the
            // columns come after autoFilter in the markup.
            tableContext.AddFilter(filterColumnContext.ColumnIndex, filterColumnContext.Filter);
        }

        #endregion // LoadFilterColumnElement

        #region LoadFiltersElement

        /// <summary>
        /// Starts a fixed-values filter. It becomes the column's filter at once and is pushed so
        /// the filter and dateGroupItem children can add to it.
        /// </summary>
        private static void LoadFiltersElement(OfficeOpenXml.Core.PartManagers.XmlPartManagerBase partManager)
        {
            FilterColumnElementContext filterColumnContext = partManager.ContextStack.Get<FilterColumnElementContext>();
            if (filterColumnContext is null)
                return;

            bool includeBlanks = default;
            CT_CalendarType calendarType = default;
            NamespaceDefinitions.SpreadsheetMLMain.ReadFiltersElement(partManager, ref includeBlanks, ref calendarType);

            // The owner is left null here; TableContext.OnLoaded sets it once the target column
            // exists.
            Filtering.FixedValuesFilter fixedFilter = new Filtering.FixedValuesFilter(null) { CalendarType = Utilities.ToCalendarType(calendarType), IncludeBlanks = includeBlanks };
            filterColumnContext.Filter = fixedFilter;
            partManager.ContextStack.Push(fixedFilter);
        }


        #endregion // LoadFiltersElement

        #region LoadIconFilterElement

        /// <summary>
        /// Reads an iconFilter element. A null icon index is passed on as is to the IconFilter.
        /// </summary>
        private static void LoadIconFilterElement(OfficeOpenXml.Core.PartManagers.XmlPartManagerBase partManager)
        {
            FilterColumnElementContext filterColumnContext = partManager.ContextStack.Get<FilterColumnElementContext>();
            if (filterColumnContext is null)
                return;

            ST_IconSetType iconSetType = default;
            uint? iconIndex = default;
            NamespaceDefinitions.SpreadsheetMLMain.ReadIconFilterElement(partManager, ref iconSetType, ref iconIndex);

            filterColumnContext.Filter = new Filtering.IconFilter(null, iconSetType, iconIndex);
        }

        #endregion // LoadIconFilterElement

        #region LoadSortConditionElement

        /// <summary>
        /// Reads one sortCondition inside sortState and records it in the TableContext, keyed by
        /// the column index parsed from its reference.
        /// </summary>
        private static void LoadSortConditionElement(OfficeOpenXml.Core.PartManagers.XmlPartManagerBase partManager)
        {
            TableContext tableContext = partManager.ContextStack.Get<TableContext>();
            if (tableContext is null)
                return;

            string referenceString = default;
            bool descending = default;
            ST_SortBy sortBy = default;
            string customList = default;
            uint? dxId = default;
            ST_IconSetType iconSet = default;
            uint? iconId = default;
            NamespaceDefinitions.SpreadsheetMLMain.ReadSortConditionElement(partManager, ref referenceString, ref descending, ref sortBy, ref customList, ref dxId, ref iconSet, ref iconId);

            // A condition without a reference cannot be tied to a column, so it is skipped.
            if (string.IsNullOrEmpty(referenceString))
                return;

            var manager = GetExcelDocumentManager(partManager);

            // Only the first column of the reference is kept. This is a worksheet column index,
            // not a table-relative one; OnLoaded subtracts the table's first column index later.
            Utilities.ParseRegionAddress(referenceString, manager.Workbook.CurrentFormat, CellReferenceMode.A1, CultureInfo.InvariantCulture, null, -1, out _, out var col, out _, out _);
            
            Sorting.SortDirection sortDirection = descending ? Sorting.SortDirection.Descending : Sorting.SortDirection.Ascending;
            Sorting.SortCondition sortCondition;
            // The sortBy value picks the condition type. Fill and font-colour conditions resolve
            // their colour through the dxf id in the load manager.
            switch (sortBy)
            {
                case ST_SortBy.cellColor: 
                    sortCondition = Sorting.FillSortCondition.CreateFillSortCondition(manager.LoadManager, dxId, sortDirection);
                    break;
                case ST_SortBy.fontColor: 
                    sortCondition = Sorting.FontColorSortCondition.CreateFontColorSortCondition(manager.LoadManager, dxId, sortDirection);
                    break;
                case ST_SortBy.icon: 
                    sortCondition = new Sorting.IconSortCondition(iconSet, iconId, sortDirection);
                    break;
                case ST_SortBy.value:
                    // A value sort without a custom list is a plain ordered sort.
                    if (customList is null)
                    {
                        sortCondition = new Sorting.OrderedSortCondition(sortDirection);
                    }
                    else
                    {
                        // A custom list is split on commas into its entries in order. For example,
                        // "Low,Medium,High" gives three entries, ranked in that order.
                        sortCondition = new Sorting.CustomListSortCondition(sortDirection, customList.Split(','));
                    }
                    break;
                // Any other sortBy value adds no condition.
                default: return;
            }

            // The colour factories may return null, for example when they cannot resolve a colour;
            // such a condition is skipped.
            if (sortCondition is null)
                return;

            // Conditions are appended in document order, which is their sort priority when
            // OnLoaded adds them to the table.
            tableContext.AddSortCondition(col, sortCondition);
        }

        #endregion // LoadSortConditionElement

        #region LoadSortStateElement

        /// <summary>
        /// Reads sortState attributes onto the table's sort settings. columnSort is read but not
        /// applied, and the saver always writes it as false.
        /// </summary>
        private static void LoadSortStateElement(OfficeOpenXml.Core.PartManagers.XmlPartManagerBase partManager)
        {
            WorksheetTable table = partManager.ContextStack.Get<WorksheetTable>();
            if (table is null)
                return;

            string referenceString = default;
            bool caseSensitive = default;
            bool columnSort = default;
            ST_SortMethod sortMethod = default;
            NamespaceDefinitions.SpreadsheetMLMain.ReadSortStateElement(partManager, ref referenceString, ref columnSort, ref caseSensitive, ref sortMethod);

            // Without a reference, case sensitivity and sort method are not applied. Any
            // sortCondition children are still read, because they only need the TableContext.
            if (string.IsNullOrEmpty(referenceString))
                return;

            table.SortSettings.CaseSensitive = caseSensitive;
            table.SortSettings.SortMethod = Utilities.ToSortMethod(sortMethod);
        }

        #endregion // LoadSortStateElement

        #region LoadTableElement

        /// <summary>
        /// Reads the table start element, builds the WorksheetTable and its area formats, and
        /// pushes the context objects that all child handlers depend on.
        /// </summary>
        private static void LoadTableElement(OfficeOpenXml.Core.PartManagers.XmlPartManagerBase partManager)
        {
            uint id = default;
            string name = default, comment = default, displayName = default, wholeTableAddressString = default;
            ST_TableType type = default;
            uint headerRowCount = default;
            bool insertRow = default;
            bool insertRowShift = default;
            uint totalsRowCount = default;
            bool totalsRowShown = default;
            bool published = default;
            uint? headerRowDxfId = default, dataAreaDxfId = default, totalsRowDxfId = default,
                  headerRowBorderDxfId = default, wholeTableBorderDxfId = default, totalsRowBorderDxfId = default;
            string headerRowAreaStyleName = default, dataAreaStyleName = default, totalsRowAreaStyleName = default;
            uint? connectionId = default;
            NamespaceDefinitions.SpreadsheetMLMain.ReadTableElement(partManager, ref id, ref name, ref displayName, ref comment, ref wholeTableAddressString, ref type, ref headerRowCount, ref insertRow, ref insertRowShift, ref totalsRowCount, ref totalsRowShown, ref published,
                ref headerRowDxfId, ref dataAreaDxfId, ref totalsRowDxfId, ref headerRowBorderDxfId, ref wholeTableBorderDxfId, ref totalsRowBorderDxfId, ref headerRowAreaStyleName, ref dataAreaStyleName, ref totalsRowAreaStyleName, ref connectionId);

            ObjectModelExcelDocumentManager manager = GetExcelDocumentManager(partManager);
            Workbook workbook = manager.Workbook;

            // Only worksheet tables with an address are built. For other table types, nothing is
            // pushed, so the child handlers find no context and return early.
            if (string.IsNullOrEmpty(wholeTableAddressString) || type != ST_TableType.worksheet)
                return;

            // The A1 address gives the four bounds of the whole table. For example, "C5:F20"
            // yields the row and column indexes of C5 as the first row and column, and those of
            // F20 as the last.
            Utilities.ParseRegionAddress(
                wholeTableAddressString,
                workbook.CurrentFormat,
                CellReferenceMode.A1,
                CultureInfo.InvariantCulture,
                null,
                -1,
                out var tableFirstRow,
                out var tableFirstColumn,
                out var tableLastRow,
                out var tableLastColumn);

            var table = new WorksheetTable(name, id, tableFirstRow, tableLastRow, tableFirstColumn, tableLastColumn);
            // LoadedData is set to the new table, so the caller of this part manager receives it
            // as the result of the load.
            partManager.LoadedData = table;
            table.Comment = comment;
            // Only a count of exactly 1 shows the header row; a count of 0 or any other value
            // hides it.
            table.IsHeaderRowVisible = headerRowCount == 1;
            table.IsInsertRowVisible = insertRow;
            table.IsTotalsRowVisible = totalsRowCount == 1;
            table.HasTotalsRowEverBeenVisible = totalsRowShown;
            table.Name = name;
            table.Published = published;
            // Starts as false so that only an autoFilter element, which comes later in the markup,
            // can switch the filter buttons on.
            table.IsFilterUIVisible = false;  // This will be set when read autofilter element.
            table.WereCellsShiftedToShowInsertRow = insertRowShift;

            // Area formats are loaded in the same area and border pairings that SaveCore writes,
            // so a save followed by a load gives back the same layout.
            LoadAreaFormat(manager, table.AreaFormats, WorksheetTableArea.DataArea, WorksheetTable.CanAreaFormatValueBeSet, dataAreaStyleName, dataAreaDxfId);
            LoadAreaFormat(manager, table.AreaFormats, WorksheetTableArea.HeaderRow, WorksheetTable.CanAreaFormatValueBeSet, headerRowAreaStyleName, headerRowDxfId, headerRowBorderDxfId, CellFormatValue.BottomBorderColorInfo, CellFormatValue.BottomBorderStyle);
            LoadAreaFormat(manager, table.AreaFormats, WorksheetTableArea.TotalsRow, WorksheetTable.CanAreaFormatValueBeSet, totalsRowAreaStyleName, totalsRowDxfId, totalsRowBorderDxfId, CellFormatValue.TopBorderColorInfo, CellFormatValue.TopBorderStyle);
            // The whole-table area has no style name or main dxf in the markup; only its border
            // dxf, covering all four sides, is read.
            LoadAreaFormat(manager, table.AreaFormats, WorksheetTableArea.WholeTable, WorksheetTable.CanAreaFormatValueBeSet, null, null, wholeTableBorderDxfId, CellFormatValue.LeftBorderColorInfo, CellFormatValue.LeftBorderStyle, CellFormatValue.TopBorderColorInfo, CellFormatValue.TopBorderStyle, CellFormatValue.RightBorderColorInfo, CellFormatValue.RightBorderStyle, CellFormatValue.BottomBorderColorInfo, CellFormatValue.BottomBorderStyle);

            // Both objects are pushed: filter and sort handlers look up the TableContext, while
            // column and style handlers look up the WorksheetTable.
            partManager.ContextStack.Push(new TableContext(table));
            partManager.ContextStack.Push(table);
        }

        /// <summary>
        /// Runs after every child of the table element has been read, which is the first point at
        /// which all columns exist.
        /// </summary>
        private static void LoadTableEndElement(OfficeOpenXml.Core.PartManagers.XmlPartManagerBase partManager)
        {
            TableContext tableContext = partManager.ContextStack.Get<TableContext>();
            if (tableContext is null)
                return;

            tableContext.OnLoaded();
        }

        #endregion // LoadTableElement

        #region LoadTableColumnElement

        /// <summary>
        /// Creates one table column from a tableColumn element, then pushes it so the
        /// calculatedColumnFormula and totalsRowFormula children can find it.
        /// </summary>
        private static void LoadTableColumnElement(OfficeOpenXml.Core.PartManagers.XmlPartManagerBase partManager)
        {
            var tableContext = partManager.ContextStack.Get<WorksheetTable>();
            if (tableContext is null)
                return;

            uint id = default;
            string uniqueName = default, name = default, totalLabel = default;
            ST_TotalsRowFunction totalRowFunction = default;
            uint? queryTableFieldId = default, dxfId = default, headerDxfId = default, totalDxfId = default;
            string headerStyle = default, dataStyle = default, totalStyle = default;
            NamespaceDefinitions.SpreadsheetMLMain.ReadTableColumnElement(partManager, ref id, ref uniqueName, ref name, ref totalRowFunction, ref totalLabel, ref queryTableFieldId, ref headerDxfId, ref dxfId, ref totalDxfId, ref headerStyle, ref dataStyle, ref totalStyle);

            // When the reader reports a negative current element index, no column is created or
            // pushed.
            if (partManager.XmlReadManager.CurrentElementIndex < 0)
                return;

            var manager = GetExcelDocumentManager(partManager);

            // The column is created from the id attribute read above.
            WorksheetTableColumn column = tableContext.InsertColumn(id);
            column.Name = name;

            column.TotalLabel = totalLabel;
            // A total formula is first derived from the totals row function. A totalsRowFormula
            // child, which is written for the custom function, replaces it later in
            // LoadTotalsRowFormulaElement.
            column.TotalFormula = manager.Workbook.GetTotalFormula(column, totalRowFunction);

            // The three column areas use single-dxf overloads: no border dxf is read for a column.
            LoadAreaFormat(manager, column.AreaFormats, WorksheetTableColumnArea.DataArea, WorksheetTableColumn.CanAreaFormatValueBeSet, dataStyle, dxfId);
            LoadAreaFormat(manager, column.AreaFormats, WorksheetTableColumnArea.HeaderCell, WorksheetTableColumn.CanAreaFormatValueBeSet, headerStyle, headerDxfId);
            LoadAreaFormat(manager, column.AreaFormats, WorksheetTableColumnArea.TotalCell, WorksheetTableColumn.CanAreaFormatValueBeSet, totalStyle, totalDxfId);

            // Pushed last, so the column's child formula elements are handled with this column on
            // the stack.
            partManager.ContextStack.Push(column);
        }

        #endregion // LoadTableColumnElement

        #region LoadTableColumnsElement

        /// <summary>
        /// The count attribute is read but not used; columns are created one by one as tableColumn
        /// elements arrive.
        /// </summary>
        private static void LoadTableColumnsElement(OfficeOpenXml.Core.PartManagers.XmlPartManagerBase partManager)
        {
            // NOTE: The expected child element is tableColumn.
            NamespaceDefinitions.SpreadsheetMLMain.ReadTableColumnsElement(partManager, out uint? count);
        }

        #endregion // LoadTableColumnsElement

        #region LoadTableStyleInfoElement

        /// <summary>
        /// Reads tableStyleInfo onto the table: the named table style and the four display flags.
        /// </summary>
        private static void LoadTableStyleInfoElement(OfficeOpenXml.Core.PartManagers.XmlPartManagerBase partManager)
        {
            WorksheetTable tableContext = partManager.ContextStack.Get<WorksheetTable>();
            if (tableContext is null)
                return;

            string name;
            bool? first, last, rows, cols;
            NamespaceDefinitions.SpreadsheetMLMain.ReadTableStyleInfoElement(partManager, out name, out first, out last, out rows, out cols);

            // The style is looked up by name in the workbook, and the result is assigned to the
            // table as returned.
            var style = GetExcelDocumentManager(partManager).Workbook.GetTableStyle(name);
            tableContext.Style = style;
            // Any display flag missing from the markup reads as null and is applied as false.
            tableContext.DisplayBandedColumns = cols.GetValueOrDefault();
            tableContext.DisplayBandedRows = rows.GetValueOrDefault();
            tableContext.DisplayFirstColumnFormatting = first.GetValueOrDefault();
            tableContext.DisplayLastColumnFormatting = last.GetValueOrDefault();
        }

        #endregion

        #region LoadTop10Element

        /// <summary>
        /// Reads a top10 element into a top or bottom filter for the current filter column.
        /// </summary>
        private static void LoadTop10Element(OfficeOpenXml.Core.PartManagers.XmlPartManagerBase partManager)
        {
            FilterColumnElementContext filterColumnContext = partManager.ContextStack.Get<FilterColumnElementContext>();
            if (filterColumnContext is null)
                return;

            double val;
            bool top, percent;
            double? filterVal;
            NamespaceDefinitions.SpreadsheetMLMain.ReadTop10Element(partManager, out val, out top, out percent, out filterVal);

            // The filter kind is chosen from the two flags together: top or bottom, and count or
            // percent.
            var filterType = Filtering.TopOrBottomFilter.GetFilterType(percent, top);
            // The value is truncated toward zero when cast to int; for example, 10.7 gives 10. A
            // missing reference value gives 0.
            var topBottom = new Filtering.TopOrBottomFilter(null, filterType, (int)val, filterVal.GetValueOrDefault());
            filterColumnContext.Filter = topBottom;
        }

        #endregion // LoadTop10Element

        #region LoadTotalsRowFormulaElement

        /// <summary>
        /// Reads a totalsRowFormula child and replaces the column's total formula, including any
        /// formula derived earlier from the totals row function.
        /// </summary>
        private static void LoadTotalsRowFormulaElement(OfficeOpenXml.Core.PartManagers.XmlPartManagerBase partManager)
        {
            var columnContext = partManager.ContextStack.Get<WorksheetTableColumn>();
            if (columnContext is null)
                return;

            string value;
            bool array;
            NamespaceDefinitions.SpreadsheetMLMain.ReadTotalsRowFormulaElement(partManager, out value, out array);

            var workbook = GetExcelDocumentManager(partManager).Workbook;
            // Parsed through the same helper as calculated column formulas, so the text is read
            // without a leading equals sign.
            columnContext.TotalFormula = ParseCT_TableFormula(workbook, value, array);
        }

        #endregion // LoadTotalsRowFormulaElement

        #region ParseCT_TableFormula

        /// <summary>
        /// Parses table formulas in A1 mode with the invariant culture and the workbook's current
        /// format. For example, "SUM([Qty])" is parsed as "=SUM([Qty])".
        /// </summary>
        private static Formula ParseCT_TableFormula(Workbook workbook, string value, bool array)
        {
            // Table totals row formulas and column formulas do not require that they be preceded by an = char,
            // so we insert it in order for Formula.Parse to work
            if (array)
                return ArrayFormula.Parse("=" + value, CellReferenceMode.A1, workbook.CurrentFormat, CultureInfo.InvariantCulture);
            else
                return Formula.Parse("=" + value, CellReferenceMode.A1, workbook.CurrentFormat, CultureInfo.InvariantCulture);
        }

        #endregion // ParseCT_TableFormula

        #region SaveAreaFormat

        /// <summary>
        /// Overload for areas that have no separate border dxf; the border id output is discarded.
        /// </summary>
        private static void SaveAreaFormat<T>(WorkbookSaveManagerExcel2007 saveManager,
            WorksheetTableAreaFormatsCollection<T> areaFormats, T area, out string styleAttributeName, out uint? dxfIdAttributeName)
        {
            SaveAreaFormat<T>(saveManager, areaFormats, area, out styleAttributeName, out dxfIdAttributeName, out var _);
        }

        /// <summary>
        /// Reverses LoadAreaFormat: it asks the save manager to split an area's format into a named
        /// style, a main format and a border format, then gives each format a dxf id.
        /// </summary>
        private static void SaveAreaFormat<T>(WorkbookSaveManagerExcel2007 saveManager,
            WorksheetTableAreaFormatsCollection<T> areaFormats, T area, out string styleAttributeName, out uint? dxfIdAttributeName, out uint? borderDxfIdAttributeName, params CellFormatValue[] borderValues)
        {
            // All outputs start as null, so any part the area does not have is simply left out of
            // the written attributes.
            styleAttributeName = null;
            dxfIdAttributeName = null;
            borderDxfIdAttributeName = null;

            WorkbookStyle workbookStyle;
            WorksheetCellFormatData formatData, borderFormatData;
            // borderValues tells the save manager which border properties go into borderFormatData
            // instead of formatData.
            saveManager.GetAreaFormatInfo(areaFormats, area, out workbookStyle, out formatData, out borderFormatData, borderValues);

            if (workbookStyle is not null)
                styleAttributeName = workbookStyle.Name;

            // AddDxf returns the id that the markup attribute must carry. These calls happen
            // before the table start element is written.
            if (formatData is not null)
                dxfIdAttributeName = saveManager.AddDxf(formatData);

            if (borderFormatData is not null)
                borderDxfIdAttributeName = saveManager.AddDxf(borderFormatData);
        }

        #endregion // SaveAreaFormat

        #region SaveAutoFilterElement

        /// <summary>
        /// Writes the autoFilter element over the table's filter region, with one filterColumn per
        /// filtered column.
        /// </summary>
        private void SaveAutoFilterElement(WorkbookSaveManagerExcel2007 saveManager, WorksheetTable table)
        {
            var filterRegion = table.FilterRegion;
            // Written in the same A1 form as the whole table address.
            string filterRegionAddress = filterRegion.ToString(CellReferenceMode.A1, false, true, true);

            NamespaceDefinitions.SpreadsheetMLMain.WriteAutoFilterElement(this, filterRegionAddress);

            // Columns without a filter write no filterColumn element at all.
            foreach (WorksheetTableColumn column in table.Columns)
            {
                if (column.Filter is not null)
                {
                    uint colId = (uint)column.Index;
                    // The column's zero-based index becomes colId, which LoadFilterColumnElement
                    // uses directly as an index on load. The button flags are written as
                    // hiddenButton false and showButton true.
                    NamespaceDefinitions.SpreadsheetMLMain.WriteFilterColumnElement(this, colId, false, true);

                    this.SaveFilter(saveManager, column.Filter);

                    // Closes filterColumn after SaveFilter has written and closed its single child
                    // element.
                    this.XmlWriteManager.WriteEndElement();
                }
            }

            // End AutoFilter
            this.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Picks the writer by the filter's runtime type, checking in this order; the first match
        /// wins. A filter that matches none of the types leaves its filterColumn empty.
        /// </summary>
        private void SaveFilter(WorkbookSaveManagerExcel2007 saveManager, Filtering.Filter filter)
        {
            var fixedValues = filter as Filtering.FixedValuesFilter;
            if (fixedValues is not null)
            {
                this.SaveFixedValuesFilter(fixedValues);
                return;
            }

            var topOrBottom = filter as Filtering.TopOrBottomFilter;
            if (topOrBottom is not null)
            {
                this.SaveTopOrBottomFilter(topOrBottom);
                return;
            }

            var custom = filter as Filtering.CustomFilter;
            if (custom is not null)
            {
                this.SaveCustomFilter(saveManager, custom);
                return;
            }
            var dynamicValues = filter as Filtering.DynamicValuesFilter;
            if (dynamicValues is not null)
            {
                this.SaveDynamicValuesFilter(dynamicValues);
                return;
            }

            // Colour filters are matched through the IColorFilter interface, so fill and
            // font-colour filters share one writer.
            var colorFilter = filter as Filtering.IColorFilter;
            if (colorFilter is not null)
            {
                this.SaveColorFilter(saveManager, colorFilter);
                return;
            }

            var iconFilter = filter as Filtering.IconFilter;
            if (iconFilter is not null)
            {
                this.SaveIconFilter(iconFilter);
                return;
            }
        }

        /// <summary>
        /// Builds a dxf from the colour filter, registers it to get an id, and writes that id with
        /// the cell-based flag.
        /// </summary>
        private void SaveColorFilter(WorkbookSaveManagerExcel2007 saveManager, Filtering.IColorFilter colorFilter)
        {
            // Each call registers its own dxf through AddDxf, and the returned id is what
            // LoadColorFilterElement uses as an index on load.
            uint dxfId = saveManager.AddDxf(saveManager.CreateDxf(colorFilter));

            uint? dxfIdNullable = dxfId;
            var cellBased = colorFilter.IsCellColorFilter;
            NamespaceDefinitions.SpreadsheetMLMain.WriteColorFilterElement(this, dxfIdNullable, cellBased);

            this.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes a customFilters element holding one or two conditions, joined by And or Or.
        /// </summary>
        private void SaveCustomFilter(WorkbookSaveManagerExcel2007 saveManager, Filtering.CustomFilter customFilter)
        {
            bool and = customFilter.ConditionalOperator == Filtering.ConditionalOperator.And;
            NamespaceDefinitions.SpreadsheetMLMain.WriteCustomFiltersElement(this, and);

            // Condition1 is written without a check, so it must be set here. Condition2 is
            // optional.
            this.SaveCustomFilterCondition(saveManager, customFilter.Condition1);

            if (customFilter.Condition2 is not null)
                this.SaveCustomFilterCondition(saveManager, customFilter.Condition2);

            // End CustomFilters
            this.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes one customFilter. The condition supplies its operator and value through
        /// GetSaveValues.
        /// </summary>
        private void SaveCustomFilterCondition(WorkbookSaveManagerExcel2007 saveManager, Filtering.CustomFilterCondition customFilterCondition)
        {
            customFilterCondition.GetSaveValues(saveManager, out ST_FilterOperator type, out object value);

            // The value is written in the invariant culture, and LoadCustomFilterElement parses it back as
            // a number when it can.
            NamespaceDefinitions.SpreadsheetMLMain.WriteCustomFilterElement(this, Convert.ToString(value, CultureInfo.InvariantCulture), type);

            this.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes a dynamicFilter element. Its form depends on the document's conformance class,
        /// matching the two read paths in LoadDynamicFilterElement.
        /// </summary>
        private void SaveDynamicValuesFilter(Filtering.DynamicValuesFilter dynamicValuesFilter)
        {
            var document = this.ExcelDocumentManager;
            var workbook = document.Workbook;

            double? value = null;
            DateTime? start = null, end = null;

            // A date range filter supplies start and end, and an average filter supplies a value;
            // other dynamic filters write only their type.
            var dateFilter = dynamicValuesFilter as Filtering.DateRangeFilter;
            var averageFilter = dynamicValuesFilter as Filtering.AverageFilter;

            if (dateFilter is not null)
            {
                start = dateFilter.Start;
                end = dateFilter.End;
            }
            else
            if (averageFilter is not null)
            {
                value = averageFilter.Average;
            }

            // The Transitional form has no date attributes, so dates are converted to Excel date
            // numbers.
            if (document.Conformance == OfficeOpenXml.Core.ST_ConformanceClass.Transitional)
            {
                // In this old format, dates are stored as numbers.
                ST_DynamicFilterType type = dynamicValuesFilter.Type2007;
                // The value attribute takes the average when there is one; otherwise it takes the
                // start date as a number, or null when neither exists.
                var valueNumber = value ?? (start is not null ? CalcEngine.ExcelCalcValue.DateTimeToExcelDate(workbook, start.Value) : null);
                // The end date becomes the maximum value, so a range is written as a numeric value
                // and maximum value pair.
                var maxValueNumber = end is not null ? CalcEngine.ExcelCalcValue.DateTimeToExcelDate(workbook, end.Value) : null;

                NamespaceDefinitions.SpreadsheetMLMain.WriteDynamicFilterElement(this, type, valueNumber, maxValueNumber);
            }
            else
            {
                // The other conformance form writes the dates as DateTime values directly,
                // alongside any average value.
                ST_DynamicFilterType type = dynamicValuesFilter.Type2007;

                NamespaceDefinitions.SpreadsheetMLMain.WriteDynamicFilterElement(this, type, value, start, end);
            }

            this.XmlWriteManager.WriteEndElement();
        }

        /// <summary>
        /// Writes a filters element with its blank flag and calendar type, followed by one filter
        /// per display value and one dateGroupItem per date group.
        /// </summary>
        private void SaveFixedValuesFilter(Filtering.FixedValuesFilter fixedValuesFilter)
        {
            bool includeBlanks = fixedValuesFilter.IncludeBlanks;
            // The calendar type is converted to the markup enumeration; LoadFiltersElement
            // converts it back with ToCalendarType.
            CT_CalendarType calendarType = Utilities.ToST_CalendarType(fixedValuesFilter.CalendarType);
            NamespaceDefinitions.SpreadsheetMLMain.WriteFiltersElement(this, includeBlanks, calendarType);

            // Write DisplayValues
            foreach (var value in fixedValuesFilter.DisplayValues)
            {
                // Each filter element is opened and closed at once, because it carries only the
                // value attribute.
                NamespaceDefinitions.SpreadsheetMLMain.WriteFilterElement(this, value);
                this.XmlWriteManager.WriteEndElement();
            }

            // Write FixedDateFilters
            foreach (var group in fixedValuesFilter.DateGroups)
            {
                // Each date group is written with its year and with the finer parts down to its
                // grouping level.
                ST_DateTimeGrouping dateTimeGrouping = @group.DateTimeGrouping;
                ushort year = (ushort)@group.Value.Year;
                ushort? month = null, day = null, hour = null, minute = null, second = null;
                // The cases fall through from finer to coarser levels, so each level also fills
                // every coarser part. For example, a Day group sets day and month, leaving hour,
                // minute and second null; a Year group sets only the year.
                switch (@group.Type)
                {
                    case Filtering.FixedDateGroupType.Second:
                        second = (ushort)@group.Value.Second;
                        goto case Filtering.FixedDateGroupType.Minute;
                    case Filtering.FixedDateGroupType.Minute:
                        minute = (ushort)@group.Value.Minute;
                        goto case Filtering.FixedDateGroupType.Hour;
                    case Filtering.FixedDateGroupType.Hour:
                        hour = (ushort)@group.Value.Hour;
                        goto case Filtering.FixedDateGroupType.Day;
                    case Filtering.FixedDateGroupType.Day:
                        day = (ushort)@group.Value.Day;
                        goto case Filtering.FixedDateGroupType.Month;
                    case Filtering.FixedDateGroupType.Month:
                        month = (ushort)@group.Value.Month;
                        break;
                }

                // The parts left null are omitted, matching the nullable parts that
                // LoadDateGroupItemElement reads back.
                NamespaceDefinitions.SpreadsheetMLMain.WriteDateGroupItemElement(this, dateTimeGrouping, year, month, day, hour, minute, second);
                this.XmlWriteManager.WriteEndElement();
            }

            // End Filters
            this.XmlWriteManager.WriteEndElement();
        }

        

        /// <summary>
        /// Writes an iconFilter element with the icon set and an index that may be null, then
        /// closes it.
        /// </summary>
        private void SaveIconFilter(Filtering.IconFilter iconFilter)
        {
            ST_IconSetType iconSet = iconFilter.IconSet;
            uint? iconIndex = iconFilter.IconIndex;
            NamespaceDefinitions.SpreadsheetMLMain.WriteIconFilterElement(this, iconSet, iconIndex);

            this.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveAutoFilterElement

        #region SaveSortStateElement

        /// <summary>
        /// Writes sortState over the table's sort-and-headers region, followed by one sortCondition
        /// for each column condition.
        /// </summary>
        private void SaveSortStateElement(WorkbookSaveManagerExcel2007 saveManager, WorksheetTable table)
        {
            string wholeSortConditionAddress = table.SortAndHeadersRegion.ToString(CellReferenceMode.A1, false, true, true);
            bool caseSensitive = table.SortSettings.CaseSensitive;
            // The sort method is written only when an alternate method is set; otherwise none is
            // written.
            ST_SortMethod sortMethod = table.SortSettings.HasAlternateSortMethod ? Utilities.ToST_SortMethod(table.SortSettings.SortMethod) : ST_SortMethod.none;
            // The columnSort attribute is always written as false, since the conditions here apply
            // to columns.
            NamespaceDefinitions.SpreadsheetMLMain.WriteSortStateElement(this, wholeSortConditionAddress, false, caseSensitive, sortMethod);

            // Conditions are written in the order SortConditions yields them, which
            // LoadSortConditionElement keeps when reading them back.
            foreach (var kvp in table.SortSettings.SortConditions)
            {
                WorksheetTableColumn column = kvp.Key;
                Sorting.SortCondition condition = kvp.Value;

                string customList = null;
                // ThreeArrows and a null icon id are the defaults written for conditions that do
                // not sort by icon.
                ST_IconSetType iconSet = ST_IconSetType.ThreeArrows;
                uint? iconId = null;

                var custom = condition as Sorting.CustomListSortCondition;
                if (custom is not null)
                    customList = custom.GetListString();

                var icon = condition as Sorting.IconSortCondition;
                if (icon is not null)
                {
                    iconSet = icon.IconSet;
                    iconId = icon.IconIndex;
                }

                // The column's sort region holds its worksheet column position, which OnLoaded
                // turns back into a table-relative index.
                string columnSortAddress = column.SortRegion.ToString(CellReferenceMode.A1, false, true, true);
                bool descending = condition.SortDirection == Sorting.SortDirection.Descending;
                ST_SortBy sortBy = condition.SortByValue;
                // The dxf id comes from the save manager for this column. It can be null, for
                // example for a condition that does not sort by colour.
                uint? dxfId = saveManager.GetColumnSortConditionDxfIds(column);
                NamespaceDefinitions.SpreadsheetMLMain.WriteSortConditionElement(this,
                    columnSortAddress, descending, sortBy, customList, dxfId, iconSet, iconId);

                // End SortCondition
                this.XmlWriteManager.WriteEndElement();
            }

            // End SortState
            this.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveSortStateElement

        #region SaveTableColumnsElement

        /// <summary>
        /// Writes tableColumns with a count, then one tableColumn per column, each with its area
        /// formats, function, label and any formula children.
        /// </summary>
        private void SaveTableColumnsElement(WorkbookSaveManagerExcel2007 saveManager, WorksheetTable table)
        {
            var workbook = saveManager.Workbook;

            // The count is the number of columns, matching the number of tableColumn elements
            // written below.
            NamespaceDefinitions.SpreadsheetMLMain.WriteTableColumnsElement(this, (uint)table.Columns.Count);

            foreach (WorksheetTableColumn column in table.Columns)
            {
                string dataStyle;
                uint? dxfId;
                // Each column's area formats are saved before its tableColumn element, because the
                // dxf ids and style names are attributes of that element.
                SaveAreaFormat(saveManager, column.AreaFormats, WorksheetTableColumnArea.DataArea, out dataStyle, out dxfId);

                string headerStyle = null;
                uint? headerCell = null;
                if (!column.Table.IsHeaderRowVisible)
                    SaveAreaFormat(saveManager, column.AreaFormats, WorksheetTableColumnArea.HeaderCell, out headerStyle, out headerCell);

                string totalStyle;
                uint? totalDxf;
                SaveAreaFormat(saveManager, column.AreaFormats, WorksheetTableColumnArea.TotalCell, out totalStyle, out totalDxf);

                // The totals row function is taken from the workbook for this column. A custom
                // function makes this method also write a totalsRowFormula child below.
                var func = workbook.GetTotalRowFunction(column);

                // The unique name and query table field id are written as null.
                NamespaceDefinitions.SpreadsheetMLMain.WriteTableColumnElement(
                    this,
                    column.Id,
                    null,
                    column.Name,
                    func,
                    column.TotalLabel,
                    null,
                    headerCell,
                    dxfId,
                    totalDxf,
                    headerStyle,
                    dataStyle,
                    totalStyle);

                // A column formula is written as a calculatedColumnFormula child, flagged as array
                // when it is an ArrayFormula.
                if (column.ColumnFormula is not null)
                {
                    string formulaString = saveManager.GetSerializableFormula(column.ColumnFormula);
                    bool array = column.ColumnFormula is ArrayFormula;
                    NamespaceDefinitions.SpreadsheetMLMain.WriteCalculatedColumnFormulaElement(this, formulaString, array);
                    this.XmlWriteManager.WriteEndElement();
                }

                // Only the custom function writes its formula. Built-in functions are rebuilt on
                // load from the function alone by GetTotalFormula.
                if (func == ST_TotalsRowFunction.custom)
                {
                    string formulaString = saveManager.GetSerializableFormula(column.TotalFormula);
                    bool array = column.TotalFormula is ArrayFormula;
                    NamespaceDefinitions.SpreadsheetMLMain.WriteTotalsRowFormulaElement(this, formulaString, array);
                    this.XmlWriteManager.WriteEndElement();
                }

                // End TableColumn
                this.XmlWriteManager.WriteEndElement();
            }

            // End TableColumns
            this.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveTableColumnsElement

        #region SaveTableStyleInfo

        /// <summary>
        /// Writes tableStyleInfo from the table's style name and four display flags. table.Style
        /// must be non-null here, since its Name is read directly.
        /// </summary>
        private void SaveTableStyleInfo(WorksheetTable table)
        {
            NamespaceDefinitions.SpreadsheetMLMain.WriteTableStyleInfoElement(this, table.Style.Name,
                table.DisplayFirstColumnFormatting, table.DisplayLastColumnFormatting,
                table.DisplayBandedRows, table.DisplayBandedColumns);

            // End TableStyleInfo
            this.XmlWriteManager.WriteEndElement();
        }
        #endregion

        #region SaveTop10Element

        /// <summary>
        /// Writes a top10 element with the value, the top and percent flags, and an optional
        /// reference value, then closes it.
        /// </summary>
        private void SaveTopOrBottomFilter(Filtering.TopOrBottomFilter topOrBottomFilter)
        {
            double value = topOrBottomFilter.Value;
            bool top = topOrBottomFilter.IsTop;
            bool percent = topOrBottomFilter.IsPercent;
            double? filterVal = topOrBottomFilter.ReferenceValue;
            NamespaceDefinitions.SpreadsheetMLMain.WriteTop10Element(this, value, top, percent, filterVal);

            this.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveTop10Element

        #endregion // Private Methods

        #endregion // Methods

        #region Properties

        #region Public Properties

        #region ExcelDocumentManager

        /// <summary>
        /// Gets a <see cref="ObjectModelExcelDocumentManager"/> object.
        /// </summary>
        public ObjectModelExcelDocumentManager ExcelDocumentManager
        {
            // Part manager that owns this object, viewed as the object-model document manager.
            get { return GetExcelDocumentManager(this); }
        }

        /// <summary>
        /// Casts the part manager's document manager to ObjectModelExcelDocumentManager; the static
        /// load handlers use this to reach the workbook and the load manager.
        /// </summary>
        private static ObjectModelExcelDocumentManager GetExcelDocumentManager(OfficeOpenXml.Core.PartManagers.XmlPartManagerBase partManager)
        {
            return (ObjectModelExcelDocumentManager)partManager.DocumentManager;
        }

        #endregion // ExcelDocumentManager

        #endregion // Public Properties

        #endregion // Properties

        #region Fields

        #region Public Fields

        /// <summary>
        /// The only instance. Creating it runs the private constructor, which registers all the
        /// load handlers once.
        /// </summary>
        public static readonly ObjectModelTablePartManager Instance = new();

        #endregion // Public Fields

        #endregion // Fields

        #region Classes

        #region CustomFilterContext

        /// <summary>
        /// Collects the conditions of one customFilters element together with the operator that
        /// joins them.
        /// </summary>
        private class CustomFilterContext
        {
            #region Fields

            /// <summary>
            /// Set once from the customFilters and attribute: And when true, Or when false.
            /// </summary>
            private readonly Filtering.ConditionalOperator conditionalOperator;
            private Filtering.CustomFilterCondition condition1;
            private Filtering.CustomFilterCondition condition2;

            #endregion // Fields

            #region Constructor

            /// <summary>
            /// Initializes a new instance of the <see cref="CustomFilterContext"/> class.
            /// </summary>
            public CustomFilterContext(Filtering.ConditionalOperator conditionalOperator)
            {
                this.conditionalOperator = conditionalOperator;
            }

            #endregion // Constructor

            #region Methods

            #region Public Methods

            /// <summary>
            /// Fills condition1 first and then condition2. A third or later condition is ignored.
            /// </summary>
            public void AddCondition(Filtering.CustomFilterCondition condition)
            {
                if (this.condition1 is null)
                {
                    this.condition1 = condition;
                    return;
                }
                if (this.condition2 is null)
                {
                    this.condition2 = condition;
                    return;
                }
            }

            /// <summary>
            /// Builds the combined filter from the collected conditions, with a null owner that
            /// TableContext.OnLoaded sets later.
            /// </summary>
            public Filtering.CustomFilter CreateFilter()
            {
                // With no accepted condition there is no filter; the caller stores the null, and
                // AddFilter skips it.
                if ((this.condition1 is null) &&
                    (this.condition2 is null))
                    return null;

                var customFilter = new Filtering.CustomFilter(null, this.condition1, this.condition2, this.conditionalOperator);
                return customFilter;
            }

            #endregion // Public Methods

            #endregion // Methods
        }
        #endregion // CustomFilterContext

        #region FilterColumnElementContext

        /// <summary>
        /// Holds one filterColumn's zero-based column index and the filter that its child element
        /// builds.
        /// </summary>
        private class FilterColumnElementContext
        {
            #region Fields

            private readonly int columnIndex;
            /// <summary>
            /// Set by whichever filter child element is read last; stays null when no child yields
            /// a filter.
            /// </summary>
            private Filtering.Filter filter;

            #endregion // Fields

            #region Constructor

            /// <summary>
            /// Initializes a new instance of the <see cref="FilterColumnElementContext"/> class.
            /// </summary>
            /// <param name="columnIndex">The index of the column.</param>
            public FilterColumnElementContext(int columnIndex)
            {
                this.columnIndex = columnIndex;
            }

            #endregion // Constructor

            #region Properties

            #region ColumnIndex
            public int ColumnIndex
            {
                get { return this.columnIndex; }
            }
            #endregion // ColumnIndex

            #region Filter
            public Infragistics.Documents.Excel.Filtering.Filter Filter
            {
                get { return this.filter; }
                set { this.filter = value; }
            }
            #endregion // Filter

            #endregion // Properties
        }
        #endregion // FilterColumnElementContext

        #region TableContext
        /// <summary>
        /// Gathers the filters and sort conditions read for one table so they can be applied in
        /// OnLoaded, after the tableColumn elements have created the columns.
        /// </summary>
        private class TableContext
        {
            #region Members

            /// <summary>
            /// Keyed by zero-based table column index. Created only when the first filter arrives,
            /// so a table with no filters allocates nothing.
            /// </summary>
            private Dictionary<int, Infragistics.Documents.Excel.Filtering.Filter> _columnFilters;
            /// <summary>
            /// A list rather than a dictionary, so document order, which is sort priority, is kept.
            /// Keys are worksheet column indexes taken from the condition references.
            /// </summary>
            private List<KeyValuePair<short, Infragistics.Documents.Excel.Sorting.SortCondition>> _columnSortConditions;
            /// <summary>
            /// The table being loaded, whose columns and sort settings OnLoaded updates.
            /// </summary>
            private readonly WorksheetTable _table;
            #endregion Members

            #region Constructor

            internal TableContext(WorksheetTable table)
            {
                this._table = table;
            }

            #endregion // Constructor

            #region Methods

            /// <summary>
            /// Ignores null filters. For a repeated column index, the later filter replaces the
            /// earlier one.
            /// </summary>
            public void AddFilter(int columnIdex, Infragistics.Documents.Excel.Filtering.Filter filter)
            {
                if (filter is null)
                    return;

                if (this._columnFilters is null)
                    this._columnFilters = new Dictionary<int, Infragistics.Documents.Excel.Filtering.Filter>();

                _columnFilters[columnIdex] = filter;
            }

            /// <summary>
            /// Appends without merging, so two conditions for the same column are both kept.
            /// </summary>
            public void AddSortCondition(short columnIndex, Infragistics.Documents.Excel.Sorting.SortCondition sortCondition)
            {
                if (this._columnSortConditions is null)
                    this._columnSortConditions = new List<KeyValuePair<short, Infragistics.Documents.Excel.Sorting.SortCondition>>();

                _columnSortConditions.Add(new KeyValuePair<short, Infragistics.Documents.Excel.Sorting.SortCondition>(columnIndex, sortCondition));
            }

            /// <summary>
            /// Attaches each collected filter to its column and adds the sort conditions to the
            /// table's sort settings. Keys outside the column range are skipped rather than treated
            /// as errors.
            /// </summary>
            public void OnLoaded()
            {
                if (this._columnFilters is not null)
                {
                    foreach (var kvp in _columnFilters)
                    {
                        // Filter keys come straight from filterColumn colId, so no table offset is
                        // subtracted, unlike the sort keys below.
                        int colIndex = kvp.Key; //NOTE already adjusted to start with zero index
                        if (colIndex >= 0 && this._table.Columns.Count > colIndex)
                        {
                            WorksheetTableColumn col = this._table.Columns[colIndex];
                            if (col is not null)
                            {
                                Infragistics.Documents.Excel.Filtering.Filter flt = kvp.Value;

                                // The owner is set before the filter is assigned to the column,
                                // replacing the null owner given when the filter was created.
                                flt.SetOwner(col);
                                col.Filter = flt;
                            }
                        }
                    }
                }
                if (this._columnSortConditions is not null)
                {
                    foreach (var kvp in _columnSortConditions)
                    {
                        // Sort keys are worksheet columns, so the table's first column index is
                        // subtracted. For example, key 4 with a first column index of 2 gives
                        // index 2, the table's third column.
                        int colIndex = kvp.Key - this._table.WholeTableAddress.FirstColumnIndex;
                        if (colIndex >= 0 && this._table.Columns.Count > colIndex)
                        {
                            WorksheetTableColumn col = this._table.Columns[colIndex];
                            // Conditions are added in the order they were read, which keeps their
                            // priority in the table's sort settings.
                            this._table.SortSettings.SortConditions.Add(col, kvp.Value);
                        }
                    }
                }
            }

            #endregion Methods
        }
        #endregion // TableContext
        #endregion // Classes
    }
    #endregion // ObjectModelTablePartManager
}
