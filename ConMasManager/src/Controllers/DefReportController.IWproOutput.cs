/*
 * Lets a user set, register or delete where a report definition's output goes in IWpro, through
 * Ajax posts that redraw partial views. EditIWproOutput first checks the user's edit role, then
 * acts on model.Mode: "delete" removes the stored setting, "edit" and "changeFolderSelectType"
 * redraw the form, "attribute" validates the chosen folder and loads attribute templates, and
 * "regist" validates the folder and upserts the setting. Folder trees, attribute templates and
 * per-template custom attributes come from ConMasIWproApiManager and are cached in Session under
 * "IWproFolderList", "IWproAttributeTemplateList" and "IWproCustomAttributeList". The "BySession"
 * helpers only re-read what earlier API calls stored there. A base folder is held either as one
 * "office|cabinet|folder" string in tree mode or as three separate fields in ID-input mode, and
 * helpers convert between the two.
 */
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Common.Linkage;
using Wellarix.BrilaTra.Common.Linkage.IWpro;
using Wellarix.BrilaTra.Common.Linkage.IWpro.Entity;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.BrilaTra.Util;
using ConMasManager.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Mvc;
using System.Xml.Linq;

namespace ConMasManager.Controllers
{   
    public partial class DefReportController : Controller
    {
        #region 他システム連携
        #region IWpro連携出力

        #region Partial Method

