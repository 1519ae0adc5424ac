/*
 * Save options that carry only the package factory handled by the base class.
 */
using Infragistics.Documents.Core.Packaging;

namespace Infragistics.Documents.Excel
{
	
	public class WorkbookSaveOptions: WorkbookOptionsBase
	{
		public WorkbookSaveOptions(IPackageFactory packageFactory = null) : base(packageFactory)
		{
		}
	}
}
