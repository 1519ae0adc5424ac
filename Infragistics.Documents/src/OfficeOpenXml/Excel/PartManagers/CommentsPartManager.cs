/*
 * Supplies the fixed packaging facts for a spreadsheet comments part: its content type, its base
 * part name and the relationship type that links to it. The overrides are sealed, so subclasses
 * cannot change these values. A part name is given only for Excel, and the relationship type is
 * chosen by the document's conformance class.
 */
#pragma warning disable 1591
namespace Infragistics.Documents.OfficeOpenXml.Excel.PartManagers
#pragma warning restore 1591
{
	using Infragistics.Documents.OfficeOpenXml.Core;
	using Infragistics.Documents.OfficeOpenXml.Core.Packaging;
	using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
	using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;

#pragma warning disable 1591
	/// <summary>
	/// The class is abstract and has a protected constructor, so it is only ever created through a
	/// subclass.
	/// </summary>
	internal abstract class CommentsPartManager : XmlPartManagerBase
	{
		#region Constants

		#region BasePartName

		/// <summary>
		/// /xl/comments.xml
		/// </summary>
		public const string BasePartName = @"/xl/comments.xml";

		#endregion // BasePartName

		#region ContentType

		/// <summary>
		/// application/vnd.openxmlformats-officedocument.spreadsheetml.comments+xml
		/// </summary>
		public const string ContentTypeValue = @"application/vnd.openxmlformats-officedocument.spreadsheetml.comments+xml";

		#endregion // ContentType

		#region RelationshipType

		/// <summary>
		/// http://schemas.openxmlformats.org/officeDocument/2006/relationships/comments
		/// </summary>
		public const string RelationshipTypeValueTransitional = @"http://schemas.openxmlformats.org/officeDocument/2006/relationships/comments";

		/// <summary>
		/// http://purl.oclc.org/ooxml/officeDocument/relationships/comments
		/// </summary>
		public const string RelationshipTypeValueStrict = @"http://purl.oclc.org/ooxml/officeDocument/relationships/comments";



		#endregion // RelationshipType

		#endregion // Constants

		#region Methods

		#region Public Methods

		#region ContentType


		/// <summary>
		/// The content type for parts that are managed by this part manager
		/// </summary>
		public sealed override string ContentType
		{			
			get 
			{ 
				// Always the comments content type constant, whatever the application or
				// conformance.
				return ContentTypeValue; 
			}
		}



		#endregion // ContentType

		#region GetPartName

		/// <summary>
		/// Returns the part name based on the office application
		/// </summary>
		/// <param name="application">The office application</param>
		/// <returns>The part name for the given application</returns>
		public sealed override string GetPartName(OfficeApplication application)
		{
			// Only OfficeApplication.Excel has a comments part name here.
			switch (application)
			{
				case OfficeApplication.Excel:
					return BasePartName;
			}
			// Any other application gets null.
			return null;
		}

		#endregion // GetPartName

		#region GetRelationshipType

		/// <summary>
		/// Returns the relationship type for the document using this part manager based on conformance.
		/// </summary>
		/// <param name="conformance">The conformance of the document using this part manager</param>
		/// <returns>The relationship type</returns>
		public sealed override string GetRelationshipType(ST_ConformanceClass conformance)
		{
			switch (conformance)
			{
				case ST_ConformanceClass.transitional:
					return RelationshipTypeValueTransitional;
				case ST_ConformanceClass.strict:
					return RelationshipTypeValueStrict;
				// A conformance value other than transitional or strict falls back to the
				// Transitional relationship type.
				default:
					return RelationshipTypeValueTransitional;
			}
		}

		#endregion // GetRelationshipType

		#region IsNumbered

		/// <summary>
		/// Indicates whether the part managed by this part manager is numbered
		/// </summary>
		public sealed override bool IsNumbered { get { return true; } }



		#endregion // IsNumbered

		#endregion // Public Methods

		#region Constructor

		/// <summary>
		/// Creates a new part manager
		/// </summary>
		protected CommentsPartManager()
		{
		}
		#endregion // Constructor

		#endregion // Methods
	}
#pragma warning restore 1591
}
