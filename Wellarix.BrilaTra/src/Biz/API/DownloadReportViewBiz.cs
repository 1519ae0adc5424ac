using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Xml.Linq;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// 帳票ビュー(共同分析ビュー view_report_&lt;定義の元ID&gt;[_&lt;番号&gt;])のCSVダウンロード (004 DownloadReportViewCsv)
    /// パラメータ: viewName (ビューの物理名)、fields (出力する列、カンマ区切り。省略時はビューの既定の出力項目)、
    /// filters (絞込み &lt;filters&gt;&lt;filter&gt;&lt;columnName/&gt;&lt;value1/&gt;&lt;value2/&gt;&lt;/filter&gt;…&lt;/filters&gt;)、
    /// encoding (コードページ)、dateTimeFormat (日時の書式)。
    /// ファイルなら byte[]、エラーなら XElement を返します。
    /// </summary>
    public class DownloadReportViewBiz : APIBiz
    {
        /// <summary>ファイルの Content-Type</summary>
        public string FileContentType { get; private set; }
        /// <summary>ファイル名</summary>
        public string FileGetName { get; private set; }

        public object DownloadCsv(ConMasHttpContext httpContext)
        {
            this.httpContext = httpContext;
            XElement error;
            ReportViewOutput output = OpenReportView(ConnectionManager, httpContext, out error);
            if (output == null)
            {
                return error;
            }
            output.Encord = GetEncoding();
            FileContentType = "text/csv";
            FileGetName = httpContext.Request.Params["viewName"] + ".csv";
            return output.GetReportViewCsv(httpContext.Request.Params["dateTimeFormat"]);
        }

        /// <summary>
        /// 要求の帳票ビューを、出力項目と絞込みを付けて開きます。
        /// パラメータ不正は 2、ビューが無いか定義の報告書参照権限(def_role.role_rep_read)が無ければ 10060 を error に返します。
        /// </summary>
        internal static ReportViewOutput OpenReportView(ConnectionManager cm, ConMasHttpContext httpContext, out XElement error)
        {
            var request = httpContext.Request.Params;
            string viewName = request["viewName"] ?? string.Empty;
            string[] names = viewName.Split('_');
            int defTopOrg, viewNo;
            List<DataOutputReportViewFilter> filters = new List<DataOutputReportViewFilter>();
            try
            {
                if (!string.IsNullOrEmpty(request["filters"]))
                {
                    filters = XElement.Parse(request["filters"]).Elements("filter").Select(f => new DataOutputReportViewFilter
                    {
                        ColumnName = (string)f.Element("columnName"),
                        Value1 = (string)f.Element("value1"),
                        Value2 = (string)f.Element("value2"),
                    }).ToList();
                }
            }
            catch (System.Xml.XmlException)
            {
                filters = null;
            }
            if (names.Length < 3 || names.Length > 4 || names[0] != "view" || names[1] != "report" || !int.TryParse(names[2], out defTopOrg)
                || names.Length == 4 && !int.TryParse(names[3], out viewNo) || filters == null)
            {
                error = CommonErrorGenerator.GenerateError(2);
                return null;
            }

            error = CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorType.DataNotFound, "DATA NOT FOUND");
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "SELECT COUNT(1) FROM def_current c INNER JOIN def_role r ON r.def_top_id = c.def_top_id"
                    + " INNER JOIN mst_group_affiation a ON a.group_id = r.group_id"
                    + " WHERE c.def_top_org = :def_top_org AND a.user_id = :user_id AND r.role_rep_read = 1";
                command.Parameters.Add(DbFactory.CreateParameter("def_top_org", defTopOrg));
                command.Parameters.Add(DbFactory.CreateParameter("user_id", httpContext.UserInfo.UserId));
                if (Convert.ToInt32(command.ExecuteScalar()) == 0)
                {
                    return null;
                }
            }
            ReportViewOutput output = new ReportViewOutput(cm, viewName);
            if (output.Fields.Count == 0)
            {
                return null;
            }
            if (!string.IsNullOrEmpty(request["fields"]))
            {
                string[] fields = request["fields"].Split(',').Select(f => f.Trim()).ToArray();
                output.Fields.ForEach(f => f.IsOutput = fields.Contains(f.FieldPhysicalName));
            }
            output.Filters = filters;
            error = null;
            return output;
        }
    }
}
