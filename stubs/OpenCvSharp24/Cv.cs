// Stand-in for OpenCvSharp 2.4's static Cv class (the C API functions LibConMas calls), over OpenCvSharp4's Cv2.
using System;
using System.Collections.Generic;
using System.Linq;
using Cv4 = OpenCvSharp;

namespace OpenCvSharp
{
    public static class Cv
    {
        public static IplImage CreateImage(CvSize size, BitDepth depth, int channels) { return new IplImage(size, depth, channels); }

        public static void SetImageROI(IplImage image, CvRect rect) { image.SetROI(rect); }
        public static void ResetImageROI(IplImage image) { image.ResetROI(); }

        public static void Copy(CvArr src, CvArr dst)
        {
            using (var s = src.View()) using (var d = dst.View())
            {
                if (s.Channels() == d.Channels())
                {
                    s.CopyTo(d);
                }
                else
                {
                    // 1 → 3/4 チャンネルなどは色変換で写す
                    var code = s.Channels() == 1 ? (d.Channels() == 3 ? Cv4.ColorConversionCodes.GRAY2BGR : Cv4.ColorConversionCodes.GRAY2BGRA)
                        : (d.Channels() == 1 ? (s.Channels() == 3 ? Cv4.ColorConversionCodes.BGR2GRAY : Cv4.ColorConversionCodes.BGRA2GRAY)
                        : (s.Channels() == 4 ? Cv4.ColorConversionCodes.BGRA2BGR : Cv4.ColorConversionCodes.BGR2BGRA));
                    using (var t = new Cv4.Mat())
                    {
                        Cv4.Cv2.CvtColor(s, t, code);
                        t.CopyTo(d);
                    }
                }
            }
        }

        public static void Copy(CvArr src, CvArr dst, CvArr mask)
        {
            using (var s = src.View()) using (var d = dst.View()) using (var m = mask.View()) s.CopyTo(d, m);
        }

        public static double mGet(CvMat mat, int row, int col) { return mat.mat.Get<double>(row, col); }
        public static void mSet(CvMat mat, int row, int col, double value) { mat.mat.Set(row, col, value); }

        public static void Set(CvArr arr, CvScalar value)
        {
            using (var v = arr.View()) v.SetTo(value.ToScalar());
        }

        public static void Not(CvArr src, CvArr dst)
        {
            using (var s = src.View()) using (var d = dst.View()) Cv4.Cv2.BitwiseNot(s, d);
        }

        public static void MaxS(CvArr src, double value, CvArr dst)
        {
            using (var s = src.View()) using (var d = dst.View()) Cv4.Cv2.Max(s, value, d);
        }

        public static void AddWeighted(CvArr src1, double alpha, CvArr src2, double beta, double gamma, CvArr dst)
        {
            using (var a = src1.View()) using (var b = src2.View()) using (var d = dst.View()) Cv4.Cv2.AddWeighted(a, alpha, b, beta, gamma, d);
        }

        public static double Threshold(CvArr src, CvArr dst, double threshold, double maxValue, ThresholdType type)
        {
            using (var s = src.View()) using (var d = dst.View()) return Cv4.Cv2.Threshold(s, d, threshold, maxValue, (Cv4.ThresholdTypes)(int)type);
        }

        public static void AdaptiveThreshold(CvArr src, CvArr dst, double maxValue, AdaptiveThresholdType adaptiveMethod, ThresholdType thresholdType, int blockSize, double param1)
        {
            using (var s = src.View()) using (var d = dst.View())
                Cv4.Cv2.AdaptiveThreshold(s, d, maxValue, (Cv4.AdaptiveThresholdTypes)(int)adaptiveMethod, (Cv4.ThresholdTypes)(int)thresholdType, blockSize, param1);
        }

        public static void Canny(CvArr image, CvArr edges, double threshold1, double threshold2)
        {
            using (var s = image.View()) using (var d = edges.View()) Cv4.Cv2.Canny(s, d, threshold1, threshold2);
        }

        public static void Erode(CvArr src, CvArr dst)
        {
            using (var s = src.View()) using (var d = dst.View()) Cv4.Cv2.Erode(s, d, null);
        }

        public static void Dilate(CvArr src, CvArr dst)
        {
            using (var s = src.View()) using (var d = dst.View()) Cv4.Cv2.Dilate(s, d, null);
        }

        public static void Smooth(CvArr src, CvArr dst, SmoothType type, int size)
        {
            using (var s = src.View()) using (var d = dst.View())
            {
                if (type == SmoothType.Median)
                    Cv4.Cv2.MedianBlur(s, d, size);
                else
                    Cv4.Cv2.Blur(s, d, new Cv4.Size(size, size));
            }
        }

