using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Xml.Linq;
using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Biz;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Biz
{
    /// <summary>
    /// 報告書一覧(アプリ・API の GetReportList)を取得するBizクラス
    /// </summary>
    public class ReportListBiz : BaseBiz
    {
        /// <summary>XMLファイル名</summary>
        private const string XML_FILE_NAME = "ReportListBiz.xml";

        /// <summary>並び順(sortId)の列：0 名称、1 登録日時、2 更新日時、3 ID</summary>
        private static readonly string[] SORT_COLUMNS = { "top.rep_top_name", "top.sys_regist_time", "top.sys_update_time", "top.rep_top_id" };

        /// <summary>
        /// 参照できる報告書(カレント版)の一覧を取得します。
        /// </summary>
        /// <param name="page">ページ(labelId, defTopId, publicStatus, editStatus, word, wordTarget*, sortId, sortType)</param>
        /// <returns>報告書一覧</returns>
        public XElement GetList(ConMasPage page)
        {
            var request = page.Request.Params;
            XElement xQuery = XElement.Load(ConfigurationManager.AppSettings["ClientSettings"] + XML_FILE_NAME).Element("baseQuery");

            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = ConnectionManager.GetConnection();
                command.Parameters.Add(DbFactory.CreateParameter("user_id", page.AuthManager.UserInfo.UserId));
                StringBuilder where = new StringBuilder();

                int value;
                if (int.TryParse(request["publicStatus"], out value) && value >= 0)
                {
                    where.Append(xQuery.Element("wherePublicStatus").Value);
                    command.Parameters.Add(DbFactory.CreateParameter("public_status", value));
                }
                // 編集状態(-1：指定なし)
                if (int.TryParse(request["editStatus"], out value) && value >= 0)
                {
                    where.Append(xQuery.Element("whereEditStatus").Value);
                    command.Parameters.Add(DbFactory.CreateParameter("edit_status", value));
                }
                // 帳票定義(どの改訂から作った報告書も)
                if (int.TryParse(request["defTopId"], out value) && value > 0)
                {
                    where.Append(xQuery.Element("whereDefinition").Value);
                    command.Parameters.Add(DbFactory.CreateParameter("def_top_id", value));
                }
                // ラベル(-1、-9：指定なし)
                if (int.TryParse(request["labelId"], out value) && value >= 0)
                {
                    where.Append(xQuery.Element("whereLabel").Value);
                    command.Parameters.Add(DbFactory.CreateParameter("label_id", value));
                }

                // キーワード検索(名称・ID・備考)
                string word = request["word"];
                if (!string.IsNullOrEmpty(word))
                {
                    StringBuilder words = new StringBuilder();
                    if (IsTrue(request["wordTargetName"])) words.Append(" OR top.rep_top_name LIKE :word");
                    if (IsTrue(request["wordTargetId"])) words.Append(" OR CAST(top.rep_top_id AS text) = :word_id");
                    if (IsTrue(request["wordTargetRemarks"])) words.Append(" OR CONCAT_WS(' ', top.top_remarks1, top.top_remarks2, top.top_remarks3, top.top_remarks4, top.top_remarks5, top.top_remarks6, top.top_remarks7, top.top_remarks8, top.top_remarks9, top.top_remarks10) LIKE :word");
                    if (words.Length > 0)
                    {
                        where.Append(" AND (").Append(words.ToString(4, words.Length - 4)).Append(")");
                        command.Parameters.Add(DbFactory.CreateParameter("word", ConMasUtility.EscapeLikeString(word)));
                        command.Parameters.Add(DbFactory.CreateParameter("word_id", word));
                    }
                }

                int sortId;
                if (!int.TryParse(request["sortId"], out sortId) || sortId < 0 || sortId >= SORT_COLUMNS.Length) sortId = 2;
                string sortType = string.Equals(request["sortType"], "asc", StringComparison.OrdinalIgnoreCase) ? "ASC" : "DESC";

                command.CommandText = string.Format(xQuery.Element("list").Value, where, SORT_COLUMNS[sortId] + " " + sortType + ", top.rep_top_id " + sortType);

                XElement xReports = new XElement("reports");
                using (DataSet ds = CommandUtility.GetDataSet(command))
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        XElement xReport = new XElement("report",
                            new XElement("repTopId", row["rep_top_id"]),
                            new XElement("repTopOrg", row["rep_top_org"]),
                            new XElement("revNo", row["rev_no"]),
                            new XElement("repTopName", row["rep_top_name"]),
                            new XElement("defTopId", row["def_top_id"]),
                            new XElement("defTopName", row["def_top_name"]),
                            new XElement("publicStatus", row["public_status"]),
                            new XElement("sheetCount", row["rep_sheet_count"]),
                            new XElement("editStatus", row["edit_refer_status"]),
                            new XElement("updatable", row["edit_status"]),
                            new XElement("locked", row["locked"]));
                        for (int i = 1; i <= 10; i++) xReport.Add(new XElement("remarksValue" + i, row["top_remarks" + i]));
                        xReport.Add(new XElement("registTime", ToText(row["sys_regist_time"])),
                            new XElement("registUser", row["sys_regist_user"]),
                            new XElement("updateTime", ToText(row["sys_update_time"])),
                            new XElement("updateUser", row["sys_update_user"]));
                        xReports.Add(xReport);
                    }
                }
                XElement xResult = CommonErrorGenerator.GenerateError(0);
                xResult.Add(xReports);
                return xResult;
            }
        }

        private static bool IsTrue(string value)
        {
            return string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        }

        private static string ToText(object value)
        {
            return value == DBNull.Value ? string.Empty : ((DateTime)value).ToString("yyyy/MM/dd HH:mm:ss");
        }
    }
}
