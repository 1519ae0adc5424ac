/*
 * Accepts an uploaded file in one of six formats (plain XML, plain CSV, simple CSV, or a zip
 * holding one of these) and splits it into one file per top-level record group, so that each piece
 * can be processed on its own. It can later rebuild a single download from only the pieces whose
 * results report failure. PrepareDividedFiles maps the format name to a FileType and picks a
 * nested divider class, which reads the main text, cuts it into pieces and writes numbered files.
 * For zip formats, each piece is itself a zip that also carries the accessory files its content
 * refers to. ServeFailedFile uses the same FileType to pick a matching unifier, which merges the
 * failed pieces back into a single file in the same format. All work happens in one per-session
 * directory, and the calls must run in order: SaveAsOriginalFile, then PrepareDividedFiles, then
 * ServeFailedFile.
 */
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Common;
using Wellarix.Standard.Db;
using Ionic.Crc;
using Ionic.Zip;
using Ionic.Zlib;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Xml.Linq;
using FileType = Wellarix.BrilaTra.Biz.API.APIBiz.FileType;

namespace ConMasManager.Models
{
    /// <summary>
    /// Instances keep state between calls: the upload's name, the chosen format and encoding, and
    /// the paths made during division, all of which ServeFailedFile reads back later.
    /// </summary>
    [Serializable]
    public class TemporaryFileManager
    {
        #region ConstantValues

        /// <summary>
        /// Fixed names inside the session directory, so a later upload in the same session
        /// overwrites the earlier original file and its extraction folder.
        /// </summary>
        private const string ORIGINAL_FILE_NAME = "autoGenerateFile";
        /// <summary>
        /// {zeroPaddedNo} is filled in by MakeFilePath, with a width that depends on how many
        /// pieces there are.
        /// </summary>
        private const string DIVIDED_FILE_NAME_FORMAT = "autoGenerateFileDividedPart{zeroPaddedNo}";
        private const string ORIGINAL_FILE_EXTRACT_DIRECTORY_NAME = "autoGenerateFileExtract";
        /// <summary>
        /// The placeholders are filled by plain string replacement in GetDownloadFileName;
        /// {timestamp} includes its own leading dot.
        /// </summary>
        private const string DOWNLOAD_FILE_NAME_FORMAT = "{uploadFileNameWithoutExtention}{timestamp}{extension}";

        #endregion


        /// <summary>
        /// Set by SaveAsOriginalFile; PrepareDividedFiles throws if no file exists at this path.
        /// </summary>
        public string OriginalFilePath { get; private set; }
        /// <summary>
        /// Paths of the numbered piece files, in division order; ServeFailedFile compares result
        /// paths against these strings exactly.
        /// </summary>
        public IEnumerable<string> DividedFilePaths { get; private set; }
        /// <summary>
        /// Filled only when the format is a zip; for the other formats it stays null, and those
        /// unifiers never read it.
        /// </summary>
        public IEnumerable<string> ExtractedFilePaths { get; private set; }
        public string UnifiedFilePath { get; private set; }
        public string DownloadFileName { get; private set; }
        
        private readonly SessionDirectory sessionDirectory;
        private string uploadFileName;
        /// <summary>
        /// Nullable until PrepareDividedFiles runs; reading .Value before then throws
        /// InvalidOperationException, so both factory methods depend on that call having happened.
        /// </summary>
        private FileType? fileType;
        /// <summary>
        /// Built from the caller's code page, except that the XML and XML-zip paths use UTF-8
        /// regardless of it.
        /// </summary>
        private Encoding mainFileEncoding;


        /// <summary>
        /// Only records where files will go; the directory is created on first save, not here.
        /// </summary>
        public TemporaryFileManager(string sessionId)
        {
            sessionDirectory = new SessionDirectory(sessionId);
        }


        /// <summary>
        /// Creates the session directory if needed, then stores the upload under the fixed original
        /// name and keeps its client-side file name for the later download name.
        /// </summary>
        public void SaveAsOriginalFile(HttpPostedFileBase file)
        {
            if (!sessionDirectory.Exists) sessionDirectory.Create();

            // FileInfo.Name drops any directory part that some clients send with FileName, so only
            // the bare name is kept.
            uploadFileName = new FileInfo(file.FileName).Name;
            OriginalFilePath = Path.Combine(sessionDirectory.DirectoryPath, ORIGINAL_FILE_NAME);
            file.SaveAs(OriginalFilePath);           
        }

        /// <summary>
        /// Writes the stream's contents to a file of the given name in the session directory and
        /// returns the full path. The caller's stream is closed here and cannot be used afterwards.
        /// </summary>
        public string SaveBinderFile(MemoryStream ms, string fileName)
        {
            if (!sessionDirectory.Exists) sessionDirectory.Create();

            var filepath = Path.Combine(sessionDirectory.DirectoryPath, fileName);

            using (var fs = new FileStream(filepath, FileMode.Create, FileAccess.Write))
            {
                // The buffer is sized from the full length, but Read starts at the stream's
                // current position, so the caller should pass the stream rewound to its start.
                byte[] data = new byte[ms.Length];
                ms.Read(data, 0, (int)ms.Length);
                fs.Write(data, 0, data.Length);
                ms.Close();
            }

            return filepath;
        }

        /// <summary>
        /// Checks that the original file exists, sets the format and encoding, runs the matching
        /// divider, and records the piece paths (and, for zips, the extracted paths) that
        /// ServeFailedFile needs later.
        /// </summary>
        public void PrepareDividedFiles(string type, int codepage, ConnectionManager connectionManager, AutoGenerateBiz biz)
        {
            if (!sessionDirectory.Exists) throw new DirectoryNotFoundException("Directory not found: " + sessionDirectory.DirectoryPath);
            if (!File.Exists(OriginalFilePath)) throw new FileNotFoundException("File not found: " + OriginalFilePath);

            string[] enumMemberNames = Enum.GetNames(typeof(FileType));
            // Contains here is an exact, case-sensitive match on member names, and so is
            // Enum.Parse below; a name that differs only in letter case is rejected with
            // ArgumentException.
            if (!enumMemberNames.Contains(type)) throw new ArgumentException("'type' must be one of the following: '" + string.Join("', '", enumMemberNames) + "'.");

            // 画面の種別名(csv, xmlZip …)は同じ並びの名前(Csv, XmlZip …)と同じ種別
            fileType = (FileType)((int)(FileType)Enum.Parse(typeof(FileType), type) % 6 + (int)FileType.Xml);
            // Encoding.GetEncoding throws for a code page that is unknown or not registered on the
            // platform, before any division starts.
            mainFileEncoding = Encoding.GetEncoding(codepage);

            var originalFileDivider = CreateOriginalFileDivider(connectionManager, biz);
            originalFileDivider.Execute();

            DividedFilePaths = originalFileDivider.GeneratedFilePaths;
            // Only zip dividers have extracted files; the unifiers need them to copy accessory
            // files back into the failure download.
            if (originalFileDivider is OriginalZipFileDivider)
            {
                var originalZipFileDivider = originalFileDivider as OriginalZipFileDivider;
                ExtractedFilePaths = originalZipFileDivider.ExtractedFilePaths;
            }
        }

