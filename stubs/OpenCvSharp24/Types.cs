// Stand-in for the OpenCvSharp 2.4 C API structs and enums that LibConMas's imaging code uses.
// Only the called members; the work is handed to OpenCvSharp4 (see Cv.cs, IplImage.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cv4 = OpenCvSharp;

namespace OpenCvSharp
{
    public enum BitDepth { U8 = 8, U16 = 16, F32 = 32, F64 = 64, S8 = unchecked((int)0x80000008), S16 = unchecked((int)0x80000010), S32 = unchecked((int)0x80000020) }

    [Flags]
    public enum Interpolation { NearestNeighbor = 0, Linear = 1, Cubic = 2, Area = 3, Lanczos4 = 4, FillOutliers = 8 }

    public enum ThresholdType { Binary = 0, BinaryInv = 1, Otsu = 8 }

    public enum AdaptiveThresholdType { MeanC = 0, GaussianC = 1 }

    public enum ColorConversion { BgrToBgra = 0, BgraToBgr = 1, BgrToGray = 6 }

    public enum SmoothType { Blur = 1, Median = 3 }

    public enum LineType { Link8 = 8, Link4 = 4, AntiAlias = 16 }

    public enum ContourRetrieval { External = 0, List = 1 }

    public enum ContourChain { ApproxSimple = 2 }

    public enum HoughLinesMethod { Probabilistic = 1 }

    public static class CvConst
    {
        public const int CV_IMWRITE_PNG_COMPRESSION = 16;
    }

    public static class CvContour
    {
        public const int SizeOf = 128;
    }

    public struct CvPoint
    {
        public int X, Y;
        public CvPoint(int x, int y) { X = x; Y = y; }
        internal Cv4.Point ToPoint() { return new Cv4.Point(X, Y); }
    }

    public struct CvPoint2D32f
    {
        public float X, Y;
        public CvPoint2D32f(double x, double y) { X = (float)x; Y = (float)y; }
        public static explicit operator CvPoint(CvPoint2D32f p) { return new CvPoint((int)Math.Round(p.X), (int)Math.Round(p.Y)); }
        internal Cv4.Point2f ToPoint2f() { return new Cv4.Point2f(X, Y); }
    }

    public struct CvSize
    {
        public int Width, Height;
        public CvSize(int width, int height) { Width = width; Height = height; }
    }

    public struct CvSize2D32f
    {
        public float Width, Height;
        public CvSize2D32f(double width, double height) { Width = (float)width; Height = (float)height; }
    }

    public struct CvRect
    {
        public int X, Y, Width, Height;
        public CvRect(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }
        internal Cv4.Rect ToRect() { return new Cv4.Rect(X, Y, Width, Height); }
    }

    public struct CvScalar
    {
        public double Val0, Val1, Val2, Val3;
        public CvScalar(double v0, double v1, double v2, double v3) { Val0 = v0; Val1 = v1; Val2 = v2; Val3 = v3; }
        public CvScalar(double v0, double v1, double v2) : this(v0, v1, v2, 0) { }
        public static CvScalar ScalarAll(double v) { return new CvScalar(v, v, v, v); }
        public static implicit operator CvScalar(double v) { return new CvScalar(v, 0, 0, 0); }
        internal Cv4.Scalar ToScalar() { return new Cv4.Scalar(Val0, Val1, Val2, Val3); }
    }

    /// <summary>BGR colour (alpha 255)</summary>
    public struct CvColor
    {
        public byte R, G, B;
        public CvColor(byte r, byte g, byte b) { R = r; G = g; B = b; }
        public static CvColor White { get { return new CvColor(255, 255, 255); } }
        public static CvColor Black { get { return new CvColor(0, 0, 0); } }
        public static CvColor Red { get { return new CvColor(255, 0, 0); } }
        public static CvColor Yellow { get { return new CvColor(255, 255, 0); } }
        public static implicit operator CvScalar(CvColor c) { return new CvScalar(c.B, c.G, c.R, 255); }
    }

    public struct CvBox2D
    {
        public CvPoint2D32f Center;
        public CvSize2D32f Size;
        public float Angle;
        public CvBox2D(CvPoint2D32f center, CvSize2D32f size, float angle) { Center = center; Size = size; Angle = angle; }

        public CvPoint2D32f[] BoxPoints()
        {
            var r = new Cv4.RotatedRect(Center.ToPoint2f(), new Cv4.Size2f(Size.Width, Size.Height), Angle);
            return r.Points().Select(p => new CvPoint2D32f(p.X, p.Y)).ToArray();
        }
    }

    public struct CvLineSegmentPoint
    {
        public CvPoint P1, P2;
        public CvLineSegmentPoint(CvPoint p1, CvPoint p2) { P1 = p1; P2 = p2; }
    }

    /// <summary>Memory storage of the C API; sequences here are managed lists, so it holds nothing.</summary>
    public class CvMemStorage : IDisposable
    {
        public void Dispose() { }
    }

    /// <summary>A sequence; contours are chained through HNext.</summary>
    public class CvSeq<T> : IEnumerable<T>
    {
        private readonly List<T> items;
        internal CvSeq(IEnumerable<T> items) { this.items = items.ToList(); }
        public CvSeq<T> HNext { get; internal set; }
        public int Total { get { return items.Count; } }
        public T this[int index] { get { return items[index]; } }
        public T[] ToArray() { return items.ToArray(); }
        public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
