/*
 * Describes the binary ActiveX control part: its content type, its relationship type and, for
 * spreadsheets only, its fixed part name. Each of these members is sealed, so subclasses cannot
 * change them.
 */
namespace Infragistics.Documents.OfficeOpenXml.Core.PartManagers
{
	internal abstract class ActiveXBinaryPartManager : PartManagerBase
	{
		public const string BasePartNameInExcel = "/xl/activeX.bin";
		public const string ContentTypeValue = @"application/vnd.ms-office.activeX";
		public const string RelationshipTypeValueTransitional = @"http://schemas.microsoft.com/office/2006/relationships/activeXControlBinary";
		public const string RelationshipTypeValueStrict = @"http://schemas.microsoft.com/office/2006/relationships/activeXControlBinary";

		public sealed override string ContentType
		{
			get { return ContentTypeValue; }
		}

		public sealed override string GetPartName(OfficeApplication application)
		{
			// Only Excel gets a part name. Every other application gets null.
			switch (application)
			{
				case OfficeApplication.Excel:
					return BasePartNameInExcel;
				default:
					return null;
			}
		}

		public sealed override string GetRelationshipType(ST_ConformanceClass conformance)
		{
			// Both constants hold the same URI, so every conformance class, including unlisted
			// ones, gets the same relationship type.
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

		public sealed override bool IsNumbered { get { return true; } }
	}
}
