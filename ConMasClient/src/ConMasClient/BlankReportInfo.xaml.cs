/*
 * Edits one blank form's sheet title, ten note name and value pairs and its copy setting, and can
 * swap the form's background for a newly chosen page. The constructor loads a BlankReport into the
 * controls, and btnOK_Click validates them and copies them back into the public properties the
 * caller reads after ShowDialog returns true. Both image buttons open a page selector and set
 * Image, ChangeImage, FromPdf and ImportImage. On OK the chosen page ends up as ChangePdf.pdf in
 * the user config pdfEdit folder: copied as a PDF page when picked from a PDF, or rendered from
 * the bitmap otherwise. PDFs are rasterized page by page through Ghostscript so the selector can
 * show them.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using ConMasClient.Common;
using iTextSharp.text;
using iTextSharp.text.pdf;
using LibConMas;
using LibConMas.ImageDb;
using LibConMas.Imaging;

using MessageBox = ConMasClient.Common.MessageBox;


namespace ConMasClient
{
    /// <summary>
    /// BlankReportInfo.xaml の相互作用ロジック
    /// </summary>
    public partial class BlankReportInfo : Window
    {
        /// <summary>
        /// Outputs written only by btnOK_Click: the title, then the ten note values and names in
        /// row order, with index 0 for row 1.
        /// </summary>
        public string SheetName { get; set; }
        public string[] Notes { get; set; }
        public string[] NotesName { get; set; }
        /// <summary>
        /// Page picked in either image dialog. It stays null unless an image change succeeded, and
        /// it is what btnOK_Click renders to PDF when the page did not come from a PDF.
        /// </summary>
        public BitmapImage Image { get; set; }
        /// <summary>
        /// 1 when the background came from an image file or a non-PDF multi-page file, 0 when it
        /// was taken from a PDF page. The constructor starts it at 1.
        /// </summary>
        public int ImportImage { get; set; }
        /// <summary>
        /// When true, both image buttons and OK are disabled, so btnOK_Click never runs and no
        /// values are written back.
        /// </summary>
        public bool ReadOnly { get; set; }
        /// <summary>
        /// Output of OK: 1 when Deny is checked, otherwise 0.
        /// </summary>
        public int CopyDisable { get; set; }
        //20180510 EXCEL OCR Sheet名、備考欄の重複が不可能の処理
        public List<BlankReport> Sheets { get; set; }
        /// <summary>
        /// Used with Sheets only for Excel-based forms. OK rejects a title equal to another entry's
        /// Name and skips the entry whose SheetNo is one less than this value; for example, SheetNo
        /// 5 skips the entry numbered 4.
        /// </summary>
        public int SheetNo { get; set; }
        LanguageFile La = new LanguageFile();
        /// <summary>
        /// Set together by the image buttons. ChangeImage means a new page was chosen, and FromPdf
        /// means ChangePdf.pdf was already written from the source PDF. OK therefore renders a PDF
        /// only when ChangeImage is true and FromPdf is false.
        /// </summary>
        private bool FromPdf = false;
        private bool ChangeImage = false;
        /// <summary>
        /// 一時的に開いているPDFがいくつかあるかを判断するmaxPageCount
        /// </summary>
        private int MaxPageCount = 50;
        ReportWriter rw = null;
        /// <summary>
        /// Maps each display name to semicolon-separated patterns. GetOpenImageDialogFilter reads
        /// it twice: once for the combined all-images entry and once for one entry per format.
        /// </summary>
        private static readonly Dictionary<string, string> Extensions = new Dictionary<string, string>()
            {
                { "JPEG", "*.jpg;*.jpe;*.jpeg;*.jfif" },
                { "PNG", "*.png" },
                { "BMP", "*.bmp;*.dib" }
            };

        /// <summary>
        /// Set in the constructor for Excel-based forms; it switches on the sheet-name checks in
        /// btnOK_Click.
        /// </summary>
        bool FromExcelFlg = false; //20180921 Excel帳票の一時画像をフィルタするように

        /// <summary>
        /// mode is stored in ReadOnly. FromExcel disables both image buttons and turns on the
        /// sheet-name checks. ExceLOutputReadOnly locks the copy radio buttons with Deny checked.
        /// The BlankReport passed in must carry at least ten Notes and ten NotesName entries,
        /// because indexes 0 to 9 are read directly.
        /// </summary>
        public BlankReportInfo(LibConMas.ImageDb.BlankReport br, LibConMas.ImageDb.ReportType type, bool mode, bool FromExcel, bool ExceLOutputReadOnly)
        {
            InitializeComponent();
            // Runs before the note names are copied in, so the localized default labels remain
            // only where the report's NotesName entry is null.
            ReflectLanguage();
            Sheets = new List<BlankReport>();

            this.ReadOnly = mode;

            if (this.ReadOnly == true)
            {
                btnChangeImage.IsEnabled = false;
                btnChangeImageMulti.IsEnabled = false;
                btnOK.IsEnabled = false;
            }
            else
            {
                if (FromExcel == true)
                {
                    btnChangeImage.IsEnabled = false;
                    btnChangeImageMulti.IsEnabled = false;
                    FromExcelFlg = true;
                }
                else
                {
                    btnChangeImage.IsEnabled = true;
                    btnChangeImageMulti.IsEnabled = true;
                    btnOK.IsEnabled = true;
                }

                //20241108 コピー不可帳票対応
                if (ExceLOutputReadOnly == true)
                {
                    rbtnCopyAble.IsEnabled = false;
                    rbtnCopyDisable.IsEnabled = false;
                    this.rbtnCopyDisable.IsChecked = true;
                }
                else
                {
                    rbtnCopyAble.IsEnabled = true;
                    rbtnCopyDisable.IsEnabled = true;
                }
            }
         
            // Fresh ten-slot arrays. They are filled only when OK succeeds, so after Cancel they
            // hold nulls.
            this.Notes = new string[10];
            //20180426
            this.NotesName = new string[10];

            textBoxSheetTitle.Text = br.Name;

            this.ReportNote1.Text = br.Notes[0];
            this.ReportNote2.Text = br.Notes[1];
            this.ReportNote3.Text = br.Notes[2];
            this.ReportNote4.Text = br.Notes[3];
            this.ReportNote5.Text = br.Notes[4];
            this.ReportNote6.Text = br.Notes[5];
            this.ReportNote7.Text = br.Notes[6];
            this.ReportNote8.Text = br.Notes[7];
            this.ReportNote9.Text = br.Notes[8];
            this.ReportNote10.Text = br.Notes[9];

            //20180426
            if (br.NotesName[0] != null)            {  this.lblReportNote1.Text = br.NotesName[0]; }
            if (br.NotesName[1] != null) { this.lblReportNote2.Text = br.NotesName[1]; }
            if (br.NotesName[2] != null) { this.lblReportNote3.Text = br.NotesName[2]; }
            if (br.NotesName[3] != null) { this.lblReportNote4.Text = br.NotesName[3]; }
            if (br.NotesName[4] != null) { this.lblReportNote5.Text = br.NotesName[4]; }
            if (br.NotesName[5] != null) { this.lblReportNote6.Text = br.NotesName[5]; }
            if (br.NotesName[6] != null) { this.lblReportNote7.Text = br.NotesName[6]; }
            if (br.NotesName[7] != null) { this.lblReportNote8.Text = br.NotesName[7]; }
            if (br.NotesName[8] != null) { this.lblReportNote9.Text = br.NotesName[8]; }
            if (br.NotesName[9] != null) { this.lblReportNote10.Text = br.NotesName[9]; }



            // No replacement image yet. ImportImage starts at the image-file value and changes to
            // 0 only when a PDF page is chosen.
            this.Image = null;
            this.ImportImage = 1;


            // A stored flag of 1, or copy-lock mode, checks Deny; any other case checks Allow.
            if (br.CopyDisable == 1 || (ExceLOutputReadOnly == true && this.ReadOnly == false))
            {
                rbtnCopyDisable.IsChecked = true;
            }
            else
            {
                rbtnCopyAble.IsChecked = true;
            }
        }


        /// <summary>
        /// Fills every caption from the language strings, including the ten note-name boxes.
        /// Calling it after construction would therefore overwrite names loaded from the report.
        /// </summary>
        public void ReflectLanguage()
        {
            BlankReportInfoWindow.Title = La.TitleBlankReportInfoWindow;
            lblSheetTitle.Content = La.LblSheetTitle;
            lblSheetNote.Content = La.LblSheetNote;


            lblSheetNoteName.Content = La.LblSheetNoteName;
            lblSheetNoteData.Content = La.LblSheetNoteData;
            lblReportNote1.Text = La.LblSheetNote1;
            lblReportNote2.Text = La.LblSheetNote2;
            lblReportNote3.Text = La.LblSheetNote3;
            lblReportNote4.Text = La.LblSheetNote4;
            lblReportNote5.Text = La.LblSheetNote5;
            lblReportNote6.Text = La.LblSheetNote6;
            lblReportNote7.Text = La.LblSheetNote7;
            lblReportNote8.Text = La.LblSheetNote8;
            lblReportNote9.Text = La.LblSheetNote9;
            lblReportNote10.Text = La.LblSheetNote10;
            btnChangeImage.Content = La.BtnChangeImage;
            btnChangeImageMulti.Content = La.BtnChangeImageMulti;
            btnOK.Content = La.BtnBlankReportInfoOK;
            btnCancel.Content = La.BtnBlankReportInfoCancel;

            this.lblCopyDisable.Content = La.LblCopyDisable;
            this.rbtnCopyAble.Content = La.RbtnCopyAble;
            this.rbtnCopyDisable.Content = La.RbtnCopyDisable;
        }


        /// <summary>
        /// Runs after the constructor, so the enabled state set here for the two image buttons and
        /// OK is the one the user sees. ReadOnly and the Excel-form flag are consulted.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.ReadOnly == true)
            {
                btnChangeImage.IsEnabled = false;
                btnChangeImageMulti.IsEnabled = false;
                btnOK.IsEnabled = false;
            }
            else
            {
                btnChangeImage.IsEnabled = !FromExcelFlg;
                btnChangeImageMulti.IsEnabled = !FromExcelFlg;
                btnOK.IsEnabled = true;
            }
        }

        /// <summary>
        /// Replaces the background from a single image file. Even here the file goes through
        /// MultiPageImage and the page selector, and the first returned image becomes Image. Any
        /// failure while opening the dialog or reading the file is reported, and Image is left
        /// unchanged.
        /// </summary>
        private void btnChangeImage_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                Microsoft.Win32.OpenFileDialog openFileDlg = new Microsoft.Win32.OpenFileDialog();

                //20200113
                openFileDlg.Filter = GetOpenImageDialogFilter();



                bool? result = openFileDlg.ShowDialog();

                if (result == true)
                {
                    // The extension test lowercases first, so a name such as A.PDF is caught the
                    // same way as a.pdf.
                    if (System.IO.Path.GetExtension(openFileDlg.FileName).ToLower() == ".pdf")
                    {
                        MessageBox.Error(La.MainMessageEdit8);
                        return;
                        
                    }
                    else
                    {
                        try
                        {
                            //複数ページである可能性の有るファイル
                            var dlg = new MultiPageSelectorWindow();
                            dlg.Owner = this;
                            dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                            dlg.MultiPageImage = MultiPageImage.GetMultiPageImage(openFileDlg.FileName);
                            dlg.PluralFileSet = false;
                            dlg.ImageChangeMode = true;
                            result = dlg.ShowDialog();
                            // Cancelling the selector returns before any state changes, so an
                            // earlier choice stays in effect.
                            if (result == false)
                            {
                                return;
                            }
                            this.Image = dlg.Image[0];
                            FromPdf = false;
                            ChangeImage = true;
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Error(La.MultiPageMessage7, ex);
                            return;
                        }
                    }


                    MessageBox.Info(La.SheetInfoMessage1);

                    // Image files are marked 1, the same value the constructor starts with.
                    this.ImportImage = 1;


                }

     
            }
            catch (Exception ex)
            {
                MessageBox.Error(La.SheetInfoMessage3, ex);

            }
          
        }

        /// <summary>
        /// ダイアログに設定するファイルのフィルタ文字列を取得する。
        /// </summary>
        /// <returns>ダイアログに設定するファイルのフィルタ文字列</returns>
        public string GetOpenImageDialogFilter()
        {

            // For the three entries as listed, this builds
            // label|*.jpg;*.jpe;*.jpeg;*.jfif;*.png;*.bmp;*.dib;|JPEG|*.jpg;*.jpe;*.jpeg;*.jfif|PNG|*.png|BMP|*.bmp;*.dib.
            // The first pair combines every pattern and is the one the dialog selects by default;
            // each later pair lists one format.
            StringBuilder filters = new StringBuilder();
            filters.Append(La.LblExtension);
            filters.Append("|");
            foreach (KeyValuePair<string, string> entry in Extensions)
            {
                filters.Append(entry.Value);
                filters.Append(";");
            }

            // A leading | before every pair keeps the name|pattern pairing that OpenFileDialog
            // requires, because the combined pair above ends without a separator.
            foreach (KeyValuePair<string, string> entry in Extensions)
            {
                filters.Append("|");
                filters.Append(entry.Key);
                filters.Append("|");
                filters.Append(entry.Value);
            }

            return filters.ToString();
        }

        /// <summary>
        /// Replaces the background from a file that can hold several pages. For a PDF, the pages
        /// are rasterized through Ghostscript for the selector, the chosen page is copied at once
        /// into ChangePdf.pdf, and ImportImage becomes 0. Other types go through MultiPageImage as
        /// in btnChangeImage, ImportImage becomes 1, and their PDF is made only on OK. Every
        /// failure shows an error and returns before the success message.
        /// </summary>
        private void btnChangeImageMulti_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog openFileDlg = new Microsoft.Win32.OpenFileDialog();
            openFileDlg.Filter = "Multi Page File (*.pdf,*.xps,*.gif,*.tif,*.tiff)|*.pdf;*.xps;*.gif;*.tif;*.tiff";

            bool? result = openFileDlg.ShowDialog();

            if (result == true)
            {
                List<BitmapImage> bmps = new List<BitmapImage>();
                if (System.IO.Path.GetExtension(openFileDlg.FileName).ToLower() == ".pdf")
                {
                    try
                    {
                        // When ReportChecker.IsSupportedVersion returns false, the file is refused
                        // before any page is rendered.
                        if (!Common.ReportChecker.IsSupportedVersion(openFileDlg.FileName))
                        {
                            MessageBox.Error(La.PdfPageMessage11);
                            return;
                        }

                        bmps = CreateImageFormPdf(openFileDlg.FileName);

                        // An empty list means no page produced output above the size threshold, or
                        // Ghostscript failed and CreateImageFormPdf already showed the exception.
                        if (bmps.Count == 0)
                        {
                            MessageBox.Error(La.PdfPageMessage5);
                            return;
                        }

                        var dlg = new MultiPageSelectorWindow();
                        dlg.Owner = this;
                        dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                        dlg.PluralFileSet = true;
                        dlg.ImageChangeMode = true;
                        dlg.GetPdfImages(bmps);
                        result = dlg.ShowDialog();
                        if (result == false)
                        {
                            return;
                        }

                        // Image[0] is the rendered bitmap of the chosen page. SelectPage below is
                        // used as an iText page number, which counts from 1, and is passed as both
                        // start and end so exactly one page is copied.
                        Image = dlg.Image[0];

                        // The folder is wiped and recreated so ChangePdf.pdf is its only file;
                        // btnOK_Click does the same before writing an image-based PDF.
                        string pdfEditDir = LibConMas.LibConMas.UserConfigDirectory + "\\pdfEdit";
                        if (System.IO.Directory.Exists(pdfEditDir))
                        {
                            System.IO.Directory.Delete(pdfEditDir, true);
                        }
                        System.IO.Directory.CreateDirectory(pdfEditDir);

                        PdfReader aPDFReader = new PdfReader(openFileDlg.FileName);
                        try
                        {
                            this.fnCreateSplitPdfFile(aPDFReader, pdfEditDir + "\\ChangePdf.pdf", dlg.SelectPage, dlg.SelectPage);
                        }
                        finally
                        {
                            aPDFReader.Close();
                        }

                        FromPdf = true;
                        ChangeImage = true;
                        this.ImportImage = 0;

                    }
                    catch (Exception ex)
                    {
                        MessageBox.Error(La.PdfPageMessage5, ex);
                        return;
                    }
                }
                else
                {
                    try
                    {
                        //複数ページである可能性の有るファイル
                        var dlg = new MultiPageSelectorWindow();
                        dlg.Owner = this;
                        dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                        dlg.MultiPageImage = MultiPageImage.GetMultiPageImage(openFileDlg.FileName);
                        dlg.PluralFileSet = false;
                        dlg.ImageChangeMode = true;
                        result = dlg.ShowDialog();
                        if (result == false)
                        {
                            return;
                        }
                        this.Image = dlg.Image[0];
                        FromPdf = false;
                        ChangeImage = true;
                        this.ImportImage = 1;

                    }
                    catch (Exception ex)
                    {
                        MessageBox.Error(La.MultiPageMessage7, ex);
                        return;
                    }
                }

                MessageBox.Info(La.SheetInfoMessage1);

            }
        }

        /// <summary>
        /// Copies pages iStartPageNumber to iEndPageNumber of reader, inclusive and counted from 1,
        /// into a new PDF at sDestFilePath, replacing any file already there. Each output page
        /// takes its source page's rotated size. Close in the finally block ends the document even
        /// when a step throws.
        /// </summary>
        private void fnCreateSplitPdfFile(PdfReader reader, string sDestFilePath, int iStartPageNumber, int iEndPageNumber)
        {
            iTextSharp.text.Document document = null;
            try
            {
                // The first page's rotated size is needed here because the Document must have a
                // size before Open is called.
                document = new iTextSharp.text.Document(reader.GetPageSizeWithRotation(iStartPageNumber));
                PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(document, new FileStream(sDestFilePath, FileMode.Create));
                document.Open();
                PdfContentByte cb = writer.DirectContent;
                for (int i = iStartPageNumber; i <= iEndPageNumber; i++)
                {
                    // SetPageSize affects only pages started afterwards, so it must come before
                    // NewPage.
                    document.SetPageSize(reader.GetPageSizeWithRotation(i));
                    document.NewPage();

                    PdfImportedPage myPage = writer.GetImportedPage(reader, i);

                    // ページの回転を調べる
                    int rotate = reader.GetPageRotation(i);

                    // For 90, the page is drawn with a=0, b=-1, c=1, d=0 and a vertical
                    // shift of the rotated height H, which maps (x,y) to (y, H-x). Example: an
                    // upright 595x842 page marked 90 has rotated size 842x595, so H is 595; (0,0)
                    // lands at (0,595) and (595,842) at (842,0), filling the landscape page.
                    // For 270, a=0, b=1, c=-1, d=0 and a horizontal shift of the rotated width W
                    // map (x,y) to (W-y, x).
                    if (rotate == 90)
                    {
                        // 90なら仕方ないので回転補正
                        cb.AddTemplate(myPage, 0, -1, 1, 0, 0, reader.GetPageSizeWithRotation(i).Height);
                    }
                    else if (rotate == 270)
                    {
                        cb.AddTemplate(myPage, 0, 1, -1, 0, reader.GetPageSizeWithRotation(i).Width, 0);
                    }
                    else
                    {
                        // Any other rotation value is drawn unchanged at the origin.
                        cb.AddTemplate(myPage, 1, 0, 0, 1, 0, 0);
                    }
                }
            }
            finally
            {
                if (document != null)
                {
                    document.Close();
                }
            }
        }

        /// <summary>
        /// Renders PDF pages 1 to MaxPageCount as PNG bitmaps, one Ghostscript process per page. It
        /// stops at the first page whose output is 256 bytes or less, which is taken as past the
        /// last page. Example: a 3-page file starts four processes and returns three bitmaps, while
        /// a 60-page file returns only the first 50. The wait cursor is cleared in the finally
        /// block. An exception is shown in a plain message box, and the pages gathered so far are
        /// still returned.
        /// </summary>
        private List<BitmapImage> CreateImageFormPdf(string strPdfPath)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            List<BitmapImage> bmps = new List<BitmapImage>();
            try
            {
                // gswin32c.exeのフルパスを生成する
                string fileName = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory + @"Ghostscript\bin", "gswin32c.exe");

                // イメージの解像度
                int iResolution = 300;

                // 出力する画像ファイルの色数
                string sDeviceName = "png16m";

                //パスワード付きPDFの場合、このオプションを付加する
                string strPassword = null;

                for (int i = 1; i <= MaxPageCount; i++)
                {
                    using (System.Diagnostics.Process p = new System.Diagnostics.Process())
                    {
                        //プロセスを起動
                        System.Diagnostics.ProcessStartInfo psi = p.StartInfo;
                        psi.FileName = fileName;

                        // 変換の際に表示されるイメージを抑止
                        psi.Arguments = " -q";

                        // 各種Option
                        psi.Arguments += " -dSAFER";
                        // -dBATCH makes Ghostscript exit after the file instead of waiting for
                        // commands, and -dNOPAUSE stops it prompting between pages. Without them,
                        // the redirected process would never end the output stream.
                        psi.Arguments += " -dBATCH";
                        psi.Arguments += " -dNOPAUSE";
                        // png16m gives 24-bit color PNG and -r300 renders at 300 dpi, so an A4
                        // page comes out at about 2480x3508 pixels.
                        psi.Arguments += " -sDEVICE=" + sDeviceName.ToString();
                        psi.Arguments += " -r" + iResolution.ToString();

                        // 出力先（標準出力）を指定
                        psi.Arguments += " -sOutputFile=-";

                        // 出力先ページ範囲設定
                        psi.Arguments += " -dFirstPage=" + i;
                        // Setting first and last page to the same i limits each process to one
                        // page, so with output going to stdout each stream is a single PNG.
                        psi.Arguments += " -dLastPage=" + i;

                        if (!string.IsNullOrEmpty(strPassword))
                        {
                            psi.Arguments += "-sPDFPassword =" + strPassword;
                        }

                        // 入力PDFファイルのパスを指定
                        psi.Arguments += " \"" + strPdfPath + "\"";

                        // コンソール・ウィンドウを開かない
                        psi.CreateNoWindow = true;

                        // シェル機能を使用しない
                        psi.UseShellExecute = false;

                        // 標準出力をリダイレクト
                        psi.RedirectStandardOutput = true;

                        // 起動
                        p.Start();


                        // リダイレクトされる標準出力規定値のStreamReaderを取得する。
                        // standardOutputをStreamReader型で列挙する。
                        using (System.IO.Stream stdout = p.StandardOutput.BaseStream)
                        {
                            // stdout is drained in 32 KB chunks until Read returns 0, which
                            // happens once Ghostscript closes its output. The whole PNG is
                            // collected in memory first.
                            byte[] bStream = new byte[(1024 * 32)];
                            using (var memory = new System.IO.MemoryStream())
                            {
                                while (true)
                                {
                                    //指定されたバイト配列にこのストリームからのバイト数に等しいバイト数を読み込みます。
                                    //返値はバイト数
                                    int read_bytes = stdout.Read(bStream, 0, bStream.Length);
                                    if (read_bytes <= 0)
                                    {
                                        // すべて読み込んだ
                                        break;
                                    }

                                    //memoryストリームにbStreamを0からread_bytesまで書き込む
                                    memory.Write(bStream, 0, read_bytes);
                                }

                                // 作成したファイルがあるかどうか確認する
                                if (memory.Length > 256)
                                {
                                    //pdfが存在して壊れていなかったら保存
                                    BitmapImage bmp = new BitmapImage();
                                    bmp.BeginInit();
                                    // OnLoad makes EndInit read the stream right away, so the
                                    // bitmap does not depend on memory after it is disposed at the
                                    // end of this block.
                                    bmp.CacheOption = BitmapCacheOption.OnLoad;
                                    bmp.StreamSource = memory;
                                    bmp.EndInit();
                                    if (bmp.StreamSource != null)
                                    {
                                        bmps.Add(bmp);
                                    }
                                }
                                else
                                {
                                    //pdfが存在していなかったら、PDFの参照しているページ数が尽きているので
                                    break;
                                }
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }

            return bmps;
        }

        /// <summary>
        /// Validates the input, copies the controls into the output properties and closes with
        /// DialogResult true. Sheet-name checks run only for Excel-based forms and stop at the
        /// first failing rule, each with its own message. When a non-PDF image was chosen, the
        /// bitmap is written here as a one-page ChangePdf.pdf; a page chosen from a PDF was already
        /// written when it was picked.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (FromExcelFlg == true)
            {
                //20180921 Excelの場合シート名をチェック
                if (textBoxSheetTitle.Text == "" || textBoxSheetTitle.Text == null)
                {
                    MessageBox.Error(La.SheetInfoMessage2);
                    return;
                }

                //シート名にコロン（：）を含められない
                if (textBoxSheetTitle.Text.Length > 31)
                {
                    // Titles longer than 31 characters are refused, the spreadsheet limit for
                    // sheet names: 32 characters fails and 31 passes.
                    MessageBox.Error(La.SheetInfoMessage11);
                    return;
                }


                // Both the half-width and full-width forms of a forbidden character are refused,
                // here the colon.
                if (textBoxSheetTitle.Text.Contains(":") || textBoxSheetTitle.Text.Contains("："))
                {
                    MessageBox.Error(La.SheetInfoMessage4);
                    return;
                }

                //シート名に比較演算子（\）を含められない
                if (textBoxSheetTitle.Text.Contains("\\") || textBoxSheetTitle.Text.Contains("￥"))
                {
                    MessageBox.Error(La.SheetInfoMessage5);
                    return;
                }

                //シート名に比較演算子（?）を含められない

                if (textBoxSheetTitle.Text.Contains("?") || textBoxSheetTitle.Text.Contains("？"))
                {
                    MessageBox.Error(La.SheetInfoMessage6);
                    return;
                }

                //シート名に比較演算子（[ ]）を含められない
                if (textBoxSheetTitle.Text.Contains("[") || textBoxSheetTitle.Text.Contains("]"))
                {
                    MessageBox.Error(La.SheetInfoMessage7);
                    return;
                }

                //シート名に比較演算子（/）を含められない
                if (textBoxSheetTitle.Text.Contains("/") || textBoxSheetTitle.Text.Contains("／") || textBoxSheetTitle.Text.Contains("＼"))
                {
                    MessageBox.Error(La.SheetInfoMessage8);
                    return;
                }

                //シート名に比較演算子（*）を含められない

                if (textBoxSheetTitle.Text.Contains("*") || textBoxSheetTitle.Text.Contains("＊"))
                {
                    MessageBox.Error(La.SheetInfoMessage9);
                    return;
                }


                // Names are compared with ordinary string equality, so titles that differ only in
                // case or character width count as different. Example: with SheetNo 3, the entry
                // numbered 2 is taken as this sheet and is skipped.
                foreach (var br in Sheets)
                {
                    //20180515 0になって無かった
                    //現在のindexは4、+1しても5なのでダメ、-1してあげる
                    if (br.SheetNo == (SheetNo - 1))
                    {
                        continue;
                    }

                    if (br.Name == textBoxSheetTitle.Text)
                    {
                        MessageBox.Error(La.SheetInfoMessage10);
                        return;
                    }
                }
            }




            // No more checks follow, so the outputs below are written only on the path that closes
            // with true.
            SheetName = this.textBoxSheetTitle.Text;
            this.Notes[0] = this.ReportNote1.Text;
            this.Notes[1] = this.ReportNote2.Text;
            this.Notes[2] = this.ReportNote3.Text;
            this.Notes[3] = this.ReportNote4.Text;
            this.Notes[4] = this.ReportNote5.Text;
            this.Notes[5] = this.ReportNote6.Text;
            this.Notes[6] = this.ReportNote7.Text;
            this.Notes[7] = this.ReportNote8.Text;
            this.Notes[8] = this.ReportNote9.Text;
            this.Notes[9] = this.ReportNote10.Text;

            //20180426
            this.NotesName[0] = this.lblReportNote1.Text;
            this.NotesName[1] = this.lblReportNote2.Text;
            this.NotesName[2] = this.lblReportNote3.Text;
            this.NotesName[3] = this.lblReportNote4.Text;
            this.NotesName[4] = this.lblReportNote5.Text;
            this.NotesName[5] = this.lblReportNote6.Text;
            this.NotesName[6] = this.lblReportNote7.Text;
            this.NotesName[7] = this.lblReportNote8.Text;
            this.NotesName[8] = this.lblReportNote9.Text;
            this.NotesName[9] = this.lblReportNote10.Text;

            // Only a changed image that did not come from a PDF needs writing; for a page chosen
            // from a PDF, ChangePdf.pdf already exists.
            if (ChangeImage == true)
            {
                if (FromPdf == false)
                {
                    string pdfEditDir = LibConMas.LibConMas.UserConfigDirectory + "\\pdfEdit";
                    if (System.IO.Directory.Exists(pdfEditDir))
                    {
                        System.IO.Directory.Delete(pdfEditDir, true);
                    }
                    System.IO.Directory.CreateDirectory(pdfEditDir);

                    
                    // The bitmap is converted to ConMasImage request data and passed as a one-item
                    // list, so CreateDefPdf receives a single page.
                    string Data = ConMasImage.FromBitmapImage(Image).ToRequestData();
                    List<string> PdfImageList = new List<string>();
                    PdfImageList.Add(Data);

                    rw = new ReportWriter();
                    rw.CreateDefPdf(pdfEditDir + "\\ChangePdf.pdf", PdfImageList);
                }

            }


            // Setting DialogResult closes the window, but this handler still runs to the end, so
            // CopyDisable is set before ShowDialog returns to the caller.
            this.DialogResult = true;

            if (rbtnCopyDisable.IsChecked == true)
            {
                CopyDisable = 1;
            }
            else
            {
                CopyDisable = 0;
            }
        }

        /// <summary>
        /// ShowDialog then returns false, and the output properties keep their constructor values:
        /// a null SheetName and null note entries.
        /// </summary>
        private void btnCansel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