        /// <summary>
        /// IWpro連携出力を編集する
        /// </summary>
        /// <param name="model">モデル</param>
        /// <returns>IWpro連携出力情報の登録・編集ビューもしくは帳票登録・編集ビュー</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditIWproOutput(DefReportIWproOutputFolderModel model)
        {
            // Only Ajax requests are served; any other post gets an empty result and nothing is
            // read or changed.
            if (!Request.IsAjaxRequest()) return new EmptyResult();

            try
            {
                MvcApplication.logger.Debug("Start");

                // 前回エラー情報のクリア
                ModelState.Clear();

                #region 権限チェック
                ConMasUtility conMasUtil = new ConMasUtility(cm);
                // Editing needs a role row for this definition whose role_update is the string
                // "1", and the model's role_def_update_manager flag must also be true. A null or
                // empty table fails the check, and RoleError is returned before any delete,
                // validation or API call.
                using (DataTable dt = conMasUtil.GetReportRole(model.DefTopId, 0, Models.Common.GetUserID(User.Identity.Name)))
                {
                    // 編集権限なし
                    if (dt == null || dt.Rows.Count == 0 || dt.Rows[0]["role_update"].ToString() != "1" || model.RoleManager.role_def_update_manager == false)
                    {
                        return PartialView("RoleError");
                    }
                }
                #endregion

                // 削除処理
                if (model.Mode == "delete")
                {
                    // Removes the stored output folder row for this definition with system type 8,
                    // the same system type the "regist" branch writes. The action then redirects
                    // to itself with only defTopId.
                    DefExternalOutputFolderManager.Delete(cm, model.DefTopId, 8);

                    // 帳票編集ビュー⇒IWpro連携設定登録・編集ビュー
                    return RedirectToAction("EditIWproOutput", new { defTopId = model.DefTopId });
                }

                // ConMas-IWproマネージャの取得
                ConMasIWproApiManager iwproApiManager = new ConMasIWproApiManager(
                    cm
                    , Models.Common.GetUserID(User.Identity.Name)
                    , Request.UserHostName
                    , Models.Common.getLocal(Session)
                    , true);

                // Every branch except the redirects renders this same partial view. A branch that
                // redraws the entry form sets Mode back to "edit" first.
                switch (model.Mode)
                {
                    #region 初期表示
                    case "edit":
                        // Initial display calls no API. In tree mode the folder tree is restored
                        // only if an earlier request cached it, and the template drop-down is
                        // rebuilt from the session template cache.
                        if (model.FolderSelectType == ExternalOutputConstants.OutputFolderSelectType.Tree)
                        {
                            // IWproフォルダツリー構造を取得
                            SetIWproFolderSelectTypeTreeBySession(model);
                        }
                        SetIWproAttributeTemplateListBySession(model);
                        return PartialView(model);
                    #endregion

                    #region 出力先選択
                    case "attribute":
                        // On a validation failure the errors added by ValidateIWproOutput stay in
                        // ModelState. The form is redrawn in "edit" mode from cached data only.
                        if (!ValidateIWproOutput(model, iwproApiManager))
                        {
                            model.Mode = "edit";
                            if (model.FolderSelectType == ExternalOutputConstants.OutputFolderSelectType.Tree)
                            {
                                // IWproフォルダツリー構造を取得
                                SetIWproFolderSelectTypeTreeBySession(model);
                            }
                            SetIWproAttributeTemplateListBySession(model);
                            return PartialView(model);
                        }

                        // 属性テンプレートのセッション破棄
                        if (Session["IWproAttributeTemplateList"] != null) Session.Remove("IWproAttributeTemplateList");

                        // The template cache was just removed, so the
                        // SetIWproAttributeTemplateList call below asks the API for the templates
                        // of the office and cabinet now chosen. needToTransformBaseId is false
                        // because in tree mode BaseFolderId already holds the combined
                        // "office|cabinet|folder" string.
                        if (model.FolderSelectType == ExternalOutputConstants.OutputFolderSelectType.Tree)
                        {
                            // IWproフォルダツリー構造を取得
                            SetIWproFolderSelectTypeTree(model, iwproApiManager, false);
                        }
                        // 属性テンプレートリストをセット
                        SetIWproAttributeTemplateList(model, iwproApiManager);
                        return PartialView(model);
                    #endregion

                    #region 出力先変更
                    case "changeFolderSelectType":
                        model.Mode = "edit";
                        // The model arrives already set to the new select type but still holding
                        // ids in the old form. Switching to tree joins the separate fields into
                        // one id, so OfficeId "3", CabinetId "5" and BaseFolderId "F1" become
                        // "3|5|F1". Switching to input splits that id back into its three fields.
                        if (model.FolderSelectType == ExternalOutputConstants.OutputFolderSelectType.Tree)
                        {
                            // IWproフォルダツリー構造を取得
                            SetIWproFolderSelectTypeTree(model, iwproApiManager, true);
                        }
                        else
                        {
                            // ID⇒フォルダIDの切り出し
                            SetIWproFolderSelectTypeInputId(model, iwproApiManager);
                        }
                        SetIWproAttributeTemplateListBySession(model);
                        return PartialView(model);
                    #endregion

                    #region 登録
                    case "regist":
                        // This is the same validation as the "attribute" branch, but because Mode
                        // is "regist" it also checks that the chosen attribute template is offered
                        // for the cabinet.
                        if (!ValidateIWproOutput(model, iwproApiManager))
                        {
                            model.Mode = "edit";
                            if (model.FolderSelectType == ExternalOutputConstants.OutputFolderSelectType.Tree)
                            {
                                // IWproフォルダツリー構造を取得
                                SetIWproFolderSelectTypeTreeBySession(model);
                            }
                            SetIWproAttributeTemplateListBySession(model);
                            return PartialView(model);
                        }
                        #region IWpro連携出力の登録
                        // Only custom attributes with a non-blank value are saved. Entries that
                        // are null, empty or only whitespace are dropped.
                        List<IWproOutputCustomAttribute> customAttributeList =
                            model.CustomAttributeList.Where(attr => !string.IsNullOrEmpty(attr.Value) && attr.Value.Trim().Length > 0).ToList();

                        // Builds the OptionalSetting XML: a "conmas" root holding
                        // attributeTemplateId (empty text when none was chosen) and an
                        // "attributes" element. That element has one "attribute" per kept entry,
                        // with id, type and trimmed value. For example:
                        // <attribute><id>custom:a</id><type>…</type><value>x</value></attribute>.
                        // GetIWproOutputCustomAttributeList reads this attribute/id/value shape
                        // when it is given saved settings.
                        XElement xElement = new XElement("conmas", new XElement("attributeTemplateId", model.AttributeTemplateId ?? string.Empty));
                        XElement xAttributes = new XElement("attributes");
                        foreach (IWproOutputCustomAttribute customAttribute in customAttributeList)
                        {
                            XElement xAttribute = new XElement("attribute");
                            xAttribute.Add(new XElement("id", customAttribute.Id)
                                        , new XElement("type", customAttribute.Type)
                                        , new XElement("value", customAttribute.Value.Trim()));
                            xAttributes.Add(xAttribute);
                        }
                        xElement.Add(xAttributes);

                        // One timestamp is taken so the registration and update times written by
                        // this call are identical.
                        DateTime currentTime = DateTime.Now;
                        // The base folder is always stored in combined form. Input mode joins
                        // OfficeId, CabinetId and BaseFolderId with "|", while tree mode already
                        // holds the joined string. Both give, for example, "3|5|F1".
                        DefExternalOutputFolderManager.Upsert(
                            cm,
                            new DefExternalOutputFolder
                            {
                                DefTopId = model.DefTopId,
                                SystemType = 8,
                                BaseFolderId = model.FolderSelectType == ExternalOutputConstants.OutputFolderSelectType.Input ? model.OfficeId + "|" + model.CabinetId + "|" + model.BaseFolderId : model.BaseFolderId,
                                FolderSelectType = (int)model.FolderSelectType,
                                OutputFolderPath = model.OutputFolderPath,
                                OptionalSetting = xElement.ToString(),
                                SysRegistTerm = Request.UserHostName,
                                SysRegistUser = Models.Common.GetUserID(User.Identity.Name),
                                SysRegistTime = currentTime,
                                SysUpdateTerm = Request.UserHostName,
                                SysUpdateUser = Models.Common.GetUserID(User.Identity.Name),
                                SysUpdateTime = currentTime
                            });
                        #endregion

                        // 帳票編集ビュー⇒IWpro連携設定参照ビュー
                        return RedirectToAction("EditIWproOutput", new { defTopId = model.DefTopId });
                    #endregion
                    // An unknown mode redraws the view with the model as bound.
                    default: return PartialView(model);
                }
            }
            catch (IWproApiFailureException pe)
            {
                // The log line holds the host name, the endpoint, the numeric HTTP status and the
                // response content. The user only sees the generic server error on the same view.
                string errInfo = string.Format(" IWpro API failed. endPoint:{0} statusCode:{1} content:{2}", pe.EndPoint, (int)pe.StatusCode, pe.Content);
                MvcApplication.logger.Error(Request.UserHostName + errInfo, pe);
                ModelState.AddModelError("", IRResource.serverError);
                return PartialView(model);
            }
            catch (Exception e)
            {
                // Any other failure, including parse errors from malformed ids, is logged with the
                // host name and shown as the generic server error.
                MvcApplication.logger.Error(Request.UserHostName, e);

                // その他エラー
                ModelState.AddModelError("", IRResource.serverError);
                return PartialView(model);
            }
        }

