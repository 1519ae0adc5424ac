using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Xml.Linq;
using Wellarix.BrilaTra.Biz;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 管理サイトの報告書コピー: 定義(DefTopId)から新しい報告書を登録し、コピー元の値を写します。
    /// </summary>
    public partial class ReportCopy
    {
        private ConnectionManager copyConnection;

        /// <summary>ドキュメントのリンク(rep_report_document)もコピーするか(1:する)</summary>
        public int DocumentCopyType { get; set; }
        /// <summary>コピーで作った報告書ID(作っていなければ null)</summary>
        public int? NewRepTopId { get; private set; }

        /// <summary>
        /// ユーザーの所属グループのどれかに、コピー先の定義の権限(def_role の列 roleColumn)があるか
        /// </summary>
        public bool IsDefRole(string userId, string roleColumn)
        {
            if (!new[] { "role_rep_create", "role_rep_read", "role_rep_update", "role_rep_delete" }.Contains(roleColumn)) return false;
            using (DbCommand command = Command())
            {
                command.CommandText = "SELECT COUNT(1) FROM def_role r INNER JOIN mst_group_affiation a ON a.group_id = r.group_id"
                    + " WHERE r.def_top_id = :def_top_id AND a.user_id = :user_id AND r." + roleColumn + " = 1";
                command.Parameters.Add(DbFactory.CreateParameter("def_top_id", DefTopId));
                command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                return Convert.ToInt32(command.ExecuteScalar()) > 0;
            }
        }

        /// <summary>
        /// 報告書をコピーします。結果は &lt;conmas&gt;&lt;error&gt;&lt;code&gt;(0:成功、8:定義なし、18001:コピー不可の定義、3:権限なし、11050:ライセンス数超過)。
        /// </summary>
        /// <param name="repTopId">コピー元報告書ID</param>
        /// <param name="copyDefType">コピー種別(画面の conmasCopyReportType。コピーの内容は変わりません)</param>
        /// <param name="isManager">管理サイトからの呼び出しか</param>
        public XElement CopyInputReport(int repTopId, bool copyDefType, string userId, DateTime now, string locale, bool isManager)
        {
            if (DefXml == null) return CommonErrorGenerator.GenerateError(8, "DATA NOT FOUND");
            using (DbCommand command = Command())
            {
                command.CommandText = "SELECT COALESCE(report_copy_enable, 1) FROM def_top WHERE def_top_id = :def_top_id";
                command.Parameters.Add(DbFactory.CreateParameter("def_top_id", DefTopId));
                if (Convert.ToInt32(command.ExecuteScalar()) == 0) return CommonErrorGenerator.GenerateError(18001, "report copy disable.");
            }
            if (!IsDefRole(userId, "role_rep_create")) return CommonErrorGenerator.GenerateError(3, "role error.");
            if (!License.IsNumbersLicense(copyConnection, "rep")) return CommonErrorGenerator.GenerateError(11050, "report license error.");

            XElement xReport = new XElement(DefXml);
            XElement xTop = xReport.Element("top");
            using (DbCommand command = Command())
            using (DbTransaction tran = command.Connection.BeginTransaction())
            {
                command.Transaction = tran;
                try
                {
                    int newId = Convert.ToInt32(Scalar(command, "SELECT nextval('rep_top_rep_top_id_seq')"));
                    xTop.SetElementValue("repTopId", newId);
                    xTop.SetElementValue("defTopId", DefTopId);
                    command.CommandText = "INSERT INTO rep_top (rep_top_id, rep_top_name, public_status, edit_refer_status, rep_top_org, rev_no, def_top_id, def_top_org,"
                        + " report_type, rep_sheet_count, server_version, deleted, thumbnail_file, complete_mail, finish_output, edit_output, auto_gen, auto_select_gen,"
                        + " mobile_save, mobile_report_save, remarks_edit, pic_original_resolution, image_size, excel_output, can_send_mail_as_attachment, can_open_as_pdf, workflow_lock,"
                        + " top_remarks_name1, top_remarks_name2, top_remarks_name3, top_remarks_name4, top_remarks_name5, top_remarks_name6, top_remarks_name7, top_remarks_name8, top_remarks_name9, top_remarks_name10,"
                        + " sys_regist_term, sys_regist_user, sys_regist_user_name, sys_regist_time, sys_update_term, sys_update_user, sys_update_user_name, sys_update_time)"
                        + " SELECT :rep_top_id, d.def_top_name, 1, '0', :rep_top_id, 1, d.def_top_id, d.def_top_org,"
                        + " d.report_type, d.def_sheet_count, d.server_version, 0, d.thumbnail_file, d.complete_mail, d.finish_output, d.edit_output, d.auto_gen, d.auto_select_gen,"
                        + " d.mobile_save, d.mobile_report_save, d.remarks_edit, d.pic_original_resolution, d.image_size, d.excel_output, d.can_send_mail_as_attachment, d.can_open_as_pdf, d.workflow_lock,"
                        + " d.top_remarks_name1, d.top_remarks_name2, d.top_remarks_name3, d.top_remarks_name4, d.top_remarks_name5, d.top_remarks_name6, d.top_remarks_name7, d.top_remarks_name8, d.top_remarks_name9, d.top_remarks_name10,"
                        + " :term, :user_id, (SELECT user_name FROM mst_user WHERE user_id = :user_id), :now, :term, :user_id, (SELECT user_name FROM mst_user WHERE user_id = :user_id), :now"
                        + " FROM def_top d WHERE d.def_top_id = :def_top_id";
                    SetParameters(command, newId, userId, now);
                    command.ExecuteNonQuery();

                    command.CommandText = "SELECT def_sheet_id, def_sheet_no FROM def_sheet WHERE def_top_id = :def_top_id ORDER BY def_sheet_no";
                    SetParameters(command, newId, userId, now);
                    DataTable defSheets = CommandUtility.GetDataSet(command).Tables[0];
                    foreach (DataRow defSheet in defSheets.Rows)
                    {
                        int newSheetId = Convert.ToInt32(Scalar(command, "SELECT nextval('rep_sheet_rep_sheet_id_seq')"));
                        XElement xSheet = xTop.Elements("sheets").Elements("sheet").FirstOrDefault(s => (string)s.Element("sheetNo") == defSheet["def_sheet_no"].ToString());
                        if (xSheet != null) xSheet.SetElementValue("repSheetId", newSheetId);
                        command.CommandText = "INSERT INTO rep_sheet (rep_sheet_id, rep_top_id, def_sheet_id, rep_sheet_name, rep_sheet_no, background_image, thumbnail, xml_data,"
                            + " sheet_remarks_name1, sheet_remarks_name2, sheet_remarks_name3, sheet_remarks_name4, sheet_remarks_name5, sheet_remarks_name6, sheet_remarks_name7, sheet_remarks_name8, sheet_remarks_name9, sheet_remarks_name10,"
                            + " auto_select_gen, background_image_file, thumbnail_file, sheet_no_org, copy_disable, sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)"
                            + " SELECT :rep_sheet_id, :rep_top_id, s.def_sheet_id, s.def_sheet_name, s.def_sheet_no, s.background_image, s.thumbnail, s.xml_data,"
                            + " s.sheet_remarks_name1, s.sheet_remarks_name2, s.sheet_remarks_name3, s.sheet_remarks_name4, s.sheet_remarks_name5, s.sheet_remarks_name6, s.sheet_remarks_name7, s.sheet_remarks_name8, s.sheet_remarks_name9, s.sheet_remarks_name10,"
                            + " s.auto_select_gen, s.background_image_file, s.thumbnail_file, s.def_sheet_no, s.copy_disable, :term, :user_id, :now, :term, :user_id, :now"
                            + " FROM def_sheet s WHERE s.def_sheet_id = :def_sheet_id;"
                            + " INSERT INTO rep_cluster (rep_sheet_id, cluster_id, cluster_name, cluster_type, input_parameter, left_position, right_position, top_position, bottom_position,"
                            + " apply_mail, approve_mail, remand_mail, change_mail, sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)"
                            + " SELECT :rep_sheet_id, c.cluster_id, c.cluster_name, c.cluster_type, c.input_parameter, c.left_position, c.right_position, c.top_position, c.bottom_position,"
                            + " c.apply_mail, c.approve_mail, c.remand_mail, c.change_mail, :term, :user_id, :now, :term, :user_id, :now"
                            + " FROM def_cluster c WHERE c.def_sheet_id = :def_sheet_id";
                        SetParameters(command, newId, userId, now);
                        command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", newSheetId));
                        command.Parameters.Add(DbFactory.CreateParameter("def_sheet_id", Convert.ToInt32(defSheet["def_sheet_id"])));
                        command.ExecuteNonQuery();
                    }

                    // コピー元の値を写し、登録したクラスターにも書きます
                    CopyValues(xReport);
                    foreach (XElement xCluster in xTop.Elements("sheets").Elements("sheet").Elements("clusters").Elements("cluster"))
                    {
                        string repSheetId = (string)xCluster.Parent.Parent.Element("repSheetId");
                        if (string.IsNullOrEmpty(repSheetId) || (xCluster.Element("value") == null && xCluster.Element("displayValue") == null)) continue;
                        command.CommandText = "UPDATE rep_cluster SET input_value = :input_value, display_value = :display_value WHERE rep_sheet_id = :rep_sheet_id AND cluster_id = :cluster_id";
                        command.Parameters.Clear();
                        command.Parameters.Add(DbFactory.CreateParameter("input_value", (string)xCluster.Element("value") ?? string.Empty));
                        command.Parameters.Add(DbFactory.CreateParameter("display_value", (string)xCluster.Element("displayValue") ?? string.Empty));
                        command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", int.Parse(repSheetId)));
                        command.Parameters.Add(DbFactory.CreateParameter("cluster_id", int.Parse((string)xCluster.Element("clusterId"))));
                        command.ExecuteNonQuery();
                    }

                    // 権限は定義の権限、ドキュメントのリンクは指定があればコピー元から
                    command.CommandText = "INSERT INTO rep_role (rep_top_id, group_id, role_rep_read, role_rep_update, role_rep_delete, sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)"
                        + " SELECT :rep_top_id, group_id, role_rep_read, role_rep_update, role_rep_delete, :term, :user_id, :now, :term, :user_id, :now FROM def_role WHERE def_top_id = :def_top_id"
                        + (DocumentCopyType == 1
                            ? "; INSERT INTO rep_report_document (rep_top_id, document_id, add_rep, sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)"
                              + " SELECT :rep_top_id, document_id, add_rep, :term, :user_id, :now, :term, :user_id, :now FROM rep_report_document WHERE rep_top_id = :source_rep_top_id"
                            : string.Empty)
                        + "; UPDATE rep_top SET xml_data = :xml_data WHERE rep_top_id = :rep_top_id";
                    SetParameters(command, newId, userId, now);
                    command.Parameters.Add(DbFactory.CreateParameter("source_rep_top_id", repTopId));
                    command.Parameters.Add(DbFactory.CreateParameter("xml_data", xReport.ToString()));
                    command.ExecuteNonQuery();
                    tran.Commit();
                    NewRepTopId = newId;
                }
                catch
                {
                    tran.Rollback();
                    throw;
                }
            }
            return CommonErrorGenerator.GenerateError(0);
        }

        private void SetParameters(DbCommand command, int newId, string userId, DateTime now)
        {
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", newId));
            command.Parameters.Add(DbFactory.CreateParameter("def_top_id", DefTopId));
            command.Parameters.Add(DbFactory.CreateParameter("term", Environment.MachineName));
            command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
            command.Parameters.Add(DbFactory.CreateParameter("now", now));
        }

        private static object Scalar(DbCommand command, string sql)
        {
            command.CommandText = sql;
            command.Parameters.Clear();
            return command.ExecuteScalar();
        }

        private DbCommand Command()
        {
            DbCommand command = DbFactory.CreateCommand();
            command.Connection = copyConnection.GetConnection();
            if (command.Connection.State != ConnectionState.Open) command.Connection.Open();
            return command;
        }
    }
}
