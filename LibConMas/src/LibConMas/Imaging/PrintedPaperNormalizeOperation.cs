/*
 * Turns a 3- or 4-channel 8-bit image into a new one-channel gray image, pixel by pixel. For each
 * pair of channels whose difference reaches a threshold, the code changes the channel values
 * before averaging them. Pixels whose channels are nearly equal keep roughly their plain average.
 * The input image is only read, and the caller owns the returned one.
 */
using System;

namespace LibConMas.Imaging
{
	public class PrintedPaperNormalizeOperation : IOperation
	{
		public PrintedPaperNormalizeOperation()
		{
		}

        /// <summary>
        /// Operation
        /// </summary>
        public Operator Operator
		{
			get { return Operator.PrintedPaperNormalize; }
		}

        /// <summary>
        /// Operate
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public unsafe ConMasImage Operate(ConMasImage image)
        {
            // Only 3- and 4-channel images get past this check. An unassigned ConMasImage reports
            // 0 channels, so it does not get past it either.
            Except.False(image.Channels != 3 && image.Channels != 4, typeof(ArgumentException), "Channels must be 3 or 4");
            OpenCvSharp.IplImage dest = new OpenCvSharp.IplImage(image.IplImage.Size, OpenCvSharp.BitDepth.U8, 1);
            int width = image.Width, height = image.Height;
            // Rows are addressed by WidthStep, the row stride in bytes, because IplImage rows can
            // be padded beyond width times channels.
            int opW = image.IplImage.WidthStep, dstW = dest.WidthStep;
            byte* oP = (byte*)(image.IplImage.ImageData.ToPointer()), dstP = (byte*)(dest.ImageData.ToPointer());

            // These are the minimum absolute differences for the first, second and third channel
            // pairs. A pair whose difference is below its value is left alone. Because all three
            // thresholds are above zero, channels that are exactly equal never change.
            int threshold = 15;     // 閾値
            int threshold1 = 30;    // 閾値
            int threshold2 = 15;    // 閾値
            // This is the amount added to, and in the 3-channel branch also subtracted from, the
            // channels of a pair that exceeds its threshold.
            int limit = 90;

            if (image.IplImage.NChannels == 3)
            {
                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        int b = oP[i * opW + 3 * j + 0];
                        int g = oP[i * opW + 3 * j + 1];
                        int r = oP[i * opW + 3 * j + 2];

                        // All three differences come from the original values before any
                        // adjustment, so changing one pair never decides whether a later pair
                        // fires.
                        int bgd = b - g;
                        int brd = b - r;
                        int grd = g - r;

                        if (threshold <= Math.Abs(bgd))
                        {                                   // B = G ?
                            // The larger channel of the pair gains limit and the smaller loses it,
                            // so the pair's sum stays the same until clamping cuts it.
                            if (bgd > 0)
                            {
                                b += limit;
                                g -= limit;
                            }
                            else
                            {
                                b -= limit;
                                g += limit;
                            }
                        }

                        if (threshold1 <= Math.Abs(brd))
                        {			// B = R ?
                            if (brd > 0)
                            {
                                b += limit;
                                r -= limit;
                            }
                            else
                            {
                                b -= limit;
                                r += limit;
                            }
                        }

                        if (threshold2 <= Math.Abs(grd))
                        {			// G = R  ?
                            if (grd > 0)
                            {
                                g += limit;
                                r -= limit;
                            }
                            else
                            {
                                g -= limit;
                                r += limit;
                            }
                        }

                        // Clamping is the only step that moves the average. For example, b=200,
                        // g=100, r=100 becomes b=380, g=10, r=10 after the first two pairs fire
                        // (the third difference is 0). That clamps to 255, 10, 10 and gives a gray
                        // of 91 instead of 133, whereas a neutral 128, 128, 128 stays 128.
                        b = Math.Min(255, Math.Max(0, b));
                        g = Math.Min(255, Math.Max(0, g));
                        r = Math.Min(255, Math.Max(0, r));

                        dstP[i * dstW + j] = (byte)(Math.Min(255, Math.Max(0, (int)(b + g + r) / 3)));
                    }
                }
            }
            else if (image.IplImage.NChannels == 4)
            {
                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        // The four bytes are read in memory order under the names k, c, m and y.
                        // The output is built from c, m and y only.
                        int k = oP[i * opW + 4 * j + 0];
                        int c = oP[i * opW + 4 * j + 1];
                        int m = oP[i * opW + 4 * j + 2];
                        int y = oP[i * opW + 4 * j + 3];

                        int cmd = c - m;
                        int cyd = c - y;
                        int myd = m - y;


                        // This branch only raises a channel; it never lowers the other one. The
                        // channel raised is the first of the pair when it is larger, and otherwise
                        // the second.
                        if (threshold <= Math.Abs(cmd))
                        {			// B = G;
                            if ((cmd) > 0)
                            {
                                c += limit;
                            }
                            else
                            {
                                m += limit;
                            }
                        }

                        if (threshold1 <= Math.Abs(cyd))
                        {			// B = R;
                            if ((cyd) > 0)
                            {
                                c += limit;
                            }
                            else
                            {
                                y += limit;
                            }
                        }

                        if (threshold2 <= Math.Abs(myd))
                        {			// G = R;
                            if ((myd) > 0)
                            {
                                m += limit;
                            }
                            else
                            {
                                y += limit;
                            }
                        }

                        // There is no per-channel clamp here, only a clamp on the average. For
                        // example, c=100, m=50, y=50 raises c twice to 280, so the result is
                        // (280+50+50)/3 = 126 instead of 66.
                        dstP[i * dstW + j] = (byte)(Math.Min(255, Math.Max(0, (int)(c + m + y) / 3)));
                    }
                }
            }
            return ConMasImage.FromIplImage(dest);
        }
    }
}
