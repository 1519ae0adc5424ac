/*
 * Shows a PDF in a thumbnail strip beside a single-page view and turns its pages into resized
 * bitmaps. The caller sets FileName, Password, ReportName and ImageChangeMode before showing the
 * dialog, because Window_Loaded opens the document and fills the fields from them. On load the two
 * hosted viewers are tied together through their DocumentOpened and PageTurned events, and the
 * current page is rendered once to suggest a pixel size. On OK, either every page or only the
 * current page is rendered to a temporary PNG, scaled by ResizeImage and collected in Image, and
 * DialogResult is set to true.
 */
using System;
using System.Windows;
using AvsDotNetGuiCtl;
using ConMasClient.Common;
using MessageBox = ConMasClient.Common.MessageBox;

namespace ConMasClient
{
    /// <summary>
    /// PdfPageSelectorWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class PdfPageSelectorWindow : Window
    {
        private LibConMas.LanguageFile La = new LibConMas.LanguageFile();

        /// <summary>
        /// Page limit for whole-document extraction. buttonOk_Click refuses documents with more
        /// pages than this unless ImageChangeMode is set, because that mode takes only one page.
        /// </summary>
        private int MaxPageCount = 50; // 自動切り出しできる最大ページ数
        /// <summary>
        /// 出力する画像のDPI
        /// </summary>
        public int ImageDpi { get; set; }
        /// <summary>
        /// PDFファイル名
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// PDFファイルのパスワード
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// 台帳作成のデフォルト値選択用
        /// </summary>
        public LibConMas.ImageDb.ReportType reportType { get; set; }
        /// <summary>
        /// 画像選択なら、true
        /// </summary>
        public bool ImageChangeMode { get; set; }
        /// <summary>
        /// 取り出されたPDFの一覧
        /// 複数ページ指定可能とするためリストとなっている。
        /// </summary>
        public System.Collections.Generic.List<System.Windows.Media.Imaging.BitmapImage> Image { get; private set; }
        /// <summary>
        /// レポート名
        /// </summary>
        public string ReportName { get; set; }

        /// <summary>
        /// Both viewers are created with the window but are placed into their WindowsFormsHost
        /// elements only in Window_Loaded. The page view opens the PDF, and the thumbnail control
        /// is handed the same document handle.
        /// </summary>
        private AvsDotNetGuiCtl.PDFThumbnailCtrl pdfThumbnailCtrl = new AvsDotNetGuiCtl.PDFThumbnailCtrl();
        private AvsDotNetGuiCtl.PDFPageViewCtrl pdfPageViewCtrl = new AvsDotNetGuiCtl.PDFPageViewCtrl();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PdfPageSelectorWindow()
        {
            InitializeComponent();

            // FileName and Password start empty and Image starts as an empty list, so FileName
            // must be set before the dialog is shown. ImageDpi starts at 120 and is used for every
            // PNG render.
            this.FileName = "";
            this.Password = "";
            this.Image = new System.Collections.Generic.List<System.Windows.Media.Imaging.BitmapImage>();
            ImageDpi = 120;
            ReflectLanguage();
        }

        /// <summary>
        /// Sets the title, labels and button captions from the language strings. The constructor
        /// calls it once, and calling it again refreshes them.
        /// </summary>
        public void ReflectLanguage()
        {
            this.PdfPageWindow.Title = La.TitlePdfPageWindow;
            this.lblTitle.Content = La.LblTitlePdfPage;
            this.lblPixelSize.Content = La.LblPixelSize;
            this.btnPdfPageOk.Content = La.BtnPdfPageOk;
            this.btnPdfPageCancel.Content = La.BtnPdfPageCancel;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // PDFの操作コントロール
            // PDFをサムネイル表示するコントロールをフォームに貼り付け
            this.windowsFormsHostLeft.Child = pdfThumbnailCtrl;
            // PDFを表示するコントロールをフォームに貼り付け
            this.windowsFormsHostClient.Child = pdfPageViewCtrl;
            this.pdfPageViewCtrl.PageLayout = AvsDotNetGuiCtl.AvsPageLayout.apSinglePage;
            // このタイミングでサムネイル表示
            this.pdfPageViewCtrl.DocumentOpened += new AvsDotNetGuiCtl.PDFPageViewCtrl.DocumentOpenedEventHandler(p_DocumentOpened);
            this.pdfThumbnailCtrl.DocumentOpened += new AvsDotNetGuiCtl.PDFThumbnailCtrl.DocumentOpenedEventHandler(t_DocumentOpened);
            // 画面操作時にサムネイル画面とPDF表示画面を同期する
            this.pdfPageViewCtrl.PageTurned += new AvsDotNetGuiCtl.PDFPageViewCtrl.PageTurnedEventHandler(this.p_PageTurned);
            this.pdfThumbnailCtrl.PageTurned += new AvsDotNetGuiCtl.PDFThumbnailCtrl.PageTurnedEventHandler(this.t_PageTurned);

            // The handlers are attached before this call so that a DocumentOpened raised by the
            // open reaches p_DocumentOpened, which shares the document handle with the thumbnail
            // control.
            this.pdfPageViewCtrl.OpenDocument(this.FileName, this.Password);

            // In image change mode the name box and its label are hidden, since OK neither asks
            // for nor checks a report name in that mode.
            if (this.ImageChangeMode)
            {
                this.txtReportName.Visibility = Visibility.Hidden;
                this.lblTitle.Visibility = Visibility.Hidden;
            }
            else
            {
                switch (reportType)
                {
                    case LibConMas.ImageDb.ReportType.Book:
                        String a = La.TxtBookType;
                        break;
                    case LibConMas.ImageDb.ReportType.Set:
                        String b = La.TxtSetType;
                        break;
                    case LibConMas.ImageDb.ReportType.Sheet:
                    default:
                        String c = La.TxtSheetType;
                        break;
                }
            }

            // The box is filled in both modes, and OK copies it back to ReportName, so a hidden
            // box returns the text set here.
            this.txtReportName.Text = this.ReportName;

            // The current page is rendered once to a temporary PNG to suggest a pixel size. OnLoad
            // caching reads the whole file at EndInit, and Freeze makes the bitmap immutable.
            string fileName = System.IO.Path.GetTempFileName();
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, 0, 0);
            pdfPageViewCtrl.MakePngPage(pdfPageViewCtrl.CurrentPageNumber, this.ImageDpi, "100%", 0, AvsImageColor.icColor, (ValueType)rect, fileName);

            System.Windows.Media.Imaging.BitmapImage bitmapThumbnail = new System.Windows.Media.Imaging.BitmapImage();
            bitmapThumbnail.BeginInit();
            bitmapThumbnail.UriSource = (new System.Uri(fileName));
            bitmapThumbnail.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
            bitmapThumbnail.EndInit();
            bitmapThumbnail.Freeze();
            System.IO.File.Delete(fileName);

            // The suggestion is the longer pixel side, capped at 1800, the top of the range
            // checked on OK. For example, a 1400×2000 render suggests 1800 and a 1200×900 render
            // suggests 1200.
            int Base = 0;
            if (bitmapThumbnail.PixelWidth >= bitmapThumbnail.PixelHeight)
            {
                Base = bitmapThumbnail.PixelWidth;
            }
            else
            {
                Base = bitmapThumbnail.PixelHeight;
            }

            if (Base >= 1800)
            {
                Base = 1800;
            }

            this.xamNumericEditorSize.Text = Base.ToString();
        }

