using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Util
{
    public partial class ConMasUtility
    {
        /// <summary>
        /// ユーザーの所属グループ(利用期間内)を取得します。
        /// </summary>
        /// <param name="command">コマンド</param>
        /// <param name="userId">ユーザーID</param>
        /// <returns>group_id 列の一覧</returns>
        public static DataTable GetGroupAffiation(DbCommand command, string userId)
        {
            command.Parameters.Clear();
            command.CommandText = @"
                SELECT group_id
                  FROM mst_group_affiation
                 WHERE user_id = :user_id
                   AND (use_start_time IS NULL OR use_start_time <= now())
                   AND (use_end_time IS NULL OR use_end_time >= now())
                 ORDER BY group_id";
            command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
            return CommandUtility.GetDataSet(command).Tables[0];
        }

        /// <summary>
        /// 帳票の厳密ロック設定(mst_common LOCK_SETTING/REPORT_STRICT_LOCK が "1")かどうか。
        /// 厳密ロックのときは他ユーザのロックを解除せずにロックします。
        /// </summary>
        public bool IsReportStrictLock()
        {
            return GetMstCommonValue("LOCK_SETTING", "REPORT_STRICT_LOCK") == "1";
        }

        /// <summary>
        /// ClientSettings 配下のフォルダにテキストファイルを書き出します(フォルダがなければ作成)。
        /// 調査用(investigation)や連携ファイルの出力に使います。
        /// </summary>
        /// <param name="folderName">ClientSettings からの相対フォルダ</param>
        /// <param name="fileName">ファイル名</param>
        /// <param name="contents">内容</param>
        public static void WriteOtherFolder(string folderName, string fileName, string contents)
        {
            string folder = ConfigurationManager.AppSettings["ClientSettings"] + folderName;
            if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);
            File.WriteAllText(folder + "\\" + fileName, contents ?? string.Empty);
        }

        /// <summary>
        /// ピン貼り/テーブル帳票の連携ファイル(interface\reporttable\pool\{type}_{id}.xml)を出力します。
        /// 定義(def)の変更ではテーブル作成、帳票(rep)の変更では行の追加を後続の連携処理に渡します。
        /// </summary>
        /// <param name="topId">定義ID または 帳票ID</param>
        /// <param name="type">"def" または "rep"</param>
        public static void SavePinInterfaceFile(int topId, string type)
        {
            var xInterface = new System.Xml.Linq.XElement("interface",
                new System.Xml.Linq.XAttribute("type", type),
                new System.Xml.Linq.XAttribute("topId", topId),
                new System.Xml.Linq.XAttribute("time", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")));
            WriteOtherFolder(@"interface\reporttable\pool", string.Format("{0}_{1}.xml", type, topId), xInterface.ToString());
        }

        /// <summary>
        /// 帳票のレイヤー情報(レイヤーの入力値・コメントの入力パラメータ)を取得します。
        /// </summary>
        /// <returns>rep_sheet_id, rep_sheet_no, layer_id, input_value, input_parameters</returns>
        public static DataTable GetLeyerComment(DbCommand command, int repTopId)
        {
            command.Parameters.Clear();
            command.CommandText = "SELECT rep_sheet_id, rep_sheet_no, layer_id, input_value, input_parameters FROM rep_layer WHERE rep_top_id = :rep_top_id ORDER BY rep_sheet_no, layer_id";
            command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
            return CommandUtility.GetDataSet(command).Tables[0];
        }

        /// <summary>
        /// レイヤーのないシートに既定のレイヤー(レイヤー番号 1)を追加します。
        /// </summary>
        public static void SetDefaultSheetLayer(XElement xSheet)
        {
            if (xSheet.Element("layers") == null) xSheet.Add(new XElement("layers"));
            if (xSheet.Element("layers").Element("layer") != null) return;
            xSheet.Element("layers").Add(new XElement("layer",
                new XElement("layerNo", "1"),
                new XElement("value", string.Empty),
                new XElement("inputParameters", string.Empty)));
        }

        /// <summary>
        /// 共同編集(排他モード)の帳票か判定します。共同編集の帳票はクラスターの値をDBから読み直します。
        /// </summary>
        public static bool IsCoeditReport(XElement xConMas)
        {
            return xConMas != null && xConMas.Element("top") != null
                && (string)xConMas.Element("top").Element("useExclusiveMode") == "1";
        }

        /// <summary>
        /// DBのクラスター情報(clusterDataFull の行)をクラスターXMLに反映します(共同編集)。
        /// </summary>
        public void InterfaceDbtoXCluster(XElement xCluster, DataTable clusterData)
        {
            DataRow row = clusterData.Rows.OfType<DataRow>().FirstOrDefault(r => r["cluster_id"].ToString() == (string)xCluster.Element("clusterId"));
            if (row == null) return;
            SetChildValue(xCluster, "value", row["input_value"].ToString());
            SetChildValue(xCluster, "displayValue", row["display_value"].ToString());
            if (clusterData.Columns.Contains("input_parameter") && !string.IsNullOrEmpty(row["input_parameter"].ToString()))
                SetChildValue(xCluster, "inputParameters", row["input_parameter"].ToString());
        }

        private static void SetChildValue(XElement parent, string name, string value)
        {
            if (parent.Element(name) == null) parent.Add(new XElement(name));
            parent.Element(name).Value = value ?? string.Empty;
        }

        /// <summary>
        /// システムキーで帳票(または帳票定義)のIDを探します。
        /// </summary>
        /// <param name="isDefinition">true: def_top、false: rep_top</param>
        /// <returns>ID、該当なしは空文字、複数該当は "DUPLICATES"</returns>
        public string GetTopId(string systemKey1, string systemKey2, string systemKey3, string systemKey4, string systemKey5, bool isDefinition)
        {
            string type = isDefinition ? "def" : "rep";
            var keys = new[] { systemKey1, systemKey2, systemKey3, systemKey4, systemKey5 };
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                var sql = new StringBuilder(string.Format("SELECT {0}_top_id FROM {0}_top WHERE deleted = 0", type));
                for (int i = 0; i < keys.Length; i++)
                {
                    if (string.IsNullOrEmpty(keys[i])) continue;
                    sql.AppendFormat(" AND system_key{0} = :system_key{0}", i + 1);
                    command.Parameters.Add(DbFactory.CreateParameter("system_key" + (i + 1), keys[i]));
                }
                if (!isDefinition)
                {
                    // 帳票は最新リビジョンのみ
                    sql.Append(" AND rep_top_id IN (SELECT rep_top_id FROM rep_current)");
                }
                command.CommandText = sql.ToString();
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    if (dt.Rows.Count == 0) return string.Empty;
                    if (dt.Rows.Count > 1) return "DUPLICATES";
                    return dt.Rows[0][0].ToString();
                }
            }
        }

        /// <summary>
        /// 入力パラメータ("key=value;..."、";;" は ";" を表す)を読みます。同じキーは後の値が有効です。
        /// </summary>
        public Dictionary<string, string> ParseParameterText(string text)
        {
            var result = new Dictionary<string, string>();
            var segment = new StringBuilder();
            var segments = new List<string>();
            text = text ?? string.Empty;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == ';')
                {
                    if (i + 1 < text.Length && text[i + 1] == ';')
                    {
                        segment.Append(';');
                        i++;
                        continue;
                    }
                    segments.Add(segment.ToString());
                    segment.Clear();
                    continue;
                }
                segment.Append(text[i]);
            }
            if (segment.Length > 0) segments.Add(segment.ToString());
            foreach (string s in segments)
            {
                int pos = s.IndexOf('=');
                if (pos <= 0) continue;
                result[s.Substring(0, pos)] = s.Substring(pos + 1);
            }
            return result;
        }

        /// <summary>
        /// クラスターの入力パラメータに施工者ロック(Locked=1)を設定した文字列を返します。
        /// </summary>
        public string AddLockedToParameter(XElement xCluster)
        {
            string inputParameters = (string)xCluster.Element("inputParameters") ?? string.Empty;
            var parameters = ParseParameterText(inputParameters);
            if (parameters.ContainsKey("Locked") && parameters["Locked"] == "1") return inputParameters;
            if (parameters.ContainsKey("Locked"))
            {
                // 既存の Locked の値だけを 1 に置き換える
                return string.Join(";", SplitSegments(inputParameters).Select(s => s.StartsWith("Locked=") ? "Locked=1" : s)) + ";";
            }
            if (inputParameters.Length > 0 && !inputParameters.EndsWith(";")) inputParameters += ";";
            return inputParameters + "Locked=1;";
        }

        private static IEnumerable<string> SplitSegments(string text)
        {
            // ";;" はそのまま残して ";" 区切りの要素に分ける
            var segments = new List<string>();
            var segment = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == ';' && i + 1 < text.Length && text[i + 1] == ';') { segment.Append(";;"); i++; continue; }
                if (text[i] == ';') { segments.Add(segment.ToString()); segment.Clear(); continue; }
                segment.Append(text[i]);
            }
            if (segment.Length > 0) segments.Add(segment.ToString());
            return segments;
        }

        /// <summary>
        /// 帳票を作成したユーザーの所属グループに帳票のアクセス権(参照・編集)を常に付与します。
        /// </summary>
        public void InvestReportRoleAlwaysGroup(int defTopId, int repTopId, DateTime now, string userId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText =
                    "INSERT INTO rep_role (rep_top_id, group_id, role_rep_read, role_rep_update, role_rep_delete, sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)" +
                    " SELECT :rep_top_id, aff.group_id, 1, 1, 0, :term, :user_id, :now, :term, :user_id, :now" +
                    "   FROM mst_group_affiation aff" +
                    "  WHERE aff.user_id = :user_id" +
                    "    AND NOT EXISTS (SELECT 1 FROM rep_role rl WHERE rl.rep_top_id = :rep_top_id AND rl.group_id = aff.group_id)";
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
                command.Parameters.Add(DbFactory.CreateParameter("term", Environment.MachineName));
                command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                command.Parameters.Add(DbFactory.CreateParameter("now", now));
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 申請者ロック中か判定します(申請中・承認済み(値 2/4)の承認クラスターがあり、ユーザーがその承認者でない)。
        /// </summary>
        public bool IsApplicantLock(int repTopId, string userId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText =
                    "SELECT c.rep_sheet_id, c.cluster_id FROM rep_cluster c INNER JOIN rep_sheet s ON c.rep_sheet_id = s.rep_sheet_id" +
                    " WHERE s.rep_top_id = :rep_top_id AND c.cluster_type = 'Approve' AND c.input_value IN ('2', '4')";
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        if (!IsApproveUser(command, Convert.ToInt32(row["rep_sheet_id"]), Convert.ToInt32(row["cluster_id"]), userId))
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 使用できるロケール(mst_common LOCALE の値)
        /// </summary>
        public List<string> GetBaseLocales()
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = "SELECT com_value FROM mst_common WHERE com_key = 'LOCALE' ORDER BY com_index, com_value";
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    return dt.Rows.OfType<DataRow>().Select(r => r["com_value"].ToString()).ToList();
                }
            }
        }

        /// <summary>
        /// ユーザー情報(mst_user)を取得します。
        /// </summary>
        /// <param name="includeOutOfTerm">利用期間外のユーザーも含める</param>
        public DataTable GetUser(string userId, bool includeOutOfTerm)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = "SELECT * FROM mst_user WHERE user_id = :user_id" + (includeOutOfTerm ? string.Empty
                    : " AND (use_start_time IS NULL OR use_start_time <= now()) AND (use_end_time IS NULL OR use_end_time >= now())");
                command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                return CommandUtility.GetDataSet(command).Tables[0];
            }
        }

        /// <summary>
        /// 備考・システムキーに対応付けられたクラスターの値を帳票の備考(remarksValue1～10)・システムキー(systemKey1～5)に写します。
        /// クラスターの valueToRemarks{n} / valueToSystemKey{n} が空でなければ対応先で、
        /// valueToRemarksType{n} / valueToSystemKeyType{n} が "1" なら表示値、それ以外は値を写します。
        /// </summary>
        public XElement ClusterValueToRemarks(XElement xReport)
        {
            XElement xTop = xReport.Element("top");
            foreach (XElement xCluster in xTop.Elements("sheets").Elements("sheet").Elements("clusters").Elements("cluster"))
            {
                for (int i = 1; i <= 10; i++)
                {
                    if (!string.IsNullOrEmpty((string)xCluster.Element("valueToRemarks" + i)))
                        SetChildValue(xTop, "remarksValue" + i, ClusterValueOf(xCluster, (string)xCluster.Element("valueToRemarksType" + i)));
                }
                for (int i = 1; i <= 5; i++)
                {
                    if (!string.IsNullOrEmpty((string)xCluster.Element("valueToSystemKey" + i)))
                        SetChildValue(xTop, "systemKey" + i, ClusterValueOf(xCluster, (string)xCluster.Element("valueToSystemKeyType" + i)));
                }
            }
            return xReport;
        }

        private static string ClusterValueOf(XElement xCluster, string type)
        {
            return (type == "1" ? (string)xCluster.Element("displayValue") : (string)xCluster.Element("value")) ?? string.Empty;
        }

        /// <summary>
        /// 登録者・更新者クラスターの値(入力パラメータ DisplayUserName: UserID / UserIDandName / UserName(既定))
        /// </summary>
        public string GetReportRegistUpdateUserInfo(string inputParameters, string userId, string userName)
        {
            string display;
            ParseParameterText(inputParameters).TryGetValue("DisplayUserName", out display);
            switch (display)
            {
                case "UserID":
                    return userId;
                case "UserIDandName":
                    return string.Format("{0} {1}", userId, userName);
                default:
                    return userName;
            }
        }

        /// <summary>
        /// 登録日・更新日クラスターの値(yyyy/MM/dd HH:mm:ss)
        /// </summary>
        public string GetReportRegistUpdateTimeInfo(string time)
        {
            DateTime value;
            return DateTime.TryParse(time, out value) ? value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) : string.Empty;
        }

        /// <summary>
        /// 登録日・更新日クラスターの表示値(入力パラメータ DateFormat の書式、"(ccc)" は曜日)
        /// </summary>
        public string GetReportRegistUpdateTimeInfo(string inputParameters, string time)
        {
            DateTime value;
            if (!DateTime.TryParse(time, out value)) return string.Empty;
            string format;
            if (!ParseParameterText(inputParameters).TryGetValue("DateFormat", out format) || string.IsNullOrEmpty(format))
                format = "yyyy/MM/dd";
            return value.ToString(format.Replace("(ccc)", "(ddd)"));
        }

        /// <summary>
        /// 外部連携(自動出力レイアウトの interface name="AWFM" enable="true")の連携ファイルを出力します。
        /// 帳票のPDFとそのCSV(PDFと同じ場所の &lt;PDF名&gt;_dataoutput.csv)を出力先に書き、interface 要素を name="DW" にして
        /// variables の pdfpath・repTopId を入れたものを interface\report\DW\pool\ に置きます(DocuWorks 変換・共有フォルダへの移送は ConMasCreateDW)。
        /// </summary>
        /// <param name="writer">帳票出力(DateFormat・WithHeader を設定済み)</param>
        /// <param name="xLayout">自動出力レイアウト(conmas または interfaces 要素)</param>
        /// <param name="repTopId">帳票ID</param>
        /// <param name="xReport">帳票XML(CSVはDBの値から作るので使わない)</param>
        public void OutputExternalCooperationFile(ReportWriter writer, XElement xLayout, int repTopId, XElement xReport = null)
        {
            if (xLayout == null) return;
            XElement xInterface = xLayout.DescendantsAndSelf("interface")
                .FirstOrDefault(x => (string)x.Attribute("name") == "AWFM" && ((string)x.Attribute("enable") ?? string.Empty).ToLower() == "true");
            if (xInterface == null) return;

            writer.SetBaseSetting(repTopId, true);
            string pdfPath = writer.FileNameBase + ".pdf";
            using (var pdfEditor = new Wellarix.BrilaTra.Common.PdfEditor(repTopId, connectionManager, writer.Locale, writer.UserId))
            {
                pdfEditor.EditPdfFull(true);
                File.Copy(pdfEditor.GetTempFilePath(), pdfPath, true);
            }
            writer.WriteCsv(repTopId, false);
            File.WriteAllBytes(Path.ChangeExtension(pdfPath, null) + "_dataoutput.csv", writer.CsvBinary);

            // 連携ファイル名は作成日時から(ConMasCreateDW は名前順 = 日時順に処理する)
            XElement xPool = new XElement(xInterface);
            xPool.SetAttributeValue("name", "DW");
            xPool.Element("variables").SetElementValue("pdfpath", pdfPath);
            xPool.Element("variables").SetElementValue("repTopId", repTopId);
            WriteOtherFolder(@"interface\report\DW\pool", string.Format("{0}_{1}.xml", DateTime.Now.ToString("yyyyMMddHHmmssfff"), repTopId), xPool.ToString());
        }
    
    }
}
