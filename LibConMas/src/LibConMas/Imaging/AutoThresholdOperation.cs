/*
 * Binarizes a single-channel image with OpenCV's mean adaptive threshold. Each pixel is compared
 * with the mean of a square neighborhood whose size scales with the smaller image side.
 */
using OpenCvSharp;
using System;
using System.Linq;

namespace LibConMas.Imaging
{
    public class AutoThresholdOperation : IOperation
    {
        private readonly double MaxValue = 255;

        public AutoThresholdOperation()
        {
        }


        public Operator Operator => Operator.AutoThreshold;

        public ConMasImage Operate(ConMasImage image)
        {
            // Only one-channel images are accepted; anything else throws ArgumentException.
            Except.True(image.IplImage.NChannels == 1, typeof(ArgumentException), "NChannles");

            var dst = new IplImage(image.IplImage.Size, image.IplImage.Depth, image.IplImage.NChannels);

            // 二値化（近傍の平均値を閾値とする適応的二値化）
            // blockSizeの計算式は、以前安定していた100x100前後の画像の場合に使われていた21をを基準に
            // よく調査した結果、小さすぎると二値化にムラが出来るし、大きすぎると二値化できないこともあるため、
            // ある程度大きな画像（700x3000）でも対応できるように、2割くらいの大きさが良い。
            // 奇数であることを加味して、11以上にしておく（小さすぎても運用に問題あるかもしれない）
            var blockSize = Math.Max((int)Math.Round(Math.Min(image.Width, image.Height) * 0.2d), 11);
            // The block size must be odd. For example, a 700x3000 image gives 140, raised to 141,
            // while a 40x40 image gives max(8, 11) = 11.
            if (blockSize % 2 == 0)
            {
                blockSize += 1;
            }
            // With constant 0, pixels brighter than their neighborhood mean become 255 and all
            // others become 0.
            Cv.AdaptiveThreshold(
                image.IplImage,
                dst,
                MaxValue,
                AdaptiveThresholdType.MeanC,
                ThresholdType.Binary,
                blockSize, 0);

            return ConMasImage.FromIplImage(dst);
        }
    }
}
