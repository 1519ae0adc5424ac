/*
 * Reads and writes the table part of a spreadsheet package. On save, SaveCore turns one
 * WorksheetTable into nested XML: the table element with its area formats, then autoFilter,
 * sortState, tableColumns and tableStyleInfo. Every Write...Element call opens an element that a
 * matching WriteEndElement must close, so those calls must stay paired and in order. On load,
 * callbacks registered in the constructor run as elements are read and pass state through the part
 * manager's context stack. Filters and sort conditions are held in private context objects and
 * attached to columns only when the table element closes. Formatting travels as dxf ids, added to
 * the save manager's list on write and looked up in the load manager's list on read.
 */
namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using Infragistics.Documents.Excel;
	using Infragistics.Documents.Excel.CalcEngine;
	using Infragistics.Documents.Excel.Filtering;
	using Infragistics.Documents.Excel.Serialization;
	using Infragistics.Documents.Excel.Serialization.Excel2007;
	using Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers;
	using Infragistics.Documents.Excel.Sorting;
	using Infragistics.Documents.OfficeOpenXml.Core;
	using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
	using Infragistics.Documents.OfficeOpenXml.Excel;
	using Infragistics.Documents.OfficeOpenXml.Excel.PartManagers;
	using NamespaceDefinitions = Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions;

	/// <summary>
	/// Part manager for table parts; the one shared instance handles both directions, with load
	/// state kept only on each part manager's context stack.
	/// </summary>
	internal sealed class ObjectModelTablePartManager : TablePartManager
	{
		/// <summary>
		/// The constructor is private, so this is the only instance and the callback table below is
		/// built once.
		/// </summary>
		public static readonly ObjectModelTablePartManager Instance = new ObjectModelTablePartManager();

		private ObjectModelTablePartManager()
		{
			// Element-loaded callbacks run as each element is read, before its children. The
			// children-loaded callbacks registered for customFilters, filterColumn and table run
			// after their children, which is when the pieces gathered from the children are
			// assembled.
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/autoFilter", LoadAutoFilterElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/calculatedColumnFormula", LoadCalculatedColumnFormulaElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/colorFilter", LoadColorFilterElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/customFilter", LoadCustomFilterElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/customFilters", LoadCustomFiltersElement);
			// Turns the custom filter conditions collected from the customFilter children into one
			// filter on the enclosing filter column.
			this.RegisterOnChildrenLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/customFilters", LoadCustomFiltersEndElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/dateGroupItem", LoadDateGroupItemElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/dynamicFilter", LoadDynamicFilterElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/filter", LoadFilterElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/filterColumn", LoadFilterColumnElement);
			this.RegisterOnChildrenLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/filterColumn", LoadFilterColumnEndElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/filters", LoadFiltersElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/iconFilter", LoadIconFilterElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/sortCondition", LoadSortConditionElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/sortState", LoadSortStateElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/table", LoadTableElement);
			this.RegisterOnChildrenLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/table", LoadTableEndElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/tableColumn", LoadTableColumnElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/tableColumns", LoadTableColumnsElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/tableStyleInfo", LoadTableStyleInfoElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/top10", LoadTop10Element);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/totalsRowFormula", LoadTotalsRowFormulaElement);
		}

		/// <summary>
		/// Casts the generic document manager. The cast throws if this manager is used with any
		/// other document manager type.
		/// </summary>
		public ObjectModelExcelDocumentManager ExcelDocumentManager
		{
			get
			{
				return (ObjectModelExcelDocumentManager)this.DocumentManager;
			}
		}

		#region Methods
		/// <summary>
		/// Context objects that are not a WorksheetTable produce no output. The child elements are
		/// written in the order the table schema's sequence requires: autoFilter, sortState,
		/// tableColumns, then tableStyleInfo.
		/// </summary>
		protected override void SaveCore(object context)
		{
			WorksheetTable table = context as WorksheetTable;
			if (table == null)
				return;

			WorkbookSaveManagerExcel2007 saveManager = ExcelDocumentManager.SaveManager;

			string tableStyle;
			uint? tableStyleDxfId;
			// Every area format is resolved to a style name and dxf ids before the table element
			// is opened, because they become attributes of that element. The data area has no
			// separate border part.
			this.SaveAreaFormat(saveManager, table.AreaFormats, WorksheetTableArea.DataArea, out tableStyle, out tableStyleDxfId);

			string headerStyle;
			uint? headerDxfId, headerCellBorderDxfId;
			// For the header row, the bottom border values are split off into their own dxf, which
			// becomes the header-row border attribute. The rest of the header format becomes the
			// header-row dxf.
			this.SaveAreaFormat(saveManager, table.AreaFormats, WorksheetTableArea.HeaderRow, out headerStyle, out headerDxfId, out headerCellBorderDxfId, CellFormatValue.BottomBorderColorInfo, CellFormatValue.BottomBorderStyle);

			string tableBorderStyle;
			uint? tableBorderDxfId, tableBorderHeaderCellDxfId;
			// For the whole table, all four outer border sides are split off. Only that border dxf
			// id is written, in the table-border slot of the table element.
			this.SaveAreaFormat(saveManager, table.AreaFormats, WorksheetTableArea.WholeTable, out tableBorderStyle, out tableBorderDxfId, out tableBorderHeaderCellDxfId, CellFormatValue.LeftBorderColorInfo, CellFormatValue.LeftBorderStyle, CellFormatValue.TopBorderColorInfo, CellFormatValue.TopBorderStyle, CellFormatValue.RightBorderColorInfo, CellFormatValue.RightBorderStyle, CellFormatValue.BottomBorderColorInfo, CellFormatValue.BottomBorderStyle);

			string totalStyle;
			uint? totalDxfId, totalCellBorderDxfId;
			// For the totals row, the top border values are split off into the totals-row border
			// dxf.
			this.SaveAreaFormat(saveManager, table.AreaFormats, WorksheetTableArea.TotalsRow, out totalStyle, out totalDxfId, out totalCellBorderDxfId, CellFormatValue.TopBorderColorInfo, CellFormatValue.TopBorderStyle);

            // Opens the table element, which stays open until the WriteEndElement at the end of
            // this method. The table name is passed as both name and display name. Header and
            // totals rows are written as counts of 1 or 0, which LoadTableElement reads back as
            // visible only when the count equals 1.
            NamespaceDefinitions.SpreadsheetMLMain.WriteTableElement(this, table.Id, table.Name, table.Name, table.Comment, table.WholeTableRegion.ToString(CellReferenceMode.A1, false, true, true),
				ST_TableType.Worksheet, table.IsHeaderRowVisible ? 1U : 0U, table.IsInsertRowVisible, table.WereCellsShiftedToShowInsertRow, table.IsTotalsRowVisible ? 1U : 0U,
				table.HasTotalsRowEverBeenVisible, table.Published, headerDxfId, tableStyleDxfId, totalDxfId, headerCellBorderDxfId, tableBorderHeaderCellDxfId, totalCellBorderDxfId, headerStyle, tableStyle, totalStyle, null);

			// The autoFilter element is written only when the filter UI is shown. On load, the
			// same flag is set from autoFilter only when the header row is visible.
			if (table.IsFilterUIVisible)
				this.SaveAutoFilterElement(saveManager, table);

			// A sortState element is written only when the sort settings hold data.
			if (table.SortSettings.HasData)
				this.SaveSortStateElement(saveManager, table);

			this.SaveTableColumnsElement(saveManager, table);

			//CT_TableStyleInfo
			this.SaveTableStyleInfo(table);

			// Closes the table element opened above.
			this.XmlWriteManager.WriteEndElement();
		}

		//CT_TableColumn
		private void SaveTableColumnsElement(WorkbookSaveManagerExcel2007 saveManager, WorksheetTable table)
		{
			// The tableColumns count attribute is the number of columns. One tableColumn element
			// follows for each column, in collection order.
			Workbook workbook = saveManager.Workbook;
			NamespaceDefinitions.SpreadsheetMLMain.WriteTableColumnsElement(this, (uint) table.Columns.Count);

			foreach (WorksheetTableColumn column in table.Columns)
			{
				string columnStyle;
				uint? columnDxfId;
				// Each column has three area formats: data, header cell and total cell. Each
				// becomes a style name plus a dxf id attribute on the tableColumn element.
				this.SaveAreaFormat(saveManager, column.AreaFormats, WorksheetTableColumnArea.DataArea, out columnStyle, out columnDxfId);

				// Header-cell style and dxf are collected only when the table's header row is
				// hidden. Otherwise both stay null.
				string headerStyle = null;
				uint? headerDxfId = null;
				if (!column.Table.IsHeaderRowVisible)
					this.SaveAreaFormat(saveManager, column.AreaFormats, WorksheetTableColumnArea.HeaderCell, out headerStyle, out headerDxfId);

				string totalStyle;
				uint? totalDxfId;
				this.SaveAreaFormat(saveManager, column.AreaFormats, WorksheetTableColumnArea.TotalCell, out totalStyle, out totalDxfId);

				// The workbook derives the totals-row function for the column. When that function
				// is Custom, the formula text itself is written in a totalsRowFormula child below.
				// On load, LoadTotalsRowFormulaElement replaces the formula that GetTotalFormula
				// builds from the function.
				var totalRowFunction = workbook.GetTotalRowFunction(column);
				// The unique name and query table field id are always written as null.
				NamespaceDefinitions.SpreadsheetMLMain.WriteTableColumnElement(this, column.Id, null, column.Name, totalRowFunction, column.TotalLabel,
					null, headerDxfId, columnDxfId, totalDxfId, headerStyle, columnStyle, totalStyle);

				// A calculated column formula becomes a child element. Its array flag records
				// whether the formula is an ArrayFormula, so ParseCT_TableFormula can rebuild the
				// same kind of formula.
				if (column.ColumnFormula != null)
				{
					NamespaceDefinitions.SpreadsheetMLMain.WriteCalculatedColumnFormulaElement(this, saveManager.GetSerializableFormula(column.ColumnFormula), column.ColumnFormula is ArrayFormula);
					this.XmlWriteManager.WriteEndElement();
				}
				
				if (totalRowFunction == ST_TotalsRowFunction.Custom)
				{
					NamespaceDefinitions.SpreadsheetMLMain.WriteTotalsRowFormulaElement(this, saveManager.GetSerializableFormula(column.TotalFormula), column.TotalFormula is ArrayFormula);
					this.XmlWriteManager.WriteEndElement();
				}
				
				// Closes this tableColumn. The next line closes the tableColumns element after the
				// last column.
				this.XmlWriteManager.WriteEndElement();
			}
			this.XmlWriteManager.WriteEndElement();
		}

		//CT_FilterColumn
		private void SaveAutoFilterElement(WorkbookSaveManagerExcel2007 saveManager, WorksheetTable table)
		{
			// The autoFilter ref is the table's filter region, not the whole table region.
			NamespaceDefinitions.SpreadsheetMLMain.WriteAutoFilterElement(this, table.FilterRegion.ToString(CellReferenceMode.A1, false, true, true));

			// Only columns that have a filter get a filterColumn child. Its colId is the column's
			// index within the table, so a filter on the third column is written with colId 2. On
			// load, TableContext uses that number directly as an index into the table's columns.
			foreach (WorksheetTableColumn column in table.Columns)
			{
				Filter filter = column.Filter;
				if (filter != null)
				{
					NamespaceDefinitions.SpreadsheetMLMain.WriteFilterColumnElement(this, (uint) column.Index, false, true);

					// The filter's own element is nested inside filterColumn, so filterColumn is
					// closed only after SaveFilter returns.
					this.SaveFilter(saveManager, filter);

					this.XmlWriteManager.WriteEndElement();
				}
			}
			this.XmlWriteManager.WriteEndElement();
		}

		//CT_SortState
		private void SaveSortStateElement(WorkbookSaveManagerExcel2007 saveManager, WorksheetTable table)
		{
			// The sortState ref is the sort-and-headers region. A sort method is written only when
			// the settings have an alternate method; otherwise None is passed.
			NamespaceDefinitions.SpreadsheetMLMain.WriteSortStateElement(this, table.SortAndHeadersRegion.ToString(CellReferenceMode.A1, false, true, true), false, table.SortSettings.CaseSensitive, table.SortSettings.HasAlternateSortMethod ? Utilities.ToST_SortMethod(table.SortSettings.SortMethod) : ST_SortMethod.None);

			// One sortCondition is written per entry, in the collection's enumeration order. On
			// load, conditions are re-added in document order.
			foreach (KeyValuePair<WorksheetTableColumn, SortCondition> kvp in table.SortSettings.SortConditions)
			{
				WorksheetTableColumn column = kvp.Key;
				SortCondition condition = kvp.Value;

				// These defaults cover plain value sorts. A custom-list condition adds its list
				// string, and an icon condition adds its icon set and icon index.
				string customListSortList = null;
				ST_IconSetType iconSetType = ST_IconSetType.NoiconSet;
				uint? iconSetId = null;

				CustomListSortCondition customListCondition = condition as CustomListSortCondition;
				if (customListCondition != null)
					customListSortList = customListCondition.GetListString();

				IconSortCondition iconSortCondition = condition as IconSortCondition;
				if (iconSortCondition != null)
				{
					iconSetType = iconSortCondition.IconSet;
					iconSetId = iconSortCondition.IconIndex;
				}

				// The condition's ref is the column's sort region. On load, only that ref's first
				// column is used, and it is made relative to the table's first column. Color dxf
				// ids for the column come from the save manager.
				NamespaceDefinitions.SpreadsheetMLMain.WriteSortConditionElement(this, column.SortRegion.ToString(CellReferenceMode.A1, false, true, true), condition.SortDirection == SortDirection.Descending, condition.SortByValue, customListSortList, saveManager.GetColumnSortConditionDxfIds(column), iconSetType, iconSetId);
				this.XmlWriteManager.WriteEndElement();
			}

			this.XmlWriteManager.WriteEndElement();
		}

		//CT_TableStyleInfo
		private void SaveTableStyleInfo(WorksheetTable table)
		{
			// Writes the table style name and the first-column, last-column, banded-row and
			// banded-column flags. On load, any flag missing from the element becomes false.
			NamespaceDefinitions.SpreadsheetMLMain.WriteTableStyleInfoElement(this, table.Style.Name, table.DisplayFirstColumnFormatting, table.DisplayLastColumnFormatting, table.DisplayBandedRows, table.DisplayBandedColumns);
			this.XmlWriteManager.WriteEndElement();
		}

		/// <summary>
		/// Dispatches on the filter's runtime type; the first test that matches decides which
		/// element is written. A filter of none of these types leaves its filterColumn element with
		/// no child.
		/// </summary>
		private void SaveFilter(WorkbookSaveManagerExcel2007 saveManager, Filter filter)
		{
			FixedValuesFilter fixedValuesFilter = filter as FixedValuesFilter;
			if (fixedValuesFilter != null)
			{
				this.SaveFixedValuesFilter(fixedValuesFilter);
				return;
			}

			TopOrBottomFilter topOrBottomFilter = filter as TopOrBottomFilter;
			if (topOrBottomFilter != null)
			{
				this.SaveTopOrBottomFilter(topOrBottomFilter);
				return;
			}

			CustomFilter customFilter = filter as CustomFilter;
			if (customFilter != null)
			{
				this.SaveCustomFilter(saveManager, customFilter);
				return;
			}

			DynamicValuesFilter dynamicValuesFilter = filter as DynamicValuesFilter;
			if (dynamicValuesFilter != null)
			{
				this.SaveDynamicValuesFilter(dynamicValuesFilter);
				return;
			}

			var colorFilter = filter as IColorFilter;
			if (colorFilter != null)
			{
				this.SaveColorFilter(saveManager, colorFilter);
				return;
			}

			IconFilter iconFilter = filter as IconFilter;
			if (iconFilter != null)
			{
				this.SaveIconFilter(iconFilter);
				return;
			}
		}
		private void SaveFixedValuesFilter(FixedValuesFilter fixedValuesFilter)
		{
			// Writes a filters element carrying the include-blanks flag and calendar type. It
			// contains one filter child per display value, then one dateGroupItem per date group.
			NamespaceDefinitions.SpreadsheetMLMain.WriteFiltersElement(this, fixedValuesFilter.IncludeBlanks, Utilities.ToST_CalendarType(fixedValuesFilter.CalendarType));

			foreach (string entry in fixedValuesFilter.DisplayValues)
			{
				NamespaceDefinitions.SpreadsheetMLMain.WriteFilterElement(this, entry);
				this.XmlWriteManager.WriteEndElement();
			}

			foreach (FixedDateGroup fixedDateGroup in fixedValuesFilter.DateGroups)
			{
				ST_DateTimeGrouping dateTimeGroup = fixedDateGroup.DateTimeGrouping;
				// The year is always written, so year.Value below is never empty.
				ushort? year = (ushort) fixedDateGroup.Value.Year;
				ushort? month = null;
				ushort? day = null;
				ushort? hour = null;
				ushort? minute = null;
				ushort? second = null;
				// Each finer grouping sets its own part and then jumps to the next coarser case,
				// so every coarser part is written as well. For a Minute group, year, month, day,
				// hour and minute are set while second stays null. A type that matches no case,
				// such as a year-only group, writes the year alone.
				switch (fixedDateGroup.Type)
				{
					case FixedDateGroupType.Month:
						month = (ushort) fixedDateGroup.Value.Month;
						break;
					case FixedDateGroupType.Day:
						day = (ushort) fixedDateGroup.Value.Day;
						goto case FixedDateGroupType.Month;
					case FixedDateGroupType.Hour:
						hour = (ushort) fixedDateGroup.Value.Hour;
						goto case FixedDateGroupType.Day;
					case FixedDateGroupType.Minute:
						minute = (ushort) fixedDateGroup.Value.Minute;
						goto case FixedDateGroupType.Hour;
					case FixedDateGroupType.Second:
						second = (ushort) fixedDateGroup.Value.Second;
						goto case FixedDateGroupType.Minute;
				}
				// The date grouping kind is written as stored, separately from the fields filled
				// in above.
				NamespaceDefinitions.SpreadsheetMLMain.WriteDateGroupItemElement(this, dateTimeGroup, year.Value, month, day, hour, minute, second);
				this.XmlWriteManager.WriteEndElement();
			}
			this.XmlWriteManager.WriteEndElement();
		}
		private void SaveTopOrBottomFilter(TopOrBottomFilter topOrBottomFilter)
		{
			// A top10 element carries the count or percent value, the top/bottom and percent
			// flags, and the reference value. On load the value is truncated to an int, and a
			// missing reference value becomes 0.
			NamespaceDefinitions.SpreadsheetMLMain.WriteTop10Element(this, topOrBottomFilter.Value, topOrBottomFilter.IsTop, topOrBottomFilter.IsPercent, topOrBottomFilter.ReferenceValue);
			this.XmlWriteManager.WriteEndElement();
		}
		private void SaveCustomFilter(WorkbookSaveManagerExcel2007 saveManager, CustomFilter customFilter)
		{
			// The and flag is true only for ConditionalOperator.And. On load, false maps back to
			// Or.
			NamespaceDefinitions.SpreadsheetMLMain.WriteCustomFiltersElement(this, customFilter.ConditionalOperator == ConditionalOperator.And);

			// The first condition is always written; the second is written only when present.
			// CustomFilterContext keeps at most two conditions on load.
			this.SaveCustomFilterCondition(saveManager, customFilter.Condition1);
			if (customFilter.Condition2 != null)
				this.SaveCustomFilterCondition(saveManager, customFilter.Condition2);

			this.XmlWriteManager.WriteEndElement();
		}
		private void SaveCustomFilterCondition(WorkbookSaveManagerExcel2007 saveManager, CustomFilterCondition customFilterCondition)
		{
			ST_FilterOperator filterOperator;
			object value;
			// The condition supplies its own operator and value for saving.
			customFilterCondition.GetSaveValues(saveManager, out filterOperator, out value);

			// The value is turned into text with the invariant culture, so 1.5 is written as "1.5"
			// whatever the current culture is. On load, text that parses as a double becomes a
			// double again.
			NamespaceDefinitions.SpreadsheetMLMain.WriteCustomFilterElement(this, Convert.ToString(value, CultureInfo.InvariantCulture), filterOperator);
			this.XmlWriteManager.WriteEndElement();
		}

		private void SaveDynamicValuesFilter(DynamicValuesFilter dynamicValuesFilter)
		{
			var excelDocumentManager = this.ExcelDocumentManager;
			Workbook workbook = excelDocumentManager.Workbook;
			// Only the fields for the filter's subtype are filled: start and end for a date range,
			// average for an average filter. All other dynamic filters leave all three null.
			double? average = null;
			DateTime? start = null;
			DateTime? end = null;

			DateRangeFilter dateRangeFilter = dynamicValuesFilter as DateRangeFilter;
			AverageFilter averageFilter = dynamicValuesFilter as AverageFilter;
			if (dateRangeFilter != null)
			{
				start = dateRangeFilter.Start;
				end = dateRangeFilter.End;
			}
			else if (averageFilter != null)
				average = averageFilter.Average;

			// Under transitional conformance, the values go into two numeric slots. The first slot
			// holds the average, or else the start as a serial date. The second holds the end as a
			// serial date. A DateRangeFilter therefore writes the serials of Start and End, and an
			// AverageFilter writes its average with an empty second slot.
			if (excelDocumentManager.Conformance == ST_ConformanceClass.Transitional)
			{
				NamespaceDefinitions.SpreadsheetMLMain.WriteDynamicFilterElement(this,
				                                                                 dynamicValuesFilter.Type2007,
				                                                                 average ?? (start != null ? ExcelCalcValue.DateTimeToExcelDate(workbook, start.Value) : (double?)null),
			                                                                     end != null ? ExcelCalcValue.DateTimeToExcelDate(workbook, end.Value) : (double?)null);
			}
			else
				NamespaceDefinitions.SpreadsheetMLMain.WriteDynamicFilterElement(this, dynamicValuesFilter.Type2007, average, start, end);

			this.XmlWriteManager.WriteEndElement();
		}

		private void SaveColorFilter(WorkbookSaveManagerExcel2007 saveManager, IColorFilter colorFilter)
		{
			// The filter's color is stored as a new dxf in the save manager's list, and the
			// element records only its id. The flag tells cell fill apart from font color, and
			// LoadColorFilterElement uses it to choose between a fill filter and a font color
			// filter.
			uint dxfId = saveManager.AddDxf(saveManager.CreateDxf(colorFilter));
			NamespaceDefinitions.SpreadsheetMLMain.WriteColorFilterElement(this, dxfId, colorFilter.IsCellColorFilter);
			this.XmlWriteManager.WriteEndElement();
		}
		private void SaveIconFilter(IconFilter iconFilter)
		{
			// An icon filter writes its icon set and icon index.
			NamespaceDefinitions.SpreadsheetMLMain.WriteIconFilterElement(this, iconFilter.IconSet, iconFilter.IconIndex);
			this.XmlWriteManager.WriteEndElement();
		}

		private static void LoadAreaFormat<T>(ObjectModelExcelDocumentManager manager, WorksheetTableAreaFormatsCollection<T> areaFormats, T area, Func<T, CellFormatValue, bool> callback, string styleName, uint? dxfId)
		{
			// This overload is for areas with no separate border format.
			LoadAreaFormat(manager, areaFormats, area, callback, styleName, dxfId, null);
		}
		/// <summary>
		/// Turns style and dxf attributes back into an area format. A null or empty style name
		/// means no style; otherwise the name is looked up in the workbook's styles. Each dxf id
		/// indexes the load manager's dxf list and is cloned. The border values tell
		/// SetAreaFormatInfo which properties come from the border format.
		/// </summary>
		private static void LoadAreaFormat<T>(ObjectModelExcelDocumentManager manager, WorksheetTableAreaFormatsCollection<T> areaFormats, T area, Func<T, CellFormatValue, bool> callback, string styleName, uint? dxfId, uint? borderDxfId, params CellFormatValue[] borderValues)
		{
			Workbook workbook = manager.Workbook;
			WorkbookStyle style = null;
			if (string.IsNullOrEmpty(styleName) == false)
				style = workbook.Styles[styleName];

			WorksheetCellFormatData formatData = null;
			if (dxfId != null)
				formatData = manager.LoadManager.Dxfs[(int) dxfId.Value].CloneInternal();

			WorksheetCellFormatData borderFormat = null;
			if (borderDxfId != null)
				borderFormat = manager.LoadManager.Dxfs[(int) borderDxfId.Value].CloneInternal();

			manager.LoadManager.SetAreaFormatInfo(areaFormats, area, callback, style, formatData, borderFormat, borderValues);
		}

		private void SaveAreaFormat<T>(WorkbookSaveManagerExcel2007 saveManager, WorksheetTableAreaFormatsCollection<T> areaFormats, T area, out string styleAttributeName, out uint? dxfIdAttributeName)
		{
			uint? borderDxfIdAttributeName;
			// The border dxf id is discarded because the caller's area has no border attribute.
			this.SaveAreaFormat(saveManager, areaFormats, area, out styleAttributeName, out dxfIdAttributeName, out borderDxfIdAttributeName);
		}
		private void SaveAreaFormat<T>(WorkbookSaveManagerExcel2007 saveManager, WorksheetTableAreaFormatsCollection<T> areaFormats, T area, out string styleAttributeName, out uint? dxfIdAttributeName, out uint? borderDxfIdAttributeName, params CellFormatValue[] borderValues)
		{
			// Every output starts as null, and an output is set only when its part of the area
			// format exists.
			styleAttributeName = null;
			dxfIdAttributeName = null;
			borderDxfIdAttributeName = null;

			WorkbookStyle style;
			WorksheetCellFormatData formatData;
			WorksheetCellFormatData borderFormat;
			// The save manager splits the area format into a style, a main format and a
			// border-only format, using the given border values. It is the counterpart of
			// SetAreaFormatInfo on load.
			saveManager.GetAreaFormatInfo(areaFormats, area, out style, out formatData, out borderFormat, borderValues);

			if (style != null)
				styleAttributeName = style.Name;

			// Each format that exists is added to the save manager's dxf list, and its returned id
			// becomes the attribute value.
			if (formatData != null)
				dxfIdAttributeName = saveManager.AddDxf(formatData);

			if (borderFormat != null)
				borderDxfIdAttributeName = saveManager.AddDxf(borderFormat);
		}

		#region Static Load Element Methods

		/// <summary>
		/// Collects filters and sort conditions while a table's children load. In the table schema,
		/// autoFilter and sortState come before tableColumns, so the columns do not exist yet when
		/// these are read. OnLoaded attaches everything once the table element has closed.
		/// </summary>
		private class TableContext
		{
			private readonly WorksheetTable _table;
			/// <summary>
			/// Keyed by filterColumn colId, so a later filter for the same index replaces an
			/// earlier one. Created on first use.
			/// </summary>
			private Dictionary<int, Filter> _columnFilters;
			/// <summary>
			/// Holds sheet-level column indexes paired with conditions, in document order, which is
			/// the order they are added to the sort settings.
			/// </summary>
			private List<KeyValuePair<short, SortCondition>> _columnSortConditions;

			public TableContext(WorksheetTable table)
			{
				_table = table;
			}

			/// <summary>
			/// A null filter is dropped. This happens, for example, for a colorFilter without a dxf
			/// id or a customFilters element with no usable conditions.
			/// </summary>
			public void AddFilter(int columnIdex, Filter filter)
			{
				if (filter == null)
					return;

				if (_columnFilters == null)
					_columnFilters = new Dictionary<int, Filter>();

				_columnFilters[columnIdex] = filter;
			}

			public void AddSortCondition(short columnIndex, SortCondition sortCondition)
			{
				if (_columnSortConditions == null)
					_columnSortConditions = new List<KeyValuePair<short, SortCondition>>();

				_columnSortConditions.Add(new KeyValuePair<short, SortCondition>(columnIndex, sortCondition));
			}

			public void OnLoaded()
			{
				if (_columnFilters != null)
				{
					// Filter keys are indexes within the table. Any key outside the current column
					// range is skipped.
					foreach (KeyValuePair<int, Filter> kvp in _columnFilters)
					{
						int index = kvp.Key;
						// The index can be -1 in which case the filter is ignored.
						if (index >= 0 && _table.Columns.Count > index)
						{
							var column = _table.Columns[index];
							if (column != null)
							{
								Filter filter = kvp.Value;
								// The filter was built with no owner; it gets its owning column
								// before it is assigned.
								filter.SetOwner(column);
								column.Filter = filter;
							}
						}
					}
				}

				if (_columnSortConditions != null)
				{
					foreach (KeyValuePair<short, SortCondition> kvp in _columnSortConditions)
					{
						// Sort keys are absolute sheet column indexes, so the table's first column
						// is subtracted. For a table starting at sheet column index 2, a condition
						// on sheet column 3 maps to index 1, the table's second column.
						int index = kvp.Key - _table.WholeTableAddress.FirstColumnIndex;
						if (index >= 0 && _table.Columns.Count > index)
						{
							var column = _table.Columns[index];
							_table.SortSettings.SortConditions.Add(column, kvp.Value);
						}
					}
				}
			}
		}

		/// <summary>
		/// Holds the colId of the filterColumn being read and the filter built by its child
		/// element. Whichever child element assigns Filter last wins.
		/// </summary>
		private class FilterColumnElementContext
		{
			private readonly int columnIndex;
			private Filter filter;

			public FilterColumnElementContext(int columnIndex)
			{
				this.columnIndex = columnIndex;
			}

			public int ColumnIndex
			{
				get
				{
					return columnIndex;
				}
			}

			public Filter Filter
			{
				get
				{
					return filter;
				}

				set
				{
					filter = value;
				}
			}
		}

		/// <summary>
		/// Collects the conditions of one customFilters element, together with its and/or operator.
		/// </summary>
		private class CustomFilterContext
		{
			private readonly ConditionalOperator conditionalOperator;
			private CustomFilterCondition condition1;
			private CustomFilterCondition condition2;

			public CustomFilterContext(ConditionalOperator conditionalOperator)
			{
				this.conditionalOperator = conditionalOperator;
			}

			public void AddCondition(CustomFilterCondition condition)
			{
				// The first condition fills slot one and the second fills slot two; any further
				// conditions are dropped.
				if (condition1 == null)
				{
					condition1 = condition;
				}
				else if (condition2 == null)
				{
					condition2 = condition;
				}
			}

			public CustomFilter CreateFilter()
			{
				// With no conditions there is no filter. A single condition yields a filter whose
				// second condition is null.
				if (condition1 == null && condition2 == null)
					return null;
				return new CustomFilter(null, condition1, condition2, conditionalOperator);
			}
		}

		private static void LoadAutoFilterElement(XmlPartManagerBase partManager)
		{
			string filterRegion;
			// The filter region is read but not stored; the table's own regions are used instead.
			NamespaceDefinitions.SpreadsheetMLMain.ReadAutoFilterElement(partManager, out filterRegion);

			// The table is on the context stack only when LoadTableElement created one.
			WorksheetTable table = partManager.ContextStack.Get<WorksheetTable>();

			if (table != null && table.IsHeaderRowVisible)
			{
				// filter UI was visible
				table.IsFilterUIVisible = true;
			}
		}
		
		/// <summary>
		/// Requires the column pushed by LoadTableColumnElement; otherwise the element is ignored.
		/// </summary>
		private static void LoadCalculatedColumnFormulaElement(XmlPartManagerBase partManager)
		{
			var column = partManager.ContextStack.Get<WorksheetTableColumn>();
			if (column == null)
				return;

			string value;
			bool array;
			NamespaceDefinitions.SpreadsheetMLMain.ReadCalculatedColumnFormulaElement(partManager, out value, out array);

			var workbook = GetExcelDocumentManager(partManager).Workbook;
			// The formula is parsed with ParseCT_TableFormula, which adds the leading "=" that the
			// stored text lacks.
			column.SetColumnFormula(ParseCT_TableFormula(workbook, value, array), isFormulaFromMasterCell: false);
		}

		private static void LoadColorFilterElement(XmlPartManagerBase partManager)
		{
			FilterColumnElementContext context = partManager.ContextStack.Get<FilterColumnElementContext>();
			if (context == null)
				return;

			uint? dxfId;
			bool isCellColorFilter;
			// Only elements inside a filterColumn are handled, because the context check above
			// returns early otherwise.
			NamespaceDefinitions.SpreadsheetMLMain.ReadColorFilterElement(partManager, out dxfId, out isCellColorFilter);

			var excelDocumentManager = GetExcelDocumentManager(partManager);
			// A colorFilter with no dxfId carries no color, so no filter is made for it.
			if (dxfId == null)
				return;
			// The dxf id indexes the dxf list loaded from the styles part. The color filter is
			// built from that format entry.
			WorksheetCellFormatData colorInfo = excelDocumentManager.LoadManager.Dxfs[(int) dxfId.Value];
			if (isCellColorFilter)
				context.Filter = FillFilter.CreateFillFilter(null, colorInfo);
			else
				context.Filter = FontColorFilter.CreateFontColorFilter(null, colorInfo);
		}
		
		private static void LoadCustomFilterElement(XmlPartManagerBase partManager)
		{
			// Requires the CustomFilterContext pushed by the enclosing customFilters element.
			CustomFilterContext context = partManager.ContextStack.Get<CustomFilterContext>();
			if (context == null)
				return;

			string value;
			ST_FilterOperator filterOperator;
			NamespaceDefinitions.SpreadsheetMLMain.ReadCustomFilterElement(partManager, out value, out filterOperator);

			// Check to see if the number is a double and transform into a double.
			// 
			object filterValue;
			double val;
			// Only invariant-culture float syntax counts as a number. "1.5E3" becomes 1500.0,
			// while "1,000" or "10%" fail to parse and stay strings.
			if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out val))
				filterValue = val;
			else
				filterValue = value;

			// If no condition can be built for the operator and value, the element is skipped.
			CustomFilterCondition customFilterCondition = CustomFilterCondition.CreateCustomFilterCondition(filterOperator, filterValue);
			if (customFilterCondition != null)
				context.AddCondition(customFilterCondition);
		}
		
		private static void LoadCustomFiltersElement(XmlPartManagerBase partManager)
		{
			bool conditionalOperatorAnd;
			NamespaceDefinitions.SpreadsheetMLMain.ReadCustomFiltersElement(partManager, out conditionalOperatorAnd);

			// The pushed context is found by the customFilter children and by
			// LoadCustomFiltersEndElement.
			partManager.ContextStack.Push(new CustomFilterContext(conditionalOperatorAnd ? ConditionalOperator.And : ConditionalOperator.Or));
		}
		
		private static void LoadCustomFiltersEndElement(XmlPartManagerBase partManager)
		{
			FilterColumnElementContext columnContext = partManager.ContextStack.Get<FilterColumnElementContext>();
			CustomFilterContext customFilterContext = partManager.ContextStack.Get<CustomFilterContext>();
			// Both contexts must be present. If the context holds no conditions, CreateFilter
			// returns null, and TableContext later drops it.
			if (columnContext == null || customFilterContext == null)
				return;

			columnContext.Filter = customFilterContext.CreateFilter();
		}
		
		/// <summary>
		/// Requires the FixedValuesFilter pushed by LoadFiltersElement; otherwise the element is
		/// ignored.
		/// </summary>
		private static void LoadDateGroupItemElement(XmlPartManagerBase partManager)
		{
			FixedValuesFilter fixedValuesFilter = partManager.ContextStack.Get<FixedValuesFilter>();
			if (fixedValuesFilter == null)
				return;

			ST_DateTimeGrouping dateTimeGrouping;
			ushort year;
			ushort? month;
			ushort? day;
			ushort? hour;
			ushort? minute;
			ushort? second;
			NamespaceDefinitions.SpreadsheetMLMain.ReadDateGroupItemElement(partManager, out dateTimeGrouping, out year, out month, out day, out hour, out minute, out second);

			// Items that CreateFixedDateGroup cannot build come back null and are skipped.
			FixedDateGroup item = FixedDateGroup.CreateFixedDateGroup(dateTimeGrouping, year, month, day, hour, minute, second);
			if (item != null)
				fixedValuesFilter.DateGroups.Add(item);
		}
		
		private static void LoadDynamicFilterElement(XmlPartManagerBase partManager)
		{
			FilterColumnElementContext context = partManager.ContextStack.Get<FilterColumnElementContext>();
			if (context == null)
				return;

			var excelDocumentManager = GetExcelDocumentManager(partManager);
			WorkbookLoadManagerExcel2007 manager = excelDocumentManager.LoadManager;
			ST_DynamicFilterType type;
			// Conformance decides the attribute form, mirroring SaveDynamicValuesFilter. The
			// transitional form reads two numbers, and its factory also receives the load manager.
			if (partManager.DocumentManager.Conformance == ST_ConformanceClass.Transitional)
			{
				double? value;
				double? maxValue;
                NamespaceDefinitions.SpreadsheetMLMain.ReadDynamicFilterElement(partManager, out type, out value, out maxValue);

				context.Filter = DynamicValuesFilter.CreateDynamicValuesFilter(manager, null, type, value, maxValue);
			}
			else
			{
				double? average;
				DateTime? start;
				DateTime? end;
                // In the other form, the average, start and end are read as separate typed values.
                NamespaceDefinitions.SpreadsheetMLMain.ReadDynamicFilterElement(partManager, out type, out average, out start, out end);

				context.Filter = DynamicValuesFilter.CreateDynamicValuesFilter(null, type, average, start, end);
			}
		}
		
		private static void LoadFilterElement(XmlPartManagerBase partManager)
		{
			// need a filterbox context
			FixedValuesFilter context = partManager.ContextStack.Get<FixedValuesFilter>();
			if (context == null)
				return;

			string value;
			NamespaceDefinitions.SpreadsheetMLMain.ReadFilterElement(partManager, out value);

			// Each filter element adds one display value to the filter pushed by
			// LoadFiltersElement.
			context.DisplayValues.Add(value);
		}
		
		private static void LoadFilterColumnElement(XmlPartManagerBase partManager)
		{
			uint columnId;
			bool hiddenButton;
			bool showButton;
			// The button flags are read but do not affect the loaded filter.
			NamespaceDefinitions.SpreadsheetMLMain.ReadFilterColumnElement(partManager, out columnId, out hiddenButton, out showButton);

			// The pushed context collects the filter built by this filterColumn's child element.
			partManager.ContextStack.Push(new FilterColumnElementContext((int) columnId));
		}
		
		private static void LoadFilterColumnEndElement(XmlPartManagerBase partManager)
		{
			FilterColumnElementContext columnContext = partManager.ContextStack.Get<FilterColumnElementContext>();
			TableContext tableContext = partManager.ContextStack.Get<TableContext>();
			// Hands the finished filter to the table context. It is attached to a column only when
			// the table closes.
			if (columnContext != null && tableContext != null)
				tableContext.AddFilter(columnContext.ColumnIndex, columnContext.Filter);
		}
		
		private static void LoadFiltersElement(XmlPartManagerBase partManager)
		{
			FilterColumnElementContext context = partManager.ContextStack.Get<FilterColumnElementContext>();
			if (context == null)
				return;

			bool includeBlanks;
			ST_CalendarType calendarType;
			NamespaceDefinitions.SpreadsheetMLMain.ReadFiltersElement(partManager, out includeBlanks, out calendarType);

			// The filter is created with no owner. TableContext.OnLoaded sets the owner once the
			// columns exist.
			FixedValuesFilter item = new FixedValuesFilter(null) { CalendarType = Utilities.ToCalendarType(calendarType), IncludeBlanks = includeBlanks };
			// Assigned to the column context right away, while the filter and dateGroupItem
			// children still add to it through the stack.
			context.Filter = item;
			partManager.ContextStack.Push(item);
		}
		
		private static void LoadIconFilterElement(XmlPartManagerBase partManager)
		{
			FilterColumnElementContext context = partManager.ContextStack.Get<FilterColumnElementContext>();
			if (context == null)
				return;

			ST_IconSetType iconSet;
			uint? iconId;
			NamespaceDefinitions.SpreadsheetMLMain.ReadIconFilterElement(partManager, out iconSet, out iconId);

			// An icon filter with no owner; the icon id may be null.
			context.Filter = new IconFilter(null, iconSet, iconId);
		}
		
		private static void LoadSortConditionElement(XmlPartManagerBase partManager)
		{
			TableContext context = partManager.ContextStack.Get<TableContext>();
			if (context == null)
				return;

			string sortRef;
			bool descending;
			ST_SortBy sortBy;
			string customList;
			uint? iconSetId;
			ST_IconSetType rawIconSetType;
			uint? iconId;
			NamespaceDefinitions.SpreadsheetMLMain.ReadSortConditionElement(partManager, out sortRef, out descending, out sortBy, out customList, out iconSetId, out rawIconSetType, out iconId);

			// A condition without a ref cannot be tied to a column, so it is skipped.
			if (string.IsNullOrEmpty(sortRef))
				return;

			var excelDocumentManager = GetExcelDocumentManager(partManager);

			short sortByColumn;

			int dummy1;
			int dummy3;
			short dummy4;
			// Only the first column of the ref is kept. It is an absolute sheet column that
			// TableContext.OnLoaded makes relative to the table.
			Utilities.ParseRegionAddress(sortRef, excelDocumentManager.Workbook.CurrentFormat, CellReferenceMode.A1, CultureInfo.InvariantCulture, null, -1, out dummy1, out sortByColumn, out dummy3, out dummy4);

			SortDirection sortDirection = descending == false ? SortDirection.Ascending : SortDirection.Descending;
			SortCondition condition;
			switch (sortBy)
			{
				case ST_SortBy.CellColor:
					// For color sorts, the value read into iconSetId is passed together with the
					// load manager to the color condition factories.
					condition = FillSortCondition.CreateFillSortCondition(excelDocumentManager.LoadManager, iconSetId, sortDirection);
					break;
				case ST_SortBy.FontColor:
					condition = FontColorSortCondition.CreateFontColorSortCondition(excelDocumentManager.LoadManager, iconSetId, sortDirection);
					break;
				case ST_SortBy.Icon:
					condition = new IconSortCondition(rawIconSetType, iconId, sortDirection);
					break;
				case ST_SortBy.Value:
					if (customList == null)
						condition = new OrderedSortCondition(sortDirection);
					else
						condition = new CustomListSortCondition(sortDirection, customList.Split(','));
					break;
				// Any other sort kind produces no condition.
				default:
					return;
			}

			// The color factories can return null, and then nothing is added.
			if (condition == null)
				return;

			context.AddSortCondition((short)sortByColumn, condition);
		}
		
		private static void LoadSortStateElement(XmlPartManagerBase partManager)
		{
			WorksheetTable table = partManager.ContextStack.Get<WorksheetTable>();
			if (table == null)
				return;

			string sortRef;
			bool columnSort;
			bool caseSensitive;
			ST_SortMethod sortMethod;
			NamespaceDefinitions.SpreadsheetMLMain.ReadSortStateElement(partManager, out sortRef, out columnSort, out caseSensitive, out sortMethod);

			// Without a ref, the sort settings keep their current values.
			if (string.IsNullOrEmpty(sortRef))
				return;

			var sortSettings = table.SortSettings;
			sortSettings.CaseSensitive = caseSensitive;
			sortSettings.SortMethod = Utilities.ToSortMethod(sortMethod);
		}
		
		private static void LoadTableElement(XmlPartManagerBase partManager)
		{
			uint id;
			string name;
			string displayName;
			string comment;
			string @ref;
			ST_TableType tableType;
			uint headerRowCount;
			bool insertRow;
			bool insertRowShift;
			uint totalRowCount;
			bool totalsRowShown;
			bool published;
			uint? headerRowDxfId;
			uint? dataDxfId;
			uint? totalDxfId;
			uint? headerRowBorderDxfId;
			uint? tableBorderDxfId;
			uint? totalsRowBorderDxfId;
			string headerRowCellStyle;
			string dataCellStyle;
			string totalsRowCellStyle;
			uint? connectionId;

			// Reads every table attribute. Only worksheet tables with a ref go on to build a
			// WorksheetTable.
			NamespaceDefinitions.SpreadsheetMLMain.ReadTableElement(partManager, out id, out name, out displayName, out comment, out @ref, out tableType, out headerRowCount, out insertRow, out insertRowShift, out totalRowCount, out totalsRowShown, out published, out headerRowDxfId, out dataDxfId, out totalDxfId, out headerRowBorderDxfId, out tableBorderDxfId, out totalsRowBorderDxfId, out headerRowCellStyle, out dataCellStyle, out totalsRowCellStyle, out connectionId);

			ObjectModelExcelDocumentManager excelDocumentManager = GetExcelDocumentManager(partManager);
			Workbook workbook = excelDocumentManager.Workbook;

			// When no table is built, neither the table nor a TableContext is pushed. Every child
			// callback that needs them then finds nothing and returns.
			if (string.IsNullOrEmpty(@ref))
				return;

			if (tableType != ST_TableType.Worksheet)
				return;

			int currentRow;
			short currentColumn;
			int lastRow;
			short lastColumn;
			// The A1 ref gives the table's first and last rows and columns.
			Utilities.ParseRegionAddress(@ref, workbook.CurrentFormat, CellReferenceMode.A1, CultureInfo.InvariantCulture, null, -1, out currentRow, out currentColumn, out lastRow, out lastColumn);

			WorksheetTable worksheetTable = new WorksheetTable(name, id, currentRow, lastRow, currentColumn, lastColumn);
			// The new table is handed back as the part's loaded data.
			partManager.LoadedData = worksheetTable;

			worksheetTable.Comment = comment;
			// Only a count of exactly 1 makes a row visible; 0 or any other count hides it. The
			// same applies to the totals row.
			worksheetTable.IsHeaderRowVisible = headerRowCount == 1;
			worksheetTable.IsInsertRowVisible = insertRow;
			worksheetTable.IsTotalsRowVisible = totalRowCount == 1;
			worksheetTable.HasTotalsRowEverBeenVisible = totalsRowShown;
			worksheetTable.Name = name;
			worksheetTable.Published = published;
			// Starts as false. LoadAutoFilterElement sets it when an autoFilter element follows
			// and the header row is visible.
			worksheetTable.IsFilterUIVisible = false;
			worksheetTable.WereCellsShiftedToShowInsertRow = insertRowShift;

			// Mirrors SaveCore: the header row splits off its bottom border, the totals row its
			// top border, and the whole table all four outer sides with no style or main dxf.
			LoadAreaFormat(excelDocumentManager, worksheetTable.AreaFormats, WorksheetTableArea.DataArea, WorksheetTable.CanAreaFormatValueBeSet, dataCellStyle, dataDxfId);
			LoadAreaFormat(excelDocumentManager, worksheetTable.AreaFormats, WorksheetTableArea.HeaderRow, WorksheetTable.CanAreaFormatValueBeSet, headerRowCellStyle, headerRowDxfId, headerRowBorderDxfId, CellFormatValue.BottomBorderColorInfo, CellFormatValue.BottomBorderStyle);
			LoadAreaFormat(excelDocumentManager, worksheetTable.AreaFormats, WorksheetTableArea.TotalsRow, WorksheetTable.CanAreaFormatValueBeSet, totalsRowCellStyle, totalDxfId, totalsRowBorderDxfId, CellFormatValue.TopBorderColorInfo, CellFormatValue.TopBorderStyle);
			LoadAreaFormat(excelDocumentManager, worksheetTable.AreaFormats, WorksheetTableArea.WholeTable, WorksheetTable.CanAreaFormatValueBeSet, null, null, tableBorderDxfId, CellFormatValue.LeftBorderColorInfo, CellFormatValue.LeftBorderStyle, CellFormatValue.TopBorderColorInfo, CellFormatValue.TopBorderStyle, CellFormatValue.RightBorderColorInfo, CellFormatValue.RightBorderStyle, CellFormatValue.BottomBorderColorInfo, CellFormatValue.BottomBorderStyle);

			// The pushed objects are found by type later: TableContext by the filterColumn,
			// sortCondition and table-end callbacks, and the table by the column, sortState, style
			// and autoFilter callbacks.
			partManager.ContextStack.Push(new TableContext(worksheetTable));
			partManager.ContextStack.Push(worksheetTable);
		}
		
		private static void LoadTableEndElement(XmlPartManagerBase partManager)
		{
			TableContext context = partManager.ContextStack.Get<TableContext>();
			// Attaches the collected filters and sort conditions now that every tableColumn has
			// been read.
			if (context != null)
				context.OnLoaded();
		}
		
		private static void LoadTableColumnElement(XmlPartManagerBase partManager)
		{
			WorksheetTable table = partManager.ContextStack.Get<WorksheetTable>();
			if (table == null)
				return;

			uint colId;
			string uniqueName;
			string columnName;
			ST_TotalsRowFunction totalsRowFunction;
			string totalsRowLabel;
			uint? queryTableFieldId;
			uint? headerRowDxfId;
			uint? dataDxfId;
			uint? totalDxfId;
			string headerRowCellStyle;
			string dataCellStyle;
			string totalCellStyle;
			NamespaceDefinitions.SpreadsheetMLMain.ReadTableColumnElement(partManager, out colId, out uniqueName, out columnName, out totalsRowFunction, out totalsRowLabel, out queryTableFieldId, out headerRowDxfId, out dataDxfId, out totalDxfId, out headerRowCellStyle, out dataCellStyle, out totalCellStyle);

            // Returns without adding a column when the read manager's current element index is
            // negative.
            if (partManager.XmlReadManager.CurrentElementIndex < 0)
				return;

			ObjectModelExcelDocumentManager excelDocumentManager = GetExcelDocumentManager(partManager);
			// The column is inserted by its colId.
			WorksheetTableColumn column = table.InsertColumn(colId);
			column.Name = columnName;
			column.TotalLabel = totalsRowLabel;
			// The totals formula is first built from the totals-row function. A totalsRowFormula
			// child, read after this, replaces it.
			column.TotalFormula = excelDocumentManager.Workbook.GetTotalFormula(column, totalsRowFunction);

			LoadAreaFormat(excelDocumentManager, column.AreaFormats, WorksheetTableColumnArea.DataArea, WorksheetTableColumn.CanAreaFormatValueBeSet, dataCellStyle, dataDxfId);
			LoadAreaFormat(excelDocumentManager, column.AreaFormats, WorksheetTableColumnArea.HeaderCell, WorksheetTableColumn.CanAreaFormatValueBeSet, headerRowCellStyle, headerRowDxfId);
			LoadAreaFormat(excelDocumentManager, column.AreaFormats, WorksheetTableColumnArea.TotalCell, WorksheetTableColumn.CanAreaFormatValueBeSet, totalCellStyle, totalDxfId);

			// Pushed so the calculatedColumnFormula and totalsRowFormula children can find this
			// column.
			partManager.ContextStack.Push(column);
		}
		
		private static void LoadTableColumnsElement(XmlPartManagerBase partManager)
		{
			uint? count;
			// Only the count attribute is read. Columns are created one by one from the
			// tableColumn elements.
			NamespaceDefinitions.SpreadsheetMLMain.ReadTableColumnsElement(partManager, out count);
		}
		
		private static void LoadTableStyleInfoElement(XmlPartManagerBase partManager)
		{
			WorksheetTable context = partManager.ContextStack.Get<WorksheetTable>();
			if (context == null)
				return;

			string themeName;
            bool? textFirstColumn;
            bool? textLastColumn;
            bool? stripedRows;
            bool? stripedColumns;
            NamespaceDefinitions.SpreadsheetMLMain.ReadTableStyleInfoElement(partManager, out themeName, out textFirstColumn, out textLastColumn, out stripedRows, out stripedColumns);

			ObjectModelExcelDocumentManager excelDocumentManager = GetExcelDocumentManager(partManager);
			// The table style is looked up in the workbook by name.
			WorksheetTableStyle table = excelDocumentManager.Workbook.GetTableStyle(themeName);
			context.Style = table;
			// Missing flags default to false.
			context.DisplayBandedColumns = stripedColumns.GetValueOrDefault();
			context.DisplayBandedRows = stripedRows.GetValueOrDefault();
			context.DisplayFirstColumnFormatting = textFirstColumn.GetValueOrDefault();
			context.DisplayLastColumnFormatting = textLastColumn.GetValueOrDefault();
		}
		
		private static void LoadTop10Element(XmlPartManagerBase partManager)
		{
			FilterColumnElementContext context = partManager.ContextStack.Get<FilterColumnElementContext>();
			if (context == null)
				return;

			double val;
			bool isTop;
			bool isPercent;
			double? filterVal;
			NamespaceDefinitions.SpreadsheetMLMain.ReadTop10Element(partManager, out val, out isTop, out isPercent, out filterVal);

			// The percent and top flags select one of the top/bottom filter types.
			TopOrBottomFilterType filterType = TopOrBottomFilter.GetFilterType(isPercent, isTop);
			// The value is truncated toward zero, so 10.7 becomes 10. A missing reference value
			// becomes 0.
			context.Filter = new TopOrBottomFilter(null, filterType, (int) val, filterVal ?? 0);
		}
		
		private static void LoadTotalsRowFormulaElement(XmlPartManagerBase partManager)
		{
			var column = partManager.ContextStack.Get<WorksheetTableColumn>();
			if (column == null)
				return;

			string value;
			bool array;
			NamespaceDefinitions.SpreadsheetMLMain.ReadTotalsRowFormulaElement(partManager, out value, out array);

			var workbook = GetExcelDocumentManager(partManager).Workbook;
			// Replaces the formula that LoadTableColumnElement derived from the totals-row
			// function.
			column.TotalFormula = ParseCT_TableFormula(workbook, value, array);
		}

		/// <summary>
		/// Table formulas are stored without a leading "=", so one is added before parsing;
		/// "SUM(A1:A3)" is parsed as "=SUM(A1:A3)". The array flag picks ArrayFormula over Formula,
		/// and both use A1 references and the invariant culture.
		/// </summary>
		private static Formula ParseCT_TableFormula(Workbook workbook, string value, bool array)
		{
			if(array)
				return ArrayFormula.Parse("=" + value, CellReferenceMode.A1, workbook.CurrentFormat, CultureInfo.InvariantCulture);
			return Formula.Parse("=" + value, CellReferenceMode.A1, workbook.CurrentFormat, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Static counterpart of the ExcelDocumentManager property for the static load callbacks.
		/// It throws if the part manager's document manager is another type.
		/// </summary>
		private static ObjectModelExcelDocumentManager GetExcelDocumentManager(XmlPartManagerBase partManager)
		{
			return (ObjectModelExcelDocumentManager)partManager.DocumentManager;
		}
		#endregion Static Methods
		#endregion Methods
	}
}
