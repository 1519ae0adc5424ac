/*
 * Handles deleting a bulletin-board message and showing or saving the voice grammar detail page
 * for a definition top. Each action checks the user's report role with ConMasUtility.GetReportRole
 * and a RoleManager flag on the model, and returns the RoleError view when either check fails. The
 * grammar GET builds its model through SetReportGrammarModel, which also stores the move list, the
 * select list and the two reading modes in Session. The grammar POST reads those four Session
 * entries back into an AmiVoice object, merges the posted edits, and then either re-renders the
 * page for search or bulk actions or saves inside a transaction. Each action logs failures and
 * re-renders its view with a server error, and disposes this.cm in its finally block.
 */
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using ConMasManager.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Web.Mvc;

namespace ConMasManager.Controllers
{
    public partial class DefReportController : Controller
    {
        /// <summary>
        /// POST専用 掲示板メッセージ削除処理
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteMessage(ReportMessageModel model)
        {
            // Wraps the whole action, the delete included, so any exception is logged and the form
            // is re-rendered with a server error instead of escaping.
            try
            {
                MvcApplication.logger.Debug("Start");
                // With no message id there is nothing to delete, so the user goes back to the
                // message list. The type is cast to object so both branches of the conditional
                // share a type, and it is passed only when Message exists.
                if (model.Message == null || !model.Message.MessageId.HasValue)
                {
                    return RedirectToAction("DetailsMessage", new
                    {
                        messageType = model.Message != null ? (object)model.Message.Type : null,
                        reportTopId = model.ReportTopId,
                        drawType = ModelBase.ActionConMasType.ReferType
                    });
                }

                MessageBiz messageBiz = new MessageBiz();
                // The string is "def" for definition messages and "rep" for anything else.
                // IsValidMessageId receives it together with the top id, so an id that belongs to
                // another report or type is rejected.
                string callingReportType = model.Message.Type == Models.mst_message.MessageType.DEF ? "def" : "rep";

                //不正アクセス監視
                if (!messageBiz.IsValidMessageId(this.cm, model.Message.MessageId.Value, callingReportType, model.ReportTopId))
                {
                    return View("RoleError");
                }

                // The role lookup and the refer flag are chosen by the same message type: DEF uses
                // Def and IsReferDef, and every other type uses Rep and IsReferRep.
                ConMasUtility.DefRepType roleDefRepType =
                    model.Message.Type == Models.mst_message.MessageType.DEF
                    ? ConMasUtility.DefRepType.Def : ConMasUtility.DefRepType.Rep;

                bool isReferer =
                    model.Message.Type == Models.mst_message.MessageType.DEF
                    ? model.RoleManager.IsReferDef : model.RoleManager.IsReferRep;

                using (var dt = new ConMasUtility(this.cm).GetReportRole(model.ReportTopId, roleDefRepType, Common.GetUserID(User.Identity.Name)))
                {
                    // Access needs a first role row whose role_read or role_update equals the
                    // string "1", and also the refer flag. For example, read "0", update "1" and
                    // refer true passes, while an empty table or refer false returns RoleError.
                    if (dt == null || dt.Rows.Count == 0
                        || ((dt.Rows[0]["role_read"].ToString() != "1")
                            && (dt.Rows[0]["role_update"].ToString() != "1"))
                        || !isReferer)
                    {
                        return View("RoleError");
                    }
                }

                // The connection is opened only if it is not already open, because
                // BeginTransaction below needs an open connection.
                using (DbCommand hrespCmd = Wellarix.Standard.Db.DbFactory.CreateCommand())
                {
                    hrespCmd.Connection = this.cm.GetConnection();

                    if (hrespCmd.Connection.State != ConnectionState.Open)
                        hrespCmd.Connection.Open();

                    // The delete and the commit share one transaction. On failure it is rolled
                    // back, logged and rethrown, so the outer catch re-renders the view.
                    using (var trans = this.cm.GetConnection().BeginTransaction())
                    {
                        try
                        {
                            messageBiz.DeleleMessage(trans, hrespCmd, model.Message.MessageId.Value);

                            trans.Commit();
                        }
                        catch (Exception ex)
                        {
                            trans.Rollback();
                            MvcApplication.logger.Error(ex.ToString());
                            throw ex;
                        }
                    }
                }

                MvcApplication.logger.Debug("End");

                // After a successful delete the browser is redirected to the message list in refer
                // mode, with the same type and top, rather than a view being rendered from this
                // POST.
                return RedirectToAction("DetailsMessage", new
                {
                    messageType = model.Message.Type,
                    reportTopId = model.ReportTopId,
                    drawType = ModelBase.ActionConMasType.ReferType
                });
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                // The model is refilled for the top before the view is returned, so the page can
                // still be drawn after the error.
                this.ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                SetReportMessageModel(model.ReportTopId, model);
                return View(model);
            }
            finally
            {
                // Runs on every path, including the early redirects and the RoleError returns.
                if (this.cm != null) this.cm.Dispose();
            }
        }

