/*
 * Turns a form workbook into a report-definition XML file. Subclasses load the workbook and print
 * it to PDF, and ListSheets must hold one entry per page, in page order. ConvertPdfToImage then
 * renders each page to a numbered PNG in the output directory. CalculateClusterCoords scans those
 * PNGs in sheet order for the top-left corners of black marker boxes and returns their rectangles
 * as fractions of the page size. SaveClusterInfo copies the rectangles onto each sheet's clusters
 * by position, and ExportToXml writes the clusters and a Base64 copy of the workbook, with
 * progress reported in the 88–100 range. ReadResult reads that XML and the PNGs back as the
 * sheets of a definition. Static helpers quote unquoted print-area names in Open
 * XML workbooks and check whether a file can be written.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml;
using RalviZo.Lib;
using PdfiumViewer;
using System.Windows;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System.ComponentModel;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Xml.Linq;
using System.IO.Compression;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Threading;

namespace ConMasClient.Common.ExcelProcessor;

public abstract class ExcelProcessorBase {

    /// <summary>
    /// The reserved defined name for a sheet's print area; both EnsurePrintAreaQuoted methods only
    /// change defined names equal to it.
    /// </summary>
    protected const string _xlnmPrintArea = "_xlnm.Print_Area";
    protected const string _refError = "#REF!";

    /// <summary>
    /// One entry per rendered sheet. Index i matches PNG file i+1 and XML sheetNo i+1, so this
    /// order must stay aligned with the PDF pages.
    /// </summary>
    public List<SheetInfo> ListSheets { get; set; }
    public List<SheetInfo> ListHiddenSheets { get; set; }
    /// <summary>
    /// Resolution passed to the PDF renderer. Higher values make larger PNGs to scan and make an
    /// OutOfMemoryException in CalculateClusterCoords more likely.
    /// </summary>
    public int DpiPdfToImage { get; set; } = 200;
    public event ProgressChangedEventHandler ProgressChanged;

    protected string inputExcelPath;
    protected string outputDirectory;
    /// <summary>
    /// The elements of workbook.xml live in this namespace, so lookups of definedNames without it
    /// find nothing.
    /// </summary>
    protected static readonly XNamespace _nsOpenXmlSpreadsheet = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
    /// <summary>
    /// Print-area text that contains any of these tokens, in any letter case, is left unquoted by
    /// both EnsurePrintAreaQuoted methods.
    /// </summary>
    protected static readonly string[] errorIndicators = { "#REF!", "#NAME?", "#VALUE!", "#N/A", "#NULL!", "#DIV/0!" };

    /// <summary>
    /// Each concrete processor supplies these steps; the generic parameter lets each one use its
    /// own workbook object type.
    /// </summary>
    public abstract T LoadWorkbook<T>() where T : class;
    public abstract void RegisterCommentCells<T>(ref T workbook) where T : class;
    public abstract void CloseWorkbook<T>(ref T workbook) where T : class;
    protected abstract (string horizontalAlignment, string verticalAlignment) GetCellAlignment<T>(T range) where T : class;
    public abstract void ModifyCells();
    public abstract void SaveAsPdf(string filePath, string pdfPath);
    public abstract void WipeClusterCells();
    public abstract void ProcessExcelFile();

    /// <summary>
    /// Checks run in this order: empty input path, missing input file, empty output directory, and
    /// each throws ExcelProcessorException with its own code. Both paths are made absolute so that
    /// every later Path.Combine gives an absolute path. A missing output directory is created, and
    /// any error from creating it reaches the caller unchanged.
    /// </summary>
    public ExcelProcessorBase(string filePath, string outputDirectory) {
        if (string.IsNullOrEmpty(filePath)) {
            throw new ExcelProcessorException(ErrorCode.DefinitionFileNotSpecified);
        }

        filePath = Path.GetFullPath(filePath);
        if (!File.Exists(filePath)) {
            throw new ExcelProcessorException(ErrorCode.DefinitionFileNotExist);
        }

        if (string.IsNullOrEmpty(outputDirectory)) {
            throw new ExcelProcessorException(ErrorCode.OutputDirectoryNotSpecified);
        }

        outputDirectory = Path.GetFullPath(outputDirectory);
        if (!Directory.Exists(outputDirectory)) {
            try {
                Directory.CreateDirectory(outputDirectory);
            }
            catch (Exception) {
                throw;
            }
        }

        inputExcelPath = filePath;
        this.outputDirectory = outputDirectory;
        ListSheets = new List<SheetInfo>();
        ListHiddenSheets = new List<SheetInfo>();
    }

    // デストラクタにCloseを持たせる(移送開始時にCloseが呼ばれなくても良いように)
    ~ExcelProcessorBase() {
        // Runs on the finalizer thread; because Close is virtual, any subclass override runs here
        // as well.
        Close();
    }

    /// <summary>
    /// Empties both sheet lists, so afterwards CalculateClusterCoords, SaveClusterInfo and
    /// ExportToXml see no sheets.
    /// </summary>
    public virtual void Close() {
        ListSheets?.Clear();
        ListHiddenSheets?.Clear();
    }

    /// <summary>
    /// Raised synchronously on the calling thread; the message travels as UserState and the number
    /// as ProgressPercentage.
    /// </summary>
    protected void OnProgressChanged(string message, int percentage) {
        ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(percentage, message));
    }

    /// <summary>
    /// DoEvents queues this at Background priority; clearing Continue ends the nested frame that
    /// PushFrame started.
    /// </summary>
    private static object ExitFrames(object f) {
        ((DispatcherFrame)f).Continue = false;
        return null;
    }

    /// <summary>
    /// The channels are bytes, so this is true only for pure black (0,0,0); any nonzero channel
    /// counts as not black.
    /// </summary>
    protected bool IsColorBlack(System.Drawing.Color color) {
        bool blancked = false;
        if (color.R <= 0 && color.G <= 0 && color.B <= 0) {
            blancked = true;
        }

        return blancked;
    }

    /// <summary>
    /// Anything that is not pure black counts as white, including grays and colors.
    /// </summary>
    protected bool IsColorWhite(System.Drawing.Color color) {
        return !IsColorBlack(color);
    }

    /// <summary>
    /// Writes page i of the PDF to outputDirectory as (i+1).png and overwrites any existing file.
    /// PageSizes are in points, and with CorrectFromDpi the renderer scales them by
    /// DpiPdfToImage/72. For example, an A4 page of 595x842 points at 200 DPI becomes about
    /// 1652x2338 pixels.
    /// </summary>
    public virtual void ConvertPdfToImage(string pdfPath) {
        pdfPath = Path.GetFullPath(pdfPath);
        using (PdfDocument document = PdfDocument.Load(pdfPath)) {
            for (int i = 0; i < document.PageCount; i++) {
                SizeF pageSize = document.PageSizes[i];
                int pageWidth = (int)pageSize.Width;
                int pageHeight = (int)pageSize.Height;
                using System.Drawing.Image pageImage = document.Render(i, pageWidth, pageHeight, DpiPdfToImage, DpiPdfToImage, PdfRenderFlags.CorrectFromDpi);
                string path = Path.Combine(outputDirectory, string.Format("{0}.png", i + 1));
                pageImage.Save(path, ImageFormat.Png);
            }
        }
    }

    /// <summary>
    /// Returns one SortedSet per sheet, with index 0 for sheet 1, read from the PNGs written by
    /// ConvertPdfToImage. Each pixel that passes IsClusterPattern becomes a rectangle.
    /// Left/Top/Right/Bottom are divided by the image size so they do not depend on DPI, while
    /// Left2..Bottom2 keep the pixel values that GetClusterRect set. Rectangles that compare equal
    /// under ClusterRect's ordering are stored only once.
    /// </summary>
    public List<SortedSet<ClusterRect>> CalculateClusterCoords() {
        var workerMap = new List<SortedSet<ClusterRect>>();
        float progress = 88;
        // Spreads the 88–92 progress band over the sheets; for example, 4 sheets give 1 per sheet,
        // reported as 89, 90, 91, 92.
        float progressUnit = ((92 - progress) / ListSheets.Count);

        try {
            for (int sheetNo = 1; sheetNo <= ListSheets.Count; sheetNo++) {
                string path = Path.Combine(outputDirectory, $"{sheetNo}.png");
                var rects = new SortedSet<ClusterRect>();
                using (var bitmap = new Bitmap(path)) {
                    ClusterImage image = new ClusterImage(bitmap);
                    // Starting at 1 skips row and column 0; their left or top neighbors lie
                    // outside the image, read as Unknown, and so never pass the corner test.
                    for (int y = 1; y < image.Height; y++) {
                        for (int x = 1; x < image.Width; x++) {
                            if (image.IsClusterPattern(x, y)) {
                                ClusterRect rect = image.GetClusterRect(x, y);
                                rect.Left = (float)((double)rect.Left / image.Width);
                                rect.Top = (float)((double)rect.Top / image.Height);
                                rect.Right = (float)((double)rect.Right / image.Width);
                                rect.Bottom = (float)((double)rect.Bottom / image.Height);
                                // The threshold is normalized separately for each axis; 6 pixels
                                // on a 2338-pixel-tall page gives about 0.00257.
                                rect.PixelThresholdHeight = (float)((double)image.PixelThreshold / (double)image.Height);
                                rect.PixelThresholdWidth = (float)((double)image.PixelThreshold / (double)image.Width);

                                rects.Add(rect);
                            }
                        }
                    }
                }
                // The set is added even when empty, so index i always stays paired with sheet i+1.
                workerMap.Add(rects);
                progress += progressUnit;
                OnProgressChanged("クラスター位置の検出", (int)progress);
            }
        }
        catch(OutOfMemoryException) {
            // Large pages at high DPI can run out of memory when the bitmap is copied, and this
            // case gets its own error code.
            throw new ExcelProcessorException(ErrorCode.TooLargeWorksheetSize);
        }
        catch (Exception) {
            // Any other failure, such as a missing PNG for one of the sheets, maps to this code.
            throw new ExcelProcessorException(ErrorCode.CalcClusterPosUnexpectedError);
        }
        return workerMap;
    }

    /// <summary>
    /// Pairs the j-th cluster of each sheet with the j-th rectangle in the set's sorted order, so
    /// each clusters list must already follow ClusterRect's sort order. A sheet with no entry in
    /// listCoords is left unchanged. A count mismatch throws ClusterPosUnmatch before any cluster
    /// of that sheet is changed.
    /// </summary>
    public void SaveClusterInfo(List<SortedSet<ClusterRect>> listCoords) {
        for (int i = 0; i < ListSheets.Count; i++) {
            var clusters = ListSheets[i].ListClusters;
            SortedSet<ClusterRect> rects = listCoords.ElementAtOrDefault(i);
            if (rects != null) {
                if (clusters.Count != rects.Count) {
                    throw new ExcelProcessorException(ErrorCode.ClusterPosUnmatch);
                }

                for (int j = 0; j < clusters.Count; j++) {
                    var cluster = clusters.ElementAtOrDefault(j);
                    ClusterRect rect = rects.ElementAtOrDefault(j);
                    // Normalized coordinates go to Left..Bottom and pixel coordinates to
                    // Left2..Bottom2, as CalculateClusterCoords left them.
                    cluster.Left = rect.Left;
                    cluster.Top = rect.Top;
                    cluster.Right = rect.Right;
                    cluster.Bottom = rect.Bottom;
                    cluster.Left2 = rect.Left2;
                    cluster.Top2 = rect.Top2;
                    cluster.Right2 = rect.Right2;
                    cluster.Bottom2 = rect.Bottom2;
                }
            }
        }
    }

    /// <summary>
    /// Writes &lt;name&gt;.xml to outputDirectory, with conmas/top holding a sheets list followed
    /// by a definitionFile element. The Base64 content is read from the same-named file in
    /// outputDirectory, not from inputExcelPath. If that file is missing or unreadable, the value
    /// element is written empty. Progress moves through 98–100.
    /// </summary>
    public void ExportToXml() {
        // Excel定義ファイルのパスとファイルのバイナリーデータ(Base64形式で送る予定)を取得する
        string xlFilePath = Path.Combine(outputDirectory, Path.GetFileNameWithoutExtension(inputExcelPath) + ".xml");
        string outputExcelPath = Path.Combine(outputDirectory, Path.GetFileName(inputExcelPath));

        float progress = 98;
        float progressUnit = ((100 - progress) / ListSheets.Count);
        try {
            var xmlSettings = new XmlWriterSettings() { Indent = true };
            using var writer = XmlWriter.Create(xlFilePath, xmlSettings);
            writer.WriteStartDocument();
            writer.WriteStartElement("conmas");

            #region 帳票定義
            writer.WriteStartElement("top");
            writer.WriteStartElement("sheets");
            for (int i = 0; i < ListSheets.Count; i++) {
                var clusters = ListSheets[i].ListClusters;

                writer.WriteStartElement("sheet");

                writer.WriteStartElement("defSheetName");
                writer.WriteValue(ListSheets[i].SheetName);
                writer.WriteEndElement();

                writer.WriteStartElement("sheetNo");
                // Sheet numbers start at 1 and follow ListSheets order, which matches the PNG file
                // names.
                writer.WriteValue(i + 1);
                writer.WriteEndElement();

                writer.WriteStartElement("clusters");
                foreach (var cluster in clusters) {
                    writer.WriteStartElement("cluster");

                    writer.WriteStartElement("sheetNo");
                    writer.WriteValue(cluster.SheetNo);
                    writer.WriteEndElement();

                    // クラスターIDが取れていない場合は空文字を出力する
                    writer.WriteStartElement("clusterId");
                    // A ClusterId of -1 or below is written as an empty element; 0 and above are
                    // written as digits.
                    var clusterId = cluster.ClusterId > -1 ? cluster.ClusterId.ToString() : "";
                    writer.WriteValue(clusterId);
                    writer.WriteEndElement();

                    writer.WriteStartElement("name");
                    writer.WriteValue(cluster.Name);
                    writer.WriteEndElement();

                    writer.WriteStartElement("type");
                    writer.WriteValue(cluster.Type);
                    writer.WriteEndElement();

                    writer.WriteStartElement("readOnly");
                    writer.WriteValue(cluster.ReadOnly);
                    writer.WriteEndElement();

                    writer.WriteStartElement("external");
                    writer.WriteValue(cluster.External);
                    writer.WriteEndElement();

                    writer.WriteStartElement("inputParameters");
                    writer.WriteValue(cluster.InputParameters);
                    writer.WriteEndElement();

                    // Only GrfCluster and Graph clusters get a function element. Other types get
                    // carbonCopyCell, and only when it is non-empty, so no cluster has both.
                    if (cluster.Type == Enum.GetName(typeof(ClusterType), ClusterType.GrfCluster) ||
                        cluster.Type == Enum.GetName(typeof(ClusterType), ClusterType.Graph)) {
                        writer.WriteStartElement("function");
                        writer.WriteValue(cluster.Function);
                        writer.WriteEndElement();
                    }
                    else if (!String.IsNullOrEmpty(cluster.CarbonCopyCell)) {
                        writer.WriteStartElement("carbonCopyCell");
                        writer.WriteValue(cluster.CarbonCopyCell);
                        writer.WriteEndElement();
                    }

                    writer.WriteStartElement("fontSize");
                    writer.WriteValue(cluster.FontSize);
                    writer.WriteEndElement();

                    writer.WriteStartElement("fontAlign");
                    writer.WriteValue(cluster.FontAlign);
                    writer.WriteEndElement();

                    writer.WriteStartElement("fontVerticalAlign");
                    writer.WriteValue(cluster.FontVerticalAlign);
                    writer.WriteEndElement();

                    writer.WriteStartElement("fontWeight");
                    writer.WriteValue(cluster.FontWeight);
                    writer.WriteEndElement();

                    // Writes remarksValue1 through remarksValue10 from RemarksValue[0..9], so
                    // RemarksValue needs at least ten entries or this throws.
                    for (int k = 1; k <= 10; k++) {
                        writer.WriteStartElement("remarksValue" + k);
                        writer.WriteValue(cluster.RemarksValue[k - 1]);
                        writer.WriteEndElement();
                    }

                    writer.WriteStartElement("tableNo");
                    writer.WriteValue(cluster.TableNo);
                    writer.WriteEndElement();

                    writer.WriteStartElement("tableName");
                    writer.WriteValue(cluster.TableName);
                    writer.WriteEndElement();

                    writer.WriteStartElement("tableCooperationTable");
                    writer.WriteValue(cluster.TableCooperationTable);
                    writer.WriteEndElement();

                    writer.WriteStartElement("columnNo");
                    writer.WriteValue(cluster.ColumnNo);
                    writer.WriteEndElement();

                    writer.WriteStartElement("columnKey");
                    writer.WriteValue(cluster.ColumnKey);
                    writer.WriteEndElement();

                    writer.WriteStartElement("columnName");
                    writer.WriteValue(cluster.ColumnName);
                    writer.WriteEndElement();

                    writer.WriteStartElement("columnType");
                    writer.WriteValue(cluster.ColumnType);
                    writer.WriteEndElement();

                    writer.WriteStartElement("rowNo");
                    writer.WriteValue(cluster.RowNo);
                    writer.WriteEndElement();

                    writer.WriteStartElement("rowName");
                    writer.WriteValue(cluster.RowName);
                    writer.WriteEndElement();

                    writer.WriteStartElement("cellAddress");
                    writer.WriteValue(cluster.CellAddress);
                    writer.WriteEndElement();

                    writer.WriteStartElement("top");
                    // These are the normalized fractions set by SaveClusterInfo, not pixel
                    // positions; the pixel copies in Left2..Bottom2 are not exported.
                    writer.WriteValue((float)cluster.Top);
                    writer.WriteEndElement();

                    writer.WriteStartElement("bottom");
                    writer.WriteValue((float)cluster.Bottom);
                    writer.WriteEndElement();

                    writer.WriteStartElement("left");
                    writer.WriteValue((float)cluster.Left);
                    writer.WriteEndElement();

                    writer.WriteStartElement("right");
                    writer.WriteValue((float)cluster.Right);
                    writer.WriteEndElement();

                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndElement();

                progress += progressUnit;
                OnProgressChanged("XML帳票定義へ保存", (int)progress);
            }
            writer.WriteEndElement();

            // Excel定義ファイル
            writer.WriteStartElement("definitionFile");
            writer.WriteStartElement("type");
            // The extension without its dot, for example xlsx or xlsm.
            writer.WriteValue(Path.GetExtension(inputExcelPath).TrimStart('.'));
            writer.WriteEndElement();

            writer.WriteStartElement("name");
            writer.WriteValue(Path.GetFileName(inputExcelPath));
            writer.WriteEndElement();

            // The whole workbook is held in memory as one Base64 string and written inside top,
            // after the sheets list.
            var fileContents = GetFileContents(outputExcelPath);
            writer.WriteStartElement("value");
            writer.WriteValue(fileContents);
            writer.WriteEndElement();

            writer.WriteEndElement();    // definitionFile

            writer.WriteEndElement();    // top

            writer.WriteEndElement();    // conmas

            writer.WriteEndDocument();
            writer.Close();
            #endregion
        }
        catch (Exception) {
            throw;
        }
    }

    /// <summary>
    /// Reads back what ExportToXml and ConvertPdfToImage wrote into outputDirectory: one sheet per
    /// sheet element, named by defSheetName, with its clusters (name, type, input parameters and
    /// the page fractions as Left/Top/Right/Bottom) and page image {sheetNo}.png put into images.
    /// The workbook (definitionFile type, name and Base64 value) goes onto top.
    /// </summary>
    public List<LibConMas.ImageDb.BlankReport> ReadResult(LibConMas.ImageDb.TopReport top, IDictionary<LibConMas.ImageDb.BlankReport, LibConMas.Imaging.ConMasImage> images) {
        XElement xml = XElement.Load(Path.Combine(outputDirectory, Path.GetFileNameWithoutExtension(inputExcelPath) + ".xml")).Element("top");
        XElement file = xml.Element("definitionFile");
        top.DefinitionFileType = (string)file.Element("type");
        top.DefinitionFileName = (string)file.Element("name");
        top.DefinitionFileValue = (string)file.Element("value");
        var sheets = new List<LibConMas.ImageDb.BlankReport>();
        foreach (XElement sheet in xml.Element("sheets").Elements("sheet")) {
            int sheetNo = (int)sheet.Element("sheetNo");
            var br = new LibConMas.ImageDb.BlankReport { Name = (string)sheet.Element("defSheetName"), SheetNo = sheetNo };
            foreach (XElement cluster in sheet.Element("clusters").Elements("cluster")) {
                br.Clusters.Add(new LibConMas.ImageDb.BlankCluster {
                    Index = br.Clusters.Count, SheetNo = sheetNo, Name = (string)cluster.Element("name"),
                    ClusterType = LibConMas.ImageDb.ClusterTypeUtility.ToClusterType((string)cluster.Element("type")),
                    InputParameter = (string)cluster.Element("inputParameters"),
                    Left = (float)cluster.Element("left"), Top = (float)cluster.Element("top"),
                    Right = (float)cluster.Element("right"), Bottom = (float)cluster.Element("bottom"),
                });
            }
            images[br] = LibConMas.Imaging.ConMasImage.FromFile(Path.Combine(outputDirectory, $"{sheetNo}.png"));
            sheets.Add(br);
        }
        return sheets;
    }

    /// <summary>
    /// Processes pending dispatcher work with a priority above Background, such as rendering and
    /// input, and returns once ExitFrames runs. This lets the UI redraw during long synchronous
    /// work.
    /// </summary>
    public static void DoEvents() {
        DispatcherFrame frame = new DispatcherFrame();
        Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(ExitFrames), frame);
        Dispatcher.PushFrame(frame);
    }

    public static bool PreProcess(Window mainWindow, string fileName, out string xlsxFileName, out string settingXml) {
        settingXml = string.Empty;
        xlsxFileName = string.Empty;
        return true;
    }

    /// <summary>
    /// Returns an empty string for an empty path, a missing file or any read error, so callers
    /// cannot tell these apart from an empty file.
    /// </summary>
    public static string GetFileContents(string fileName) {
        string fileContents = string.Empty;
        if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName)) {
            return string.Empty;
        }
        try {
            byte[] fileBytes = File.ReadAllBytes(fileName);
            fileContents = Convert.ToBase64String(fileBytes);
        }
        catch (Exception) {
            fileContents = string.Empty;
        }

        return fileContents;
    }

    /// <summary>
    /// Returns false for a missing or read-only file. With checkPermission, it scans explicit and
    /// inherited ACL rules that name the current user or a group the user belongs to. A matching
    /// Deny returns false at once, a matching Allow sets the result to true, and no matching rule
    /// gives false. Without checkPermission, existence and the ReadOnly attribute are the only
    /// checks. UnauthorizedAccessException and IOException reach the caller.
    /// </summary>
    public static bool IsFileWritable(string filePath, bool checkPermission = false) {
        try {
            // ファイル存在チェック
            if (!File.Exists(filePath)) {
                // ファイルが存在しない場合は false を返す
                return false;
            }

            // ファイルの属性を確認
            FileAttributes attributes = File.GetAttributes(filePath);
            if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly) {
                // 読み取り専用の場合は false を返す
                return false;
            }

            // アクセス制御リスト (ACL) を確認してアクセス許可を検査するかの指定
            if (checkPermission) {
                // アクセス制御リストを取得
                AuthorizationRuleCollection accessRules = File.GetAccessControl(filePath).GetAccessRules(true, true, typeof(NTAccount));
                // 現在のユーザーのアクセス許可を確認
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                WindowsPrincipal principal = new WindowsPrincipal(identity);

                bool canWrite = false;
                // FileSystemRights.Write combines several write flags, and the test below requires
                // all of them, so a rule that grants only some of them is ignored; Modify and
                // FullControl include all of them.
                foreach (FileSystemAccessRule rule in accessRules) {
                    // ルールの適用先のユーザーやグループの計算
                    if (rule.IdentityReference.Value == identity.Name ||
                        principal.IsInRole(rule.IdentityReference.Value)) {
                        // アクセスルールが書き込み権限を持つかどうかを確認
                        if ((rule.FileSystemRights & FileSystemRights.Write) == FileSystemRights.Write) {
                            if (rule.AccessControlType == AccessControlType.Allow) {
                                canWrite = true;
                            }
                            else if (rule.AccessControlType == AccessControlType.Deny) {
                                // 明示的に拒否されている場合
                                return false;
                            }
                        }
                    }
                }

                // A matching Deny returns false even when an Allow came earlier in the loop.
                return canWrite;
            }
            else { // if (!checkPermission) 通常はchckPermissionをfalseにしてここに処理がくる
                // チェックを省略
                return true;
            }
        }
        catch (UnauthorizedAccessException) {
            // アクセス制御の原因により書き込みアクセス権限エラー
            throw;
        }
        catch (IOException) {
            // ファイルが開かれているなどによる書き込みアクセス権限エラー
            throw;
        }
    }

    public static bool IsWorkbookProtected(string filePath) {
        return false;
    }

    public static bool ConvertToXlsx(string xlsFilePath, string xlsxFilePath) {
        return false;
    }

    /// <summary>
    /// Rewrites an unquoted print area such as Sheet1!$A$1:$F$40 to 'Sheet1'!$A$1:$F$40 through the
    /// Open XML SDK. Entries that already start with a quote, have no '!', or contain an error
    /// token are left alone. The workbook part is saved only when at least one name changed. Files
    /// with a non-Open XML extension return at once, and any exception is swallowed.
    /// </summary>
    public static void EnsurePrintAreaQuoted_OpenXml(string filePath) {
        if (!IsExcelOpenXmlFormat(filePath)) {
            return;
        }
        try {
            using (var document = SpreadsheetDocument.Open(filePath, true)) {
                WorkbookPart workbookPart = document.WorkbookPart;
                DefinedNames definedNames = workbookPart.Workbook.DefinedNames;

                if (definedNames != null) {
                    bool needSave = false;
                    foreach (DefinedName definedName in definedNames) {
                        if ((string)definedName.Name == _xlnmPrintArea) {
                            string refersTo = definedName.Text;

                            if (!refersTo.StartsWith("'") && refersTo.Contains('!') && 
                                !errorIndicators.Any(error => refersTo.IndexOf(error, StringComparison.OrdinalIgnoreCase) > -1)) {
                                // 一重引用符付きに分割
                                // Each comma-separated range is split at its last '!', which keeps
                                // any '!' inside the sheet name in the quoted part, and refName
                                // keeps the '!' so it follows the closing quote directly.
                                definedName.Text = QuotePrintAreaSheetNames(refersTo);
                                // 保存フラグをON
                                needSave = true;
                            }
                        }
                    }

                    if (needSave) {
                        workbookPart.Workbook.Save();
                    }
                }
            }
        }
        catch (Exception) {
            // Nord編集モードで開いているとIOException発生
            // パスワード付きで保護されたドキュメント構成
        }
    }

    /// <summary>
    /// Makes the same change as EnsurePrintAreaQuoted_OpenXml, but on the raw workbook.xml. The
    /// package is unzipped into a new temporary folder, edited with LINQ to XML, zipped to a
    /// same-named file in the temp folder, and copied over the original. The original is
    /// overwritten only when a name changed. All errors are swallowed, and the extraction folder is
    /// always removed.
    /// </summary>
    public static void EnsurePrintAreaQuoted_Direct(string filePath) {
        if (!IsExcelOpenXmlFormat(filePath)) {
            return;
        }
        // 一時ディレクトリにExcelファイルを展開
        string xdir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        // A GUID-named folder is normally new; any leftover with that name is cleared so that
        // extraction does not fail on existing files.
        if (Directory.Exists(xdir)) {
            Directory.Delete(xdir, true);
        }
        Directory.CreateDirectory(xdir);

        try {
            ZipFile.ExtractToDirectory(filePath, xdir);
            string xlFilePath = Path.Combine(xdir, "xl", "workbook.xml");
            XDocument xWorkbook = XDocument.Load(xlFilePath);
            if (xWorkbook == null) {
                return;
            }

            // 「_xlnm.Print_Area」の定義を確認して、存在し、かつ、一重引用符で囲まれていない場合は囲う
            XElement elementDefinedNames = xWorkbook.Root.Element(_nsOpenXmlSpreadsheet + "definedNames");
            bool needSave = false;
            if (elementDefinedNames != null) {
                // 全「定義された名前」を確認
                foreach (XElement definedName in elementDefinedNames.Elements(_nsOpenXmlSpreadsheet + "definedName")) {
                    // 「Print_Areaの定義」があるか確認
                    if (definedName.Attribute("name")?.Value == _xlnmPrintArea) {
                        // The element text is the range reference itself, such as
                        // Sheet1!$A$1:$F$40.
                        string refersTo = definedName.Value;
                        if (!refersTo.StartsWith("'") && refersTo.Contains('!') &&
                            !errorIndicators.Any(error => refersTo.IndexOf(error, StringComparison.OrdinalIgnoreCase) > -1)) {
                            // 一重引用符付きに分割
                            definedName.Value = QuotePrintAreaSheetNames(refersTo);
                            // 保存フラグをON
                            needSave = true;
                        }
                    }
                }
            }

            // 修正したら保存
            if (needSave) {
                // Only workbook.xml is rewritten; the other package parts are zipped again from
                // their extracted copies unchanged.
                xWorkbook.Save(xlFilePath);

                // Excelファイルに書き戻す
                string tmpFilePath = Path.Combine(Path.GetTempPath(), Path.GetFileName(filePath));
                // 一時ファイルが存在した場合は
                if (File.Exists(tmpFilePath)) {
                    // Deleted first because ZipFile.CreateFromDirectory throws when the target
                    // file already exists.
                    File.Delete(tmpFilePath);
                }
                ZipFile.CreateFromDirectory(xdir, tmpFilePath);
                // 指定ファイルパスにファイルコピーして上書き
                File.Copy(tmpFilePath, filePath, true);
            }
        }
        catch (Exception) {
        }
        finally {
            // 一時ディレクトリを削除
            if (Directory.Exists(xdir)) {
                Directory.Delete(xdir, true);
            }
        }
    }

    private static string QuotePrintAreaSheetNames(string refersTo) {
        return string.Join(",", refersTo.Split(',').Select(part => {
            int lastIndex = part.LastIndexOf('!');
            if (lastIndex < 0 || part.StartsWith("'")) {
                return part;
            }
            var sheetName = part.Substring(0, lastIndex);
            var refName = part.Substring(lastIndex);
            return "'" + sheetName + "'" + refName;
        }));
    }

    /// <summary>
    /// OpenXmlのExcelファイルの読み書き対象の拡張子判定
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>
    public static bool IsExcelOpenXmlFormat(string filePath) {
        // Checks only the extension, ignoring case; the file is not opened, so a renamed or
        // damaged file still passes.
        var ext = Path.GetExtension(filePath).ToLower();
		return (
            ext == ".xlsx" ||
            ext == ".xlsm" ||
            ext == ".xltx" ||
            ext == ".xltm" || 
            ext == ".xlsb" || 
            ext == ".xlam"
		);
    }

    /// <summary>
    /// OpenXmlのExcelファイルの読み込み可能性チェック
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>
    public static bool IsValidOpenXml(string filePath) {
        // Opening read-only is enough to show that the package parses; any exception, such as a
        // locked or password-protected file, gives false.
        try {
            using (var _ = SpreadsheetDocument.Open(filePath, false)) {
                // 問題なく読み込めた
                return true;
            }
        }
        catch (Exception) {
            // Nord編集モードで開いているとIOException発生
            // パスワード付きで保護されたドキュメント構成
            return false;
        }
    }
}
