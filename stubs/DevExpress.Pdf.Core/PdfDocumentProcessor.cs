// Stand-in for DevExpress.Pdf (DevExpress PDF core, commercial): only the members the designer's Excel import
// (ExcelProcessorDevExpress: page count, page rendering) calls. The PDF engine is not rebuilt: loading a document
// fails with NotSupportedException.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace DevExpress.Pdf
{
    public class PdfPage
    {
    }

    public class PdfDocument
    {
        public IList<PdfPage> Pages { get; } = new List<PdfPage>();
    }

    public class PdfPageRenderingParameters
    {
        PdfPageRenderingParameters(int resolution)
        {
            Resolution = resolution;
        }

        public int Resolution { get; }

        public static PdfPageRenderingParameters CreateWithResolution(int resolution)
        {
            return new PdfPageRenderingParameters(resolution);
        }
    }

    public class PdfDocumentProcessor : IDisposable
    {
        public PdfDocument Document { get; private set; }

        public void LoadDocument(string path)
        {
            throw new NotSupportedException("PDF processing is not available: " + path);
        }

        public void LoadDocument(Stream stream)
        {
            throw new NotSupportedException("PDF processing is not available.");
        }

        public Bitmap CreateBitmap(int pageNumber, PdfPageRenderingParameters parameters)
        {
            throw new NotSupportedException();
        }

        public void Dispose()
        {
            Document = null;
        }
    }
}