        /// <summary>
        /// 参照専用 音声グラマー詳細画面表示
        /// </summary>
        /// <param name="topId">TOP ID</param>
        /// <param name="voiceType"></param>
        /// <param name="backControllerName">戻る制御用のControler名</param>
        /// <param name="titleKey"></param>
        /// <returns></returns>
        public ActionResult DetailsGrammar(int topId = 0, ReportGrammarModel.VoiceTypeEnum voiceType = ReportGrammarModel.VoiceTypeEnum.ClusterForcus, string backControllerName = "", string titleKey = "")
        {
            // The model is created before the try so the catch can attach the exception and still
            // render this view.
            var model = new ReportGrammarModel();
            model.ReportTopId = topId;
            model.VoiceType = voiceType;

            try
            {
                //ヘッダー情報取得
                this.SetReportGrammarModel(topId, model);

                // The role check runs after SetReportGrammarModel has already loaded the data and
                // written Session. A first row with role_read or role_update equal to "1" is
                // required, and an empty or null table is refused.
                var conMasUtility = new ConMasUtility(this.cm);
                using (var dt = conMasUtility.GetReportRole(topId, ConMasUtility.DefRepType.Def, Common.GetUserID(User.Identity.Name)))
                {
                    if (dt == null || dt.Rows.Count == 0
                        || ((dt.Rows[0]["role_read"].ToString() != "1")
                            && (dt.Rows[0]["role_update"].ToString() != "1")))
                    {
                        return View("RoleError");
                    }
                }

                // Passing the role row is not enough on its own: the RoleManager refer-definition
                // flag must also be set.
                if (!model.RoleManager.IsReferDef)
                {
                    return View("RoleError");
                }
                return View(model);
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(Request.UserHostName, ex);
                this.ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                // The exception is kept on the model so the view can render it alongside the model
                // error.
                model.ErroObject = ex;
                return View(model);
            }
            finally
            {
                if (this.cm != null) this.cm.Dispose();
            }
        }

