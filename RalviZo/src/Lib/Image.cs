/*
 * Decodes an image stream into a 24-bit pixel buffer and tells whether a pixel is black, white or
 * neither. The constructor copies every row of the locked bitmap into Bytes, padding included,
 * then releases the bitmap, so later lookups need only Stride and Bytes. GetPixelColor checks
 * bounds, turns the coordinates into a byte offset through GetByteAddress, and tests only the
 * first byte of that pixel.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace RalviZo.Lib
{
    /// <summary>
    /// 画像の情報
    /// </summary>
    class Image
    {
        public enum Color
        {
            White = 0,
            Black = 1,
            Unknown = 2
        }

        /// <summary>
        /// 画像の幅
        /// </summary>
        public int Width { private set; get; }

        /// <summary>
        /// 画像の高さ
        /// </summary>
        public int Height { private set; get; }

        /// <summary>
        /// 画像の中身
        /// 24BitのRGB形式で保存される
        /// </summary>
        public byte[] Bytes { private set; get; }

        /// <summary>
        /// 画像ごとのバイト列の間隔数
        /// 4の倍数
        /// </summary>
        public int Stride { private set; get; }

        /// <summary>
        /// 画像読み込みコンストラクタ
        /// 読み込み時には24Bitの画像に
        /// </summary>
        /// <param name="stream"></param>
        public Image(Stream stream)
        {
            System.Drawing.Bitmap bmp = null;
            System.Drawing.Imaging.BitmapData bData = null;
            try
            {
                bmp = new System.Drawing.Bitmap(stream);

                this.Width = bmp.Width;
                this.Height = bmp.Height;

                // ビットマップデータをロック
                bData = bmp.LockBits(new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height),
                                     System.Drawing.Imaging.ImageLockMode.ReadOnly,
                                     System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                // ビットマップを4の倍数までの数になるようにするためのオフセット
                int offset;
                // Rows are padded to a multiple of four bytes; for example, Width 5 gives 15
                // bytes, 15 % 4 = 3, so offset is 1 and Stride is 16.
                if (this.Width * 3 % 4 == 0)
                {
                    offset = 0;
                }
                else
                {
                    offset = 4 - (this.Width * 3) % 4;
                }
                this.Stride = this.Width * 3 + offset;

                // 画像をバイトデータとして取得
                this.Bytes = new byte[this.Stride * this.Height];
                Marshal.Copy(bData.Scan0, this.Bytes, 0, this.Bytes.Length);

            }
            catch (OutOfMemoryException ex)
            {
                LogController.logger.Error("Constructor Image Error.", ex);
                // Running out of memory while loading or copying is logged and rethrown as the
                // TooLargeWorksheetSize code; other exceptions pass through unchanged.
                throw new ExcelControllerException("TooLargeWorksheetSize");
            }
            finally
            {
                // ビットマップのロック解除
                if (bData != null)
                {
                    // Unlocking comes before Dispose because the lock belongs to the bitmap.
                    bmp.UnlockBits(bData);
                }
                if (bmp != null)
                {
                    bmp.Dispose();
                }
            }
        }

        /// <summary>
        /// 座標に該当する画素のアドレスを取得する
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int GetByteAddress(int x, int y)
        {
            // Returns -1 past the right or bottom edge; otherwise returns the offset, so with
            // Stride 16 pixel (2, 1) starts at 1 * 16 + 2 * 3 = 22.
            if (x >= this.Width || y >= this.Height)
            {
                return -1;
            }

            //1ライン＝ストライド分のバイト数　= この画像の本来の幅　+ 補正分

            return y * Stride + x * 3;
        }

        public Color GetPixelColor(int x, int y)
        {
            // Out-of-range coordinates return Unknown before any array access, so no -1 index
            // arises here.
            if (x >= this.Width || y >= this.Height)
            {
                return Color.Unknown;
            }

            try
            {
                //RGB値が白か黒のどちらか片方で画像が出来てると見込んでセルの値を判断する
                switch (this.Bytes[GetByteAddress(x, y)])
                {
                    // 第1バイト目が0なら黒
                    case 0:
                        return Color.Black;
                    // 255なら白
                    case 255:
                        return Color.White;
                    // Only the first byte is read, so a pixel whose other two bytes differ is
                    // still judged by that byte alone.
                    default:
                        return Color.Unknown;
                }
            }
            catch (Exception ex)
            {
                // The error is logged with its coordinates before being rethrown.
                LogController.logger.Error(string.Format("GetPixelColor. x = {0}, y = {1}", x, y), ex);
                throw ex;
            }
        }
    }
}
