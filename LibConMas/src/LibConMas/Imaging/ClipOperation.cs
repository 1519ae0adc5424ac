/*
 * Crops a rectangle out of an image into a new image. Area is range-checked when set. Operate then
 * checks it against the image so that at least one pixel overlaps, trims it to the image bounds,
 * and copies that region through an ROI on the source.
 */
using OpenCvSharp;
using System;
using System.Drawing;

namespace LibConMas.Imaging
{
    /// <summary>
    /// <see cref="Operator.Clip"/>
    /// クリップ演算を表すクラス
    /// </summary>
    public class ClipOperation : IOperation
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ClipOperation()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="area">クリップ領域</param>
        public ClipOperation(Rectangle area)
        {
            Area = area;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="x">開始位置X</param>
        /// <param name="y">開始位置Y</param>
        /// <param name="width">幅</param>
        /// <param name="height">高さ</param>
        public ClipOperation(int x, int y, int width, int height)
        {
            Area = new Rectangle(x, y, width, height);
        }

        private Rectangle area;
        /// <summary>
        /// Setter limits: X and Y must lie within -10000..10000, and width and height within
        /// 1..10000.
        /// </summary>
        private readonly int maxValue = 10000;
        private readonly int minValue = -10000;
        private readonly int minSize = 1;
        /// <summary>
        /// クリップ範囲
        /// </summary>
        public Rectangle Area
        {
            get
            {
                return area;
            }
            set
            {
                // Each check clamps the value and compares it with the original; for example,
                // Width 0 fails because it clamps to 1.
                Except.True(Math.Min(Math.Max(value.X, minValue), maxValue) == value.X,
                    typeof(ArgumentOutOfRangeException), "X");
                Except.True(Math.Min(Math.Max(value.Y, minValue), maxValue) == value.Y,
                    typeof(ArgumentOutOfRangeException), "Y");
                Except.True(Math.Min(Math.Max(value.Width, minSize), maxValue) == value.Width,
                    typeof(ArgumentOutOfRangeException), "Width");
                Except.True(Math.Min(Math.Max(value.Height, minSize), maxValue) == value.Height,
                    typeof(ArgumentOutOfRangeException), "Height");
                area = value;
            }
        }

        /// <summary>
        /// 演算子
        /// </summary>
        public Operator Operator => Operator.Clip;

        /// <summary>
        /// 演算を実行します。
        /// </summary>
        /// <param name="image">イメージ</param>
        /// <returns>演算済みイメージ</returns>
        public ConMasImage Operate(ConMasImage image)
        {
            Except.NotNull(image, typeof(ArgumentNullException), "image");
            Except.NotZero(image.Width, typeof(ArgumentOutOfRangeException), "image.Width");
            Except.NotZero(image.Height, typeof(ArgumentOutOfRangeException), "image.Height");
            Except.NotNull(area, typeof(ArgumentNullException), "Area");

            // X must lie between 1 - Width and image width - 1 so that at least one column
            // overlaps. For Width 50 on a 100-wide image, X from -49 to 99 is accepted; the Y
            // check works the same way.
            Except.True(Math.Min(Math.Max(area.X, (-area.Width) + minSize), image.Width - minSize) == area.X,
                typeof(ArgumentOutOfRangeException), "Area");
            Except.True(Math.Min(Math.Max(area.Y, (-area.Height) + minSize), image.Height - minSize) == area.Y,
                typeof(ArgumentOutOfRangeException), "Area");

            // Rectangle is a struct, so trimming this copy leaves Area unchanged.
            var clipArea = area;
            // A negative origin is trimmed; for example, X = -20 with Width 50 becomes X = 0 with
            // Width 30.
            if (clipArea.Left < 0)
            {
                clipArea.Width += clipArea.X;
                clipArea.X = 0;
            }
            if (clipArea.Top < 0)
            {
                clipArea.Height += clipArea.Y;
                clipArea.Y = 0;
            }
            // Overhang is cut off. For example, X 80 with Width 50 on a 100-wide image ends at
            // 130, so Width becomes 20.
            if (clipArea.Right > image.Width)
            {
                clipArea.Width -= clipArea.Right - image.Width;
            }
            if (clipArea.Bottom > image.Height)
            {
                clipArea.Height -= clipArea.Bottom - image.Height;
            }

            // The output is sized to the trimmed area, so it can be smaller than Area.
            var dst = new IplImage(clipArea.Width, clipArea.Height, image.IplImage.Depth, image.IplImage.NChannels);
            var cvArea = new CvRect(clipArea.X, clipArea.Y, clipArea.Width, clipArea.Height);
            // The ROI restricts Copy to the clip area; ResetROI then returns the source image to
            // full-frame use for later operations.
            image.IplImage.SetROI(cvArea);
            image.IplImage.Copy(dst);
            image.IplImage.ResetROI();

            return ConMasImage.FromIplImage(dst);
        }
    }

}
