/*
 * Copies the values held in errorModel back onto model, which is changed in place through ref, for
 * the case where an approval request ends in error. Sheets are paired by rep_sheet_id and clusters
 * by cluster_id. The cluster_type of each cluster decides which fields are copied. Dropdown lists
 * are rebuilt around the copied value so that value shows as selected. When the method ends, the
 * edit-sheet entry in Session is removed whether or not the copy succeeded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Xml.Linq;
using Wellarix.BrilaTra;
using Wellarix.BrilaTra.Common;
using Wellarix.Standard;
using ConMasManager.Models;
using Ionic.Zip;
using log4net;
using Newtonsoft.Json;

namespace ConMasManager.Controllers
{
    /// <summary>
    /// 入力帳票のコントローラクラス
    /// </summary>
    public partial class InputReportController : Controller
    {

        #region 決裁申請にエラーの場合データの戻すフルで
        /// <summary>
        /// 決裁申請にエラーの場合のデータ設定
        /// </summary>
        /// <param name="model">入力帳票編集モデル</param>
        /// <param name="errorModel">エラーデータ</param>
        private void returnEditSheetData(ref InputReportEditSheetModel model, InputReportEditSheetModel errorModel)
        {
            // Every lookup below uses First(), so model and errorModel must hold the same ids. A
            // sheet or cluster in model with no partner in errorModel throws
            // InvalidOperationException, and clusters after it are left uncopied. Each assignment
            // repeats its own linear search of the errorModel list.
            try
            {

                #region "Following field will be update from result"

                // Sheet
                foreach (var sheet in model.rep_sheets)
                {
                    // The name is read from model itself, not from errorModel: the first model
                    // sheet with this rep_sheet_id. It stays unchanged unless ids repeat, in which
                    // case every duplicate takes the first one's name.
                    sheet.rep_sheet_name = model.rep_sheets.Where(child => child.rep_sheet_id == sheet.rep_sheet_id).First().rep_sheet_name;

                    //Sheet remark           
                    sheet.sheet_remarks_name1 = errorModel.rep_sheets.Where(child => child.rep_sheet_id == sheet.rep_sheet_id).First().sheet_remarks_name1;
                    // The remark labels and remark values one to ten are copied field by field
                    // from the matching errorModel sheet, so a new remark slot needs its own line
                    // here.
                    sheet.sheet_remarks_name2 = errorModel.rep_sheets.Where(child => child.rep_sheet_id == sheet.rep_sheet_id).First().sheet_remarks_name2;
                    sheet.sheet_remarks_name3 = errorModel.rep_sheets.Where(child => child.rep_sheet_id == sheet.rep_sheet_id).First().sheet_remarks_name3;
                    sheet.sheet_remarks_name4 = errorModel.rep_sheets.Where(child => child.rep_sheet_id == sheet.rep_sheet_id).First().sheet_remarks_name4;
                    sheet.sheet_remarks_name5 = errorModel.rep_sheets.Where(child => child.rep_sheet_id == sheet.rep_sheet_id).First().sheet_remarks_name5;
                    sheet.sheet_remarks_name6 = errorModel.rep_sheets.Where(child => child.rep_sheet_id == sheet.rep_sheet_id).First().sheet_remarks_name6;
                    sheet.sheet_remarks_name7 = errorModel.rep_sheets.Where(child => child.rep_sheet_id == sheet.rep_sheet_id).First().sheet_remarks_name7;
                    sheet.sheet_remarks_name8 = errorModel.rep_sheets.Where(child => child.rep_sheet_id == sheet.rep_sheet_id).First().sheet_remarks_name8;
                    sheet.sheet_remarks_name9 = errorModel.rep_sheets.Where(child => child.rep_sheet_id == sheet.rep_sheet_id).First().sheet_remarks_name9;
                    sheet.sheet_remarks_name10 = errorModel.rep_sheets.Where(child => child.rep_sheet_id == sheet.rep_sheet_id).First().sheet_remarks_name10;

                    // Remark values follow the same pairing as the labels above.
                    sheet.sheet_remarks1 = errorModel.rep_sheets.Where(child => child.rep_sheet_id == sheet.rep_sheet_id).First().sheet_remarks1;
                    sheet.sheet_remarks2 = errorModel.rep_sheets.Where(child => child.rep_sheet_id == sheet.rep_sheet_id).First().sheet_remarks2;
                    sheet.sheet_remarks3 = errorModel.rep_sheets.Where(child => child.rep_sheet_id == sheet.rep_sheet_id).First().sheet_remarks3;
                    sheet.sheet_remarks4 = errorModel.rep_sheets.Where(child => child.rep_sheet_id == sheet.rep_sheet_id).First().sheet_remarks4;
                    sheet.sheet_remarks5 = errorModel.rep_sheets.Where(child => child.rep_sheet_id == sheet.rep_sheet_id).First().sheet_remarks5;
                    sheet.sheet_remarks6 = errorModel.rep_sheets.Where(child => child.rep_sheet_id == sheet.rep_sheet_id).First().sheet_remarks6;
                    sheet.sheet_remarks7 = errorModel.rep_sheets.Where(child => child.rep_sheet_id == sheet.rep_sheet_id).First().sheet_remarks7;
                    sheet.sheet_remarks8 = errorModel.rep_sheets.Where(child => child.rep_sheet_id == sheet.rep_sheet_id).First().sheet_remarks8;
                    sheet.sheet_remarks9 = errorModel.rep_sheets.Where(child => child.rep_sheet_id == sheet.rep_sheet_id).First().sheet_remarks9;
                    sheet.sheet_remarks10 = errorModel.rep_sheets.Where(child => child.rep_sheet_id == sheet.rep_sheet_id).First().sheet_remarks10;
                }

                // Cluster 
                foreach (var cluster in model.rep_clusters)
                {

                    // This comparison uses ==, so a null cluster_type is handled here, but the
                    // Equals calls further down would then throw NullReferenceException.
                    if (cluster.cluster_type == "FixedText"
                        || cluster.cluster_type == "FreeText"
                        || cluster.cluster_type == "DrawingImage"
                        || cluster.cluster_type == "Image")
                    {
                        // For these four types the shown value is taken from errorModel's
                        // input_value, not its display_value. The cluster's own input_value is
                        // left as it was.
                        cluster.display_value = errorModel.rep_clusters.Where(child => child.cluster_id == cluster.cluster_id).First().input_value;
                    }
                    else
                    {
                        // Other types copy input and display values only when cluster_role is the
                        // string "1". Any other role keeps model's values.
                        if (cluster.cluster_role == "1")
                        {
                            // This must run before the Select branch below, which preselects
                            // cluster.input_value. For a Select cluster with role "1", the list
                            // therefore shows errorModel's value. For other roles it shows model's
                            // own value.
                            cluster.input_value = errorModel.rep_clusters.Where(child => child.cluster_id == cluster.cluster_id).First().input_value;
                            cluster.display_value = errorModel.rep_clusters.Where(child => child.cluster_id == cluster.cluster_id).First().display_value;
                        }
                    }

                    if (cluster.cluster_type.Equals("Check")
                       || cluster.cluster_type == "Action")
                    {
                        // Check and Action clusters carry their state in input_check_value, which
                        // is copied separately from input_value.
                        cluster.input_check_value = errorModel.rep_clusters.Where(child => child.cluster_id == cluster.cluster_id).First().input_check_value;
                    }

                    if (cluster.cluster_type.Equals("Select"))
                    {
                        // The list is rebuilt from its current items, with "Value" and "Text" as
                        // the field names and input_value as the selection. SelectClusterList must
                        // not be null here, or ToList throws.
                        cluster.SelectClusterList = new SelectListEx(cluster.SelectClusterList.ToList(),
                                                                                                "Value",
                                                                                                "Text", cluster.input_value);
                        // Keyboard entry state travels with Select clusters so a typed value is
                        // not lost.
                        cluster.IsKeyboardInput = errorModel.rep_clusters.Where(child => child.cluster_id == cluster.cluster_id).First().IsKeyboardInput;
                        cluster.KeyboardValue = errorModel.rep_clusters.Where(child => child.cluster_id == cluster.cluster_id).First().KeyboardValue;
                    }

                    //Multi select
                    if (cluster.cluster_type.Equals("MultiSelect"))
                    {
                        // multi_input_value is restored first because the rebuilt list on the next
                        // line preselects from it.
                        cluster.multi_input_value = errorModel.rep_clusters.Where(child => child.cluster_id == cluster.cluster_id).First().multi_input_value;
                        cluster.MultiSelectClusterList = new MultiSelectListEx(cluster.MultiSelectClusterList.ToList(),
                                                                                                "Value",
                                                                                                "Text", cluster.multi_input_value);
                        cluster.IsKeyboardInput = errorModel.rep_clusters.Where(child => child.cluster_id == cluster.cluster_id).First().IsKeyboardInput;
                        cluster.KeyboardValue = errorModel.rep_clusters.Where(child => child.cluster_id == cluster.cluster_id).First().KeyboardValue;
                    }

                    // Approve, Create and Inspect share the approver fields. Approve alone adds
                    // the applicant fields in the nested check.
                    if (cluster.cluster_type.Equals("Approve") || cluster.cluster_type.Equals("Create") || cluster.cluster_type.Equals("Inspect"))
                    {
                        cluster.approver = errorModel.rep_clusters.Where(child => child.cluster_id == cluster.cluster_id).First().approver;
                        cluster.approver_date = errorModel.rep_clusters.Where(child => child.cluster_id == cluster.cluster_id).First().approver_date;
                        cluster.approver_comment = errorModel.rep_clusters.Where(child => child.cluster_id == cluster.cluster_id).First().approver_comment;

                        // The status selection is taken straight from errorModel's input_value
                        // rather than cluster.input_value. It is therefore restored even when the
                        // role check above skipped this cluster.
                        cluster.ApproveStatusList = new SelectListEx(cluster.ApproveStatusList.ToList(),
                                                                                                "Value",
                                                                                                "Text", errorModel.rep_clusters.Where(child => child.cluster_id == cluster.cluster_id).First().input_value);

                        // ApproveUserList is preselected with errorModel's approver, the same
                        // value copied three lines above.
                        cluster.ApproveUserList = new SelectListEx(cluster.ApproveUserList.ToList(),
                                                                                               "Value",
                                                                                               "Text", errorModel.rep_clusters.Where(child => child.cluster_id == cluster.cluster_id).First().approver);

                        if (cluster.cluster_type.Equals("Approve"))
                        {
                            // Applicant name, date and comment exist only on Approve clusters.
                            cluster.applicant = errorModel.rep_clusters.Where(child => child.cluster_id == cluster.cluster_id).First().applicant;
                            cluster.applicant_date = errorModel.rep_clusters.Where(child => child.cluster_id == cluster.cluster_id).First().applicant_date;
                            cluster.applicant_comment = errorModel.rep_clusters.Where(child => child.cluster_id == cluster.cluster_id).First().applicant_comment;

                            // The property name AppricantUserList is used as spelled.
                            cluster.AppricantUserList = new SelectListEx(cluster.AppricantUserList.ToList(),
                                                                                                 "Value",
                                                                                                 "Text", errorModel.rep_clusters.Where(child => child.cluster_id == cluster.cluster_id).First().applicant);

                            // ApproveMode is copied only for Approve clusters.
                            cluster.ApproveMode = errorModel.rep_clusters.Where(child => child.cluster_id == cluster.cluster_id).First().ApproveMode;
                        }

                    }

                    // Approve clusters restore three mail template choices. Every other cluster
                    // type, including Create and Inspect, goes to the else branch and restores
                    // change_mail.
                    if (cluster.cluster_type.Equals("Approve"))
                    {
                        // Each mail value is copied and its template list rebuilt with that same
                        // value preselected.
                        cluster.apply_mail = errorModel.rep_clusters.Where(child => child.cluster_id == cluster.cluster_id).First().apply_mail;
                        cluster.MailApplyTempleteList = new SelectListEx(cluster.MailApplyTempleteList.ToList(),
                                                                                                "Value",
                                                                                                "Text", errorModel.rep_clusters.Where(child => child.cluster_id == cluster.cluster_id).First().apply_mail);

                        // approve_mail follows the same copy-and-rebuild pattern as apply_mail.
                        cluster.approve_mail = errorModel.rep_clusters.Where(child => child.cluster_id == cluster.cluster_id).First().approve_mail;
                        cluster.MailApproveTempleteList = new SelectListEx(cluster.MailApproveTempleteList.ToList(),
                                                                                                "Value",
                                                                                                "Text", errorModel.rep_clusters.Where(child => child.cluster_id == cluster.cluster_id).First().approve_mail);

                        // remand_mail likewise follows the same pattern.
                        cluster.remand_mail = errorModel.rep_clusters.Where(child => child.cluster_id == cluster.cluster_id).First().remand_mail;
                        cluster.MailRemandTempleteList = new SelectListEx(cluster.MailRemandTempleteList.ToList(),
                                                                                                "Value",
                                                                                                "Text", errorModel.rep_clusters.Where(child => child.cluster_id == cluster.cluster_id).First().remand_mail);
                    }
                    else
                    {
                        // Because this branch runs for every non-Approve cluster,
                        // MailChangeTempleteList must be non-null on all of them, or ToList
                        // throws.
                        cluster.change_mail = errorModel.rep_clusters.Where(child => child.cluster_id == cluster.cluster_id).First().change_mail;
                        cluster.MailChangeTempleteList = new SelectListEx(cluster.MailChangeTempleteList.ToList(),
                                                                                                "Value",
                                                                                                "Text", errorModel.rep_clusters.Where(child => child.cluster_id == cluster.cluster_id).First().change_mail);
                    }


                    // Split date and time parts are copied only for CalendarDate or Date clusters
                    // when ClusterParameter.UseTime returns true for the cluster's
                    // input_parameter. Date clusters without it rely on input_value, which was
                    // copied above only for role "1".
                    if ((cluster.cluster_type.Equals("CalendarDate") || cluster.cluster_type.Equals("Date")) && ClusterParameter.UseTime(cluster.input_parameter))
                    {
                        cluster.input_value_date = errorModel.rep_clusters.Where(child => child.cluster_id == cluster.cluster_id).First().input_value_date;
                        cluster.input_value_time = errorModel.rep_clusters.Where(child => child.cluster_id == cluster.cluster_id).First().input_value_time;
                    }

                    //Cluster comment
                    cluster.comment_value = errorModel.rep_clusters.Where(child => child.cluster_id == cluster.cluster_id).First().comment_value;
                    // These lines run for every cluster regardless of type: comment, verification
                    // flags and change reason.
                    cluster.Verified = errorModel.rep_clusters.Where(child => child.cluster_id == cluster.cluster_id).First().Verified;
                    cluster.IsVerified = errorModel.rep_clusters.Where(child => child.cluster_id == cluster.cluster_id).First().IsVerified;
                    cluster.ChangeReason = errorModel.rep_clusters.Where(child => child.cluster_id == cluster.cluster_id).First().ChangeReason;
                }
            }
            catch (Exception ex)
            {
                // The exception is rethrown to the caller, so the finally block is the only
                // cleanup.
                throw ex;
            }
            finally
            {
                // The finally block runs on success and on failure. The session entry under
                // Session_Key_EditSheet_Info is cleared either way, even when a lookup above threw
                // partway through.
                Session.Remove(Session_Key_EditSheet_Info);
            }

            #endregion
        }
        #endregion
    }
}
