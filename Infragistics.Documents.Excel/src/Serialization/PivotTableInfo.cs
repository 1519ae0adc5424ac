/*
 * Holds a loaded pivot table as an unparsed structure, together with the round-trip data of the
 * pivot cache definition it uses; both are set once in the constructor.
 */
using Infragistics.Documents.OfficeOpenXml.Core;

namespace Infragistics.Documents.Excel.Serialization
{
    internal class PivotTableInfo
    {
        #region Members

        public readonly UnknownStructure PivotTableData;
        public readonly RoundTripControlData PivotCacheDefinitionData;

        #endregion Members


        public PivotTableInfo(UnknownStructure pivotTableData, RoundTripControlData pivotCacheDefinitionData)
        {
            this.PivotTableData = pivotTableData;
            this.PivotCacheDefinitionData = pivotCacheDefinitionData;
        }
    }

}
