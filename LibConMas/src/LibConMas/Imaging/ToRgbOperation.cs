/*
 * Produces a three-channel copy of an image at the same size and depth. Three-channel input is
 * copied whole, single-channel input has its value repeated into every channel, and four-channel
 * input keeps the first three bytes of each pixel.
 */
using OpenCvSharp;

namespace LibConMas.Imaging
{
    public class ToRgbOperation : IOperation
    {
        public ToRgbOperation()
        {

        }


        public Operator Operator => Operator.ToRgb;


        public unsafe ConMasImage Operate(ConMasImage image)
        {
            var dst = new IplImage(image.IplImage.Size, image.IplImage.Depth, 3);

            if (image.Channels == 3)
            {
                Cv.Copy(image.IplImage, dst);
                return ConMasImage.FromIplImage(dst);
            }

            // Rows are addressed as y × WidthStep because WidthStep counts the padded row length
            // in bytes, which can exceed width × channels; each channel is read as one byte.
            var pSrc = (byte*)image.IplImage.ImageData.ToPointer();
            var pDst = (byte*)dst.ImageData.ToPointer();
            int x, y;
            int w = image.IplImage.Width;
            int h = image.IplImage.Height;
            int wSrc = image.IplImage.WidthStep;
            int wDst = dst.WidthStep;

            if (image.Channels == 1)
            {
                for (y = 0; y < h; y++)
                {
                    for (x = 0; x < w; x++)
                    {
                        byte v = pSrc[(y * wSrc) + (x)];
                        pDst[(y * wDst) + ((3 * x) + 0)] = v;
                        pDst[(y * wDst) + ((3 * x) + 1)] = v;
                        pDst[(y * wDst) + ((3 * x) + 2)] = v;
                    }
                }
            }
            else if (image.Channels == 4)
            {
                for (y = 0; y < h; y++)
                {
                    for (x = 0; x < w; x++)
                    {
                        // Byte 3 of each four-byte source pixel is dropped, and bytes 0 to 2 fill
                        // output bytes 0 to 2.
                        pDst[(y * wDst) + ((3 * x) + 0)] = pSrc[(y * wSrc) + ((4 * x) + 0)];
                        pDst[(y * wDst) + ((3 * x) + 1)] = pSrc[(y * wSrc) + ((4 * x) + 1)];
                        pDst[(y * wDst) + ((3 * x) + 2)] = pSrc[(y * wSrc) + ((4 * x) + 2)];
                    }
                }
            }

            // Any other channel count returns the freshly allocated output with no pixels written
            // by this method.
            return ConMasImage.FromIplImage(dst);
        }
    }
}
