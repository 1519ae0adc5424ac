/*
 * Blends an overlay image into a rectangle of an input image and returns the blend as a new image,
 * leaving the input's pixels as they were. The constructors set the overlay, the destination
 * rectangle and the opacity, and the Area and Opacity setters range-check them. When no rectangle
 * is given, it is the overlay's own size, placed at the origin or at a given point. Operate checks
 * that depth and channel count match, and resizes the overlay when its size differs from the
 * rectangle. It then sets matching regions of interest on the input, the overlay and a clone of
 * the input, and blends them with AddWeighted.
 */
using System;
using System.Drawing;
using OpenCvSharp;

namespace LibConMas.Imaging
{
    public class CompositeOperation : IOperation
    {
        ConMasImage targetImage;
        Rectangle area;
        float opacity;

        /// <summary>
        /// Limits used by the Area setter: X and Y must lie in -10000..10000, and Width and Height
        /// in 1..10000.
        /// </summary>
        const int maxValue = 10000;
        const int minValue = -10000;
        const int minSize = 1;

        /// <summary>
        /// Start of the overlay region read by the blend; Operate sets X or Y when the area begins
        /// left of or above the input.
        /// </summary>
        Point targetPoint = new Point(0, 0);


        public CompositeOperation(ConMasImage targetImage)
        {
            TargetImage = targetImage;
            Area = new Rectangle(new Point(0, 0), targetImage.Size);
            Opacity = 1.0f;
        }

        public CompositeOperation(ConMasImage targetImage, Point position)
        {
            TargetImage = targetImage;
            Area = new Rectangle(position, targetImage.Size);
            Opacity = 1.0f;
        }

        public CompositeOperation(ConMasImage targetImage, Rectangle area)
        {
            TargetImage = targetImage;
            Area = area;
            Opacity = 1.0f;
        }

        public CompositeOperation(ConMasImage targetImage, Point position, float opacity)
        {
            TargetImage = targetImage;
            Area = new Rectangle(position, targetImage.Size);
            Opacity = opacity;
        }

        public CompositeOperation(ConMasImage targetImage, Rectangle area, float opacity)
        {
            TargetImage = targetImage;
            Area = area;
            Opacity = opacity;
        }


        public ConMasImage TargetImage
        {
            get { return targetImage; }
            set
            {
                targetImage = value;
            }
        }

        public Rectangle Area
        {
            get { return area; }
            set
            {
                // Clamping and comparing rejects anything out of range: X = 12000 clamps to 10000,
                // differs from 12000, and raises ArgumentOutOfRangeException.
                Except.True(Math.Min(Math.Max(value.X, minValue), maxValue) == value.X, typeof(ArgumentOutOfRangeException), "X");
                Except.True(Math.Min(Math.Max(value.Y, minValue), maxValue) == value.Y, typeof(ArgumentOutOfRangeException), "Y");
                Except.True(Math.Min(Math.Max(value.Width, minSize), maxValue) == value.Width, typeof(ArgumentOutOfRangeException), "Width");
                Except.True(Math.Min(Math.Max(value.Height, minSize), maxValue) == value.Height, typeof(ArgumentOutOfRangeException), "Height");
                area = value;
            }
        }

        public float Opacity
        {
            get { return opacity; }
            set
            {
                // Opacity must lie in 0..1 inclusive; 1.5 clamps to 1.0 and is rejected.
                Except.True(Math.Min(Math.Max(value, 0.0f), 1.0f) == value, typeof(ArgumentOutOfRangeException), "opacity");
                opacity = value;
            }
        }


        public Operator Operator => Operator.Median;