        /// <summary>
        /// POST専用 音声グラマー詳細画面処理
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult DetailsGrammar(ReportGrammarModel model)
        {
            try
            {
                MvcApplication.logger.Debug("Start");
                //データベースオープン
                if (this.cm.GetConnection().State != ConnectionState.Open) this.cm.GetConnection().Open();
                // One timestamp is shared by the grammar save and the top update date, so both
                // record the same time.
                DateTime dtNow = DateTime.Now;

                // The working lists and modes come from Session, where the GET seeded them. If the
                // entries are missing, for example after the session expires, the (int) unboxing
                // throws and the outer catch renders a server error.
                AmiVoice amiVoiceBiz = new AmiVoice(this.cm);
                amiVoiceBiz.AmiDataMoveList = (List<AmiVoiceMoveData>)Session["AmiVoiceMoveDataList"];
                amiVoiceBiz.AmiDataSelectList = (List<AmiVoiceSelectItemData>)Session["AmiVoiceSelectDataList"];
                amiVoiceBiz.NumericReadingMode = (int)Session["NumericReadingMode"];
                amiVoiceBiz.ZeroReadingMode = (int)Session["ZeroReadingMode"];

                //フォーカスグラフ
                if (model.AmiVoiceInfo == null) model.AmiVoiceInfo = new AmiVoiceInfoData();
                // Only the posted list for the current voice type is split and merged into the
                // Session lists; the other list keeps its Session contents. NumericReading merges
                // no list and just takes the two posted modes.
                if (model.VoiceType == ReportGrammarModel.VoiceTypeEnum.ClusterForcus)
                {
                    foreach (var amiDataMoveData in model.AmiVoiceInfo.AmiDataMoveList)
                    {
                        amiDataMoveData.SplitPostClusterValue();
                    }
                    amiVoiceBiz.MargeAmiData(model.AmiVoiceInfo.AmiDataMoveList);
                }
                else if (model.VoiceType == ReportGrammarModel.VoiceTypeEnum.SelectItem)
                {
                    foreach (var amiDataSelectData in model.AmiVoiceInfo.AmiDataSelectList)
                    {
                        amiDataSelectData.SplitPostClusterValue();
                    }
                    amiVoiceBiz.MargeAmiData(model.AmiVoiceInfo.AmiDataSelectList);
                }
                else if (model.VoiceType == ReportGrammarModel.VoiceTypeEnum.NumericReading)
                {
                    amiVoiceBiz.NumericReadingMode = model.AmiVoiceInfo.NumericReadingMode;
                    amiVoiceBiz.ZeroReadingMode = model.AmiVoiceInfo.ZeroReadingMode;
                }

                // For a bulk action the answer back is overwritten for every entry of the merged
                // list, not only the posted rows: the cluster name for focus graphs and the label
                // for select items.
                if (model.ActionCommonType == ModelBase.ActionConMasType.BulkType)
                {
                    if (model.VoiceType == ReportGrammarModel.VoiceTypeEnum.ClusterForcus)
                    {
                        //一括指定の場合は、coment_backにクラスター名をセット
                        foreach (var amiDataMoveData in amiVoiceBiz.AmiDataMoveList)
                        {
                            amiDataMoveData.AnswerBack = amiDataMoveData.ClusterName;
                        }
                    }
                    else if (model.VoiceType == ReportGrammarModel.VoiceTypeEnum.SelectItem)
                    {
                        //一括指定の場合は、coment_backにボタンラベルをセット
                        foreach (var amiDataSelectData in amiVoiceBiz.AmiDataSelectList)
                        {
                            amiDataSelectData.AnswerBack = amiDataSelectData.Label;
                        }
                    }
                }

                // Search and bulk actions never save. They push the merged state back into the
                // model and refresh Session so the next POST starts from these edits, then
                // re-render the page.
                if (model.ActionCommonType == ModelBase.ActionConMasType.SearchType
                    || model.ActionCommonType == ModelBase.ActionConMasType.BulkType)
                {
                    //レスポンスから画面へ受けとたらデータを再セット
                    model.AmiVoiceInfo.AmiDataMoveList = amiVoiceBiz.AmiDataMoveList;
                    model.AmiVoiceInfo.AmiDataSelectList = amiVoiceBiz.AmiDataSelectList;
                    model.AmiVoiceInfo.NumericReadingMode = amiVoiceBiz.NumericReadingMode;
                    model.AmiVoiceInfo.ZeroReadingMode = amiVoiceBiz.ZeroReadingMode;

                    if (Session["AmiVoiceMoveDataList"] != null)Session.Remove("AmiVoiceMoveDataList");
                    Session.Add("AmiVoiceMoveDataList", model.AmiVoiceInfo.AmiDataMoveList);

                    if (Session["AmiVoiceSelectDataList"] != null) Session.Remove("AmiVoiceSelectDataList");
                    Session.Add("AmiVoiceSelectDataList", model.AmiVoiceInfo.AmiDataSelectList);

                    if (Session["NumericReadingMode"] != null) Session.Remove("NumericReadingMode");
                    Session.Add("NumericReadingMode", model.AmiVoiceInfo.NumericReadingMode);

                    if (Session["ZeroReadingMode"] != null) Session.Remove("ZeroReadingMode");
                    Session.Add("ZeroReadingMode", model.AmiVoiceInfo.ZeroReadingMode);

                    //フォーカスグラフ⇔選択肢切替検索はViewの表示指示のみ処理
                    if (model.ChangeVoiceType == ReportGrammarModel.VoiceTypeEnum.SelectItem.ToString()
                        && model.VoiceType != ReportGrammarModel.VoiceTypeEnum.SelectItem)
                    {
                        model.VoiceType = ReportGrammarModel.VoiceTypeEnum.SelectItem;
                    }
                    else if (model.ChangeVoiceType == ReportGrammarModel.VoiceTypeEnum.ClusterForcus.ToString()
                        && (model.VoiceType != ReportGrammarModel.VoiceTypeEnum.ClusterForcus))
                    {
                        model.VoiceType = ReportGrammarModel.VoiceTypeEnum.ClusterForcus;
                    }
                    else if (model.ChangeVoiceType == ReportGrammarModel.VoiceTypeEnum.NumericReading.ToString()
                        && model.VoiceType != ReportGrammarModel.VoiceTypeEnum.NumericReading)
                    {
                        model.VoiceType = ReportGrammarModel.VoiceTypeEnum.NumericReading;
                    }

                    //検索
                    this.SearchGrammar(model.VoiceType, model.SearchInfo, model.AmiVoiceInfo);

                    //ヘッダー情報取得
                    model.DefTopData = drr.FindTop(model.DefTopData.def_top_id, Common.GetUserID(User.Identity.Name), Common.GetLocale(), false);
                    // Header and sheet data are reloaded from the def_top_id posted in the model,
                    // and ReportTopId is taken from that same id.
                    model.DefSheetsData = GetDefSheetList(model.DefTopData.def_top_id);
                    model.ReportTopId = model.DefTopData.def_top_id;
                    
                    return View(model);
                }
                else if (model.ActionCommonType == ModelBase.ActionConMasType.SaveType)
                {

                    //権限チェック
                    var conMasUtility = new ConMasUtility(this.cm);
                    // Saving needs role_update equal to "1" specifically, since read access is not
                    // enough, plus the role_def_update_manager flag.
                    using (var dt = conMasUtility.GetReportRole(model.DefTopData.def_top_id, ConMasUtility.DefRepType.Def, Common.GetUserID(User.Identity.Name)))
                    {
                        if (dt == null || dt.Rows.Count == 0 || dt.Rows[0]["role_update"].ToString() != "1"
                            || !model.RoleManager.role_def_update_manager)
                        {
                            return View("RoleError");
                        }
                    }

                    //トランザクション開始
                    using (var trans = this.cm.GetConnection().BeginTransaction())
                    {
                        try
                        {
                            string userId = Common.GetUserID(User.Identity.Name);

                            //音声重複チェック
                            if (model.ConfirmVoiceUserType != "1")
                            {
                                // Duplicate checking is skipped only when ConfirmVoiceUserType is
                                // "1", which means the user has accepted the duplicates. Otherwise
                                // the old HasError flags are cleared first, so only the duplicates
                                // found now are marked.
                                amiVoiceBiz.AmiDataMoveList.ForEach(data => data.HasError = false);
                                amiVoiceBiz.AmiDataSelectList.ForEach(data => data.HasError = false);
                            
                                // Each entry of the returned dictionary, an int key with its voice
                                // strings, is handed to SetDuplicateError to flag the matching
                                // items.
                                Dictionary<int, List<string>> duplicateCheckResult = amiVoiceBiz.GetDuplicateVoiceValue();

                                if (duplicateCheckResult.Count > 0)
                                {
                                    //トランザクション TOPを画面で検索しているが同一トランザクション内なのでOK
                                    foreach (var item in duplicateCheckResult)
                                    {
                                        this.SetDuplicateError(model, amiVoiceBiz, item.Key, item.Value);
                                    }
                                    // All duplicate strings are flattened and then made distinct
                                    // for the confirm message. For example, {1: ["a","b"], 2:
                                    // ["b"]} gives "... [a,b]". The view returns before
                                    // SaveGrammarFromConMasManager runs, so nothing has been
                                    // written in the transaction.
                                    var voiceLebelTextList = duplicateCheckResult.SelectMany(data => data.Value).ToArray();

                                    //ヘッダー情報取得
                                    model.DefTopData = drr.FindTop(model.DefTopData.def_top_id, Common.GetUserID(User.Identity.Name), Common.GetLocale(), false);
                                    model.DefSheetsData = GetDefSheetList(model.DefTopData.def_top_id);
                                    model.ReportTopId = model.DefTopData.def_top_id;

                                    var distinctvoiceLebelTextList = voiceLebelTextList.Distinct();
                                    model.ConfirmVoiceMessage = string.Format("{0} [{1}]",
                                        Wellarix.BrilaTra.Properties.IRResources.IRResource.ConfirmDupulicateVoiceValue,
                                        string.Join(",", distinctvoiceLebelTextList));
                                    
                                    return View(model);
                                }
                            }

                            //音声GRの書き込み
                            amiVoiceBiz.SaveGrammarFromConMasManager(
                                trans, model.DefTopData.def_top_id, dtNow, userId, this.HttpContext.Request.UserHostAddress);

                            // The command is bound to the transaction's connection so that
                            // UpdateTopDate stamps the "def" top with userId and dtNow in the same
                            // unit of work as the grammar save.
                            using (DbCommand hrespCmd = Wellarix.Standard.Db.DbFactory.CreateCommand())
                            {
                                hrespCmd.Connection = trans.Connection;

                                if (hrespCmd.Connection.State != ConnectionState.Open)
                                    hrespCmd.Connection.Open();

                                //def TOP 更新日
                                this.drr.UpdateTopDate(
                                    hrespCmd, "def", model.DefTopData.def_top_id, userId, dtNow);
                            }

                            // The commit comes only after both the grammar write and the top date
                            // update have succeeded.
                            trans.Commit();
                        }
                        catch (Exception exInner)
                        {
                            // Rolls back both writes, then rethrows so the outer catch logs the
                            // error and re-renders the view.
                            trans.Rollback();
                            throw exInner;
                        }
                    }
                }
                // Reached after a save, or by any action type other than search, bulk or save,
                // which writes nothing. The redirect passes voiceType so the GET reopens the same
                // tab.
                MvcApplication.logger.Debug("End");

                //リダイレクトで移動
                return RedirectToAction("DetailsGrammar", new
                {
                    topId = model.DefTopData.def_top_id,
                    manager = 1, //トップレベルの共通なので値は1で固定
                    reportMode = LabelList.ReportMode.Def,
                    actionType = ModelBase.ActionConMasType.ReferType,
                    voiceType = model.VoiceType,
                });

            }
            catch (Exception ex)
            {
                // Any failure, including missing Session entries or a rethrown save error, ends
                // here with the exception attached to the model.
                MvcApplication.logger.Error(Request.UserHostName, ex);
                this.ModelState.AddModelError("", Wellarix.BrilaTra.Properties.IRResources.IRResource.serverError);
                model.ErroObject = ex;
                return View(model);
            }
            finally
            {
                // Disposes this.cm on every path, including the RoleError returns and the
                // duplicate-confirm return.
                if (this.cm != null) this.cm.Dispose();
            }
        }

