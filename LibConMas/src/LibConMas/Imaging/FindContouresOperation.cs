/*
 * Finds the outer contours of an image and draws them onto a new white canvas. By default they are
 * drawn as red outlines. With FillRectangle, only contours whose minimum-area rectangle is close
 * to axis-aligned and large enough are drawn, as filled red boxes. The canvas takes the size and
 * format of BasedImage when that is set, and otherwise the input's size in 8-bit with four
 * channels.
 */
using OpenCvSharp;
using System;

namespace LibConMas.Imaging
{
    public class FindContouresOperation : IOperation
    {
        public FindContouresOperation()
        {
            Tickness = 2;
            FillRectangle = false;
            ExcludeAngle = 5;
        }


        public double ExcludeAngle { get; set; }

        public ConMasImage BasedImage { get; set; }

        public int Tickness { get; set; }

        public bool FillRectangle { get; set; }


        public Operator Operator => Operator.FindContures;


        public ConMasImage Operate(ConMasImage image)
        {
            IplImage resImage = null;
            // The contour sequences live in this storage, so they are used only inside the block
            // and are freed with it.
            using (CvMemStorage ms = new CvMemStorage())
            {
                CvSeq<CvPoint> PointSequence = null;
                // External retrieval keeps only the outermost contours, linked through HNext,
                // treating non-zero input pixels as foreground.
                Cv.FindContours(image.IplImage, ms, out PointSequence, CvContour.SizeOf, ContourRetrieval.External, ContourChain.ApproxSimple);

                if (BasedImage == null)
                {
                    resImage = new IplImage(image.IplImage.Size, BitDepth.U8, 4);
                    Cv.Set(resImage, CvColor.White);
                }
                else
                {
                    // Only the size, depth and channel count of BasedImage are used; its pixels
                    // are not copied, and the canvas is painted white next.
                    resImage = new IplImage(BasedImage.IplImage.Size, BasedImage.IplImage.Depth, BasedImage.IplImage.NChannels);
                }
                resImage.Set(CvColor.White);


                if (FillRectangle)
                {
                    // Both sides of a box must be at least 3% of the canvas's shorter side, which
                    // is 24 pixels on a 1000 × 800 canvas.
                    int minSize = (int)(Math.Round(Math.Min(resImage.Width, resImage.Height) * 0.03));
                    for (var contours = PointSequence; (object)contours != null; contours = contours.HNext)
                    {
                        var size = Cv.MinAreaRect2(contours);
                        // Folds the box angle into (-45, 45]: -10 becomes 350 % 90 = 80, then 80 −
                        // 90 = -10. With ExcludeAngle 5, only boxes within 5 degrees of the axes
                        // are filled.
                        var degree = ((size.Angle >= 0 ? size.Angle : size.Angle + 360) % 90);
                        if (45 < degree) { degree -= 90; }
                        if (-ExcludeAngle < degree && degree < ExcludeAngle && minSize <= size.Size.Width && minSize <= size.Size.Height)
                        {
                            var v = size.BoxPoints();
                            var v2 = new CvPoint[v.Length];
                            for (int i = 0; i < v.Length; i++)
                            {
                                v2[i] = (CvPoint)v[i];
                            }
                            resImage.FillConvexPoly(v2, CvColor.Red, LineType.AntiAlias);
                        }
                    }
                }
                else
                {
                    // Tickness 0 becomes -1, which fills the contours instead of outlining them.
                    int t = Tickness == 0 ? -1 : Tickness;
                    Cv.DrawContours(resImage, PointSequence, CvColor.Red, CvColor.Yellow, 2, t, LineType.AntiAlias);
                }
            }
            return ConMasImage.FromIplImage(resImage);
        }
    }
}
