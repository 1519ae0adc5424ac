/*
 * Holds state shared by workbook load and save managers: the target workbook, the file path, and
 * lists of differential formats, fonts, workbook references and worksheet references. The
 * constructor creates each list empty, and each is exposed by reference so it can be filled in
 * place. Disposal follows the standard pattern: an explicit IDisposable.Dispose suppresses
 * finalization and calls Dispose(true), while the finalizer calls Dispose(false). The base
 * Dispose(bool) does nothing, so derived classes release their own resources by overriding it.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel.Serialization
{
    #region Using Directives

    using System.Runtime.ConstrainedExecution;
    using System.Security.Permissions; 

    #endregion // Using Directives

    internal abstract class WorkbookSerializationManager : IDisposable
    {
        #region Constructor

        protected WorkbookSerializationManager(Workbook workbook, string filePath)
        {
            this._dxfs = new List<WorksheetCellFormatData>();
            this._filePath = filePath;
            this._fonts = new List<WorkbookFontData>();
            this._workbookReferences = new List<WorkbookReferenceBase>();
            this._worksheetReferences = new List<WorksheetReference>();
            this._workbook = workbook;
        }

        ~WorkbookSerializationManager()
        {
            this.Dispose(false);
        }

        #endregion Constructor

        #region Members

        private readonly List<WorksheetCellFormatData> _dxfs;
        private readonly string _filePath;
        private readonly List<WorkbookFontData> _fonts;
        private readonly Workbook _workbook;
        private readonly List<WorkbookReferenceBase> _workbookReferences;
        private readonly List<WorksheetReference> _worksheetReferences;

        #endregion Members

        #region Properties

        #region Public

        public List<WorksheetCellFormatData> Dxfs
        {
            get { return this._dxfs; }
        }

        public string FilePath
        {
            get { return this._filePath; }
        }

        public List<WorkbookFontData> Fonts
        {
            get { return this._fonts; }
        }

        public Workbook Workbook
        {
            get { return this._workbook; }
        }

        public List<WorkbookReferenceBase> WorkbookReferences
        {
            get { return this._workbookReferences; }
        }

        public List<WorksheetReference> WorksheetReferences
        {
            get { return this._worksheetReferences; }
        }

        #endregion Public

        #endregion Properties

        #region Methods
        #region Disposal

        void IDisposable.Dispose()
        {
            // Finalization is suppressed before cleanup runs, so if Dispose(true) throws, the
            // finalizer will not try again.
            GC.SuppressFinalize(this);
            this.Dispose(true);
        }

        /// <summary>
        /// disposing is true when called from the explicit Dispose and false when called from the
        /// finalizer, where other managed objects must not be touched.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
        #endregion Disposal
        #endregion Methods
    }
}
