/*
 * A list of workbook owners that is itself an owner. It starts with one owner, and the constructor
 * throws when that owner is null.
 */
using System;
using System.Collections.Generic;
using  Infragistics.Shared;

namespace Infragistics.Documents.Excel
{
	internal class WorkbookOwnerCollection : List<IWorkbookOwner>, IWorkbookOwner
	{
        #region Constructor
        internal WorkbookOwnerCollection( IWorkbookOwner firstOwner )
            : base( new IWorkbookOwner[] { firstOwner } )
		{
			if ( firstOwner == null )
				throw new ArgumentNullException( "firstOwner" );
		}
        #endregion
    }
}
