using System;
using System.Data;
using System.Data.Common;
using System.Web;
using System.Xml.Linq;
using Wellarix.BrilaTra.API.Validation;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Auth;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Biz.InputReport
{
    /// <summary>
    /// 報告書のトップ情報(名称・状態・備考・システムキー)を、報告書ID(topId)またはシステムキー(systemKey1～5)で取り出します。
    /// </summary>
    public class TopDetailInquiry : Api
    {
        public TopDetailInquiry(HttpRequest request, ConnectionManager connectionManager, BaseAuthManager authManager)
            : base(request, connectionManager, authManager)
        {
        }

        public override ValidationResult Validate()
        {
            var validator = new RequestParameterValidator(request);
            if (validator.RequiredAnyParameters("topId", "systemKey1", "systemKey2", "systemKey3", "systemKey4", "systemKey5")
                && !string.IsNullOrEmpty(request.Params["topId"]))
                validator.IntegerValue("topId", RequestParameterValidator.IntegerRange.Positive);
            return validator.Result();
        }

        public override ApiResult Execute()
        {
            string topId = request.Params["topId"];
            if (string.IsNullOrEmpty(topId))
            {
                topId = new ConMasUtility(connectionManager).GetTopId(request.Params["systemKey1"], request.Params["systemKey2"],
                    request.Params["systemKey3"], request.Params["systemKey4"], request.Params["systemKey5"], false);
                if (topId == "DUPLICATES")
                    return new ResultXml(CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorType.SysDataDuplicate, "DATA DUPLICATES"));
            }
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                // 参照権限または更新権限のある報告書だけ
                command.CommandText = "SELECT t.rep_top_id, t.rep_top_name, t.def_top_id, t.edit_refer_status, t.public_status,"
                    + " t.top_remarks1, t.top_remarks2, t.top_remarks3, t.top_remarks4, t.top_remarks5,"
                    + " t.top_remarks6, t.top_remarks7, t.top_remarks8, t.top_remarks9, t.top_remarks10,"
                    + " t.system_key1, t.system_key2, t.system_key3, t.system_key4, t.system_key5,"
                    + " t.sys_regist_time, t.sys_regist_user, t.sys_update_time, t.sys_update_user"
                    + " FROM rep_top t WHERE t.rep_top_id = :rep_top_id AND t.deleted = 0"
                    + " AND EXISTS (SELECT 1 FROM rep_role r INNER JOIN mst_group_affiation a ON a.group_id = r.group_id"
                    + " WHERE r.rep_top_id = t.rep_top_id AND a.user_id = :user_id AND (r.role_rep_read = 1 OR r.role_rep_update = 1))";
                int id;
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", int.TryParse(topId, out id) ? id : 0));
                command.Parameters.Add(DbFactory.CreateParameter("user_id", authManager.UserInfo.UserId));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    if (dt.Rows.Count == 0)
                        return new ResultXml(CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorType.DataNotFound, "DATA NOT FOUND"));
                    DataRow row = dt.Rows[0];
                    var top = new XElement("top",
                        new XElement("repTopId", row["rep_top_id"]), new XElement("repTopName", row["rep_top_name"]),
                        new XElement("defTopId", row["def_top_id"]), new XElement("editStatus", row["edit_refer_status"]),
                        new XElement("publicStatus", row["public_status"]));
                    for (int i = 1; i <= 10; i++) top.Add(new XElement("remarksValue" + i, row["top_remarks" + i]));
                    for (int i = 1; i <= 5; i++) top.Add(new XElement("systemKey" + i, row["system_key" + i]));
                    top.Add(new XElement("registTime", ToText(row["sys_regist_time"])), new XElement("registUser", row["sys_regist_user"]),
                        new XElement("updateTime", ToText(row["sys_update_time"])), new XElement("updateUser", row["sys_update_user"]));
                    return new ResultXml(new XElement("conmas", top));
                }
            }
        }

        private static string ToText(object value)
        {
            return value == DBNull.Value ? string.Empty : ((DateTime)value).ToString("yyyy/MM/dd HH:mm:ss");
        }
    }
}
