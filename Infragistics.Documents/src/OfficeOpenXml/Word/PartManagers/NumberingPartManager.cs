/*
 * Fixes the content type, default part name and relationship types of a WordprocessingML numbering
 * part for its subclasses. These members are sealed, so subclasses can't change them.
 */
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Core;

namespace Infragistics.Documents.OfficeOpenXml.Word.PartManagers
{
	internal abstract class NumberingPartManager : XmlPartManagerBase
	{
		#region Constants

		public const string ContentTypeValue = "application/vnd.openxmlformats-officedocument.wordprocessingml.numbering+xml";
		public const string DefaultPartName = "/word/numbering.xml";
		public const string RelationshipTypeValueTransitional = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/numbering";
		public const string RelationshipTypeValueStrict = "http://purl.oclc.org/ooxml/officeDocument/relationships/numbering";

		#endregion // Constants

		#region Public Properties

		public sealed override string ContentType
		{
			get { return ContentTypeValue; }
		}

		/// <summary>
		/// Only Word has a location for this part; any other application gets null.
		/// </summary>
		public sealed override string GetPartName( OfficeApplication application )
		{ 			 
			switch ( application )
			{
				case OfficeApplication.Word:
					return DefaultPartName;					
			}

			return null;
		}

		public sealed override string GetRelationshipType( ST_ConformanceClass conformance )
		{ 			 
			switch ( conformance )
			{
				case ST_ConformanceClass.transitional:
					return RelationshipTypeValueTransitional;					
				case ST_ConformanceClass.strict:
					return RelationshipTypeValueStrict;
			}

			// Any conformance value other than strict, including an unrecognized one, gets the
			// transitional relationship type.
			return RelationshipTypeValueTransitional;
		}
		
		/// <summary>
		/// Gets a value indicating whether the package part being managed is a numbered part. 
		/// </summary>
		public override bool IsNumbered 
		{
			// Not sealed, unlike the members above, so a subclass may override this.
			get { return false; }
		}

		#endregion // Public Properties
	}
}
