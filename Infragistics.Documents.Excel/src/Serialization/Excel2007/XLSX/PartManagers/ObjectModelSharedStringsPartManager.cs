/*
 * Reads and writes the workbook's shared string table. On load, each si element starts as an empty
 * FormattedStringElement on the context stack, which the formatted-string callbacks registered by
 * ObjectModelCommonPartHelpers fill in. When the si closes, the string is added to the load
 * manager's SharedStringTable in the order the si elements appear. On save, the sst element is
 * opened with the save manager's counts, one si is written per shared string, and the sst element
 * is then closed.
 */
using Infragistics.Documents.Excel;
using Infragistics.Documents.OfficeOpenXml;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions;
using Infragistics.Documents.OfficeOpenXml.Excel.PartManagers;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	/// <summary>
	/// Performs loading/saving of a shared string table using an object model.
	/// </summary>
	internal sealed class ObjectModelSharedStringsPartManager : SharedStringsPartManager
	{
		#region Constructor

		private ObjectModelSharedStringsPartManager()
		{
			RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/si", LoadSiElement );
			RegisterOnChildrenLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/si", LoadSiEndElement );
			RegisterOnElementLoadedCallback( "http://purl.oclc.org/ooxml/spreadsheetml/main/sst", LoadSstElement );

			// Registered after the si and sst callbacks, so the helpers handle the runs and text
			// inside each si that LoadSiElement opened.
			ObjectModelCommonPartHelpers.RegisterFormattedStringElementCallbacks( this );
		}

		#endregion // Constructor

		#region Overrides

		#region SaveCore

		protected override void SaveCore( object context )
		{
			WorkbookSaveManagerExcel2007 saveManager = this.ExcelDocumentManager.SaveManager;
			// The counts are cast to uint for the sst attributes; the first is the total number of
			// string uses and the second is the number of distinct shared strings.
			SpreadsheetMLMain.WriteSstElement( this, ( uint )saveManager.TotalStringsUsedInDocument, ( uint )saveManager.TotalSharedStringCount );

			// Compute this once so we can avoid computing it on each string.
			bool removeCarriageReturns = saveManager.Workbook.ShouldRemoveCarriageReturnsOnSave;

			foreach ( StringElement sharedString in saveManager.GetSharedStrings() )
				this.SaveSiElement( saveManager, sharedString, removeCarriageReturns );

			// Closes the sst element opened by WriteSstElement, so it must come after every si has
			// been written.
			this.XmlWriteManager.WriteEndElement();
		}

		#endregion SaveCore

		#endregion	// Overrides

		#region Event Handlers

		#region LoadSiElement

		private static void LoadSiElement( XmlPartManagerBase partManager )
		{
			// Every si starts with empty text, so an si with no content still adds an entry and
			// keeps later table positions in step with the file.
			partManager.ContextStack.Push( new FormattedStringElement( StringElement.EmptyStringUTF8 ) );
		}

		#endregion LoadSiElement

		#region LoadSiEndElement

		private static void LoadSiEndElement( XmlPartManagerBase partManager )
		{
			FormattedStringElement element = partManager.ContextStack.Get<FormattedStringElement>();

			if ( element != null )
			{
				// If no formatting was applied, then add a non-formatted string element.
				StringElement stringElement = element;
				// A string without runs is stored as a plain StringElement, so it carries no
				// formatting object.
				if ( !element.HasFormatting )
					stringElement = new StringElement( stringElement.UnformattedStringUTF8 );

				// Strings are added in the order their si elements close.
				GetExcelDocumentManager( partManager ).LoadManager.SharedStringTable.Add( stringElement );
			}
		}

		#endregion LoadSiEndElement

		#region LoadSstElement

		private static void LoadSstElement( XmlPartManagerBase partManager )
		{
			uint? uniqueCount, count;
			SpreadsheetMLMain.ReadSstElement( partManager, out uniqueCount, out count );
		}

		#endregion LoadSstElement

		#endregion // Event Handlers

		#region Methods

		#region SaveSiElement

		private void SaveSiElement( WorkbookSaveManagerExcel2007 saveManager, StringElement element, bool removeCarriageReturns )
		{
			// Carriage returns are stripped per string before writing, using the workbook given by
			// the save manager.
			if ( removeCarriageReturns )
				element = element.RemoveCarriageReturns( saveManager.Workbook );

			// WriteSiElement is passed in as the writer for the enclosing element, and the helper
			// writes the string's content inside it.
			ObjectModelCommonPartHelpers.SaveFormattedStringElement( this, saveManager, element, SpreadsheetMLMain.WriteSiElement );
		}
		#endregion SaveSiElement

		#endregion // Methods

		#region Utility Properties

		public ObjectModelExcelDocumentManager ExcelDocumentManager { get { return GetExcelDocumentManager( this ); } }

		#endregion	// Utility Properties

		#region Utility Methods

		/// <summary>
		/// This is a hard cast, so it throws InvalidCastException for a part manager that belongs
		/// to another document manager type.
		/// </summary>
		private static ObjectModelExcelDocumentManager GetExcelDocumentManager( XmlPartManagerBase partManager )
		{
			return ( ObjectModelExcelDocumentManager )partManager.DocumentManager;
		}

		#endregion	// Utility Methods

		#region Static Instance

		public static readonly ObjectModelSharedStringsPartManager Instance = new ObjectModelSharedStringsPartManager();


		#endregion // Static Instance
	}
}
