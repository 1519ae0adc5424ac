/*
 * Serves the Ajax partial views for editing a report's labels and group roles, and shows the
 * thumbnail clusters of one sheet. Label checkbox changes build up in a session
 * Dictionary<int,bool> keyed by label id, across searches and pages. SearchEditLabel reapplies
 * that dictionary to each listed page, and Save writes every entry and then clears it. Role edits
 * flagged with EditFlg "1" are merged by group_id into a session list. Page switches lay that list
 * back over the loaded rows, and Save lays it over a freshly read full role list. Before showing
 * or changing anything, most actions read the user's report role from GetReportRole and check the
 * RoleManager flags.
 */
using log4net;
using System;
using System.Data;
using System.Web;
using System.Web.Mvc;
using System.Collections.Generic;
using System.Linq;
using Wellarix.BrilaTra;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using ConMasManager.Models;
using Newtonsoft.Json;
using System.Resources;
using System.Runtime.CompilerServices;

namespace ConMasManager.Controllers
{
    public partial class DefReportController : Controller
    {
        /// <summary>
        /// ラベル一覧をモデルに取得する
        /// </summary>
        /// <param name="model"></param>
        /// <param name="defTopId"></param>
        /// <param name="mode"></param>
        private void SetDefReportEditLabelModel(DefReportEditLabelModel model, int defTopId, LabelList.ReportMode mode)
        {
            // トップId
            model.def_top_id = defTopId;
            // The label search gets the same top id as the model, so the list query and the report
            // header refer to one report.
            model.LabelSerach.ReportId = defTopId;

            LabelList labellist = new LabelList(cm);
            // PageData is created only when the posted model has none, so a paging state bound
            // from the request is kept.
            if (model.PageData == null) model.PageData = new PageIndexModel(cm);

            // 一覧ロックされている場合
            if (model.IsSearchLock)
            {
                // When the list is locked, the query uses the page the user is on, and IsPaging is
                // switched off before GetLabelPageList runs.
                model.LabelSerach.PageIndex = model.PageIndex;
                model.LabelSerach.IsPaging = false;
                model.labelsPage = labellist.GetLabelPageList(mode, model.LabelSerach);
            }
            else
            {
                // When the list is unlocked (the first load or Cancel), the page goes back to 0
                // and an empty list is shown, so no labels appear until a search locks the list.
                model.PageIndex = 0;
                model.LabelSerach.PageIndex = model.PageIndex;
                model.labelsPage = new PaginatedList<Label>();
            }

            // Rep mode fills repTop through InputReportRepository, and every other mode fills
            // defTop through drr, so the view must read the field that matches mode.
            if (mode == LabelList.ReportMode.Rep)//入力帳票の場合
            {
                InputReportRepository repRepository = new InputReportRepository(cm);
                model.repTop = repRepository.FindTop(defTopId, Common.GetUserID(User.Identity.Name), Common.getLocal(Session), false, false);
            }
            else
            {
                // 帳票トップ
                model.defTop = drr.FindTop(defTopId, Common.GetUserID(User.Identity.Name), Common.getLocal(Session), false);
            }

            // ラベル一覧モード
            model.mode = mode;
        }

