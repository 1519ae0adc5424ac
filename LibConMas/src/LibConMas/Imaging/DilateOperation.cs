/*
 * Dilates a copy of the image Iteration times, leaving the input untouched; a count of zero or
 * below returns an unchanged copy.
 */
using System.Drawing;
using OpenCvSharp;

namespace LibConMas.Imaging
{
    public class DilateOperation : IOperation
    {
        public DilateOperation()
        {
            Iteration = 1;
        }

        public DilateOperation(int iteration)
        {
            Iteration = iteration;
        }

        public int Iteration { get; set; }

        public Operator Operator => Operator.Dilate;

        public ConMasImage Operate(ConMasImage image)
        {
            IplImage ret = new IplImage(image.IplImage.Size, image.IplImage.Depth, image.IplImage.NChannels);
            Cv.Copy(image.IplImage, ret);

            for (int i = 0; i < Iteration; i++)
            {
                // Works in place on the copy, growing bright areas by one pixel per pass with
                // OpenCV's default 3 × 3 element.
                Cv.Dilate(ret, ret);
            }
            return ConMasImage.FromIplImage(ret);
        }
    }
}
