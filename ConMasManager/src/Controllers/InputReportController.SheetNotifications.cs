/*
 * Handles saving an edited report sheet and the per-cluster screens for mail notification,
 * flow-link and webhook settings. EditSheet runs a fixed sequence: role check, refresh of the
 * posted cluster metadata, input validation, save, then outbound notifications. Every failure puts
 * the model in Session and redirects to Details in EditSheet mode so the page can show the input
 * again. Each cluster editor has a GET action that checks roles and builds a one-sheet page, and a
 * POST action that branches on the filter Mode (EDIT, CANCEL or REGIST) to choose the editable or
 * read-only partial view. Once an action enters its try block, cm is disposed in its finally
 * block.
 */
using System;
using System.Data;
using System.Linq;
using System.Web.Mvc;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using ConMasManager.Models;
using Wellarix.Standard.Db;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Wellarix.Standard;
using Wellarix.BrilaTra.Common.Linkage;
using Wellarix.BrilaTra.Properties.IRResources;
using System.Runtime.ExceptionServices;

namespace ConMasManager.Controllers
{
    /// <summary>
    /// 全帳票を管理するクラス
    /// </summary>
    public partial class InputReportController : Controller
    {
        #region 新規登録処理

        /// <summary>
        /// リポートシート編集を行います。
        /// </summary>
        /// <param name="model">リポートシート情報</param>
        /// <returns>リポートシート明細画面</returns>
        [UnLockFilter]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditSheet(InputReportEditSheetModel model)
        {
            // 入力取り消し時
            if (!string.IsNullOrEmpty(model.isCanceled)) {
                // A non-empty isCanceled value discards the posted edit before any role check or
                // save, and returns to Details at the same report and row. This and every later
                // redirect read rep_sheets[0], so the posted model must carry at least one sheet.
                return RedirectToAction("Details", new { id = model.rep_sheets[0].rep_top_id, rowNum = model.rep_sheets[0].rownum });
            }

            // ViewModelの入力チェック
            if (ModelState.IsValid)
            {
                // From here on, any exception from the role check, cluster lookup, validation or
                // save reaches the outer catch. The nested try around notifications keeps a
                // notification failure from reaching it after SaveSheet has run.
                try
                {
                    MvcApplication.logger.Debug("Start");

                    #region ヘッダー部権限チェック
                    // Roles are read for the report of the first posted sheet. Access needs
                    // role_read or role_update equal to "1" in the first returned row, plus
                    // IsReferRep on the model's RoleManager. A null or empty table counts as no
                    // rights.
                    using (DataTable dtA = new ConMasUtility(this.cm).GetReportRole(model.rep_sheets[0].rep_top_id, ConMasUtility.DefRepType.Standard, Common.GetUserID(User.Identity.Name)))
                    {
                        if (dtA == null || dtA.Rows.Count == 0 || (dtA.Rows[0]["role_read"].ToString() != "1" && dtA.Rows[0]["role_update"].ToString() != "1") || model.RoleManager.IsReferRep == false)
                        {
                            unLockTable();
                            // A rejected user gets the full RoleError view, after unLockTable,
                            // instead of the redirect used by the other failure paths.
                            return View("RoleError");
                        }
                    }
                    #endregion

                    #region クラスタデータ取得
                    // Posted cluster metadata is replaced rather than used as sent. Auto-numbering
                    // clusters are removed first. The rest get name, type and input parameter from
                    // the display list that is loaded for the first remaining cluster's sheet id.
                    if (model.rep_clusters != null && model.rep_clusters.Count > 0)
                    {
                        // E/M欄情報の削除はDBからかクライアントのデータから行うので先に削除しておく
                        model.rep_clusters.RemoveAll(c => AutoNumbering.ClusterIs(c.cluster_type, c.input_parameter));
                        // DBから必要情報を取得して差し込む
                        List<rep_cluster> allClusters = model.rep_clusters.Count > 0 ? irr.FindClusterDisplay(model.rep_clusters[0].rep_sheet_id, Common.GetUserID(User.Identity.Name), Common.GetLocale(),   -1, false) : null;
                        // If the lookup returns null or nothing, the posted clusters keep the
                        // metadata the client sent, and both type filters below are skipped.
                        if (allClusters != null && allClusters.Count > 0)
                        {
                            foreach (var c in model.rep_clusters)
                            {
                                // 未使用情報を除く全クラスタから該当のクラスタを検索
                                if (allClusters.Exists(child => child.rep_sheet_id == c.rep_sheet_id && child.cluster_id == c.cluster_id))
                                {
                                    // A match needs both sheet id and cluster id to agree. A
                                    // posted cluster with no stored match keeps its posted values.
                                    var found = allClusters.Where(child => child.rep_sheet_id == c.rep_sheet_id && child.cluster_id == c.cluster_id).First();
                                    c.cluster_name = found.cluster_name;
                                    c.cluster_type = found.cluster_type;
                                    c.input_parameter = found.input_parameter;
                                }
                            }
                            //Scandit機能を削除した判定
                            model.rep_clusters.RemoveAll(c => c.cluster_type == "Scandit");

                            //EdgeOCR機能を削除した判定
                            model.rep_clusters.RemoveAll(c => c.cluster_type == "EdgeOCR");
                        }
                    }
                    #endregion

                    #region 入力値チェック
                    // InValidData fills these through ref when validation fails; -1 and the empty
                    // string are only starting values.
                    int error_cluster_id = -1;
                    string error_cluster_name = string.Empty;
                    if (irr.InValidData(model, Request.Files, ref error_cluster_id, ref error_cluster_name) == false)
                    {
                        // The failing cluster goes into errorInfo with the second flag false,
                        // while the server and model-state errors below pass true. The whole model
                        // is stored under Session_Key_EditSheet_Info so Details can show the
                        // user's input again in EditSheet mode.
                        model.errorInfo = new ErrorInfo(error_cluster_name, false, error_cluster_id);
                        Session.Add(Session_Key_EditSheet_Info, model);

                        return RedirectToAction("Details", new { id = model.rep_sheets[0].rep_top_id, rowNum = model.rep_sheets[0].rownum, mode = "EditSheet" });
                    }
                    #endregion

                    #region データベース更新

                    // DB更新処理を実行 
                    List<DirectSendData> autoLinkCluConfig = Direct.isLinked(this.cm) ? new List<DirectSendData>() : null;
                    // SaveSheet returns the mails to send and, through ref, fills
                    // autoLinkCluConfig. When Direct is not linked the list starts as null, so no
                    // flow-link entries are collected.
                    List<MailSendData> mailList = irr.SaveSheet(model, Common.GetUserID(User.Identity.Name), Request.Files, Server.MapPath(""), Common.getLocal(Session), ref autoLinkCluConfig);

                    // The message joins sheet id and name with a colon; for example, sheet 12
                    // named Inspection gives "12:Inspection". The action then redirects, and
                    // ViewBag does not carry over to the Details request.
                    ViewBag.Message = string.Format(IRResource.updateSheetMessage, model.rep_sheets[0].rep_sheet_id.ToString() + ":" + model.rep_sheets[0].rep_sheet_name);

                    #endregion

                    #region メール送信
                    // Errors in mail, flow-link, webhook or CSV sending are caught here, after
                    // SaveSheet has already run. The action then redirects to Details just as it
                    // does on success.
                    try
                    {
                        // Session["URL_HOST"] must be set; if it is missing, ToString throws
                        // inside this try and the case is handled as a notification failure.
                        Mail m = new Mail(cm, Common.GetUserID(User.Identity.Name), Session["URL_HOST"].ToString(), string.Empty);
                        // 変更や申請等のメールを送信
                        foreach (MailSendData mail in mailList)
                        {
                            // Each MailSendData entry from SaveSheet is sent in list order, with
                            // its type and its report, sheet, cluster and template ids.
                            m.Send(mail.MailType, mail.TopId, mail.SheetId, mail.ClusterId, mail.TempleteId);
                        }
                        //自動flow連携
                        Direct d = Direct.isLinked(this.cm) ? new Direct(this.cm, Common.GetUserID(User.Identity.Name), Request.UserHostName) : null;
                        // 自動flow連携
                        if (d != null && autoLinkCluConfig != null)
                        {
                            // Flow-link sends run only when a Direct instance exists and SaveSheet
                            // produced a list for it.
                            foreach (DirectSendData dl in autoLinkCluConfig)
                            {
                                d.Send(dl.Key, dl.TopId, dl.SheetId, dl.ClusterId, dl.TemplateIds);
                            }
                        }
                        // 申請が完成していれば、完成メールを送信
                        if (m.IsComplete(model.rep_sheets[0].rep_top_id))
                        {
                            // When IsComplete is true, a Complete mail is sent at report level,
                            // with -1 for sheet and cluster and an empty template. The flow link,
                            // webhook and CSV send then follow in that order. Each is gated on its
                            // own linkage check except the CSV send.
                            m.Send(Mail.Type.Complete, model.rep_sheets[0].rep_top_id, -1, -1, "");
                            // Template ids for the completion event are looked up for this report
                            // through the Direct instance before sending.
                            if (d != null) d.Send(TemplateKey.rep_complete, model.rep_sheets[0].rep_top_id, -1, -1, d.GetTemplateIds(model.rep_sheets[0].rep_top_id, TemplateKey.rep_complete));
                            // webhook通知
                            Webhook h = Webhook.isLinked(this.cm) ? new Webhook(this.cm, Common.GetUserID(User.Identity.Name), Request.UserHostName) : null;
                            // The webhook sends with the scope string "rep", and only when
                            // Webhook.isLinked returned true.
                            if (h != null) h.Send(TemplateKey.rep_complete, model.rep_sheets[0].rep_top_id, h.GetTemplateIds(model.rep_sheets[0].rep_top_id, TemplateKey.rep_complete), "rep");
                            // MBCloud連携
                            MbCloudSendOperator mbCloudOp = new MbCloudSendOperator(cm ,Common.GetUserID(User.Identity.Name), Request.UserHostName);
                            // On completion, the CSV send runs with no linkage check and true as
                            // its second argument.
                            mbCloudOp.SendCsvFromRepRegist(model.rep_sheets[0].rep_top_id,true);
                        }
                    }
                    catch (Exception m)
                    {
                        // The exception is logged with the requesting host name, and the mail
                        // error text is added to ModelState.
                        MvcApplication.logger.Error(Request.UserHostName, m);
                        ModelState.AddModelError("", IRResource.mailErrorMessage);
                    }
                    #endregion

                    return RedirectToAction("Details", new { id = model.rep_sheets[0].rep_top_id, rowNum = model.rep_sheets[0].rownum });
                }
                #region 例外処理
                catch (Exception e)
                {
                    // The model goes into Session with the server-error message flagged true, and
                    // the user returns to Details in EditSheet mode.
                    MvcApplication.logger.Error(Request.UserHostName, e);
                    model.errorInfo = new ErrorInfo(IRResource.serverError, true, -1);
                    Session.Add(Session_Key_EditSheet_Info, model);

                    return RedirectToAction("Details", new { id = model.rep_sheets[0].rep_top_id, rowNum = model.rep_sheets[0].rownum, mode = "EditSheet" });
                }
                #endregion
                #region Finally処理
                finally
                {
                    // This runs on every exit from the try block, including the RoleError return
                    // and each redirect.
                    if (cm != null)
                        cm.Dispose();
                }
                #endregion
            }

            // Only an invalid ModelState reaches this point. cm is not disposed on this path, and
            // the model is stored with the generic invalid-input message before the EditSheet-mode
            // redirect.
            model.errorInfo = new ErrorInfo(IRResource.inValidMessage, true, -1);
            Session.Add(Session_Key_EditSheet_Info, model);

            return RedirectToAction("Details", new { id = model.rep_sheets[0].rep_top_id, rowNum = model.rep_sheets[0].rownum, mode = "EditSheet" });
        }

