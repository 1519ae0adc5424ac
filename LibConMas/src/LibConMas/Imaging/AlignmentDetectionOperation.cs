/*
 * Holds the outcome of an alignment detection, a rotation and a four-point boundary, tagged as
 * Operator.AlignmentDetection.
 */
using System.Drawing;

namespace LibConMas.Imaging
{
    /// <summary>
    /// <see cref="Operator.AlignmentDetection"/>
    /// 位置合わせ演算を表すクラス
    /// </summary>
    public partial class AlignmentDetectionOperation : IOperation
    {
        /// <summary>
        /// Starts with zero rotation and four default (0,0) points; the private setters leave
        /// changes to this partial class.
        /// </summary>
        public AlignmentDetectionOperation()
        {
            Rotation = 0;
            Boundary = new Point[4];
        }

        /// <summary>
        /// 傾き
        /// </summary>
        public double Rotation { get; private set; }

        /// <summary>
        /// 枠
        /// </summary>
        public Point[] Boundary { get; private set; }

        /// <summary>
        /// 演算子
        /// </summary>
        public Operator Operator => Operator.AlignmentDetection;
    }
}
