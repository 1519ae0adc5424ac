/*
 * Turns a spreadsheet form definition into the intermediate files of the form pipeline, using
 * DevExpress Spreadsheet and PDF processing. ProcessExcelFile runs the instance steps in a fixed
 * order: load and validate, collect commented cells as clusters, write a PDF where only cluster
 * cells are black, render it to numbered PNGs, locate and save clusters, and write the background
 * PDF. Every later step reopens the working copy saved under the input's file name in
 * outputDirectory, so that file carries state between steps. The order of ListSheets ties sheets,
 * cluster sheetIds, PDF pages and image numbers together. The static PreProcess path converts .xls
 * files, removes broken defined names after asking the user, and pulls settings text out of a
 * settings sheet.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Input;
using DevExpress.Pdf;
using DevExpress.Spreadsheet;
using DevExpress.XtraSpreadsheet.Services;
using LibConMas;

namespace ConMasClient.Common.ExcelProcessor
{
    /// <summary>
    /// Excelファイルの処理に関する共通クラスです。
    /// Excelファイルのロード・保存、画像変換、セルの色変更などの機能を提供します。
    /// </summary>
    public class ExcelProcessorDevExpress : ExcelProcessorBase
    {
        public ExcelProcessorDevExpress(string filePath, string outputDirectory)
                : base(filePath, outputDirectory)
        {
        }

        #region ExcelConMas

        /// <summary>
        /// Excelファイル（.xls または .xlsx）を読み込みます。
        /// </summary>
        /// <returns>ロードされたExcelワークブックを表すxlApp.Workbookのインスタンス。</returns>
        public override T LoadWorkbook<T>()
        {
            //Workbook
            string tempInputExcelPath = Path.Combine(outputDirectory, $"CopyTemp{Path.GetExtension(inputExcelPath)}");
            // The input is copied twice: once as CopyTemp plus the original extension, and once
            // under its own file name. Only the second copy is loaded, and it is the working copy
            // that ModifyCells and WipeClusterCells later reopen by that same name.
            string tempInputWorkPath = Path.Combine(outputDirectory, Path.GetFileName(inputExcelPath));

            Workbook workbook = null;

            try
            {
                // If either copy fails, the failure is reported as LoadWorkbookInitError, and the
                // original exception is not kept.
                File.Copy(inputExcelPath, tempInputExcelPath, true);
                File.Copy(inputExcelPath, tempInputWorkPath, true);
            }
            catch (Exception)
            {
                throw new ExcelProcessorException(ErrorCode.LoadWorkbookInitError);
            }

            try
            {
                // 2. DevExpress.Spreadsheet.Workbook でロード
                // 例外チェック
                workbook = new Workbook();
                // A false return from LoadDocument becomes LoadWorkbookLoadError carrying the
                // working copy's path. A thrown exception goes to the catch below, which disposes
                // the workbook.
                if (!workbook.LoadDocument(tempInputWorkPath))
                {
                    throw new ExcelProcessorException(ErrorCode.LoadWorkbookLoadError, tempInputWorkPath);
                }

                // 可視シートに印刷範囲が設定されていない場合、印刷範囲未設定とする
                bool hasDefaultPrintArea = HasVisibleSheetWithPrintArea(workbook);
                // HasVisibleSheetWithPrintArea only proves that the _xlnmPrintArea lookup succeeds
                // on some visible sheet. A missing or empty range on an individual sheet is
                // handled per sheet in the loop.
                if (!hasDefaultPrintArea)
                {
                    throw new ExcelProcessorException(ErrorCode.PrintAreaNotSet);
                }

                // 全ての可視シートに対して複数ページになっていないかなどをチェック
                float progVal = 0; // プログレスバーの初期値（0～4ポイントの進捗を割り当てる）
                // Progress for this step spans 0 to 4 points, split over every sheet in the book
                // including hidden ones, while only printable visible sheets advance it. With 4
                // sheets of which 2 are printable, progInc is 1 and the loop ends at 2;
                // ProcessExcelFile then reports 4 itself.
                float progInc = (4 - progVal) / workbook.Sheets.Count;
                foreach (Worksheet worksheet in workbook.Worksheets)
                {
                    // シートが非表示の場合はスキップ
                    if (!worksheet.Visible)
                    {
                        continue;
                    }

                    CellRange printableRange = null;
                    try
                    {
                        // An InvalidOperationException from the lookup leaves printableRange null,
                        // so that sheet is treated like one with an empty print area.
                        printableRange = worksheet.Range[_xlnmPrintArea];
                    }
                    catch (InvalidOperationException)
                    {
                        // 通常は発生しない
                    }
                    // 印刷範囲が設定されていない場合は、非表示シートのリストに追加して非表示にする
                    if (printableRange == null || (printableRange != null && printableRange.Count() == 0))
                    {
                        // The sheet is hidden in memory, and the save after the loop keeps it
                        // hidden for every step that reopens the working copy. It is recorded in
                        // ListHiddenSheets with PageCount 0 and an empty PrintArea so that
                        // MakeBGFilesByDevExpress can show it again.
                        worksheet.Visible = false;

                        SheetInfo sheetInfo = new SheetInfo();
                        sheetInfo.SheetIndex = worksheet.Index;
                        sheetInfo.SheetName = worksheet.Name;
                        sheetInfo.PageCount = 0;
                        sheetInfo.PrintArea = string.Empty;
                        ListHiddenSheets.Add(sheetInfo);
                        continue;
                    }

                    if (!hasDefaultPrintArea)
                    {
                        hasDefaultPrintArea = true;
                    }

                    // 2-2. 印刷範囲の情報から複数ページになっている場合は例外を投げる
                    int pageCount = CalculateTotalPages(worksheet, printableRange);
                    // Any sheet whose print area spans more than one page stops the whole load
                    // with MultiplePages and the sheet name, so each listed sheet is a single
                    // page.
                    if (pageCount > 1)
                    {
                        string sheetName = worksheet.Name;
                        throw new ExcelProcessorException(ErrorCode.MultiplePages, sheetName);
                    }

                    // 2-3. ListSheetsに情報を格納
                    SheetInfo sheet = new SheetInfo();
                    sheet.SheetIndex = worksheet.Index;
                    sheet.SheetName = worksheet.Name;
                    sheet.PageCount = pageCount;
                    ReferenceElement refType = ReferenceElement.ColumnAbsolute | ReferenceElement.RowAbsolute;
                    // The print area is stored as absolute A1 text, such as $A$1:$H$40. Later
                    // steps resolve this text again through worksheet.Range on freshly loaded
                    // workbooks, so the text is what carries the range across.
                    sheet.PrintArea = printableRange.GetReferenceA1(refType);
                    // ListSheets keeps the workbook order of the visible, printable sheets. That
                    // order becomes the clusters' sheetId, the page order of temp.pdf and the PNG
                    // numbering.
                    ListSheets.Add(sheet);

                    progVal += progInc;
                    OnProgressChanged("Excel帳票定義ファイルを読み込み", (int)progVal);
                }

                //tempInputPathの上書き
                workbook.SaveDocument(tempInputWorkPath);
                // This runs on the file just saved. Every SaveDocument in this class is followed
                // by this call, so any new save should keep that pairing.
                EnsurePrintAreaQuoted_OpenXml(tempInputWorkPath);

            }
            catch (Exception) // 例外時はEXCELファイルを閉じる必要あり
            {
                // CloseWorkbook disposes the book and nulls the local before the exception is
                // rethrown, so callers never receive a half-validated workbook.
                CloseWorkbook(ref workbook);
                throw;
            }

            // The cast yields null when T is not Workbook; ProcessExcelFile always calls this with
            // Workbook.
            return workbook as T;
        }

        /// <summary>
        /// Returns true at the first visible sheet where reading the _xlnmPrintArea range does not
        /// throw InvalidOperationException; other exception types propagate. Hidden sheets are
        /// ignored, and a book with no visible sheets yields false, which LoadWorkbook turns into
        /// PrintAreaNotSet.
        /// </summary>
        private bool HasVisibleSheetWithPrintArea(Workbook workbook)
        {
            foreach (var worksheet in workbook.Worksheets)
            {
                if (worksheet.Visible)
                {
                    try
                    {
                        var printableRange = worksheet.Range[_xlnmPrintArea];
                        return true; // 印刷範囲が設定されている場合は true を返す
                    }
                    catch (InvalidOperationException)
                    {
                        continue;
                    }
                }
            }

            return false; // すべてのシートで印刷範囲が設定されていない場合は false を返す
        }

        /// <summary>
        /// Counts pages as (row breaks + 1) × (column breaks + 1), after discounting breaks that do
        /// not split the print area. A break is ignored when it sits right below the first or last
        /// row of the print area, or right after its first or last column. A FitToHeight or
        /// FitToWidth of 1 ignores all breaks in that direction. Example: a print area over rows 0
        /// to 39 with row breaks at 20 and 40 gives 2 - 1 = 1; with no column breaks, that is (1 +
        /// 1) × (0 + 1) = 2 pages.
        /// </summary>
        private int CalculateTotalPages(Worksheet worksheet, CellRange printableRange)
        {
            // ページ数を計算
            int horizontalPageBreakCount = worksheet.HorizontalPageBreaks.Count;
            if (horizontalPageBreakCount > 0)
            {
                if (worksheet.PrintOptions.FitToHeight == 1)
                {
                    // 縦方向が1ページに収まるよう指定されている場合は行方向の改ページを数えない
                    horizontalPageBreakCount = 0;
                }
                else
                {
                    foreach (int i in worksheet.HorizontalPageBreaks)
                    {
                        // "印刷範囲の先頭行の下部分"と"印刷範囲の終端行の下部分"にある改ページは数えない
                        if (i == printableRange.TopRowIndex + 1 || i == printableRange.BottomRowIndex + 1)
                        {
                            // Each matching break removes one from the count, so breaks at both
                            // TopRowIndex + 1 and BottomRowIndex + 1 remove two. Math.Max keeps
                            // the count from going below zero.
                            horizontalPageBreakCount = Math.Max(0, horizontalPageBreakCount - 1);
                        }
                    }
                }
            }

            int verticalPageBreakCount = worksheet.VerticalPageBreaks.Count;
            if (verticalPageBreakCount > 0)
            {
                if (worksheet.PrintOptions.FitToWidth == 1)
                {
                    // 横方向が1ページに収まるよう指定されている場合は列方向の改ページを数えない
                    verticalPageBreakCount = 0;
                }
                else
                {
                    foreach (int i in worksheet.VerticalPageBreaks)
                    {
                        // "印刷範囲の先頭列の右部分"と"印刷範囲の終端列の右部分"にある改ページは数えない
                        if (i == printableRange.LeftColumnIndex + 1 || i == printableRange.RightColumnIndex + 1)
                        {
                            verticalPageBreakCount = Math.Max(0, verticalPageBreakCount - 1);
                        }
                    }
                }
            }
            // With no breaks left in either direction this gives (0 + 1) × (0 + 1) = 1 page, the
            // only value LoadWorkbook accepts.
            return (horizontalPageBreakCount + 1) * (verticalPageBreakCount + 1);
        }

        /// <summary>
        /// 指定されたシートのページ数を取得する
        /// </summary>
        /// <param name="worksheet"></param>
        /// <returns></returns>
        private int GetWorksheetPageCount(Worksheet worksheet)
        {
            //ページ数の取り方を知るためだけに、処理完了時にはファイルは破棄する
            string pdfPagesFileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
            // Counts pages by exporting the book to a randomly named PDF in the system temp folder
            // and reading the page count back. PageRange is set to the sheet's index plus one as
            // text, so index 2 gives "3". The finally block deletes the file whether or not the
            // export succeeds.
            int pageCount = 0;
            try
            {
                using (var stream = new FileStream(pdfPagesFileName, FileMode.Create))
                {
                    // 2. PDFをストリームで直接出力するためのオプションを作成。
                    DevExpress.XtraPrinting.PdfExportOptions expOptions = new DevExpress.XtraPrinting.PdfExportOptions()
                    {
                        PdfUACompatibility = DevExpress.XtraPrinting.PdfUACompatibility.None
                    };
                    // 3. 出力するワークシートを指定。
                    expOptions.PageRange = (worksheet.Index + 1).ToString();

                    // 4. 指定したページ範囲をPDFに出力する。
                    worksheet.Workbook.ExportToPdf(stream, expOptions);

                    pageCount = GetPdfPageCount(stream);
                }
            }
            finally
            {
                if (File.Exists(pdfPagesFileName))
                {
                    File.Delete(pdfPagesFileName);
                }
            }
            return pageCount;
        }

        /// <summary>
        /// Loads the PDF from the given stream into a PdfDocumentProcessor and returns its page
        /// count. The processor is disposed before returning.
        /// </summary>
        private int GetPdfPageCount(FileStream pdfFileStream)
        {
            int countPages = 0;
            using (PdfDocumentProcessor processor = new DevExpress.Pdf.PdfDocumentProcessor())
            {
                processor.LoadDocument(pdfFileStream);
                countPages = processor.Document.Pages.Count;
            }
            return countPages;
        }



        /// <summary>
        /// Excelファイル内のクラスターに関するセルを検出し、セルアドレス、コード名、垂直水平アライメント、文字の大きさ、
        /// フォーマット種別を抽出してクラスター情報リストに登録します。
        /// </summary>
        /// <param name="workbook">クラスター検出対象のExcelワークブック。</param>
        /// <returns>なし。</returns>
        public override void RegisterCommentCells<T>(ref T workbook)
        {
            // A null workbook is rejected up front with RegistClusterInvalidParam, before any
            // progress is reported.
            if (workbook == null)
            {
                throw new ExcelProcessorException(ErrorCode.RegistClusterInvalidParam);
            }

            float progVal = 4; // プログレスバーの初期値（4～26ポイントの進捗を割り当てる）
            // Progress spans 4 to 26 points, split evenly over ListSheets; with 2 sheets, each
            // adds 11.
            float progInc = (26 - progVal) / ListSheets.Count;

            try
            {
                Workbook xlBook = workbook as Workbook;
                // sheetId is the 1-based position in ListSheets, not the worksheet index. If
                // worksheets 0 and 3 are listed, their clusters get sheetId 1 and 2, matching
                // pages 1 and 2 of temp.pdf.
                int sheetId = 1;
                foreach (var si in ListSheets)
                {
                    Worksheet xlSheet = xlBook.Worksheets[si.SheetIndex];
                    // Every cell of the stored print area is visited, and each is compared against
                    // the sheet's whole comment list by absolute A1 text. The cost therefore grows
                    // with cells times comments.
                    foreach (var cell in xlSheet.Range[si.PrintArea])
                    {
                        ReferenceElement options = ReferenceElement.ColumnAbsolute | ReferenceElement.RowAbsolute;
                        //コメントを取得
                        var comment = xlSheet.Comments.FirstOrDefault(c => c.Reference == cell.GetReferenceA1(options));
                        if (comment != null)
                        {
                            // 結合セルに割り当てられているコメントは最初に出現するセルの情報のみ格納
                            if (cell.IsMerged)
                            {
                                IList<CellRange> mergedRanges = cell.GetMergedRanges();
                                // In a merged block, only a comment on the block's top-left cell
                                // is used. A comment found on any other cell of the block is
                                // skipped, so each block yields at most one cluster.
                                if (cell.TopRowIndex != mergedRanges[0].TopRowIndex || cell.LeftColumnIndex != mergedRanges[0].LeftColumnIndex)
                                {
                                    continue; // 結合セルの最初のセル以外はスルー
                                }
                            }

                            // クラスター定義セルであるかを文字列判定
                            if (!Cluster.IsCluster(comment.Text))
                            {
                                // Any comment inside the print area must pass Cluster.IsCluster.
                                // One that fails aborts the whole step, reporting the sheet name
                                // and the zero-based row and column indexes.
                                int row = cell.TopRowIndex;
                                int col = cell.LeftColumnIndex;
                                throw new ExcelProcessorException(ErrorCode.InvalidClusterType, si.SheetName, row.ToString(), col.ToString());
                            }

                            // For a merged cell the address covers the whole block, such as
                            // $B$2:$D$3, so the later black fill and formula removal reach every
                            // cell of it. A single cell gives just $B$2.
                            string cellAddress = cell.IsMerged ? cell.GetMergedRanges().First().GetReferenceA1(options) : cell.GetReferenceA1(options);
                            Cluster cluster = new Cluster(sheetId, cell.TopRowIndex, cell.LeftColumnIndex, cellAddress, comment.Text);
                            if (cluster == null)
                            {
                                throw new ExcelProcessorException(ErrorCode.RegistClusterUnexpectedError);
                            }

                            // 関数を保存
                            cluster.SetFunction(cell.Formula);

                            // フォントサイズを保存
                            cluster.SetFontSize(cell.Font.Size.ToString());

                            // 斜体, 太字を保存
                            cluster.SetFontStyle(cell.Font.Italic, cell.Font.Bold);

                            // 文字寄せを保存
                            (string horizontalAlignment, string verticalAlignment) = GetCellAlignment(cell);
                            // Formula, font size, italic and bold, and the mapped alignment
                            // strings are all read from this cell. A merged block therefore takes
                            // the format of its top-left cell.
                            cluster.SetFontAlignment(horizontalAlignment, verticalAlignment);

                            // シートに登録
                            si.ListClusters.Add(cluster);
                        }
                    }
                    // sheetId advances once per listed sheet, even when the sheet holds no
                    // clusters, which keeps it aligned with page numbers.
                    sheetId++;

                    progVal += progInc;
                    OnProgressChanged("クラスターセルの検出", (int)progVal);
                }

            }
            catch (Exception) // 例外時はEXCELファイルを閉じる必要あり
            {
                // CloseWorkbook nulls the caller's reference before the rethrow, so
                // ProcessExcelFile's own cleanup finds nothing left to close.
                CloseWorkbook(ref workbook);
                throw;
            }
        }

        /// <summary>
        /// 指定されたExcelワークブックを閉じます。
        /// </summary>
        /// <param name="workbook">閉じるExcelワークブック。</param>
        /// <returns>なし。</returns>
        public override void CloseWorkbook<T>(ref T workbook)
        {
            // Disposes only a Workbook that is not yet disposed, and always sets the caller's
            // variable to null. A second call with the same variable therefore does nothing, and a
            // T other than Workbook is simply nulled.
            Workbook xlBook = workbook as Workbook;
            if (xlBook != null)
            {
                if (!xlBook.IsDisposed)
                {
                    xlBook.Dispose();
                    xlBook = null;
                }
            }
            workbook = null;
        }

        /// <summary>
        /// Excelファイルのセルに対して、「クラスターの場所をモノクロ化」した文書を作る処理
        /// </summary>
        public override void ModifyCells()
        {
            // ワークブック定義ファイル（編集用）・PDFファイル（編集用）を作る
            string tempWorkFileName = Path.Combine(outputDirectory, Path.GetFileName(inputExcelPath));
            // Reads the working copy saved by LoadWorkbook and writes two files next to it: temp
            // plus the input's extension, and temp.pdf. ProcessExcelFile later reads temp.pdf by
            // that exact name.
            string tempMonoFileName = Path.Combine(outputDirectory, $"temp{Path.GetExtension(inputExcelPath)}");
            string tempMonoPdfName = Path.Combine(outputDirectory, "temp.pdf");
            float progVal = 26; // プログレスバーの初期値（26～51ポイントの進捗を割り当てる）
            // Progress spans 26 to 51 points over ListSheets.
            float progInc = (51 - progVal) / ListSheets.Count;
            try
            {
                MakeMonoByDevExpress(tempWorkFileName, tempMonoFileName, tempMonoPdfName, progVal, progInc);
            }
            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// 「クラスターの場所をモノクロ化」した .xls ファイルと .pdf ファイルを作る
        /// </summary>
        /// <param name="xlsFileName">モノクロ化する元の .xls ファイルパス</param>
        /// <param name="xlsTempFileName">モノクロ化したあとの保存先 .xls ファイルパス</param>
        /// <param name="pdfTempFileName">モノクロ化したあとの保存先 .pdf ファイルパス</param>
        private void MakeMonoByDevExpress(string xlsFileName, string xlsTempFileName, string pdfTempFileName, float progVal, float progInc)
        {
            // Builds the detection PDF. In each listed sheet, the print area loses its text,
            // comments, header and footer text and shapes, is filled white with white borders, and
            // only the cluster cells are filled black. The result is one black patch per cluster
            // on a white page.
            Workbook workbook = null;
            bool isLoaded = false;
            try
            {
                workbook = new Workbook();
                isLoaded = workbook.LoadDocument(xlsFileName);
                if (!isLoaded)
                {
                    throw new ExcelProcessorException(ErrorCode.TempMonoFileLoadError, xlsFileName);
                }

                //対象シートは画像化処理したPDFに格納した順序と同じ格納順にする事で、モノクロ化シートとクラスター情報の紐付けを可能とする。
                List<int> sheetIndexes = new List<int>(); // 新しい PDF に配置するシート
                foreach (SheetInfo sheetInfo in ListSheets)
                {
                    sheetIndexes.Add(sheetInfo.SheetIndex);
                    int sheetIdx = sheetInfo.SheetIndex;
                    Worksheet worksheet = workbook.Worksheets[sheetIdx];
                    // FitToPage is turned on for every listed sheet before export; the page count
                    // check below expects exactly one page per listed sheet.
                    if (!worksheet.PrintOptions.FitToPage)
                    {
                        worksheet.PrintOptions.FitToPage = true;
                    }

                    //３．印刷範囲から文字情報とコメントを消す
                    CellRange printableRange = worksheet.Range[sheetInfo.PrintArea];
                    // Contents and comments are cleared only inside the stored print area. Cell
                    // formatting stays here and is overwritten just below.
                    printableRange.ClearContents();
                    printableRange.ClearComments();

                    //ヘッダー・フッターの文字列を削除する
                    WorksheetHeaderFooterOptions headerFooter = worksheet.HeaderFooterOptions;
                    // The separate odd/even and first-page settings are turned off, and each
                    // non-empty header and footer section is blanked, so page decoration text
                    // stays out of the rendered images.
                    headerFooter.DifferentOddEven = false;
                    headerFooter.DifferentFirst = false;
                    if (!headerFooter.OddHeader.IsEmpty)
                    {
                        headerFooter.OddHeader.Left = string.Empty;
                        headerFooter.OddHeader.Center = string.Empty;
                        headerFooter.OddHeader.Right = string.Empty;
                    }
                    if (!headerFooter.FirstHeader.IsEmpty)
                    {
                        headerFooter.FirstHeader.Left = string.Empty;
                        headerFooter.FirstHeader.Center = string.Empty;
                        headerFooter.FirstHeader.Right = string.Empty;
                    }
                    if (!headerFooter.EvenHeader.IsEmpty)
                    {
                        headerFooter.EvenHeader.Left = string.Empty;
                        headerFooter.EvenHeader.Center = string.Empty;
                        headerFooter.EvenHeader.Right = string.Empty;
                    }
                    if (!headerFooter.OddFooter.IsEmpty)
                    {
                        headerFooter.OddFooter.Left = string.Empty;
                        headerFooter.OddFooter.Center = string.Empty;
                        headerFooter.OddFooter.Right = string.Empty;
                    }
                    if (!headerFooter.FirstFooter.IsEmpty)
                    {
                        headerFooter.FirstFooter.Left = string.Empty;
                        headerFooter.FirstFooter.Center = string.Empty;
                        headerFooter.FirstFooter.Right = string.Empty;
                    }
                    if (!headerFooter.EvenFooter.IsEmpty)
                    {
                        headerFooter.EvenFooter.Left = string.Empty;
                        headerFooter.EvenFooter.Center = string.Empty;
                        headerFooter.EvenFooter.Right = string.Empty;
                    }

                    #region オートシェイプを使用した文字列の削除

                    // All shapes on the sheet are removed, not only those inside the print area.
                    worksheet.Shapes.Clear();

                    #endregion

                    //印刷範囲を白地背景にして、罫線も白へ変更する
                    printableRange.FillColor = Color.White;
                    ChangeBorderColor(printableRange);
                    // Cluster cells are blackened after the white fill; reversing these steps
                    // would turn them white again.
                    foreach (Cluster cluster in sheetInfo.ListClusters)
                    {
                        //※※結合セルは1セルを取得し他のセル情報を保存しているので、帳票クラスター固有の機能となる事に注意
                        worksheet.Range[cluster.CellAddress].FillColor = Color.Black;
                    }

                    DoEvents();

                    progVal += progInc;
                    OnProgressChanged("Excel帳票定義をモノクロ化", (int)progVal);
                }

                // The edited book is written to xlsTempFileName and never over xlsFileName, so the
                // working copy keeps its content for WipeClusterCells.
                workbook.SaveDocument(xlsTempFileName);
                EnsurePrintAreaQuoted_OpenXml(xlsTempFileName);

                //5.念のためのファイル名チェック
                if (!File.Exists(xlsTempFileName))
                {
                    // A save that produced no file is turned into TempMonoFileNotExist with the
                    // path.
                    throw new ExcelProcessorException(ErrorCode.TempMonoFileNotExist, xlsTempFileName);
                }

                // 2. PDFをストリームで直接出力するためのオプションを作成。
                var expMonoOptions = new DevExpress.XtraPrinting.PdfExportOptions
                {
                    PdfUACompatibility = DevExpress.XtraPrinting.PdfUACompatibility.None
                };
                // ワークブック全体をPDFストリームに出力する。
                using (var stream = new FileStream(pdfTempFileName, FileMode.Create))
                {
                    // ExportToPdfメソッドにストリームとオプションを渡して実行。
                    workbook.ExportToPdf(stream, expMonoOptions);

                    // The page count is read back from the stream the export just wrote. temp.pdf
                    // must hold exactly one page per ListSheets entry, or images and cluster lists
                    // could not be paired by number; otherwise TempMonoExportToPdfError is thrown
                    // with the source path.
                    int monoPageCount = GetPdfPageCount(stream);
                    if (monoPageCount != ListSheets.Count)
                    {
                        throw new ExcelProcessorException(ErrorCode.TempMonoExportToPdfError, xlsFileName);
                    }
                }

            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                //7.Excel終了
                if (workbook != null)
                {
                    workbook.Dispose();
                    workbook = null;
                }
            }
        }

        // xlsファイルの罫線の色を白に変更する
        #region ChangeBorderColor
        private void ChangeBorderColor(CellRange range)
        {
            // 範囲がnullの場合は処理を抜ける
            if (range == null)
            {
                return;
            }

            // セルの枠線を変更
            foreach (Cell cell in range)
            {
                // All four borders of every cell are recolored white, so the print area's lines
                // match the white fill while row and column sizes stay unchanged.
                cell.Borders.TopBorder.Color = Color.White; // 上罫線
                cell.Borders.LeftBorder.Color = Color.White; // 左罫線
                cell.Borders.RightBorder.Color = Color.White; // 右罫線
                cell.Borders.BottomBorder.Color = Color.White; // 下罫線

                //線種を置き換える
                if (cell.Borders.TopBorder.LineStyle == BorderLineStyle.Dashed ||
                    cell.Borders.TopBorder.LineStyle == BorderLineStyle.Dotted ||
                    cell.Borders.TopBorder.LineStyle == BorderLineStyle.Hair ||
                    cell.Borders.TopBorder.LineStyle == BorderLineStyle.DashDot ||
                    cell.Borders.TopBorder.LineStyle == BorderLineStyle.DashDotDot)
                {
                    // Patterned styles are replaced by solid ones of similar weight. Dashed,
                    // dotted, hair, dash-dot and dash-dot-dot become Thin; the medium dashed
                    // variants and slant dash-dot become Medium; Double becomes Thick. Any other
                    // style is left unchanged.
                    cell.Borders.TopBorder.LineStyle = BorderLineStyle.Thin;
                }
                else if (cell.Borders.TopBorder.LineStyle == BorderLineStyle.MediumDashDot ||
                         cell.Borders.TopBorder.LineStyle == BorderLineStyle.MediumDashDotDot ||
                         cell.Borders.TopBorder.LineStyle == BorderLineStyle.MediumDashed ||
                         cell.Borders.TopBorder.LineStyle == BorderLineStyle.SlantDashDot)
                {
                    cell.Borders.TopBorder.LineStyle = BorderLineStyle.Medium;
                }
                else if (cell.Borders.TopBorder.LineStyle == BorderLineStyle.Double)
                {
                    cell.Borders.TopBorder.LineStyle = BorderLineStyle.Thick;
                }

                // The same style mapping as for the top border is applied to the left, right and
                // bottom borders in turn.
                if (cell.Borders.LeftBorder.LineStyle == BorderLineStyle.Dashed ||
                    cell.Borders.LeftBorder.LineStyle == BorderLineStyle.Dotted ||
                    cell.Borders.LeftBorder.LineStyle == BorderLineStyle.Hair ||
                    cell.Borders.LeftBorder.LineStyle == BorderLineStyle.DashDot ||
                    cell.Borders.LeftBorder.LineStyle == BorderLineStyle.DashDotDot)
                {
                    cell.Borders.LeftBorder.LineStyle = BorderLineStyle.Thin;
                }
                else if (cell.Borders.LeftBorder.LineStyle == BorderLineStyle.MediumDashDot ||
                         cell.Borders.LeftBorder.LineStyle == BorderLineStyle.MediumDashDotDot ||
                         cell.Borders.LeftBorder.LineStyle == BorderLineStyle.MediumDashed ||
                         cell.Borders.LeftBorder.LineStyle == BorderLineStyle.SlantDashDot)
                {
                    cell.Borders.LeftBorder.LineStyle = BorderLineStyle.Medium;
                }
                else if (cell.Borders.LeftBorder.LineStyle == BorderLineStyle.Double)
                {
                    cell.Borders.LeftBorder.LineStyle = BorderLineStyle.Thick;
                }

                if (cell.Borders.RightBorder.LineStyle == BorderLineStyle.Dashed ||
                    cell.Borders.RightBorder.LineStyle == BorderLineStyle.Dotted ||
                    cell.Borders.RightBorder.LineStyle == BorderLineStyle.Hair ||
                    cell.Borders.RightBorder.LineStyle == BorderLineStyle.DashDot ||
                    cell.Borders.RightBorder.LineStyle == BorderLineStyle.DashDotDot)
                {
                    cell.Borders.RightBorder.LineStyle = BorderLineStyle.Thin;
                }
                else if (cell.Borders.RightBorder.LineStyle == BorderLineStyle.MediumDashDot ||
                         cell.Borders.RightBorder.LineStyle == BorderLineStyle.MediumDashDotDot ||
                         cell.Borders.RightBorder.LineStyle == BorderLineStyle.MediumDashed ||
                         cell.Borders.RightBorder.LineStyle == BorderLineStyle.SlantDashDot)
                {
                    cell.Borders.RightBorder.LineStyle = BorderLineStyle.Medium;
                }
                else if (cell.Borders.RightBorder.LineStyle == BorderLineStyle.Double)
                {
                    cell.Borders.RightBorder.LineStyle = BorderLineStyle.Thick;
                }

                if (cell.Borders.BottomBorder.LineStyle == BorderLineStyle.Dashed ||
                    cell.Borders.BottomBorder.LineStyle == BorderLineStyle.Dotted ||
                    cell.Borders.BottomBorder.LineStyle == BorderLineStyle.Hair ||
                    cell.Borders.BottomBorder.LineStyle == BorderLineStyle.DashDot ||
                    cell.Borders.BottomBorder.LineStyle == BorderLineStyle.DashDotDot)
                {
                    cell.Borders.BottomBorder.LineStyle = BorderLineStyle.Thin;
                }
                else if (cell.Borders.BottomBorder.LineStyle == BorderLineStyle.MediumDashDot ||
                         cell.Borders.BottomBorder.LineStyle == BorderLineStyle.MediumDashDotDot ||
                         cell.Borders.BottomBorder.LineStyle == BorderLineStyle.MediumDashed ||
                         cell.Borders.BottomBorder.LineStyle == BorderLineStyle.SlantDashDot)
                {
                    cell.Borders.BottomBorder.LineStyle = BorderLineStyle.Medium;
                }
                else if (cell.Borders.BottomBorder.LineStyle == BorderLineStyle.Double)
                {
                    cell.Borders.BottomBorder.LineStyle = BorderLineStyle.Thick;
                }

            }

            // 斜線の枠線を変更
            range.Borders.DiagonalBorderColor = Color.White;
        }
        #endregion


        /// <summary>
        /// セルの書式からセルの文字寄せを求める
        /// </summary>
        /// <param name="range">指定範囲</param>
        /// <returns></returns>
        protected override (string horizontalAlignment, string verticalAlignment) GetCellAlignment<T>(T range)
        {
            // Both values start as Center, and only Left/Right and Top/Bottom change them. Any
            // other alignment, such as General, Justify or Distributed, is therefore reported as
            // Center.
            string horizontalAlignment = "Center";
            string verticalAlignment = "Center";

            // The as-cast gives null for anything other than a CellRange, and the switch below
            // would then throw NullReferenceException. RegisterCommentCells passes a Cell, which
            // is a CellRange.
            CellRange cellRange = range as CellRange;

            //水平方向
            switch (cellRange.Alignment.Horizontal)
            {
                case SpreadsheetHorizontalAlignment.Left:
                    horizontalAlignment = "Left";
                    break;
                case SpreadsheetHorizontalAlignment.Right:
                    horizontalAlignment = "Right";
                    break;
                default:
                    // 指定なし、中央
                    horizontalAlignment = "Center";
                    break;
            }

            //垂直方向
            switch (cellRange.Alignment.Vertical)
            {
                case SpreadsheetVerticalAlignment.Top:
                    verticalAlignment = "Top";
                    break;
                case SpreadsheetVerticalAlignment.Bottom:
                    verticalAlignment = "Bottom";
                    break;
                default:
                    // 指定なし、中央
                    verticalAlignment = "Center";
                    break;
            }

            // The result is always one of Left, Center or Right, paired with one of Top, Center or
            // Bottom, and is passed as text to Cluster.SetFontAlignment.
            return (horizontalAlignment, verticalAlignment);
        }
        #endregion


        #region 帳票Desinger / DWP配置 / PISA / > .pdf

        /// <summary>
        /// Designer帳票背景用ファイルを作成する
        /// </summary>
        /// <exception cref="ExcelProcessorException"></exception>
        public override void WipeClusterCells()
        {
            // 一番最初に作成した一時ファイルと同名のファイル名を維持する（上書きで節約する）
            string tempWorkFileName = Path.Combine(outputDirectory, Path.GetFileName(inputExcelPath));
            // The background PDF is named after the input file with a .pdf extension in
            // outputDirectory. Its source is the same working copy that ModifyCells read.
            string tempWipeDWPName = Path.Combine(outputDirectory, $"{Path.GetFileNameWithoutExtension(inputExcelPath)}.pdf");
            // The working copy must still exist; if it does not, DesignerBackgroundFileNotExist is
            // thrown.
            if (!File.Exists(tempWorkFileName))
            {
                //有りえないエラーだが・・
                throw new ExcelProcessorException(ErrorCode.DesignerBackgroundFileNotExist);
            }

            float progVal = 93; // プログレスバーの初期値（93～98ポイントの進捗を割り当てる）
            // Progress spans 93 to 98 points over ListSheets.
            float progInc = (98 - progVal) / ListSheets.Count;
            try
            {
                MakeBGFilesByDevExpress(tempWorkFileName, tempWipeDWPName, progVal, progInc);
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// クラスター情報の消去したものを保存して、PDFファイルを出力して終了
        /// </summary>
        /// <param name="xlsFileName"></param>
        /// <param name="pdfFileName"></param>
        /// <exception cref="ExcelProcessorException"></exception>
        private void MakeBGFilesByDevExpress(string xlsFileName, string pdfFileName, float progVal, float progInc)
        {
            // Produces the background from the working copy. In each listed sheet, FitToPage is
            // turned on, print-area comments are removed and formulas are cleared from cluster
            // cells, while other cell content stays. The whole book is then exported to
            // pdfFileName, sheets recorded as hidden are shown again, and the result is saved back
            // over the working copy.
            Workbook workbook = null;
            bool isLoaded = false;
            try
            {
                //ファイルを開く
                workbook = new Workbook();
                isLoaded = workbook.LoadDocument(xlsFileName);

                //対象シートは画像化処理したPDFに格納した順序と同じ格納順にする事で、モノクロ化シートとクラスター情報の紐付けを可能とする。
                List<int> sheetIndexes = new List<int>(); //新しいPDFに配置するシート
                foreach (SheetInfo sheetInfo in ListSheets)
                {
                    sheetIndexes.Add(sheetInfo.SheetIndex);
                    int sheetIdx = sheetInfo.SheetIndex;
                    Worksheet worksheet = workbook.Worksheets[sheetIdx];
                    if (!worksheet.PrintOptions.FitToPage)
                    {
                        worksheet.PrintOptions.FitToPage = true;
                    }

                    //印刷範囲からコメント(クラスター情報)を消す
                    DevExpress.Spreadsheet.RangeExtensions.ClearComments(worksheet.Range[sheetInfo.PrintArea]);

                    // クラスターセルの関数を消す
                    foreach (Cluster cluster in sheetInfo.ListClusters)
                    {
                        CellRange excelRange = worksheet.Range[cluster.CellAddress];
                        if (excelRange.HasFormula)
                        {
                            // Only cluster cells that have a formula are touched, and setting
                            // Formula to null removes it.
                            excelRange.Formula = null;
                        }
                    }

                    progVal += progInc;
                    OnProgressChanged("Designer帳票背景用ファイル作成", (int)progVal);
                }

                string sheetIndexString = string.Join(",", sheetIndexes);

                // DevExpress.XtraPrinting.PdfExportOptions を使用して .pdf ファイルを出力
                var expMonoOptions = new DevExpress.XtraPrinting.PdfExportOptions
                {
                    PdfUACompatibility = DevExpress.XtraPrinting.PdfUACompatibility.None
                };
                // The export runs before hidden sheets are shown again, so sheets hidden by
                // LoadWorkbook are still hidden while it runs.
                workbook.ExportToPdf(pdfFileName, expMonoOptions);

                //非表示にしたシートの再表示
                foreach (Worksheet sheet in workbook.Worksheets)
                {
                    // Only sheets matched in ListHiddenSheets and in the plain Hidden state are
                    // switched back; a VeryHidden sheet keeps its state.
                    if (ListHiddenSheets.Any(s => s.SheetIndex == sheet.Index)) 
                    {
                        if (sheet.VisibilityType == WorksheetVisibilityType.Hidden)
                        {
                            sheet.VisibilityType = WorksheetVisibilityType.Visible;
                        }
                    }
                }

                // This save overwrites the working copy, so it must come after ModifyCells, which
                // reads the same file.
                workbook.SaveDocument(xlsFileName);
                EnsurePrintAreaQuoted_OpenXml(xlsFileName);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                //7.Excel終了
                if (workbook != null)
                {
                    workbook.Dispose();
                    workbook = null;
                }
            }
            return;
        }
        #endregion


        #region ExcelConMas公開汎用メソッド

        /// <summary>
        /// Excelファイルをダイアログを開かず名前を付けて.pdfとして保存する
        /// </summary>
        /// <remarks>
        /// .xlsファイルを読み込んで、DevExpress.Spreadsheet.Workbook のメソッドを使用して PDF にエクスポートします。
        /// </remarks>
        public override void SaveAsPdf(string filePath, string pdfPath)
        {
            // Loads a spreadsheet file and exports the whole book to pdfPath with default options,
            // except that PDF/UA compatibility is turned off.
            using (Workbook workbook = new Workbook())
            {
                workbook.LoadDocument(filePath);         // XLSまたはXLSXファイルを読み込む
                DevExpress.XtraPrinting.PdfExportOptions _opt = new DevExpress.XtraPrinting.PdfExportOptions();
                _opt.PdfUACompatibility = DevExpress.XtraPrinting.PdfUACompatibility.None;
                workbook.ExportToPdf(pdfPath, _opt);  // PDFにエクスポート
            }
        }

        /// <summary>
        /// モノクロ化PDFの各ページを連番の.pngファイルに変換する
        /// </summary>
        /// <param name="pdfPath"></param>
        /// <exception cref="ExcelProcessorException"></exception>
        public override void ConvertPdfToImage(string pdfPath)
        {
            //ファイル名 = "出力先\連番.png"
            pdfPath = Path.GetFullPath(pdfPath);
            // The doubled braces leave a literal {0} placeholder, so the template is
            // outputDirectory\{0}.png, and string.Format below turns page 1 into 1.png.
            string outputImageDir = Path.Combine(outputDirectory, $"{{0}}.png");

            try
            {
                using (PdfDocumentProcessor pro = new PdfDocumentProcessor())
                {
                    pro.LoadDocument(pdfPath);
                    // All pages are rendered with one setting at DpiPdfToImage resolution.
                    PdfPageRenderingParameters param = PdfPageRenderingParameters.CreateWithResolution(DpiPdfToImage);

                    //プログレスバー表示用の変数
                    float progVal = 51; // プログレスバーの初期値（51～61ポイントの進捗を割り当てる）
                    // Progress spans 51 to 61 points over the PDF's page count.
                    float progInc = (61 - progVal) / pro.Document.Pages.Count;

                    // CreateBitmap takes page numbers starting at 1, which makes the image file
                    // numbers 1-based too.
                    for (int i = 1; i <= pro.Document.Pages.Count; i++)
                    {
                        //ファイル名 = "フルパス\連番.png"
                        string fileName = string.Format(outputImageDir, i);

                        // Each bitmap is disposed right after it is saved as PNG.
                        using (System.Drawing.Image image = pro.CreateBitmap(i, param))
                        {
                            image.Save(fileName, System.Drawing.Imaging.ImageFormat.Png);
                        }

                        progVal += progInc;
                        OnProgressChanged("モノクロ化PDFを画像に変換", (int)progVal);
                    }
                }


                //.pngファイルが想定通りに出力できているかをチェック
                for (int i = 1; i <= ListSheets.Count; i++)
                {
                    // Only files 1 to ListSheets.Count are checked. If any is missing, for example
                    // because the PDF has fewer pages than listed sheets, MonoImageFileNotExist is
                    // thrown.
                    if (!File.Exists(Path.Combine(outputDirectory, $"{i}.png")))
                    {
                        throw new ExcelProcessorException(ErrorCode.MonoImageFileNotExist);
                    }
                }

            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion

        /// <summary>
        /// Excelファイルの読み込みからXML設定ファイルの保存までの一連の処理を行います。
        /// </summary>
        public override void ProcessExcelFile()
        {
            Workbook workbook = null;

            try
            {
                // LoadWorkbook also validates print areas and page counts; its failures throw
                // ExcelProcessorException and skip every later step.
                workbook = LoadWorkbook<Workbook>();
                // Each step reports its fixed end value after returning, replacing the fractional
                // value left by that step's per-sheet increments.
                OnProgressChanged("Excel帳票定義ファイルを読み込み", 4);

                RegisterCommentCells<Workbook>(ref workbook);
                OnProgressChanged("クラスターセルの検出", 26);

                //WorkBookをクローズする
                CloseWorkbook<Workbook>(ref workbook);

                // The in-memory book is closed before this call because every later step reloads
                // the working copy from disk.
                ModifyCells();
                OnProgressChanged("Excel帳票定義をモノクロ化", 51);

                // temp.pdf is the file MakeMonoByDevExpress wrote into outputDirectory.
                ConvertPdfToImage(Path.Combine(outputDirectory, "temp.pdf"));
                OnProgressChanged("モノクロ化PDFを画像に変換", 61);

                List<SortedSet<ClusterRect>> clusterCoords = CalculateClusterCoords();
                OnProgressChanged("クラスター位置の検出", 92);

                SaveClusterInfo(clusterCoords);
                OnProgressChanged("クラスターリストとクラスター位置の紐付け", 93);

                // WipeClusterCells overwrites the working copy, so it must stay after ModifyCells
                // in this sequence.
                WipeClusterCells();
                OnProgressChanged("Designer帳票背景用ファイル作成", 98);

                ExportToXml();
                OnProgressChanged("XML帳票定義へ保存", 100);
            }
            catch (Exception)
            {
                //最終動作はファイル閉じる作業が残っている
                if (workbook != null)
                {
                    // LoadWorkbook and RegisterCommentCells close the book themselves when they
                    // fail. This branch covers an exception raised between calls, such as from
                    // OnProgressChanged.
                    CloseWorkbook<Workbook>(ref workbook);
                }
                throw;
            }
            finally
            {
                // Close runs after both success and failure.
                Close();
            }
        }

        /// <summary>
        /// Excelファイルを前処理します。
        /// </summary>
        /// <param name="fileName">処理対象のExcelファイルのパス。</param>
        /// <returns>true:成功 / false:失敗</returns>
        public static bool PreProcess(System.Windows.Window parentWindow, string fileName, out string xlsxFileName, out string settingXml)
        {
            //引数チェック
            MainWindow mw = parentWindow as MainWindow;
            // parentWindow must be a MainWindow; otherwise the as-cast gives null and the next
            // access to mw throws. The outputs start empty so that every early return leaves
            // defined values.
            settingXml = string.Empty;
            xlsxFileName = string.Empty;

            bool isSuccess = false;
            // The wait cursor is cleared before each message box and before the final return.
            Mouse.OverrideCursor = Cursors.Wait;

            //■拡張子の調整
            if (mw.cbxChangeXlsx.IsChecked == true)
            {//.xlsファイル置き換えオプション有りの場合
                // With the option checked, only an .xls extension, compared case-insensitively, is
                // converted. For example, Form.XLS becomes Form.xlsx in the same folder, while
                // .xlsx and any other extension are used as they are.
                if (Path.GetExtension(fileName).ToLower() == ".xls")// 意図しない拡張子を変更しない
                {//・.xlsファイル対応
                    xlsxFileName = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + ".xlsx");

                    bool ok = ExcelProcessorDevExpress.ConvertToXlsx(fileName, xlsxFileName);
                    if (!ok)
                    {
                        Mouse.OverrideCursor = null;
                        MessageBox.Error(mw.La.ExcelMessage57);
                        return false;
                    }

                    // .xls の場合：元ファイルを削除する
                    if (File.Exists(fileName))
                    {
                        // The original .xls is deleted only after the conversion has succeeded.
                        File.Delete(fileName);
                    }
                }
                else
                {//・.xlsx
                    xlsxFileName = fileName;
                }
            }
            else
            {//置き換え不可
                // With the option off, the file is processed under its own name and extension.
                xlsxFileName = fileName;
            }

            //■前処理
            Workbook workbook = null;
            try
            {
                //閉じるタイミングに注意
                workbook = DetectAndRemoveInvalidNames(xlsxFileName, parentWindow);
                // DetectAndRemoveInvalidNames returns null when the load failed, the user declined
                // removing names, or a circular reference was found. It has already shown a
                // message for the first and last of these cases.
                if (workbook == null)
                {
                    isSuccess = false;
                }
                else
                {
                    //Designerへの引渡し設定情報加工処理
                    settingXml = ExtractSettingXml(ref workbook, mw.La.ExcelConMasSheet);

                    //文言整形した.xlsxを出力する
                    workbook.SaveDocument(xlsxFileName);
                    // Follows the save that writes the processed book back over xlsxFileName, with
                    // invalid names removed and the settings sheet deleted.
                    EnsurePrintAreaQuoted_OpenXml(xlsxFileName);

                    isSuccess = true;
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged with its full text and reported only as a false result;
                // no message is shown here.
                Log.Error("ExcelProcessorDevExpress", "PreProcess例外: {0}", ex.ToString());
                isSuccess = false;
            }
            finally
            {
                if (workbook != null)
                {
                    workbook.Dispose();
                    workbook = null;
                }
            }

            Mouse.OverrideCursor = null;
            // The main window is activated again on the normal path. The early return after a
            // failed conversion skips this.
            mw.Activate();//メッセージBox表示後に2度とMain画面表示可能で無い問題の対応

            return isSuccess;
        }


        /// <summary>
        /// xlsファイルをxlsxファイルに変換する
        /// </summary>
        /// <param name="xlsFilePath"></param>
        /// <param name="xlsxFilePath"></param>
        /// <returns>true:成功 / false:失敗</returns>
        public static bool ConvertToXlsx(string xlsFilePath, string xlsxFilePath)
        {
            bool retval = false;

            // Empty paths or a missing source return false without creating anything.
            if (string.IsNullOrEmpty(xlsFilePath) || string.IsNullOrEmpty(xlsxFilePath))
            {
                return false;
            }

            if (!System.IO.File.Exists(xlsFilePath))
            {
                return false;
            }

            Workbook workbook = null;
            try
            {
                workbook = new Workbook();
                // The source is always read as Xls regardless of its extension, and the .xlsx is
                // written only when loading reports success.
                retval = workbook.LoadDocument(xlsFilePath, DevExpress.Spreadsheet.DocumentFormat.Xls);
                if (retval)
                {
                    workbook.SaveDocument(xlsxFilePath, DevExpress.Spreadsheet.DocumentFormat.Xlsx);
                    EnsurePrintAreaQuoted_OpenXml(xlsxFilePath);
                }
            }
            catch (Exception)
            {
                // Any exception, including one from saving, yields false.
                retval = false;
            }
            finally
            {
                if (workbook != null)
                {
                    workbook.Dispose();
                    workbook = null;
                }
            }

            return retval;
        }

        /// <summary>
        /// 問題のある定義名を検出し、ユーザーの承諾を得てそれらを削除する
        /// </summary>
        /// <param name="xlsxFileName">入力ファイルパス</param>
        /// <param name="parentWindow">親メッセージボックスウィンドウ</param>
        /// <returns>処理したワークブックか null</returns>
        private static Workbook DetectAndRemoveInvalidNames(string xlsxFileName, System.Windows.Window parentWindow)
        {
            //引数チェック
            MainWindow mw = parentWindow as MainWindow;

            //■前処理… #REF! の検出
            Workbook workbook = null;
            // Each entry pairs a name with the sheet that owns it; workbook-level names carry a
            // null sheet.
            List<(DefinedName name, Worksheet sheet)> dnSet = new List<(DefinedName name, Worksheet sheet)>();
            List<(DefinedName name, Worksheet sheet)> invalidDns = new List<(DefinedName name, Worksheet sheet)>();
            string refNames = string.Empty;
            try
            {
                //■Excelブック、計算機を開く
                workbook = new Workbook();
                // The calculation service is registered before the document loads and before
                // CalculateFull, so it is in place for the recalculation whose
                // CircularReferenceDetected flag is read below.
                TestCustomCalculationService cs = new TestCustomCalculationService(workbook);
                workbook.AddService(typeof(DevExpress.XtraSpreadsheet.Services.ICustomCalculationService), cs);

                if (!workbook.LoadDocument(xlsxFileName))
                {
                    Mouse.OverrideCursor = null;
                    MessageBox.Error(mw.La.ExcelMessage28);
                    workbook.Dispose();
                    return null;
                }

                //ブック要素（ローカル・グローバル名称）の参照が #REF! かどうかを見る
                foreach (DefinedName dn in workbook.DefinedNames)
                {
                    // Book-level and sheet-scoped names are gathered into one list so that the
                    // check below treats them alike.
                    dnSet.Add((name: dn, sheet: null));
                }
                foreach (Worksheet sheet in workbook.Worksheets)
                {
                    foreach (var dn in sheet.DefinedNames)
                    {
                        dnSet.Add((name: dn, sheet: sheet));
                    }
                }
                foreach (var set in dnSet)
                {
                    DefinedName dn = set.name;
                    Worksheet sheet = set.sheet;
                    // A name is flagged when RefersTo contains _refError, ignoring case, or when
                    // RegExpUtil.IsMatchAbsolutePath matches it. A name whose text contains
                    // _xlnmPrintArea is never flagged, so print areas are kept even when they
                    // match.
                    if (dn.RefersTo.IndexOf(_refError, StringComparison.OrdinalIgnoreCase) >= 0 ||
                        RegExpUtil.IsMatchAbsolutePath(dn.RefersTo))
                    {
                        if (dn.Name.IndexOf(_xlnmPrintArea, StringComparison.OrdinalIgnoreCase) == -1)
                        {
                            invalidDns.Add((name: dn, sheet: sheet));
                            // Only the first three flagged names are listed in the prompt. Each
                            // entry is the name followed by RefersTo, cut to 30 characters plus
                            // "..", indented by two spaces and separated by newlines; a
                            // 45-character entry shows its first 30 characters and then "..".
                            if (invalidDns.Count < 4)
                            {
                                string refName = dn.Name + dn.RefersTo;
                                if (refName.Length > 30)
                                {
                                    refName = refName.Substring(0, 30) + "..";
                                }
                                if (refNames.Length > 0)
                                {
                                    refNames += "\n";
                                }
                                refNames = refNames + "  " + refName;
                            }
                            else if (invalidDns.Count == 4)
                            {
                                // At the fourth flagged name, ExcelMessage54 is appended once on
                                // its own line. The fifth and later names are not listed, but they
                                // are still removed.
                                refNames = refNames + "\n" + mw.La.ExcelMessage54;
                            }
                        }
                    }
                }

                //問題のある定義名を見つけた場合、ユーザーに通知して承諾を得る
                if (invalidDns.Count > 0)
                {
                    Mouse.OverrideCursor = null;
                    // Answering No returns null before any name is removed or anything is saved.
                    if (MessageBox.YesNo(string.Format(mw.La.ExcelMessage53, refNames)).No)
                    {
                        workbook.Dispose();
                        return null;
                    }

                    Mouse.OverrideCursor = Cursors.Wait;
                    //ユーザーが承諾した場合、問題のある定義名を削除する
                    foreach (var invalid in invalidDns)
                    {
                        DefinedName name = invalid.name;
                        Worksheet sheet = invalid.sheet;
                        // Global names are removed from the book's collection, and sheet-scoped
                        // names from their own sheet's collection.
                        if (name.IsGlobal)
                        {
                            workbook.DefinedNames.Remove(name);
                        }
                        else
                        {
                            sheet.DefinedNames.Remove(name);
                        }
                    }

                    // The file is saved right after removal and before recalculation, so the
                    // removal stays on disk even if the circular reference check below fails.
                    workbook.SaveDocument(xlsxFileName);
                    EnsurePrintAreaQuoted_OpenXml(xlsxFileName);
                }

                #region 循環参照処理 ※再計算にて対応することに
                // Iterative calculation is turned on before the full recalculation, and the
                // service's CircularReferenceDetected flag is checked afterwards.
                workbook.DocumentSettings.Calculation.Iterative = true;
                workbook.CalculateFull();

                // 循環参照を検出した場合はエラーを表示する
                if (cs.CircularReferenceDetected)
                {
                    // A detected circular reference shows ExcelMessage60 and returns null.
                    Mouse.OverrideCursor = null;
                    MessageBox.Error(mw.La.ExcelMessage60);
                    workbook.Dispose();
                    return null;
                }

                #endregion
            }
            catch (Exception)
            {
                workbook?.Dispose();
                throw;
            }
            finally
            {
                dnSet.Clear();
                invalidDns.Clear();
            }

            // The loaded book is returned still open. The caller owns it and must dispose it, as
            // PreProcess does in its finally block.
            return workbook;
        }

        /// <summary>
        /// 設定シートから設定情報を取り出し、設定シートを削除する
        /// </summary>
        /// <param name="workbook">対象ワークブック</param>
        /// <param name="settingSheetName">設定シート名</param>
        private static string ExtractSettingXml(ref Workbook workbook, string settingSheetName = "ExcelOutputSetting")
        {
            // A null workbook yields an empty string, and nothing is removed.
            if (workbook == null)
            {
                return string.Empty;
            }

            string settingXml = string.Empty;
            try
            {
                foreach (Worksheet worksheet in workbook.Worksheets)
                {
                    // The first sheet whose name equals settingSheetName or one of two fixed
                    // names, ignoring case, is taken as the settings sheet; at most one such sheet
                    // is processed.
                    if (worksheet.Name.Equals(settingSheetName, StringComparison.OrdinalIgnoreCase) ||
                        worksheet.Name.Equals("xCAPTRiReporterSetting", StringComparison.OrdinalIgnoreCase) ||
                        worksheet.Name.Equals("ConMasiReporterSetting", StringComparison.OrdinalIgnoreCase))
                    {
                        //A列の値を空セルが出るまで連結する
                        for (int id = 1; id <= 1048576; id++)
                        {
                            //列が'A'、行が'id'のセルを指定
                            string cell = $"A{id}";

                            // Column A is read from row 1 downward, and each cell's text is
                            // appended with no separator; 1048576 is the last row of an xlsx
                            // sheet. For example, A1 "<a>", A2 "</a>" and an empty A3 give
                            // "<a></a>".
                            string lineOfText = worksheet.Range[cell].Value.TextValue;
                            // The first cell with null or empty text ends the settings text.
                            if (string.IsNullOrEmpty(lineOfText))
                            {
                                break;
                            }

                            settingXml += lineOfText;
                        }

                        //設定シートを削除する
                        workbook.Worksheets.Remove(worksheet);
                        // The break right after Remove stops the enumeration over the collection
                        // just changed. The sheet is removed only in memory, and PreProcess saves
                        // the book afterwards.
                        break;
                    }

                    DoEvents();
                }
            }
            catch (Exception)
            {
                // Any exception discards the text already gathered and returns an empty string.
                settingXml = string.Empty;
                //ignore
            }

            return settingXml;
        }

        /// <summary>
        /// 指定されたパスの Excel ファイルが、シートまたはブック全体の保護機能を使用中かどうか判別する。
        /// </summary>
        /// <param name="filePath">Excel ファイルのパス。</param>
        public static bool IsWorkbookProtected(string filePath)
        {
            // Returns true when the file cannot be loaded, is marked read-only recommended, has a
            // write-protection password, has book protection, or has any protected worksheet. An
            // exception during the check gives false.
            bool isProtect = false;

            Workbook workbook = null;
            try
            {
                workbook = new Workbook();
                if (!workbook.LoadDocument(filePath))
                {
                    return true;
                }

                // ブック全体の保護をチェック
                WriteProtectionOptions writeProtectionOptions = workbook.DocumentSettings.WriteProtection;
                if (writeProtectionOptions.ReadOnlyRecommended)
                {
                    return true;
                }
                if (writeProtectionOptions.IsPasswordProtected)
                {
                    return true;
                }
                if (workbook.IsProtected)
                {
                    return true;
                }

                //スプレッドシートに関してのチェック
                foreach (Worksheet worksheet in workbook.Worksheets)
                {
                    // The check stops at the first protected worksheet.
                    if (worksheet.IsProtected)
                    {
                        isProtect = true;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                //エラー発生時は保護無しとして処理を続ける
            }
            finally
            {
                if (workbook != null)
                {
                    workbook.Dispose();
                    workbook = null;
                }
            }

            return isProtect;
        }
    }
}