        /// <summary>
        /// IWpro属性テンプレート(カスタム属性部)を編集する
        /// </summary>
        /// <param name="officeId">官署ID</param>
        /// <param name="templateId">属性テンプレートID</param>
        /// <returns>IWpro属性テンプレートの編集ビュー(カスタム属性部)</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditIWproCustomAttribute(int officeId, string templateId)
        {
            // Only Ajax requests are served, as in EditIWproOutput.
            if (!Request.IsAjaxRequest()) return new EmptyResult();

            List<IWproOutputCustomAttribute> customAttributeList = new List<IWproOutputCustomAttribute>();

            try
            {
                MvcApplication.logger.Debug("Start");

                // An empty templateId renders an empty custom attribute section and makes no API
                // call, which covers the blank choice in the template drop-down.
                if (!string.IsNullOrEmpty(templateId))
                {
                    // ConMas-IWproマネージャの取得
                    ConMasIWproApiManager iwproApiManager = new ConMasIWproApiManager(
                        cm
                        , Models.Common.GetUserID(User.Identity.Name)
                        , Request.UserHostName
                        , Models.Common.getLocal(Session)
                        , true);
                    // No saved settings are passed, so values are not prefilled. The list comes
                    // from the session cache for templateId, or is fetched and added to that
                    // cache.
                    customAttributeList = GetIWproOutputCustomAttributeList(iwproApiManager, officeId, templateId, null).ToList();
                }

                // The result is the custom attribute fragment on its own, not the whole edit view.
                return PartialView("EditIWproOutput_CustomAttribute", customAttributeList);
            }
            catch (IWproApiFailureException pe)
            {
                string errInfo = string.Format(" IWpro API failed. endPoint:{0} statusCode:{1} content:{2}", pe.EndPoint, (int)pe.StatusCode, pe.Content);
                MvcApplication.logger.Error(Request.UserHostName + errInfo, pe);
                ModelState.AddModelError("", IRResource.serverError);
                return PartialView(customAttributeList);
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(Request.UserHostName, e);

                // その他エラー
                ModelState.AddModelError("", IRResource.serverError);
                // On failure the list built so far, usually still empty, is rendered with the
                // generic server error.
                return PartialView("EditIWproOutput_CustomAttribute", customAttributeList);
            }
        }
        #endregion

        #region Private Method