        /// <summary>
        /// Builds the download of failed pieces: every piece path that no succeeded result names
        /// counts as failed, including pieces with no result at all. The pieces are then merged by
        /// the unifier for the current format.
        /// </summary>
        public ActionResult ServeFailedFile(IList<GenerateResult> generateResults, ConnectionManager connectionManager)
        {
            if (!sessionDirectory.Exists) throw new DirectoryNotFoundException("Directory not found: " + sessionDirectory.DirectoryPath);
            // Every piece must still exist on disk, because the unifiers read each failed piece
            // back in full.
            foreach (var dividedFilePath in DividedFilePaths)
                if (!File.Exists(dividedFilePath)) throw new FileNotFoundException("File not found: " + dividedFilePath);


            var succeededDividedFilePaths = generateResults.Where(r => r.HasSucceeded).Select(r => r.DividedFilePath);
            // Keeps the original division order, so the merged file lists the failed groups in the
            // order they had in the upload.
            var failedDividedFilePaths = DividedFilePaths.Where(p => !succeededDividedFilePaths.Contains(p));
            var fileUnifier = CreateFailedFileUnifier(failedDividedFilePaths, connectionManager);
            // The name is derived from the upload name and the current time at the moment of
            // serving, not at the moment of upload.
            var downloadFileName = GetDownloadFileName();

            return fileUnifier.Generate(downloadFileName);
        }


        /// <summary>
        /// Picks the divider for the format set by PrepareDividedFiles. The zip variants also need
        /// the local encoding for entry names, plus the connection and business object for reading
        /// cluster definitions and converting CSV.
        /// </summary>
        private OriginalFileDivider CreateOriginalFileDivider(ConnectionManager connectionManager, AutoGenerateBiz biz)
        {
            switch (fileType.Value)
            {
                case FileType.Xml:
                    // XML input is always read and written as UTF-8; the caller's code page
                    // applies only to the CSV formats.
                    return new OriginalXmlFileDivider(OriginalFilePath, Encoding.UTF8);
                case FileType.Csv:
                    return new OriginalCsvFileDivider(OriginalFilePath, mainFileEncoding);
                case FileType.XmlZip:
                    return new OriginalXmlZipFileDivider(OriginalFilePath, Encoding.UTF8, GetLocalEncoding(connectionManager), connectionManager, biz);
                case FileType.CsvZip:
                    return new OriginalCsvZipFileDivider(OriginalFilePath, mainFileEncoding, GetLocalEncoding(connectionManager), connectionManager, biz);
                case FileType.CsvSimple:
                    return new OriginalCsvSimpleFileDivider(OriginalFilePath, mainFileEncoding);
                case FileType.CsvZipSimple:
                    return new OriginalCsvZipSimpleFileDivider(OriginalFilePath, mainFileEncoding, GetLocalEncoding(connectionManager), connectionManager, biz);
                default:
                    throw new NotImplementedException("It does not implement: '" + fileType.Value.ToString() + "'");
            }
        }

        /// <summary>
        /// Returns the unifier that mirrors the divider chosen for the same format, so pieces are
        /// read back with the encodings they were written in.
        /// </summary>
        private FailedFileUnifier CreateFailedFileUnifier(IEnumerable<string> failedDividedFilePaths, ConnectionManager connectionManager)
        {
            switch (fileType.Value)
            {
                case FileType.Xml:
                    return new FailedXmlFileUnifier(failedDividedFilePaths);
                case FileType.Csv:
                    return new FailedCsvFileUnifier(failedDividedFilePaths, mainFileEncoding);
                case FileType.XmlZip:
                    return new FailedXmlZipFileUnifier(failedDividedFilePaths, GetLocalEncoding(connectionManager), ExtractedFilePaths);
                case FileType.CsvZip:
                    return new FailedCsvZipFileUnifier(failedDividedFilePaths, mainFileEncoding, GetLocalEncoding(connectionManager), ExtractedFilePaths);
                case FileType.CsvSimple:
                    return new FailedCsvSimpleFileUnifier(failedDividedFilePaths, mainFileEncoding);
                case FileType.CsvZipSimple:
                    return new FailedCsvZipSimpleFileUnifier(failedDividedFilePaths, mainFileEncoding, GetLocalEncoding(connectionManager), ExtractedFilePaths);
                default:
                    throw new NotImplementedException("It does not implement: '" + fileType.Value.ToString() + "'");
            }
        }

        /// <summary>
        /// Inserts a timestamp before the extension of the uploaded name. For example, "report.csv"
        /// becomes "report" + ".yyMMddHHmmssfff" + ".csv", and "a.tar.gz" keeps "a.tar" as its stem
        /// and ".gz" as its extension.
        /// </summary>
        private string GetDownloadFileName()
        {
            int lastIndexOfDot = uploadFileName.LastIndexOf('.');
            // A dot at index 0 does not count, so a name like ".csv" is treated as having no
            // extension and the timestamp is appended after the whole name.
            bool hasExtension = lastIndexOfDot > 0;
            string timestamp = DateTime.Now.ToString(".yyMMddHHmmssfff");
            string uploadFileNameWithoutExtention = hasExtension ? uploadFileName.Substring(0, lastIndexOfDot) : uploadFileName;
            string extension = hasExtension ? uploadFileName.Substring(lastIndexOfDot) : string.Empty;
            return DOWNLOAD_FILE_NAME_FORMAT
                .Replace("{uploadFileNameWithoutExtention}", uploadFileNameWithoutExtention)
                .Replace("{timestamp}", timestamp)
                .Replace("{extension}", extension);
        }

        /// <summary>
        /// Reads the code page stored for the current UI culture from the common settings table and
        /// returns that encoding. It is used for zip entry names when reading and writing archives.
        /// </summary>
        private Encoding GetLocalEncoding(ConnectionManager connectionManager)
        {
            // 本当は文字コード変換バッチファイルに書かれた CPS_CODESETS（OS で使用される文字コード）を参照しないといけないが，
            // 諸般の事情によりローカルに登録されている文字コードを使わざるを得ず…
            using (var command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText =
                     @"
                    SELECT com_value
                      FROM mst_common
                     WHERE com_key = :com_key
                           AND com_locale = :com_locale
                ";
                command.Parameters.Add(DbFactory.CreateParameter("com_key", "ENCODING"));
                // The locale key is the culture name, such as "ja-JP", so each culture needs its
                // own ENCODING row.
                command.Parameters.Add(DbFactory.CreateParameter("com_locale", CultureInfo.CurrentCulture.Name));

                using (var table = CommandUtility.GetDataSet(command).Tables[0])
                {
                    // com_value is stored as text and parsed as an integer code page; for example
                    // "65001" gives UTF-8. With no matching row, Rows[0] throws, and a non-numeric
                    // value makes Convert.ToInt32 throw.
                    int localEncodingCodePage = Convert.ToInt32(table.Rows[0].Field<string>("com_value"));
                    return Encoding.GetEncoding(localEncodingCodePage);
                }
            }
        }


        #region FileDivider

        /// <summary>
        /// Template for splitting: subclasses supply the texts of the top groups and the way to
        /// write one piece, and Execute numbers and writes them next to the original file.
        /// </summary>
        private abstract class OriginalFileDivider
        {
            public IEnumerable<string> GeneratedFilePaths { get; protected set; }
            
            protected readonly string originalFilePath;
            protected readonly string directoryPath;
            protected readonly Encoding mainFileEncoding;

            public OriginalFileDivider(string originalFilePath, Encoding mainFileEncoding)
            {
                this.originalFilePath = originalFilePath;
                // Pieces are written into the same directory as the original, which is the session
                // directory.
                directoryPath = Path.GetDirectoryName(originalFilePath);
                this.mainFileEncoding = mainFileEncoding;
            }
            
            /// <summary>
            /// Writes one piece per text returned by GetTopTexts, numbered from 1.
            /// GeneratedFilePaths is assigned inside the loop, so it is only set once at least one
            /// piece has been written.
            /// </summary>
            public virtual void Execute()
            {
                IEnumerable<string> topTexts = GetTopTexts();
                int numberOfTops = topTexts.Count();
                List<string> generatedFiles = new List<string>();
                for (int i = 0; i < numberOfTops; i++)
                {
                    // ElementAt re-walks the sequence when it is a lazy query, such as the XML
                    // dividers' Select, so each step re-reads from the start; the CSV generators
                    // return a List, where indexing is direct.
                    string content = topTexts.ElementAt(i);
                    int sequenceNo = i + 1;
                    string filePath = MakeFilePath(sequenceNo, numberOfTops);
                    MakeDividedFile(filePath, content);
                    generatedFiles.Add(filePath);
                    GeneratedFilePaths = generatedFiles;
                }
            }

