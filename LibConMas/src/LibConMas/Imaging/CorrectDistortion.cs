/*
 * Warps a four-point quadrilateral of an image onto the 300 × 300 square at the top-left of an
 * output that has the input's size, depth and channel count. Operate first reorders the points by
 * testing which segments between them cross. It then checks the order with one more crossing test
 * from a centroid. Finally it matches the points in index order to the square's corners and
 * applies a perspective transform.
 */
using System;
using System.Drawing;
using OpenCvSharp;

namespace LibConMas.Imaging
{
    public class CorrectDistortion : IOperation
    {
        Point[] points = new Point[4];

        public CorrectDistortion()
        { }

        public CorrectDistortion(Point[] points)
        {
            Points = points;
        }

        public Point[] Points
        {
            get { return points; }
            set
            {
                // Exactly four points are required; any other length throws ArgumentException.
                Except.True(value.Length == 4,typeof(ArgumentException),"要素数を4にしてください");
                points = value;
            }
        }

        /// <summary>
        /// Returns 0 when segments A1–A2 and B1–B2 meet, 1 when they are parallel or degenerate (s
        /// = 0), and 2 otherwise. dx1 and dx2 are the crossing's fractions along A and B: for A
        /// (0,0)–(2,2) and B (0,2)–(2,0), s = -8 and both fractions are 0.5, so the result is 0.
        /// </summary>
        int ChackIntersecion(Point pointA1, Point pointA2, Point pointB1, Point pointB2)
        {
            double s = ((pointA2.X - pointA1.X) * (pointB2.Y - pointB1.Y)) - ((pointA2.Y - pointA1.Y) * (pointB2.X - pointB1.X));
            if (s == 0)
            {
                return 1;
            }

            double c1 = pointB1.X - pointA1.X;
            double c2 = pointB1.Y - pointA1.Y;
            double dx1 = ((pointB2.Y - pointB1.Y) * c1 - (pointB2.X - pointB1.X) * c2) / s;
            double dx2 = ((pointA2.Y - pointA1.Y) * c1 - (pointA2.X - pointA1.X) * c2) / s;

            if ((Math.Min(Math.Max(dx1,0.0),1.0) != dx1) || (Math.Min(Math.Max(dx2, 0.0), 1.0) != dx2))
            {
                return 2;
            }

            return 0;
        }

        void Swap<T>(ref T param1,ref T param2)
        {
            T tmp = param1;
            param1 = param2;
            param2 = tmp;
        }

        public Operator Operator => Operator.CorrectDistortion;

        public ConMasImage Operate(ConMasImage image)
        {
            CvPoint2D32f[] srcWarp = new CvPoint2D32f[4];
            CvPoint2D32f[] dstWarp = new CvPoint2D32f[4];
            var tmpPoints = new Point[4];

            // tmpPoints is a copy of points, so the swaps below leave the stored Points and the
            // caller's array in their order.
            tmpPoints = (Point[])points.Clone();

            if (ChackIntersecion(tmpPoints[0],tmpPoints[3],tmpPoints[1],tmpPoints[2]) == 0)
            {
                Swap(ref tmpPoints[2], ref tmpPoints[3]);
            }

            if (ChackIntersecion(tmpPoints[0], tmpPoints[1], tmpPoints[2], tmpPoints[3]) == 0)
            {
                Swap(ref tmpPoints[1], ref tmpPoints[2]);
            }

            // Runs once, with i = 0. p is the rounded mean of points 0, 2 and 3, and the segment
            // from p to point 1 must cross the segment from point 0 to point 2, or
            // ArgumentException is thrown.
            for (int i = 0; i < 1; i++)
            {
                var p = new Point(0, 0);
                for (int j = 0; j < 4; j++)
                {
                    if (j != ((i + 1) % 4))
                    {
                        p.X += tmpPoints[j].X;
                        p.Y += tmpPoints[j].Y;
                    }
                }
                p.X = (int)Math.Round(p.X / 3.0);
                p.Y = (int)Math.Round(p.Y / 3.0);
                Except.True(ChackIntersecion(points[i], tmpPoints[(i + 2) % 4], p, tmpPoints[(i + 1) % 4]) == 0, typeof(ArgumentException), "pointsの指定が無効です");
            }



            srcWarp[0] = new CvPoint2D32f(tmpPoints[0].X, tmpPoints[0].Y);
            srcWarp[1] = new CvPoint2D32f(tmpPoints[1].X, tmpPoints[1].Y);
            srcWarp[2] = new CvPoint2D32f(tmpPoints[2].X, tmpPoints[2].Y);
            srcWarp[3] = new CvPoint2D32f(tmpPoints[3].X, tmpPoints[3].Y);

            // Point 0 maps to the square's top-left, then in order to top-right, bottom-right and
            // bottom-left.
            dstWarp[0] = new CvPoint2D32f(0, 0);
            dstWarp[1] = new CvPoint2D32f(300, 0);
            dstWarp[2] = new CvPoint2D32f(300, 300);
            dstWarp[3] = new CvPoint2D32f(0, 300);

            CvSize dstSize = new CvSize(300, 300);



            IplImage res = new IplImage(image.IplImage.Width, image.IplImage.Height, image.IplImage.Depth, image.IplImage.NChannels);

            using (var matrix = Cv.GetPerspectiveTransform(srcWarp, dstWarp))
            {
                Cv.WarpPerspective(image.IplImage, res, matrix);
            }

            return ConMasImage.FromIplImage(res);
        }
    }
}