        #region IWpro連携出力入力値取得
        /// <summary>
        /// IWpro連携出力の属性テンプレートリストを取得する(セッションから)
        /// </summary>
        /// <param name="model">モデル</param>
        private void SetIWproAttributeTemplateListBySession(DefReportIWproOutputFolderModel model)
        {
            // The template cache must exist. The custom attributes are looked up in the second
            // cache by the template ID chosen from the first, only when that cache exists.
            if (Session["IWproAttributeTemplateList"] == null) return;

            // The first item is blank so the drop-down offers "no template". Each cached template
            // dictionary supplies its "id" as the value and its "displayName" as the text.
            List<SelectListExItem> attributeTemplateList =
                new List<SelectListExItem> { new SelectListExItem { Value = string.Empty, Text = string.Empty } };
            foreach (Dictionary<string, string> attributeTemplate in (List<Dictionary<string, string>>)Session["IWproAttributeTemplateList"])
            {
                attributeTemplateList.Add(new SelectListExItem { Value = attributeTemplate["id"], Text = attributeTemplate["displayName"] });
            }

            if (!string.IsNullOrEmpty(model.AttributeTemplateId) && Session["IWproCustomAttributeList"] != null)
            {
                var iwproCustomAttributeList = (Dictionary<string, List<IWproOutputCustomAttribute>>)Session["IWproCustomAttributeList"];
                model.CustomAttributeList = iwproCustomAttributeList[model.AttributeTemplateId];
            }

            // The item whose value equals model.AttributeTemplateId is marked selected. When no
            // template is chosen, that is the blank first item.
            model.AttributeTemplateList = new SelectListEx(attributeTemplateList, "Value", "Text", model.AttributeTemplateId);
        }

        /// <summary>
        /// IWpro連携出力の属性テンプレートリストを取得する
        /// </summary>
        /// <param name="model">モデル</param>
        /// <param name="iwproApiManager">IWproManager</param>
        /// <param name="xAttributes">属性設定</param>
        private void SetIWproAttributeTemplateList(
            DefReportIWproOutputFolderModel model,
            ConMasIWproApiManager iwproApiManager,
            XElement xAttributes = null)
        {
            // -1 means the id is unknown. Templates are only requested when both ids end up 0 or
            // greater.
            int officeId = -1;
            int cabinetId = -1;
            // IWproフォルダツリー構造設定
            if (model.FolderSelectType == ExternalOutputConstants.OutputFolderSelectType.Tree)
            {
                if (!string.IsNullOrEmpty(model.BaseFolderId))
                {
                    string[] baseFolderIds = model.BaseFolderId.Split('|');
                    // In tree mode the office and cabinet are the first two parts of the combined
                    // id, so "3|5|F1" gives office 3 and cabinet 5. A value with fewer than three
                    // parts leaves both at -1, and no templates are listed.
                    if (baseFolderIds.Length > 2)
                    {
                        officeId = int.Parse(baseFolderIds[0]);
                        cabinetId = int.Parse(baseFolderIds[1]);
                    }
                }
            }
            else
            {
                // In input mode the separate fields are parsed and an empty field gives -1. From
                // the "attribute" branch these fields have already passed the integer check in
                // ValidateIWproOutput.
                officeId = !string.IsNullOrEmpty(model.OfficeId) ? int.Parse(model.OfficeId) : -1;
                cabinetId = !string.IsNullOrEmpty(model.CabinetId) ? int.Parse(model.CabinetId) : -1;
            }

            List<SelectListExItem> attributeTemplateList =
                new List<SelectListExItem> { new SelectListExItem { Value = string.Empty, Text = string.Empty } };
            if (officeId > -1 && cabinetId > -1)
            {
                foreach (Dictionary<string, string> attributeTemplate in GetIWproAttributeTemplateList(iwproApiManager, officeId, cabinetId))
                {
                    attributeTemplateList.Add(new SelectListExItem { Value = attributeTemplate["id"], Text = attributeTemplate["displayName"] });
                }
                // A selected template that this cabinet does not offer is cleared along with its
                // custom attributes. A template that is offered gets its custom attributes loaded,
                // prefilled from xAttributes when given. The call in EditIWproOutput passes no
                // xAttributes.
                if (!string.IsNullOrEmpty(model.AttributeTemplateId))
                {
                    if (!attributeTemplateList.Any(template => template.Value == model.AttributeTemplateId))
                    {
                        model.AttributeTemplateId = string.Empty;
                        model.CustomAttributeList = new List<IWproOutputCustomAttribute>();
                    }
                    else
                    {
                        model.CustomAttributeList = GetIWproOutputCustomAttributeList(iwproApiManager, officeId, model.AttributeTemplateId, xAttributes);
                    }
                }
            }

            model.AttributeTemplateList = new SelectListEx(attributeTemplateList, "Value", "Text", model.AttributeTemplateId);
        }

