/*
 * Turns a one-channel 8-bit image into a two-level image. Pixels above Threshold, or above Otsu's
 * automatically chosen level when OtsuMethod is set, become UpperPixel and the rest become 0.
 * Every pixel is then raised to at least LowerPixel. The setters keep all three values within 0 to
 * 255.
 */
using System;
using System.Drawing;
using OpenCvSharp;

namespace LibConMas.Imaging
{
	public class ThresholdOperation : IOperation
	{
		private int threshold;
        private int lowerPixel = 0;
        private readonly int lowerLimit = 0;
        private int upperPixel = 255;
        private readonly int upperLimit = 255;

        /// <summary>
        /// Constructor
        /// </summary>
        public ThresholdOperation()
        {
            OtsuMethod = false;
        }

        /// <summary>
        /// threshold value
        /// </summary>
        public int Threshold
		{
			get { return threshold; }
			set
			{
                // Clamping into 0 to 255 changes any value outside that range, so a value such as
                // -1 or 256 is rejected.
                Except.True(Math.Min(Math.Max(value, lowerLimit), upperLimit) == value
                    , typeof(ArgumentOutOfRangeException), "threshold");
				threshold = value;
			}
		}

        /// <summary>
        /// Minimum value of pixels
        /// </summary>
        public int LowerPixel
        {
            get { return lowerPixel; }
            set
            {
                Except.True(Math.Min(Math.Max(value, lowerLimit), upperLimit) == value
                    , typeof(ArgumentOutOfRangeException), "lowerPixel");
                lowerPixel = value;
            }
        }

        /// <summary>
        /// Maximum value of pixels
        /// </summary>
        public int UpperPixel
        {
            get { return upperPixel; }
            set
            {
                Except.True(Math.Min(Math.Max(value, lowerLimit), upperLimit) == value
                    , typeof(ArgumentOutOfRangeException), "upperPixel");
                upperPixel = value;
            }
        }

        /// <summary>
        /// Operator
        /// </summary>
        public Operator Operator
		{
			get { return Operator.Threshold; }
		}

        /// <summary>
        /// Otsu method
        /// </summary>
        public bool OtsuMethod { get; set; }

        /// <summary>
        /// Operate
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public ConMasImage Operate(ConMasImage image)
        {
            Except.NotNull(image, typeof(ArgumentNullException), null);
            Except.NotZero(image.Width, typeof(ArgumentOutOfRangeException), "image.Width");
            Except.NotZero(image.Height, typeof(ArgumentOutOfRangeException), "image.Height");
            // Colour images have to be converted to one channel first; CalculateBoundary does this
            // with GrayscaleOperation before thresholding.
            Except.True(image.IplImage.Depth == BitDepth.U8, typeof(Exception), "符号なし8bitの画像を指定してください");
            Except.True(image.IplImage.NChannels == 1, typeof(Exception), "1チャンネルの画像を指定してください");

            IplImage dest = new IplImage(
                    image.IplImage.Size,
                      image.IplImage.Depth,
                      image.IplImage.NChannels
              );
            if (!OtsuMethod)
            {
                // Binary mode uses a strict "greater than" test. With Threshold 128, an input of
                // 128 becomes 0 and 129 becomes UpperPixel.
                Cv.Threshold(image.IplImage, dest, threshold, upperPixel, ThresholdType.Binary);
            }
            else
            {
                // In Otsu mode, the level is computed from the image's histogram and the 0 passed
                // here is ignored. Otsu used alone combines with binary mode.
                Cv.Threshold(image.IplImage, dest, 0, upperPixel, ThresholdType.Otsu );
            }
            // Each pixel becomes max(pixel, LowerPixel). With LowerPixel 30 and UpperPixel 200,
            // the output holds only 30 and 200; if LowerPixel is above UpperPixel, every pixel
            // becomes LowerPixel.
            Cv.MaxS(dest, lowerPixel, dest);
            return ConMasImage.FromIplImage(dest);
        }
	}
}
