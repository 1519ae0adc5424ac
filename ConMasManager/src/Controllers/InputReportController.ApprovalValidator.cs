/*
 * Loads the data for one report's edit screen into its view model, and checks approve or remand
 * requests from the report list and from a single report. ApprovalValidator first compares the
 * posted identification state and report IDs with values kept in the session, but only when the
 * request is an approval. It then looks for applicant locks, missing update-and-approve roles
 * (list requests only) and workflow locks. When any check fails, it builds a message and the list
 * of failing IDs and returns them in a ValidationResult. Its failure fields stay set on the
 * instance after a failed call.
 */
using Wellarix.Standard.Db;
using Wellarix.BrilaTra.Properties.IRResources;
using ConMasManager.Models;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data;
using System.Web.Security;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;

namespace ConMasManager.Controllers
{
    public partial class InputReportController : Controller
    {
        /// <summary>
        /// Fills the model for one report: its top record, options, history, definition, the sheet
        /// for the requested page, clusters and mail template names, followed by the display flags
        /// and settings passed in.
        /// </summary>
        private void MakeInputReportEditTopModel(InputReportEditTopModel model, int repTopId, int pageIndex = 0,
            bool isLayer = false, bool isInitJudgeDisplay = false, bool isForciblyFontSize = false, string errorCode = "")
        {
            string l_user = Common.GetUserID(User.Identity.Name);
            string l_local = Common.getLocal(this.Session);

            // FindTop can return null, and the code allows for it: the definition, clusters and
            // mail names below are filled only when a top record was found.
            model.rep_top = this.irr.FindTop(repTopId, l_user, l_local, true, true);
            model.rep_top_option = this.irr.FindTopOption(repTopId);
            model.RepTops = this.irr.GetRepHistoryList(repTopId, l_user, l_local, false);
            if (model.rep_top != null)
            {
                model.def_top = this.irr.FindDefTop(model.rep_top.def_top_id, l_user, l_local);
            }
            // The page size is 1, so each page holds exactly one sheet and pageIndex chooses which
            // sheet the screen shows.
            model.rep_sheets = new PaginatedList<rep_sheet>(this.irr.FindSheet(repTopId, -1, false, false).AsQueryable(), pageIndex, 1);
            if (model.rep_top != null)
            {
                // Clusters are looked up through the report ID of the current page's sheet, so a
                // sheet must exist on that page.
                model.rep_clusters = this.irr.FindClusterTop(model.rep_sheets[0].rep_top_id, l_user, l_local);
            }
            if (model.rep_top != null && !string.IsNullOrEmpty(model.rep_top.complete_mail))
            {
                // Stores the display name of the completion mail template only when a template key
                // is set; the edit mail name below follows the same rule.
                model.rep_top.complete_mail_name = Common.getMailTempleteName(Wellarix.BrilaTra.Common.Mail.FILE_MAIL_COMPLETE, model.rep_top.complete_mail, l_local);
            }

            if (model.rep_top != null && !string.IsNullOrEmpty(model.rep_top.edit_mail))
            {
                model.rep_top.edit_mail_name = Common.getMailTempleteName(Wellarix.BrilaTra.Common.Mail.FILE_MAIL_EDIT, model.rep_top.edit_mail, l_local);
            }

            model.IsLayer = isLayer;
            model.IsInitJudgeDisplay = isInitJudgeDisplay;
            model.isForciblyFontSize = isForciblyFontSize;
            model.CsvAutoType = true;
            model.ManualNumberingStatus = this.irr.GetManualNumberingStatus(l_user, repTopId);
            // Reads the ENABLE value of the HISTORY_SETTING entry from the common master table;
            // empty string is the default.
            model.EnableHistorySetting = new ConMasUtility(cm)
            .GetMstCommonValue("HISTORY_SETTING",
                "ENABLE", string.Empty);
            // Runs after every model field above is set, so DetailsTopPage receives the filled
            // model together with the session.
            this.irr.DetailsTopPage(HttpContext.Session, model);
            model.ErrorCode = errorCode;
        }

        /// <summary>リクエストを検証し、成功/失敗の情報を返します。</summary>
        private class ApprovalValidator
        {
            /// <summary>
            /// Passed to each ConMasUtility and InputReportRepository that Validate creates, so
            /// every check uses the same connection manager.
            /// </summary>
            private readonly ConnectionManager connectionManager;
            /// <summary>
            /// Source of the identification token and report IDs that IsIdentityConfirmed compares.
            /// </summary>
            private readonly HttpSessionStateBase session;
            /// <summary>
            /// Stays null until a check fails; a successful first call returns null here and for
            /// failedIds.
            /// </summary>
            private string message;
            private IEnumerable<int> failedIds;
            /// <summary>
            /// Set to true on failure and never reset, so later Validate calls on the same instance
            /// also report failure.
            /// </summary>
            private bool isFailed = false;

            /// <summary>コンストラクタ</summary>
            public ApprovalValidator(ConnectionManager connectionManager, HttpSessionStateBase session)
            {
                this.connectionManager = connectionManager;
                this.session = session;
            }

