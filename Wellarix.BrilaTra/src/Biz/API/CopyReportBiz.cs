using System.Data;
using System.Xml.Linq;
using Wellarix.BrilaTra.API.Utility;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.WebPage;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// 報告書のコピー (004 CopyReport)
    /// パラメータ: topId (コピー元の報告書ID)、copyMode (0:定義の現在の版で作る、1:コピー元と同じ版で作る。省略時 0)、
    /// documentCopy (1:ドキュメントのリンクもコピーする)。
    /// 結果は &lt;conmas&gt;&lt;error&gt;&lt;code&gt;(ReportCopy.CopyInputReport のコード)。成功時は topId にコピーで作った報告書ID。
    /// </summary>
    public class CopyReportBiz : APIBiz
    {
        public XElement CopyReport(ConMasHttpContext httpContext)
        {
            this.httpContext = httpContext;
            int topId;
            if (!int.TryParse(httpContext.Request.Params["topId"], out topId))
            {
                return CommonErrorGenerator.GenerateError(2);
            }
            string userId = httpContext.UserInfo.UserId;
            // コピー元は参照権限または更新権限のある報告書だけ
            using (DataTable role = new ConMasUtility(ConnectionManager).GetReportRole(topId, ConMasUtility.DefRepType.REPORT, userId))
            {
                if (role.Rows[0]["role_read"].ToString() != "1" && role.Rows[0]["role_update"].ToString() != "1")
                {
                    return CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorType.DataNotFound, "DATA NOT FOUND");
                }
            }

            ReportCopy reportCopy = new ReportCopy(ConnectionManager, ReportCopy.ParseCopyModeString(httpContext.Request.Params["copyMode"]), topId);
            reportCopy.DocumentCopyType = httpContext.Request.Params["documentCopy"] == "1" ? 1 : 0;
            // 定義なし(8)・コピー不可(18001)・作成権限なし(3)・ライセンス数超過(11050)は ReportCopy の結果のまま
            XElement result = reportCopy.CopyInputReport(topId, false, userId, now, SystemUtil.GetLocale(ConnectionManager), false);
            if (reportCopy.NewRepTopId == null)
            {
                return result;
            }
            return CommonErrorGenerator.GenerateError(reportCopy.NewRepTopId.Value, 0, new string[0]);
        }
    }
}
