// Stand-in for the commercial AvsDotNetGuiCtl PDF page/thumbnail controls. The PDF renderer itself is not rebuilt:
// opening a document fails with NotSupportedException, so the callers take their "cannot open" path.
using System;
using System.Windows.Forms;

namespace AvsDotNetGuiCtl
{
    public enum AvsImageColor { icColor = 0, Color = 0 }

    public enum AvsPageLayout { apSinglePage = 0 }

    public abstract class PdfControlBase : Control
    {
        public bool IsOpen { get; protected set; }
        public int PageCount { get; protected set; }
        public int CurrentPageNumber { get; protected set; }

        public void OpenDocument(string fileName, string password)
        {
            throw new NotSupportedException("PDF rendering is not available: " + fileName);
        }

        public void AttachPDFDocument(int hPDFDocument)
        {
            throw new NotSupportedException("PDF rendering is not available");
        }

        public void CloseDocument()
        {
            IsOpen = false;
            PageCount = 0;
        }

        public void GotoPage(int pageNumber)
        {
            if (IsOpen && pageNumber >= 1 && pageNumber <= PageCount)
            {
                CurrentPageNumber = pageNumber;
            }
        }
    }

    public class PDFPageViewCtrl : PdfControlBase
    {
        public delegate void DocumentOpenedEventHandler(int hPDFDocument);
        public delegate void PageTurnedEventHandler(int pageNumber);
        public event DocumentOpenedEventHandler DocumentOpened;
        public event PageTurnedEventHandler PageTurned;

        public AvsPageLayout PageLayout { get; set; }

        public void MakePngPage(int page, int dpi, string zoom, int rotation, AvsImageColor color, ValueType clipRect, string fileName)
        {
            throw new NotSupportedException("PDF rendering is not available");
        }
    }

    public class PDFThumbnailCtrl : PdfControlBase
    {
        public delegate void DocumentOpenedEventHandler(int hPDFDocument);
        public delegate void PageTurnedEventHandler(int pageNumber);
        public event DocumentOpenedEventHandler DocumentOpened;
        public event PageTurnedEventHandler PageTurned;
    }
}