            /// <summary>帳票一覧の承認・差戻し操作に対しリクエストを検証します。</summary>
            /// <param name="model">帳票一覧の Model</param>
            /// <param name="user">ログインユーザー情報</param>
            /// <returns>検証結果（成功/失敗の情報）</returns>
            public ValidationResult Validate(InputReportIndexModel model, System.Security.Principal.IPrincipal user)
            {
                // 対象とする報告書の ID を取得
                IEnumerable<int> repTopIds = model.approveRepTopId == -1
                    ? model.ChkRepTopID.Split(',').Select(id => int.Parse(id))
                    : new int[] { model.approveRepTopId };

                // 署名した内容と異なる場合は処理を中止
                // 単一のSubmitボタンを Javascript で分割しているため、
                // Misuse対策として、サーバ側の処理でも承認時は改めて署名のチェックを行う
                if (model.approveEditStatus == ((int)Wellarix.BrilaTra.API.Data.RepTopEditStatus.INPUT_REP_APPROVED).ToString() &&
                    IsIdentityConfirmed(repTopIds, model.approveIdentificationState) == false)
                {
                    // エラー画面への遷移のためにfailedを true
                    MvcApplication.logger.Error("Invalid Identification.");
                    // When approveRepTopId is -1, the IDs come from the comma list, e.g. "12,15"
                    // gives 12 and 15; int.Parse throws on an empty or non-numeric entry. On an
                    // identity mismatch every requested ID is returned as failed, and the
                    // remaining checks do not run.
                    return new ValidationResult(true, "Invalid Identification.", repTopIds);
                }

                // UserID
                string userId = Common.GetUserID(user.Identity.Name);

                // ConMasUtility
                ConMasUtility util = new ConMasUtility(this.connectionManager);

                // 他ユーザーやセッションロックされていれば検証失敗
                IEnumerable<int> applicantLockIds = repTopIds.Where(repTopId => util.IsApplicantLock(repTopId, userId));

                // 承認者にないロールを持っている場合、検証失敗
                var repo = new InputReportRepository(this.connectionManager);
                // The repository returns the IDs for which the user holds the update-and-approve
                // role. The next two lines keep only the IDs missing from that list, e.g.
                // requested 12,15 with 12 returned leaves 15.
                List<int> haveRoleIds = repo.GetRepTopIdsHaveRoleUpdateRepAndApprove(repTopIds.ToList(), userId);
                var repUpdateRole = repTopIds.ToList();
                repUpdateRole.RemoveAll(id => haveRoleIds.Contains(id));

                // i-Repo WorkFlowでロックされていれば検証失敗
                List<int> repTopIdsLocked = repo.GetRepTopIdsLockedByWorkFlow(repTopIds.ToList());

                // いずれかの理由で検証失敗となった報告書が1以上存在した
                if (applicantLockIds.Any() || repUpdateRole.Any() || repTopIdsLocked.Any())
                {
                    // applicantLockIds is a deferred query, so each Any and AddRange below calls
                    // IsApplicantLock again for every ID.
                    var hasBadIds = new List<int>();
                    if (applicantLockIds.Any())
                    {
                        MvcApplication.logger.Debug($"Approve BadId applicantLockId={string.Join(",", applicantLockIds)}");
                        hasBadIds.AddRange(applicantLockIds);
                    }
                    if (repUpdateRole.Any())
                    {
                        MvcApplication.logger.Debug($"Approve BadId nothing repUpdateRole={string.Join(",", repUpdateRole)}");
                        hasBadIds.AddRange(repUpdateRole);
                    }
                    if (repTopIdsLocked.Any())
                    {
                        MvcApplication.logger.Debug($"Approve BadId locked by i-Repo WorkFlow={string.Join(",", repTopIdsLocked)}");
                        hasBadIds.AddRange(repTopIdsLocked);
                    }
                    // One report can fail several checks; Distinct lists it once, e.g. 15 both
                    // locked and without the role appears once.
                    hasBadIds = hasBadIds.Distinct().ToList();
                    this.isFailed = true;
                    // Names are fetched for the failed IDs only; the name lookup below uses First,
                    // so a row is needed for each failed ID.
                    var reports = repo.GetReportNames(hasBadIds);
                    // The wording names remand only for the remand status; every other status uses
                    // the approve wording.
                    bool isRemand = model.approveEditStatus == ((int)Wellarix.BrilaTra.API.Data.RepTopEditStatus.INPUT_REP_REMAND).ToString();
                    string title = string.Format(IRResource.MSG_FAILUED, IRResource.Report,
                        isRemand ? IRResource.ConMasResource_remand : IRResource.ConMasResource_approve);
                    string names = string.Join("\r\n",
                        hasBadIds.Select(id => string.Format("{0}:{1}", id, reports.First(r => r.RepTopId == id).RepTopName)));
                    // The message is the title line followed by one "id:name" line per failed
                    // report, all joined with CRLF.
                    this.message = string.Join("\r\n", new string[] { title, names });
                    this.failedIds = hasBadIds;
                }

                // Passes on the fields as they stand; success on a fresh instance gives false with
                // null message and IDs.
                return new ValidationResult(this.isFailed, this.message, this.failedIds);
            }

