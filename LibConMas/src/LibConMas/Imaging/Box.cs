/*
 * Holds a quadrilateral as a five-entry Xy array.
 */

namespace LibConMas.Imaging
{
    /// <summary>
    /// ROIターゲットPART
    /// ROIでの切りだし情報
    /// </summary>
    public class Box
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Box()
        {
            Points = new Xy[5];
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public Box(float x0, float y0, float x1, float y1,
            float x2, float y2, float x3, float y3)
        {
            // Entries 0 to 3 are written here, in the order the arguments are given. Entry 4
            // repeats entry 0 to close the quadrilateral.
            Points = new Xy[5];
            Points[0].X = x0;
            Points[0].Y = y0;
            Points[1].X = x1;
            Points[1].Y = y1;
            Points[2].X = x2;
            Points[2].Y = y2;
            Points[3].X = x3;
            Points[3].Y = y3;
            Points[4].X = x0;
            Points[4].Y = y0;
        }

        /// <summary>
        /// 座標．左上から時計回りに４座標．最後は左上と同じ系地を持たせる．
        /// </summary>
        public Xy[] Points { get; set; }
    }
}
