/*
 * Exception that carries the package part involved and a reason value alongside its message. Its
 * constructor is internal, so only this assembly can raise it.
 */
using System;
using Infragistics.Documents.Core;
using Infragistics.Documents.Core.Interactive;
using Infragistics.Documents.Core.Packaging;
using Infragistics.Documents.Excel;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.DrawingML;
using Infragistics.Documents.OfficeOpenXml.Excel;

namespace Infragistics.Documents.Excel.Serialization.Excel2007
{
	public class OpenPackagingNonConformanceException : Exception
	{
		IPackagePart packagePart;
		OpenPackagingNonConformanceExceptionReason reason;

		internal OpenPackagingNonConformanceException(string message,IPackagePart packagePart, OpenPackagingNonConformanceExceptionReason reason) : base(message)
		{
			this.packagePart = packagePart;
			this.reason = reason;
		}

		/// <summary>
		/// Returns the part given to the constructor, whatever that was.
		/// </summary>
		public IPackagePart IPackagePart
		{
			get
			{
				return this.packagePart;
			}
		}

		public OpenPackagingNonConformanceExceptionReason Reason
		{
			get
			{
				return this.reason;
			}
		}
	}
}
