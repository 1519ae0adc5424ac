using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.WebPage;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// 帳票ビューの行の取得 (004 ExecuteViewSelect)
    /// パラメータ: DownloadReportViewBiz と同じ viewName、fields、filters、dateTimeFormat に、
    /// offset (読み飛ばす行数、省略時 0)、limit (読む行数、省略時は全行)、sortColumn、sortDirection (ASC/DESC)。
    /// 結果は &lt;conmas&gt;&lt;count&gt;絞込みに合う行数&lt;/count&gt;&lt;rows&gt;&lt;row&gt;&lt;column name="列名"&gt;値…
    /// </summary>
    public class ExecuteViewSelectBiz : APIBiz
    {
        public XElement GetList(ConMasHttpContext httpContext)
        {
            this.httpContext = httpContext;
            var request = httpContext.Request.Params;
            int offset = 0, limit = 0;
            if (!string.IsNullOrEmpty(request["offset"]) && !int.TryParse(request["offset"], out offset)
                || !string.IsNullOrEmpty(request["limit"]) && !int.TryParse(request["limit"], out limit))
            {
                return CommonErrorGenerator.GenerateError(2);
            }
            XElement error;
            ReportViewOutput output = DownloadReportViewBiz.OpenReportView(ConnectionManager, httpContext, out error);
            if (output == null)
            {
                return error;
            }

            int count = output.GetReportViewDataCount();
            List<string> columns = output.Fields.Where(f => f.IsOutput).Select(f => f.FieldPhysicalName).ToList();
            List<List<string>> rows = output.GetReportViewData(offset, string.IsNullOrEmpty(request["limit"]) ? count : limit,
                request["sortColumn"], request["sortDirection"], request["dateTimeFormat"]);
            return new XElement("conmas",
                new XElement("count", count),
                new XElement("rows", rows.Select(row => new XElement("row",
                    row.Select((value, i) => new XElement("column", new XAttribute("name", columns[i]), value))))));
        }
    }
}
