using System;
using System.Data;
using System.Data.Common;
using System.Web;
using System.Web.SessionState;
using System.Xml.Linq;
using Wellarix.BrilaTra.API.Validation;
using Wellarix.BrilaTra.Biz;
using Wellarix.Standard.Auth;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Biz.Schedule
{
    /// <summary>
    /// 端末にまとめてダウンロードする報告書の一覧: 本人または所属グループに割り当てられた未完了の予定のうち、
    /// 期間(fromDate～toDate、yyyy/MM/dd、既定は当日)にかかるもの(参照できる報告書だけ)。
    /// </summary>
    public class ReportListForDownload : Api
    {
        private const string DATE_FORMAT = "yyyy/MM/dd";

        public ReportListForDownload(HttpRequest request, ConnectionManager connectionManager, BaseAuthManager authManager, HttpSessionState session)
            : base(request, connectionManager, authManager)
        {
        }

        /// <summary>
        /// 汎用API(GeneralProcess の target=Schedule&amp;process=ReportListForDownload)から生成されます。
        /// </summary>
        public ReportListForDownload(HttpRequest request, ConnectionManager connectionManager, BaseAuthManager authManager)
            : this(request, connectionManager, authManager, null)
        {
        }

        public override ValidationResult Validate()
        {
            var validator = new RequestParameterValidator(request);
            if (!string.IsNullOrEmpty(request.Params["fromDate"])) validator.DateValueInFormat("fromDate", DATE_FORMAT);
            if (!string.IsNullOrEmpty(request.Params["toDate"])) validator.DateValueInFormat("toDate", DATE_FORMAT);
            return validator.Result();
        }

        public override ApiResult Execute()
        {
            DateTime fromDate = string.IsNullOrEmpty(request.Params["fromDate"]) ? DateTime.Today : DateTime.ParseExact(request.Params["fromDate"], DATE_FORMAT, null);
            DateTime toDate = string.IsNullOrEmpty(request.Params["toDate"]) ? fromDate : DateTime.ParseExact(request.Params["toDate"], DATE_FORMAT, null);
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = "SELECT DISTINCT t.rep_top_id, t.rep_top_name, t.edit_refer_status, t.sys_update_time"
                    + " FROM rep_schedule s INNER JOIN rep_top t ON t.rep_top_id = s.rep_top_id"
                    + " WHERE t.deleted = 0 AND COALESCE(s.finish_status, 0) = 0"
                    + " AND s.start_date <= :to_date AND COALESCE(s.end_date, s.start_date) >= :from_date"
                    + " AND (EXISTS (SELECT 1 FROM rep_schedule_user su WHERE su.schedule_id = s.schedule_id AND su.user_id = :user_id)"
                    + "  OR EXISTS (SELECT 1 FROM rep_schedule_group sg INNER JOIN mst_group_affiation ga ON sg.group_id = ga.group_id"
                    + "   WHERE sg.schedule_id = s.schedule_id AND ga.user_id = :user_id))"
                    + " AND EXISTS (SELECT 1 FROM rep_role r INNER JOIN mst_group_affiation a ON a.group_id = r.group_id"
                    + "  WHERE r.rep_top_id = t.rep_top_id AND a.user_id = :user_id AND (r.role_rep_read = 1 OR r.role_rep_update = 1))"
                    + " ORDER BY t.rep_top_id";
                command.Parameters.Add(DbFactory.CreateParameter("from_date", fromDate));
                command.Parameters.Add(DbFactory.CreateParameter("to_date", toDate));
                command.Parameters.Add(DbFactory.CreateParameter("user_id", authManager.UserInfo.UserId));
                var reports = new XElement("reports");
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        reports.Add(new XElement("report", new XElement("repTopId", row["rep_top_id"]), new XElement("repTopName", row["rep_top_name"]),
                            new XElement("editStatus", row["edit_refer_status"]),
                            new XElement("updateTime", row["sys_update_time"] == DBNull.Value ? string.Empty : ((DateTime)row["sys_update_time"]).ToString("yyyy/MM/dd HH:mm:ss"))));
                    }
                }
                XElement result = CommonErrorGenerator.GenerateError(0);
                result.Add(reports);
                return new ResultXml(result);
            }
        }
    }
}
