using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;

namespace Infragistics.Documents.OfficeOpenXml.Excel.PartManagers
{
	/// <summary>
	/// Provides the basic functionality for all CtrlProp part managers.
	/// </summary>
	internal abstract class CtrlPropPartManager : PartManagerBase
	{
		#region Base Class Overrides

		#region ContentType
		/// <summary>
		/// Gets the content type of the relationship.
		/// </summary>
		public sealed override string ContentType
		{
			get { return ContentTypeValue; }
		}
		#endregion //ContentType

		#region GetPartName
		/// <summary>
		/// Returns the relative name for the part within a package for the specified application.
		/// </summary>
		/// <param name="application">The office application.</param>
		/// <returns>The path to the part for the relationship or null if the relationship type is not supported.</returns>
		public sealed override string GetPartName(OfficeApplication application)
		{
			// in xlsx, this is in the xl folder
			switch (application)
			{
				case OfficeApplication.Excel:
					return BasePartNameInExcel;

				default:
					{
						Utilities.DebugFail(string.Format("Part not supported for {0}", application));
						return null;
					}
			}
		}
		#endregion //GetPartName

		#region GetRelationshipType
		/// <summary>
		/// Indicates the relationship type for the specified conformance.
		/// </summary>
		/// <param name="conformance">The <see cref="ST_ConformanceClass"/>.</param>
		/// <returns>The relationship type.</returns>
		public sealed override string GetRelationshipType(ST_ConformanceClass conformance)
		{
			switch (conformance)
			{
				case ST_ConformanceClass.transitional:
					return RelationshipTypeValueTransitional;

				case ST_ConformanceClass.strict:
					return RelationshipTypeValueStrict;

				default:
					Utilities.DebugFail();
					return RelationshipTypeValueTransitional;
			}
		}
		#endregion //GetRelationshipType

		#region IsNumbered
		/// <summary>
		/// Indicates if the part name should include a numeric identifier.
		/// </summary>
		/// <remarks>
		/// <para class="body">Most Office OpenXml packages may contain multiple instances of a part and consecutive numbers are appended to the part name. This property
		/// indicates if the numbers should be applied when generating the part names.</para>
		/// </remarks>
		public sealed override bool IsNumbered { get { return true; } }
		#endregion //IsNumbered
		#endregion //Base Class Overrides

		#region Constants

		// 11.3.2

		#region BasePartNameInExcel
		/// <summary>
		/// The control properties part name (in Excel).
		/// </summary>
		public const string BasePartNameInExcel = "/xl/ctrlProp.xml";
		#endregion //BasePartNameInExcel

		// 11.3.2
		/// <summary>
		/// The Office OpenXml package part content type string.
		/// </summary>
		public const string ContentTypeValue = "application/vnd.ms-excel.controlproperties+xml";

		// Important: Keep the strings 'const'
		// 11.3.2

		#region RelationshipTypeValueTransitional
		/// <summary>
		/// The Office OpenXml package part 'relationship type' string for the transitional SpreadsheetML file format (based on XmlConformanceClass).

		/// </summary>
		public const string RelationshipTypeValueTransitional = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/ctrlProp";
		#endregion //RelationshipTypeValueTransitional
		#region RelationshipTypeValueStrict
		/// <summary>
		/// The Office OpenXml package part 'relationship type' string for the strict SpreadsheetML file format (based on XmlConformanceClass).
		/// </summary>
		/// <remarks>Intentionally the same for strict and transitional. We don't have a strict namespace and we used to support loading and saving
		/// strict files with the transitional namespace above and if we don't export with transitional for this part then no relationships
		/// will be exported since we use this part to determine the relationship id for this part.</remarks>
		public const string RelationshipTypeValueStrict = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/ctrlProp";
		#endregion //RelationshipTypeValueStrict
		#endregion //Constants
	}
}
