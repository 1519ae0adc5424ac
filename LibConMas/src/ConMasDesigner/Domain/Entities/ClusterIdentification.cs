/*
 * Identifies a cluster by its sheet number and zero-based index, with value equality on both
 * fields.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace ConMasDesigner.Domain.Entities
{
    /// <summary>
    /// クラスタの参照元を意味する構造体。
    /// 伝票番号とクラスタ番号から一意に決まる。
    /// </summary>
    public struct ClusterIdentification
    {
        /// <summary>
        /// Both fields are 0, the same as default(ClusterIdentification).
        /// </summary>
        public static ClusterIdentification DefaultValue { get; } = new ClusterIdentification();

        /// <summary>
        /// クラスタの0ベースのインデックス。
        /// </summary>
        public int Index { get; set; }
        public int SheetNo { get; set; }

        /// <summary>
        /// Any other type, including null, compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ClusterIdentification other)
            {
                return Equals(other);
            }
            return false;
        }
        public bool Equals(ClusterIdentification other)
        {
            return Index == other.Index && SheetNo == other.SheetNo;
        }
        public override int GetHashCode()
        {
            // Hashes the same two fields that Equals compares, so equal values give equal hash
            // codes in dictionaries and sets.
            return (Index, SheetNo).GetHashCode();
        }

        /// <summary>
        /// Delegates to Equals, so == and != agree with Equals.
        /// </summary>
        public static bool operator == (ClusterIdentification c1, ClusterIdentification c2)
        {
            return c1.Equals(c2);
        }
        public static bool operator != (ClusterIdentification c1, ClusterIdentification c2)
        {
            return !(c1 == c2);
        }
    }
}