        /// <summary>
        /// TOP用音声グラマー詳細のModelを用意する
        /// </summary>
        /// <param name="topId">TOP ID</param>
        /// <param name="model">ReportGrammarModel</param>
        private void SetReportGrammarModel(int topId, ReportGrammarModel model)
        {
            // Back navigation and the title key are fixed to the definition screen for this
            // controller.
            model.BackControllerName = "DefReport";
            model.TitleKey = "DEFINITION";

            //ヘッダー情報取得
            model.DefTopData = drr.FindTop(topId, Common.GetUserID(User.Identity.Name), Common.GetLocale(), false);
            model.DefSheetsData = GetDefSheetList(topId);

            AmiVoice amiVoiceBiz = new AmiVoice(this.cm);

            //音声情報取得
            model.AmiVoiceInfo = amiVoiceBiz.GetGrammarData(topId);

            // GetMobileDisplay rescales the focus-graph positions of the "def" top to the canvas
            // size before the list is stored.
            AmiVoice amiVoice = new AmiVoice(this.cm);

            //フォーカスグラフのポジションをキャンバスの大きさに合わせて変換
            model.AmiVoiceInfo.AmiDataMoveList =
                amiVoice.GetMobileDisplay(topId, "def", model.AmiVoiceInfo.AmiDataMoveList);

            //操作クラス、シリアライズデータ用意
            if (Session["AmiVoiceMoveDataList"] != null) Session.Remove("AmiVoiceMoveDataList");
            // These four Session entries are what the POST casts back. The modes are stored as
            // ints, and the POST unboxes them with (int).
            Session.Add("AmiVoiceMoveDataList", model.AmiVoiceInfo.AmiDataMoveList);
            if (Session["AmiVoiceSelectDataList"] != null) Session.Remove("AmiVoiceSelectDataList");
            Session.Add("AmiVoiceSelectDataList", model.AmiVoiceInfo.AmiDataSelectList);
            if (Session["NumericReadingMode"] != null) Session.Remove("NumericReadingMode");
            if (Session["ZeroReadingMode"] != null) Session.Remove("ZeroReadingMode");
            Session.Add("NumericReadingMode", model.AmiVoiceInfo.NumericReadingMode);
            Session.Add("ZeroReadingMode", model.AmiVoiceInfo.ZeroReadingMode);

            //検索条件
            model.SearchInfo = new AmiVoiceBaseData();
            model.SearchInfo.SearchSheetNo = "1"; //フォーカスグラフを検索するときの為に擬似的にシートを指定する。
            // Runs the same search that the POST runs for search actions, using these initial
            // criteria and the type chosen by the caller.
            this.SearchGrammar(model.VoiceType, model.SearchInfo, model.AmiVoiceInfo);
        }
    }
}
