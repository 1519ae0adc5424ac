/*
 * Renders the pages of an XPS document as ConMasImage objects. Open loads the document read-only
 * and keeps its fixed document sequence. GetPage, which needs Open to have been called first, asks
 * that sequence's paginator for one page and renders the page's visual into a bitmap. It then
 * encodes the bitmap as PNG in memory and decodes it through System.Drawing into a ConMasImage.
 * Pages reports 0 until a document is open, and Dispose closes the document.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace LibConMas.Imaging
{
    public class MultiPageXps : IMultiPageImage
    {
        private System.Windows.Xps.Packaging.XpsDocument document = null;
        private FixedDocumentSequence sequence = null;
        private string fileName = "";
        public MultiPageXps()
        {
            Dpi = 128;
        }
        public void Open(string fileName)
        {
            this.fileName = fileName;
            document = new System.Windows.Xps.Packaging.XpsDocument(fileName, System.IO.FileAccess.Read);
            sequence = document.GetFixedDocumentSequence();
        }
        public void streamClose()
        {
        }
        public ConMasImage GetPage(int page)
        {
            Except.True(IsOpened, typeof(InvalidOperationException), "Must open at first");
            ConMasImage result = null;
            // The page index goes straight to the WPF paginator, which counts pages from zero. The
            // page is disposed when the using block ends, after its pixels have been captured.
            using (DocumentPage p = sequence.DocumentPaginator.GetPage(page))
            {
                // WPF page sizes are in 1/96-inch units, so the bitmap takes Dpi / 96 pixels per
                // unit. The int casts truncate: a 793.7 x 1122.5 page at 96 DPI becomes a 793 x
                // 1122 bitmap.
                System.Windows.Media.Imaging.RenderTargetBitmap rtb = new System.Windows.Media.Imaging.RenderTargetBitmap((int)(p.Size.Width * Dpi / 96), (int)(p.Size.Height * Dpi / 96), Dpi, Dpi, System.Windows.Media.PixelFormats.Default);
                rtb.Render(p.Visual);
                System.Windows.Media.Imaging.PngBitmapEncoder png = new System.Windows.Media.Imaging.PngBitmapEncoder();
                png.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(rtb));
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                {
                    png.Save(ms);
                    // Rewinds the stream so the Bitmap constructor reads the PNG from its first
                    // byte rather than from the end that Save left it at.
                    ms.Position = 0;
                    using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(ms))
                    {
                        // FromBitmap runs inside both using blocks, so the Bitmap and its stream
                        // are still open while the conversion reads them.
                        result = ConMasImage.FromBitmap(bmp);
                    }
                }
            }
            return result;
        }
        // IMultiPageImage メンバ
        #region IMultiPageImage メンバ
        public bool IsOpened
        {
            get { return document != null; }
        }
        public int Pages
        {
            get
            {
                // Reports zero pages before Open instead of touching a sequence that is still
                // null.
                if (!IsOpened)
                {
                    return 0;
                }
                return sequence.DocumentPaginator.PageCount;
            }
        }
        public string FileName
        {
            get { return fileName; }
        }
        public int Dpi { get; set; }
        #endregion
        // IDisposable メンバ
        #region IDisposable メンバ
        public void Dispose()
        {
            if (document != null)
            {
                document.Close();
            }
        }
        #endregion
    }
}
