/*
 * Turns a multi-channel 8-bit image into a new single-channel grey image, while single-channel
 * input is passed back as the same object rather than a copy. BitsPerPixel accepts only 8.
 */
using System;
using OpenCvSharp;

namespace LibConMas.Imaging
{
    public class GrayscaleOperation : IOperation
    {
        public int bitsPerPixel = 8;

        public GrayscaleOperation()
        {
        }
        public GrayscaleOperation(int bitsPerPixel)
        {
            BitsPerPixel = bitsPerPixel;
        }


        public int BitsPerPixel
        {
            get { return bitsPerPixel; }
            set
            {
                // Any value other than 8 throws ArgumentException.
                Except.True(value == 8, typeof(ArgumentException), null);
                bitsPerPixel = value;
            }
        }


        public Operator Operator => Operator.Grayscale;


        public ConMasImage Operate(ConMasImage image)
        {
            if (image.IplImage.NChannels == 1)
            {
                return image;
            }

            Except.True(image.IplImage.Depth == BitDepth.U8, typeof(System.Exception), "符号なし8bitの画像を指定してください");
            Except.NotNull(image, typeof(ArgumentNullException), "image");
            Except.NotZero(image.Width, typeof(ArgumentOutOfRangeException), "image.Width");
            Except.NotZero(image.Height, typeof(ArgumentOutOfRangeException), "image.Height");

            IplImage dst = new IplImage(image.IplImage.Size, image.IplImage.Depth, 1);
            // Channels are read in blue, green, red order and weighted into one luminance value
            // per pixel.
            Cv.CvtColor(image.IplImage, dst, ColorConversion.BgrToGray);
            return ConMasImage.FromIplImage(dst);
        }
    }
}