        /// <summary>
        /// 帳票編集ラベル編集
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult EditLabel(DefReportEditLabelModel model)
        {
            // The order of the checks matters: isCanceled wins over any ActionCommonType. The Edit
            // and Save branches also need a valid ModelState, and an invalid post for them falls
            // to the final else, which renders the model without reloading the list.
            try
            {
                // キャンセルボタン
                if (!String.IsNullOrEmpty(model.isCanceled))
                {
                    // 帳票メンテ帳票ラベル保存セッションのクリア
                    ClearSessionLabelMantenance();

                    // 詳細に戻る
                    return RedirectDetailsLabel(model.mode, model.def_top_id);
                }
                // キャンセル
                else if (model.ActionCommonType == ModelBase.ActionConMasType.CancelType)
                {
                    // 帳票メンテ帳票ラベル保存セッションのクリア
                    ClearSessionLabelMantenance();

                    // 一覧ロック解除
                    model.IsSearchLock = false;
                    // Cancel drops the pending checkbox state and unlocks the list, so
                    // SearchEditLabel returns page 0 with no rows.
                    return SearchEditLabel(model);
                }
                // 検索
                else if (model.ActionCommonType == ModelBase.ActionConMasType.SearchType)
                {
                    // 帳票メンテ帳票ラベル保存セッションのクリア
                    ClearSessionLabelMantenance();

                    // 一覧ロック
                    model.IsSearchLock = true;
                    // A new search throws away checkbox changes from the previous search before it
                    // locks the list, so they are never saved under the new conditions.
                    return SearchEditLabel(model);
                }
                // ページャー
                else if (model.ActionCommonType == ModelBase.ActionConMasType.PageType)
                {
                    // 一覧ロック
                    model.IsSearchLock = true;
                    // Paging keeps the session dictionary, so boxes ticked on one page survive the
                    // move and are reapplied when their page shows again.
                    return SearchEditLabel(model);
                }
                // 表示チェックボックス
                else if (ModelState.IsValid && model.ActionCommonType == ModelBase.ActionConMasType.EditType)
                {
                    // ログ出力 処理開始
                    MvcApplication.logger.Debug("Start");

                    // 一覧ロック
                    model.IsSearchLock = true;

                    // 帳票メンテ帳票ラベル保存セッションの取り出し
                    Dictionary<int, bool> saveLabels = new Dictionary<int, bool>();
                    // With no session entry, saveLabels stays the new empty dictionary. With one,
                    // the variable now refers to the session's own dictionary, so the edits below
                    // change it in place.
                    LoadSessionLabelMantenance(ref saveLabels);

                    // -1だったら全選択なので一覧削除して再格納
                    if (model.SaveLabelId == -1)
                    {
                        // A SaveLabelId of -1 means select all: IsSaveLabelType is applied to
                        // every label that the current LabelSerach returns.
                        LabelList labelList = new LabelList(cm);
                        model.LabelSerach.IsPaging = false;
                        // IDs are strings parsed with int.Parse, so a non-numeric ID throws and
                        // ends in the catch block. Example: IDs "3" and "7" with IsSaveLabelType
                        // true give {3:true, 7:true}, overwriting any earlier values for those
                        // keys.
                        foreach (var label in labelList.GetLabelPageList(model.mode, model.LabelSerach))
                        {
                            // keyに同じID存在するならvalueを上書きする。
                            if (saveLabels.Where(child => child.Key == int.Parse(label.ID)).Count() == 0)
                                saveLabels.Add(int.Parse(label.ID), model.IsSaveLabelType);
                            else
                                saveLabels[int.Parse(label.ID)] = model.IsSaveLabelType;
                        }
                    }
                    else
                    {
                        // For a single toggle, the last click wins. Ticking label 5 and then
                        // unticking it leaves {5:false}, and that false is still written on Save.
                        if (saveLabels.Where(child => child.Key == model.SaveLabelId).Count() == 0)
                            saveLabels.Add(model.SaveLabelId, model.IsSaveLabelType);
                        else
                            saveLabels[model.SaveLabelId] = model.IsSaveLabelType;
                    }
                    // 帳票メンテ帳票ラベル保存セッションの格納
                    SaveSessionLabelMantenance(ref saveLabels);

                    //一覧表示
                    return SearchEditLabel(model);
                }
                // ラベル保存
                else if (ModelState.IsValid && model.ActionCommonType == ModelBase.ActionConMasType.SaveType)
                {
                    // ログ出力 保存開始
                    MvcApplication.logger.Debug("Start Save");

                    // 帳票メンテ帳票ラベル保存セッションの取り出し
                    Dictionary<int, bool> saveLabels = new Dictionary<int, bool>();
                    // Save works only on labels touched in this session. Labels never clicked are
                    // not written.
                    LoadSessionLabelMantenance(ref saveLabels);

                    // The binder check runs before any SaveLabel call, so a rejected save writes
                    // nothing, and the session is not cleared, which keeps the pending changes for
                    // another try.
                    if (IsContainsBinderLabel(model.mode, saveLabels, model.def_top_id))
                    {
                        // This message always uses the input-report wording, whatever the mode.
                        MvcApplication.logger.Error(Request.UserHostName, new Exception("selected label contains binder-label."));
                        ModelState.AddModelError(String.Empty, String.Format(IRResource.notUpdateDefLabelMessage,
                            IRResource.DefReportResource_input));
                        return SearchEditLabel(model);
                    }

                    // セッション値保存
                    foreach (var label in saveLabels)
                    {
                        // SaveLabel takes the whole model, so each pending entry is copied into
                        // SaveLabelId and IsSaveLabelType first. After the loop those fields hold
                        // the values of the last entry enumerated.
                        model.SaveLabelId = label.Key;
                        model.IsSaveLabelType = label.Value;
                        // ラベル保存
                        drr.SaveLabel(model, Common.GetUserID(User.Identity.Name));
                    }
                    // 帳票メンテ帳票ラベル保存セッションのクリア
                    ClearSessionLabelMantenance();

                    // 詳細に戻る
                    return RedirectDetailsLabel(model.mode, model.def_top_id);
                }
                // それ以外
                else
                {
                    // Reached for an invalid ModelState on Edit or Save, or for an unmatched
                    // action type. The list is not reloaded here.
                    return PartialView(model);
                }
            }
            catch (Exception ex)
            {
                // ログに保存
                MvcApplication.logger.Error(Request.UserHostName, ex);

                // エラーメッセージ
                ModelState.AddModelError(String.Empty, String.Format(IRResource.notUpdateDefLabelMessage,
                    model.mode == LabelList.ReportMode.Def ? IRResource.DefReportResource_define : IRResource.DefReportResource_input));
                // Only Def mode gets the define wording. Rep and DefRep both get the input
                // wording.
                return PartialView(model);
            }
            finally
            {
                // Runs on every exit of the try, including the early redirects and the catch.
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// Returns true for Rep and DefRep when any pending label has a BinderRepId and is either
        /// being switched on or already linked to topId in RepLabelManager, so switching it off
        /// counts too. Def mode always returns false. The RepLabelManager lookup is repeated for
        /// each binder label.
        /// </summary>
        private bool IsContainsBinderLabel(LabelList.ReportMode mode, Dictionary<int, bool> saveLabels, int topId)
        {
            if (mode == LabelList.ReportMode.Rep || mode == LabelList.ReportMode.DefRep)
            {
                foreach (var label in saveLabels)
                {
                    MstLabelRep mstlabelrep = MstLabelRepManager.SelectByMstLabelId(cm, label.Key, new String[]{ 
                        MstLabelRepManager.FieldName.BinderRepId });
                    if (mstlabelrep != null && mstlabelrep.BinderRepId.HasValue)
                    {
                        if (label.Value || RepLabelManager.SelectByRepTopId(cm, topId).Any(rl => rl.MstLabelId == label.Key)) return true;
                    }
                }
            }
            // Also false for an empty dictionary or when no pending label has a binder.
            return false;
        }

        /// <summary>
        /// 帳票メンテ帳票ラベル保存セッションのクリア
        /// </summary>
        private void ClearSessionLabelMantenance()
        {
            // Removing the key ends every pending label change, both after a save and on Cancel or
            // Search.
            if (Session[LABEL_MANTENANCE_SESSION] != null)
                Session.Remove(LABEL_MANTENANCE_SESSION);
        }

        /// <summary>
        /// 帳票メンテ帳票ラベル保存セッションの取り出し
        /// </summary>
        private void LoadSessionLabelMantenance(ref Dictionary<int, bool> saveLabels)
        {
            // The caller's variable is replaced by the session object itself, not by a copy, so
            // later Add calls or indexer writes on it change the session directly.
            if (Session[LABEL_MANTENANCE_SESSION] != null)
                saveLabels = (Dictionary<int, bool>)Session[LABEL_MANTENANCE_SESSION];
        }

        /// <summary>
        /// 帳票メンテ帳票ラベル保存セッションの格納
        /// </summary>
        private void SaveSessionLabelMantenance(ref Dictionary<int, bool> saveLabels)
        {
            // Both branches end with the dictionary stored under the key, because Session.Add
            // overwrites an existing item of the same name.
            if (Session[LABEL_MANTENANCE_SESSION] != null)
                Session.Add(LABEL_MANTENANCE_SESSION, saveLabels);
            else
                Session[LABEL_MANTENANCE_SESSION] = saveLabels;
        }

        /// <summary>
        /// 詳細にリダイレクト
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="topId"></param>
        /// <returns></returns>
        private ActionResult RedirectDetailsLabel(LabelList.ReportMode mode, int topId)
        {

            // Input reports return to the InputReport controller with topId alone. Def and DefRep
            // stay in this controller and pass mode as well.
            if (mode == LabelList.ReportMode.Rep)//入力帳票の場合
            {
                return RedirectToAction("DetailsLabel", "InputReport", new { topId = topId });
            }
            else
            {
                return RedirectToAction("DetailsLabel", new { topId = topId, mode = mode });
            }
        }

        /// <summary>
        /// ラベル編集検索
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private ActionResult SearchEditLabel(DefReportEditLabelModel model)
        {
            // ログ出力 検索開始
            MvcApplication.logger.Debug("Start Search");

            // Top id and mode are taken from the posted model, so a search keeps the report and
            // list type the form was opened with.
            int topId = model.def_top_id;
            LabelList.ReportMode mode = model.mode;

            // ラベル一覧をモデルに取得
            SetDefReportEditLabelModel(model, topId, mode);

            // 帳票メンテ帳票ラベル保存セッションがあれば各ラベルの表示チェックを読み込み
            if (Session[LABEL_MANTENANCE_SESSION] != null)
            {
                // Pending values overwrite Chk only for labels on the page shown. Entries for
                // other pages wait in the session until their page is listed.
                Dictionary<int, bool> saveLabels = new Dictionary<int, bool>();
                LoadSessionLabelMantenance(ref saveLabels);
                foreach (var tempLabel in saveLabels)
                {
                    // Matching is done by string, using the dictionary key's ToString, so key 7
                    // matches ID "7" but not an ID written as "07".
                    if (model.labelsPage != null && model.labelsPage.Exists(child => child.ID == tempLabel.Key.ToString()))
                    {
                        var label = model.labelsPage.Where(child => child.ID == tempLabel.Key.ToString()).First();
                        label.Chk = tempLabel.Value;
                    }
                }
            }

            // ビュー呼び出し
            PartialViewResult result = PartialView(model);

            // 取得したモデルをビューへ
            return result;
        }

        /// <summary>
        /// Non-Ajax requests get an EmptyResult. Access needs a role row with role_read or
        /// role_update equal to "1", plus IsReferDef. The define type is always used here.
        /// </summary>
        public ActionResult DetailsRole(int defTopId)
        {
            if (Request.IsAjaxRequest())
            {
                // プライマリのアクセス権限チェック用モデルを宣言
                DefReportEditRoleModel primaryMode = new DefReportEditRoleModel();

                try
                {
                    // ログ出力 処理開始
                    MvcApplication.logger.Debug("Start");

                    ConMasUtility util = new ConMasUtility(cm);
                    using (DataTable dt = util.GetReportRole(defTopId, ConMasUtility.DefRepType.define,
                        Common.GetUserID(User.Identity.Name)))
                    {
                        // ログインユーザの帳票ロールが取得できなかった場合か、
                        // 参照も更新もできない場合
                        if (dt == null || dt.Rows.Count == 0 ||
                                (dt.Rows[0]["role_read"].ToString() != "1" &&
                                 dt.Rows[0]["role_update"].ToString() != "1") ||
                            !primaryMode.RoleManager.IsReferDef)
                        {
                            // アクセス権限エラー画面を返す
                            return PartialView("RoleError");
                        }
                    }

                    // The id is set only after the access check passes, so the RoleError path
                    // returns before it is needed.
                    primaryMode.defTopId = defTopId;

                    // 1ページ目の表示データを取得
                    primaryMode.roles = drr.FindRole(true, defTopId, -1);

                    // 帳票トップの取得
                    primaryMode.defTop = drr.FindTop(defTopId, Common.GetUserID(User.Identity.Name),
                        Common.getLocal(Session), false);

                    // roles comes from FindRole(true, defTopId, -1), the same call
                    // GetCommitRoleInfo uses as its base list for saving.
                    return PartialView(primaryMode);
                }
                catch (Exception ex)
                {
                    // ログに保存
                    MvcApplication.logger.Error(Request.UserHostName, ex);
                    // エラーメッセージ
                    ModelState.AddModelError("", IRResource.serverError);

                    // エラー表示を含めた画面を返す
                    return PartialView(primaryMode);
                }
                finally
                {
                    if (cm != null) cm.Dispose();
                }
            }
            // Every non-Ajax call ends here without touching the database.
            return new EmptyResult();
        }

        /// <summary>
        /// ロール編集
        /// </summary>
        /// <param name="defTopId"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        public ActionResult EditRole(int defTopId, LabelList.ReportMode mode)
        {
            // Loads the role editor for a report. Rep mode is checked against the input-report
            // role, and every other mode against the definition role.
            if (Request.IsAjaxRequest())
            {
                // プライマリのアクセス権限チェック用モデルを宣言
                DefReportEditRoleModel primaryMode = new DefReportEditRoleModel();

                // The role session is cleared before the access check, so the editor opens without
                // pending edits even when access is refused.
                try
                {
                    // ログ出力 処理開始
                    MvcApplication.logger.Debug("Start");

                    //次回ロールモデルから保存したログイン者所属グループ情報削除
                    ClearRoleInfoSession();

                    // Rep uses role_rep_update_manager and the input type. Def and DefRep both use
                    // role_def_update_manager and the define type.
                    bool updateAuthority = mode == LabelList.ReportMode.Rep ? primaryMode.RoleManager.role_rep_update_manager : primaryMode.RoleManager.role_def_update_manager;
                    ConMasUtility.DefRepType defRepType = mode == LabelList.ReportMode.Rep ? ConMasUtility.DefRepType.input
                                                                : ConMasUtility.DefRepType.define;
                    ConMasUtility util = new ConMasUtility(cm);
                    // Editing needs role_update equal to "1". Read access alone leads to
                    // RoleError.
                    using (DataTable dt = util.GetReportRole(defTopId, defRepType, Common.GetUserID(User.Identity.Name)))
                    {
                        // ログインユーザの帳票ロールが取得できなかった場合か、
                        // 表示権限が表示のみの場合
                        if (dt == null || dt.Rows.Count == 0 ||
                                dt.Rows[0]["role_update"].ToString() != "1" ||
                            !updateAuthority)
                        {
                            // アクセス権限エラー画面を返す
                            return PartialView("RoleError");
                        }
                    }

                    // 帳票定義用モデルの設定
                    SetEditRoleModel(primaryMode, defTopId, mode);

                    // The model now holds the first role page with any session edits reapplied,
                    // which after the clear above means none.
                    return PartialView(primaryMode);
                }
                catch (Exception ex)
                {
                    // ログに保存
                    MvcApplication.logger.Error(Request.UserHostName, ex);
                    // エラーメッセージ
                    ModelState.AddModelError("", IRResource.serverError);

                    // エラー表示を含めた画面を返す
                    return PartialView(primaryMode);
                }
                finally
                {
                    // Runs on every exit of the try, including the RoleError return.
                    if (cm != null) cm.Dispose();
                }
            }
            return new EmptyResult();
        }

        /// <summary>
        /// モデル生成って奴です
        /// </summary>
        /// <param name="model"></param>
        /// <param name="topId"></param>
        /// <param name="mode"></param>
        private void SetEditRoleModel(DefReportEditRoleModel model, int topId, LabelList.ReportMode mode)
        {
            // Used both on first load and on a page switch. On a page switch, the posted RoleMode
            // is kept unless Def mode reloads it.
            model.ReportMode = mode;
            model.defTopId = topId;

            // 帳票定義の場合作成モードも取得
            if (mode == LabelList.ReportMode.Def)
            {
                // Only Def mode reads the report top and builds the create-mode list, preselecting
                // its stored role_create_mode. In Rep and DefRep, defTop and RoleModeList stay as
                // they are on the model.
                model.defTop = drr.FindTop(topId, Common.GetUserID(User.Identity.Name),
                        Common.getLocal(Session), false);
                model.RoleMode = model.defTop.role_create_mode;
                var roleModeList = new SelectListData(cm);
                List<SelectListExItem> roleModeData = roleModeList.GetList(SelectListData.TargetOfSystem.SELECTED_CREATE_ROLE_STATE, false);
                model.RoleModeList = new SelectListEx(roleModeData, "Value", "Text", model.defTop.role_create_mode);
            }
            // The page is updated before FindRole runs, and session edits are then copied onto the
            // rows returned, so unsaved changes show on whatever page is loaded.
            model.PageData.UpdatePage(cm);
            // 1ページ目の表示データを取得
            model.RolePages = drr.FindRole(topId, model.PageData, model.GroupSearchData, model.ReportMode);

            //セッションからロール情報引き継ぎ
            LoadRoleInfoSession(model.RolePages);
        }

        /// <summary>
        /// ロール編集エンターキー（コントロール付）
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult EditRole(DefReportEditRoleModel model)
        {
            // Cancel redirects without clearing the role session. The next GET EditRole clears it.
            if (!String.IsNullOrEmpty(model.isCanceled)) return RedirectDetailsRole(model.ReportMode, model.defTopId);

            // An invalid post re-renders the posted model without the access check or any session
            // update.
            if (ModelState.IsValid)
            {
                try
                {
                    // ログ出力 検索開始
                    MvcApplication.logger.Debug("Start");

                    // The access check is repeated on every post, using the ReportMode bound from
                    // the form.
                    bool updateAuthority = model.ReportMode == LabelList.ReportMode.Rep ? model.RoleManager.role_rep_update_manager : model.RoleManager.role_def_update_manager;
                    ConMasUtility.DefRepType defRepType = model.ReportMode == LabelList.ReportMode.Rep ? ConMasUtility.DefRepType.input
                                                                : ConMasUtility.DefRepType.define;
                    ConMasUtility util = new ConMasUtility(cm);
                    using (DataTable dt = util.GetReportRole(model.defTopId, defRepType, Common.GetUserID(User.Identity.Name)))
                    {
                        // ログインユーザの帳票ロールが取得できなかった場合か、
                        // 表示権限が表示のみの場合
                        if (dt == null || dt.Rows.Count == 0 ||
                                dt.Rows[0]["role_update"].ToString() != "1" ||
                            !updateAuthority)
                        {
                            // アクセス権限エラー画面を返す
                            return PartialView("RoleError");
                        }
                    }

                    // 編集フラグ立ってるやつがいたら
                    if (model.RolePages != null && model.RolePages.Exists(child => child.EditFlg == "1"))
                        SaveRoleInfoSession(model.RolePages.Where(child => child.EditFlg == "1").ToList());

                    // 表示ページの切り替え
                    if (model.ActionCommonType == ModelBase.ActionConMasType.PageType)
                    {
                        // 編集用モデルの生成
                        SetEditRoleModel(model, model.defTopId, model.ReportMode);
                        // Flagged rows were stored in the session just above, before this reload,
                        // so LoadRoleInfoSession can put them back onto the new page.
                        return PartialView(model);
                    }
                    // 保存ボタン
                    else if (model.ActionCommonType == ModelBase.ActionConMasType.SaveType)
                    {
                        // Rep saves through InputReportRepository using GetCommitRoleInfoRep.
                        // Other modes save through drr with int.Parse(RoleMode), and a non-numeric
                        // RoleMode throws into the catch block. Action types other than Page and
                        // Save fall through to the redirect without saving.
                        if (model.ReportMode == LabelList.ReportMode.Rep)
                        {
                            InputReportRepository irr = new InputReportRepository(cm);
                            // 再度ロールを多取得する→保存する値になる
                            irr.SaveRole(model.defTopId, GetCommitRoleInfoRep(model.defTopId, irr));
                        }
                        else
                        {
                            // 再度ロールを多取得する→保存する値になる
                            drr.SaveRole(model.defTopId, GetCommitRoleInfo(model.defTopId), int.Parse(model.RoleMode));
                        }
                    }
                    // メッセージ設定
                    ViewBag.Message = String.Format(IRResource.updateDefRoleMessage);

                    // 詳細に戻る
                    return RedirectDetailsRole(model.ReportMode, model.defTopId);
                }
                catch (Exception ex)
                {
                    // ログに保存
                    MvcApplication.logger.Error(Request.UserHostName, ex);

                    // エラーメッセージ
                    ModelState.AddModelError("", String.Format(IRResource.notUpdateDefRoleMessage));

                    // ビュー呼び出し
                    return PartialView(model);
                }
            }
            // Reached only when ModelState is invalid.
            return PartialView(model);
        }

        /// <summary>
        /// ロールセッションに保存
        /// </summary>
        /// <param name="roleEditInfoList"></param>
        private void SaveRoleInfoSession(List<DefRoleWithGroupNamePath> roleEditInfoList)
        {
            // Merges by group_id: a group already in the session is updated in place through
            // CopyRole, and a new group is appended. Example: session {10, 20} plus edited {20,
            // 30} gives 20 updated and 30 added, {10, 20, 30}. On the first call, the passed list
            // itself is stored.
            if (Session[SESSION_GROUP_ROLE_SETTING_INFO_KEY] != null)
            {
                List<DefRoleWithGroupNamePath> saveRoles = (List<DefRoleWithGroupNamePath>)Session[SESSION_GROUP_ROLE_SETTING_INFO_KEY];

                foreach (DefRoleWithGroupNamePath role in roleEditInfoList)
                {
                    if (saveRoles.Exists(child => child.group_id == role.group_id))
                    {
                        var insertProp = saveRoles.Where(child => child.group_id == role.group_id).First();
                        insertProp.CopyRole(role);
                    }
                    else
                    {
                        saveRoles.Add(role);
                    }
                }
                // Writing back the same list object keeps the merged result under the key.
                Session[SESSION_GROUP_ROLE_SETTING_INFO_KEY] = saveRoles;
            }
            else
            {
                Session.Add(SESSION_GROUP_ROLE_SETTING_INFO_KEY, roleEditInfoList);
            }
        }
        private void ClearRoleInfoSession()
        {
            // Called from GET EditRole, so an earlier visit's edits never leak into a new editing
            // session.
            if (Session[SESSION_GROUP_ROLE_SETTING_INFO_KEY] != null) Session.Remove(SESSION_GROUP_ROLE_SETTING_INFO_KEY);
        }
        /// <summary>
        /// ロールセッションから読み込み
        /// </summary>
        /// <param name="roles"></param>
        private void LoadRoleInfoSession(PaginatedList<DefRoleWithGroupNamePath> roles)
        {
            // Only rows on the current page whose group_id appears in the session are overwritten.
            // Session entries for groups not on this page are left for later pages.
            if (Session[SESSION_GROUP_ROLE_SETTING_INFO_KEY] != null)
            {
                List<DefRoleWithGroupNamePath> editRoles = (List<DefRoleWithGroupNamePath>)Session[SESSION_GROUP_ROLE_SETTING_INFO_KEY];
                for (int i = 0; i < roles.Count; i++)
                {
                    if (editRoles.Exists(child => child.group_id == roles[i].group_id))
                    {
                        var roleInfo = editRoles.Where(child => child.group_id == roles[i].group_id).First();
                        roles[i].CopyRole(roleInfo);
                    }
                }
            }
        }

        /// <summary>
        /// 帳票定義保存用のロール情報を作成
        /// </summary>
        /// <param name="topId"></param>
        /// <returns></returns>
        private List<DefRoleWithGroupNamePath> GetCommitRoleInfo(int topId)
        {
            // The full role list for the report is read first, and session edits are laid over it
            // by group_id. Session groups missing from that list are appended, so the saved list
            // can be longer than the fetched one.
            List<DefRoleWithGroupNamePath> outputRoleList = new List<DefRoleWithGroupNamePath>();
            outputRoleList = drr.FindRole(true, topId, -1);

            if (Session[SESSION_GROUP_ROLE_SETTING_INFO_KEY] != null)
            {
                List<DefRoleWithGroupNamePath> saveRoles = (List<DefRoleWithGroupNamePath>)Session[SESSION_GROUP_ROLE_SETTING_INFO_KEY];

                for (int i = 0; i < saveRoles.Count; i++)
                {
                    if (outputRoleList.Exists(child => child.group_id == saveRoles[i].group_id))
                    {
                        var insertProp = outputRoleList.Where(child => child.group_id == saveRoles[i].group_id).First();
                        insertProp.CopyRole(saveRoles[i]);
                    }
                    else
                    {
                        outputRoleList.Add(saveRoles[i]);
                    }
                }
            }
            return outputRoleList;
        }
        /// <summary>
        /// 帳票定義保存用のロール情報を作成 入力帳票の場合
        /// </summary>
        /// <param name="topId"></param>
        /// <param name="irr"></param>
        /// <returns></returns>
        private List<DefRoleWithGroupNamePath> GetCommitRoleInfoRep(int topId, InputReportRepository irr)
        {
            // Same merge as GetCommitRoleInfo, but based on the input report's roles from
            // irr.FindRole.
            List<DefRoleWithGroupNamePath> outputRoleList = new List<DefRoleWithGroupNamePath>();
            outputRoleList = irr.FindRole(topId);

            if (Session[SESSION_GROUP_ROLE_SETTING_INFO_KEY] != null)
            {
                List<DefRoleWithGroupNamePath> saveRoles = (List<DefRoleWithGroupNamePath>)Session[SESSION_GROUP_ROLE_SETTING_INFO_KEY];

                for (int i = 0; i < saveRoles.Count; i++)
                {
                    if (outputRoleList.Exists(child => child.group_id == saveRoles[i].group_id))
                    {
                        var insertProp = outputRoleList.Where(child => child.group_id == saveRoles[i].group_id).First();
                        insertProp.CopyRole(saveRoles[i]);
                    }
                    else
                    {
                        outputRoleList.Add(saveRoles[i]);
                    }
                }
            }
            return outputRoleList;
        }

        private ActionResult RedirectDetailsRole(LabelList.ReportMode mode, int topId)
        {
            // The two targets use different route value names: topId for InputReport and defTopId
            // for DefReport.
            if (mode == LabelList.ReportMode.Rep)//入力帳票の場合
            {
                return RedirectToAction("DetailsRole","InputReport", new { topId = topId });
            }
            else
            {
                return RedirectToAction("DetailsRole", "DefReport", new { defTopId = topId });
            }
        }

        /// <summary>
        /// サムネイル詳細
        /// </summary>
        /// <param name="defTopId"></param>
        /// <returns></returns>
        public ActionResult DetailsCluster(int defTopId, int pageIndex, string message = "")
        {
            // Non-Ajax calls get an EmptyResult. Access follows the same read-or-update rule as
            // DetailsRole, against the definition role.
            if (Request.IsAjaxRequest())
            {
                // プライマリのアクセス権限チェック用モデルを宣言
                DefReportEditClusterModel primaryMode = new DefReportEditClusterModel();

                try
                {
                    // ログ出力 処理開始
                    MvcApplication.logger.Debug("Start");

                    ConMasUtility util = new ConMasUtility(cm);
                    using (DataTable dt = util.GetReportRole(defTopId, ConMasUtility.DefRepType.define,
                        Common.GetUserID(User.Identity.Name)))
                    {
                        // ログインユーザの帳票ロールが取得できなかった場合か、
                        // 参照も更新もできない場合
                        if (dt == null || dt.Rows.Count == 0 ||
                                (dt.Rows[0]["role_read"].ToString() != "1" &&
                                 dt.Rows[0]["role_update"].ToString() != "1") ||
                            !primaryMode.RoleManager.IsReferDef)
                        {
                            // アクセス権限エラー画面を返す
                            return PartialView("RoleError");
                        }
                    }

                    // 帳票シートリスト
                    primaryMode.def_sheets = new PaginatedList<def_sheet>(drr.FindSheet(defTopId, Common.getLocal(Session), -1, false).AsQueryable(), pageIndex, 1);

                    // 帳票トップの取得
                    primaryMode.defTop = drr.FindTop(defTopId, Common.GetUserID(User.Identity.Name),
                        Common.getLocal(Session), false);

                    // サムネイル一覧
                    primaryMode.Clusters = drr.FindCluster(primaryMode.def_sheets[0].def_sheet_id, Common.GetUserID(User.Identity.Name), false);

                    // def_sheets is built from all sheets with pageIndex and a size argument of 1,
                    // and both FindCluster and SetClusterRole use its first element, so each
                    // pageIndex shows one sheet's clusters. A page with no sheet fails on the
                    // index and ends in the catch block.
                    drr.SetClusterRole(defTopId, primaryMode.def_sheets[0].def_sheet_id, primaryMode.Clusters);
                    primaryMode.DisplayMode = "0";
                    // The optional message is shown as-is, and is empty when the caller passes
                    // none.
                    primaryMode.ErrorMessage = message;

                    MvcApplication.logger.Debug("End");

                    return PartialView(primaryMode);
                }
                catch (Exception ex)
                {
                    // ログに保存
                    MvcApplication.logger.Error(Request.UserHostName, ex);

                    // エラーメッセージ
                    ModelState.AddModelError("", IRResource.serverError);

                    // エラー表示を含めた画面を返す
                    return PartialView(primaryMode);
                }
                finally
                {
                    // Runs on every exit of the try, including the RoleError return.
                    if (cm != null) cm.Dispose();
                }
            }
            // Reached only for non-Ajax requests.
            return new EmptyResult();
        }
    }
}
