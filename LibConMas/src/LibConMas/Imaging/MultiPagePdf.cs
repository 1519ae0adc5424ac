/*
 * Renders PDF pages through the AvsDotNetGuiCtl page control into PNG files in the temp directory
 * and loads each one as an image. Open must run first. GetPage renders a page unless its file
 * already exists, reads it back, and deletes it unless CacheEnabled is set. Dispose removes any
 * remaining files for this instance, closes the document and releases the control.
 */
using System;
using System.IO;
using System.Drawing;
using AvsDotNetGuiCtl;

namespace LibConMas.Imaging
{
    public class MultiPagePdf : IMultiPageImage , IDisposable
    {
        private AvsDotNetGuiCtl.PDFPageViewCtrl pdfPageViewCtrl;

        public string Password { get; set; }

        public int Dpi { get; set; }

        public bool CacheEnabled { get; set; }

        /// <summary>
        /// A fresh GUID per instance keeps the temp files of two instances apart.
        /// </summary>
        private Guid guid;
        private string GetTempFileName(int page)
        {

            return string.Format("{0}\\{1}_{2}.png", Path.GetTempPath(), guid, page);
        }

        private string fileName = "";

        public MultiPagePdf()
        {
            guid = Guid.NewGuid();
            pdfPageViewCtrl = new AvsDotNetGuiCtl.PDFPageViewCtrl();
            Password = "";
            fileName = "";
            Dpi = 128;
            CacheEnabled = false;
        }

        ~MultiPagePdf()
        {
            Dispose();
        }

        public void Open(string fileName)
        {

            pdfPageViewCtrl.OpenDocument(fileName, Password);
            this.fileName = fileName;
        }


        public void streamClose()
        {
            return;

        }
        public ConMasImage GetPage(int page)
        {
            ConMasImage ret = null;
            // Callers count pages from 0, while rendering and file names count from 1: page 0 is
            // written as {guid}_1.png.
            int tmpPage = page + 1;
            try
            {
                string tmpFileName = GetTempFileName(tmpPage);
                // With caching on, an earlier render is reused instead of drawing the page again.
                if (!File.Exists(tmpFileName))
                {
                    Rectangle clipToRect = new Rectangle(0, 0, 0, 0);
                    pdfPageViewCtrl.MakePngPage(tmpPage, Dpi, "100%", 0, AvsImageColor.Color, clipToRect, tmpFileName);
                }

                ret = ConMasImage.FromFile(tmpFileName);

                if (!CacheEnabled)
                {
                    File.Delete(tmpFileName);
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            return ret;

        }

        public bool IsOpened => pdfPageViewCtrl.IsOpen;

        public int Pages
        {
            get
            {
                // A closed document reports 0 pages, which also makes the cleanup loop in Dispose
                // skip.
                if (IsOpened)
                {
                    return pdfPageViewCtrl.PageCount;
                }
                else
                {
                    return 0;
                }
            }
        }

        public string FileName => fileName;

        public void Dispose()
        {
            if ((object)pdfPageViewCtrl != null)
            {
                // Numbering from 1 matches GetTempFileName, and delete failures are ignored so
                // that one locked file does not stop the rest.
                for (int i = 1; i <= Pages; i++)
                {
                    try
                    {
                        string tmpFileName = GetTempFileName(i);
                        if (File.Exists(tmpFileName))
                        {
                            File.Delete(tmpFileName);
                        }
                    } catch { }
                }
                pdfPageViewCtrl.CloseDocument();
                pdfPageViewCtrl.Dispose();
                // Clearing the field makes any later Dispose call skip this block.
                pdfPageViewCtrl = null;
            }
            // Stops the finalizer from running again after an explicit Dispose.
            GC.SuppressFinalize(this);
        }


    }//end class MultiPagePdf
}
