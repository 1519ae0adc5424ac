/*
 * Sharpens a picture by unsharp masking, limited to the pixels that a brightness threshold mask
 * selects. The picture is averaged over Range, and under the mask Volume times the difference
 * between the original and the average is added to the original. The mask comes from a grayscale
 * pass followed by a threshold pass that uses Threshold. Each setter checks its value against
 * fixed limits, and Operate reads the current values on every call.
 */
using OpenCvSharp;
using System;
using System.Linq;

namespace LibConMas.Imaging
{
    public class SharpenOperation : IOperation
    {
        float volume;
        int range;
        int threshold;
        /// <summary>
        /// The lower limits are never assigned, so they stay zero, and each setter accepts only
        /// values from zero through its upper limit, inclusive.
        /// </summary>
        readonly float volumeUpperLimit =5.0F;
       readonly int rangeUpperLimit = 99;
       readonly int thresholdUpperLimit =255;
       readonly float volumeLowerLimit;
       readonly int rangeLowerLimit;
       readonly int thresholdLowerLimit ;

        public SharpenOperation()
        {
        }
        public float Volume
        {
            get { return this.volume; }
            set
            {
                // Clamping the value and comparing the result with the value rejects anything
                // outside the range; for example, 5.5 clamps to 5.0, the two differ, and
                // ArgumentOutOfRangeException is raised.
                Except.True(Math.Min(Math.Max(value, this.volumeLowerLimit), this.volumeUpperLimit) == value, typeof(ArgumentOutOfRangeException), "volume");
                this.volume = value;
            }
        }
        public int Range
        {
            get { return this.range; }
            set
            {
                Except.True(Math.Min(Math.Max(value, this.rangeLowerLimit), this.rangeUpperLimit) == value, typeof(ArgumentOutOfRangeException), "range");
                this.range = value;
            }
        }

        public int Threshold
        {
            get { return this.threshold; }
            set { Except.True(Math.Min(Math.Max(value, this.thresholdLowerLimit), this.thresholdUpperLimit) == value, typeof(ArgumentOutOfRangeException), "threshold");
                this.threshold = value;
            }
        }
        public Operator Operator { get { return Operator.Sharpen; } }

        public ConMasImage Operate(ConMasImage image)
        {
            Except.NotNull(image, typeof(ArgumentNullException), "image");
            IplImage dstImage = image.IplImage.Clone();
            AverageOperation average = new AverageOperation(range);
            ConMasImage multi = new ConMasImage();
            IplImage averageImg = null;
            ConMasImage dst = null;
            try
            {
                // The alpha channel is dropped before averaging, and the average is then turned
                // back into four channels so that it matches the original in the masked
                // arithmetic.
                multi.IplImage = new IplImage(image.IplImage.Width, image.IplImage.Height, image.IplImage.Depth, 3);
                image.IplImage.CvtColor(multi.IplImage, ColorConversion.BgraToBgr);
                averageImg = average.Operate(multi).IplImage;
                multi.IplImage = new IplImage(image.IplImage.Width, image.IplImage.Height, image.IplImage.Depth, 4);
                averageImg.CvtColor(multi.IplImage, ColorConversion.BgrToBgra);
                GrayscaleOperation gray = new GrayscaleOperation();
                ThresholdOperation thr = new ThresholdOperation();
                // The mask is built from the original picture, not from the averaged one.
                dst = gray.Operate(image);
                thr.Threshold = threshold;
                dst = thr.Operate(dst);
                IplImage dstImage2 = new IplImage(image.IplImage.Width, image.IplImage.Height, image.IplImage.Depth, 4);
                IplImage temp = new IplImage(image.IplImage.Width, image.IplImage.Height, image.IplImage.Depth, 4);
                CvMat matO = image.IplImage.GetMat();
                CvMat matM = multi.IplImage.GetMat();
                // A weighted sum, saturated once, is copied into the clone of the original where
                // the mask is set, giving the original plus Volume times (original minus
                // average); with Volume 1, an original of 100 and an average
                // of 80, the pixel becomes 100 + 100 − 80 = 120.
                Cv.AddWeighted(matO, 1 + volume, matM, -volume, 0, dstImage2);
                Cv.Copy(dstImage2, dstImage, dst.IplImage);
                dstImage2.Dispose();
                temp.Dispose();

            }
            finally
            {
                multi.Dispose();
                if (averageImg != null) averageImg.Dispose();
                if (dst != null) dst.Dispose();
            }
            return ConMasImage.FromIplImage(dstImage);
        }
    }
}