        /// <summary>
        /// Turning a page in either viewer moves the other viewer to the same page number, so the
        /// two stay in step.
        /// </summary>
        private void p_PageTurned(int pageNumber)
        {
            this.pdfThumbnailCtrl.GotoPage(pageNumber);
        }

        private void t_PageTurned(int pageNumber)
        {
            this.pdfPageViewCtrl.GotoPage(pageNumber);
        }

        /// <summary>
        /// Counterpart of p_DocumentOpened for a document opened through the thumbnail control.
        /// </summary>
        private void t_DocumentOpened(int hPDFDocument)
        {
            this.pdfPageViewCtrl.AttachPDFDocument(hPDFDocument);
        }

        private void p_DocumentOpened(int hPDFDocument)
        {
            this.pdfThumbnailCtrl.AttachPDFDocument(hPDFDocument);
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Report name, page count and page limit are checked only for whole-document
                // extraction. The pixel size below is checked in both modes.
                if (this.ImageChangeMode == false)
                {
                    if (this.txtReportName.Text == "")
                    {
                        MessageBox.Error(La.PdfPageMessage1);
                        return;
                    }
                    if ((this.pdfPageViewCtrl.PageCount < 1))
                    {
                        MessageBox.Error(La.PdfPageMessage2);
                        return;
                    }
                    if (this.xamNumericEditorSize.Text == "")
                    {
                        MessageBox.Error(La.PdfPageMessage3
                                             + "\n（100 ～ 1800）");
                        return;
                    }
                    if (this.ImageChangeMode == false && this.pdfPageViewCtrl.PageCount > this.MaxPageCount)
                    {
                        MessageBox.Error(La.PdfPageMessage6);
                        return;
                    }
                }

                // The size box must hold an integer from 100 to 1800. For example, "1200" gives
                // MaxPixel 1200, "50" shows the range message, and text that int.Parse rejects,
                // including an empty box in image change mode, lands in the catch.
                int MaxPixel = 1800;
                try
                {
                    int pixelSize = int.Parse(this.xamNumericEditorSize.Text);
                    if (pixelSize < 100 || pixelSize > 1800)
                    {
                        MessageBox.Error("PixelSizeは100～1800の範囲で指定して下さい。");
                        return;
                    }
                    MaxPixel = pixelSize;
                }
                catch
                {
                    MessageBox.Error("PixelSizeが不正です。");
                    return;
                }

                this.pdfPageViewCtrl.Visible = false;
                this.pdfThumbnailCtrl.Visible = false;
                if (this.ImageChangeMode == false)
                {
                    // Pages run from 1 through PageCount inclusive. The thumbnail control is moved
                    // to nPage, and its CurrentPageNumber names the page the page view renders;
                    // this works because both controls share the handle attached on open.
                    this.Image.Clear();
                    for (int nPage = 1; nPage <= this.pdfPageViewCtrl.PageCount; nPage++)
                    {
                        string fileName = System.IO.Path.GetTempFileName();
                        try
                        {
                            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, 0, 0);
                            this.pdfThumbnailCtrl.GotoPage(nPage);
                            this.pdfPageViewCtrl.MakePngPage(this.pdfThumbnailCtrl.CurrentPageNumber, this.ImageDpi, "100%", 0, AvsImageColor.icColor, (ValueType)rect, fileName);

                            System.Windows.Media.Imaging.BitmapImage bitmapThumbnail = new System.Windows.Media.Imaging.BitmapImage();
                            bitmapThumbnail.BeginInit();
                            bitmapThumbnail.UriSource = (new System.Uri(fileName));
                            bitmapThumbnail.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                            bitmapThumbnail.EndInit();
                            bitmapThumbnail.Freeze();

                            //デフォルト分画像をリサイズしてから通信
                            var wb = LibConMas.Utility.BitmapConverter.BitmapImageToBitmap(bitmapThumbnail);
                            var resizedBitmap = ResizeImage(wb, MaxPixel, MaxPixel);
                            wb.Dispose();
                            var resize = LibConMas.Imaging.ConMasImage.FromBitmap(resizedBitmap);
                            var resizeData = resize.ToRequestData();
                            resizedBitmap.Dispose();
                            var resizeConvert = LibConMas.Imaging.ConMasImage.FromBase64(resizeData);
                            var newBitmapImage = resizeConvert.ToBitmapImage();

                            this.Image.Add(newBitmapImage);
                        }
                        finally
                        {
                            // The temporary PNG can be deleted because OnLoad caching has already
                            // read its pixels into the frozen bitmap.
                            System.IO.File.Delete(fileName);
                        }
                    }

                    // ReportName is updated only after every page has been added, and setting
                    // DialogResult then closes the dialog.
                    this.ReportName = this.txtReportName.Text;
                    this.DialogResult = true;
                }
                else
                {
                    // Only the page currently shown in the page view is rendered, so Image gains
                    // exactly one entry.
                    string fileName = System.IO.Path.GetTempFileName();
                    try
                    {
                        System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, 0, 0);
                        this.pdfPageViewCtrl.MakePngPage(this.pdfPageViewCtrl.CurrentPageNumber, this.ImageDpi, "100%", 0, AvsImageColor.icColor, (ValueType)rect, fileName);

                        System.Windows.Media.Imaging.BitmapImage bitmapThumbnail = new System.Windows.Media.Imaging.BitmapImage();
                        bitmapThumbnail.BeginInit();
                        bitmapThumbnail.UriSource = (new System.Uri(fileName));
                        bitmapThumbnail.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                        bitmapThumbnail.EndInit();
                        bitmapThumbnail.Freeze();

                        //デフォルト分画像をリサイズしてから通信
                        var wb = LibConMas.Utility.BitmapConverter.BitmapImageToBitmap(bitmapThumbnail);
                        var resize = LibConMas.Imaging.ConMasImage.FromBitmap(ResizeImage(wb, MaxPixel, MaxPixel));
                        var resizeData = resize.ToRequestData();
                        var resizeConvert = LibConMas.Imaging.ConMasImage.FromBase64(resizeData);
                        var newBitmapImage = resizeConvert.ToBitmapImage();

                        this.Image.Add(newBitmapImage);
                    }
                    finally
                    {
                        System.IO.File.Delete(fileName);
                    }

