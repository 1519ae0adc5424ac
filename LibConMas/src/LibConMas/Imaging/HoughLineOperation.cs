/*
 * Detects straight segments with the probabilistic Hough transform and draws each kept segment in
 * black on a new canvas of the input's size and format. The kept segments are also stored in
 * Lines. With BorderDetect set, segments are filtered by angle and by how near they lie to the
 * image edges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OpenCvSharp;

namespace LibConMas.Imaging
{
    public class HoughLineOperation : IOperation
    {
        public HoughLineOperation()
        {
            BorderDetect = false;
            BorderWidthRatio = 0.25;
            Distance = 5;
            Threshold = 127;
            Lines = new List<Line>();
        }


        public bool BorderDetect { get; set; }


        public double BorderWidthRatio { get; set; }


        public double Distance { get; set; }


        public int Threshold { get; set; }


        public List<Line> Lines { get; set; }


        public Operator Operator => Operator.HoughLine;

        private bool IsInsideBounds(int value, int min, int max)
        {
            return (min <= value) && (value <= max);
        }

        public ConMasImage Operate(ConMasImage image)
        {
            IplImage dst = new IplImage(image.IplImage.Size, image.IplImage.Depth, image.IplImage.NChannels);
            Cv.Set(dst, 255);
            using (var stor = new CvMemStorage())
            {
                // Distance is the distance step in pixels, the angle step is one degree, and
                // Threshold is the number of votes a line needs.
                var lineSegs = Cv.HoughLines2(image.IplImage, stor, HoughLinesMethod.Probabilistic, Distance, Math.PI / 180.0, Threshold).ToArray();
                // Central band bounds: for width 1000 and ratio 0.25, X must lie in 250..750 to
                // count as inside.
                int m_widthMask = (int)Math.Round(image.IplImage.Width * BorderWidthRatio);
                int m_widthMaskRev = (int)Math.Round(image.IplImage.Width * (1d - BorderWidthRatio));
                int m_heightMask = (int)Math.Round(image.IplImage.Height * BorderWidthRatio);
                int m_heightMaskRev = (int)Math.Round(image.IplImage.Height * (1d - BorderWidthRatio));

                // Lines is cleared on each call, so it holds only this image's segments, and
                // callers holding the same list see it change.
                Lines.Clear();

                for (int i = 0; i < lineSegs.Length; ++i)
                {
                    CvLineSegmentPoint seg = lineSegs[i];
                    CvPoint p0 = seg.P1;
                    CvPoint p1 = seg.P2;

                    bool enable = true;
                    Line l = new Line(p0.X, p0.Y, p1.X, p1.Y);
                    if (this.BorderDetect)
                    {
                        float degree = l.Degree;
                        // A segment is kept only when the Y of both endpoints lies in the central
                        // band and either its angle is within 30..60 or 120..150 degrees or the X
                        // of both endpoints lies in the central band. For example, a horizontal
                        // segment with an endpoint at X = 100 on a 1000-wide image is dropped.
                        if (((degree < 30 || (60 <= degree && degree < 120) || 150 <= degree)
                            && !(IsInsideBounds(p0.X, m_widthMask, m_widthMaskRev) && IsInsideBounds(p1.X, m_widthMask, m_widthMaskRev)))
                            || !(IsInsideBounds(p0.Y, m_heightMask, m_heightMaskRev) && IsInsideBounds(p1.Y, m_heightMask, m_heightMaskRev)))
                        {
                            //縦横きりで四角抜きで /////// の直線しか含めない
                            enable = false;
                        }
                    }

                    if (enable)
                    {
                        dst.Line(p0, p1, CvColor.Black);
                        Lines.Add(l);
                    }
                }
            }

            return ConMasImage.FromIplImage(dst);
        }
    }
}
