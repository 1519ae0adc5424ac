using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using Ionic.Zip;
using Wellarix.BrilaTra.Common;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Util
{
    /// <summary>
    /// 帳票出力ファイル作成クラス(サーバー側)
    /// 出力先は mst_common OUTPUT_SETTING/BASE_FOLDER(未設定なら ClientSettings\output\)、
    /// 出力する種類は OUTPUT_SETTING の PDF / CSV / XML が "true" のものです。
    /// </summary>
    public class ReportWriter
    {
        /// <summary>
        /// 出力設定(mst_common OUTPUT_SETTING の com_name)
        /// </summary>
        public enum OutputSetting
        {
            /// <summary>出力先フォルダ</summary>
            BASE_FOLDER,
            /// <summary>完了時出力</summary>
            FINISH,
            /// <summary>作成(編集)時出力</summary>
            EDIT,
            /// <summary>受信XMLの一時保存</summary>
            TMP_XML,
            /// <summary>PDF出力</summary>
            PDF,
            /// <summary>CSV出力</summary>
            CSV,
            /// <summary>XML出力</summary>
            XML,
        }

        private readonly ConnectionManager cm;
        private readonly List<string> downloadPathList = new List<string>();

        public ReportWriter(ConnectionManager cm)
        {
            this.cm = cm;
        }

        /// <summary>帳票出力先フォルダ</summary>
        public string BaseFolder { get; set; } = string.Empty;
        /// <summary>ダウンロード時のファイル名(拡張子なし)</summary>
        public string BaseFile { get; set; } = string.Empty;
        /// <summary>帳票出力元基本ファイル名称(出力先フォルダ + ファイル名、拡張子なし)</summary>
        public string FileNameBase { get; set; } = string.Empty;
        /// <summary>PDFの出力先(出力していなければ null)</summary>
        public string PdfDownLoadPath { get; set; }
        /// <summary>言語</summary>
        public string Locale { get; set; }
        /// <summary>ユーザID</summary>
        public string UserId { get; set; }
        /// <summary>CSVの日付書式(空なら入力値のまま)</summary>
        public string DateFormat { get; set; }
        /// <summary>CSVのヘッダ行を出力するか</summary>
        public bool WithHeader { get; set; } = true;
        /// <summary>完了時にソート帳票を作成する設定</summary>
        public bool isAutoCreateSortedReport { get; set; }
        /// <summary>WriteCsv の結果(画像を含むときは null)</summary>
        public byte[] CsvBinary { get; private set; }
        /// <summary>WriteCsv の結果(画像を含むとき: CSV と画像の zip)</summary>
        public ZipFile CsvZipFile { get; private set; }

        /// <summary>
        /// 出力設定値を取得します(未登録は空文字)。
        /// </summary>
        /// <param name="setting">設定</param>
        /// <param name="useLocale">Locale の行を読むか</param>
        public string GetOutPutSetting(OutputSetting setting, bool useLocale = true)
        {
            return ConMasUtility.GetMstCommonValue(cm, "OUTPUT_SETTING", setting.ToString(), useLocale ? Locale ?? string.Empty : string.Empty);
        }

        /// <summary>
        /// 帳票の出力先とファイル名を決めます。
        /// </summary>
        /// <param name="repTopId">帳票ID</param>
        /// <param name="isCreateFolder">出力先フォルダを作成するか</param>
        public void SetBaseSetting(int repTopId, bool isCreateFolder)
        {
            BaseFolder = GetOutPutSetting(OutputSetting.BASE_FOLDER, false);
            if (string.IsNullOrEmpty(BaseFolder)) BaseFolder = ConfigurationManager.AppSettings["ClientSettings"] + @"output\";
            if (!BaseFolder.EndsWith(@"\") && !BaseFolder.EndsWith("/")) BaseFolder += @"\";
            string repTopName = Convert.ToString(Scalar("SELECT rep_top_name FROM rep_top WHERE rep_top_id = :rep_top_id", repTopId));
            BaseFile = ReportUtils.ReplaceProhibition(string.IsNullOrEmpty(repTopName) ? "report" : repTopName);
            FileNameBase = BaseFolder + string.Format("{0}_{1}", repTopId, BaseFile);
            if (isCreateFolder) Directory.CreateDirectory(BaseFolder);
        }

        /// <summary>
        /// 帳票の出力ファイル(PDF / CSV / XML の設定が "true" のもの)を出力先に書きます。
        /// 帳票の出力区分(完了時 finish_output、作成時 edit_output)が 0 なら何も書きません。
        /// </summary>
        public void OutputAllFile(int repTopId, bool isComplete = true)
        {
            downloadPathList.Clear();
            PdfDownLoadPath = null;
            object output = Scalar(string.Format("SELECT {0} FROM rep_top WHERE rep_top_id = :rep_top_id", isComplete ? "finish_output" : "edit_output"), repTopId);
            if (output != null && output != DBNull.Value && Convert.ToInt32(output) == 0) return;

            SetBaseSetting(repTopId, true);
            if (IsOn(OutputSetting.PDF))
            {
                using (var pdfEditor = new PdfEditor(repTopId, cm, Locale, UserId))
                {
                    pdfEditor.EditPdfFull(false);
                    PdfDownLoadPath = FileNameBase + ".pdf";
                    File.Copy(pdfEditor.GetTempFilePath(), PdfDownLoadPath, true);
                    downloadPathList.Add(PdfDownLoadPath);
                }
            }
            if (IsOn(OutputSetting.CSV))
            {
                WriteCsv(repTopId, true);
                string path = FileNameBase + (CsvZipFile != null ? ".zip" : ".csv");
                if (CsvZipFile != null) CsvZipFile.Save(path);
                else File.WriteAllBytes(path, CsvBinary);
                downloadPathList.Add(path);
            }
            if (IsOn(OutputSetting.XML))
            {
                string path = FileNameBase + ".xml";
                File.WriteAllText(path, Convert.ToString(Scalar("SELECT xml_data FROM rep_top WHERE rep_top_id = :rep_top_id", repTopId)), Encoding.UTF8);
                downloadPathList.Add(path);
            }
        }

        /// <summary>
        /// 帳票のクラスター値をCSVにします(1行1クラスター)。画像を含める指定で画像クラスターがあれば、CSVと画像の zip にします。
        /// </summary>
        public void WriteCsv(int repTopId, bool withImage)
        {
            if (string.IsNullOrEmpty(BaseFile)) SetBaseSetting(repTopId, false);
            CsvBinary = null;
            CsvZipFile = null;
            var csv = new StringBuilder();
            var images = new List<KeyValuePair<string, byte[]>>();
            if (WithHeader) csv.AppendLine("sheetNo,clusterId,clusterName,clusterType,value,displayValue");
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = @"SELECT s.rep_sheet_no, c.cluster_id, c.cluster_name, c.cluster_type, c.input_value, c.display_value, c.image_file
                    FROM rep_sheet s JOIN rep_cluster c ON c.rep_sheet_id = s.rep_sheet_id
                    WHERE s.rep_top_id = :rep_top_id ORDER BY s.rep_sheet_no, c.cluster_id";
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        string type = Convert.ToString(row["cluster_type"]);
                        string value = Convert.ToString(row["input_value"]);
                        DateTime date;
                        if (!string.IsNullOrEmpty(DateFormat) && type.IndexOf("Date", StringComparison.OrdinalIgnoreCase) >= 0 && DateTime.TryParse(value, out date))
                            value = date.ToString(DateFormat);
                        if (withImage && row["image_file"] is byte[] image && image.Length > 0)
                        {
                            value = string.Format("{0}_{1}_{2}.jpg", repTopId, row["rep_sheet_no"], row["cluster_id"]);
                            images.Add(new KeyValuePair<string, byte[]>(value, image));
                        }
                        csv.AppendLine(string.Join(",", new[] { Convert.ToString(row["rep_sheet_no"]), Convert.ToString(row["cluster_id"]),
                            Convert.ToString(row["cluster_name"]), type, value, Convert.ToString(row["display_value"]) }.Select(Quote)));
                    }
                }
            }
            var bom = Encoding.UTF8.GetPreamble();
            CsvBinary = bom.Concat(Encoding.UTF8.GetBytes(csv.ToString())).ToArray();
            if (images.Count > 0)
            {
                CsvZipFile = new ZipFile(Encoding.UTF8);
                CsvZipFile.AddEntry(BaseFile + ".csv", CsvBinary);
                foreach (var image in images) CsvZipFile.AddEntry(image.Key, image.Value);
                CsvBinary = null;
            }
        }

        /// <summary>
        /// OutputAllFile で書いたファイルの一覧
        /// </summary>
        public List<string> GetDownloadPathList()
        {
            return new List<string>(downloadPathList);
        }

        /// <summary>
        /// OutputAllFile で書いたファイルを削除します。
        /// </summary>
        public void DeleteAllDownLoadFile()
        {
            foreach (var path in downloadPathList.Where(File.Exists)) File.Delete(path);
            downloadPathList.Clear();
            PdfDownLoadPath = null;
        }

        private bool IsOn(OutputSetting setting)
        {
            return GetOutPutSetting(setting, false) == "true";
        }

        private static string Quote(string value)
        {
            return "\"" + (value ?? string.Empty).Replace("\"", "\"\"") + "\"";
        }

        private object Scalar(string sql, int repTopId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = sql;
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
                if (command.Connection.State != ConnectionState.Open) command.Connection.Open();
                return command.ExecuteScalar();
            }
        }
    }
}
