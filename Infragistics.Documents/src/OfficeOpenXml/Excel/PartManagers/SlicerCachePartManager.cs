/*
 * Describes the slicer cache XML part of a spreadsheet package with fixed, sealed answers for
 * content type, numbered base part name and relationship type. As an XmlPartManagerBase subclass,
 * its concrete subclasses handle the part's XML content.
 */
using Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions;

namespace Infragistics.Documents.OfficeOpenXml.Excel.PartManagers
{
	internal abstract class SlicerCachePartManager : Core.PartManagers.XmlPartManagerBase
	{
		#region Constants
		public const string BasePartNameInExcel = "/xl/slicerCaches/slicerCache.xml";

		public const string ContentTypeValue = "application/vnd.ms-excel.slicerCache+xml";

		public const string RelationshipTypeValue = "http://schemas.microsoft.com/office/2007/relationships/slicerCache";
		#endregion


		#region ContentType
		public sealed override string ContentType
		{
			get { return ContentTypeValue; }
		}
		#endregion


		#region IsNumbered
		/// <summary>
		/// Marks the part as numbered, like the ActiveX part.
		/// </summary>
		public sealed override bool IsNumbered
		{
			get { return true; }
		} 
		#endregion


		#region GetPartName
		/// <summary>
		/// Only Excel has a path for this part; other applications get null.
		/// </summary>
		public sealed override string GetPartName(Core.OfficeApplication application)
		{
			switch (application)
			{
				case Core.OfficeApplication.Excel:
					return BasePartNameInExcel;
				default:
					return null;
			}
		} 
		#endregion


		#region GetRelationshipType
		/// <summary>
		/// Strict, transitional and any other value all return the same relationship type.
		/// </summary>
		public sealed override string GetRelationshipType(Core.ST_ConformanceClass conformance)
		{
			switch (conformance)
			{
				case Core.ST_ConformanceClass.transitional:
				case Core.ST_ConformanceClass.strict:
					return RelationshipTypeValue;
				default:
					return RelationshipTypeValue;
			}
		} 
		#endregion

	}
}
