/*
 * Supplies the fixed package facts for custom XML property parts: a content type, a part name
 * under the customXml folder given only for Excel, and a relationship type chosen by conformance
 * class. It derives from PartManagerBase rather than XmlPartManagerBase, unlike the table and
 * pivot table managers. All overrides are sealed.
 */
namespace Infragistics.Documents.OfficeOpenXml.Core.PartManagers
{
    using Infragistics.Documents.OfficeOpenXml.Core;
    using System.Diagnostics.CodeAnalysis;

    [ExcludeFromCodeCoverage]
    internal abstract class CustomXmlItemPropsPartManager : PartManagerBase
    {
        #region Constants

        /// <summary>
        /// The part name that GetPartName returns for Excel; it sits at the package root's
        /// customXml folder rather than under xl.
        /// </summary>
        public const string BasePartNameInExcel = "/customXml/itemProps.xml";

        public const string ContentTypeValue = "application/vnd.openxmlformats-officedocument.customXmlProperties+xml";

        public const string RelationshipTypeValueTransitional = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/customXmlProps";

        public const string RelationshipTypeValueStrict = "http://purl.oclc.org/ooxml/officeDocument/relationships/customXmlProps";

        #endregion // Constants

        #region ContentType

		/// <summary>
		/// Gets the content type of the part to which this part manager is assigned.
		/// </summary>
        public sealed override string ContentType
        {
            get { return CustomXmlItemPropsPartManager.ContentTypeValue; }
        }

        #endregion // ContentType

        #region GetPartName

        /// <summary>
        /// Only Excel is given a part name; any other application gets null.
        /// </summary>
        public sealed override string GetPartName(OfficeApplication application)
        {
            switch (application)
            {
                case OfficeApplication.Excel:
                    return CustomXmlItemPropsPartManager.BasePartNameInExcel; 
                default:
                    return null;
            }
        }

        #endregion // GetPartName

        #region GetRelationshipType

        /// <summary>
        /// Gets the value of the relationship type attribute that must be used
        /// when a part is added to the specified owning part type.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// It is possible that a part may have a different relationship type depending
        /// on the type of part to which it is added and so the specific type is specified
        /// to evaluate the proper relationship type.
        /// </para>
        /// </remarks>
        /// <param name="conformance">The conformance class to determine if it is transitional or strict.</param>
        public sealed override string GetRelationshipType(ST_ConformanceClass conformance)
        {
            switch (conformance)
            {
                case ST_ConformanceClass.transitional:
                    return CustomXmlItemPropsPartManager.RelationshipTypeValueTransitional;
                case ST_ConformanceClass.strict:
                    return CustomXmlItemPropsPartManager.RelationshipTypeValueStrict;
                default:
                    // An unsupported conformance value is reported through Utilities.DebugFail,
                    // and the transitional URI is returned anyway.
                    Utilities.DebugFail("The specified conformance class is currently not supported by this application.");
                    return CustomXmlItemPropsPartManager.RelationshipTypeValueTransitional;
            }
        }

        #endregion // GetRelationshipType

        #region IsNumbered

        /// <summary>
        /// Reports true, the same as the table and pivot table managers; sealed, so subclasses keep
        /// it.
        /// </summary>
        public sealed override bool IsNumbered
        {
            get { return true; }
        }

        #endregion // IsNumbered
    }
}