        /// <summary>
        /// IWpro属性テンプレートリスト取得
        /// </summary>
        /// <param name="iwproApiManager">IWproマネージャ</param>
        /// <param name="officeId">官署ID</param>
        /// <param name="cabinetId">書庫ID</param>
        /// <returns>IWpro属性テンプレートリスト</returns>
        private IList<Dictionary<string, string>> GetIWproAttributeTemplateList(
            ConMasIWproApiManager iwproApiManager,
            int officeId,
            int cabinetId)
        {
            // A cached list is returned whatever office and cabinet are passed, because the cache
            // has no key. This is why the "attribute" branch removes it before a fresh lookup.
            List<Dictionary<string, string>> attributeTemplateList = new List<Dictionary<string, string>>();

            if (Session["IWproAttributeTemplateList"] != null)
            {
                attributeTemplateList = (List<Dictionary<string, string>>)Session["IWproAttributeTemplateList"];
            }
            else
            {
                // API and other errors are logged and swallowed. The empty list is returned and
                // nothing is cached, so the next call asks the API again.
                try
                {
                    attributeTemplateList = iwproApiManager.GetAttributeTemplates(officeId, cabinetId).ToList();

                    // IWpro属性テンプレートリストをセッションに格納
                    Session.Add("IWproAttributeTemplateList", attributeTemplateList);
                }
                catch (IWproApiFailureException pe)
                {
                    MvcApplication.logger.Error(string.Format("IWpro API failed. endPoint:{0} statusCode:{1} content:{2}", pe.EndPoint, (int)pe.StatusCode, pe.Content), pe);
                }
                catch (Exception e)
                {
                    MvcApplication.logger.Error("GetAttributeTemplates failed.", e);
                }
            }

            return attributeTemplateList;
        }

        /// <summary>
        /// IWpro出力先属性リスト取得
        /// </summary>
        /// <param name="iwproApiManager">IWproマネージャ</param>
        /// <param name="officeId">官署ID</param>
        /// <param name="attributeTemplateId">属性テンプレートID</param>
        /// <param name="xAttributes">属性設定</param>
        /// <returns>IWpro属性テンプレートリスト(カスタム属性部)</returns>
        private IList<IWproOutputCustomAttribute> GetIWproOutputCustomAttributeList(
            ConMasIWproApiManager iwproApiManager,
            int officeId,
            string attributeTemplateId,
            XElement xAttributes)
        {
            // The cache maps a template id to its custom attribute list and is created on first
            // use.
            if (Session["IWproCustomAttributeList"] == null)
            {
                Session.Add("IWproCustomAttributeList", new Dictionary<string, List<IWproOutputCustomAttribute>>());
            }

            var iwproCustomAttributeList = (Dictionary<string, List<IWproOutputCustomAttribute>>)Session["IWproCustomAttributeList"];
            IList<IWproOutputCustomAttribute> customAttributeList;
            // A cache hit returns the stored list unchanged, so xAttributes only fills in values
            // when a template is first fetched in the session.
            if (iwproCustomAttributeList.ContainsKey(attributeTemplateId))
            {
                customAttributeList = iwproCustomAttributeList[attributeTemplateId];
            }
            else
            {
                List<IWproOutputCustomAttribute> newCustomAttributeList = new List<IWproOutputCustomAttribute>();
                try
                {
                    // Only attributes whose attributeId starts with "custom:" are kept. Each
                    // becomes an entry with its id, display name and type, and a value only if
                    // saved settings supply one.
                    foreach (Dictionary<string, string> attribute in
                                iwproApiManager.GetAttributes(officeId, attributeTemplateId).Where(attr => attr["attributeId"].StartsWith("custom:")))
                    {
                        IWproOutputCustomAttribute outputCustomAttribute = new IWproOutputCustomAttribute
                        {
                            Id = attribute["attributeId"],
                            Name = attribute["displayName"],
                            Type = attribute["type"]
                        };

                        if (xAttributes != null)
                        {
                            // Matching is by id text. If two saved attribute elements share an id,
                            // SingleOrDefault throws InvalidOperationException. That exception
                            // reaches the general catch below, which returns the entries collected
                            // so far without caching them.
                            XElement xAttribute = xAttributes.Elements("attribute").SingleOrDefault(attr => attr.Element("id")?.Value == outputCustomAttribute.Id);
                            if (xAttribute != null)
                            {
                                outputCustomAttribute.Value = xAttribute.Element("value")?.Value;
                            }
                        }

                        newCustomAttributeList.Add(outputCustomAttribute);
                    }

                    // The key is known to be absent here, so Add cannot throw for a duplicate. The
                    // dictionary is then stored back under the same session key.
                    iwproCustomAttributeList.Add(attributeTemplateId, newCustomAttributeList);
                    Session.Add("IWproCustomAttributeList", iwproCustomAttributeList);
                }
                catch (IWproApiFailureException pe)
                {
                    MvcApplication.logger.Error(string.Format("IWpro API failed. endPoint:{0} statusCode:{1} content:{2}", pe.EndPoint, (int)pe.StatusCode, pe.Content), pe);
                }
                catch (Exception e)
                {
                    MvcApplication.logger.Error("GetAttributes failed.", e);
                }

                // On success this is the list just cached. After a failure it is whatever was
                // built before the error, left uncached so a later call fetches again.
                customAttributeList = newCustomAttributeList;
            }

            return customAttributeList;
        }
        #endregion