            /// <summary>
            /// Builds a piece path whose number is zero-padded to the digit count of the total, so
            /// names sort in order.
            /// </summary>
            protected string MakeFilePath(int sequenceNo, int numberOfTops)
            {
                if (numberOfTops < 1) throw new ArgumentException("'numberOfTops' must be greater than or equal to 1.");

                // Digit count is floor(log10(n)) + 1. For example, n = 9 gives 1 digit
                // ("...Part3"), n = 12 gives 2 ("...Part03"), and n = 100 gives 3 ("...Part003").
                int numberOfDigits = (int)Math.Log10(numberOfTops) + 1;
                string zeroPaddedNo = sequenceNo.ToString("d" + numberOfDigits.ToString());
                string filename = DIVIDED_FILE_NAME_FORMAT.Replace("{zeroPaddedNo}", zeroPaddedNo);
                return Path.Combine(directoryPath, filename);
            }

            protected abstract IEnumerable<string> GetTopTexts();
            protected abstract void MakeDividedFile(string newFilePath, string content);
        }

        private abstract class OriginalTextFileDivider : OriginalFileDivider
        {
            public OriginalTextFileDivider(string originalFilePath, Encoding mainFileEncoding) : base(originalFilePath, mainFileEncoding)
            { }
            
            /// <summary>
            /// Text pieces are written with the main encoding; for the CSV formats this keeps each
            /// piece in the code page the user chose.
            /// </summary>
            protected override void MakeDividedFile(string newFilePath, string content)
            {
                File.WriteAllText(newFilePath, content, mainFileEncoding);
            }
        }

        /// <summary>
        /// Shared logic for zip uploads. It extracts the archive, finds the single main file, and
        /// packs each top group into its own uncompressed zip, together with only the accessory
        /// files that group refers to.
        /// </summary>
        private abstract class OriginalZipFileDivider : OriginalFileDivider
        {
            public string ExtractDirectoryPath { get; protected set; }
            public IEnumerable<string> ExtractedFilePaths { get; protected set; }


            /// <summary>
            /// Encoding for entry names inside the archives, both when reading the upload and when
            /// writing pieces.
            /// </summary>
            private readonly Encoding localEncoding;
            private readonly ConnectionManager connectionManager;
            protected readonly AutoGenerateBiz biz;


            public OriginalZipFileDivider(string originalFilePath, Encoding mainFileEncoding, Encoding localEncoding, ConnectionManager connectionManager, AutoGenerateBiz biz) : base(originalFilePath, mainFileEncoding)
            {
                this.localEncoding = localEncoding;
                this.connectionManager = connectionManager;
                this.biz = biz;
            }
           

            /// <summary>
            /// Extraction must happen first, because GetMainFilePath and GetAccessoryFilePaths
            /// search ExtractedFilePaths.
            /// </summary>
            public override void Execute()
            {
                ExtractOriginalFile();
                base.Execute();
            }

            protected void ExtractOriginalFile()
            {
                // The zip library opens the archive using localEncoding to decode entry names.
                using (var zipFile = new ZipFile(originalFilePath, localEncoding))
                {
                    ExtractDirectoryPath = Path.Combine(directoryPath, ORIGINAL_FILE_EXTRACT_DIRECTORY_NAME);
                    // A trailing separator is added to the root so the prefix test cannot match a
                    // sibling folder. For example, "...\autoGenerateFileExtractX\a" does not start
                    // with "...\autoGenerateFileExtract\".
                    string extractRootPath = Path.GetFullPath(ExtractDirectoryPath)
                        .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                    foreach (var zipEntry in zipFile)
                    {
                        string entryFullPath = Path.GetFullPath(Path.Combine(ExtractDirectoryPath, zipEntry.FileName));
                        // Every entry is checked before anything is written, so one entry
                        // resolving outside the extraction folder, for example through "..\"
                        // segments, stops the whole extraction with an IOException.
                        if (!entryFullPath.StartsWith(extractRootPath, StringComparison.OrdinalIgnoreCase))
                            throw new IOException("The entry is outside the extract directory: " + zipEntry.FileName);
                    }
                    // Existing files from an earlier extraction in the same session are
                    // overwritten without prompting.
                    zipFile.ExtractAll(ExtractDirectoryPath, ExtractExistingFileAction.OverwriteSilently);
                    // Paths are built from entry names, which may contain subfolders; directory
                    // entries are included as well. ToArray fixes the list before the archive is
                    // disposed.
                    ExtractedFilePaths = zipFile
                        .Select(zipEntry => Path.Combine(ExtractDirectoryPath, zipEntry.FileName))
                        .ToArray();
                }    
            }

            /// <summary>
            /// Each piece zip holds the group's main text under the main file's bare name, plus the
            /// accessory files it refers to, all placed at the archive root.
            /// </summary>
            protected override void MakeDividedFile(string newFilePath, string content)
            {
                using (var dividedZipFile = new ZipFile(localEncoding))
                {
                    // Entries are stored without compression.
                    dividedZipFile.CompressionLevel = CompressionLevel.None;

                    string mainFileName = Path.GetFileName(GetMainFilePath());
                    // The main text is encoded with mainFileEncoding, which matches how the
                    // unifier decodes it again.
                    dividedZipFile.AddEntry(mainFileName, content, mainFileEncoding);
                    
                    IEnumerable<string> accessoryFilePaths = GetAccessoryFilePaths(content);
                    if (accessoryFilePaths.Any())
                        dividedZipFile.AddFiles(accessoryFilePaths, string.Empty);

                    dividedZipFile.Save(newFilePath);
                }
            }

            /// <summary>
            /// Returns extracted files, other than the main file, whose bare name appears among the
            /// names the group refers to. Matching is by file name only, so a referenced name
            /// matches an extracted file in any subfolder.
            /// </summary>
            protected IEnumerable<string> GetAccessoryFilePaths(string content)
            {
                string mainFilePath = GetMainFilePath();
                var filePathsWithoutMainFilePath = ExtractedFilePaths.Where(filePath => filePath != mainFilePath);
                IEnumerable<string> specifiedAccessoryFileNames = GetSpecifiedAccessoryFileNames(content);
                return filePathsWithoutMainFilePath.Where(filePath => specifiedAccessoryFileNames.Contains(Path.GetFileName(filePath)));
            }

