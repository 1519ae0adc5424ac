using System;
using System.Drawing;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// クラスターの領域(シートに対する割合 0～1 の left/top/right/bottom)をシートの大きさからピクセルにし、
    /// 画像を領域に縦横比を保って収める位置と大きさを求めます。
    /// </summary>
    public class PointWriter
    {
        /// <summary>領域の大きさ(ピクセル、最小 1)</summary>
        public Size size { get; private set; }

        public PointWriter(decimal left, decimal top, decimal right, decimal bottom, float sheetWidth, float sheetHeight)
        {
            int width = (int)Math.Round((double)(right - left) * sheetWidth);
            int height = (int)Math.Round((double)(bottom - top) * sheetHeight);
            size = new Size(Math.Max(1, width), Math.Max(1, height));
        }

        /// <summary>
        /// 画像(dstWidth × dstHeight)を領域(areaWidth × areaHeight)に縦横比を保って収め、中央に置く位置と大きさにします。
        /// </summary>
        public void resizeImageKeep(ref float x, ref float y, ref float dstWidth, ref float dstHeight, int areaWidth, int areaHeight)
        {
            float scale = Math.Min(areaWidth / dstWidth, areaHeight / dstHeight);
            dstWidth *= scale;
            dstHeight *= scale;
            x = (areaWidth - dstWidth) / 2;
            y = (areaHeight - dstHeight) / 2;
        }
    }

    /// <summary>
    /// 画像を登録するクラスターの情報(ClusterImageBiz がシートのクラスターごとに集める)
    /// </summary>
    public partial class ClusterReportData
    {
    }
}