        #region ファイルツリー構造取得
        /// <summary>
        /// IWproフォルダツリー構造を取得する(セッションから)
        /// </summary>
        /// <param name="model">モデル</param>
        private void SetIWproFolderSelectTypeTreeBySession(DefReportIWproOutputFolderModel model)
        {
            // When nothing is cached, FileDataList keeps whatever the model was bound with.
            if (Session["IWproFolderList"] != null)
            {
                model.FileDataList = (List<IWproOutputFileData>)Session["IWproFolderList"];
            }
        }

        /// <summary>
        /// IWproフォルダツリー構造を取得する
        /// </summary>
        /// <param name="model">モデル</param>
        /// <param name="iwproApiManager">IWproManager</param>
        private void SetIWproFolderSelectTypeTree(
            DefReportIWproOutputFolderModel model,
            ConMasIWproApiManager iwproApiManager,
            bool needToTransformBaseId)
        {
            // Takes the tree from the session or fetches the root from the API and caches it. API
            // failures are not caught here and reach EditIWproOutput's handlers.
            List<IWproOutputFileData> fileDataList = GetIWproDataList(iwproApiManager);

            if (fileDataList != null)
            {
                model.FileDataList = fileDataList;

                if (!string.IsNullOrEmpty(model.BaseFolderId))
                {
                    if (needToTransformBaseId)
                    {
                        // Coming from input mode, the separate fields are joined into the combined
                        // id that the tree uses, for example "3|5|F1".
                        model.BaseFolderId = model.OfficeId + "|" + model.CabinetId + "|" + model.BaseFolderId;
                    }

                    // The folder id path is looked up only when none is present yet. If the lookup
                    // gives null, BaseFolderId is cleared so no folder stays selected.
                    if (string.IsNullOrEmpty(model.CurrentFolderPath))
                    {
                        // フォルダIDパスの取得
                        model.CurrentFolderPath = GetIWproFolderIdPath(iwproApiManager, model.BaseFolderId, fileDataList);
                        if (string.IsNullOrEmpty(model.CurrentFolderPath)) model.BaseFolderId = null;
                    }
                }
            }
        }

        /// <summary>
        /// IWpro官署・書庫・フォルダを分割格納する
        /// </summary>
        /// <param name="model">モデル</param>
        /// <param name="iwproApiManager">IWproManager</param>
        private void SetIWproFolderSelectTypeInputId(DefReportIWproOutputFolderModel model, ConMasIWproApiManager iwproApiManager)
        {
            // Splits "3|5|F1" into OfficeId "3", CabinetId "5" and BaseFolderId "F1". A value
            // without exactly three parts is left as it is. The path is always cleared, so a later
            // switch back to tree mode recomputes it, because SetIWproFolderSelectTypeTree looks
            // the path up only when it is empty.
            if (!string.IsNullOrEmpty(model.BaseFolderId))
            {
                string[] baseFolderIds = model.BaseFolderId.Split('|');
                if (baseFolderIds.Length == 3)
                {
                    model.OfficeId = baseFolderIds[0];
                    model.CabinetId = baseFolderIds[1];
                    model.BaseFolderId = baseFolderIds[2];
                }

                model.CurrentFolderPath = null;
            }
        }
        #endregion

