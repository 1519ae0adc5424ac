/*
 * Supplies the fixed package facts for the extended document properties part: its content type, a
 * single part name used for every application, and a relationship type chosen by conformance
 * class. Unlike the table managers, this part is reported as not numbered. All overrides are
 * sealed.
 */
namespace Infragistics.Documents.OfficeOpenXml.Core.PartManagers
{
    using System.Diagnostics.CodeAnalysis;

    [ExcludeFromCodeCoverage]
    internal abstract class ExtendedPropertiesPartManager : XmlPartManagerBase
    {
        #region Constants

        public const string ContentTypeValue = "application/vnd.openxmlformats-officedocument.extended-properties+xml";
        /// <summary>
        /// Returned for every application, so all three package kinds place this part at the same
        /// path.
        /// </summary>
        public const string DefaultPartName = "/docProps/app.xml";

        /// <summary>
        /// The strict URI spells the last segment extendedProperties while the transitional one
        /// uses extended-properties, so neither can be built from the other by swapping the host.
        /// </summary>
        private const string RelationshipTypeValueTransitional = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/extended-properties";
        private const string RelationshipTypeValueStrict = "http://purl.oclc.org/ooxml/officeDocument/relationships/extendedProperties";

        #endregion // Constants

        #region Base Class Overrides

        #region ContentType

		/// <summary>
		/// Gets the content type of the part to which this part manager is assigned.
		/// </summary>
        public sealed override string ContentType
        {
            get { return ExtendedPropertiesPartManager.ContentTypeValue; }
        }

        #endregion // ContentType

        #region GetPartName

        /// <summary>
        /// The application argument is ignored; for example Excel and Word both get
        /// DefaultPartName.
        /// </summary>
        public sealed override string GetPartName(OfficeApplication application)
        {
            return ExtendedPropertiesPartManager.DefaultPartName;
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
                    return ExtendedPropertiesPartManager.RelationshipTypeValueTransitional;
                case ST_ConformanceClass.strict:
                    return ExtendedPropertiesPartManager.RelationshipTypeValueStrict;
                default:
                    // An unsupported conformance value is reported through Utilities.DebugFail,
                    // and the transitional URI is returned anyway.
                    Utilities.DebugFail("The specified conformance class is currently not supported by this application.");
                    return ExtendedPropertiesPartManager.RelationshipTypeValueTransitional;
            }
        }

        #endregion // GetRelationshipType

        #region IsNumbered

        /// <summary>
        /// Reports false, unlike the table, pivot table and custom XML property managers, which
        /// report true.
        /// </summary>
        public sealed override bool IsNumbered
        {
            get { return false; }
        }

        #endregion // IsNumbered

        #endregion // Base Class Overrides
    }
}
