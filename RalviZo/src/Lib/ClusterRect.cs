/*
 * Holds the bounding box of a cluster as four float edges and orders instances by their left edge
 * only, so sorting a list lines rectangles up from left to right; Top, Bottom and Right play no
 * part in comparison.
 */
using System;

namespace RalviZo.Lib
{
    /// <summary>
    /// クラスターを包含する四角形の比較用クラス
    /// </summary>
    public class ClusterRect : IComparable, IComparable<ClusterRect>
    {
        public float Top { get; set; }

        public float Bottom { get; set; }

        public float Left { get; set; }

        public float Right { get; set; }

        /// <summary>
        /// 比較インターフェイスの実装
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            if (obj == null)
                throw new ArgumentException();

            // Only an exact ClusterRect type is accepted, so a derived type also throws; equal
            // Left values compare as 0.
            if (this.GetType() != obj.GetType())
                throw new ArgumentException();

            return this.Left.CompareTo(((ClusterRect)obj).Left);
        }

        /// <summary>
        /// 比較インターフェイスの実装
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(ClusterRect other)
        {
            if (other == null)
                throw new ArgumentException();

            return this.Left.CompareTo(other.Left);
        }
    }
}