        public static void CvtColor(CvArr src, CvArr dst, ColorConversion code)
        {
            var code4 = code == ColorConversion.BgrToGray ? (src.mat.Channels() == 4 ? Cv4.ColorConversionCodes.BGRA2GRAY : Cv4.ColorConversionCodes.BGR2GRAY)
                : code == ColorConversion.BgraToBgr ? Cv4.ColorConversionCodes.BGRA2BGR : Cv4.ColorConversionCodes.BGR2BGRA;
            using (var s = src.View()) using (var d = dst.View()) Cv4.Cv2.CvtColor(s, d, code4);
        }

        public static void Resize(CvArr src, CvArr dst, Interpolation interpolation)
        {
            using (var s = src.View()) using (var d = dst.View())
                Cv4.Cv2.Resize(s, d, d.Size(), 0, 0, (Cv4.InterpolationFlags)((int)interpolation & 7));
        }

        public static CvMat GetRotationMatrix2D(CvPoint2D32f center, double angle, double scale)
        {
            return new CvMat(Cv4.Cv2.GetRotationMatrix2D(center.ToPoint2f(), angle, scale));
        }

        public static void WarpAffine(CvArr src, CvArr dst, CvMat mapMatrix, Interpolation flags, CvScalar fillValue)
        {
            using (var s = src.View()) using (var d = dst.View())
                Cv4.Cv2.WarpAffine(s, d, mapMatrix.mat, d.Size(), (Cv4.InterpolationFlags)((int)flags & 7), Cv4.BorderTypes.Constant, fillValue.ToScalar());
        }

        public static CvMat GetPerspectiveTransform(CvPoint2D32f[] src, CvPoint2D32f[] dst)
        {
            return new CvMat(Cv4.Cv2.GetPerspectiveTransform(src.Select(p => p.ToPoint2f()), dst.Select(p => p.ToPoint2f())));
        }

        public static void WarpPerspective(CvArr src, CvArr dst, CvMat mapMatrix)
        {
            using (var s = src.View()) using (var d = dst.View()) Cv4.Cv2.WarpPerspective(s, d, mapMatrix.mat, d.Size());
        }

        public static int FindContours(CvArr image, CvMemStorage storage, out CvSeq<CvPoint> firstContour, int headerSize, ContourRetrieval mode, ContourChain method)
        {
            Cv4.Point[][] contours;
            Cv4.HierarchyIndex[] hierarchy;
            using (var v = image.View())
            {
                // C API と同じく入力画像を作業領域として使う
                Cv4.Cv2.FindContours(v, out contours, out hierarchy, (Cv4.RetrievalModes)(int)mode, (Cv4.ContourApproximationModes)(int)method);
            }
            firstContour = null;
            for (int i = contours.Length - 1; i >= 0; i--)
            {
                var seq = new CvSeq<CvPoint>(contours[i].Select(p => new CvPoint(p.X, p.Y)));
                seq.HNext = firstContour;
                firstContour = seq;
            }
            return contours.Length;
        }

        public static void DrawContours(CvArr img, CvSeq<CvPoint> contour, CvScalar externalColor, CvScalar holeColor, int maxLevel, int thickness, LineType lineType)
        {
            var list = new List<Cv4.Point[]>();
            for (var c = contour; c != null; c = c.HNext)
                list.Add(c.Select(p => p.ToPoint()).ToArray());
            using (var v = img.View()) Cv4.Cv2.DrawContours(v, list, -1, externalColor.ToScalar(), thickness, (Cv4.LineTypes)(int)lineType);
        }

        public static CvBox2D MinAreaRect2(CvSeq<CvPoint> points)
        {
            var r = Cv4.Cv2.MinAreaRect(points.Select(p => p.ToPoint()));
            return new CvBox2D(new CvPoint2D32f(r.Center.X, r.Center.Y), new CvSize2D32f(r.Size.Width, r.Size.Height), r.Angle);
        }

        public static CvSeq<CvLineSegmentPoint> HoughLines2(CvArr image, CvMemStorage storage, HoughLinesMethod method, double rho, double theta, int threshold)
        {
            using (var v = image.View())
            {
                var lines = Cv4.Cv2.HoughLinesP(v, rho, theta, threshold);
                return new CvSeq<CvLineSegmentPoint>(lines.Select(l => new CvLineSegmentPoint(new CvPoint(l.P1.X, l.P1.Y), new CvPoint(l.P2.X, l.P2.Y))));
            }
        }

        public static void GoodFeaturesToTrack(CvArr image, CvArr eigImage, CvArr tempImage, out CvPoint2D32f[] corners, ref int cornerCount,
            double qualityLevel, double minDistance, CvArr mask, int blockSize, bool useHarris)
        {
            using (var v = image.View())
            {
                var found = Cv4.Cv2.GoodFeaturesToTrack(v, cornerCount, qualityLevel, minDistance, null, blockSize, useHarris, 0.04);
                corners = found.Select(p => new CvPoint2D32f(p.X, p.Y)).ToArray();
                cornerCount = corners.Length;
            }
        }
    }
}