            /// <summary>報告書の単票の承認・差戻し操作に対しリクエストを検証します。</summary>
            /// <param name="model">帳票単票の Model</param>
            /// <param name="user">ログインユーザー情報</param>
            /// <returns>検証結果（成功/失敗の情報）</returns>
            public ValidationResult Validate(InputReportEditTopModel model, System.Security.Principal.IPrincipal user)
            {
                // UserID
                string userId = Common.GetUserID(user.Identity.Name);

                // 署名した内容と異なる場合は処理を中止
                // 単一のSubmitボタンを Javascript で分割しているため、
                // Misuse対策として、サーバ側の処理でも承認時は改めて署名のチェックを行う
                if (model.approveEditStatus == ((int)Wellarix.BrilaTra.API.Data.RepTopEditStatus.INPUT_REP_APPROVED).ToString() &&
                    IsIdentityConfirmed(new int[] { model.rep_top.rep_top_id }, model.approveIdentificationState) == false)
                {
                    // エラー画面への遷移のためにfailedを true
                    MvcApplication.logger.Error("Invalid Identification.");
                    // The session IDs must equal this single report's ID as text, e.g. "12", or
                    // the request is rejected before any lock check.
                    return new ValidationResult(true, "Invalid Identification.", new int[] { model.rep_top.rep_top_id });
                }

                // ConMasUtility
                ConMasUtility util = new ConMasUtility(this.connectionManager);

                // 他ユーザーやセッションロックされていれば検証失敗
                bool hasApplicantLock = util.IsApplicantLock(model.rep_top.rep_top_id, userId);

                // i-Repo WorkFlowでロックされていれば検証失敗
                var repo = new InputReportRepository(this.connectionManager);
                // The single-report path has no role check; it checks only applicant and workflow
                // locks, and the workflow query gets a one-element list.
                List<int> repTopIdsLocked = repo.GetRepTopIdsLockedByWorkFlow(new List<int>() { model.rep_top.rep_top_id });

                // いずれかの理由で検証失敗となった
                if (hasApplicantLock || repTopIdsLocked.Any())
                {
                    if (hasApplicantLock)
                    {
                        // Both reasons are logged at Error level, unlike the list path, which logs
                        // at Debug.
                        MvcApplication.logger.Error($"Approve BadId applicantLockId={model.rep_top.rep_top_id}");
                    }
                    if (repTopIdsLocked.Any())
                    {
                        MvcApplication.logger.Error($"Approve BadId locked by i-Repo WorkFlow={model.rep_top.rep_top_id}");
                    }
                    this.isFailed = true;
                    bool isRemand = model.approveEditStatus == ((int)Wellarix.BrilaTra.API.Data.RepTopEditStatus.INPUT_REP_REMAND).ToString();
                    // This message is only the title line; unlike the list path it adds no report
                    // names.
                    this.message = string.Format(IRResource.MSG_FAILUED, IRResource.Report,
                        isRemand ? IRResource.ConMasResource_remand : IRResource.ConMasResource_approve);
                    // The one report is the only failed ID.
                    this.failedIds = new int[] { model.rep_top.rep_top_id };
                }

                return new ValidationResult(this.isFailed, this.message, this.failedIds);
            }

            /// <summary>署名が正しい場合は true を返します。</summary>
            /// <returns>署名した内容と処理対象が正しく一致していた場合は true</returns>
            public bool IsIdentityConfirmed(IEnumerable<int> repTopIds, string approveIdentificationState)
            {
                // Missing session entries read as null through the as cast.
                string actualState = this.session["ApproveIdentificationToken"] as string;
                string actualRepIds = this.session["ApproveRepTopIds"] as string;
                // Both values must match exactly. IDs are compared as joined text, so order
                // counts: session "12,15" does not match 15,12.
                if (actualState != approveIdentificationState || actualRepIds != string.Join(",", repTopIds))
                {
                    return false;
                }
                return true;
            }

            /// <summary>検証結果（成功/失敗の情報）</summary>
            public class ValidationResult
            {
                /// <summary>検証に失敗した場合は true、成功すれば false</summary>
                public readonly bool IsFailed;
                /// <summary>検証に失敗した場合のメッセージ</summary>
                public readonly string Message;
                /// <summary>検証に失敗した場合は、検証に失敗した報告書のID一覧</summary>
                public readonly IEnumerable<int> FailedIds;

                /// <summary>コンストラクタ</summary>
                public ValidationResult(bool isFailed, string message, IEnumerable<int> failedIds)
                {
                    // The fields are readonly, so a result cannot change after it is built.
                    this.IsFailed = isFailed;
                    this.Message = message;
                    this.FailedIds = failedIds;
                }
            }
        }
    }
}
