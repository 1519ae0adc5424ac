using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Xml.Linq;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.API.Utility;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// Direct / Webhook 通知のテンプレート。連携設定(mst_external_linkage の xml_data)の templates/template にあります:
    /// 属性 id, key(TemplateKey 名), default("1" で種別の既定)、子要素 name, content(本文、{項目名} を置換) と連携ごとの項目。
    /// </summary>
    internal static class NoticeTemplate
    {
        /// <summary>連携設定(未連携は null)</summary>
        public static XElement GetSetting(ConnectionManager cm, string key)
        {
            var linkage = MstExternalLinkageManager.SelectByKey(cm, key);
            return linkage == null || string.IsNullOrEmpty(linkage.XmlData) ? null : XElement.Parse(linkage.XmlData);
        }

        public static IEnumerable<XElement> Templates(XElement setting, TemplateKey key)
        {
            return setting?.Element("templates")?.Elements("template").Where(t => t.Attribute("key")?.Value == key.ToString())
                ?? Enumerable.Empty<XElement>();
        }

        /// <summary>種別の既定テンプレートID(カンマ区切り)</summary>
        public static string DefaultIds(XElement setting, TemplateKey key)
        {
            return string.Join(",", Templates(setting, key).Where(t => t.Attribute("default")?.Value == "1").Select(t => t.Attribute("id").Value));
        }

        /// <summary>
        /// 帳票(または定義)の指定テンプレートID。top の要素 elementName が空なら既定です。
        /// </summary>
        public static string TemplateIds(XElement setting, XElement top, string elementName, TemplateKey key)
        {
            string ids = top?.Element(elementName)?.Value;
            return string.IsNullOrEmpty(ids) ? DefaultIds(setting, key) : ids;
        }

        /// <summary>
        /// 置換項目: 帳票(target "rep")または定義("def")の基本項目と、送信ユーザー・端末。
        /// </summary>
        public static Dictionary<string, string> Values(ConnectionManager cm, string target, int topId, int sheetId, int clusterId, string userId, string termId)
        {
            var values = new Dictionary<string, string>
            {
                { "user_id", userId },
                { "user_name", string.IsNullOrEmpty(userId) ? string.Empty : SystemUtil.GetUserName(cm, userId) },
                { "term_id", termId },
                { "rep_sheet_id", sheetId.ToString() },
                { "cluster_id", clusterId.ToString() },
            };
            if (topId < 0) return values;
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = target == "def"
                    ? "SELECT def_top_id, def_top_name FROM def_top WHERE def_top_id = :top_id"
                    : "SELECT rep_top_id, rep_top_name, def_top_id, sys_regist_user, sys_update_user FROM rep_top WHERE rep_top_id = :top_id";
                command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    if (dt.Rows.Count > 0)
                    {
                        foreach (DataColumn column in dt.Columns) values[column.ColumnName] = dt.Rows[0][column].ToString();
                    }
                }
            }
            return values;
        }

        public static string Replace(string text, Dictionary<string, string> values)
        {
            foreach (var v in values) text = text.Replace("{" + v.Key + "}", v.Value ?? string.Empty);
            return text;
        }

        /// <summary>
        /// 値が変わり、クラスターの management/{kind}/change にテンプレートがあり、フィルター条件に合う場合のテンプレートID(それ以外は null)。
        /// </summary>
        public static string ChangeTemplateIds(string kind, string beforeValue, string currentValue, XElement xCluster)
        {
            if ((beforeValue ?? string.Empty) == (currentValue ?? string.Empty)) return null;
            string ids = xCluster?.Element("management")?.Element(kind)?.Element("change")?.Value;
            if (string.IsNullOrEmpty(ids)) return null;
            return ClusterMailFilter.ReadFilter(xCluster, kind).IsCoincidence(xCluster, currentValue ?? string.Empty, beforeValue) ? ids : null;
        }
    }
}
