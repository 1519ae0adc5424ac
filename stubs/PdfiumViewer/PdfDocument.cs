// Stand-in for PdfiumViewer: only the members the designer's Excel import (ExcelProcessorBase.ConvertPdfToImage)
// calls. The PDF renderer is not rebuilt: loading a document fails with NotSupportedException.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace PdfiumViewer
{
    [Flags]
    public enum PdfRenderFlags
    {
        None = 0,
        CorrectFromDpi = 1,
    }

    public class PdfDocument : IDisposable
    {
        PdfDocument()
        {
        }

        public static PdfDocument Load(string path)
        {
            throw new NotSupportedException("PDF rendering is not available: " + path);
        }

        public int PageCount { get { return PageSizes.Count; } }

        public IList<SizeF> PageSizes { get; } = new List<SizeF>();

        public Image Render(int page, int width, int height, float dpiX, float dpiY, PdfRenderFlags flags)
        {
            throw new NotSupportedException();
        }

        public void Dispose()
        {
        }
    }
}
