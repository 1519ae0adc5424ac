/*
 * Crops the rectangle of a Cluster out of a ConMasImage. The cluster edges are fractions of the
 * image size; they are scaled to pixels here and passed to the ImageProcessor as a ClipOperation.
 * Errors are logged under Section and thrown again.
 */
using System;

using LibConMas.Imaging;

namespace LibConMas.ImageDb
{
    /// <summary>
    /// イメージ切り抜き機能を提供します.
    /// </summary>
    public class ClipOut
    {
        public static readonly string Section = "ClipOut";

        /// <summary>
        /// Private constructor, so the class is used only through the static Clip.
        /// </summary>
        private ClipOut()
        {
        }

        /// <summary>
        /// 指定されたクラスターでイメージを切り抜きます.
        /// </summary>
        /// <param name="processor">処理オブジェクト.</param>
        /// <param name="image">対象イメージ.</param>
        /// <param name="cluster">対象クラスター.</param>
        /// <returns>切り抜き後のイメージ.</returns>
        public static ConMasImage Clip(
            ImageProcessor processor, ConMasImage image, Cluster cluster)
        {
            ConMasImage clipImage = null;
            try
            {
                double originWidth = (double)image.Width;
                double originHeight = (double)image.Height;

                // Math.Round rounds halves to even. Example: width 1000 with Left 0.25 and Right
                // 0.5 gives x 250 and width 250. No clamping is done here, so edges outside 0 to 1
                // reach ClipOperation as they are; Cluster.Trim is what clamps them.
                int left = (int)Math.Round(originWidth * cluster.Left);
                int right = (int)Math.Round(originWidth * cluster.Right);
                int bottom = (int)Math.Round(originHeight * cluster.Bottom);
                int top = (int)Math.Round(originHeight * cluster.Top);

                // A box that rounds to zero width or height is widened to one pixel, so
                // ClipOperation never receives a zero size.
                if (left == right)
                {
                    right = left + 1;
                }
                if (bottom == top)
                {
                    bottom = top + 1;
                }

                clipImage = processor.Operate(image, new ClipOperation(
                    left, top, right - left, bottom - top));
            }
            catch (Exception ex)
            {
                Log.Exception(Section, ex);
                throw ex;
            }
            return clipImage;
        }
    }
}
