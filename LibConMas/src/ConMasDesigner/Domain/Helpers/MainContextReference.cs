/*
 * Lets helpers read the designer's current lists, such as sheets, clusters, copies and masters,
 * through getter delegates registered by name. SetReference stores a Func under a key, and each
 * typed property looks up the delegate stored under its own property name. The property calls that
 * delegate on every read, so callers see whatever it returns at that moment, or null when nothing
 * was registered. The class also builds CheckerForClustersCombination instances tied to this
 * context and finds sheets and clusters by one-based sheet numbers.
 */
using ConMasDesigner.Domain.Entities;
using ConMasDesigner.Domain.Entities.EdgeOCRSettings;
using LibConMas.ImageDb;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ConMasDesigner.Domain.Helpers
{
    public class MainContextReference
    {
        /// <summary>
        /// Keys are the property names used by the getters below. Values are Func&lt;T&gt; stored
        /// as object, so the T given at registration must match the T a getter asks for.
        /// </summary>
        private Dictionary<string, object> _refsDictinary = new Dictionary<string, object>();

        public IList<TableData> TableDataList { get { return GetReference<IList<TableData>>(nameof(TableDataList))?.Invoke(); } }

        public IList<BlankReport> Sheets { get { return GetReference<IList<BlankReport>>(nameof(Sheets))?.Invoke(); } }

        public IList<ClusterNetwork> ClusterNetworks { get { return GetReference<IList<ClusterNetwork>>(nameof(ClusterNetworks))?.Invoke(); } }

        public IList<CarbonCopy> CarbonCopies { get { return GetReference<IList<CarbonCopy>>(nameof(CarbonCopies))?.Invoke(); } }

        public IList<MoveCopy> MoveCopies { get { return GetReference<IList<MoveCopy>>(nameof(MoveCopies))?.Invoke(); } }

        public IList<DeviceCodeDivide> DeviceCodes { get { return GetReference<IList<DeviceCodeDivide>>(nameof(DeviceCodes))?.Invoke(); } }

        public IList<CustomMaster> CustomMasters { get { return GetReference<IList<CustomMaster>>(nameof(CustomMasters))?.Invoke(); } }

        public IList<EdgeOCRCluster> EdgeOCRClusters { get { return GetReference<IList<EdgeOCRCluster>>(nameof(EdgeOCRClusters))?.Invoke(); } }

        public IList<NameParts> AutoTitles { get { return GetReference<IList<NameParts>>(nameof(AutoTitles))?.Invoke(); } }
        public IList<AutoNumberingParts> AutoNumberings { get { return GetReference<IList<AutoNumberingParts>>(nameof(AutoNumberings))?.Invoke(); } }

        public IEnumerable<ClusterIdentification>  VoiceRecognitionDictionaryClusters { get { return GetReference<IEnumerable<ClusterIdentification>>(nameof(VoiceRecognitionDictionaryClusters))?.Invoke(); } }
        /// <summary>
        /// Overwrites any earlier delegate under the same name and returns this, so registrations
        /// can be chained.
        /// </summary>
        public MainContextReference SetReference<T>(string name, Func<T> getObj)
        {
            _refsDictinary[name] = getObj;
            return this;
        }

        /// <summary>
        /// Returns null for an unknown name. If the delegate was registered with a different T, the
        /// cast throws InvalidCastException.
        /// </summary>
        public Func<T> GetReference<T>(string name)
        {
            if (_refsDictinary.ContainsKey(name))
                return (Func<T>)_refsDictinary[name];
            return null;
        }

        public CheckerForClustersCombination CreateChecker(ClusterIdentification clusterIdentification)
        {
            return new CheckerForClustersCombination(clusterIdentification, this);
            
        }

        /// <summary>
        /// BlankCluster.SheetNo is zero-based while ClusterIdentification.SheetNo is one-based, so
        /// a cluster on SheetNo 0 becomes identification SheetNo 1.
        /// </summary>
        public CheckerForClustersCombination CreateChecker(BlankCluster cluster)
        {
            ClusterIdentification clusterIdentification = new ClusterIdentification
            {
                SheetNo = cluster.SheetNo + 1,
                Index = cluster.Index
            };
            return CreateChecker(clusterIdentification);

        }
        
        public CheckerForClustersCombination CreateChecker()
        {
            return new CheckerForClustersCombination(this);
            
        }

        /// <summary>
        /// Compares SheetNo+1 with the one-based number, so identification SheetNo 2 finds the
        /// sheet whose SheetNo is 1. Returns null when no sheet matches. Sheets must be registered,
        /// because it is null otherwise.
        /// </summary>
        public BlankReport GetSheet(ClusterIdentification ClusterIdTuple)
        {
            return Sheets.FirstOrDefault(s => s.SheetNo+1 == ClusterIdTuple.SheetNo);
        }

        public BlankReport GetSheet(int sheetNo)
        {
            return Sheets.FirstOrDefault(s => s.SheetNo+1 == sheetNo);
           
        }

        /// <summary>
        /// Returns null when the sheet is missing or the sheet has no cluster with that Index.
        /// </summary>
        public BlankCluster GetCluster(ClusterIdentification ClusterIdTuple)
        {
            var sheet=GetSheet(ClusterIdTuple);
            if (sheet == null) return null;
            return sheet.Clusters.FirstOrDefault(c => c.Index == ClusterIdTuple.Index);
        }
    }
}
