/*
 * Wraps an OpenCvSharp IplImage as the image type passed between operations. It converts to and
 * from files, System.Drawing bitmaps, WPF BitmapImage and Base64 PNG text. Width, Height, Channels
 * and BitsPerPixel report 0 when no image is assigned. The wrapper owns its IplImage: Dispose and
 * the finalizer release it, and Load releases the previous one. FromIplImage takes the given image
 * as its own. Save writes to a temporary file first and then moves it onto the target name.
 */
using System;
using OpenCvSharp;
using System.IO;
using System.Windows.Media.Imaging;
using LibConMas.Utility;

namespace LibConMas.Imaging
{
    /// <summary>
    /// conmasで扱う画像（Bitmap)
    /// </summary>
    public class ConMasImage : IDisposable
    {
        /// <summary>
        /// This is the native image behind every property. It is null until one is assigned, and
        /// Dispose sets it back to null.
        /// </summary>
        private IplImage image;

        /// <summary>
        /// 画像が割当られているかどうか
        /// </summary>
        public bool Assigned
        {
            get
            {
                return (image != null);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ConMasImage()
        {
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~ConMasImage()
        {
            // Releases the native image when Dispose was never called. Dispose suppresses
            // finalization, so this runs at most once.
            Dispose();
        }

        /// <summary>
        /// 指定された画像に保存する
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="format"></param>
        public void Save(string fileName, ImageFormat format)
        {
            if (!Assigned)
            {
                throw new InvalidOperationException("not assigned");
            }
            // 9 is the highest PNG compression level that OpenCV accepts: files are smaller but
            // slower to write.
            int[] pngParam = null;
            string ext = "";
            // A format not listed leaves the extension empty, so the temporary name ends in just
            // ".tmp".
            switch (format)
            {
                case ImageFormat.Bmp:
                    ext = ".bmp";
                    break;
                case ImageFormat.Jpeg:
                    ext = ".jpg";
                    break;
                case ImageFormat.Gif:
                    ext = ".gif";
                    break;
                case ImageFormat.Tiff:
                    ext = ".tif";
                    break;
                case ImageFormat.Png:
                    ext = ".png";
                    pngParam = new int[] { OpenCvSharp.CvConst.CV_IMWRITE_PNG_COMPRESSION, 9 };
                    break;
            }

            // OpenCV chooses the encoder from the file extension, so the temporary name carries
            // the format's extension. For example, "out.png" saved as Png is first written to
            // "out.png.tmp.png".
            string tempFileName = string.Format("{0}.tmp{1}", fileName, ext);
            if (System.IO.File.Exists(tempFileName))
            {
                System.IO.File.Delete(tempFileName);
            }
            // Creates any missing parent folders before writing.
            string tempDir = System.IO.Path.GetDirectoryName(tempFileName);
            if (!string.IsNullOrEmpty(tempDir))
            {
                System.IO.Directory.CreateDirectory(tempDir);
            }
            if (pngParam != null)
            {
                this.IplImage.SaveImage(tempFileName, pngParam);
            }
            else
            {
                this.IplImage.SaveImage(tempFileName);
            }
            // File.Move fails when the destination already exists, so the old target is deleted
            // first.
            if (System.IO.File.Exists(fileName))
            {
                System.IO.File.Delete(fileName);
            }
            System.IO.File.Move(tempFileName, fileName);
        }

        /// <summary>
        /// ファイルから画像をロードする
        /// </summary>
        /// <param name="fileName"></param>
        public void Load(string fileName)
        {
            // The new IplImage is built before the old one is released. If decoding fails, the
            // image already held stays in place.
            using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(fileName))
            {
                OpenCvSharp.IplImage newImage = OpenCvSharp.IplImage.FromBitmap(bmp);
                if (IplImage != null)
                {
                    IplImage.Dispose();
                }
                IplImage = newImage;
            }

        }

        /// <summary>
        /// ビットマップに変換
        /// </summary>
        /// <returns></returns>
        public System.Drawing.Bitmap ToBitmap()
        {
            return image.ToBitmap();
        }

        /// <summary>
        /// BitmapImageに変換
        /// </summary>
        /// <returns></returns>
        public BitmapImage ToBitmapImage()
        {
            BitmapImage result = null;
            using (System.Drawing.Bitmap bmp = ToBitmap())
            {
                // The stream is left open because it becomes the result's StreamSource. Freeze
                // makes the BitmapImage read-only so it can be used from other threads.
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                ms.Position = 0;
                result = new BitmapImage();
                result.BeginInit();
                result.StreamSource = ms;
                result.EndInit();
                result.Freeze();
            }
            return result;
        }

        /// <summary>
        /// 画像サイズを返す
        /// </summary>
        public System.Drawing.Size Size
        {
            get { return new System.Drawing.Size(Width, Height); }
        }

        /// <summary>
        /// 画像の幅を返す
        /// </summary>
        public int Width
        {
            get
            {
                if (!Assigned)
                {
                    return 0;
                }
                return image.Width;
            }
        }

        /// <summary>
        /// 画像の高さを返す
        /// </summary>
        public int Height
        {
            get
            {
                if (!Assigned)
                {
                    return 0;
                }
                return image.Height;
            }
        }

        /// <summary>
        /// 画像の色チャンネル数
        /// </summary>
        public int Channels
        {
            get
            {
                if (!Assigned)
                {
                    return 0;
                }
                return image.NChannels;
            }
        }

        /// <summary>
        /// 画像の１ピクセルあたりのビット数
        /// </summary>
        public int BitsPerPixel
        {
            get
            {
                if (!Assigned)
                {
                    return 0;
                }
                return image.Bpp;
            }
        }

        /// <summary>
        /// 保持するOpenCvSharpのIplImageを渡す
        /// </summary>
        public IplImage IplImage
        {
            get { return image; }
            set { image = value; }
        }

        /// <summary>
        /// 外部のプロセスへ入力するPNGのBase64文字列
        /// </summary>
        /// <returns></returns>
        public string ToRequestData()
        {
            string result = "";
            using (System.Drawing.Bitmap bmp = image.ToBitmap())
            {
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                {
                    bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                    ms.Position = 0;
                    // The result is the Base64 text of the image encoded as PNG.
                    result = Convert.ToBase64String(ms.ToArray());
                }
            }
            return result;
        }

        /// <summary>
        /// Base64文字列からConMasImageに変換する
        /// </summary>
        /// <param name="base64"></param>
        /// <returns></returns>
        public static ConMasImage FromBase64(string base64)
        {
            ConMasImage result = null;
            using (MemoryStream ms = new MemoryStream())
            {
                // Convert.FromBase64String throws a FormatException when the text is not valid
                // Base64.
                byte[] bytes = Convert.FromBase64String(base64);
                ms.Write(bytes, 0, bytes.Length);
                ms.Position = 0;

                // The bitmap and its stream stay open until FromBitmap has finished reading them.
                using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(ms))
                {
                    result = FromBitmap(bmp);
                }
            }
            return result;
        }

        /// <summary>
        /// Base64形式の画像データをBitmapImageに変換
        /// </summary>
        /// <param name="base64"></param>
        /// <returns></returns>
        public static BitmapImage FromBase64ToBitmapImage(string base64)
        {
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                byte[] bytes = Convert.FromBase64String(base64);
                ms.Write(bytes, 0, bytes.Length);
                ms.Position = 0;
                BitmapImage result = new BitmapImage();
                result.BeginInit();
                // With OnLoad, the picture is decoded during EndInit, so the stream can be
                // disposed when the using block returns.
                result.CacheOption = BitmapCacheOption.OnLoad;
                result.StreamSource = ms;
                result.EndInit();
                return result;
            }
        }

