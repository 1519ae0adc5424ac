/*
 * Pairs a pivot cache id with the round-trip data of that cache's definition part; both are fixed
 * at construction.
 */
namespace Infragistics.Documents.Excel.Serialization
{
    internal class PivotCacheInfo
    {
        public readonly uint CacheId;
        public readonly RoundTripControlData PivotCacheDefinitionData;


        public PivotCacheInfo(RoundTripControlData pivotCacheDefinitionData, uint cacheId)
        {
            this.PivotCacheDefinitionData = pivotCacheDefinitionData;
            this.CacheId = cacheId;
        }
    }


}
