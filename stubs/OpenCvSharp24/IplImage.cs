// Stand-in for OpenCvSharp 2.4's CvArr, IplImage and CvMat: each holds an OpenCvSharp4 Mat and an optional ROI.
using System;
using System.IO;
using Cv4 = OpenCvSharp;

namespace OpenCvSharp
{
    public abstract class CvArr : IDisposable
    {
        internal Cv4.Mat mat;
        internal CvRect? roi;

        /// <summary>A header over the ROI (or the whole array) sharing the pixels.</summary>
        internal Cv4.Mat View()
        {
            var r = roi ?? new CvRect(0, 0, mat.Cols, mat.Rows);
            return new Cv4.Mat(mat, r.ToRect());
        }

        public void Dispose()
        {
            if (mat != null)
            {
                mat.Dispose();
                mat = null;
            }
        }
    }

    public class CvMat : CvArr
    {
        internal CvMat(Cv4.Mat mat) { this.mat = mat; }

        public static CvMat operator *(CvMat a, double scale)
        {
            var result = new Cv4.Mat();
            a.mat.ConvertTo(result, a.mat.Type(), scale);
            return new CvMat(result);
        }
    }

    public class IplImage : CvArr
    {
        public IplImage() { mat = new Cv4.Mat(); }

        public IplImage(CvSize size, BitDepth depth, int channels) : this(size.Width, size.Height, depth, channels) { }

        public IplImage(int width, int height, BitDepth depth, int channels)
        {
            mat = new Cv4.Mat(height, width, Cv4.MatType.MakeType(DepthCode(depth), channels));
        }

        internal IplImage(Cv4.Mat mat) { this.mat = mat; }

        internal static int DepthCode(BitDepth depth)
        {
            switch (depth)
            {
                case BitDepth.U8: return Cv4.MatType.CV_8U;
                case BitDepth.S8: return Cv4.MatType.CV_8S;
                case BitDepth.U16: return Cv4.MatType.CV_16U;
                case BitDepth.S16: return Cv4.MatType.CV_16S;
                case BitDepth.S32: return Cv4.MatType.CV_32S;
                case BitDepth.F32: return Cv4.MatType.CV_32F;
                default: return Cv4.MatType.CV_64F;
            }
        }

        public int Width { get { return mat.Cols; } }
        public int Height { get { return mat.Rows; } }
        public CvSize Size { get { return new CvSize(Width, Height); } }
        public int NChannels { get { return mat.Channels(); } }
        public IntPtr ImageData { get { return mat.Data; } }
        public int WidthStep { get { return (int)mat.Step(); } }
        public int Bpp { get { return (int)mat.ElemSize() * 8; } }

        public BitDepth Depth
        {
            get
            {
                int d = mat.Depth();
                if (d == Cv4.MatType.CV_8U) return BitDepth.U8;
                if (d == Cv4.MatType.CV_8S) return BitDepth.S8;
                if (d == Cv4.MatType.CV_16U) return BitDepth.U16;
                if (d == Cv4.MatType.CV_16S) return BitDepth.S16;
                if (d == Cv4.MatType.CV_32S) return BitDepth.S32;
                if (d == Cv4.MatType.CV_32F) return BitDepth.F32;
                return BitDepth.F64;
            }
        }

        public IplImage Clone() { return new IplImage(mat.Clone()); }

        public CvMat GetMat() { return new CvMat(mat.Clone()); }

        public void SetROI(CvRect rect) { roi = rect; }
        public void ResetROI() { roi = null; }

        public void Set(CvScalar value) { Cv.Set(this, value); }
        public void Zero() { Cv.Set(this, 0.0); }
        public void Copy(IplImage dst) { Cv.Copy(this, dst); }
        public void And(IplImage src2, IplImage dst)
        {
            using (var a = View()) using (var b = src2.View()) using (var d = dst.View()) Cv4.Cv2.BitwiseAnd(a, b, d);
        }
        public void Add(CvArr src2, IplImage dst, IplImage mask)
        {
            using (var a = View()) using (var b = src2.View()) using (var d = dst.View()) using (var m = mask.View()) Cv4.Cv2.Add(a, b, d, m);
        }
        public void Smooth(IplImage dst, SmoothType type, int size) { Cv.Smooth(this, dst, type, size); }
        public void CvtColor(IplImage dst, ColorConversion code) { Cv.CvtColor(this, dst, code); }

        public void Rectangle(CvRect rect, CvScalar color, int thickness)
        {
            using (var v = View()) Cv4.Cv2.Rectangle(v, rect.ToRect(), color.ToScalar(), thickness);
        }
        public void Circle(CvPoint center, int radius, CvScalar color)
        {
            using (var v = View()) Cv4.Cv2.Circle(v, center.ToPoint(), radius, color.ToScalar());
        }
        public void Line(CvPoint p1, CvPoint p2, CvScalar color)
        {
            using (var v = View()) Cv4.Cv2.Line(v, p1.ToPoint(), p2.ToPoint(), color.ToScalar());
        }
        public void FillConvexPoly(CvPoint[] points, CvScalar color, LineType lineType)
        {
            using (var v = View()) Cv4.Cv2.FillConvexPoly(v, Array.ConvertAll(points, p => p.ToPoint()), color.ToScalar(), (Cv4.LineTypes)(int)lineType);
        }

        public void SaveImage(string fileName, params int[] prms)
        {
            // 符号化は OpenCV、書き込みは .NET（パスの扱いを呼び出し側の環境に合わせる）
            using (var v = View())
            {
                Cv4.Cv2.ImEncode(Path.GetExtension(fileName), v, out byte[] data, prms);
                File.WriteAllBytes(fileName, data);
            }
        }

        public static IplImage FromBitmap(System.Drawing.Bitmap bitmap)
        {
            using (var ms = new MemoryStream())
            {
                bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                return new IplImage(Cv4.Cv2.ImDecode(ms.ToArray(), Cv4.ImreadModes.Unchanged));
            }
        }

        public System.Drawing.Bitmap ToBitmap()
        {
            using (var v = View())
            {
                Cv4.Cv2.ImEncode(".png", v, out byte[] png);
                // GDI+ keeps reading the stream, so it stays open with the bitmap.
                return new System.Drawing.Bitmap(new MemoryStream(png));
            }
        }
    }
}
