/*
 * Finds marked input boxes on a rendered page. IsClusterPattern accepts a pixel that is the
 * top-left corner of a black-bordered box. GetClusterRect then follows the box's top and left
 * border lines from that corner to find its right and bottom edges. Both rely on Image's
 * black/white classification and use PixelThreshold and LinePixelThreshold as lengths in pixels.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace ConMasClient.Common.ExcelProcessor;

public class ClusterImage : Image {
    public ClusterImage(Stream stream) : base(stream) { }

    /// <summary>
    /// Re-encodes the bitmap as BMP in memory so that the Stream-based base constructor can decode
    /// it.
    /// </summary>
    public ClusterImage(Bitmap bitmap) : base(ConvertBitmapToStream(bitmap)) { }

    private static Stream ConvertBitmapToStream(Bitmap bitmap) {
        MemoryStream stream = new MemoryStream();
        bitmap.Save(stream, ImageFormat.Bmp);
        return stream;
    }

    /// <summary>
    /// Walks right along row y from x+1 and stops at the first white pixel that has no black pixel
    /// in the LinePixelThreshold rows below it; that column becomes Right. A short gap in the top
    /// line is therefore bridged when black continues just below it. Bottom is found the same way
    /// down column x, and the image width or height is used when no end is found. Left2..Bottom2
    /// keep the pixel rectangle before callers normalize it.
    /// </summary>
    public ClusterRect GetClusterRect(int x, int y) {
        var rect = new ClusterRect();
        rect.Left = x;
        rect.Top = y;

        int i, j;
        // image width
        rect.Right = Width;
        for (i = x + 1; i < Width - 1; i++) {
            bool anyClustered = false;
            if (GetPixelColor(i, y) == Image.Color.White) {
                for (int y1 = 1; y1 <= LinePixelThreshold; y1++) {
                    if (GetPixelColor(i, y + y1) == Image.Color.Black) {
                        anyClustered = true;
                        break;
                    }
                }
                if (anyClustered == false) {
                    rect.Right = i;
                    break;
                }
            }
        }
        // image height
        rect.Bottom = Height;
        for (j = y + 1; j < Height - 1; j++) {
            bool anyClustered = false;
            if (GetPixelColor(x, j) == Image.Color.White) {
                for (int x1 = 1; x1 <= LinePixelThreshold; x1++) {
                    if (GetPixelColor(x + x1, j) == Image.Color.Black) {
                        anyClustered = true;
                        break;
                    }
                }
                if (anyClustered == false) {
                    rect.Bottom = j;
                    break;
                }
            }
        }
        rect.Left2 = rect.Left;
        rect.Top2 = rect.Top;
        rect.Right2 = rect.Right;
        rect.Bottom2 = rect.Bottom;
        return rect;
    }

    /// <summary>
    /// Accepts (x,y) only when it is black and its left, top and top-left neighbors are white,
    /// which makes it a candidate top-left corner. The three checks below can then reject it. Each
    /// check is skipped when its pixels would fall too close to the image edge.
    /// </summary>
    public bool IsClusterPattern(int x, int y) {
        bool isCluster = false;
        var target = base.GetPixelColor(x, y);
        var leftTarget = base.GetPixelColor(x - 1, y);
        var topTarget = base.GetPixelColor(x, y - 1);
        var leftTopTarget = base.GetPixelColor(x - 1, y - 1);
        if (target == Image.Color.Black &&
            leftTarget == Image.Color.White &&
            topTarget == Image.Color.White &&
            leftTopTarget == Image.Color.White) {
            isCluster = true;
        }

        // Rejects the corner when the PixelThreshold pixels to its left, PixelThreshold rows down,
        // are all non-white, and likewise above it, PixelThreshold columns right; either means the
        // black area extends past the corner. With the default 6 and a corner at (10,10), the
        // pixels checked are (4..9,16) and (16,4..9).
        if (isCluster && x > PixelThreshold && y + PixelThreshold < Height) {
            for (int i = 1; i <= PixelThreshold; i++) {
                if (base.GetPixelColor(x - i, y + PixelThreshold) == Image.Color.White) { break; }
                if (i == PixelThreshold) {
                    isCluster = false;
                }
            }
        }

        if (isCluster && y > PixelThreshold && x + PixelThreshold < Width) {
            for (int i = 1; i <= PixelThreshold; i++) {
                if (base.GetPixelColor(x + PixelThreshold, y - i) == Image.Color.White) { break; }
                if (i == PixelThreshold) {
                    isCluster = false;
                }
            }
        }

        // The border lines must start here: the next LinePixelThreshold pixels to the right, and
        // below in the next check, must all be non-white; with the default 3 and a corner at
        // (10,10), these are (11..13,10) and (10,11..13).
        if (isCluster && x > LinePixelThreshold && x + LinePixelThreshold < Width) {
            for (int i = 1; i <= LinePixelThreshold; i++) {
                if (base.GetPixelColor(x + i, y) == Image.Color.White) {
                    isCluster = false;
                    break;
                }
            }
        }

        if (isCluster && y > LinePixelThreshold && y + LinePixelThreshold < Height) {
            for (int i = 1; i <= LinePixelThreshold; i++) {
                if (base.GetPixelColor(x, y + i) == Image.Color.White) {
                    isCluster = false;
                    break;
                }
            }
        }
        return isCluster;
    }
}