        /// <summary>
        /// Bitmapから作成する
        /// </summary>
        /// <param name="bitmap"></param>
        /// <returns></returns>
        public static ConMasImage FromBitmap(System.Drawing.Bitmap bitmap)
        {
            ConMasImage newImage = new ConMasImage();
            // Indexed (palette) formats of 1, 4 and 8 bits are first redrawn onto a 32-bit ARGB
            // bitmap, so the conversion always receives direct colour pixels.
            if (bitmap.PixelFormat == System.Drawing.Imaging.PixelFormat.Format8bppIndexed
                || bitmap.PixelFormat == System.Drawing.Imaging.PixelFormat.Format4bppIndexed
                || bitmap.PixelFormat == System.Drawing.Imaging.PixelFormat.Format1bppIndexed)
            {
                using (System.Drawing.Bitmap newBitmap = new System.Drawing.Bitmap(bitmap.Width, bitmap.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
                {
                    using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(newBitmap))
                    {
                        g.DrawImage(bitmap, 0, 0, bitmap.Width, bitmap.Height);
                    }
                    newImage.image = OpenCvSharp.IplImage.FromBitmap(newBitmap);
                }
            }
            else
            {
                newImage.image = OpenCvSharp.IplImage.FromBitmap(bitmap);
            }
            return newImage;
        }

        /// <summary>
        /// BitmapImageから作成する
        /// </summary>
        /// <param name="bitmapImage"></param>
        /// <returns></returns>
        public static ConMasImage FromBitmapImage(System.Windows.Media.Imaging.BitmapImage bitmapImage)
        {
            // The intermediate Bitmap is disposed in the finally block, even when FromBitmap
            // throws.
            System.Drawing.Bitmap bmp = BitmapConverter.BitmapImageToBitmap(bitmapImage);
            try
            {
                return FromBitmap(bmp);
            }
            finally
            {
                bmp.Dispose();
            }
        }

        /// <summary>
        /// IPLImageから作成する
        /// </summary>
        /// <param name="iplImage"></param>
        /// <returns></returns>
        public static ConMasImage FromIplImage(IplImage iplImage)
        {
            ConMasImage result = new ConMasImage();
            // The given IplImage is stored as it is. Disposing the returned wrapper also releases
            // the image the caller passed in.
            result.image = iplImage;
            return result;
        }

        /// <summary>
        /// ファイルから作成する
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static ConMasImage FromFile(string fileName)
        {
            ConMasImage newImage = new ConMasImage();
            // The file is opened as a stream, so that under Mono the image database's backslash
            // paths go through MONO_IOMAP (libgdiplus opens a file name natively).
            using (FileStream stream = File.OpenRead(fileName))
            using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(stream))
            {
                newImage = FromBitmap(bmp);
            }
            return newImage;
        }

        /// <summary>
        /// 背景画像を作成
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="channels"></param>
        /// <param name="color"></param>
        /// <returns></returns>
        public static ConMasImage CreateBlankImage(int width, int height, int channels, CvColor color)
        {
            // For example, CreateBlankImage(100, 50, 3, color) gives a 100x50, 3-channel, 8-bit
            // image with every pixel set to color.
            IplImage newIplImage = new IplImage(width, height, BitDepth.U8, channels);
            newIplImage.Set(color);
            return ConMasImage.FromIplImage(newIplImage);
        }

        /// <summary>
        /// オブジェクトの解放
        /// </summary>
        public void Dispose()
        {
            // A second call finds image already null and only suppresses finalization again.
            if (image != null)
            {
                image.Dispose();
                image = null;
            }
            GC.SuppressFinalize(this);
        }
    }
}
