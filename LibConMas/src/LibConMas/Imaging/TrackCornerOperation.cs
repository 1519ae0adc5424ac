/*
 * Finds strong corner points in a picture, stores their rounded positions in Corners and returns a
 * copy of the picture with a black circle drawn at each point. Operate reads the detection
 * settings from the properties on each call, and each run replaces Corners. Xy holds one point
 * with index access, and GetBoundaryRect turns a set of points into the rectangle that encloses
 * them.
 */
using OpenCvSharp;
using System;
using System.Linq;

namespace LibConMas.Imaging
{
    public class TrackCornerOperation : IOperation
    {
        public TrackCornerOperation()
        {
            this.QualityLevel = 0.01;
            this.MaxDetectionCount = 300;
            this.MinimumDistance = 5.0;
            this.Radius = 3;
            this.Corners = new Xy[0];
        }
        public double QualityLevel { get; set; }
        public int MaxDetectionCount { get; set; }
        public double MinimumDistance { get; set; }
        public Xy[] Corners { get; private set; }
        public int Radius { get; set; }
        public Operator Operator { get { return Operator.TrackCorner; } }

        public ConMasImage Operate(ConMasImage image)
        {
            var temp = new IplImage(image.IplImage.Size, image.IplImage.Depth, image.IplImage.NChannels);
            Cv.Copy(image.IplImage, temp);
            using (IplImage eigImage = new IplImage(image.IplImage.Size, image.IplImage.Depth, image.IplImage.NChannels))
            using (IplImage tempImage = new IplImage(image.IplImage.Size, image.IplImage.Depth, image.IplImage.NChannels))
            {
                // count goes in as the cap on detections and comes back as the number actually
                // found, so only the first count entries of corners are used.
                var count = this.MaxDetectionCount;
                CvPoint2D32f[] corners = new CvPoint2D32f[count];
                // Passes no mask, a block size of 3 and true for the Harris measure, while
                // QualityLevel and MinimumDistance drop weaker corners and corners that lie too
                // close together.
                Cv.GoodFeaturesToTrack(image.IplImage, eigImage, tempImage, out corners, ref count, this.QualityLevel, this.MinimumDistance, null, 3, true);
                this.Corners = new Xy[count];
                for (int i = 0; i < count; ++i)
                {
                    // Assigning through the array index updates the stored struct in place, and
                    // the stored values are rounded to whole pixels, while the circle is drawn
                    // from the unrounded point.
                    this.Corners[i].X = (float)Math.Round(corners[i].X);
                    this.Corners[i].Y = (float)Math.Round(corners[i].Y);
                    temp.Circle((CvPoint)corners[i], this.Radius, CvColor.Black);
                }
            }
            return ConMasImage.FromIplImage(temp);
        }
    }

    public struct Xy
    {
        public float X { get; set; }
        public float Y { get; set; }
        /// <summary>
        /// Index 0 maps to X and index 1 to Y, and any other index throws IndexOutOfRangeException.
        /// </summary>
        public float this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return this.X;
                    case 1: return this.Y;
                    default: throw new IndexOutOfRangeException();
                }
            }
            set
            {
                switch (index)
                {
                    case 0: this.X = value; break;
                    case 1: this.Y = value; break;
                    default: throw new IndexOutOfRangeException();
                }
            }
        }

        public static ConMasRect GetBoundaryRect(Xy[] xyList)
        {
            float minX = float.MaxValue;
            float minY = float.MaxValue;
            float maxX = float.MinValue;
            float maxY = float.MinValue;

            // An empty list returns a default rectangle rather than one built from the sentinel
            // extremes.
            if (xyList.Length == 0)
            {
                return new ConMasRect();
            }
            foreach (var xy in xyList)
            {
                minX = Math.Min(minX, xy.X);
                minY = Math.Min(minY, xy.Y);
                maxX = Math.Max(maxX, xy.X);
                maxY = Math.Max(maxY, xy.Y);
            }

            // For the points (2,5) and (7,1) this gives x 2, y 1, width 5 and height 4, and a
            // single point gives zero width and height.
            return new ConMasRect(minX, minY, maxX - minX, maxY - minY);
        }


        public static Xy FromXy(float x, float y)
        {
            var p = new Xy();
            p.X = x;
            p.Y = y;
            return p;
        }
    }
}
