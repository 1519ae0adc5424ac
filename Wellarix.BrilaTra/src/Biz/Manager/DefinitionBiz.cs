/*
 * Serves the manager screens for form definitions. GetList runs a list query from an XML file and
 * picks its WHERE clause by the request's label. GetDetailXml loads a definition XML file, chosen
 * by id, from the TestSample folder. Both methods read their locations from the ClientSettings app
 * setting.
 */
using System;

using System.Configuration;
using System.Xml.Linq;
using System.Data;
using System.Data.OleDb;
using System.IO;
using Wellarix.Standard.Biz;
using Wellarix.Standard.Db;
using Wellarix.BrilaTra.Util;

namespace Wellarix.BrilaTra.Biz.Manager
{
    public class DefinitionBiz : BaseBiz
    {
        private const string XML_FILE_NAME = "manager/DefinitionListBiz.xml";

        /// <summary>
        /// 一覧取得処理
        /// </summary>
        /// <param name="page"></param>
        /// <returns></returns>
        public DataTable GetList(WebPage.ConMasPage page)
        {
            var dt = new DataTable();
            try
            {
                var query = XElement.Load(ConfigurationManager.AppSettings["ClientSettings"] + XML_FILE_NAME);

                using (var cmd = DbFactory.CreateCommand())
                {
                    cmd.Connection = this.ConnectionManager.GetConnection();

                    // 取得対象の一覧情報を条件を指定して取得
                    var list = new QueryBuilder(query.Element("baseQuery").Element("list").Value);
                    var label = "all";
                    // An absent or empty label selects the "all" variable. Any other value must
                    // name an element under variables; otherwise Element returns null, .Value
                    // throws, and the catch below logs the error, so the method returns an empty
                    // table.
                    if (!string.IsNullOrEmpty(page.Request.Params["label"]))
                    {
                        label = page.Request.Params["label"];
                    }
                    // 条件付加
                    list.Add("where", query.Element("variables").Element(label).Value);
                    cmd.CommandText = list.Build();
                    cmd.Parameters.Clear();

                    var ds = CommandUtility.GetDataSet(cmd);

                    dt = ds.Tables[0];
                }
            }
            catch (Exception err)
            {
                Global.logger.Error(err.ToString());
            }

            return dt;
        }

        /// <summary>
        /// 帳票定義詳細情報取得
        /// </summary>
        /// <param name="page"></param>
        /// <returns></returns>
        public XElement GetDetailXml(WebPage.ConMasPage page)
        {
            var baseDir = ConfigurationManager.AppSettings["ClientSettings"] + "TestSample\\";
            var filePath = baseDir + "definition" + page.Request.Params["id"] + ".xml";
            // Both paths are made absolute before they are compared, so an id whose parent-folder
            // segments resolve outside TestSample is rejected with ArgumentException before any
            // file is read.
            if (!Path.GetFullPath(filePath).StartsWith(Path.GetFullPath(baseDir), StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("id");
            }
            return XElement.Load(filePath);
        }
    }
}
