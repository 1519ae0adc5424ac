/*
 * Wraps a workbook owner in a weak reference, so the wrapper doesn't keep that owner alive.
 */
using System;

namespace Infragistics.Documents.Excel
{
	internal class WeakWorkbookOwner : IWorkbookOwner
	{
		readonly System.WeakReference _owner;

		internal WeakWorkbookOwner( IWorkbookOwner owner )
		{
			_owner = new System.WeakReference( owner );
		}
	}
}