            /// <summary>
            /// Collects file names referenced by one top group. Sources are the PDF name, the
            /// notice image, external documents, sheet references of type "ADD", and the values of
            /// clusters whose defined type is file-based. Empty values are skipped, and the HashSet
            /// removes duplicates.
            /// </summary>
            protected IEnumerable<string> GetSpecifiedAccessoryFileNames(string content)
            {
                var accessoryFileNames = new HashSet<string>();

                var xTop = GetXTop(content);
                var xPdfFileName = xTop.Element("pdfFileName");
                if (xPdfFileName != null && !string.IsNullOrEmpty(xPdfFileName.Value))
                {
                    string pdfFileName = xPdfFileName.Value;
                    accessoryFileNames.Add(pdfFileName);
                }

                var xNotice = xTop.Element("notice");
                if (xNotice != null && !string.IsNullOrEmpty(xNotice.Value))
                {
                    var xImageFileName = xNotice.Element("imageFileName");
                    if (xImageFileName != null && !string.IsNullOrEmpty(xImageFileName.Value))
                    {
                        string imageFileName = xImageFileName.Value;
                        accessoryFileNames.Add(imageFileName);
                    }
                }

                var xDocuments = xTop.Element("documents");
                if (xDocuments != null)
                {
                    foreach (var xDocument in xDocuments.Elements("document"))
                    {
                        var xDocumentSaveType = xDocument.Element("documentSaveType");
                        string isInternalSaveDocument = xDocumentSaveType != null && xDocumentSaveType.Value == "1" ? "1" : "0"; // For backwards compatibility

                        // Only documents not stored internally name a file to bundle; a missing
                        // documentSaveType counts as "0" here.
                        if (isInternalSaveDocument == "0")
                        {
                            var xDocumentName = xDocument.Element("documentName");
                            if (xDocumentName != null && !string.IsNullOrEmpty(xDocumentName.Value))
                            {
                                string documentName = xDocumentName.Value;
                                accessoryFileNames.Add(documentName);
                            }
                        }
                    }
                }

                var xSheets = xTop.Element("sheets");
                if (xSheets != null)
                {
                    foreach (var xSheet in xSheets.Elements("sheet"))
                    {
                        // Sheets carry numbered pairs referenceType1/referenceValue1 through
                        // referenceType10/referenceValue10; only pairs whose type is exactly "ADD"
                        // name an accessory file.
                        for (int i = 1; i <= 10; i++)
                        {
                            var xReferenceType = xSheet.Element("referenceType" + i.ToString());
                            if (xReferenceType != null && xReferenceType.Value == "ADD")
                            {
                                var xReferenceValue = xSheet.Element("referenceValue" + i.ToString());
                                if (xReferenceValue != null && !string.IsNullOrEmpty(xReferenceValue.Value))
                                {
                                    string referenceValue = xReferenceValue.Value;
                                    accessoryFileNames.Add(referenceValue);
                                }
                            }
                        }

                        var xClusters = xSheet.Element("clusters");
                        if (xClusters != null)
                        {
                            // defTopId must be present and numeric once a sheet has clusters;
                            // otherwise this line throws.
                            int defTopId = int.Parse(xTop.Element("defTopId").Value);
                            // The definition query runs again for each sheet that has clusters,
                            // and its result is a lazy sequence that is walked again for each
                            // cluster lookup below.
                            var definitionClusters = GetDefinitionClusters(defTopId);
                            // Only clusters whose defined type is one of these four hold a file
                            // name in their value.
                            string[] accessoryFileClusterTypes = new string[] { "FreeText", "Image", "DrawingImage", "FreeDraw" };
                            foreach (var xCluster in xClusters.Elements("cluster"))
                            {
                                int sheetNo = int.Parse(xCluster.Element("sheetNo").Value);
                                int clusterId = int.Parse(xCluster.Element("clusterId").Value);
                                string clusterType 
                                    = definitionClusters.First(c => c.SheetNo == sheetNo && c.ClusterId == clusterId).ClusterType;

                                if (accessoryFileClusterTypes.Contains(clusterType))
                                {
                                    var xValue = xCluster.Element("value");
                                    if (xValue != null && !string.IsNullOrEmpty(xValue.Value))
                                    {
                                        string value = xValue.Value;
                                        accessoryFileNames.Add(value);
                                    }
                                }
                            }
                        }
                    }
                }

                return accessoryFileNames;
            }

            /// <summary>
            /// Loads every sheet number, cluster id and cluster type defined under the given top
            /// definition, ordered by sheet and then cluster.
            /// </summary>
            protected IEnumerable<Cluster> GetDefinitionClusters(int defTopId)
            {
                using(var command = DbFactory.CreateCommand())
                {
                    command.Connection = connectionManager.GetConnection();
                    command.CommandText =
                    @"
                        SELECT s.def_sheet_no
                             , c.cluster_id
                             , c.cluster_type
                          FROM def_sheet AS s
                               INNER JOIN def_cluster AS c
                                       ON s.def_sheet_id = c.def_sheet_id
                         WHERE s.def_top_id = :def_top_id
                         ORDER BY s.def_sheet_no ASC
                                , c.cluster_id ASC
                    ";
                    command.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));

                    using (var table = CommandUtility.GetDataSet(command).Tables[0])
                    {
                        // The Select is deferred and is enumerated by callers after this method
                        // returns, reading rows from the returned table.
                        var definitionClusters = table.AsEnumerable().Select(dataRow => new Cluster
                        {
                            SheetNo = dataRow.Field<int>("def_sheet_no"),
                            ClusterId = dataRow.Field<int>("cluster_id"),
                            ClusterType = dataRow.Field<string>("cluster_type")
                        });
                        return definitionClusters;
                    }
                }
            }

            /// <summary>
            /// Holds one row of the definition query; GetSpecifiedAccessoryFileNames reads it to
            /// find a cluster's type by sheet number and cluster id.
            /// </summary>
            protected class Cluster
            {
                public int SheetNo { get; set; }
                public int ClusterId { get; set; }
                public string ClusterType { get; set; }
            }


