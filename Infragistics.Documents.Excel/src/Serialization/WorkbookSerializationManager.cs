/*
 * Holds the state shared while a workbook is saved or loaded: the workbook, the file path, and
 * lists of differential formats, fonts, workbook-level references and worksheet references. The
 * constructor creates every list empty. The properties hand out those same list instances, so
 * callers fill and read them in place. Derived managers override Dispose(bool) to free their own
 * resources, and both the finalizer and IDisposable.Dispose call it.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel.Serialization
{
	/// <summary>
	/// An object that encapsulates all of the data and data-related infrastructure
	/// required during the serialization and deserialization of a workbook.
	/// </summary>
	internal abstract class WorkbookSerializationManager : IDisposable
	{
		/// <summary>
		/// All six fields are readonly and set only in the constructor, so each list stays the same
		/// instance for the manager's lifetime and only its contents change.
		/// </summary>
		private readonly List<WorksheetCellFormatData> _dxfs;
		private readonly string _filePath;
		private readonly List<WorkbookFontData> _fonts;
		private readonly Workbook _workbook;
		private readonly List<WorkbookReferenceBase> _workbookReferences;
		private readonly List<WorksheetReference> _worksheetReferences;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="WorkbookSerializationManager"/> class.
		/// </summary>
		/// <param name="workbook">The workbook on which serialization is performed.</param>
		/// <param name="filePath">When used for serialization, the path to the serialized workbook file;
		/// otherwise, this value is ignored.</param>
		protected WorkbookSerializationManager( Workbook workbook, string filePath )
		{
			// Every list starts empty and non-null, so callers can add items without first
			// checking for null.
			this._dxfs = new List<WorksheetCellFormatData>( );
			// The path is stored as given, with no validation.
			this._filePath = filePath;
			this._fonts = new List<WorkbookFontData>( );
			this._workbookReferences = new List<WorkbookReferenceBase>( );
			this._worksheetReferences = new List<WorksheetReference>( );
			this._workbook = workbook;
		}

		#endregion Constructors

		#region Properties

		#region Public Properties

		#region Dxfs

		/// <summary>
		/// Modified differential formatting elements
		/// </summary>
		public List<WorksheetCellFormatData> Dxfs
		{
			// Returns the live list rather than a copy, so items added through one caller are seen
			// by every later reader of this property.
			get { return this._dxfs; }
		}

		#endregion Dxfs

		#region FilePath

		/// <summary>
		/// Gets the path to the file on which an operation is being performed.
		/// </summary>
		public string FilePath
		{
			get { return this._filePath; }
		}

		#endregion FilePath

		#region Fonts

		/// <summary>
		/// Collection of fonts in the styles part i.e. not from WorksheetFontCellFormat
		/// </summary>
		public List<WorkbookFontData> Fonts
		{
			get
			{
				return this._fonts;
			}
		}

		#endregion Fonts

		#region Workbook

		/// <summary>
		/// Gets the workbook that's being operated on.
		/// </summary>
		public Workbook Workbook
		{
			get { return this._workbook; }
		}

		#endregion Workbook

		#region WorkbookReferences

		/// <summary>
		/// Gets the collection of references to workbook-level objects.
		/// </summary>
		public List<WorkbookReferenceBase> WorkbookReferences
		{
			get { return this._workbookReferences; }
		}

		#endregion WorkbookReferences

		#region WorksheetReferences

		/// <summary>
		/// Gets the collection of references to worksheets within the workbook.
		/// </summary>
		public List<WorksheetReference> WorksheetReferences
		{
			get { return this._worksheetReferences; }
		}

		#endregion WorksheetReferences

		#endregion Public Properties

		#endregion Properties

		#region Base Class Overrides

		#region Dispose

        /// <summary>
        /// Destructor
        /// </summary>
        ~WorkbookSerializationManager()
        {
            // Passes false because other managed objects may already be finalized at this point,
            // so overrides should touch only unmanaged resources on this path.
            this.Dispose(false);
        }        

        /// <summary>
        /// Implemented explicitly, so callers reach it only through an IDisposable reference, such
        /// as a using statement.
        /// </summary>
        void IDisposable.Dispose()
        {
            // Suppressing finalization first means that once Dispose is called explicitly, the
            // finalizer never runs a second Dispose(false) pass.
            System.GC.SuppressFinalize(this);
            this.Dispose(true);
        }

        /// <summary>
        /// Releases the resources used by the instance.
        /// </summary>
        /// <param name="disposing">True if Dispose was explicitly called; false if the instance is being finalized.</param>
        protected virtual void Dispose( bool disposing )
        {

        } 

        #endregion Dispose

		#endregion Base Class Overrides
	}
}
