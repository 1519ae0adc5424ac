using System;
using Infragistics.Documents.Excel;
using Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords
{
	/// <summary>
	/// Defines an external workbook for ExcelDocument; Miscellaneous fields to support OLE and DDE connections
	/// </summary>
	/// <remarks>
	/// <p class="body">
	/// Every unique external document has its own EXTERNALBOOK record. A unique document is a different Excel file 
	/// (different reference to file even if it is the same file name in a different folder). In addition to having
	/// an EXTERNALBOOK record, each unique file (except for the AddIn Function list) will also be added to the EXTERNALSHEET record.
	/// </p> 
	/// <p class="body">
	/// The EXTERNALBOOK records that appear after the first one are only necessary if formulas from outside workbooks are used in the document.
	/// </p>
	/// </remarks>
	/// <seealso cref="EXTERNALSHEETRecord" />
	/// <seealso cref="EXTERNALNAMERecord" />
	internal class SUPBOOKRecord : Biff8RecordBase
	{
		#region Constants

		/// <summary>
		/// These values are read from the same field that otherwise holds the file name's length. A
		/// length equal to one of them marks the current workbook or the add-in function list, and
		/// no file name follows.
		/// </summary>
		private const int CurrentWorkbookID = 1025;
		private const int AddInFunctionListID = 14849;

		#endregion // Constants

		#region Methods

		#region Load Override
		public override void Load( WorkbookLoadManagerExcel2003 loadManager )
	{
			// If this is the first record of this type, it is used for internal references. 
			// Like all external (reference to another workbook), this will be the only SUPBOOK record
			// if the loaded workbook does not contain any cell formulas that reference another workbook.

			ushort externNamesCount = loadManager.CurrentRecordStream.ReadUInt16( );

				// cch
			ushort tabNameLength = loadManager.CurrentRecordStream.ReadUInt16( ); 

			WorkbookReferenceBase reference;

			if ( tabNameLength == CurrentWorkbookID )
			{
				// This record is a reference to the loaded workbook. This is a poor use of a record because it is possible
				// that a formula refers to both the loaded workbook and another referenced workbook.
				reference = loadManager.Workbook.CurrentWorkbookReference;
			}
			else if ( tabNameLength == AddInFunctionListID )
			{
				reference = loadManager.Workbook.AddInFunctionsWorkbookReference;
			}
			else
			{
			// This will be the file name
			string fileName = loadManager.CurrentRecordStream.ReadFormattedString( tabNameLength ).UnformattedString;
			// The stored name is decoded relative to the path of the file being loaded.
			fileName = Utilities.DecodeURL( loadManager.FilePath, fileName );

			// The worksheetNames are the names of the worksheets in the reference workbook if the user has set up links to the reference workbook
			string[] worksheetNames = new string[ externNamesCount ];

			for ( int i = 0; i < externNamesCount; i++ )
				worksheetNames[i] = loadManager.CurrentRecordStream.ReadFormattedString( LengthType.SixteenBit ).UnformattedString;

			reference = loadManager.Workbook.GetWorkbookReference( fileName );

				// Sheet names are kept only for a reference to another workbook. For other
				// reference kinds they are read and discarded, so the stream still advances past
				// them.
				if ( reference is ExternalWorkbookReference )
					// internal referenced worksheets/sheets can't be put in the model.
					( (ExternalWorkbookReference)reference ).WorksheetNames.AddRange( worksheetNames );
				}

			// References are added in file order. Their position in this list is assumed to be the
			// index later records use.
			loadManager.WorkbookReferences.Add( reference );

			// The cast yields null for the current workbook and add-in references.
			loadManager.PrepareForDataFromExternalWorkbook( reference as ExternalWorkbookReference );
		}
		#endregion // Load Override

		#region Save Override

		public override void Save( WorkbookSaveManagerExcel2003 saveManager )
		{
			WorkbookReferenceBase reference = saveManager.ContextStack.Get<WorkbookReferenceBase>( );

			if ( reference == null )
				return;

			if ( reference is CurrentWorkbookReference )
			{
				// For the current workbook, the first field holds the worksheet count, followed by
				// the marker value.
				saveManager.CurrentRecordStream.Write( (ushort)saveManager.Workbook.Worksheets.Count );
				saveManager.CurrentRecordStream.Write( (ushort)CurrentWorkbookID ); // some magic number - indicates current workbook reference
			}
			else if ( reference is AddInFunctionsWorkbookReference )
			{
				// The add-in list is written with a count of 1 ahead of its marker.
				saveManager.CurrentRecordStream.Write( (ushort)1 );
				saveManager.CurrentRecordStream.Write( (ushort)AddInFunctionListID ); // some magic number - indicates AddIn function list reference
			}
			else
			{
				// Any reference that is neither current nor add-in is treated as external. Another
				// kind of reference would make this cast null.
				ExternalWorkbookReference externalReference = reference as ExternalWorkbookReference;

			saveManager.CurrentRecordStream.Write( (ushort)externalReference.WorksheetNames.Count );
				saveManager.CurrentRecordStream.Write( Utilities.EncodeURL( externalReference.FileName ), LengthType.SixteenBit );

				foreach ( string worksheetName in externalReference.WorksheetNames )
					saveManager.CurrentRecordStream.Write( worksheetName, LengthType.SixteenBit );
			}
		}
		#endregion // Save Override

		#region Type
		public override BIFF8RecordType Type
		{
			get { return BIFF8RecordType.SUPBOOK; }
		}
		#endregion // Type

		#endregion // Methods
	}
}