            /// <summary>
            /// Subclasses return the path of the single main file among the extracted files, and
            /// parse one group's text into its top element.
            /// </summary>
            protected abstract string GetMainFilePath();
            protected abstract XElement GetXTop(string content);
            /// <summary>
            /// Raised when more than one extracted file could be the main file; as an IOException
            /// it is handled the same way as other file errors.
            /// </summary>
            protected class MultipleCandidatesException : IOException
            {
                public MultipleCandidatesException(string message) : base(message) { }
            }
        }

        /// <summary>
        /// Splits an XML file into one piece per direct "top" child of the root, each wrapped in
        /// its own new root element.
        /// </summary>
        private class OriginalXmlFileDivider : OriginalTextFileDivider
        {
            public OriginalXmlFileDivider(string originalFilePath, Encoding mainFileEncoding) : base(originalFilePath, mainFileEncoding) { }
            
            protected override IEnumerable<string> GetTopTexts()
            {
                var xRoot = XElement.Load(originalFilePath);
                // Only direct children named "top" are taken; other children of the root do not
                // appear in any piece.
                var topTexts = xRoot.Elements("top")
                    .Select(xTop => new XElement("conmas", xTop))
                    .Select(xConmas => xConmas.ToString());
                return topTexts;
            }
        }

        /// <summary>
        /// Splits a CSV file with the record-type grouping in DividedCsvGenerator, reading it with
        /// the chosen code page.
        /// </summary>
        private class OriginalCsvFileDivider : OriginalTextFileDivider
        {
            public OriginalCsvFileDivider(string originalFilePath, Encoding mainFileEncoding) : base(originalFilePath, mainFileEncoding) { }
            
            protected override IEnumerable<string> GetTopTexts()
            {
                return DividedCsvGenerator.Execute(originalFilePath, mainFileEncoding);
            }
        }

        /// <summary>
        /// Splits a simple-format CSV file with DividedCsvSimpleGenerator, which makes one piece
        /// per body record.
        /// </summary>
        private class OriginalCsvSimpleFileDivider : OriginalTextFileDivider
        {
            public OriginalCsvSimpleFileDivider(string originalFilePath, Encoding mainFileEncoding) : base(originalFilePath, mainFileEncoding) { }
            
            protected override IEnumerable<string> GetTopTexts()
            {
                return DividedCsvSimpleGenerator.Execute(originalFilePath, mainFileEncoding);
            }
        }

        /// <summary>
        /// For zip uploads whose main file is XML; the pieces are split the same way as in
        /// OriginalXmlFileDivider.
        /// </summary>
        private class OriginalXmlZipFileDivider : OriginalZipFileDivider
        {
            public OriginalXmlZipFileDivider(string originalFilePath, Encoding mainFileEncoding, Encoding localEncoding, ConnectionManager connectionManager, AutoGenerateBiz biz) : base(originalFilePath, mainFileEncoding, localEncoding, connectionManager, biz) { }

            protected override IEnumerable<string> GetTopTexts()
            {
                string mainFilePath = GetMainFilePath();

                var xRoot = XElement.Load(mainFilePath);
                var topTexts = xRoot.Elements("top")
                    .Select(xTop => new XElement("conmas", xTop))
                    .Select(xConmas => xConmas.ToString());
                return topTexts;
            }
            
            protected override string GetMainFilePath()
            {
                // The match is on a lowercase ".xml" suffix, compared case-sensitively, so
                // "DATA.XML" does not count; exactly one match is required.
                var xmlFilePaths = ExtractedFilePaths.Where(filePath => filePath.EndsWith(".xml"));
                if (!xmlFilePaths.Any()) throw new FileNotFoundException("The XML file not found.");
                if (xmlFilePaths.Count() > 1) throw new MultipleCandidatesException("The XML file must be unique.");
                return xmlFilePaths.First();
            }

            /// <summary>
            /// Each piece text is a wrapper root around one top, so the top is its first "top"
            /// child.
            /// </summary>
            protected override XElement GetXTop(string content)
            {
                var xConmas = XElement.Parse(content);
                return xConmas.Element("top");
            }
        }

        /// <summary>
        /// For zip uploads whose main file is a CSV in the record-type format.
        /// </summary>
        private class OriginalCsvZipFileDivider : OriginalZipFileDivider
        {
            public OriginalCsvZipFileDivider(string originalFilePath, Encoding mainFileEncoding, Encoding localEncoding, ConnectionManager connectionManager, AutoGenerateBiz biz) : base(originalFilePath, mainFileEncoding, localEncoding, connectionManager, biz) { }

            protected override IEnumerable<string> GetTopTexts()
            {
                string mainFilePath = GetMainFilePath();
                return DividedCsvGenerator.Execute(mainFilePath, mainFileEncoding);
            }

            protected override string GetMainFilePath()
            {
                // Exactly one extracted path must end in lowercase ".csv"; zero matches throws
                // FileNotFoundException and more than one throws MultipleCandidatesException.
                var csvFilePaths = ExtractedFilePaths.Where(filePath => filePath.EndsWith(".csv"));
                if (!csvFilePaths.Any()) throw new FileNotFoundException("The CSV file not found.");
                if (csvFilePaths.Count() > 1) throw new MultipleCandidatesException("The CSV file must be unique.");
                return csvFilePaths.First();
            }

            /// <summary>
            /// Converts one group's CSV text into XML so the accessory search can run on it. The
            /// business object consumes the CSV and fills the working elements, and the elements
            /// still pending at the end are attached here.
            /// </summary>
            protected override XElement GetXTop(string content)
            {
                // XmlInfo for Conmas upload
                string xmlText = @"<?xml version=""1.0"" encoding=""UTF-8"" standalone=""yes""?><conmas />";
                var xConmas = XElement.Parse(xmlText);

                // The text is encoded and then decoded again with the same encoding, only to get a
                // reader that the converter can consume.
                var bytes = mainFileEncoding.GetBytes(content);
                using (var memoryStream = new MemoryStream(bytes))
                using (var reader = new StreamReader(memoryStream, mainFileEncoding))
                {
                    XElement xTop = new XElement("top");
                    XElement xDocument = new XElement("document");
                    XElement xSchedule = new XElement("schedule");
                    XElement xSheet = new XElement("sheet");
                    XElement xCluster = new XElement("cluster");
                    XElement xNotice = new XElement("notice");
                    XElement xGrammar = new XElement("cluster");

                    // null反映
                    while (reader.Peek() > -1)
                    {
                        // Called repeatedly until the reader is empty; the loop can end only when
                        // the calls have consumed all of the input.
                        biz.ConvertCsvToXml(
                            null, ref xConmas, ref xTop, ref xDocument, ref xSchedule
                            , ref xSheet, ref xCluster, ref xNotice, ref xGrammar, reader);
                    }

                    // sheetにclusterとgrammarを追加
                    if (xCluster.Element("sheetNo") != null) xSheet.Element("clusters").Add(xCluster);
                    // The last cluster and grammar are still pending when input ends, so they are
                    // attached here; this assumes the sheet already has "clusters" and "grammars"
                    // children.
                    if (xGrammar.Element("sheetNo") != null) xSheet.Element("grammars").Add(xGrammar);

                    // topにsheetを追加
                    if (xSheet.Element("sheetNo") != null) xTop.Element("sheets").Add(xSheet);

                    // topにdocumentsを追加
                    if (xDocument.Element("documentName") != null)
                    {
                        // The documents and schedules containers are created only when needed, so
                        // a group without them gets no empty element.
                        if (xTop.Element("documents") == null) xTop.Add(new XElement("documents"));
                        xTop.Element("documents").Add(xDocument);
                    }

                    // topにschedulesを追加
                    if (xSchedule.Element("taskId") != null)
                    {
                        if (xTop.Element("schedules") == null) xTop.Add(new XElement("schedules"));
                        xTop.Element("schedules").Add(xSchedule);
                    }

                    // xmlにタグ出力を追加
                    if (xTop.Element("defTopId") != null) // アップロードされた可能性があるかどうかを判定
                    {
                        // The notice is attached only when it has child elements, so an empty
                        // notice leaves no tag.
                        if (xNotice.HasElements) // 通知を含むとき限定
                        {
                            xTop.Add(xNotice);
                        }
                        // The top is added to the root only when it has a defTopId.
                        xConmas.Add(xTop);
                    }

                    // Returns the root's first "top" child.
                    return xConmas.Element("top");
                }
            }
        }

        /// <summary>
        /// For zip uploads whose main file is a simple-format CSV; its conversion has no pending
        /// elements to attach afterwards.
        /// </summary>
        private class OriginalCsvZipSimpleFileDivider : OriginalZipFileDivider
        {
            public OriginalCsvZipSimpleFileDivider(string originalFilePath, Encoding mainFileEncoding, Encoding localEncoding, ConnectionManager connectionManager, AutoGenerateBiz biz) : base(originalFilePath, mainFileEncoding, localEncoding, connectionManager, biz) { }

            protected override IEnumerable<string> GetTopTexts()
            {
                string mainFilePath = GetMainFilePath();
                return DividedCsvSimpleGenerator.Execute(mainFilePath, mainFileEncoding);
            }

            protected override string GetMainFilePath()
            {
                var csvFilePaths = ExtractedFilePaths.Where(filePath => filePath.EndsWith(".csv"));
                if (!csvFilePaths.Any()) throw new FileNotFoundException("The CSV(Simple) file not found.");
                if (csvFilePaths.Count() > 1) throw new MultipleCandidatesException("The CSV(Simple) file must be unique.");
                return csvFilePaths.First();
            }

            protected override XElement GetXTop(string content)
            {
                // XmlInfo for Conmas upload
                string xmlText = @"<?xml version=""1.0"" encoding=""UTF-8"" standalone=""yes""?><conmas />";
                var xConmas = XElement.Parse(xmlText);

                var bytes = mainFileEncoding.GetBytes(content);
                using (var memoryStream = new MemoryStream(bytes))
                using (var reader = new StreamReader(memoryStream, mainFileEncoding))
                {
                    XElement xTop = new XElement("top");
                    string folderNo = null;
                    string fileName = null;
                    List<ClusterData> clusters = null;

                    // null反映
                    while (reader.Peek() > -1)
                    {
                        // folderNo, fileName and clusters are carried between calls by reference,
                        // so state from one line can carry over to the next.
                        biz.ConvertCsvSimpleToXml(
                            null, ref xConmas, ref xTop, reader, ref folderNo, ref fileName, ref clusters);
                    }
                    // The top is added to the root whatever was parsed.
                    xConmas.Add(xTop);
                    return xConmas.Element("top");
                }
            }
        }

        /// <summary>
        /// Thrown by both record parsers for a line with no known record prefix; the
        /// IsFollowingLine methods catch it to treat such a line as the continuation of the
        /// previous record.
        /// </summary>
        private class InvalidRecordException : Exception
        {
            public InvalidRecordException(string message) : base(message)
            { }
        }

        /// <summary>
        /// Splits a record-type CSV into groups, one per top record. Characters are gathered into
        /// lines, lines into records, and records into groups. Each line keeps its line break, so
        /// joining the groups gives back the input exactly.
        /// </summary>
        private static class DividedCsvGenerator
        {
            public static IEnumerable<string> Execute(string originalFilePath, Encoding encoding)
            {
                using (var reader = new StreamReader(originalFilePath, encoding))
                {
                    StringBuilder characterBuffer = new StringBuilder();
                    List<string> lines = new List<string>();
                    List<string> records = new List<string>();
                    List<string> dividedTexts = new List<string>();

                    // A line is closed only when the first character of the following line
                    // arrives. That is when the checks run, and then that character starts the new
                    // buffer.
                    while (reader.Peek() >= 0)
                    {
                        char readingChar = (char)reader.Read();
                        if (IsOnNextLine(readingChar, characterBuffer))
                        {
                            BufferToLine(characterBuffer, lines);
                            if (IsOnNextRecord(lines))
                            {
                                LinesToRecord(lines, records);
                                if (IsOnNextRepTop(records))
                                {
                                    RecordsToRepTop(records, dividedTexts);
                                }
                            }
                        }
                        characterBuffer.Append(readingChar);
                    }
                    // The last line has no following character, so it is flushed here; the
                    // remaining lines and records then form the final record and group without any
                    // further checks.
                    if (characterBuffer.Length > 0)
                    {
                        BufferToLine(characterBuffer, lines);
                        if (IsOnNextRecord(lines))
                        {
                            LinesToRecord(lines, records);
                            if (IsOnNextRepTop(records))
                            {
                                RecordsToRepTop(records, dividedTexts);
                            }
                        }
                        LinesToRecord(lines, records, true);
                        RecordsToRepTop(records, dividedTexts, true);
                    }

                    return dividedTexts;
                }
            }

            /// <summary>
            /// True when the buffer ends in "\r" or "\n" and the new character does not complete a
            /// "\r\n" pair. For "a\r\nb", the "\n" joins the first line and the break happens at
            /// "b".
            /// </summary>
            private static bool IsOnNextLine(char readingChar, StringBuilder buffer)
            {
                if (buffer.Length == 0) return false;

                int lastCharIndex = buffer.Length - 1;
                var lastChar = buffer[lastCharIndex];
                bool isOnCarriageReturnOrNewLine = lastChar == '\r' || lastChar == '\n';
                bool isFollowingNewLineOfCRLF = lastChar == '\r' && readingChar == '\n';

                return isOnCarriageReturnOrNewLine && !isFollowingNewLineOfCRLF;
            }

            private static void BufferToLine(StringBuilder buffer, IList<string> lines)
            {
                lines.Add(buffer.ToString());
                buffer.Clear();
            }

            /// <summary>
            /// With two or more lines, a newest line that starts a known record means all earlier
            /// lines form one finished record. A single line has nothing before it to close.
            /// </summary>
            private static bool IsOnNextRecord(IList<string> lines)
            {
                if (lines.Count == 1) return false;

                return !IsFollowingLine(lines.Last());
            }

            /// <summary>
            /// A line counts as following when it matches none of the record prefixes. This is how
            /// a line break inside a field keeps the field's text in the same record.
            /// </summary>
            private static bool IsFollowingLine(string line)
            {
                try
                {
                    RecordParser.GetRecordTypeOf(line);
                    return false;
                }
                catch (InvalidRecordException)
                {
                    return true;
                }
                catch (Exception)
                {
                    throw;
                }
            }
            
            /// <summary>
            /// Moves all lines except the newest into one record, because the newest starts the
            /// next record; when isLast is set, all lines are moved.
            /// </summary>
            private static void LinesToRecord(IList<string> lines, IList<string> records, bool isLast = false)
            {
                int linesLength = isLast ? lines.Count : lines.Count - 1;
                IEnumerable<string> linesOfRecord = lines.Take(linesLength);
                records.Add(string.Concat(linesOfRecord));
                for (int i = 0; i < linesLength; i++) lines.RemoveAt(0);
            }

            /// <summary>
            /// A new group starts when the newest record is a top record and at least two
            /// non-header records exist, so the first top in the file never closes an empty group.
            /// </summary>
            private static bool IsOnNextRepTop(IList<string> records)
            {
                var recordsButHeaders = records.Where(record => !RecordParser.IsHeader(record));
                if (recordsButHeaders.Count() == 1) return false;

                return RecordParser.IsTop(records.Last());
            }

            /// <summary>
            /// Normally cuts records up to the last non-header before the newest one, so any
            /// headers just before the new top go with that top.
            /// </summary>
            private static void RecordsToRepTop(IList<string> records, IList<string> repTops, bool isLast = false)
            {
                int recordsLength = isLast ? records.Count : GetLengthOfTargetTopRecords(records);
                IEnumerable<string> recordsInTheTarget = records.Take(recordsLength);
                repTops.Add(string.Concat(recordsInTheTarget));
                for (int i = 0; i < recordsLength; i++) records.RemoveAt(0);
            }
            
            /// <summary>
            /// For example, [H, T1, S, C, H, T2] gives 4: the scan back from the second H finds C
            /// at index 3, so [H, T1, S, C] form a group and [H, T2] remain.
            /// </summary>
            private static int GetLengthOfTargetTopRecords(IList<string> records)
            {
                IEnumerable<string> recordsButTop = records.Take(records.Count - 1);
                
                // This method must be called with the condition that the set of 'records' includes records besides headers, so that the loop returns.
                for (int i = recordsButTop.Count() - 1; i >= 0; i--)
                {
                    string record = recordsButTop.ElementAt(i);
                    if (!RecordParser.IsHeader(record))
                        return i + 1;
                }
                throw new ArgumentException("'records' have no records except headers.");
            }


            /// <summary>
            /// Recognizes record types by their first field, which may be quoted or unquoted, for
            /// example "\"T\"," or "T,".
            /// </summary>
            private static class RecordParser
            {
                private static readonly string[] headerStarters = { "\"H\",", "H," };
                private static readonly string[] topStarters = { "\"T\",", "T," };
                private static readonly string[] sheetStarters = { "\"S\",", "S," };
                private static readonly string[] clusterStarters = { "\"C\",", "C," };
                private static readonly string[] documentStarters = { "\"D\",", "D," };
                private static readonly string[] scheduleStarters = { "\"P\",", "P," };
                private static readonly string[] messageStarters = { "\"M\",", "M," };
                private static readonly string[] voiceStarters = { "\"V\",", "V," };

                public enum RecordType { Header, Top, Sheet, Cluster, Document, Schedule, Message, Voice }

                /// <summary>
                /// Checks the prefixes in a fixed order and throws InvalidRecordException when none
                /// match.
                /// </summary>
                public static RecordType GetRecordTypeOf(string text)
                {
                    if (IsHeader(text)) return RecordType.Header;
                    else if (IsTop(text)) return RecordType.Top;
                    else if (IsSheet(text)) return RecordType.Sheet;
                    else if (IsCluster(text)) return RecordType.Cluster;
                    else if (IsDocument(text)) return RecordType.Document;
                    else if (IsSchedule(text)) return RecordType.Schedule;
                    else if (IsMessage(text)) return RecordType.Message;
                    else if (IsVoice(text)) return RecordType.Voice;
                    else throw new InvalidRecordException(text);
                }

                public static bool IsHeader(string text)
                {
                    return headerStarters.Any(starter => text.StartsWith(starter));
                }

                public static bool IsTop(string text)
                {
                    return topStarters.Any(starter => text.StartsWith(starter));
                }

                public static bool IsSheet(string text)
                {
                    return sheetStarters.Any(starter => text.StartsWith(starter));
                }

                public static bool IsCluster(string text)
                {
                    return clusterStarters.Any(starter => text.StartsWith(starter));
                }

                public static bool IsDocument(string text)
                {
                    return documentStarters.Any(starter => text.StartsWith(starter));
                }

                public static bool IsSchedule(string text)
                {
                    return scheduleStarters.Any(starter => text.StartsWith(starter));
                }

                public static bool IsMessage(string text)
                {
                    return messageStarters.Any(starter => text.StartsWith(starter));
                }

                public static bool IsVoice(string text)
                {
                    return voiceStarters.Any(starter => text.StartsWith(starter));
                }
            }
        }

        /// <summary>
        /// Splits a simple-format CSV: each header record and the body records after it become one
        /// piece per body, each piece made of the header followed by that body.
        /// </summary>
        private static class DividedCsvSimpleGenerator
        {
            public static IEnumerable<string> Execute(string originalFilePath, Encoding encoding)
            {
                using (var reader = new StreamReader(originalFilePath, encoding))
                {
                    StringBuilder characterBuffer = new StringBuilder();
                    List<string> lines = new List<string>();
                    List<string> records = new List<string>();
                    List<string> dividedTexts = new List<string>();

                    // Line and record splitting work as in DividedCsvGenerator; only the grouping
                    // rule differs.
                    while (reader.Peek() >= 0)
                    {
                        char readingChar = (char)reader.Read();
                        if (IsOnNextLine(readingChar, characterBuffer))
                        {
                            BufferToLine(characterBuffer, lines);
                            if (IsOnNextRecord(lines))
                            {
                                LinesToRecord(lines, records);
                                if (IsOnNextHeader(records))
                                {
                                    RecordsToRepTops(records, dividedTexts);
                                }
                            }
                        }
                        characterBuffer.Append(readingChar);
                    }
                    if (characterBuffer.Length > 0)
                    {
                        BufferToLine(characterBuffer, lines);
                        if (IsOnNextRecord(lines))
                        {
                            LinesToRecord(lines, records);
                            if (IsOnNextHeader(records))
                            {
                                RecordsToRepTops(records, dividedTexts);
                            }
                        }
                        LinesToRecord(lines, records, true);
                        RecordsToRepTops(records, dividedTexts, true);
                    }

                    return dividedTexts;
                }
            }

            private static bool IsOnNextLine(char readingChar, StringBuilder buffer)
            {
                if (buffer.Length == 0) return false;

                int lastCharIndex = buffer.Length - 1;
                var lastChar = buffer[lastCharIndex];
                bool isOnCarriageReturnOrNewLine = lastChar == '\r' || lastChar == '\n';
                bool isFollowingNewLineOfCRLF = lastChar == '\r' && readingChar == '\n';

                return isOnCarriageReturnOrNewLine && !isFollowingNewLineOfCRLF;
            }

            private static void BufferToLine(StringBuilder buffer, IList<string> lines)
            {
                lines.Add(buffer.ToString());
                buffer.Clear();
            }

            private static bool IsOnNextRecord(IList<string> lines)
            {
                if (lines.Count == 1) return false;

                return !IsFollowingLine(lines.Last());
            }

            private static bool IsFollowingLine(string line)
            {
                try
                {
                    RecordParser.GetRecordTypeOf(line);
                    return false;
                }
                catch (InvalidRecordException)
                {
                    return true;
                }
                catch (Exception)
                {
                    throw;
                }
            }

            private static void LinesToRecord(IList<string> lines, IList<string> records, bool isLast = false)
            {
                int linesLength = isLast ? lines.Count : lines.Count - 1;
                IEnumerable<string> linesOfRecord = lines.Take(linesLength);
                records.Add(string.Concat(linesOfRecord));
                for (int i = 0; i < linesLength; i++) lines.RemoveAt(0);
            }

            /// <summary>
            /// A group ends when a new header record arrives and there is something before it.
            /// </summary>
            private static bool IsOnNextHeader(IList<string> records)
            {
                if (records.Count() == 1) return false;

                return RecordParser.IsHeader(records.Last());
            }

            /// <summary>
            /// For example, [H1, R1, R2, H2] gives two pieces, H1+R1 and H1+R2, and leaves [H2] for
            /// the next group. A header with no bodies gives no piece.
            /// </summary>
            private static void RecordsToRepTops(IList<string> records, IList<string> tops, bool isLast = false)
            {
                int recordsLength = isLast ? records.Count : records.Count - 1;
                IEnumerable<string> recordsInTop = records.Take(recordsLength);
                string header = recordsInTop.First();
                IEnumerable<string> bodies = recordsInTop.Skip(1);
                foreach (var body in bodies)
                {
                    string top = header + body;
                    tops.Add(top);
                }
                for (int i = 0; i < recordsLength; i++) records.RemoveAt(0);
            }


            /// <summary>
            /// The simple format has only two record kinds, header "H" and body "R", each quoted or
            /// unquoted.
            /// </summary>
            private static class RecordParser
            {
                private static readonly string[] headerStarters = { "\"H\",", "H," };
                private static readonly string[] bodyStarters = { "\"R\",", "R," };

                public enum RecordType { Header, Body }

                public static RecordType GetRecordTypeOf(string text)
                {
                    if (IsHeader(text)) return RecordType.Header;
                    else if (IsBody(text)) return RecordType.Body;
                    else throw new InvalidRecordException(text);
                }

                public static bool IsHeader(string text)
                {
                    return headerStarters.Any(starter => text.StartsWith(starter));
                }

                public static bool IsBody(string text)
                {
                    return bodyStarters.Any(starter => text.StartsWith(starter));
                }
            }
        }
        #endregion


        #region FailedFileUnifier

        /// <summary>
        /// Base for rebuilding one download from the failed pieces; each subclass reads the pieces
        /// in the format the matching divider wrote.
        /// </summary>
        private abstract class FailedFileUnifier
        {
            public FailedFileUnifier(IEnumerable<string> failedDividedFilePaths, Encoding mainFileEncoding)
            {
                this.failedDividedFilePaths = failedDividedFilePaths;
                this.mainFileEncoding = mainFileEncoding;
            }
            
            public abstract ActionResult Generate(string downloadFileName);

            protected readonly IEnumerable<string> failedDividedFilePaths;
            protected readonly Encoding mainFileEncoding;
        }

        /// <summary>
        /// Groups the plain-text unifiers, which read piece files directly with the main encoding.
        /// </summary>
        private abstract class FailedTextFileUnifier : FailedFileUnifier
        {
            public FailedTextFileUnifier(IEnumerable<string> failedDividedFilePaths, Encoding mainFileEncoding) : base(failedDividedFilePaths, mainFileEncoding) { }

        }

        /// <summary>
        /// Merges failed zip pieces into one uncompressed zip. It combines their main texts into a
        /// single main entry and adds each referenced accessory file once, taken from the original
        /// extraction.
        /// </summary>
        private abstract class FailedZipFileUnifier : FailedFileUnifier
        {
            private readonly Encoding localEncoding;
            private readonly IEnumerable<string> extractedFilePaths;
            private readonly string extension;
            private readonly string defaultMainFileName;


            public FailedZipFileUnifier(IEnumerable<string> failedDividedFilePaths, Encoding mainFileEncoding, Encoding localEncoding, IEnumerable<string> extractedFilePaths, string extension) : base(failedDividedFilePaths, mainFileEncoding)
            {
                this.localEncoding = localEncoding;
                this.extractedFilePaths = extractedFilePaths;
                this.extension = extension;
                // The fallback main entry name, for example "autoGenerateFile.csv", used when no
                // failed piece holds a main entry, as when there are no failures.
                defaultMainFileName = "autoGenerateFile." + extension;
            }


            public override ActionResult Generate(string downloadFileName)
            {
                using (var unifiedFile = new ZipFile(localEncoding))
                {
                    unifiedFile.CompressionLevel = CompressionLevel.None;

                    List<string> failedMainContents = new List<string>();
                    string unifiedMainFileName = defaultMainFileName;
                    List<string> unifiedAccessoryFilePaths = new List<string>();
                    // With no failed pieces the zip still gets a main entry, holding empty text
                    // for CSV or an empty root element for XML.
                    foreach (string failedDividedFilePath in failedDividedFilePaths)
                    {
                        using (var failedDividedZipFile = new ZipFile(failedDividedFilePath, localEncoding))
                        {
                            foreach (ZipEntry dividedZipEntry in failedDividedZipFile.Entries)
                            {
                                // An entry counts as the main file when its name ends with "." and
                                // the extension; the name of the last one read becomes the merged
                                // entry's name.
                                if (dividedZipEntry.FileName.EndsWith("." + extension))
                                {
                                    using (CrcCalculatorStream dividedFilePathStream = dividedZipEntry.OpenReader())
                                    using (StreamReader dividedFilePathStreamReader = new StreamReader(dividedFilePathStream, mainFileEncoding))
                                    {
                                        failedMainContents.Add(dividedFilePathStreamReader.ReadToEnd());
                                        unifiedMainFileName = dividedZipEntry.FileName;
                                    }
                                }
                                else if (extractedFilePaths.Any(filePath => Path.GetFileName(filePath) == dividedZipEntry.FileName)
                                    && !unifiedAccessoryFilePaths.Any(filePath => Path.GetFileName(filePath) == dividedZipEntry.FileName))
                                {
                                    // Accessory files are taken from the extraction folder rather
                                    // than copied out of the piece zip, and the name check above
                                    // keeps only the first file with each name.
                                    string accessoryFilePath = extractedFilePaths.First(filePath => Path.GetFileName(filePath) == dividedZipEntry.FileName);
                                    unifiedAccessoryFilePaths.Add(accessoryFilePath);
                                }
                            }
                        }
                    }

                    // GetMainContent decides how the texts are joined: plain concatenation for
                    // CSV, or re-wrapping the top elements for XML.
                    string unifiedMainContent = GetMainContent(failedMainContents);
                    unifiedFile.AddEntry(unifiedMainFileName, unifiedMainContent, mainFileEncoding);
                    
                    if (unifiedAccessoryFilePaths.Any())
                        unifiedFile.AddFiles(unifiedAccessoryFilePaths, string.Empty);

                    // The download name is percent-encoded before it is passed to the result,
                    // which also receives the zip instance built here.
                    return new ZipFileResult(unifiedFile, RFC3986Uri.EscapeDataString(downloadFileName));
                }
            }

            protected abstract string GetMainContent(IEnumerable<string> mainTexts);
        }

        private class FailedXmlFileUnifier : FailedTextFileUnifier
        {
            public FailedXmlFileUnifier(IEnumerable<string> failedDividedFilePaths) : base(failedDividedFilePaths, Encoding.UTF8) { }
            
            /// <summary>
            /// Reads each failed piece as UTF-8, takes its "top" element, and wraps all of them in
            /// one new root; the result is returned as an XML download.
            /// </summary>
            public override ActionResult Generate(string downloadFileName)
            {
                var conmasTexts = failedDividedFilePaths.Select(filePath => File.ReadAllText(filePath, mainFileEncoding));
                var xTopes= conmasTexts.Select(conmasText => XElement.Parse(conmasText).Element("top"));

                // Top elements that already have a parent are copied into the new root, so the
                // parsed piece documents are left unchanged.
                var root = new XElement($"conmas", xTopes);

                return new XmlResult
                {
                    FileDownloadName = downloadFileName,
                    Data = root.ToString()
                };
            }
        }

        private class FailedCsvFileUnifier : FailedTextFileUnifier
        {
            public FailedCsvFileUnifier(IEnumerable<string> failedDividedFilePaths, Encoding mainFileEncoding) : base(failedDividedFilePaths, mainFileEncoding) { }
            
            /// <summary>
            /// Concatenates the failed CSV pieces in order. Because every piece kept its original
            /// line breaks, the result reads as the matching records of the upload.
            /// </summary>
            public override ActionResult Generate(string downloadFileName)
            {
                var csvTexts = failedDividedFilePaths.Select(filePath => File.ReadAllText(filePath, mainFileEncoding));
                string unifiedCsvText = string.Concat(csvTexts);
                // The code page is passed on as a decimal string, so the download is encoded as
                // the upload was read.
                string encoding = mainFileEncoding.CodePage.ToString();
                return new CsvResult
                {
                    FileDownloadName = downloadFileName,
                    Data = unifiedCsvText,
                    Codepage = encoding
                };
            }
        }

        private class FailedCsvSimpleFileUnifier : FailedTextFileUnifier
        {
            public FailedCsvSimpleFileUnifier(IEnumerable<string> failedDividedFilePaths, Encoding mainFileEncoding) : base(failedDividedFilePaths, mainFileEncoding) { }
            
            /// <summary>
            /// Same merging as FailedCsvFileUnifier; simple pieces repeat their header, so the
            /// merged file has one header before each body.
            /// </summary>
            public override ActionResult Generate(string downloadFileName)
            {
                var csvTexts = failedDividedFilePaths.Select(filePath => File.ReadAllText(filePath, mainFileEncoding));
                string unifiedCsvText = string.Concat(csvTexts);
                string encoding = mainFileEncoding.CodePage.ToString();
                return new CsvResult
                {
                    FileDownloadName = downloadFileName,
                    Data = unifiedCsvText,
                    Codepage = encoding
                };
            }
        }

        /// <summary>
        /// XML main entries are decoded as UTF-8, matching the XML-zip divider, which always writes
        /// UTF-8.
        /// </summary>
        private class FailedXmlZipFileUnifier : FailedZipFileUnifier
        {
            public FailedXmlZipFileUnifier(IEnumerable<string> failedDividedFilePaths, Encoding localEncoding, IEnumerable<string> extractedFilePaths) : base(failedDividedFilePaths, Encoding.UTF8, localEncoding, extractedFilePaths, "xml") { }

            protected override string GetMainContent(IEnumerable<string> mainTexts)
            {
                // Each piece's main text is a root holding one top; the tops are gathered under a
                // new root in the order of the failed pieces.
                var xTopes = mainTexts.Select(t => XElement.Parse(t).Element("top"));
                var xConmas = new XElement("conmas", xTopes);
                return xConmas.ToString();
            }
        }

        /// <summary>
        /// CSV pieces are joined by plain concatenation, since each one keeps its line breaks.
        /// </summary>
        private class FailedCsvZipFileUnifier : FailedZipFileUnifier
        {
            public FailedCsvZipFileUnifier(IEnumerable<string> failedDividedFilePaths, Encoding mainFileEncoding, Encoding localEncoding, IEnumerable<string> extractedFilePaths) : base(failedDividedFilePaths, mainFileEncoding, localEncoding, extractedFilePaths, "csv") { }

            protected override string GetMainContent(IEnumerable<string> mainTexts)
            {
                return string.Concat(mainTexts);
            }
        }

        private class FailedCsvZipSimpleFileUnifier : FailedZipFileUnifier
        {
            public FailedCsvZipSimpleFileUnifier(IEnumerable<string> failedDividedFilePaths, Encoding mainFileEncoding, Encoding localEncoding, IEnumerable<string> extractedFilePaths) : base(failedDividedFilePaths, mainFileEncoding, localEncoding, extractedFilePaths, "csv") { }

            /// <summary>
            /// Simple CSV pieces each carry their header, so simple concatenation keeps every body
            /// record next to its header.
            /// </summary>
            protected override string GetMainContent(IEnumerable<string> mainTexts)
            {
                return string.Concat(mainTexts);
            }
        }

        #endregion
    }
}
