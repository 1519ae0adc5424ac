using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml.Linq;

using Wellarix.BrilaTra.Common;
using Wellarix.Standard.Db;

namespace ConMasManager.Models
{
    /// <summary>
    /// 管理画面共通処理（凡例・メールテンプレート・作成制限）
    /// </summary>
    public partial class Common
    {
        /// <summary>
        /// レジェンド取得。key は選択リストの対象名（SelectListData.Target）、value はコード。該当なしは空文字
        /// </summary>
        public static string GetLegend(string key, string value)
        {
            SelectListExItem item = GetLegendList(key).FirstOrDefault(i => i.Value == value);
            return item == null ? string.Empty : item.Text;
        }

        /// <summary>
        /// レジェンド取得（名称からコード）。該当なしは空文字
        /// </summary>
        public static string GetLegendValue(string key, string name)
        {
            SelectListExItem item = GetLegendList(key).FirstOrDefault(i => i.Text == name);
            return item == null ? string.Empty : item.Value;
        }

        private static List<SelectListExItem> GetLegendList(string key)
        {
            SelectListData.Target target = (SelectListData.Target)Enum.Parse(typeof(SelectListData.Target), key, true);
            using (ConnectionManager cm = NewConnection())
            {
                return new SelectListData(cm).GetList(target, false, GetLocale());
            }
        }

        /// <summary>
        /// 帳票が電子帳票（DocuWorks 出力済み）か判定する。
        /// 出力情報（interface\report\DW\report\{id}.xml）の pdfpath の .xdw ファイルがあれば true
        /// </summary>
        public static bool GetIsXDW(int repTopId)
        {
            string infoPath = ConfigurationManager.AppSettings["ClientSettings"] + string.Format(@"interface\report\DW\report\{0}.xml", repTopId);
            if (!File.Exists(infoPath)) return false;
            XElement pdfPath = XElement.Load(infoPath).Element("variables")?.Element("pdfpath");
            return pdfPath != null && File.Exists(Path.ChangeExtension(pdfPath.Value, ".xdw"));
        }

        /// <summary>
        /// グループ自動設定時、ユーザー・グループの作成をシステム管理者に制限するか（SYSTEM_ROLE_SETTING / CREATE_LIMIT = 1）
        /// </summary>
        public static bool GetSystemCreateLimit()
        {
            return GetMstCommonValue("SYSTEM_ROLE_SETTING", "CREATE_LIMIT") == "1";
        }

        /// <summary>
        /// メールテンプレートファイル（mst_mail）のテンプレート一覧（値: テンプレートID、表示: ロケールの名称）
        /// </summary>
        public static List<SelectListExItem> getMailCompleteTempleteList(string file, string locale)
        {
            List<SelectListExItem> list = new List<SelectListExItem>();
            foreach (XElement template in GetMailTemplates(file))
            {
                list.Add(new SelectListExItem { Value = template.Attribute("id").Value, Text = GetMailTemplateName(template, locale) });
            }
            return list;
        }

        /// <summary>
        /// メールテンプレートファイル（mst_mail）のテンプレートIDの名称。該当なしは空文字
        /// </summary>
        public static string getMailTempleteName(string file, string templateId, string locale)
        {
            XElement template = GetMailTemplates(file).FirstOrDefault(t => (string)t.Attribute("id") == templateId);
            return template == null ? string.Empty : GetMailTemplateName(template, locale);
        }

        private static IEnumerable<XElement> GetMailTemplates(string file)
        {
            using (ConnectionManager cm = NewConnection())
            {
                XElement element = new Mail(cm).GetMailSetting(file);
                return element == null ? new List<XElement>() : element.Elements("template").ToList();
            }
        }

        private static string GetMailTemplateName(XElement template, string locale)
        {
            XElement name = template.Elements("name").FirstOrDefault(n => (string)n.Attribute("locale") == locale) ?? template.Element("name");
            return name == null ? string.Empty : name.Value;
        }
    }
}
