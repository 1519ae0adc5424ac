// Stand-in for DevExpress.Spreadsheet.Workbook (DevExpress Docs, commercial): only the members the designer's
// Excel import (ExcelProcessorDevExpress) calls. The spreadsheet engine is not rebuilt: a workbook can be made,
// given services and disposed, but loading a document fails with NotSupportedException, so the import reports
// its error and stops before any sheet is read.
using System;
using System.Collections.Generic;
using System.IO;
using DevExpress.XtraPrinting;

namespace DevExpress.Spreadsheet
{
    public class Workbook : IWorkbook, IDisposable
    {
        readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public bool IsDisposed { get; private set; }

        public bool IsProtected { get { throw NoEngine(); } }

        public WorksheetCollection Worksheets { get { throw NoEngine(); } }

        public SheetCollection Sheets { get { throw NoEngine(); } }

        public DefinedNameCollection DefinedNames { get { throw NoEngine(); } }

        public DocumentSettings DocumentSettings { get { throw NoEngine(); } }

        public void AddService(Type serviceType, object serviceInstance)
        {
            services[serviceType] = serviceInstance;
        }

        public bool LoadDocument(string fileName)
        {
            throw NoEngine();
        }

        public bool LoadDocument(string fileName, DocumentFormat format)
        {
            throw NoEngine();
        }

        public void SaveDocument(string fileName)
        {
            throw NoEngine();
        }

        public void SaveDocument(string fileName, DocumentFormat format)
        {
            throw NoEngine();
        }

        public void ExportToPdf(Stream stream, PdfExportOptions options)
        {
            throw NoEngine();
        }

        public void ExportToPdf(string fileName, PdfExportOptions options)
        {
            throw NoEngine();
        }

        public void CalculateFull()
        {
            throw NoEngine();
        }

        public void Dispose()
        {
            services.Clear();
            IsDisposed = true;
        }

        static NotSupportedException NoEngine()
        {
            return new NotSupportedException("The spreadsheet engine is not available on this machine.");
        }
    }
}