        public ConMasImage Operate(ConMasImage image)
        {
            Except.NotNull(image, typeof(ArgumentNullException), "image");
            Except.NotZero(image.Width, typeof(ArgumentOutOfRangeException), "image.Width");
            Except.NotZero(image.Height, typeof(ArgumentOutOfRangeException), "image.Height");

            Except.NotNull(targetImage, typeof(ArgumentNullException), "targetImage");
            Except.NotZero(targetImage.Width, typeof(ArgumentOutOfRangeException), "targetImage.Width");
            Except.NotZero(targetImage.Height, typeof(ArgumentOutOfRangeException), "targetImage.Height");

            Except.NotNull(area, typeof(ArgumentNullException), "area");

            Except.True(image.IplImage.Depth == targetImage.IplImage.Depth, typeof(System.Exception), "imageとtargetImageのdepthが一致しません");

            Except.True(image.IplImage.NChannels == targetImage.IplImage.NChannels, typeof(System.Exception), "imageとtargetImageのchannelが一致しません");

            // The area must overlap the input by at least one pixel: for Width 100 on an input 640
            // wide, X may run from -99 to 639.
            Except.True(Math.Min(Math.Max(area.X, -area.Width + minSize), image.Width - minSize) == area.X, typeof(ArgumentOutOfRangeException), "area");
            Except.True(Math.Min(Math.Max(area.Y, -area.Height + minSize), image.Height - minSize) == area.Y, typeof(ArgumentOutOfRangeException), "area");

            Rectangle tmpArea = area;
            IplImage target = targetImage.IplImage;

            if (area.Width != targetImage.Width || area.Height != targetImage.Height)
            {
                // Aspect is ignored so that the overlay fills the area exactly and its pixels line
                // up one to one with the region.
                ResizeOperation rOp = new ResizeOperation(area.Width, area.Height, ResizeAspect.Ignore);
                target = rOp.Operate(targetImage).IplImage;
            }

            // Clips to the input: X = -20 with Width 100 gives targetPoint.X = 20, tmpArea.X = 0
            // and width 80, and a right edge of 700 on a 640-wide input trims the width by 60.
            targetPoint = new Point(0, 0);
            if (tmpArea.Left < 0)
            {
                targetPoint.X = -tmpArea.X;
                tmpArea.Width += tmpArea.X;
                tmpArea.X = 0;
            }
            if (tmpArea.Top < 0)
            {
                targetPoint.Y = -tmpArea.Y;
                tmpArea.Height += tmpArea.Y;
                tmpArea.Y = 0;
            }
            if (tmpArea.Right > image.Width)
            {
                tmpArea.Width -= tmpArea.Right - image.Width;
            }
            if (tmpArea.Bottom > image.Height)
            {
                tmpArea.Height -= tmpArea.Bottom - image.Height;
            }


            // The clone keeps the input's pixels outside the area, and the blend writes only into
            // its region.
            IplImage ret = image.IplImage.Clone();
            CvRect areaCvRect = new CvRect(tmpArea.X, tmpArea.Y, tmpArea.Width, tmpArea.Height);
            CvRect tmpCvRect = new CvRect(targetPoint.X, targetPoint.Y, tmpArea.Width, tmpArea.Height);

            Cv.SetImageROI(image.IplImage, areaCvRect);
            Cv.SetImageROI(target, tmpCvRect);
            Cv.SetImageROI(ret, areaCvRect);
            // Each pixel becomes input × (1 − opacity) + overlay × opacity: opacity 1 gives the
            // pure overlay, 0 leaves the input unchanged, and 0.25 takes a quarter from the
            // overlay.
            Cv.AddWeighted(image.IplImage, 1 - opacity, target, opacity, 0.0, ret);

            // The input and the original overlay belong to the caller, so their regions of
            // interest are cleared before returning.
            Cv.ResetImageROI(image.IplImage);
            Cv.ResetImageROI(target);
            Cv.ResetImageROI(ret);

            // Only the resized copy made here is disposed; the caller's overlay stays alive.
            if (target != targetImage.IplImage)
            {
                target.Dispose();
            }

            return ConMasImage.FromIplImage(ret);
        }
    }
}
