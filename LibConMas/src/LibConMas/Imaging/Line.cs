/*
 * Represents a segment between Point0 and Point1, deriving its offsets, length and an undirected
 * angle on each read.
 */
using System;

namespace LibConMas.Imaging
{
    public class Line
    {
        public Line()
        {
            this.Point0 = Xy.FromXy(0, 0);
            this.Point1 = Xy.FromXy(0, 0);
        }

        public Line(float x0, float y0, float x1, float y1)
        {
            this.Point0 = Xy.FromXy(x0, y0);
            this.Point1 = Xy.FromXy(x1, y1);
        }

        public Line(Xy point0, Xy point1)
        {
            this.Point0 = point0;
            this.Point1 = point1;
        }

        public Xy Point0 { get; set; }
        public Xy Point1 { get; set; }
        public float Dx => Point1.X - Point0.X;
        public float Dy => Point1.Y - Point0.Y;
        public float Length => (float)Math.Sqrt(Dx * Dx + Dy * Dy);

        public float Radian
        {
            get
            {
                // Atan2 returns (-π, π], and adding π to negative results folds opposite
                // directions together: (0,0)→(−1,−1) gives -3π/4 + π = π/4, the same as
                // (0,0)→(1,1).
                float ret = (float)Math.Atan2(Dy, Dx);

                if (ret < 0)
                {
                    ret += (float)Math.PI;
                }

                return ret;
            }
        }

        /// <summary>
        /// Degrees lie in 0..180: 45 when Dx equals Dy, and 180 for a segment pointing towards
        /// smaller X with Dy = 0.
        /// </summary>
        public float Degree => Radian / (float)Math.PI * 180f;
    }
}
