using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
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
            TemplateKey templateKey;
            return setting?.Element("templates")?.Elements("template")
                .Where(t => Enum.TryParse(t.Attribute("key")?.Value, out templateKey) && templateKey == key)
                ?? Enumerable.Empty<XElement>();
        }

        /// <summary>
        /// 種別の名前。別名のある値は最初に宣言された名前です(ToString はどの別名を返すか決まらないため)。
        /// </summary>
        public static string KeyName(Enum value)
        {
            return value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static).First(f => f.GetValue(null).Equals(value)).Name;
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
            // 管理サイトが top/management/{completeDirect, editDirect, completeWebhook, editWebhook} に保存します
            string ids = top?.Element("management")?.Element(elementName)?.Value;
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

        /// <summary>
        /// 帳票(rep_top.xml_data)の top 要素。帳票が無ければ null。
        /// </summary>
        public static XElement ReportTop(ConnectionManager cm, int topId)
        {
            XElement xml = ReportXml(cm, topId, -1, out _);
            return xml?.Element("top");
        }

        /// <summary>
        /// 帳票のクラスターに指定されたテンプレートID(management/{kind}/{apply|approve|remand|change})。
        /// 設定要素が無ければ種別の既定、空なら通知しません(空文字)。
        /// </summary>
        public static string ClusterTemplateIds(ConnectionManager cm, XElement setting, string kind, int topId, int sheetId, int clusterId, TemplateKey key)
        {
            string sheetNo;
            XElement xml = ReportXml(cm, topId, sheetId, out sheetNo);
            XElement cluster = xml?.Element("top")?.Element("sheets")?.Elements("sheet").FirstOrDefault(s => s.Element("sheetNo")?.Value == sheetNo)
                ?.Element("clusters")?.Elements("cluster").FirstOrDefault(c => c.Element("clusterId")?.Value == clusterId.ToString());
            string element = key == TemplateKey.Apply ? "apply" : key == TemplateKey.Approve ? "approve" : key == TemplateKey.Remand ? "remand" : "change";
            string ids = cluster?.Element("management")?.Element(kind)?.Element(element)?.Value;
            return ids ?? DefaultIds(setting, key);
        }

        private static XElement ReportXml(ConnectionManager cm, int topId, int sheetId, out string sheetNo)
        {
            sheetNo = null;
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "SELECT t.xml_data, s.rep_sheet_no FROM rep_top t LEFT JOIN rep_sheet s ON s.rep_top_id = t.rep_top_id AND s.rep_sheet_id = :rep_sheet_id WHERE t.rep_top_id = :rep_top_id";
                command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", sheetId));
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", topId));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    if (dt.Rows.Count == 0 || string.IsNullOrEmpty(dt.Rows[0][0].ToString())) return null;
                    sheetNo = dt.Rows[0][1].ToString();
                    return XElement.Parse(dt.Rows[0][0].ToString());
                }
            }
        }

        /// <summary>
        /// 種別のテンプレートの選択肢(Value: テンプレートID、Text: テンプレート名)
        /// </summary>
        public static List<SelectListExItem> SelectItems(XElement setting, TemplateKey key)
        {
            return Templates(setting, key).Select(t => new SelectListExItem { Value = t.Attribute("id").Value, Text = t.Element("name")?.Value }).ToList();
        }

        /// <summary>
        /// 種別のテンプレート(無ければ null)
        /// </summary>
        public static XElement Find(XElement setting, TemplateKey key, string id)
        {
            return Templates(setting, key).FirstOrDefault(t => t.Attribute("id")?.Value == id);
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