        #endregion

        #region リポートクラスタメール通知編集


        /// <summary>
        /// リポートクラスタメール通知編集
        /// </summary>
        /// <param name="repTopId">リポートNo</param>
        /// <param name="pageIndex">ページ番号</param>
        /// <returns>リポートクラスタメール通知編集画面</returns>
        public ActionResult EditClusterMail(int repTopId, int pageIndex)
        {
            // Only Ajax requests get a partial view; any other request receives an EmptyResult.
            if (Request.IsAjaxRequest())
            {
                // The model is created before the try so that the catch can still return it, with
                // the server error in ModelState.
                InputReportEditClusterMailModel model = new InputReportEditClusterMailModel();
                try
                {
                    MvcApplication.logger.Debug("Start");
                    ConMasUtility myutil = new ConMasUtility(cm);

                    #region ヘッダー部権限チェック
                    using (DataTable dtA = myutil.GetReportRole(repTopId, ConMasUtility.DefRepType.Standard, Common.GetUserID(User.Identity.Name)))
                    {
                        // The header role rule matches EditSheet's, except that IsReferRep is read
                        // from a newly constructed model rather than a posted one.
                        if (dtA == null || dtA.Rows.Count == 0 || (dtA.Rows[0]["role_read"].ToString() != "1" && dtA.Rows[0]["role_update"].ToString() != "1") || model.RoleManager.IsReferRep == false)
                        {
                            return PartialView("RoleError");
                        }
                    }
                    #endregion

                    // The model is filled through ref for the sheet at pageIndex.
                    this.MakeEditClusterMailModel(ref model, repTopId, pageIndex);
                    return PartialView(model);
                }
                catch (Exception e)
                {
                    MvcApplication.logger.Error(Request.UserHostName, e);
                    ModelState.AddModelError("", IRResource.serverError);
                    return PartialView(model);
                }
                finally
                {
                    if (cm != null)
                        cm.Dispose();
                }
            }
            else
            {
                return new EmptyResult();
            }
        }
        /// <summary>
        /// リポートクラスタメール通知編集
        /// </summary>
        /// <param name="model">Viewモデル</param>
        /// <param name="repTopId">リポートNo</param>
        /// <param name="pageIndex">ページ番号</param>
        private void MakeEditClusterMailModel(ref InputReportEditClusterMailModel model, int repTopId, int pageIndex)
        {
            // With a page size of 1, each page holds one sheet. Everything below reads
            // rep_sheets[0], so the requested page must contain a sheet.
            model.rep_sheets = new PaginatedList<rep_sheet>(irr.FindSheet(repTopId, -1, false, false).AsQueryable(), pageIndex, 1);

            int rep_sheet_no = model.rep_sheets[0].rep_sheet_no;
            // Clusters are loaded for that sheet's id with the session locale.
            model.rep_clusters = irr.FindClusterDisplay(model.rep_sheets[0].rep_sheet_id, Common.GetUserID(User.Identity.Name), Common.getLocal(Session),  -1, false);

            // IsUnlock is passed as false to FindTop.
            const bool IsUnlock = false;
            //各検索ボタンで使うIsUnlock
            rep_top repTop = irr.FindTop(repTopId, Common.GetUserID(User.Identity.Name), Common.getLocal(Session), false, IsUnlock);

            // Each cluster is stamped with the report id, the sheet number, and the locked,
            // edit-refer, current and workflow-lock states copied from the report top.
            model.rep_clusters.ForEach(c => {
                c.rep_top_id = repTopId; 
                c.rep_sheet_no = rep_sheet_no;
                c.Locked = repTop.locked;
                c.EditReferStatus = repTop.edit_refer_status;
                c.CurrentFlg = repTop.CurrentFlg;
                c.WorkflowLock = repTop.workflowLock;
                
            });

            // Mail settings are attached last, with the false flag that the POST action also uses
            // before its read-only partial.
            irr.SetClustersMailInfo(model.rep_clusters, Common.getLocal(Session), false);
        }



