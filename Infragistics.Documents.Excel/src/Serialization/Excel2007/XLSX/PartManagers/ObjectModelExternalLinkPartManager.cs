/*
 * Writes and reads an external link part, which describes a workbook outside the one being saved
 * that formulas refer to. SaveCore turns the reference's file name into a relationship URI, then
 * writes the linked book's sheet names, defined names and cached cell values for each external
 * worksheet reference. Loading is driven by per-element callbacks that share state through the
 * context stack: externalBook pushes the workbook reference, sheetData the worksheet reference,
 * row the row's value cache and cell its cell type, so each nested callback finds what its parent
 * pushed. The current cell's column passes from the cell callback to the value callback in an
 * instance field.
 */
namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.IO;

	using Infragistics.Documents.Core.Collections;
	using Infragistics.Documents.Core.IO;
	using Infragistics.Documents.Core.Packaging;
	using Infragistics.Documents.Excel.Serialization;
	using Infragistics.Documents.Excel.FormulaUtilities;
	
	using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
	using Infragistics.Documents.OfficeOpenXml.Excel;
	using Infragistics.Documents.OfficeOpenXml.Excel.PartManagers;

	#region ObjectModelExternalLinkPartManager Class

	/// <summary>
	/// Like the other part managers it is used through the single static Instance, so the field
	/// below is shared by every load that uses this instance.
	/// </summary>
	internal sealed class ObjectModelExternalLinkPartManager : ExternalLinkPartManager
	{
		#region Constructor

		private ObjectModelExternalLinkPartManager()
		{
			// Together these callbacks handle the nesting externalLink, externalBook,
			// sheetNames/sheetName, sheetDataSet/sheetData/row/c/v; the defined-names callbacks
			// are added by the shared helper.
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.NamespaceURI, NamespaceDefinitions.SpreadsheetMLMain.ElementNames.Cell, LoadCellElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.NamespaceURI, NamespaceDefinitions.SpreadsheetMLMain.ElementNames.ExternalBook, LoadExternalBookElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.NamespaceURI, NamespaceDefinitions.SpreadsheetMLMain.ElementNames.ExternalLink, LoadExternalLinkElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.NamespaceURI, NamespaceDefinitions.SpreadsheetMLMain.ElementNames.Row, LoadRowElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.NamespaceURI, NamespaceDefinitions.SpreadsheetMLMain.ElementNames.SheetData, LoadSheetDataElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.NamespaceURI, NamespaceDefinitions.SpreadsheetMLMain.ElementNames.SheetDataSet, LoadSheetDataSetElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.NamespaceURI, NamespaceDefinitions.SpreadsheetMLMain.ElementNames.SheetName, LoadSheetNameElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.NamespaceURI, NamespaceDefinitions.SpreadsheetMLMain.ElementNames.SheetNames, LoadSheetNamesElement);
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.NamespaceURI, NamespaceDefinitions.SpreadsheetMLMain.ElementNames.V, LoadVElement);

			ObjectModelCommonPartHelpers.RegisterDefinedNamesElementCallbacks(this);
		}
		#endregion

		#region Fields

		/// <summary>
		/// Set by LoadCellElement from the cell's A1 reference and read by LoadVElement. It relies
		/// on each v element being read after its enclosing c element.
		/// </summary>
		private short _currentColumnIndex;

		#endregion Fields

		#region SaveCore

		/// <summary>
		/// The context must be an ExternalWorkbookReference; with anything else, including null,
		/// the method returns and writes nothing to the part.
		/// </summary>
		protected override void SaveCore(object context)
		{
			ExternalWorkbookReference externalWorkbookReference = context as ExternalWorkbookReference;
			if (externalWorkbookReference == null)
				return;

			ObjectModelExcelDocumentManager documentManager = this.ExcelDocumentManager;
			WorkbookSaveManagerExcel2007 saveManager = documentManager.SaveManager;
			Workbook workbook = saveManager.Workbook;
			// Separators are normalised to '/' and the path is escaped here, but the root checks
			// below use the original file name so they match the native save path.
			string fileNameRelative = Uri.EscapeUriString(externalWorkbookReference.FileName.Replace(Utilities.PathDirectorySeparatorChar, '/'));
			bool isFile = fileNameRelative.StartsWith("file://");
			Uri uri;
			if (isFile)
			{
				uri = new Uri(fileNameRelative, UriKind.Absolute);
			}
			else if (saveManager.FilePath != null)
			{
				// The linked file may be on a different root that the file being saved
				// Only try to deduce the releative path if they are on the same root.
				//
				if (Path.IsPathRooted(externalWorkbookReference.FileName) &&
					Path.GetPathRoot(externalWorkbookReference.FileName) != Path.GetPathRoot(saveManager.FilePath))
				{
					if (fileNameRelative.StartsWith("/"))
					{
						uri = new Uri(fileNameRelative, UriKind.RelativeOrAbsolute);
					}
					else
					{
						if (!isFile)
							fileNameRelative = fileNameRelative.Insert(0, "file:///");

						uri = new Uri(fileNameRelative, UriKind.Absolute);
					}
				}
				else
				{
					// When both paths share a root, or the linked name is not rooted, the link is
					// stored relative to the saved file's location.
					string uriString =
							PackageUtilities.GetRelativePath(saveManager.FilePath, externalWorkbookReference.FileName, Utilities.PathDirectorySeparatorChar, true);

					// Only one leading slash is dropped, so "//share/x.xlsx" becomes
					// "/share/x.xlsx" before it is escaped.
					if (uriString.StartsWith("//"))
						uriString = uriString.Substring(1);

					uri = new Uri(Uri.EscapeUriString(uriString), UriKind.RelativeOrAbsolute);
				}
			}
			else
			{
				if (Path.IsPathRooted(fileNameRelative))
				{
					if (!isFile)
						fileNameRelative = fileNameRelative.Insert(0, "file:///");
					uri = new Uri(fileNameRelative, UriKind.Absolute);
				}
				else
				uri = new Uri(fileNameRelative, UriKind.RelativeOrAbsolute);
			}

			// The external relationship holds the URI, and its id is the r:id value that
			// externalBook points to. LoadExternalBookElement resolves it back into a Uri through
			// GetRelationshipDataFromActivePart.
			string workbookRelId = documentManager.CreateExternalRelationship(uri, documentManager.GetExternalLinkPathRelationshipType());

			// <externalLink>
			NamespaceDefinitions.SpreadsheetMLMain.WriteExternalLinkElement(this);

			// <externalBook>
			NamespaceDefinitions.SpreadsheetMLMain.WriteExternalBookElement(this, workbookRelId);

			// <sheetNames>
			if (externalWorkbookReference.WorksheetNames.Count > 0)
			{
				NamespaceDefinitions.SpreadsheetMLMain.WriteSheetNamesElement(this);

				// <sheetName>
				foreach (string name in externalWorkbookReference.WorksheetNames)
				{
					NamespaceDefinitions.SpreadsheetMLMain.WriteSheetNameElement(this, name);
					this.XmlWriteManager.WriteEndElement();
				}

				// </sheetNames>
				this.XmlWriteManager.WriteEndElement();
			}

			// <definedNames>
			if (externalWorkbookReference.NamedReferences.Count > 0)
			{
				// Defined names go through the shared helper; its load side is registered in the
				// constructor.
				ObjectModelCommonPartHelpers.SaveDefinedNamesElement(this, externalWorkbookReference);
			}

			// <sheetDataSet>
			if (externalWorkbookReference.WorksheetNames.Count > 0)
			{
				NamespaceDefinitions.SpreadsheetMLMain.WriteSheetDataSetElement(this);

				// The loop index becomes the sheetData sheet id, so cached data stays tied to the
				// sheet name at the same position. References of other kinds are skipped, and
				// their index is then absent from sheetDataSet.
				for (int i = 0; i < externalWorkbookReference.WorksheetNames.Count; i++)
				{
					// We can only write worksheet references that are WorksheetReferenceExternal references.
					WorksheetReferenceExternal worksheetReferenceExternal = externalWorkbookReference.GetWorksheetReference(i) as WorksheetReferenceExternal;
					if (null != worksheetReferenceExternal)
					{
						// <sheetData>
						NamespaceDefinitions.SpreadsheetMLMain.WriteSheetDataElement(this, (uint)i, false);

						// <row>
						foreach (WorksheetReferenceExternal.RowValues rowValues in worksheetReferenceExternal.CachedRowValues)
						{
							// Row indexes are zero-based in memory and one-based in the file, so
							// RowIndex 0 is written as r="1".
							NamespaceDefinitions.SpreadsheetMLMain.WriteRowElement(this, (uint)(rowValues.RowIndex + 1));

							// <c> <v>
							foreach (KeyValuePair<short, object> kvp in rowValues.CachedValues)
							{
								ST_CellType cellType;
								string cellValue;
								WorkbookSaveManagerExcel2007.GetCellValueInfo(kvp.Value, out cellType, out cellValue);
								// Builds an A1 reference from the zero-based row and the column
								// key; the value text and its cell type come from
								// GetCellValueInfo.
								NamespaceDefinitions.SpreadsheetMLMain.WriteCellElement(this, CellAddress.GetCellReferenceString(rowValues.RowIndex, kvp.Key, workbook.CurrentFormat, true, true, -1, -1, false, CellReferenceMode.A1), cellType, 0);
								NamespaceDefinitions.SpreadsheetMLMain.WriteVElement(this, cellValue);
								// The first close ends v and the second ends c; the pair must stay
								// in this order because v is nested in c.
								this.XmlWriteManager.WriteEndElement();
								this.XmlWriteManager.WriteEndElement();
							}

							// Closes row after all of that row's cached cells.
							this.XmlWriteManager.WriteEndElement();
						}

						// </sheetData>
						this.XmlWriteManager.WriteEndElement();
					}
				}

				// </sheetDataSet>
				this.XmlWriteManager.WriteEndElement();
			}

			// </externalBook>
			this.XmlWriteManager.WriteEndElement();

			// </externalLink>
			this.XmlWriteManager.WriteEndElement();
		}
		#endregion SaveCore

		#region LoadElements

		#region LoadCellElement

		private static void LoadCellElement(XmlPartManagerBase partManager)
		{
			// Get the row values we are currently processing
			WorksheetReferenceExternal.RowValues rowValues = partManager.ContextStack.Get<WorksheetReferenceExternal.RowValues>();
			// Cells outside a row that has a value cache are ignored, for example rows under a
			// sheetData whose worksheet reference was not pushed.
			if (rowValues == null)
				return;

			// <cell>
			string cellReferenceString;
			ST_CellType cellType;
			uint valueIndex;
			NamespaceDefinitions.SpreadsheetMLMain.ReadCellElement(partManager, out cellReferenceString, out cellType, out valueIndex);

			ObjectModelExternalLinkPartManager filePartManager = (ObjectModelExternalLinkPartManager)partManager;
			int rowIndex;
			// Only the column is kept. The row was already fixed by the RowValues that the
			// enclosing row element pushed, so the parsed rowIndex is not used further.
			Utilities.ParseA1CellAddress(cellReferenceString, WorkbookFormat.Excel2007, CultureInfo.InvariantCulture, out filePartManager._currentColumnIndex, out rowIndex);

			// Push the cell type
			partManager.ContextStack.Push(cellType);
		}
		#endregion LoadCellElement

		#region LoadExternalBookElement

		private static void LoadExternalBookElement(XmlPartManagerBase partManager)
		{
			// <externalBook>
			string workbookRelId;
			NamespaceDefinitions.SpreadsheetMLMain.ReadExternalBookElement(partManager, out workbookRelId);

			// Get the relationship data
			ObjectModelExcelDocumentManager documentManager = GetExcelDocumentManager(partManager);
			// If the relationship id does not resolve to a Uri, nothing is pushed, and every
			// nested callback finds no reference and returns.
			Uri sourceWorkbookUri = documentManager.GetRelationshipDataFromActivePart(workbookRelId) as Uri;
			if (sourceWorkbookUri == null)
				return;

			// Get the reference
			WorkbookReferenceBase workbookReference = documentManager.Workbook.GetWorkbookReference(sourceWorkbookUri.ToString());
			// The reference is recorded with the load manager before the type check, so
			// non-external workbook references are also added to this list.
			documentManager.LoadManager.WorkbookReferences.Add(workbookReference);
			ExternalWorkbookReference externalWorkbookReference = workbookReference as ExternalWorkbookReference;
			if (externalWorkbookReference == null)
				return;

			// Save the reference
			partManager.LoadedData = externalWorkbookReference;

			// Push it as something to time out after </externalLink>
			partManager.ContextStack.Push(externalWorkbookReference);
		}
		#endregion LoadExternalBookElement

		#region LoadExternalLinkElement

		private static void LoadExternalLinkElement(XmlPartManagerBase partManager)
		{
			// <externalLink>
			// Nothing to do here
		}
		#endregion LoadExternalLinkElement

		#region LoadRowElement

		private static void LoadRowElement(XmlPartManagerBase partManager)
		{
			// Find the current worksheet reference
			WorksheetReferenceExternal worksheetReference = partManager.ContextStack.Get<WorksheetReferenceExternal>();
			// Without a worksheet reference on the stack, from a missing or unmatched sheetData,
			// the row's cells have no RowValues to find and are skipped.
			if (worksheetReference == null)
				return;

			// <row>
			uint rowIndex;
			// The row attribute is one-based, so one is taken off before GetRowValues, matching
			// save writing RowIndex + 1.
			NamespaceDefinitions.SpreadsheetMLMain.ReadRowElement(partManager, out rowIndex);

			// Push the row data
			partManager.ContextStack.Push(worksheetReference.GetRowValues((int)rowIndex - 1));
		}
		#endregion LoadRowElement

		#region LoadSheetDataElement

		private static void LoadSheetDataElement(XmlPartManagerBase partManager)
		{
			// Find the Workbook Reference
			ExternalWorkbookReference externalWorkbookReference = partManager.ContextStack.Get<ExternalWorkbookReference>();
			if (externalWorkbookReference == null)
				return;

			// Get the worksheet reference
			uint worksheetIndex;
			bool refreshError;
			NamespaceDefinitions.SpreadsheetMLMain.ReadSheetDataElement(partManager, out worksheetIndex, out refreshError);
			// The sheetId attribute indexes the worksheet references by position, the same index
			// SaveCore wrote from its loop.
			WorksheetReferenceSingle worksheetReference = externalWorkbookReference.GetWorksheetReference((int)worksheetIndex);

			// Push it as something to time out after </sheetData>
			partManager.ContextStack.Push(worksheetReference);
		}
		#endregion LoadSheetDataElement

		#region LoadSheetDataSetElement

		private static void LoadSheetDataSetElement(XmlPartManagerBase partManager)
		{
			// <sheetDataSet>
			// Nothing to do here
		}
		#endregion LoadSheetDataSetElement

		#region LoadSheetNameElement

		private static void LoadSheetNameElement(XmlPartManagerBase partManager)
		{
			// Find the Workbook Reference
			ExternalWorkbookReference externalWorkbookReference = partManager.ContextStack.Get<ExternalWorkbookReference>();
			if (externalWorkbookReference == null)
				return;

			// <sheetName>
			string name;
			NamespaceDefinitions.SpreadsheetMLMain.ReadSheetNameElement(partManager, out name);
			// Names are appended in document order, which rebuilds the list that SaveCore wrote in
			// the same order.
			externalWorkbookReference.WorksheetNames.Add(name);
		}
		#endregion LoadSheetNameElement

		#region LoadSheetNamesElement

		private static void LoadSheetNamesElement(XmlPartManagerBase partManager)
		{
			// <sheetNames>
			// Nothing to do here
		}
		#endregion LoadSheetNamesElement

		#region LoadVElement

		private static void LoadVElement(XmlPartManagerBase partManager)
		{
			// Get the row values we are currently processing
			WorksheetReferenceExternal.RowValues rowValues = partManager.ContextStack.Get<WorksheetReferenceExternal.RowValues>();
			if (rowValues == null)
				return;

			// <v>
			ObjectModelExternalLinkPartManager filePartManager = (ObjectModelExternalLinkPartManager)partManager;
			// The helper turns the v text into a value, given the cell's column. It is stored
			// under that same column in the current row's cache, so a following c element
			// overwrites the column before its own v is read.
			object value = ObjectModelCommonPartHelpers.LoadVElementHelper(partManager, filePartManager._currentColumnIndex);

			rowValues.SetCachedValue(filePartManager._currentColumnIndex, value);
		}
		#endregion LoadVElement

		#endregion LoadElements

		#region ExcelDocumentManager
		public ObjectModelExcelDocumentManager ExcelDocumentManager
		{
			get { return GetExcelDocumentManager(this); }
		}

		/// <summary>
		/// Casts the part manager's document manager; any other document manager type makes the
		/// cast throw InvalidCastException.
		/// </summary>
		private static ObjectModelExcelDocumentManager GetExcelDocumentManager(XmlPartManagerBase partManager)
		{
			return (ObjectModelExcelDocumentManager)partManager.DocumentManager;
		}
		#endregion //ExcelDocumentManager

		#region Constants

		/// <summary>
		/// The single shared instance; constructing it registers all load callbacks once.
		/// </summary>
		public static readonly ObjectModelExternalLinkPartManager Instance = new ObjectModelExternalLinkPartManager();

		#endregion Constants

	}

	#endregion ObjectModelExternalLinkPartManager Class
}
