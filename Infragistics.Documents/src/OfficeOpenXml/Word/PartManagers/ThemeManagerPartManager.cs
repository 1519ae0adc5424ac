using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;

namespace Infragistics.Documents.OfficeOpenXml.Word.PartManagers
{
	/// <summary>
	/// Provides the basic functionality for all ThemeManager part managers.
	/// </summary>
	internal abstract class ThemeManagerPartManager : XmlPartManagerBase
	{
		#region Base Class Overrides

		#region ContentType

		// 13.3.7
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
			switch (application)
			{
				case OfficeApplication.Word:
					return DefaultPartName;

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
		public override bool IsNumbered { get { return false; } }
		#endregion //IsNumbered
		#endregion //Base Class Overrides

		#region Constants

		// 13.3.7
		/// <summary>
		/// The Office OpenXml package part 'content type' string.
		/// </summary>
		public const string ContentTypeValue = "application/vnd.openxmlformats-officedocument.themeManager+xml";

		#region DefaultPartName
		/// <summary>
		/// The theme manager part name that is located within the package ('/theme/theme/themeManager.xml').
		/// </summary>
		public const string DefaultPartName = "/theme/theme/themeManager.xml";
		#endregion //DefaultPartName

		// Important: Keep the strings 'const'
		// 13.3.7

		#region RelationshipTypeValueTransitional
		/// <summary>
		/// The Office OpenXml package part 'relationship type' string for the transitional file format (based on XmlConformanceClass).

		/// </summary>
		public const string RelationshipTypeValueTransitional = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument";
		#endregion //RelationshipTypeValueTransitional
		#region RelationshipTypeValueStrict
		/// <summary>
		/// The Office OpenXml package part 'relationship type' string for the strict file format (based on XmlConformanceClass).
		/// </summary>
		public const string RelationshipTypeValueStrict = "http://purl.oclc.org/ooxml/officeDocument/relationships/officeDocument";
		#endregion //RelationshipTypeValueStrict
		#endregion //Constants
	}
}