        /// <summary>
        /// リポートクラスタメール通知編集
        /// </summary>
        /// <param name="model">クラスタ情報モデル</param>
        /// <returns>リポートクラスタメール通知編集画面</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditClusterMail(rep_cluster model)
        {
            if (Request.IsAjaxRequest())
            {
                try
                {
                    MvcApplication.logger.Debug("Start");
                    ConMasUtility myutil = new ConMasUtility(cm);

                    #region ヘッダー部権限チェック

                    // Roles are read for the rep_top_id posted with the cluster.
                    using (DataTable dtA = myutil.GetReportRole(model.rep_top_id, ConMasUtility.DefRepType.Standard, Common.GetUserID(User.Identity.Name)))
                    {
                        if (dtA == null || dtA.Rows.Count == 0)
                            return PartialView("RoleError");

                        // The manager flags come from a new GroupRoleManager. EDIT and REGIST need
                        // role_update "1" and role_rep_update_manager. Every other mode, CANCEL
                        // included, needs read or update plus IsReferRep.
                        GroupRoleManager clusterRoleCheck = new GroupRoleManager();
                        if (model.MailFileter.Mode == ClusterMailFilter.KeywordType.EDIT.ToString() || model.MailFileter.Mode == ClusterMailFilter.KeywordType.REGIST.ToString())
                        {
                            if (dtA.Rows[0]["role_update"].ToString() != "1" || clusterRoleCheck.role_rep_update_manager == false)
                            {
                                return PartialView("RoleError");
                            }
                        }
                        else
                        {
                            if ((dtA.Rows[0]["role_read"].ToString() != "1" && dtA.Rows[0]["role_update"].ToString() != "1") || clusterRoleCheck.IsReferRep == false)
                            {
                                return PartialView("RoleError");
                            }
                        }

                    }
                    #endregion

                    // EDIT shows the editable partial, CANCEL shows the read-only one, and REGIST
                    // validates and then saves. Any other Mode passes the role check and ends in
                    // an EmptyResult.
                    if (model.MailFileter.Mode == ClusterMailFilter.KeywordType.EDIT.ToString())
                    {
                        // 編集を表示するとき
                        irr.SetMailFilter(model);
                        // The true flag here pairs with the editable partial, and false pairs with
                        // the read-only one.
                        irr.SetClusterMailInfo(model, Common.getLocal(Session), true);

                        return PartialView("EditClusterMail_PartialEdit", model);

                    }
                    else if (model.MailFileter.Mode == ClusterMailFilter.KeywordType.CANCEL.ToString())
                    {
                        // Clearing ModelState drops the posted values, so the read-only partial
                        // shows the values reloaded below and not the discarded input.
                        ModelState.Clear();

                        //キャンセルを実行したとき
                        irr.SetMailFilter(model);
                        irr.SetClusterMailInfo(model, Common.getLocal(Session), false);

                        return PartialView("EditClusterMail_Partial", model);


                    }
                    else if (model.MailFileter.Mode == ClusterMailFilter.KeywordType.REGIST.ToString())
                    {
                        // 保存を実行したとき

                        // 入力チェック
                        List<Dictionary<string, string>> errors = irr.ValidClusterMail(model);
                        // Each error dictionary must have "key" and "message" entries. A missing
                        // entry throws KeyNotFoundException, which is handled by the catch below.
                        if (errors != null && errors.Count() > 0)
                        {
                            foreach (var error in errors)
                            {
                                ModelState.AddModelError(error["key"], error["message"]);
                            }
                            // On errors the editable partial is returned with flag true, and
                            // nothing is saved.
                            irr.SetClusterMailInfo(model, Common.getLocal(Session), true);
                            irr.SetMailFilter(model);

                            return PartialView("EditClusterMail_PartialEdit", model);
                        }
                        else
                        {
                            // SaveClusterMail runs only when validation returned no errors, and
                            // receives the current user id. The model is then reloaded with flag
                            // false for the read-only view.
                            irr.SaveClusterMail(model, Common.GetUserID(User.Identity.Name));

                            irr.SetMailFilter(model);
                            irr.SetClusterMailInfo(model, Common.getLocal(Session), false);

                            return PartialView("EditClusterMail_Partial", model);
                        }

                    }

                    return new EmptyResult();
                }
                catch (Exception e)
                {
                    MvcApplication.logger.Error(Request.UserHostName, e);
                    // Unlike the GET action, this puts the raw exception message into ModelState.
                    // The reloads below run inside the catch, so an exception they throw leaves
                    // the action after the finally block disposes cm.
                    ModelState.AddModelError("", e.Message);

                    irr.SetClusterMailInfo(model, Common.getLocal(Session), false);
                    irr.SetMailFilter(model);
                    return PartialView("EditClusterMail_Partial", model);
                }
                finally
                {
                    if (cm != null)
                        cm.Dispose();
                }
            }
            else
            {
                return new EmptyResult();
            }
        }

