/*
 * Loads one report's stored XML by its ID and rebuilds it into the document that is returned. It
 * overlays values from the same database row, from global common-master settings, and from
 * per-sheet and per-cluster query results. A single DbCommand on the connection manager's
 * connection serves every query, with its parameters cleared and its command text swapped before
 * each use. Along the way it works out a report-wide read-only flag from update rights, edit
 * status, applicant lock and workflow lock, then combines that flag with per-cluster role queries
 * to set each cluster's readOnly, hide and apply-lock state. Version checks and a missing read
 * right end the call early with an error XML. After the command is disposed it applies
 * auto-numbering, writes the final locked and readOnly values and, for editable non-copy loads,
 * tries to take the edit lock.
 */
using log4net;
using Wellarix.BrilaTra.API;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Linq;
using System.Web;
using System.Xml.Linq;
using Ionic.Zip;
using log4net.Config;
using System.Collections;
using WF = System.Web.UI.WebControls;
using Action = System.Action;
using RestRequest = Google.Apis.Drive.v3.FilesResource.UpdateRequest;
using System.Threading;
using System.Media;
using Newtonsoft.Json.Linq;
using RestSharp;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Biz
{
    public partial class ReportBiz : ReportBase
    {
        /// <summary>
        /// 帳票データ取得
        /// </summary>
        /// <param name="topId">帳票ID</param>
        /// <param name="clusterRoleSetting">クラスター権限判定実施</param>
        /// <param name="isAttach">付属情報取得</param>
        /// <returns>帳票XML</returns>
        protected XElement GetReportData(int topId, bool clusterRoleSetting = false, bool isAttach = true, bool isCopyReport = false)
        {
            // Each debug line carries the session ID, so the Start, References_ClusterRole and End
            // entries of one call can be matched up.
            Global.logger.Debug("Start" + string.Format("(SessionID : {0})", page.Session.SessionID));

            XElement top;
            // Report-wide flag, 1 or 0. It starts at 1 and the first query lowers it to 0 when the
            // user has update rights. Later steps push it back to 1, and only the applicant-lock
            // release can set it to 0 again.
            int readOnly = 1;                       //デフォルトは読み込み専用
            // Becomes 1 only for edit_refer_status 4. Later it makes clusters that were editable
            // get an apply lock instead of simply turning read-only.
            int paginationMode = 0;                 //帳票状態により読み込み専用になった場合
            // Set to 1 when the applicant-lock scan or the workflow lock makes an otherwise
            // editable report read-only. It is cleared again if the applicant lock is released.
            int applicantMode = 0;                  //申請者ロックの場合
            // Holds the workflow_lock column when that column is not empty. Only the value 1 has
            // an effect further down, where it forces the report read-only.
            int workflowLockMode = 0;               //ワークフロー画面で前のステップが排他の場合
            ConMasUtility util;
            DataTable historyXml;
            string userId;
            MessageBiz messageBiz;
            XElement messageXml;
            LocalReferenceListBiz baseBiz;
            CustomMasterBiz customBiz;

            ConstrainedFunction cf;
            string appVersion;
            string ufdBaseSheetInfo;

            // One command object runs every query in this method. Parameters and text are replaced
            // before each use, so a new query added here must clear the parameters first or it
            // carries stale ones. Returning from inside the block also disposes the command.
            using (System.Data.Common.DbCommand cmd = DbFactory.CreateCommand())
            {

                try
                {
                    // Wraps this instance's connection manager reference and is used for
                    // common-master lookups and history queries throughout the method.
                    util = new ConMasUtility(this._connectionManagerRef);
                    // Starts as an empty table, so the later checks on historyXml.Rows.Count see
                    // zero whenever initial-input judging is off and no history is loaded.
                    historyXml = new DataTable();
                    // A user whose ID equals this value skips the per-sheet role queries at the
                    // end of the sheet loop.
                    userId = ConMasUtility.GetConmasAdminUserId();

                    // Every query below, including those run through the utility helpers that
                    // receive cmd, goes over this one connection.
                    cmd.Connection = this.ConnectionManager.GetConnection();

                    #region データ取得
                    cmd.Parameters.Clear();
                    // The report query receives the signed-in user's ID alongside the report ID.
                    // Its SQL text comes from queryXml under baseQuery/getData/xmlData.
                    cmd.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
                    cmd.Parameters.Add(DbFactory.CreateParameter("user_id", page.AuthManager.UserInfo.UserId));
                    cmd.CommandText = queryXml.Element("baseQuery").Element("getData").Element("xmlData").Value;
                    // This first DataSet stays open for the whole settings block. Message, label
                    // and sheet queries run only after it is disposed.
                    using (DataSet ds = CommandUtility.GetDataSet(cmd))
                    {
                        // Only the first row of the first table is used, and its xml_data becomes
                        // the working document. If the query returns no row, this indexing throws
                        // and the catch block logs and rethrows.
                        top = XElement.Parse(ds.Tables[0].Rows[0]["xml_data"].ToString());
                        // role_update is subtracted from the default of 1. A value of 1 gives
                        // readOnly 0 (editable), and 0 leaves it at 1. The column must parse as an
                        // integer.
                        readOnly -= int.Parse(ds.Tables[0].Rows[0]["role_update"].ToString());
                        // An empty workflow_lock column leaves workflowLockMode at 0.
                        if (!string.IsNullOrEmpty(ds.Tables[0].Rows[0]["workflow_lock"].ToString()))
                        {
                            workflowLockMode = int.Parse(ds.Tables[0].Rows[0]["workflow_lock"].ToString());
                        }

                        // The read-right check runs only when the report is already read-only,
                        // cluster roles were requested and attachments are wanted. A role_read of
                        // "0" then ends the call before anything else is loaded.
                        if (readOnly == 1 && clusterRoleSetting && isAttach)
                        {
                            if (ds.Tables[0].Rows[0]["role_read"].ToString() == "0")
                            {
                                // The error is returned as a generated error document rather than
                                // thrown, so the caller gets an XElement either way.
                                return CommonErrorGenerator.GenerateError(1003);
                            }
                        }

                        // アプリの種類
                        ConstrainedFunction.AppType appType = ConstrainedFunction.AppType.None;
                        appVersion = string.Empty;
                        // A Windows platform takes precedence over an iPad terminal type, and any
                        // other session leaves the type at None. The session's terminal version,
                        // if present, is passed with the type to each version check.
                        if (page.Session["platform"] != null && page.Session["platform"].ToString() == "Windows")
                        {
                            appType = ConstrainedFunction.AppType.Win;
                        }
                        else if (page.Session["termType"] != null && page.Session["termType"].ToString() == "iPad")
                        {
                            appType = ConstrainedFunction.AppType.iOS;
                        }

                        // アプリのバージョン
                        if (page.Session["termVersion"] != null)
                            appVersion = page.Session["termVersion"].ToString();

                        // 通常の機能用
                        cf = new ConstrainedFunction(appType, top, appVersion, false);
                        // The first check uses the non-print feature set. On failure the call ends
                        // with error 2002, whose parameters are the feature key name and the
                        // version that implements it.
                        if (!cf.ValidVersion(this.ConnectionManager))
                        {
                            Global.logger.Error(@"ConstrainedFunction Error appVersion:" + appVersion);

                            // [PARAM1:アプリの種類]の[PARAM2:制限を加える機能名]を使用できないため、印刷できません。
                            var msgParams = new List<string>
                            {
                                string.Format("keyName={0}", cf.KeyName),
                                string.Format("implementedVersion={0}", cf.LimitVersion)
                            };
                            return CommonErrorGenerator.GenerateError(2002, msgParams);
                        }

                        // 印刷用
                        cf = new ConstrainedFunction(appType, top, appVersion, true);
                        // The same check is repeated with the print flag set. cf is replaced here,
                        // so the sheet-info check that follows also runs on this print instance.
                        if (!cf.ValidVersion(this.ConnectionManager))
                        {
                            Global.logger.Error(@"ConstrainedFunction Error appVersion:" + appVersion);

                            // [PARAM1:アプリの種類]の[PARAM2:制限を加える機能名]を使用できないため、印刷できません。
                            var msgParams = new List<string>
                            {
                                string.Format("keyName={0}", cf.KeyName),
                                string.Format("implementedVersion={0}", cf.LimitVersion)
                            };
                            return CommonErrorGenerator.GenerateError(2002, msgParams);
                        }

                        // 載せ替えフィルディア専用のバージョンチェック
                        ufdBaseSheetInfo = ds.Tables[0].Rows[0]["fd_sheet_info"].ToString();
                        // fd_sheet_info from the report row is checked separately. The three
                        // failures log the same message and return the same 2002 error shape,
                        // differing only in the key name and version they carry.
                        if (!cf.ValidIrfdVersion(this.ConnectionManager, ufdBaseSheetInfo))
                        {
                            Global.logger.Error(@"ConstrainedFunction Error appVersion:" + appVersion);

                            // [PARAM1:アプリの種類]の[PARAM2:制限を加える機能名]を使用できないため、印刷できません。
                            var msgParams = new List<string>
                            {
                                string.Format("keyName={0}", cf.KeyName),
                                string.Format("implementedVersion={0}", cf.LimitVersion)
                            };
                            return CommonErrorGenerator.GenerateError(2002, msgParams);
                        }

                        // Status 4 forces the report read-only and sets paginationMode, unless the
                        // load is for a copy. editStatus is created if missing and set to "4". For
                        // example, a user with update rights (readOnly 0) opening a status-4
                        // report ends with readOnly 1. The column must parse as an integer.
                        if (int.Parse(ds.Tables[0].Rows[0]["edit_refer_status"].ToString()) == 4 && !isCopyReport)
                        {
                            if (top.Element("top").Element("editStatus") == null)
                                top.Element("top").Add(new XElement("editStatus"));

                            top.Element("top").Element("editStatus").Value = "4";
                            readOnly = 1;
                            paginationMode = 1;
                        }

                        // registTime, registUser, updateTime and updateUser must already exist in
                        // the stored XML, because their Value is set without a null check. Only
                        // the two user-name elements are created when absent.
                        top.Element("top").Element("registTime").Value = ds.Tables[0].Rows[0]["sys_regist_time"].ToString();
                        top.Element("top").Element("registUser").Value = ds.Tables[0].Rows[0]["sys_regist_user"].ToString();
                        if (top.Element("top").Element("registUserName") == null)
                        {
                            top.Element("top").Add(new XElement("registUserName", ds.Tables[0].Rows[0]["sys_regist_user_name"].ToString()));
                        }
                        else
                        {
                            top.Element("top").Element("registUserName").Value = ds.Tables[0].Rows[0]["sys_regist_user_name"].ToString();
                        }
                        top.Element("top").Element("updateTime").Value = ds.Tables[0].Rows[0]["sys_update_time"].ToString();
                        top.Element("top").Element("updateUser").Value = ds.Tables[0].Rows[0]["sys_update_user"].ToString();
                        if (top.Element("top").Element("updateUserName") == null)
                        {
                            top.Element("top").Add(new XElement("updateUserName", ds.Tables[0].Rows[0]["sys_update_user_name"].ToString()));
                        }
                        else
                        {
                            top.Element("top").Element("updateUserName").Value = ds.Tables[0].Rows[0]["sys_update_user_name"].ToString();
                        }
                        // report_copy_enable defaults to "1" when the column is empty. The old
                        // element is removed and a fresh one appended, so the stored value never
                        // survives.
                        var isReportCopy = "1";
                        if (!string.IsNullOrEmpty(ds.Tables[0].Rows[0]["report_copy_enable"].ToString()))
                            isReportCopy = ds.Tables[0].Rows[0]["report_copy_enable"].ToString();
                        if (top.Element("top").Element("isReportCopy") != null)
                            top.Element("top").Element("isReportCopy").Remove();

                        top.Element("top").Add(new XElement("isReportCopy", isReportCopy));

                        // 移動端末からの編集可否(0:すべて編集可能 / 1:すべて編集不可 / 2:報告書の作成者のみ編集可能)
                        var mobileEditType = "0";
                        // Same pattern with a default of "0": mobileEditType always ends up
                        // present, carrying either the column value or the default.
                        if (!string.IsNullOrEmpty(ds.Tables[0].Rows[0]["mobile_edit_type"].ToString()))
                            mobileEditType = ds.Tables[0].Rows[0]["mobile_edit_type"].ToString();
                        if (top.Element("top").Element("mobileEditType") != null)
                            top.Element("top").Element("mobileEditType").Remove();

                        top.Element("top").Add(new XElement("mobileEditType", mobileEditType));

                        //iPad管理コンソールで設定された、撮影写真のローカル保存をするかどうかの設定が有効な場合、
                        //報告書内の全画像編集項目対象に撮影写真のローカル保存の設定を有効にする
                        if (util.GetMstCommonValue("IPAD_SETTING", "SAVE_LOCAL_CAMERA_IMAGE", string.Empty) == "1")
                        {
                            // The local camera-image flag is only ever switched on here. When the
                            // common value is not "1", whatever the stored XML holds is left as it
                            // is.
                            if (top.Element("top").Element("saveLocalCameraImage") != null)
                                top.Element("top").Element("saveLocalCameraImage").Value = "1";
                            else
                                top.Element("top").Add(new XElement("saveLocalCameraImage", "1"));
                        }

                        #region 申請者ロックの状態取得
                        // useApplicantLock is dropped first and re-added only when the global iPad
                        // setting or the report row says "1". Its absence later therefore means
                        // the lock is off.
                        if (top.Element("top").Element("useApplicantLock") != null) top.Element("top").Element("useApplicantLock").Remove();

                        //IPADでの設定が「申請者ロックを使用する」の場合、報告書の設定は無視する
                        if (util.GetMstCommonValue("IPAD_SETTING", "USE_APPLICANT_LOCK", string.Empty) == "1")
                        {
                            top.Element("top").Add(new XElement("useApplicantLock", "1"));
                        }
                        else if (ds.Tables[0].Rows[0]["use_applicant_lock"].ToString() == "1")
                        {
                            top.Element("top").Add(new XElement("useApplicantLock", "1"));
                        }
                        #endregion

                        // These four history-related elements are cleared so they are rebuilt
                        // solely from the current settings below. If neither history branch
                        // applies, none of them is present afterward.
                        if (top.Element("top").Element("useInputHistory") != null)
                            top.Element("top").Element("useInputHistory").Remove();

                        if (top.Element("top").Element("useChangeReason") != null)
                            top.Element("top").Element("useChangeReason").Remove();

                        if (top.Element("top").Element("useInitInputJudge") != null)
                            top.Element("top").Element("useInitInputJudge").Remove();

                        if (top.Element("top").Element("useInitInputJudgeParameters") != null)
                            top.Element("top").Element("useInitInputJudgeParameters").Remove();


                        // A global HISTORY_SETTING of "1" or "2" overrides the report's own
                        // history setting. Example: global "2", global CHANGE_REASON_ENABLE "0"
                        // and report use_change_reason "1" give useInputHistory "2" and
                        // useChangeReason "1".
                        string historySetting = util.GetMstCommonValue("HISTORY_SETTING", "ENABLE", string.Empty);
                        if (historySetting == "1" || historySetting == "2")
                        {
                            //大ルール「印刷時に入力履歴を出力する」が有効 は、
                            //報告書単位の設定を無視して、大ルールの設定値使用する。
                            top.Element("top").Add(new XElement("useInputHistory", historySetting));
                            if (util.GetMstCommonValue("HISTORY_SETTING", "CHANGE_REASON_ENABLE", string.Empty) == "1")
                                top.Element("top").Add(new XElement("useChangeReason", "1"));
                            else
                                top.Element("top").Add(new XElement("useChangeReason", "0"));

                            //帳票情報「変更理由のコメント欄を表示する」が有効 かつ大ルールが無効の場合、有効とする
                            if (ds.Tables[0].Rows[0]["use_change_reason"].ToString() == "1")
                                top.Element("top").Element("useChangeReason").Value = "1";
                        }
                        else if (ds.Tables[0].Rows[0]["use_input_history"].ToString() == "1" || ds.Tables[0].Rows[0]["use_input_history"].ToString() == "2")
                        {
                            // Without the global setting, the report's use_input_history of 1 or 2
                            // is copied together with its use_change_reason as it stands, even
                            // when that column is empty.
                            top.Element("top").Add(new XElement("useInputHistory", ds.Tables[0].Rows[0]["use_input_history"].ToString()));
                            top.Element("top").Add(new XElement("useChangeReason", ds.Tables[0].Rows[0]["use_change_reason"].ToString()));
                        }

                        //帳票情報「初期値入力を判別できるようにする」が有効な場合、初期値情報取得
                        if (top.Element("top").Element("useInputHistory") != null && int.Parse(top.Element("top").Element("useInputHistory").Value) > 0)
                        {
                            // Initial-input judging is considered only when useInputHistory parses
                            // to a value above 0. Its flag and parameter element are taken from
                            // the report row only when those columns are not empty.
                            if (!string.IsNullOrEmpty(ds.Tables[0].Rows[0]["use_init_input_judge"].ToString()))
                                top.Element("top").Add(new XElement("useInitInputJudge", ds.Tables[0].Rows[0]["use_init_input_judge"].ToString()));
                            // use_init_input_judge_parameters holds an XML fragment that is parsed
                            // and appended as its own element. Malformed content throws here.
                            if (!string.IsNullOrEmpty(ds.Tables[0].Rows[0]["use_init_input_judge_parameters"].ToString()))
                                top.Element("top").Add(XElement.Parse(ds.Tables[0].Rows[0]["use_init_input_judge_parameters"].ToString()));
                        }

                        // Cluster history is loaded only when judging is "1". It feeds every
                        // initValue lookup in the sheet loop; otherwise the table stays empty.
                        if (top.Element("top").Element("useInitInputJudge") != null && top.Element("top").Element("useInitInputJudge").Value == "1")
                            historyXml = util.GetClusterHistory(cmd, topId, false, true);

                        // noNeedToFillOutType, noNeedToFillOutString and useExclusiveMode follow a
                        // remove-then-add-if-present pattern, so an empty column leaves the
                        // element absent.
                        if (top.Element("top").Element("noNeedToFillOutType") != null)
                            top.Element("top").Element("noNeedToFillOutType").Remove();
                        if (!string.IsNullOrEmpty(ds.Tables[0].Rows[0]["no_need_to_fill_type"].ToString()))
                            top.Element("top").Add(new XElement("noNeedToFillOutType", ds.Tables[0].Rows[0]["no_need_to_fill_type"].ToString()));

                        if (top.Element("top").Element("noNeedToFillOutString") != null)
                            top.Element("top").Element("noNeedToFillOutString").Remove();
                        if (!string.IsNullOrEmpty(ds.Tables[0].Rows[0]["no_need_to_fill_string"].ToString()))
                            top.Element("top").Add(new XElement("noNeedToFillOutString", ds.Tables[0].Rows[0]["no_need_to_fill_string"].ToString()));

                        if (top.Element("top").Element("useExclusiveMode") != null)
                            top.Element("top").Element("useExclusiveMode").Remove();
                        if (!string.IsNullOrEmpty(ds.Tables[0].Rows[0]["use_exclusive_mode"].ToString()))
                            top.Element("top").Add(new XElement("useExclusiveMode", ds.Tables[0].Rows[0]["use_exclusive_mode"].ToString()));

                        // useExclusiveModeManager is only removed; nothing in this method adds it
                        // back.
                        if (top.Element("top").Element("useExclusiveModeManager") != null)
                            top.Element("top").Element("useExclusiveModeManager").Remove();

                        // calculateMode, isSortReport, journalizingDefTopId, requiredCheckMode and
                        // requiredSaveMode are always present afterward. Each is recreated with
                        // "0" and then overwritten by its column when that is not empty. For
                        // example, calculate_mode "2" yields calculateMode "2", while an empty
                        // column keeps "0".
                        if (top.Element("top").Element("calculateMode") != null)
                            top.Element("top").Element("calculateMode").Remove();
                        top.Element("top").Add(new XElement("calculateMode", "0"));
                        if (!string.IsNullOrEmpty(ds.Tables[0].Rows[0]["calculate_mode"].ToString()))
                            top.Element("top").Element("calculateMode").Value = ds.Tables[0].Rows[0]["calculate_mode"].ToString();

                        if (top.Element("top").Element("isSortReport") != null)
                            top.Element("top").Element("isSortReport").Remove();
                        top.Element("top").Add(new XElement("isSortReport", "0"));
                        if (!string.IsNullOrEmpty(ds.Tables[0].Rows[0]["is_sort_report"].ToString()))
                            top.Element("top").Element("isSortReport").Value = ds.Tables[0].Rows[0]["is_sort_report"].ToString();

                        if (top.Element("top").Element("journalizingDefTopId") != null)
                            top.Element("top").Element("journalizingDefTopId").Remove();
                        top.Element("top").Add(new XElement("journalizingDefTopId", "0"));
                        if (!string.IsNullOrEmpty(ds.Tables[0].Rows[0]["journalizing_def_top_id"].ToString()))
                            top.Element("top").Element("journalizingDefTopId").Value = ds.Tables[0].Rows[0]["journalizing_def_top_id"].ToString();

                        //帳票での入力チェックモードを戻す
                        if (top.Element("top").Element("requiredCheckMode") != null)
                            top.Element("top").Element("requiredCheckMode").Remove();
                        top.Element("top").Add(new XElement("requiredCheckMode", "0"));
                        if (!string.IsNullOrEmpty(ds.Tables[0].Rows[0]["required_check_mode"].ToString()))
                            top.Element("top").Element("requiredCheckMode").Value = ds.Tables[0].Rows[0]["required_check_mode"].ToString();
                        //保存チェックを戻す
                        if (top.Element("top").Element("requiredSaveMode") != null)
                            top.Element("top").Element("requiredSaveMode").Remove();
                        top.Element("top").Add(new XElement("requiredSaveMode", "0"));
                        if (!string.IsNullOrEmpty(ds.Tables[0].Rows[0]["required_save_mode"].ToString()))
                            top.Element("top").Element("requiredSaveMode").Value = ds.Tables[0].Rows[0]["required_save_mode"].ToString();
                        // noNeedToFillOutMode works differently: a stored value is kept, and only
                        // a missing element gets "0".
                        if (top.Element("top").Element("noNeedToFillOutMode") == null)
                            top.Element("top").Add(new XElement("noNeedToFillOutMode", "0"));
                        // useIdentification is rebuilt from the column and left absent when the
                        // column is empty.
                        if (top.Element("top").Element("useIdentification") != null)
                            top.Element("top").Element("useIdentification").Remove();
                        if (!string.IsNullOrEmpty(ds.Tables[0].Rows[0]["use_identification"].ToString()))
                            top.Element("top").Add(new XElement("useIdentification", ds.Tables[0].Rows[0]["use_identification"].ToString()));
                        #endregion

                        #region 申請者ロックの状態変更
                        // The applicant-lock scan runs only when the lock is on and the report is
                        // still editable. An Approve cluster in state "2" or "4" that the user
                        // cannot approve makes the whole report read-only.
                        if (top.Element("top").Element("useApplicantLock") != null
                            && top.Element("top").Element("useApplicantLock").Value == "1"
                            && !(readOnly == 1))
                        {
                            foreach (var sheet in top.Element("top").Element("sheets").Elements("sheet"))
                            {
                                if (sheet.Element("clusters").Element("cluster") != null)
                                {
                                    foreach (var cluster in sheet.Element("clusters").Elements("cluster"))
                                    {
                                        // The readOnly test inside this condition stops further
                                        // checks once one cluster has locked the report. break
                                        // leaves only the cluster loop; the remaining sheets are
                                        // walked without effect.
                                        if (cluster.Element("type").Value == "Approve"
                                            && (cluster.Element("value").Value == "2" || cluster.Element("value").Value == "4")
                                            && !(readOnly == 1))
                                        {
                                            int repSheetId = 0;
                                            // Sheets without a numeric repSheetId are skipped,
                                            // since the approver check needs that ID together with
                                            // the cluster ID and user ID.
                                            if (sheet.Element("repSheetId") != null && int.TryParse(sheet.Element("repSheetId").Value, out repSheetId))
                                            {
                                                if (!ConMasUtility.IsApproveUser(cmd, repSheetId, int.Parse(cluster.Element("clusterId").Value), page.AuthManager.UserInfo.UserId))
                                                {
                                                    // applicantMode is set only when readOnly was
                                                    // exactly 0 before this lock.
                                                    if (readOnly == 0)
                                                    {
                                                        applicantMode = 1;
                                                    }
                                                    readOnly = 1;
                                                    Global.logger.Debug("Applicant Lock.");
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Because this block only runs when the report was editable on entry,
                            // readOnly 1 here means the scan above locked it. With
                            // APPLICANT_LOCK_TYPE "1", the lock is lifted again if the user is the
                            // applicant of a state "3" Approve cluster or a permitted approver of
                            // a state "2" one.
                            if (readOnly == 1 && ConMasUtility.GetMstCommonValue(cmd, "IPAD_SETTING", "APPLICANT_LOCK_TYPE", "") == "1")
                            {
                                foreach (var sheet in top.Element("top").Element("sheets").Elements("sheet"))
                                {
                                    if (sheet.Element("clusters").Element("cluster") != null)
                                    {
                                        foreach (var cluster in sheet.Element("clusters").Elements("cluster").Where(child => child.Element("type").Value == "Approve"))
                                        {
                                            // For each cluster the applicant match is checked
                                            // before the approver check. break leaves only this
                                            // sheet's cluster loop, and later sheets can only set
                                            // the same unlocked values again.
                                            if (cluster.Element("value").Value == "3" && cluster.Element("applicant").Value == page.AuthManager.UserInfo.UserId)
                                            {
                                                readOnly = 0;
                                                applicantMode = 0;
                                                break;
                                            }
                                            if (cluster.Element("value").Value == "2")
                                            {
                                                int repSheetId = 0;
                                                if (sheet.Element("repSheetId") != null && int.TryParse(sheet.Element("repSheetId").Value, out repSheetId))
                                                {
                                                    if (ConMasUtility.IsApproveUser(cmd, repSheetId, int.Parse(cluster.Element("clusterId").Value), page.AuthManager.UserInfo.UserId))
                                                    {
                                                        readOnly = 0;
                                                        applicantMode = 0;
                                                        Global.logger.Debug("Applicant Lock Release.");
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        #endregion

                        #region For Workflow
                        // A workflow lock overrides everything above, including a released
                        // applicant lock. It also sets applicantMode, so editable clusters later
                        // get an apply lock rather than just becoming read-only.
                        if (workflowLockMode == 1)
                        {
                            readOnly = 1;
                            applicantMode = 1;
                        }
                        #endregion
                        # region VirtualReport系のキー値取得
                        // systemKey1 to systemKey5 are always present afterward, each holding its
                        // column value or an empty string.
                        if (top.Element("top").Element("systemKey1") != null)
                            top.Element("top").Element("systemKey1").Remove();
                        if (!string.IsNullOrEmpty(ds.Tables[0].Rows[0]["system_key1"].ToString()))
                        {
                            top.Element("top").Add(new XElement("systemKey1", ds.Tables[0].Rows[0]["system_key1"].ToString()));
                        }
                        else
                        {
                            top.Element("top").Add(new XElement("systemKey1", string.Empty));
                        }
                        if (top.Element("top").Element("systemKey2") != null)
                            top.Element("top").Element("systemKey2").Remove();
                        if (!string.IsNullOrEmpty(ds.Tables[0].Rows[0]["system_key2"].ToString()))
                        {
                            top.Element("top").Add(new XElement("systemKey2", ds.Tables[0].Rows[0]["system_key2"].ToString()));
                        }
                        else
                        {
                            top.Element("top").Add(new XElement("systemKey2", string.Empty));
                        }
                        if (top.Element("top").Element("systemKey3") != null)
                            top.Element("top").Element("systemKey3").Remove();
                        if (!string.IsNullOrEmpty(ds.Tables[0].Rows[0]["system_key3"].ToString()))
                        {
                            top.Element("top").Add(new XElement("systemKey3", ds.Tables[0].Rows[0]["system_key3"].ToString()));
                        }
                        else
                        {
                            top.Element("top").Add(new XElement("systemKey3", string.Empty));
                        }
                        if (top.Element("top").Element("systemKey4") != null)
                            top.Element("top").Element("systemKey4").Remove();
                        if (!string.IsNullOrEmpty(ds.Tables[0].Rows[0]["system_key4"].ToString()))
                        {
                            top.Element("top").Add(new XElement("systemKey4", ds.Tables[0].Rows[0]["system_key4"].ToString()));
                        }
                        else
                        {
                            top.Element("top").Add(new XElement("systemKey4", string.Empty));
                        }
                        if (top.Element("top").Element("systemKey5") != null)
                            top.Element("top").Element("systemKey5").Remove();
                        if (!string.IsNullOrEmpty(ds.Tables[0].Rows[0]["system_key5"].ToString()))
                        {
                            top.Element("top").Add(new XElement("systemKey5", ds.Tables[0].Rows[0]["system_key5"].ToString()));
                        }
                        else
                        {
                            top.Element("top").Add(new XElement("systemKey5", string.Empty));
                        }
                        # endregion

                        # region 同報メール取得
                        // editMail exists only when the report row has a non-empty edit_mail.
                        if (top.Element("top").Element("editMail") != null)
                            top.Element("top").Element("editMail").Remove();
                        if (!string.IsNullOrEmpty(ds.Tables[0].Rows[0]["edit_mail"].ToString()))
                            top.Element("top").Add(new XElement("editMail", ds.Tables[0].Rows[0]["edit_mail"].ToString()));
                        # endregion

                    }

                    #region Message
                    // Messages are taken from the report level (repTopId, REP) first. When that
                    // result has no message child, the definition level (defTopId, DEF) is used
                    // instead. Whichever element comes back is appended even if empty. Both IDs
                    // must exist in the XML and parse as integers.
                    if (top.Element("top").Element("messages") != null) top.Element("top").Element("messages").Remove();
                    messageBiz = new MessageBiz();
                    messageXml = messageBiz.GetReportMessageElement(
                        cmd
                        , int.Parse(top.Element("top").Element("repTopId").Value)
                        , MstMessage.MessageType.REP);
                    if (messageXml.Element("message") == null)
                    {
                        messageXml = messageBiz.GetReportMessageElement(
                            cmd
                            , int.Parse(top.Element("top").Element("defTopId").Value)
                            , MstMessage.MessageType.DEF);
                    }
                    top.Element("top").Add(messageXml);
                    #endregion

                    #region ラベル
                    // RemoveAll empties the labels element, which must already exist, so that the
                    // label query for this report can refill it.
                    top.Element("top").Element("labels").RemoveAll();
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
                    cmd.CommandText = queryXml.Element("baseQuery").Element("getData").Element("label").Value;
                    using (DataSet ds = CommandUtility.GetDataSet(cmd))
                    {
                        // Naming the DataSet labels and its table label makes GetXml emit a labels
                        // root with one label element per row, each row's columns as children.
                        // Those label elements are copied in directly.
                        ds.DataSetName = "labels";
                        ds.Tables[0].TableName = "label";
                        top.Element("top").Element("labels").Add(XElement.Parse(ds.GetXml()).Elements("label"));
                    }
                    #endregion

                    // One LocalReferenceListBiz instance serves both the report-level library list
                    // below and the per-sheet reference lists in the sheet loop.
                    baseBiz = (LocalReferenceListBiz)CreateBizInstance(typeof(LocalReferenceListBiz));

                    #region 参照資料取得
                    if (isAttach)
                    {
                        // With attachments requested, localLabels and localFiles are dropped and
                        // replaced by the children of this report's library list for the user. A
                        // null list leaves them absent.
                        if (top.Element("top").Element("localLabels") != null)
                            top.Element("top").Element("localLabels").Remove();
                        if (top.Element("top").Element("localFiles") != null)
                            top.Element("top").Element("localFiles").Remove();

                        XElement local = baseBiz.GetReportLibraryList(topId, LocalReferenceListBiz.DefRepMode.Rep, page.AuthManager.UserInfo.UserId);
                        if (local != null)
                            top.Element("top").Add(local.Elements());
                    }
                    #endregion
                    // 報告書ラベル
                    IEnumerable<int> attachedRepLabels;
                    if (top.Element("top").Element("repLabels") != null)
                        top.Element("top").Element("repLabels").Remove();
                    // The query is deferred, so it runs again on each Contains call and reads the
                    // labels element as refilled above. Example: if labels holds labelId 5, the
                    // report label with MstLabelId 5 gets attached 1 and all others get 0.
                    attachedRepLabels = from e in top.Elements("top").Elements("labels").Elements("label").Elements("labelId") select int.Parse(e.Value);
                    top.Element("top").Add(new XElement("repLabels"));
                    // repLabels is rebuilt from GetLabelsOfReport, with one label element per
                    // entry carrying its icon, name, parent, path and display number.
                    foreach (MstLabelRep label in GetLabelsOfReport(topId))
                    {
                        top.Element("top").Element("repLabels").Add(new XElement("label", new XElement[]  {
                        new XElement("labelId", label.MstLabelId),
                        new XElement("iconId", label.LabelIconId),
                        new XElement("name", label.LabelName),
                        new XElement("upperLabelId", label.UpperLabelId),
                        new XElement("labelIdPath", label.LabelIdPath), 
                        new XElement("displayNumber", label.DiplayNumber), 
                        new XElement("attached", attachedRepLabels.Contains(label.MstLabelId) ? 1 : 0) }));
                    }
                    #region 帳票定義マスタ有無
                    if (top.Element("top").Element("existReportMaster") != null) top.Element("top").Element("existReportMaster").Remove();

                    customBiz = new CustomMasterBiz();
                    // existReportMaster is added only when a custom master exists for this report
                    // at the instance's now value; otherwise the element stays absent.
                    if (customBiz.ExistReport(cmd, "rep", topId, now))
                        top.Element("top").Add(new XElement("existReportMaster", "1"));
                    #endregion
                    #region 帳票日付
                    if (isAttach)
                    {
                        // Calendar tasks are loaded only with attachments. The old tasks element
                        // is removed first and stays absent when no calendar info comes back.
                        GetCalendarListBiz bizCalendar = (GetCalendarListBiz)CreateBizInstance(typeof(GetCalendarListBiz));
                        if (top.Element("top").Element("tasks") != null) top.Element("top").Element("tasks").Remove();

                        XElement calendarInfo = bizCalendar.GetRepCalenderList(topId, page.AuthManager.UserInfo.UserId);
                        if (calendarInfo != null) top.Element("top").Add(calendarInfo);
                    }

                    #endregion

                    string editStatus = top.Element("top").Element("editStatus").Value;
                    Global.logger.Debug("References_ClusterRole___Start" + string.Format("(SessionID : {0})", page.Session.SessionID));
                    // Layer comments for all sheets are read once before the loop and matched to
                    // each sheet by rep_sheet_id.
                    using (DataTable layerCommentTable = ConMasUtility.GetLeyerComment(cmd, topId))
                    {
                        foreach (XElement xSheet in top.Element("top").Element("sheets").Elements("sheet"))
                        {
                            // SetDefaultSheetLayer runs before the layer comment is written, which
                            // needs a layers/layer/inputParameters path under the sheet.
                            ConMasUtility.SetDefaultSheetLayer(xSheet);
                            // When any row for this sheet has non-empty input_parameters, the
                            // first row for the sheet supplies the value written to the first
                            // layer.
                            if (layerCommentTable != null && layerCommentTable.Rows.OfType<DataRow>().Where(child => child["rep_sheet_id"].ToString() == xSheet.Element("repSheetId").Value && !string.IsNullOrEmpty(child["input_parameters"].ToString())).Count() > 0)
                            {
                                xSheet.Element("layers").Element("layer").Element("inputParameters").Value = layerCommentTable.Rows.OfType<DataRow>().Where(child => child["rep_sheet_id"].ToString() == xSheet.Element("repSheetId").Value).First()["input_parameters"].ToString();
                            }
                            // This targets KeyboardText clusters whose prohibited-character
                            // setting holds a marker beginning with <__NSCFCharacterSet:, and that
                            // marker is cut out of inputParameters.
                            foreach (XElement cl in xSheet.Element("clusters").Elements("cluster").Where(cl => cl.Element("type").Value == "KeyboardText"
                                    && cl.Element("inputParameters").Value.IndexOf("ProhibitedCharacters=<__NSCF") > -1))
                            {
                                string target = cl.Element("inputParameters").Value;
                                int pos = target.IndexOf("<__NSCFCharacterSet:");
                                // len runs from the '<' through the following '>' but stops before
                                // the ';'. Example: with pos 21 and the next ">;" at 48, len is
                                // 28, so characters 21 to 48 are cut and "ProhibitedCharacters=;"
                                // remains.
                                int len = target.IndexOf(">;", pos) - pos + 1;

                                // Replace removes every occurrence of that exact substring, not
                                // just the first.
                                cl.Element("inputParameters").Value = target.Replace(target.Substring(pos, len), "");
                            }

                            // 指定複数選択肢の区切り文字修正
                            //  GetReportDataは大量に実行で処理遅いのでDBから
                            cmd.Parameters.Clear();
                            // The query is set up once per sheet with cluster_id 0 as a
                            // placeholder. Each matching cluster below sets its own ID and reruns
                            // it.
                            cmd.Parameters.Add(DbFactory.CreateParameter("def_sheet_id", int.Parse(xSheet.Element("defSheetId").Value)));
                            cmd.Parameters.Add(DbFactory.CreateParameter("cluster_id", 0));
                            cmd.CommandText = "SELECT input_parameter FROM def_cluster WHERE def_sheet_id = :def_sheet_id AND cluster_id = :cluster_id "
                                            + "AND (input_parameter LIKE '%,,%' OR input_parameter LIKE '%;;%')";
                            // Only choice-type clusters whose inputParameters contain neither ",,"
                            // nor ";;" are re-read. If def_cluster holds a version with a doubled
                            // separator, that text replaces the one in the report XML; otherwise
                            // the XML keeps its value.
                            foreach (XElement cl in xSheet.Element("clusters").Elements("cluster").Where(cl => (cl.Element("type").Value == "Select" || cl.Element("type").Value == "MultiSelect"
                                    || cl.Element("type").Value == "MultipleChoiceNumber" || cl.Element("type").Value == "MCNCalculate")
                                    && cl.Element("inputParameters").Value.IndexOf(",,") < 0 && cl.Element("inputParameters").Value.IndexOf(";;") < 0))
                            {
                                cmd.Parameters["cluster_id"].Value = int.Parse(cl.Element("clusterId").Value);
                                using (DataSet ds = CommandUtility.GetDataSet(cmd))
                                {
                                    if (ds.Tables[0].Rows.Count > 0)
                                    {
                                        cl.Element("inputParameters").Value = ds.Tables[0].Rows[0]["input_parameter"].ToString();
                                    }
                                }
                            }

                            // references must already exist on each sheet, since Remove is called
                            // on it directly. It is replaced by an empty element, then filled from
                            // the sheet's top reference list when that list has any reference.
                            xSheet.Element("references").Remove();
                            xSheet.Add(new XElement("references"));

                            #region 参照資料取得 シート単位
                            XElement sheet = baseBiz.GetReportTop10List(int.Parse(xSheet.Element("repSheetId").Value), LocalReferenceListBiz.DefRepMode.Rep, page.AuthManager.UserInfo.UserId);
                            if (sheet != null && sheet.Element("reference") != null)
                            {
                                xSheet.Element("references").Add(sheet.Elements());
                            }
                            #endregion

                            #region データ取得 シート単位
                            // The cluster-data query is chosen per report: co-edit reports use
                            // clusterDataFull, others use clusterData. Both are keyed by the
                            // sheet's repSheetId.
                            cmd.Parameters.Clear();
                            cmd.Parameters.Add(DbFactory.CreateParameter("sheet_id", int.Parse(xSheet.Element("repSheetId").Value)));
                            if (ConMasUtility.IsCoeditReport(top))
                                cmd.CommandText = queryXml.Element("baseQuery").Element("getData").Element("clusterDataFull").Value;
                            else
                                cmd.CommandText = queryXml.Element("baseQuery").Element("getData").Element("clusterData").Value;
                            using (DataSet ds = CommandUtility.GetDataSet(cmd))
                            {
                                foreach (XElement xCluster in xSheet.Element("clusters").Elements("cluster"))
                                {
                                    #region 申請者ロックの解除
                                    // Every cluster's apply lock is cleared before its data is
                                    // merged. The role section at the end of the sheet may set it
                                    // again.
                                    ClearClusterApplyLock(xCluster);
                                    #endregion

                                    // For co-edit reports, the whole sheet's result table is
                                    // passed to InterfaceDbtoXCluster for each cluster.
                                    if (ConMasUtility.IsCoeditReport(top))
                                        util.InterfaceDbtoXCluster(xCluster, ds.Tables[0]);

                                    // The stored data row is found by matching cluster_id text to
                                    // clusterId. Clusters without a row keep their XML values.
                                    DataRow value = ds.Tables[0].Rows.OfType<DataRow>().Where(child => child["cluster_id"].ToString() == xCluster.Element("clusterId").Value).FirstOrDefault();

                                    if (value != null)
                                    {
                                        //入力時の状態
                                        if (xCluster.Element("verified") == null)
                                            xCluster.Add(new XElement("verified"));
                                        // verified is always overwritten from the row, and the
                                        // element is created when missing.
                                        xCluster.Element("verified").Value = value["verified"].ToString();

                                        //コメント値
                                        if (xCluster.Element("comment") != null)
                                            xCluster.Element("comment").RemoveAll();

                                        // An existing comment is emptied first, so an empty
                                        // comment element remains when both columns are blank.
                                        // Otherwise value and inputParameters are added for
                                        // whichever column has content.
                                        if (!string.IsNullOrEmpty(value["comment_value"].ToString())
                                            || !string.IsNullOrEmpty(value["comment_input_parameters"].ToString()))
                                        {
                                            if (xCluster.Element("comment") == null)
                                                xCluster.Add(new XElement("comment"));
                                            if (!string.IsNullOrEmpty(value["comment_value"].ToString()))
                                                xCluster.Element("comment").Add(new XElement("value", value["comment_value"].ToString()));
                                            if (!string.IsNullOrEmpty(value["comment_input_parameters"].ToString()))
                                                xCluster.Element("comment").Add(new XElement("inputParameters", value["comment_input_parameters"].ToString()));
                                        }

                                        //編集ユーザー
                                        if (!string.IsNullOrEmpty(value["edit_user"].ToString()))
                                        {
                                            // editUser, editUserName and editTime are written only
                                            // from non-empty columns, so a blank column leaves any
                                            // value already in the XML untouched.
                                            if (xCluster.Element("editUser") == null)
                                                xCluster.Add(new XElement("editUser"));
                                            xCluster.Element("editUser").Value = value["edit_user"].ToString();
                                        }

                                        //編集ユーザー名
                                        if (!string.IsNullOrEmpty(value["edit_user_name"].ToString()))
                                        {
                                            if (xCluster.Element("editUserName") == null)
                                                xCluster.Add(new XElement("editUserName"));
                                            xCluster.Element("editUserName").Value = value["edit_user_name"].ToString();
                                        }

                                        //編集時間
                                        if (!string.IsNullOrEmpty(value["edit_time"].ToString()))
                                        {
                                            if (xCluster.Element("editTime") == null)
                                                xCluster.Add(new XElement("editTime"));
                                            xCluster.Element("editTime").Value = value["edit_time"].ToString();
                                        }

                                        //GPS
                                        if (!string.IsNullOrEmpty(value["gps_lat"].ToString()))
                                        {
                                            // GPS is written only when gps_lat is set. lat, lon
                                            // and alt are created as needed and all three are
                                            // copied, so lon and alt may become empty strings.
                                            if (xCluster.Element("gps") == null)
                                                xCluster.Add(new XElement("gps"));
                                            if (xCluster.Element("gps").Element("lat") == null)
                                                xCluster.Element("gps").Add(new XElement("lat"));
                                            if (xCluster.Element("gps").Element("lon") == null)
                                                xCluster.Element("gps").Add(new XElement("lon"));
                                            if (xCluster.Element("gps").Element("alt") == null)
                                                xCluster.Element("gps").Add(new XElement("alt"));

                                            xCluster.Element("gps").Element("lat").Value = value["gps_lat"].ToString();
                                            xCluster.Element("gps").Element("lon").Value = value["gps_lon"].ToString();
                                            xCluster.Element("gps").Element("alt").Value = value["gps_alt"].ToString();
                                        }
                                    }
                                    // initValue is always removed. It is rebuilt only when
                                    // initial-input judging is "1", the cluster is not an Action,
                                    // and the history table has a row for this sheet and cluster.
                                    if (xCluster.Element("initValue") != null)
                                        xCluster.Element("initValue").Remove();

                                    //初期値との比較モードがONになっている場合、比較対象情報を取得
                                    if (top.Element("top").Element("useInitInputJudge") != null && top.Element("top").Element("useInitInputJudge").Value == "1" && xCluster.Element("type").Value != "Action")
                                    {
                                        //初回保存の場合、0件は通常の処理となるため、件数が１件以上の場合を条件に取得を行う。//セルグループの出力の有無を考慮し、ここの条件にセルグループは除外する
                                        if (historyXml.Rows.Count > 0 && historyXml.Rows.OfType<DataRow>().Where(child => child["rep_sheet_id"].ToString() == xSheet.Element("repSheetId").Value && child["cluster_id"].ToString() == xCluster.Element("clusterId").Value).Count() > 0)
                                        {
                                            //戻る動作後の初回保存でのみ、初回保存時のデータを使用する（XMLベース）
                                            //（2018/12/17 Twrsでの動作削除には対応はしない。）
                                            if (util.GetMstCommonValue("CONMAS_FUNCTION", "INITIAL_VALUE_CHANGE_DISPLAY_TYPE", string.Empty) != "1")
                                            {
                                                // When INITIAL_VALUE_CHANGE_DISPLAY_TYPE is not "1",
                                                // the value comes straight from the cluster's
                                                // history row. The column depends on type:
                                                // display_value for choice numbers, file lengths for
                                                // drawn, image and audio types, and input_value
                                                // otherwise.
                                                if (xCluster.Element("type").Value == "MultipleChoiceNumber")
                                                {
                                                    //選択肢初期値表示形式取得
                                                    xCluster.Add(new XElement("initValue", historyXml.Rows.OfType<DataRow>().Where(
                                                    child => child["rep_sheet_id"].ToString() == xSheet.Element("repSheetId").Value && child["cluster_id"].ToString() == xCluster.Element("clusterId").Value).First()["display_value"].ToString()));
                                                }
                                                else if (xCluster.Element("type").Value == "FixedText" || xCluster.Element("type").Value == "FreeDraw")
                                                {
                                                    // binary_file_type "Windows" selects
                                                    // binary_file_length_win. Every other value,
                                                    // including empty, selects binary_file_length.
                                                    var type = historyXml.Rows.OfType<DataRow>().Where(child => child["rep_sheet_id"].ToString() == xSheet.Element("repSheetId").Value
                                                        && child["cluster_id"].ToString() == xCluster.Element("clusterId").Value).First()["binary_file_type"].ToString();
                                                    if (type == "Windows")
                                                    {
                                                        //文字情報初期値（windows）
                                                        xCluster.Add(new XElement("initValue", historyXml.Rows.OfType<DataRow>().Where(
                                                            child => child["rep_sheet_id"].ToString() == xSheet.Element("repSheetId").Value
                                                            && child["cluster_id"].ToString() == xCluster.Element("clusterId").Value).First()["binary_file_length_win"].ToString()));
                                                    }
                                                    else
                                                    {
                                                        //文字情報初期値
                                                        xCluster.Add(new XElement("initValue", historyXml.Rows.OfType<DataRow>().Where(
                                                            child => child["rep_sheet_id"].ToString() == xSheet.Element("repSheetId").Value
                                                            && child["cluster_id"].ToString() == xCluster.Element("clusterId").Value).First()["binary_file_length"].ToString()));
                                                    }
                                                }
                                                else if (xCluster.Element("type").Value == "FreeText" || xCluster.Element("type").Value == "Image" || xCluster.Element("type").Value == "DrawingImage")
                                                {
                                                    //画像情報初期値
                                                    xCluster.Add(new XElement("initValue", historyXml.Rows.OfType<DataRow>().Where(
                                                        child => child["rep_sheet_id"].ToString() == xSheet.Element("repSheetId").Value
                                                        && child["cluster_id"].ToString() == xCluster.Element("clusterId").Value).First()["image_file_length"].ToString()));
                                                }
                                                else if (xCluster.Element("type").Value == "AudioRecording")
                                                {
                                                    //音声情報初期値
                                                    xCluster.Add(new XElement("initValue", historyXml.Rows.OfType<DataRow>().Where(
                                                        child => child["rep_sheet_id"].ToString() == xSheet.Element("repSheetId").Value
                                                        && child["cluster_id"].ToString() == xCluster.Element("clusterId").Value).First()["recording_file_length"].ToString()));
                                                }
                                                else if (xCluster.Element("type").Value == "Create" || xCluster.Element("type").Value == "Inspect" || xCluster.Element("type").Value == "Approve")
                                                {
                                                    //帳票情報取得（記入者・作成者・承認者）
                                                    using (DataTable dt = util.GetClusterApprovalHistory(cmd, topId, int.Parse(xSheet.Element("repSheetId").Value), int.Parse(xCluster.Element("clusterId").Value)))
                                                    {
                                                        // Create, Inspect and Approve clusters take
                                                        // input_approval_value from the approval history
                                                        // instead, and get no initValue when that returns no
                                                        // rows.
                                                        if (dt.Rows.Count > 0)
                                                            xCluster.Add(new XElement("initValue", dt.Rows[0]["input_approval_value"].ToString()));
                                                    }
                                                }
                                                else
                                                {
                                                    //その他の場合
                                                    xCluster.Add(new XElement("initValue", historyXml.Rows.OfType<DataRow>().Where(
                                                        child => child["rep_sheet_id"].ToString() == xSheet.Element("repSheetId").Value
                                                        && child["cluster_id"].ToString() == xCluster.Element("clusterId").Value).First()["input_value"].ToString()));
                                                }
                                            }
                                            else
                                            {
                                                //入力履歴テーブルから取得する場合
                                                DataTable historySheetNextTable = new DataTable();

                                                //「重複した値」の場合は、直近に入力したシートから情報を取得する処理に移行する
                                                if (xCluster.Element("type").Value == "MultipleChoiceNumber")
                                                {
                                                    //選択肢初期値表示形式取得
                                                    if (historyXml.Rows.OfType<DataRow>().Where(child => child["rep_sheet_id"].ToString() == xSheet.Element("repSheetId").Value
                                                        && child["cluster_id"].ToString() == xCluster.Element("clusterId").Value
                                                        && child["display_value"].ToString() == "" && child["verified"].ToString() == "1").Count() > 0)
                                                    {
                                                        // With display type "1", a history row that is
                                                        // verified but blank triggers a lookup of the next
                                                        // history sheet for this cluster. Blank means an
                                                        // empty display_value here, a length of "0" or an
                                                        // empty input_value in the branches below. The
                                                        // looked-up row supplies the value, and if the
                                                        // lookup returns nothing, no initValue is added.
                                                        historySheetNextTable = util.GetClusterHistorySheetNext(cmd, int.Parse(xSheet.Element("repSheetId").Value), int.Parse(xCluster.Element("clusterId").Value));
                                                        if (historySheetNextTable != null && historySheetNextTable.Rows.Count > 0)
                                                        {
                                                            xCluster.Add(new XElement("initValue", historySheetNextTable.Rows.OfType<DataRow>().Where(
                                                                child => child["rep_sheet_id"].ToString() == xSheet.Element("repSheetId").Value
                                                                && child["cluster_id"].ToString() == xCluster.Element("clusterId").Value).First()["display_value"].ToString()));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // A history row that is not blank, or not verified,
                                                        // is used directly, just as in the other display
                                                        // type.
                                                        xCluster.Add(new XElement("initValue", historyXml.Rows.OfType<DataRow>().Where(
                                                            child => child["rep_sheet_id"].ToString() == xSheet.Element("repSheetId").Value
                                                            && child["cluster_id"].ToString() == xCluster.Element("clusterId").Value).First()["display_value"].ToString()));

                                                    }
                                                }
                                                else if (xCluster.Element("type").Value == "FixedText" || xCluster.Element("type").Value == "FreeDraw")
                                                {
                                                    // As in the other display type, the Windows flag
                                                    // chooses which length column is tested for "0" and
                                                    // then copied.
                                                    var type = historyXml.Rows.OfType<DataRow>().Where(child => child["rep_sheet_id"].ToString() == xSheet.Element("repSheetId").Value
                                                         && child["cluster_id"].ToString() == xCluster.Element("clusterId").Value).First()["binary_file_type"].ToString();
                                                    if (type == "Windows")
                                                    {
                                                        // Windows drawings count as blank when
                                                        // binary_file_length_win is "0" and the row is
                                                        // verified.
                                                        if (historyXml.Rows.OfType<DataRow>().Where(child => child["rep_sheet_id"].ToString() == xSheet.Element("repSheetId").Value && child["cluster_id"].ToString() == xCluster.Element("clusterId").Value
                                                            && child["binary_file_length_win"].ToString() == "0" && child["verified"].ToString() == "1").Count() > 0)
                                                        {
                                                            historySheetNextTable = util.GetClusterHistorySheetNext(cmd, int.Parse(xSheet.Element("repSheetId").Value), int.Parse(xCluster.Element("clusterId").Value));
                                                            if (historySheetNextTable != null && historySheetNextTable.Rows.Count > 0)
                                                            {
                                                                xCluster.Add(new XElement("initValue", historySheetNextTable.Rows.OfType<DataRow>().Where(
                                                                    child => child["rep_sheet_id"].ToString() == xSheet.Element("repSheetId").Value
                                                                    && child["cluster_id"].ToString() == xCluster.Element("clusterId").Value).First()["binary_file_length_win"].ToString()));
                                                            }
                                                        }
                                                        else
                                                        {
                                                            xCluster.Add(new XElement("initValue", historyXml.Rows.OfType<DataRow>().Where(
                                                                child => child["rep_sheet_id"].ToString() == xSheet.Element("repSheetId").Value
                                                                && child["cluster_id"].ToString() == xCluster.Element("clusterId").Value).First()["binary_file_length_win"].ToString()));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Other drawings use binary_file_length for the same
                                                        // blank test.
                                                        if (historyXml.Rows.OfType<DataRow>().Where(child => child["rep_sheet_id"].ToString() == xSheet.Element("repSheetId").Value && child["cluster_id"].ToString() == xCluster.Element("clusterId").Value
                                                            && child["binary_file_length"].ToString() == "0" && child["verified"].ToString() == "1").Count() > 0)
                                                        {
                                                            historySheetNextTable = util.GetClusterHistorySheetNext(cmd, int.Parse(xSheet.Element("repSheetId").Value), int.Parse(xCluster.Element("clusterId").Value));
                                                            if (historySheetNextTable != null && historySheetNextTable.Rows.Count > 0)
                                                            {
                                                                xCluster.Add(new XElement("initValue", historySheetNextTable.Rows.OfType<DataRow>().Where(
                                                                    child => child["rep_sheet_id"].ToString() == xSheet.Element("repSheetId").Value
                                                                    && child["cluster_id"].ToString() == xCluster.Element("clusterId").Value).First()["binary_file_length"].ToString()));
                                                            }
                                                        }
                                                        else
                                                        {
                                                            xCluster.Add(new XElement("initValue", historyXml.Rows.OfType<DataRow>().Where(
                                                                child => child["rep_sheet_id"].ToString() == xSheet.Element("repSheetId").Value
                                                                && child["cluster_id"].ToString() == xCluster.Element("clusterId").Value).First()["binary_file_length"].ToString()));
                                                        }
                                                    }
                                                }
                                                else if (xCluster.Element("type").Value == "FreeText" || xCluster.Element("type").Value == "Image" || xCluster.Element("type").Value == "DrawingImage")
                                                {
                                                    // Image-type clusters count as blank when
                                                    // image_file_length is "0" and the row is verified.
                                                    if (historyXml.Rows.OfType<DataRow>().Where(child => child["rep_sheet_id"].ToString() == xSheet.Element("repSheetId").Value
                                                        && child["cluster_id"].ToString() == xCluster.Element("clusterId").Value
                                                        && child["image_file_length"].ToString() == "0" && child["verified"].ToString() == "1").Count() > 0)
                                                    {
                                                        historySheetNextTable = util.GetClusterHistorySheetNext(cmd, int.Parse(xSheet.Element("repSheetId").Value), int.Parse(xCluster.Element("clusterId").Value));
                                                        if (historySheetNextTable != null && historySheetNextTable.Rows.Count > 0)
                                                        {
                                                            xCluster.Add(new XElement("initValue", historySheetNextTable.Rows.OfType<DataRow>().Where(
                                                                child => child["rep_sheet_id"].ToString() == xSheet.Element("repSheetId").Value
                                                                && child["cluster_id"].ToString() == xCluster.Element("clusterId").Value).First()["image_file_length"].ToString()));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        xCluster.Add(new XElement("initValue", historyXml.Rows.OfType<DataRow>().Where(
                                                            child => child["rep_sheet_id"].ToString() == xSheet.Element("repSheetId").Value
                                                            && child["cluster_id"].ToString() == xCluster.Element("clusterId").Value).First()["image_file_length"].ToString()));
                                                    }
                                                }
                                                else if (xCluster.Element("type").Value == "AudioRecording")
                                                {
                                                    // Audio clusters count as blank when
                                                    // recording_file_length is "0" and the row is
                                                    // verified.
                                                    if (historyXml.Rows.OfType<DataRow>().Where(child => child["rep_sheet_id"].ToString() == xSheet.Element("repSheetId").Value
                                                        && child["cluster_id"].ToString() == xCluster.Element("clusterId").Value
                                                        && child["recording_file_length"].ToString() == "0" && child["verified"].ToString() == "1").Count() > 0)
                                                    {
                                                        historySheetNextTable = util.GetClusterHistorySheetNext(cmd, int.Parse(xSheet.Element("repSheetId").Value), int.Parse(xCluster.Element("clusterId").Value));
                                                        if (historySheetNextTable != null && historySheetNextTable.Rows.Count > 0)
                                                        {
                                                            xCluster.Add(new XElement("initValue", historySheetNextTable.Rows.OfType<DataRow>().Where(
                                                                child => child["rep_sheet_id"].ToString() == xSheet.Element("repSheetId").Value
                                                                && child["cluster_id"].ToString() == xCluster.Element("clusterId").Value).First()["recording_file_length"].ToString()));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        xCluster.Add(new XElement("initValue", historyXml.Rows.OfType<DataRow>().Where(
                                                            child => child["rep_sheet_id"].ToString() == xSheet.Element("repSheetId").Value
                                                            && child["cluster_id"].ToString() == xCluster.Element("clusterId").Value).First()["recording_file_length"].ToString()));
                                                    }
                                                }
                                                else if (xCluster.Element("type").Value == "Create" || xCluster.Element("type").Value == "Inspect" || xCluster.Element("type").Value == "Approve")
                                                {
                                                    // Approval-type clusters ignore the blank-row rule
                                                    // and read the approval history in both display
                                                    // types.
                                                    using (DataTable dt = util.GetClusterApprovalHistory(cmd, topId, int.Parse(xSheet.Element("repSheetId").Value), int.Parse(xCluster.Element("clusterId").Value)))
                                                    {
                                                        if (dt.Rows.Count > 0)
                                                            xCluster.Add(new XElement("initValue", dt.Rows[0]["input_approval_value"].ToString()));
                                                    }
                                                }
                                                else
                                                {
                                                    // All remaining types count as blank when
                                                    // input_value is an empty string and the row is
                                                    // verified.
                                                    if (historyXml.Rows.OfType<DataRow>().Where(child => child["rep_sheet_id"].ToString() == xSheet.Element("repSheetId").Value
                                                        && child["cluster_id"].ToString() == xCluster.Element("clusterId").Value
                                                        && child["input_value"].ToString() == "" && child["verified"].ToString() == "1").Count() > 0)
                                                    {
                                                        historySheetNextTable = util.GetClusterHistorySheetNext(cmd, int.Parse(xSheet.Element("repSheetId").Value), int.Parse(xCluster.Element("clusterId").Value));
                                                        if (historySheetNextTable != null && historySheetNextTable.Rows.Count > 0)
                                                        {
                                                            xCluster.Add(new XElement("initValue", historySheetNextTable.Rows.OfType<DataRow>().Where(
                                                                child => child["rep_sheet_id"].ToString() == xSheet.Element("repSheetId").Value
                                                                && child["cluster_id"].ToString() == xCluster.Element("clusterId").Value).First()["input_value"].ToString()));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        xCluster.Add(new XElement("initValue", historyXml.Rows.OfType<DataRow>().Where(
                                                            child => child["rep_sheet_id"].ToString() == xSheet.Element("repSheetId").Value
                                                            && child["cluster_id"].ToString() == xCluster.Element("clusterId").Value).First()["input_value"].ToString()));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            #endregion

                            #region 作成権限情報
                            // Without cluster role checks, the sheet is finished once its data and
                            // initial values are merged, and the role section below is skipped.
                            if (!clusterRoleSetting) continue;

                            //作業担当者以外
                            if (page.AuthManager.UserInfo.UserId != userId)
                            {
                                //閲覧権限のあるクラスターを取得
                                #region 閲覧
                                cmd.Parameters.Clear();
                                // Three queries run per sheet. clusterRole and clusterHide take
                                // the sheet and user, and the datasets are nested so all three
                                // stay open while clusters are evaluated.
                                cmd.Parameters.Add(DbFactory.CreateParameter("sheet_id", int.Parse(xSheet.Element("repSheetId").Value)));
                                cmd.Parameters.Add(DbFactory.CreateParameter("user_id", page.AuthManager.UserInfo.UserId));
                                cmd.CommandText = queryXml.Element("baseQuery").Element("getData").Element("clusterRole").Value;
                                using (DataSet ds = CommandUtility.GetDataSet(cmd))
                                {
                                    #endregion

                                    #region 非表示
                                    cmd.Parameters.Clear();
                                    cmd.Parameters.Add(DbFactory.CreateParameter("sheet_id", int.Parse(xSheet.Element("repSheetId").Value)));
                                    cmd.Parameters.Add(DbFactory.CreateParameter("user_id", page.AuthManager.UserInfo.UserId));
                                    cmd.CommandText = queryXml.Element("baseQuery").Element("getData").Element("clusterHide").Value;
                                    using (DataSet hide = CommandUtility.GetDataSet(cmd))
                                    {
                                        #endregion

                                        #region 表示権限なし
                                        // clusterRoleNone takes only the sheet ID, so its rows do
                                        // not depend on the current user.
                                        cmd.Parameters.Clear();
                                        cmd.Parameters.Add(DbFactory.CreateParameter("sheet_id", int.Parse(xSheet.Element("repSheetId").Value)));
                                        cmd.CommandText = queryXml.Element("baseQuery").Element("getData").Element("clusterRoleNone").Value;
                                        using (DataSet no = CommandUtility.GetDataSet(cmd))
                                        {
                                            #endregion

                                            // When the user has neither role rows nor hide rows
                                            // for this sheet, clusters keep their stored readOnly
                                            // if the report is editable. If the report is
                                            // read-only, each cluster is forced to "1". The
                                            // per-cluster chain is then skipped and the next sheet
                                            // starts.
                                            if (ds.Tables[0].Rows.Count <= 0 && !(hide.Tables[0].Rows.Count > 0))
                                            {
                                                //「閲覧権限が無いが、更新権限はある」場合、「シートが更新できない場合」でも更新権限が残っていいのか…？
                                                if (readOnly == 1)
                                                {
                                                    // Clusters that were editable get an apply lock only
                                                    // when the read-only state came from the applicant
                                                    // or workflow lock (applicantMode) or from status 4
                                                    // (paginationMode).
                                                    foreach (XElement xCluster in xSheet.Element("clusters").Elements("cluster"))
                                                    {
                                                        #region 申請者ロックの処理（排他中の場合のみ変更）
                                                        if ((applicantMode == 1 || paginationMode == 1) && xCluster.Element("readOnly") != null && xCluster.Element("readOnly").Value == "0")
                                                        {
                                                            SetClusterApplyLock(xCluster, "1");
                                                        }
                                                        #endregion

                                                        // Every cluster must carry a readOnly element, since
                                                        // its Value is set here without a null check.
                                                        xCluster.Element("readOnly").Value = "1";
                                                    }
                                                }
                                                continue;
                                            }

                                            // The role rows are turned into XML named clusterRoles
                                            // and clusterRole, so they can be matched by clusterId
                                            // element text.
                                            ds.DataSetName = "clusterRoles";
                                            ds.Tables[0].TableName = "clusterRole";

                                            XElement clusterRoles = XElement.Parse(ds.GetXml());
                                            // Each cluster takes the first matching case in this
                                            // order: hidden and in the no-role list; hidden and in
                                            // the user's role list; only in the role list; report
                                            // read-only; already read-only; otherwise editable.
                                            foreach (XElement xCluster in xSheet.Element("clusters").Elements("cluster"))
                                            {
                                                // Hidden clusters become read-only with hide "1" and
                                                // have their apply lock cleared, so they are not
                                                // shown as applicant-locked.
                                                if (hide.Tables[0].Rows.OfType<DataRow>().Where(child => child["clusterId"].ToString() == xCluster.Element("clusterId").Value).Count() > 0
                                                    && no.Tables[0].Rows.OfType<DataRow>().Where(child => child["clusterId"].ToString() == xCluster.Element("clusterId").Value).Count() > 0)
                                                {
                                                    xCluster.Element("readOnly").Value = "1";
                                                    if (xCluster.Element("hide") == null)
                                                        xCluster.Add(new XElement("hide"));
                                                    xCluster.Element("hide").Value = "1";

                                                    #region 申請者ロックの解除
                                                    SetClusterApplyLock(xCluster, "0");
                                                    #endregion
                                                }
                                                else if (hide.Tables[0].Rows.OfType<DataRow>().Where(child => child["clusterId"].ToString() == xCluster.Element("clusterId").Value).Count() > 0
                                                    && clusterRoles.Elements("clusterRole").Where(role => role.Element("clusterId").Value == xCluster.Element("clusterId").Value).Count() > 0)
                                                {
                                                    xCluster.Element("readOnly").Value = "1";
                                                    if (xCluster.Element("hide") == null)
                                                        xCluster.Add(new XElement("hide"));
                                                    xCluster.Element("hide").Value = "1";

                                                    #region 申請者ロックの解除
                                                    SetClusterApplyLock(xCluster, "0");
                                                    #endregion
                                                }
                                                //表示なし権限が存在
                                                else if (clusterRoles.Elements("clusterRole").Where(role => role.Element("clusterId").Value == xCluster.Element("clusterId").Value).Count() > 0)
                                                {
                                                    // A role row without a hide row makes the cluster
                                                    // read-only but leaves it visible.
                                                    xCluster.Element("readOnly").Value = "1";

                                                    #region 申請者ロックの解除
                                                    SetClusterApplyLock(xCluster, "0");
                                                    #endregion
                                                }
                                                else if (readOnly == 1)
                                                {
                                                    #region 申請者ロックの処理（排他中の場合のみ変更）
                                                    // When the report is read-only, clusters that were
                                                    // editable get an apply lock if applicantMode or
                                                    // paginationMode is set, and all become read-only.
                                                    // Example: applicantMode 1 and cluster readOnly "0"
                                                    // give apply lock "1" and readOnly "1".
                                                    if ((applicantMode == 1 || paginationMode == 1) && xCluster.Element("readOnly") != null && xCluster.Element("readOnly").Value == "0")
                                                    {
                                                        SetClusterApplyLock(xCluster, "1");
                                                    }
                                                    #endregion

                                                    xCluster.Element("readOnly").Value = "1";
                                                }
                                                else if (xCluster.Element("readOnly") != null && xCluster.Element("readOnly").Value == "1")
                                                {
                                                    // A cluster already read-only in its stored XML
                                                    // stays that way, with its apply lock cleared.
                                                    xCluster.Element("readOnly").Value = "1";

                                                    #region 申請者ロックの解除
                                                    SetClusterApplyLock(xCluster, "0");
                                                    #endregion
                                                }
                                                else
                                                {
                                                    // This is the only place where a cluster becomes
                                                    // editable: the report is editable and no role or
                                                    // hide row names the cluster.
                                                    xCluster.Element("readOnly").Value = "0";
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            #endregion
                        }
                    }
                    // Logged only on the normal path; early error returns and exceptions skip this
                    // entry.
                    Global.logger.Debug("References_ClusterRole___End" + string.Format("(SessionID : {0})", page.Session.SessionID));
                }
                catch (Exception ex)
                {
                    // Any failure during loading is logged with the exception and rethrown. No
                    // document is returned and no lock is attempted.
                    Global.logger.Error(@"Get Report Xml Error.", ex);
                    throw ex;
                }
            }

            // Auto-numbering runs on the finished document after the command is disposed, and the
            // operator is stored on the instance. Load must come before
            // SetAutoNumberingClusterXml, and both run only when an auto-numbering cluster is
            // found.
            autoNumberingOperator = new AutoNumberingOperator(ConnectionManager, top);
            if (autoNumberingOperator.FindsAutoNumberingCluster)
            {
                autoNumberingOperator.Load();
                autoNumberingOperator.SetAutoNumberingClusterXml();
            }

            // locked and readOnly must exist in the stored XML. locked starts at "0", and readOnly
            // receives the final report-wide flag.
            top.Element("top").Element("locked").Value = "0";
            top.Element("top").Element("readOnly").Value = readOnly.ToString();
            // Loads made for a copy never attempt the edit lock.
            if (!isCopyReport)
            {
                bool isLockTarget = true;
                // lockMode "1" turns off edit exclusivity for this report.
                if (top.Element("top").Element("lockMode") != null && top.Element("top").Element("lockMode").Value == "1")
                {
                    // 編集排他を行わない場合(0:編集排他を行う / 1:編集排他を行わない)
                    isLockTarget = false;
                }

                // 更新権限がある場合 かつ クラスター権限判定 かつ 編集排他を行う
                if (readOnly < 1 & clusterRoleSetting && isLockTarget)
                {
                    // The lock is attempted only for an editable report loaded with cluster role
                    // checks. When Executelock returns false, locked becomes "1" while readOnly
                    // keeps its computed value.
                    if (!Executelock(topId, true))
                    {
                        top.Element("top").Element("locked").Value = "1";
                    }
                }

            }
            Global.logger.Debug("End" + string.Format("(SessionID : {0})", page.Session.SessionID));

            // The early error returns above hand back an error XML instead, and skip
            // auto-numbering and locking.
            return top;
        }
    }
}
