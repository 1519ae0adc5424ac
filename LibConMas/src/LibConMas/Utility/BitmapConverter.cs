/*
 * WPF の BitmapImage を System.Drawing の Bitmap に変換する。
 */
using System.IO;
using System.Windows.Media.Imaging;

namespace LibConMas.Utility
{
    public static class BitmapConverter
    {
        public static System.Drawing.Bitmap BitmapImageToBitmap(BitmapImage bitmapImage)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                BitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmapImage));
                encoder.Save(ms);
                using (var bmp = new System.Drawing.Bitmap(ms))
                {
                    return new System.Drawing.Bitmap(bmp);
                }
            }
        }
    }
}