        /// <summary>
        /// リポートクラスタメール通知編集
        /// </summary>
        /// <param name="model">入力されたViewモデル</param>
        /// <param name="retrunModel">返却するViewモデル</param>
        private void ReturnEditClusterMailModel(InputReportEditClusterMailModel model, ref InputReportEditClusterMailModel retrunModel)
        {
            // Copies the user's mail addresses and filter settings from the posted model onto
            // retrunModel, matching clusters by cluster_id. Every cluster in retrunModel needs a
            // match in model.rep_clusters, or First throws InvalidOperationException.
            try
            {
                // Error details are copied only when ErrorMessage is non-empty. The cluster name
                // is looked up among the posted clusters by ErrorClusterId.
                if (!String.IsNullOrEmpty(model.ErrorMessage))
                {
                    retrunModel.ErrorClusterId = model.ErrorClusterId;
                    retrunModel.ErrorMessage = model.ErrorMessage;
                    retrunModel.ErrorClusterName = model.rep_clusters.Where(child => child.cluster_id == model.ErrorClusterId).First().cluster_name;
                }
                foreach (var cluster in retrunModel.rep_clusters)
                {
                    rep_cluster clusterValue = model.rep_clusters.Where(child => child.cluster_id == cluster.cluster_id).First();
                    if (clusterValue != null)
                    {
                        // ReplaceNullToEmpty turns null into the empty string, so each copied text
                        // field is never left null.
                        cluster.apply_mail = Common.ReplaceNullToEmpty(clusterValue.apply_mail);
                        cluster.approve_mail = Common.ReplaceNullToEmpty(clusterValue.approve_mail);
                        cluster.remand_mail = Common.ReplaceNullToEmpty(clusterValue.remand_mail);
                        cluster.change_mail = Common.ReplaceNullToEmpty(clusterValue.change_mail);


                        cluster.MailFileter.Keyword01 = Common.ReplaceNullToEmpty(clusterValue.MailFileter.Keyword01);
                        cluster.MailFileter.Keyword02 = Common.ReplaceNullToEmpty(clusterValue.MailFileter.Keyword02);
                        cluster.MailFileter.Keyword03 = Common.ReplaceNullToEmpty(clusterValue.MailFileter.Keyword03);
                        cluster.MailFileter.Keyword04 = Common.ReplaceNullToEmpty(clusterValue.MailFileter.Keyword04);
                        cluster.MailFileter.Keyword05 = Common.ReplaceNullToEmpty(clusterValue.MailFileter.Keyword05);
                        cluster.MailFileter.Keyword06 = Common.ReplaceNullToEmpty(clusterValue.MailFileter.Keyword06);
                        cluster.MailFileter.Keyword07 = Common.ReplaceNullToEmpty(clusterValue.MailFileter.Keyword07);
                        cluster.MailFileter.Keyword08 = Common.ReplaceNullToEmpty(clusterValue.MailFileter.Keyword08);
                        cluster.MailFileter.Keyword09 = Common.ReplaceNullToEmpty(clusterValue.MailFileter.Keyword09);
                        cluster.MailFileter.Keyword10 = Common.ReplaceNullToEmpty(clusterValue.MailFileter.Keyword10);


                        // IsEmpty is copied as it is, without any null handling.
                        cluster.MailFileter.IsEmpty = clusterValue.MailFileter.IsEmpty;
                        cluster.MailFileter.FromValue = Common.ReplaceNullToEmpty(clusterValue.MailFileter.FromValue);
                        cluster.MailFileter.FromValueDate = Common.ReplaceNullToEmpty(clusterValue.MailFileter.FromValueDate);
                        cluster.MailFileter.FromValueTime = Common.ReplaceNullToEmpty(clusterValue.MailFileter.FromValueTime);
                        cluster.MailFileter.FromCondition = Common.ReplaceNullToEmpty(clusterValue.MailFileter.FromCondition);
                        cluster.MailFileter.ToValue = Common.ReplaceNullToEmpty(clusterValue.MailFileter.ToValue);
                        cluster.MailFileter.ToValueDate = Common.ReplaceNullToEmpty(clusterValue.MailFileter.ToValueDate);
                        cluster.MailFileter.ToValueTime = Common.ReplaceNullToEmpty(clusterValue.MailFileter.ToValueTime);
                        cluster.MailFileter.ToCondition = Common.ReplaceNullToEmpty(clusterValue.MailFileter.ToCondition);

                        // A non-empty MultiSelectValue takes precedence and is joined with commas;
                        // for example, A and B become "A,B". Otherwise the single SelectValue is
                        // used.
                        cluster.MailFileter.SelectValue = clusterValue.MailFileter.MultiSelectValue != null && clusterValue.MailFileter.MultiSelectValue.Count() > 0 ? String.Join(",", clusterValue.MailFileter.MultiSelectValue) : Common.ReplaceNullToEmpty(clusterValue.MailFileter.SelectValue);
                        cluster.MailFileter.SelectCondition = Common.ReplaceNullToEmpty(clusterValue.MailFileter.SelectCondition);
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        #endregion

        #region リポートクラスタ自動flow連携対象設定編集

        /// <summary>
        /// リポートクラスタ自動flow連携対象設定編集
        /// </summary>
        /// <param name="repTopId">リポートNo</param>
        /// <param name="pageIndex">ページ番号</param>
        /// <returns>リポートクラスタ自動flow連携対象設定編集画面</returns>
        public ActionResult EditClusterDirectChat(int repTopId, int pageIndex)
        {
            // Like the mail editor, only Ajax requests get a response other than an EmptyResult.
            if (Request.IsAjaxRequest())
            {
                InputReportEditClusterDirectChatModel model = new InputReportEditClusterDirectChatModel();
                try
                {
                    MvcApplication.logger.Debug("Start");
                    ConMasUtility myutil = new ConMasUtility(cm);

                    #region ヘッダー部権限チェック

                    using (DataTable dtA = myutil.GetReportRole(repTopId, ConMasUtility.DefRepType.Standard, Common.GetUserID(User.Identity.Name)))
                    {
                        // The same header role rule as the mail GET action, using the new model's
                        // RoleManager.
                        if (dtA == null || dtA.Rows.Count == 0 || (dtA.Rows[0]["role_read"].ToString() != "1" && dtA.Rows[0]["role_update"].ToString() != "1") || model.RoleManager.IsReferRep == false)
                        {
                            return PartialView("RoleError");
                        }
                    }

                    #endregion

                    // The model is filled through ref for the sheet at pageIndex.
                    this.MakeEditClusterDirectChatModel(ref model, repTopId, pageIndex);
                    return PartialView(model);
                }
                catch (Exception e)
                {
                    MvcApplication.logger.Error(Request.UserHostName, e);
                    ModelState.AddModelError("", IRResource.serverError);
                    return PartialView(model);
                }
                finally
                {
                    if (cm != null)
                        cm.Dispose();
                }
            }
            else
            {
                return new EmptyResult();
            }
        }

        /// <summary>
        /// リポートクラスタ自動flow連携対象設定編集
        /// </summary>
        /// <param name="model">クラスタ情報モデル</param>
        /// <returns>リポートクラスタ自動flow連携対象設定編集画面</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditClusterDirectChat(rep_cluster model)
        {
            if (Request.IsAjaxRequest())
            {
                try
                {
                    MvcApplication.logger.Debug("Start");
                    ConMasUtility myutil = new ConMasUtility(cm);

                    #region ヘッダー部権限チェック

                    using (DataTable dtA = myutil.GetReportRole(model.rep_top_id, ConMasUtility.DefRepType.Standard, Common.GetUserID(User.Identity.Name)))
                    {
                        // A missing role row rejects every mode before Mode is checked.
                        if (dtA == null || dtA.Rows.Count == 0)
                            return PartialView("RoleError");

                        GroupRoleManager clusterRoleCheck = new GroupRoleManager();
                        // The role split keys on DirectFilter.Mode but matches the mail POST: EDIT
                        // and REGIST need the update role and role_rep_update_manager, and the
                        // other modes need read or update plus IsReferRep.
                        if (model.DirectFilter.Mode == ClusterMailFilter.KeywordType.EDIT.ToString() || model.DirectFilter.Mode == ClusterMailFilter.KeywordType.REGIST.ToString())
                        {
                            if (dtA.Rows[0]["role_update"].ToString() != "1" || clusterRoleCheck.role_rep_update_manager == false)
                            {
                                return PartialView("RoleError");
                            }
                        }
                        else
                        {
                            if ((dtA.Rows[0]["role_read"].ToString() != "1" && dtA.Rows[0]["role_update"].ToString() != "1") || clusterRoleCheck.IsReferRep == false)
                            {
                                return PartialView("RoleError");
                            }
                        }
                    }

                    #endregion

                    // The branches mirror the mail editor but use the Direct filter and
                    // setClustersDirectInfo; the CANCEL branch here leaves ModelState as it is.
                    if (model.DirectFilter.Mode == ClusterMailFilter.KeywordType.EDIT.ToString())
                    {
                        // 編集を表示するとき
                        irr.SetDirectFilter(model);
                        irr.setClustersDirectInfo(model, true);


                        return PartialView("EditClusterDirectChat_PartialEdit", model);

                    }
                    else if (model.DirectFilter.Mode == ClusterMailFilter.KeywordType.CANCEL.ToString())
                    {
                        //キャンセルを実行したとき
                        irr.SetDirectFilter(model);
                        irr.setClustersDirectInfo(model, false);

                        return PartialView("EditClusterDirectChat_Partial", model);
                    }
                    else if (model.DirectFilter.Mode == ClusterMailFilter.KeywordType.REGIST.ToString())
                    {
                        // 保存を実行したとき

                        // 入力チェック
                        List<Dictionary<string, string>> errors = irr.ValidClusterDirect(model);
                        // Each error needs "key" and "message" entries, and any errors return the
                        // editable partial without saving.
                        if (errors != null && errors.Count() > 0)
                        {
                            foreach (var error in errors)
                            {
                                ModelState.AddModelError(error["key"], error["message"]);
                            }
                            irr.setClustersDirectInfo(model, true);
                            irr.SetDirectFilter(model);

                            return PartialView("EditClusterDirectChat_PartialEdit", model);
                        }
                        else
                        {
                            // SaveClusterDirect runs only when validation found no errors; the
                            // model is then reloaded with flag false for the read-only partial.
                            irr.SaveClusterDirect(model, Common.GetUserID(User.Identity.Name));

                            irr.SetDirectFilter(model);
                            irr.setClustersDirectInfo(model, false);

                            return PartialView("EditClusterDirectChat_Partial", model);
                        }
                    }

                    return new EmptyResult();
                }
                catch (Exception e)
                {
                    MvcApplication.logger.Error(Request.UserHostName, e);
                    // As in the mail POST, the raw exception message is shown, and the reloads run
                    // inside the catch.
                    ModelState.AddModelError("", e.Message);
                    irr.setClustersDirectInfo(model, false);
                    irr.SetDirectFilter(model);
                    return PartialView("EditClusterDirectChat_Partial", model);
                }
                finally
                {
                    if (cm != null)
                        cm.Dispose();
                }
            }
            else
            {
                return new EmptyResult();
            }
        }

        #endregion

        #region リポートクラスタwebhook通知編集

        /// <summary>
        /// リポートクラスタwebhook通知編集
        /// </summary>
        /// <param name="repTopId">リポートNo</param>
        /// <param name="pageIndex">ページ番号</param>
        /// <returns>リポートクラスタwebhook通知編集画面</returns>
        public ActionResult EditClusterWebhook(int repTopId, int pageIndex)
        {
            if (Request.IsAjaxRequest())
            {
                // The webhook editor builds an InputReportEditClusterDirectChatModel and applies
                // the same header role rule as the other GET editors.
                InputReportEditClusterDirectChatModel model = new InputReportEditClusterDirectChatModel();
                try
                {
                    MvcApplication.logger.Debug("Start");
                    ConMasUtility myutil = new ConMasUtility(cm);

                    #region ヘッダー部権限チェック

                    using (DataTable dtA = myutil.GetReportRole(repTopId, ConMasUtility.DefRepType.Standard, Common.GetUserID(User.Identity.Name)))
                    {
                        if (dtA == null || dtA.Rows.Count == 0 || (dtA.Rows[0]["role_read"].ToString() != "1" && dtA.Rows[0]["role_update"].ToString() != "1") || model.RoleManager.IsReferRep == false)
                        {
                            return PartialView("RoleError");
                        }
                    }

                    #endregion

                    // MakeEditClusterWebhookModel fills the model through ref for the sheet at
                    // pageIndex.
                    this.MakeEditClusterWebhookModel(ref model, repTopId, pageIndex);
                    return PartialView(model);
                }
                catch (Exception e)
                {
                    MvcApplication.logger.Error(Request.UserHostName, e);
                    ModelState.AddModelError("", IRResource.serverError);
                    return PartialView(model);
                }
                finally
                {
                    // cm is disposed here on every exit from the try block, including the
                    // RoleError return.
                    if (cm != null)
                        cm.Dispose();
                }
            }
            else
            {
                return new EmptyResult();
            }
        }

        #endregion
    }
}
