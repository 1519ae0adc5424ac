/*
 * Inverts every pixel with a bitwise NOT into a new image of the same size, depth and channel
 * count. For 8-bit data, a value v becomes 255 − v, so 40 becomes 215; the input is left
 * unchanged.
 */
using OpenCvSharp;
namespace LibConMas.Imaging
{
	public class ReverseToneOperation : IOperation
	{
        /// <summary>
        /// Operator
        /// </summary>
        public Operator Operator
		{
			get { return Operator.ReverseTone; }
		}

        /// <summary>
        /// Operate
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public ConMasImage Operate(ConMasImage image)
		{
            IplImage dest = new IplImage(image.IplImage.Size, image.IplImage.Depth, image.IplImage.NChannels);
            Cv.Not(image.IplImage, dest);
            return ConMasImage.FromIplImage(dest);
        }
	}
}
