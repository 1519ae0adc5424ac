/*
 * Decodes an image stream once into a 24-bit pixel byte array, then classifies single pixels as
 * black, white or outside the image; ClusterImage builds its box detection on this. The bitmap is
 * released inside the constructor, so later reads only touch Bytes.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Policy;

namespace ConMasClient.Common.ExcelProcessor;
public class Image {
    /// <summary>
    /// Format24bppRgb uses three bytes per pixel, so a pixel starts at y*Stride + x*3.
    /// </summary>
    private const int bytesPerPixel = 3;

    public enum Color {
        White = 0,
        Black = 1,
        Unknown = 2,
    }

    public int Width { get; private set; }
    public int Height { get; private set; }
    /// <summary>
    /// Row length in bytes. It can exceed Width*3 because GDI+ pads each row to a multiple of 4;
    /// for Width 10, Stride is 32.
    /// </summary>
    public int Stride { get; private set; }
    public byte[] Bytes { get; private set; }
    public int PixelThreshold { get; protected set; } = 6;
    public int LinePixelThreshold { get; protected set; } = 3;

    public Image(Stream stream) {
        Bitmap image = null;
        BitmapData data = null;
        try {
            image = new Bitmap(stream);
            Width = image.Width;
            Height = image.Height;
            // Locking as Format24bppRgb converts any source format, such as 32-bit PNG, to the
            // same three-byte layout.
            data = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            Stride = data.Stride;
            Bytes = new byte[Stride * Height];
            Marshal.Copy(data.Scan0, Bytes, 0, Bytes.Length);
        }
        catch (OutOfMemoryException) {
            // ビットマップ、x軸方向、y軸方向の処理過多によるメモリ不足エラー            
            throw;
        }
        finally {
            if (data != null) {
                image.UnlockBits(data);
            }

            if (image != null) {
                image.Dispose();
            }
        }
    }

    public int GetByteAddress(int x, int y) {
        if (x < 0 || y < 0 || x >= Width || y >= Height) {
            return -1;
        }
        return y * Stride + x * bytesPerPixel;
    }

    /// <summary>
    /// Reads only the pixel's first byte, the blue channel in GDI+ order. Exactly 0 is Black, any
    /// other value is White, and coordinates outside the image give Unknown.
    /// </summary>
    public Color GetPixelColor(int x, int y) {
        if (x < 0 || y < 0 || x >= Width || y >= Height) {
            return Color.Unknown;
        }

        try {
            switch (Bytes[GetByteAddress(x, y)]) {
                case 0:
                    return Color.Black;
                case 255:
                    return Color.White;
                default:
                    return Color.White;
            }
        }
        catch (Exception) {
            throw;
        }
    }
}
