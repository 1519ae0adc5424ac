/*
 * Detects edges with OpenCV's Canny and writes the edge map into a new image of the same size,
 * depth and channel count as the input. The two properties are passed as Canny's two hysteresis
 * thresholds.
 */
using OpenCvSharp;

namespace LibConMas.Imaging
{
    /// <summary>
    /// <see cref="Operator.Canny"/>
    /// エッジ検出を表すクラス
    /// </summary>
    public class CannyOperation : IOperation
    {
        /// <summary>
        /// 閾値1
        /// </summary>
        public double Iteration1
        {
            get; set;
        }

        /// <summary>
        /// 閾値2
        /// </summary>
        public double Iteration2
        {
            get; set;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CannyOperation()
        {
            // Default thresholds are 50 and 200.
            Iteration1 = 50;
            Iteration2 = 200;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="iteration1">閾値1</param>
        /// <param name="iteration2">閾値2</param>
        public CannyOperation(double iteration1, double iteration2)
        {
            Iteration1 = iteration1;
            Iteration2 = iteration2;
        }

        /// <summary>
        /// 演算子
        /// </summary>
        public Operator Operator => Operator.Canny;

        /// <summary>
        /// 演算を行います。
        /// </summary>
        /// <param name="image">イメージ</param>
        /// <returns>演算済みイメージ</returns>
        public ConMasImage Operate(ConMasImage image)
        {
            var dst = new IplImage(image.IplImage.Size, image.IplImage.Depth, image.IplImage.NChannels);
            // Gradients above the higher threshold start edges, and connected gradients above the
            // lower one extend them. OpenCV swaps the two if they are given in reverse order.
            Cv.Canny(image.IplImage, dst, Iteration1, Iteration2);
            return ConMasImage.FromIplImage(dst);
        }
    }
}
