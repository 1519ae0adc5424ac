/*
 * Supplies the fixed package facts for pivot table parts: a single content type, a part name under
 * the pivotTables folder given only for Excel, and a relationship type chosen by conformance
 * class. All overrides are sealed, so subclasses share these values unchanged.
 */
namespace Infragistics.Documents.OfficeOpenXml.Excel.PartManagers
{
    using System.Diagnostics.CodeAnalysis;
    using Infragistics.Documents.OfficeOpenXml.Core;
    using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

    [ExcludeFromCodeCoverage]
    internal abstract class PivotTablePartManager : XmlPartManagerBase
    {
        #region Constants

        /// <summary>
        /// The part name that GetPartName returns for Excel; every other application gets null.
        /// </summary>
        public const string BasePartNameInExcel = "/xl/pivotTables/pivotTable.xml";

        public const string ContentTypeValue = "application/vnd.openxmlformats-officedocument.spreadsheetml.pivotTable+xml";

        public const string RelationshipTypeValueTransitional = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/pivotTable";

        public const string RelationshipTypeValueStrict = "http://purl.oclc.org/ooxml/officeDocument/relationships/pivotTable";

        #endregion // Constants

        #region ContentType

		/// <summary>
		/// Gets the content type of the part to which this part manager is assigned.
		/// </summary>
        public sealed override string ContentType
        {
            get { return PivotTablePartManager.ContentTypeValue; }
        }

        #endregion // ContentType

        #region GetPartName

        /// <summary>
        /// Only Excel is given a pivot table part name; for any other application the result is
        /// null.
        /// </summary>
        public sealed override string GetPartName(OfficeApplication application)
        {
            switch (application)
            {
                case OfficeApplication.Excel:
                    return PivotTablePartManager.BasePartNameInExcel; 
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
            // The transitional and strict relationship URIs differ in host and path, so both are
            // spelled out rather than derived from one another.
            switch (conformance)
            {
                case ST_ConformanceClass.transitional:
                    return PivotTablePartManager.RelationshipTypeValueTransitional;
                case ST_ConformanceClass.strict:
                    return PivotTablePartManager.RelationshipTypeValueStrict;
                // An unsupported conformance value is reported through Utilities.DebugFail, and
                // the transitional URI is returned anyway.
                default:
                    Utilities.DebugFail("The specified conformance class is currently not supported by this application.");
                    return PivotTablePartManager.RelationshipTypeValueTransitional;
            }
        }

        #endregion // GetRelationshipType

        #region IsNumbered

        /// <summary>
        /// Reports true, the same as the table part manager; sealed, so subclasses keep it.
        /// </summary>
        public sealed override bool IsNumbered
        {
            get { return true; }
        }

        #endregion // IsNumbered
    }
}
