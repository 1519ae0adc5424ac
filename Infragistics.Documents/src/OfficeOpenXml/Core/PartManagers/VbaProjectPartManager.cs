/*
 * Describes the binary macro project part for spreadsheet and word-processing packages. It gives
 * fixed answers for content type, part name, relationship type and numbering. The overrides are
 * sealed, so subclasses cannot change them.
 */
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;
using Infragistics.Documents.Package;

namespace Infragistics.Documents.OfficeOpenXml.Core.PartManagers
{
	internal abstract class VbaProjectPartManager : PartManagerBase
	{
		#region Constants
		public const string ContentTypeValue = "application/vnd.ms-office.vbaProject";

		public const string DefaultPartNameInExcel = "/xl/vbaProject.bin";
		public const string DefaultPartNameInWord = "/word/vbaProject.bin";

		public const string RelationshipTypeValueTransitional = "http://schemas.microsoft.com/office/2006/relationships/vbaProject";
		#endregion Constants


		#region ContentType
		public sealed override string ContentType
		{
			get { return ContentTypeValue; }
		}
		#endregion ContentType


		#region GetPartName

		/// <summary>
		/// Excel and Word each have their own fixed path; any other application gets null.
		/// </summary>
		public sealed override string GetPartName(OfficeApplication application)
		{
			switch (application)
			{
				case OfficeApplication.Excel:
					return DefaultPartNameInExcel;
				case OfficeApplication.Word:
					return DefaultPartNameInWord;
				default:
					return null;
			}
		}
		#endregion GetPartName


		#region GetRelationshipType
		
		/// <summary>
		/// Every conformance class, strict included, yields the same relationship type, because
		/// only one is defined.
		/// </summary>
		public sealed override string GetRelationshipType(ST_ConformanceClass conformance)
		{
			switch (conformance)
			{
				case ST_ConformanceClass.transitional:
					return RelationshipTypeValueTransitional;
				case ST_ConformanceClass.strict:
					return RelationshipTypeValueTransitional;
				default:
					return RelationshipTypeValueTransitional;
			}
		}
		#endregion GetRelationshipType


		#region IsNumbered
		
		/// <summary>
		/// Not numbered, so the part lives under the single fixed name rather than a numbered
		/// series.
		/// </summary>
		public sealed override bool IsNumbered
		{
			get { return false; }
		} 
		#endregion IsNumbered
	}
}
