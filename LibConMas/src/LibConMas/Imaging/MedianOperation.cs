/*
 * Smooths an 8-bit one- or three-channel image with a median filter whose square aperture side is
 * Range, and returns a new image. Range must be odd and within 0..99, which means 1..99 in
 * practice. The default of 1 leaves the pixels as they are.
 */
using System;
using System.Drawing;
using OpenCvSharp;

namespace LibConMas.Imaging
{
    public class MedianOperation : IOperation
    {
        int range;

        readonly int lowerLimit = 0;
        readonly int upperLimit = 99;

        public MedianOperation()
        {
            Range = 1;
        }
        public MedianOperation(int range)
        {
            Range = range;
        }


        public int Range
        {
            get { return range; }
            set
            {
                // 4 passes the range check but fails the odd check, while 101 fails the range
                // check first.
                Except.True(Math.Min(Math.Max(value, lowerLimit), upperLimit) == value, typeof(ArgumentException), "range");
                Except.True(value % 2 != 0, typeof(ArgumentException), "奇数を指定してください", "range");
                range = value;
            }
        }


        public Operator Operator => Operator.Median;


        public ConMasImage Operate(ConMasImage image)
        {
            Except.NotNull(image, typeof(ArgumentNullException), "image");
            Except.NotZero(image.Width, typeof(ArgumentOutOfRangeException), "image.Width");
            Except.NotZero(image.Height, typeof(ArgumentOutOfRangeException), "image.Height");
            Except.True(image.IplImage.Depth == BitDepth.U8, typeof(System.Exception), "符号なし8bitの画像を指定してください");
            Except.True(image.IplImage.NChannels == 1 || image.IplImage.NChannels == 3, typeof(System.Exception), "1・3チャンネルの画像を指定してください");

            IplImage dst = new IplImage(image.IplImage.Size, image.IplImage.Depth, image.IplImage.NChannels);
            // With Range 3, each pixel in each channel becomes the median of its 3 × 3
            // neighbourhood.
            Cv.Smooth(image.IplImage, dst, SmoothType.Median, Range);
            return ConMasImage.FromIplImage(dst);
        }
    }
}
