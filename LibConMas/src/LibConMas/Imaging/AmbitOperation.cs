/*
 * Keeps the interior of an image and zeroes a border Range pixels wide on every side. It does this
 * by ANDing the source with a mask that is zero everywhere except the filled inner rectangle.
 */
using OpenCvSharp;

namespace LibConMas.Imaging
{
    /// <summary>
    /// <see cref="Operator.Ambit"/>
    /// 境界線演算を表すクラス
    /// </summary>
    public class AmbitOperation : IOperation
    {
        /// <summary>
        /// 枠線パターン
        /// </summary>
        public int Range
        {
            get; set;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AmbitOperation()
        {
            // The default border width is 5 pixels.
            Range = 5;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AmbitOperation(int range)
        {
            Range = range;
        }

        /// <summary>
        /// 演算子
        /// </summary>
        public Operator Operator => Operator.Ambit;

        /// <summary>
        /// 演算を行います。
        /// </summary>
        /// <param name="image">イメージ</param>
        /// <returns>演算済みイメージ</returns>
        public ConMasImage Operate(ConMasImage image)
        {
            var dst = new IplImage(image.IplImage.Size, image.IplImage.Depth, image.IplImage.NChannels);

            // Inner rectangle size. For example, a 100x80 image with Range 5 keeps the 90x70 area
            // starting at (5,5).
            var width = image.IplImage.Width - Range * 2;
            var height = image.IplImage.Height - Range * 2;
            if (width > 0 && height > 0)
            {
                using (var m = new IplImage(image.IplImage.Size, image.IplImage.Depth, image.IplImage.NChannels))
                {
                    m.Zero();
                    // Thickness -1 fills the inner rectangle on the zeroed mask, so the AND copies
                    // only pixels inside it into dst.
                    m.Rectangle(new CvRect(Range, Range, width, height), 255, -1);
                    image.IplImage.And(m, dst);
                }
            }
            else
            {
                // When the border covers the whole image, the result is entirely zero.
                dst.Zero();
            }

            return ConMasImage.FromIplImage(dst);
        }
    }

}