        #region 検証
        /// <summary>
        /// IWpro出力先を検証する
        /// </summary>
        /// <param name="model">モデル</param>
        /// <returns>出力先検証結果</returns>
        private bool ValidateIWproOutput(
            DefReportIWproOutputFolderModel model,
            ConMasIWproApiManager iwproApiManager)
        {
            // Checks run in a fixed order: the API must be enabled, then the folder ids must be
            // present and well formed, then office and cabinet must exist (input mode only), then
            // the folder must allow creating children, and in "regist" mode the template must
            // belong to the cabinet. Each failure adds a ModelState error and returns false.
            // Unexpected exceptions become the generic server error.
            try
            {
                // IWpro API使用可否チェック
                if (!iwproApiManager.IsEnabled)
                {
                    ModelState.AddModelError("", IRResource.ErrorFailedAuthorize);
                    return false;
                }

                int officeId = -1;
                int cabinetId = -1;
                string folderId = string.Empty;
                if (model.FolderSelectType == ExternalOutputConstants.OutputFolderSelectType.Tree)
                {
                    if (string.IsNullOrEmpty(model.BaseFolderId))
                    {
                        // ベースフォルダ_必須チェック
                        string msgReq = string.Format(IRResource.MSG_REQUIRED_SELECT, IRResource.IWproDrawerOrFolder);
                        ModelState.AddModelError("BaseFolderId", msgReq);
                        return false;
                    }

                    // Tree mode expects the combined "office|cabinet|folder" string. A value with
                    // too few parts or non-numeric ids throws, and the catch below turns that into
                    // the generic server error.
                    string[] baseFolderIds = model.BaseFolderId.Split('|');
                    officeId = int.Parse(baseFolderIds[0]);
                    cabinetId = int.Parse(baseFolderIds[1]);
                    folderId = baseFolderIds[2];
                }

                // Input mode records every missing or non-integer field before stopping, so all
                // field errors are shown together.
                if (model.FolderSelectType == ExternalOutputConstants.OutputFolderSelectType.Input)
                {
                    // 官署ID_必須チェック／いいパラメーターのチェック
                    if (string.IsNullOrEmpty(model.OfficeId))
                    {
                        string msgReq = string.Format(IRResource.MSG_REQUIRED, IRResource.IWproOfficeId);
                        ModelState.AddModelError("OfficeId", msgReq);
                    }
                    else if (!int.TryParse(model.OfficeId, out officeId))
                    {
                        string msgVal = string.Format(IRResource.MSG_VALID_INTEGER, IRResource.IWproOfficeId);
                        ModelState.AddModelError("OfficeId", msgVal);
                    }

                    // 書庫ID 必須チェック／いいパラメーターのチェック
                    if (string.IsNullOrEmpty(model.CabinetId))
                    {
                        string msgReq = string.Format(IRResource.MSG_REQUIRED, IRResource.IWproCabinetId);
                        ModelState.AddModelError("CabinetId", msgReq);
                    }
                    else if (!int.TryParse(model.CabinetId, out cabinetId))
                    {
                        string msgVal = string.Format(IRResource.MSG_VALID_INTEGER, IRResource.IWproCabinetId);
                        ModelState.AddModelError("CabinetId", msgVal);
                    }

                    // ベースフォルダ_必須チェック
                    if (string.IsNullOrEmpty(model.BaseFolderId))
                    {
                        string msgReq = string.Format(IRResource.MSG_REQUIRED, IRResource.IWproDrawerIdOrFolderId);
                        ModelState.AddModelError("BaseFolderId", msgReq);
                    }
                    else
                    {
                        folderId = model.BaseFolderId;
                        // Clears the tree path, since in input mode the folder is given directly
                        // by id.
                        model.CurrentFolderPath = null;
                    }

                    if (!ModelState.IsValid)
                    {
                        return false;
                    }

                    // 官署
                    IList<Office> officeList = iwproApiManager.GetOffices();
                    if (!officeList.Any(office => office.OfficeId == officeId))
                    {
                        string msgVal = string.Format(IRResource.MSG_SPELL_MISS, IRResource.IWproOfficeId);
                        ModelState.AddModelError("OfficeId", msgVal);
                        return false;
                    }

                    // 書庫・ドロワー
                    IList<Cabinet> cabinetList = iwproApiManager.GetCabinets(officeId);
                    if (!cabinetList.Any(cabinet => cabinet.CabinetId == cabinetId))
                    {
                        string msgVal = string.Format(IRResource.MSG_SPELL_MISS, IRResource.IWproCabinetId);
                        ModelState.AddModelError("CabinetId", msgVal);
                        return false;
                    }
                }

                // フォルダ
                try
                {
                    // Applies to both modes. The folder's permission list must contain
                    // "CreateChild". An API failure here is treated as a wrong drawer or folder
                    // id: it is logged as a warning and reported on BaseFolderId, not as a server
                    // error.
                    IList<string> permissions = iwproApiManager.GetPermissions(officeId, cabinetId, folderId);
                    if (!permissions.Contains("CreateChild"))
                    {
                        string msgVal = IRResource.MessageNotExistIWproFolderCreatePermittion;
                        ModelState.AddModelError("BaseFolderId", msgVal);
                        return false;
                    }
                }
                catch (IWproApiFailureException pe)
                {
                    string errInfo = string.Format(" IWpro API failed. endPoint:{0} statusCode:{1} content:{2}", pe.EndPoint, (int)pe.StatusCode, pe.Content);
                    MvcApplication.logger.Warn(Request.UserHostName + errInfo, pe);
                    string msgVal = string.Format(IRResource.MSG_SPELL_MISS, IRResource.IWproDrawerIdOrFolderId);
                    ModelState.AddModelError("BaseFolderId", msgVal);
                    return false;
                }

                // Only "regist" checks the template, and it asks the API directly rather than the
                // session cache. In "attribute" mode, SetIWproAttributeTemplateList already clears
                // a template that the cabinet does not offer.
                if (model.Mode == "regist" && !string.IsNullOrEmpty(model.AttributeTemplateId))
                {
                    // 属性テンプレート
                    IList<Dictionary<string, string>> attributeTemplateList = iwproApiManager.GetAttributeTemplates(officeId, cabinetId);
                    if (!attributeTemplateList.Any(template => template["id"] == model.AttributeTemplateId))
                    {
                        string msgVal = IRResource.MessageAttributeTemplateNotUseCabinet;
                        ModelState.AddModelError("AttributeTemplateId", msgVal);
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(Request.UserHostName, e);

                // その他エラー
                ModelState.AddModelError("", IRResource.serverError);
                return false;
            }

            return true;
        }
        #endregion

        #region IWproManager
        /// <summary>
        /// IWproデータリスト取得
        /// </summary>
        /// <param name="iwproApiManager">IWproマネージャ</param>
        /// <returns>IWproデータリスト</returns>
        private List<IWproOutputFileData> GetIWproDataList(ConMasIWproApiManager iwproApiManager)
        {
            // A cached tree is reused. Otherwise the root is fetched and cached for later calls in
            // the session.
            List<IWproOutputFileData> fileDataList = new List<IWproOutputFileData>();

            if (Session["IWproFolderList"] != null)
            {
                fileDataList = (List<IWproOutputFileData>)Session["IWproFolderList"];
            }
            else
            {
                fileDataList = iwproApiManager.GetRoot().ToList();
                Session.Add("IWproFolderList", fileDataList);
            }

            return fileDataList;
        }

        /// <summary>
        /// IWpro官署・書庫・フォルダIDからフォルダIDパスを作成
        /// </summary>
        /// <param name="iwproApiManager">IWproマネージャ</param>
        /// <param name="folderId">フォルダID</param>
        /// <param name="dataList">官署書庫フォルダツリー</param>
        /// <returns>フォルダIDパス(デフォルト値はnull、失敗するとnull)</returns>
        private string GetIWproFolderIdPath(
            ConMasIWproApiManager iwproApiManager,
            string folderId,
            List<IWproOutputFileData> dataList)
        {
            try
            {
                // A path is only looked up for an id with exactly three parts whose first two are
                // integers. The flag from IsDrawer over the given tree is passed to
                // GetFolderIdPath with the third part. Any other shape, or any exception, which is
                // logged, gives null.
                string[] folderIds = folderId.Split('|');
                int officeId;
                int cabinetId;
                if (folderIds.Length == 3 && int.TryParse(folderIds[0], out officeId) && int.TryParse(folderIds[1], out cabinetId))
                {
                    bool? isDrawer = IsDrawer(officeId, cabinetId, folderIds[2], dataList);
                    return iwproApiManager.GetFolderIdPath(officeId, cabinetId, folderIds[2], isDrawer);
                }
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(Request.UserHostName, e);
            }

            return null;
        }
        #endregion

        #endregion
        #endregion
        #endregion
    }
}
