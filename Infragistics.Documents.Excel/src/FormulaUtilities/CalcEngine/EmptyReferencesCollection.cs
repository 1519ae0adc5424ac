/*
 * A read-only reference collection that never holds anything, shared through one static instance.
 * Both the generic and non-generic enumerators yield no items, so callers can iterate it without a
 * null check.
 */
#region Using directives

using System.Collections.Generic;
using Infragistics.Documents.Excel.Serialization;		// MD 7/31/08
using System.Security;
using Infragistics.Documents.Excel.Util;
using Infragistics.Documents.Excel.CalcEngine;
using Infragistics.Documents.Excel.Misc;

#endregion // Using directives

namespace Infragistics.Documents.Excel.FormulaUtilities.CalcEngine
{
	#region EmptyReferencesCollection

	//CDS NA 9.1 Excel Style Formulas
	/// <summary>
	/// An empty (readonly) references collection.
	/// </summary>
	internal class EmptyReferencesCollection : IExcelCalcReferenceCollectionEx
	{
		#region Constructor

		/// <summary>
		/// Private, so Instance is the only object of this type.
		/// </summary>
		private EmptyReferencesCollection()
		{}

		#endregion //Constructor

		#region Instance

		/// <summary>
		/// An empty (readonly) references instance.
		/// </summary>
		public readonly static EmptyReferencesCollection Instance = new EmptyReferencesCollection();

		#endregion //Instance

		#region GetEnumerator

		public IEnumerator<IExcelCalcReference> GetEnumerator()
		{
			// An iterator that ends at once, so every call returns a fresh enumerator with no
			// items.
			yield break;
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion //GetEnumerator
	}

	#endregion //EmptyReferencesCollection
}
