/*
 * A cluster that can be chosen as an output target, with its index, name and type; rows sort by
 * index.
 */
using LibConMas.ImageDb;
using System;
using System.Xml.Serialization;

namespace ConMasDesigner.Domain.Entities
{
    public class ClusterListSpecifiableInOutputTargetRow : IComparable<ClusterListSpecifiableInOutputTargetRow>
    {
        public int SpecifiableClusterIndex { get; set; }

        public string SpecifiableClusterName { get; set; }

        public ClusterType SpecifiableClusterType { get; set; }

        /// <summary>
        /// Orders by SpecifiableClusterIndex only. Other must not be null, and equal indexes
        /// compare as 0 whatever the names.
        /// </summary>
        public int CompareTo(ClusterListSpecifiableInOutputTargetRow other)
        {
            return SpecifiableClusterIndex.CompareTo(other.SpecifiableClusterIndex);
        }
    }
}
