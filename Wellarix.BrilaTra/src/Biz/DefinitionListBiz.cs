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
    /// 帳票定義一覧(デザイナーのライブラリ)を取得するBizクラス
    /// </summary>
    public class DefinitionListBiz : BaseBiz
    {
        /// <summary>XMLファイル名</summary>
        private const string XML_FILE_NAME = "DefinitionListBiz.xml";

        /// <summary>並び順(sortId)の列：0 名称、1 登録日時、2 更新日時、3 ID</summary>
        private static readonly string[] SORT_COLUMNS = { "top.def_top_name", "top.sys_regist_time", "top.sys_update_time", "top.def_top_id" };

        /// <summary>
        /// 参照できる帳票定義の一覧を取得します。
        /// </summary>
        /// <param name="page">ページ(labelId, publicStatus, editStatus, topId, word, wordTarget*, sortId, sortType)</param>
        /// <returns>帳票定義一覧</returns>
        public XElement GetList(ConMasPage page)
        {
            var request = page.Request.Params;
            XElement queryXml = XElement.Load(ConfigurationManager.AppSettings["ClientSettings"] + XML_FILE_NAME);
            XElement xQuery = queryXml.Element("baseQuery");

            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = ConnectionManager.GetConnection();
                command.Parameters.Add(DbFactory.CreateParameter("user_id", page.AuthManager.UserInfo.UserId));
                StringBuilder where = new StringBuilder();

                // 改訂履歴(topId指定)は同じ基の帳票定義のすべてのリビジョン、それ以外はカレントのみ
                int topId;
                if (int.TryParse(request["topId"], out topId))
                {
                    where.Append(xQuery.Element("whereHistory").Value);
                    command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
                }
                else
                {
                    where.Append(xQuery.Element("whereCurrent").Value);
                }

                int publicStatus;
                if (int.TryParse(request["publicStatus"], out publicStatus) && publicStatus >= 0)
                {
                    where.Append(xQuery.Element("wherePublicStatus").Value);
                    command.Parameters.Add(DbFactory.CreateParameter("public_status", publicStatus));
                }

                // ラベル(-1、-9：指定なし)
                int labelId;
                if (int.TryParse(request["labelId"], out labelId) && labelId >= 0)
                {
                    where.Append(xQuery.Element("whereLabel").Value);
                    command.Parameters.Add(DbFactory.CreateParameter("label_id", labelId));
                }

                // 編集可能(1)のみ
                if (request["editStatus"] == "1")
                {
                    where.Append(xQuery.Element("whereEditable").Value);
                }

                // キーワード検索(名称・ID・備考)
                string word = request["word"];
                if (!string.IsNullOrEmpty(word))
                {
                    StringBuilder words = new StringBuilder();
                    if (IsTrue(request["wordTargetName"])) words.Append(" OR top.def_top_name LIKE :word");
                    if (IsTrue(request["wordTargetId"])) words.Append(" OR CAST(top.def_top_id AS text) = :word_id");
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

                command.CommandText = string.Format(xQuery.Element("list").Value, where, SORT_COLUMNS[sortId] + " " + sortType + ", top.def_top_id " + sortType);

                XElement xDefinitions = new XElement("definitions");
                using (DataSet ds = CommandUtility.GetDataSet(command))
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        xDefinitions.Add(new XElement("definition",
                            new XElement("defTopId", row["def_top_id"]),
                            new XElement("defTopOrg", row["def_top_org"]),
                            new XElement("revNo", row["rev_no"]),
                            new XElement("defTopName", row["def_top_name"]),
                            new XElement("publicStatus", row["public_status"]),
                            new XElement("sheetCount", row["def_sheet_count"]),
                            new XElement("editStatus", row["edit_status"]),
                            new XElement("locked", row["locked"]),
                            new XElement("registTime", ToText(row["sys_regist_time"])),
                            new XElement("registUser", row["sys_regist_user"]),
                            new XElement("updateTime", ToText(row["sys_update_time"])),
                            new XElement("updateUser", row["sys_update_user"])));
                    }
                }
                XElement xResult = CommonErrorGenerator.GenerateError(0);
                xResult.Add(xDefinitions);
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
