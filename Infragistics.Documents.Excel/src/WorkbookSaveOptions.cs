/*
 * Holds the options for saving a workbook and passes an optional package factory to the shared
 * base.
 */
using Infragistics.Documents.Core.Packaging;

namespace Infragistics.Documents.Excel
{


    public class WorkbookSaveOptions : WorkbookOptionsBase
    {
        public WorkbookSaveOptions(IPackageFactory packageFactory = null) : base(packageFactory) { }
    } 
}