                    this.ReportName = this.txtReportName.Text;
                    this.DialogResult = true;

                }
            }
            catch (Exception ex)
            {
                // Any exception from rendering, conversion or file deletion shows an error and
                // leaves DialogResult unset, so the dialog stays open.
                this.pdfPageViewCtrl.Visible = true;
                this.pdfThumbnailCtrl.Visible = true;
                MessageBox.Error(La.PdfPageMessage4, ex);
            }

        }

        /// <summary>
        /// Scales the bitmap uniformly to fit inside dw by dh, taking the factor from whichever
        /// side reaches the box first; smaller images are enlarged too. For a 1800 by 1800 box:
        /// 2400×1200 gives factor 0.75 and 1800×900, 1000×2000 gives 0.9 and 900×1800, and 600×800
        /// gives 2.25 and 1350×1800.
        /// </summary>
        public static System.Drawing.Bitmap ResizeImage(System.Drawing.Bitmap image, double dw, double dh)
        {
            double wid = 0;
            if (dh / dw <= (double)image.Height / image.Width)
            {
                wid = dh / image.Height;
            }
            else
            {
                wid = dw / image.Width;
            }

            // The int casts truncate, so a side can end a pixel short of the box. The caller
            // receives a new bitmap, and the source is only read.
            int w = (int)(image.Width * wid);
            int h = (int)(image.Height * wid);
            System.Drawing.Bitmap newImage = new System.Drawing.Bitmap(w, h);
            using (System.Drawing.Graphics gra = System.Drawing.Graphics.FromImage(newImage))
            {
                gra.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                gra.DrawImage(image, 0, 0, newImage.Width, newImage.Height);
            }
            return newImage;
        }
    }
}
