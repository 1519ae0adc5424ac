/*
 * Opens an image file as a GDI+ bitmap over a file stream and hands back one frame at a time as a
 * page, converted by ConMasImage.FromBitmap. The stream stays open for the bitmap's whole life and
 * is closed only by streamClose, while Dispose releases just the bitmap. GetMultiPageImage picks
 * the loader by file extension and opens the file before returning it.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace LibConMas.Imaging
{
    public class MultiPageImage : IMultiPageImage , IDisposable
    {
        private Bitmap image;
        private FrameDimension frameDimension;
        private int frameCount;
        private Stream imageStream;

        public MultiPageImage() { }

        private void OpenStream(Stream stream)
        {
            if (image != null)
            {
                image.Dispose();
            }
            image = new Bitmap(stream);

            // The first frame dimension counts pages in a TIFF or animation frames in a GIF;
            // single-frame formats report one.
            frameDimension = new FrameDimension(image.FrameDimensionsList[0]);
            frameCount = image.GetFrameCount(frameDimension);
        }

        public void Open(string fileName)
        {                      
            // GDI+ keeps reading the stream while the bitmap is in use, so the stream is kept in a
            // field rather than closed here.
            imageStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            try
            {
                OpenStream(imageStream);
            }
            catch
            {
                imageStream.Close();
                throw;
            }
            this.fileName = fileName;
        }


        public void streamClose()
        {
            imageStream.Close();
        }
        /// <summary>
        /// Page is zero-based, and the selected frame stays active in the shared bitmap until
        /// another is chosen.
        /// </summary>
        public ConMasImage GetPage(int page)
        {            
            image.SelectActiveFrame(frameDimension, page);
            return ConMasImage.FromBitmap(image);
        }

        public bool IsOpened => image != null;

        public int Pages => frameCount;

        private string fileName = "";
        public string FileName => fileName;

        public int Dpi { get; set; }

        public void Dispose()
        {
            if (image != null)
            {
                image.Dispose();
            }
        }

        public static IMultiPageImage GetMultiPageImage(string fileName)
        {
            // The comparison ignores case through ToLower; an unlisted extension leaves mpi null
            // and throws FormatException.
            string extension = Path.GetExtension(fileName).ToLower();
            IMultiPageImage mpi = null;
            if (extension == ".pdf")
            {
                mpi = new MultiPagePdf();
            }
            else if (extension == ".gif" || extension == ".tif" || extension == ".tiff")
            {
                mpi = new MultiPageImage();
            }
            else if (extension == ".xps")
            {
                mpi = new MultiPageXps();
            }
            else if (extension == ".jpg" || extension == ".jpe" || extension == ".jpeg" || extension == ".jfif" ||
                 extension == ".png"
                 || extension == ".gif" || extension == ".tif" || extension == ".tiff" ||
                 extension == ".bmp" || extension == ".dib" || extension == ".cm"
                )
            {
                mpi = new MultiPageImage();
            }

            Except.True(mpi != null, typeof(System.FormatException), "Invalid multi page file : {0}", fileName);

            mpi.Open(fileName);
            return mpi;
        }
    }
}
