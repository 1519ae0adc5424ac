/*
 * Erodes a copy of the image Iteration times, so the input keeps its pixels; with Iteration at
 * zero or below the copy comes back unchanged.
 */
using OpenCvSharp;

namespace LibConMas.Imaging
{
    public class ErodeOperation : IOperation
    {
        public ErodeOperation()
        {
            Iteration = 1;
        }

        public ErodeOperation(int iteration)
        {
            Iteration = iteration;
        }

        public int Iteration { get; set; }


        public Operator Operator => Operator.Erode;


        public ConMasImage Operate(ConMasImage image)
        {
            IplImage ret = new IplImage(image.IplImage.Size, image.IplImage.Depth, image.IplImage.NChannels);
            Cv.Copy(image.IplImage, ret);
            for (int i = 0; i < Iteration; i++)
            {
                // Each in-place pass shrinks bright areas by one pixel with OpenCV's default 3 × 3
                // element.
                Cv.Erode(ret, ret);
            }
            return ConMasImage.FromIplImage(ret);
        }
    }
}
