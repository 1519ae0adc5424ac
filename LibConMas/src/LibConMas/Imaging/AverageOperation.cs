/*
 * Box-blurs an 8-bit image with one or three channels using OpenCV's Smooth with a Range-by-Range
 * neighborhood. Range is validated as odd and within 1..99 whenever it is set, including from the
 * constructors.
 */
using OpenCvSharp;
using System;

namespace LibConMas.Imaging
{
    /// <summary>
    /// <see cref="Operator.Average"/>
    /// 平均化演算を表すクラス
    /// </summary>
    public class AverageOperation : IOperation
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AverageOperation()
        {
            // 1 is the smallest valid odd size; a 1x1 box leaves pixel values unchanged.
            Range = 1;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="range">参照範囲</param>
        public AverageOperation(int range)
        {
            Range = range;
        }

        private int range;
        private readonly int lowerLimit = 0;
        private readonly int upperLimit = 99;
        /// <summary>
        /// 参照範囲
        /// </summary>
        public int Range
        {
            get
            {
                return range;
            }
            set
            {
                // A value is accepted only if clamping it to 0..99 leaves it unchanged. Together
                // with the odd check below, the valid values are 1, 3, ..., 99, and a bad
                // constructor argument throws too.
                Except.True(Math.Min(Math.Max(value, lowerLimit), upperLimit) == value,
                    typeof(ArgumentOutOfRangeException), "range");
                Except.True(value % 2 != 0, typeof(ArgumentException), "奇数を指定してください", "range");
                range = value;
            }
        }

        /// <summary>
        /// 演算子
        /// </summary>
        public Operator Operator => Operator.Average;

        /// <summary>
        /// 演算を行います
        /// </summary>
        /// <param name="image">イメージ</param>
        /// <returns>演算済みイメージ</returns>
        public ConMasImage Operate(ConMasImage image)
        {
            // Checks run in order (null, zero width, zero height, depth, channels), and the first
            // failing one throws.
            Except.NotNull(image, typeof(ArgumentNullException), "image");
            Except.NotZero(image.Width, typeof(ArgumentOutOfRangeException), "image.Width");
            Except.NotZero(image.Height, typeof(ArgumentOutOfRangeException), "image.Height");
            Except.True(image.IplImage.Depth == BitDepth.U8, typeof(Exception), "符号なし8bitの画像を指定してください");
            Except.True(image.IplImage.NChannels == 1 || image.IplImage.NChannels == 3,
                typeof(Exception), "1・3チャンネルの画像を指定してください");

            var dst = new IplImage(image.IplImage.Size, image.IplImage.Depth, image.IplImage.NChannels);
            // Range is the box size, so Range 3 replaces each pixel with the average of its 3x3
            // neighborhood.
            image.IplImage.Smooth(dst, SmoothType.Blur, Range);
            return ConMasImage.FromIplImage(dst);
        }
    }
}
