using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;

using Wellarix.BrilaTra.API.Utility;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// def_top (帳票定義トップ) のテーブルアクセスです。MstGroupManager と同じ形で、列名は FieldName から選びます。
    /// </summary>
    public static class DefTopManager
    {
        private static readonly PropertyInfo[] properties = typeof(DefTop).GetProperties();

        public static readonly string PrimaryKey = FieldName.DefTopId;

        /// <summary>
        /// コマンドを実行し、結果の列を同名 (スネーク → パスカル) のプロパティへ写します。
        /// </summary>
        public static IEnumerable<DefTop> Select(DbCommand dbCommand)
        {
            var data = new List<DefTop>();
            using (var result = dbCommand.GetDataSet().Tables[0])
            {
                foreach (DataRow row in result.Rows)
                {
                    var recode = new DefTop();
                    foreach (DataColumn column in result.Columns)
                    {
                        var propertie = properties.Single(p => p.Name == CaseStyleConverter.ToPascalFromSnake(column.ColumnName));
                        var value = row[column];
                        propertie.SetValue(recode, value == DBNull.Value ? null : value, null);
                    }
                    data.Add(recode);
                }
            }
            return data;
        }

        public static IEnumerable<DefTop> Select(DbCommand dbCommand, IEnumerable<int> defTopIds, IEnumerable<string> outputFields)
        {
            dbCommand.Parameters.Clear();

            string sqlSelect = @"
                SELECT {fields}
                  FROM def_top
                 WHERE def_top_id IN ({def_top_id})
            ";

            var fields = new HashSet<string>(outputFields);//重複する要素を除去
            fields.Add(PrimaryKey);

            var keys = new List<string>();
            var ids = defTopIds.ToList();
            for (var idx = 0; idx < ids.Count; idx++)
            {
                var paramName = "def_top_id_" + idx;
                dbCommand.Parameters.Add(DbFactory.CreateParameter(paramName, ids[idx]));
                keys.Add(":" + paramName);
            }
            // 空の ID リストでは 1 件も返さない
            if (keys.Count == 0) keys.Add("NULL");

            dbCommand.CommandText = sqlSelect.Replace("{fields}", string.Join(", ", fields))
                                    .Replace("{def_top_id}", string.Join(", ", keys));

            var result = Select(dbCommand);
            dbCommand.Parameters.Clear();
            dbCommand.CommandText = string.Empty;
            return result;
        }

        public static IEnumerable<DefTop> Select(ConnectionManager connectionManager, IEnumerable<int> defTopIds, IEnumerable<string> outputFields)
        {
            using (var dbCommand = DbFactory.CreateCommand())
            {
                dbCommand.Connection = connectionManager.GetConnection();
                return Select(dbCommand, defTopIds, outputFields);
            }
        }

        /// <summary>
        /// 1 件の定義を取得します。無い場合は null です。
        /// </summary>
        public static DefTop Select(DbCommand dbCommand, int defTopId, params string[] outputFields)
        {
            return Select(dbCommand, new[] { defTopId }, outputFields).FirstOrDefault();
        }

        public static DefTop Select(ConnectionManager connectionManager, int defTopId, params string[] outputFields)
        {
            return Select(connectionManager, new[] { defTopId }, outputFields).FirstOrDefault();
        }

        public static class FieldName
        {
            public static IEnumerable<string> GetAllNames()
            {
                return typeof(FieldName).GetFields().Select(f => f.GetValue(null).ToString());
            }

            public static readonly string DefTopId = "def_top_id";
            public static readonly string DefTopOrg = "def_top_org";
            public static readonly string RevNo = "rev_no";
            public static readonly string DefTopName = "def_top_name";
            public static readonly string ReportType = "report_type";
            public static readonly string DefSheetCount = "def_sheet_count";
            public static readonly string AutoGen = "auto_gen";
            public static readonly string PublicStatus = "public_status";
            public static readonly string AutoSelectGen = "auto_select_gen";
            public static readonly string MobileSave = "mobile_save";
            public static readonly string RemarksEdit = "remarks_edit";
            public static readonly string Thumbnail = "thumbnail";
            public static readonly string XmlData = "xml_data";
            public static readonly string TopRemarksName1 = "top_remarks_name1";
            public static readonly string TopRemarksName2 = "top_remarks_name2";
            public static readonly string TopRemarksName3 = "top_remarks_name3";
            public static readonly string TopRemarksName4 = "top_remarks_name4";
            public static readonly string TopRemarksName5 = "top_remarks_name5";
            public static readonly string TopRemarksName6 = "top_remarks_name6";
            public static readonly string TopRemarksName7 = "top_remarks_name7";
            public static readonly string TopRemarksName8 = "top_remarks_name8";
            public static readonly string TopRemarksName9 = "top_remarks_name9";
            public static readonly string TopRemarksName10 = "top_remarks_name10";
            public static readonly string TopRemarks1 = "top_remarks1";
            public static readonly string TopRemarks2 = "top_remarks2";
            public static readonly string TopRemarks3 = "top_remarks3";
            public static readonly string TopRemarks4 = "top_remarks4";
            public static readonly string TopRemarks5 = "top_remarks5";
            public static readonly string TopRemarks6 = "top_remarks6";
            public static readonly string TopRemarks7 = "top_remarks7";
            public static readonly string TopRemarks8 = "top_remarks8";
            public static readonly string TopRemarks9 = "top_remarks9";
            public static readonly string TopRemarks10 = "top_remarks10";
            public static readonly string Deleted = "deleted";
            public static readonly string SysRegistTerm = "sys_regist_term";
            public static readonly string SysRegistUser = "sys_regist_user";
            public static readonly string SysRegistTime = "sys_regist_time";
            public static readonly string SysUpdateTerm = "sys_update_term";
            public static readonly string SysUpdateUser = "sys_update_user";
            public static readonly string SysUpdateTime = "sys_update_time";
            public static readonly string CompleteMail = "complete_mail";
            public static readonly string DefFile = "def_file";
            public static readonly string DefFileType = "def_file_type";
            public static readonly string DefFileName = "def_file_name";
            public static readonly string ThumbnailFile = "thumbnail_file";
            public static readonly string BackgroundImageFile = "background_image_file";
            public static readonly string FinishOutput = "finish_output";
            public static readonly string EditOutput = "edit_output";
            public static readonly string RoleCreateMode = "role_create_mode";
            public static readonly string MobileReportSave = "mobile_report_save";
            public static readonly string OutputField = "output_field";
            public static readonly string ServerVersion = "server_version";
            public static readonly string OutputFieldAuto = "output_field_auto";
            public static readonly string PicOriginalResolution = "pic_original_resolution";
            public static readonly string ImageSize = "image_size";
            public static readonly string ExcelOutput = "excel_output";
            public static readonly string CanSendMailAsAttachment = "can_send_mail_as_attachment";
            public static readonly string CanOpenAsPdf = "can_open_as_pdf";
            public static readonly string ReportCopyEnable = "report_copy_enable";
            public static readonly string MobileEditType = "mobile_edit_type";
            public static readonly string UseApplicantLock = "use_applicant_lock";
            public static readonly string UseInputHistory = "use_input_history";
            public static readonly string UseInitInputJudge = "use_init_input_judge";
            public static readonly string UseInitInputJudgeParameters = "use_init_input_judge_parameters";
            public static readonly string UseExclusiveMode = "use_exclusive_mode";
            public static readonly string UseExclusiveModeManager = "use_exclusive_mode_manager";
            public static readonly string SysRegistUserName = "sys_regist_user_name";
            public static readonly string SysUpdateUserName = "sys_update_user_name";
            public static readonly string UseStartDate = "use_start_date";
            public static readonly string UseEndDate = "use_end_date";
            public static readonly string SystemKey1 = "system_key1";
            public static readonly string SystemKey2 = "system_key2";
            public static readonly string SystemKey3 = "system_key3";
            public static readonly string SystemKey4 = "system_key4";
            public static readonly string SystemKey5 = "system_key5";
            public static readonly string DefApproveStatus = "def_approve_status";
            public static readonly string DefApplicant = "def_applicant";
            public static readonly string DefApplicantName = "def_applicant_name";
            public static readonly string DefApplicantDate = "def_applicant_date";
            public static readonly string DefApplicantComment = "def_applicant_comment";
            public static readonly string DefApprover = "def_approver";
            public static readonly string DefApproverName = "def_approver_name";
            public static readonly string DefApproverDate = "def_approver_date";
            public static readonly string DefApproverComment = "def_approver_comment";
            public static readonly string UseChangeReason = "use_change_reason";
            public static readonly string NoNeedToFillType = "no_need_to_fill_type";
            public static readonly string NoNeedToFillString = "no_need_to_fill_string";
            public static readonly string EditMail = "edit_mail";
            public static readonly string CalculateMode = "calculate_mode";
            public static readonly string IsSortReport = "is_sort_report";
            public static readonly string JournalizingDefTopId = "journalizing_def_top_id";
            public static readonly string RequiredCheckMode = "required_check_mode";
            public static readonly string RequiredSaveMode = "required_save_mode";
            public static readonly string DesignerVersion = "designer_version";
            public static readonly string DesignerDisplayVersion = "designer_display_version";
            public static readonly string AutoNumberingRevNo = "auto_numbering_rev_no";
            public static readonly string WorkReportType = "work_report_type";
        }
    }
}
