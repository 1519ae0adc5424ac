/*
 * Describes the package part that holds an embedded ActiveX control. It answers the
 * PartManagerBase queries for content type, base part name, numbering and relationship type with
 * fixed values. The overrides are sealed, so concrete subclasses cannot change these answers.
 */
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;
using Infragistics.Documents.Package;

namespace Infragistics.Documents.OfficeOpenXml.Core.PartManagers
{
	internal abstract class ActiveXPartManager : PartManagerBase
	{
		#region Constants
		public const string BasePartNameInExcel = "/xl/activeX.xml";

		public const string ContentTypeValue = "application/vnd.ms-office.activeX+xml";

		public const string RelationshipTypeValueTransitional = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/control";

		public const string RelationshipTypeValueStrict = "http://purl.oclc.org/ooxml/officeDocument/relationships/control";
		#endregion


		#region ContentType
		public sealed override string ContentType
		{
			get { return ContentTypeValue; }
		}
        #endregion


		#region IsNumbered
		/// <summary>
		/// Marks the part as numbered, unlike the macro project part, which returns false.
		/// </summary>
		public sealed override bool IsNumbered
		{
			get { return true; }
		} 
		#endregion


		#region GetPartName
		/// <summary>
		/// Only Excel has a location for this part; every other application gets null.
		/// </summary>
		public sealed override string GetPartName(OfficeApplication application)
		{
			switch (application)
			{
				case OfficeApplication.Excel:
					return BasePartNameInExcel;
				default:
					return null;
			}
		} 
		#endregion


		#region GetRelationshipType
		/// <summary>
		/// Each conformance class has its own relationship type, and any unrecognised value falls
		/// back to the transitional one.
		/// </summary>
		public sealed override string GetRelationshipType(ST_ConformanceClass conformance)
		{
			switch (conformance)
			{
				case ST_ConformanceClass.transitional:
					return RelationshipTypeValueTransitional;
				case ST_ConformanceClass.strict:
					return RelationshipTypeValueStrict;
				default:
					return RelationshipTypeValueTransitional;
			}
		} 
		#endregion

	}
}
