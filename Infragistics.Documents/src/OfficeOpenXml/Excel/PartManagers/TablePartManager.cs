/*
 * Supplies the fixed package facts for spreadsheet table parts: a single content type, a part name
 * given only for Excel, and a relationship type chosen by conformance class. Every override is
 * sealed, so subclasses inherit these values unchanged.
 */
namespace Infragistics.Documents.OfficeOpenXml.Excel.PartManagers
{
    using System.Diagnostics.CodeAnalysis;
    using Infragistics.Documents.OfficeOpenXml.Core;
    using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

    [ExcludeFromCodeCoverage]
    internal abstract class TablePartManager : XmlPartManagerBase
    {
        #region Constants

        /// <summary>
        /// The part name that GetPartName returns for Excel; no other application receives a name.
        /// </summary>
        public const string BasePartName = "/xl/tables/table.xml";

        public const string ContentTypeValue = "application/vnd.openxmlformats-officedocument.spreadsheetml.table+xml";

        public const string RelationshipTypeValueTransitional = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/table";

        public const string RelationshipTypeValueStrict = "http://purl.oclc.org/ooxml/officeDocument/relationships/table";

        #endregion // Constants

        #region ContentType

		/// <summary>
		/// Gets the content type of the part to which this part manager is assigned.
		/// </summary>
        public sealed override string ContentType
        {
            get { return TablePartManager.ContentTypeValue; }
        }

        #endregion // ContentType

        #region GetPartName

        /// <summary>
        /// Returns the table part name only for Excel; any other application gets null, which
        /// callers must be ready to handle.
        /// </summary>
        public sealed override string GetPartName(OfficeApplication application)
        {
            switch (application)
            {
                case OfficeApplication.Excel:
                    return TablePartManager.BasePartName; 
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
            // The transitional and strict URIs differ in host and path, not just in one segment,
            // so each is kept as its own constant.
            switch (conformance)
            {
                case ST_ConformanceClass.transitional:
                    return TablePartManager.RelationshipTypeValueTransitional;
                case ST_ConformanceClass.strict:
                    return TablePartManager.RelationshipTypeValueStrict;
                // An unknown conformance value is reported through Utilities.DebugFail, and the
                // transitional URI is returned anyway.
                default:
                    Utilities.DebugFail("The specified conformance class is currently not supported by this application.");
                    return TablePartManager.RelationshipTypeValueTransitional;
            }
        }

        #endregion // GetRelationshipType

        #region IsNumbered

        /// <summary>
        /// Reports true for every table part manager; being sealed, no subclass can change it.
        /// </summary>
        public sealed override bool IsNumbered
        {
            get { return true; }
        }

        #endregion // IsNumbered
    }
}
