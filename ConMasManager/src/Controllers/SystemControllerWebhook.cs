/*
 * Drives the webhook screens of system management: the settings editor for standard and
 * Slack-style webhooks, a separate editor for general HTTP webhooks, the per-event notification
 * switches, the send-log list, and a list of direct users. Each GET action builds a model with its
 * option lists and either fresh defaults (id -1) or values read through sr. Each POST action
 * rebuilds those option lists, branches on the posted act or command value, then either re-renders
 * the form or saves through sr and redirects. A Webhook object built on cm performs test sends and
 * resends. The finally block of each action that touches cm disposes it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using static ConMasManager.Models.ModelBase;
using ConMasManager.Models;
using Newtonsoft.Json;
using log4net;

namespace ConMasManager.Controllers
{
    /// <summary>
    /// 『システム管理』のControllerクラスです。
    /// </summary>
    public partial class SystemController : Controller
    {
        #region ### Webhook機能 ###

        /// <summary>
        /// Builds the settings form as a partial view: id -1 starts a new webhook, any other id
        /// loads that stored webhook, and an optional webhookTo query value picks or overrides the
        /// destination type.
        /// </summary>
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult EditWebhookSetting(int id, string webhookTo = null)
        {
            //各種モデル初期化
            SystemWebhookSettingModel model = new SystemWebhookSettingModel();
            try
            {
                MvcApplication.logger.Debug("Start");
                // An id of -1 means a new webhook; the same -1 is kept in webhook_id so the POST
                // action later chooses insert rather than update.
                if (id == -1)
                {
                    //新規登録
                    model.webhook_id = id;
                    //連携先
                    List<SelectListExItem> test = model.CreateWebhookToSelectList(false);
                    model.webhookToSelectList = new SelectListEx(test, "VALUE", "TEXT");
                    // A null or empty webhookTo leaves webhook_to unset, so the destination
                    // drop-down has no value chosen.
                    if (!string.IsNullOrEmpty(webhookTo)) model.webhook_to = webhookTo;
                    //HTTPリクエスト
                    List<SelectListExItem> reqTest = model.CreateRequestSelectList();
                    model.webhookRequestSelectList = new SelectListEx(reqTest, "VALUE", "TEXT");
                    //webhookパラメータ
                    if (webhookTo == WebhookType.StandardWebhook.ToString() || webhookTo == WebhookType.StandardWebhookForSlack.ToString())
                    {
                        // Only the StandardWebhook and StandardWebhookForSlack types start with
                        // the prefilled rows from InitWebhookParamer; every other type, including
                        // a null webhookTo, falls to the else branch.
                        WebhookParameter webhookParam = new WebhookParameter();
                        webhookParam.parameters = InitWebhookParamer();
                        model.webhookParameter = webhookParam;
                    }
                    else
                    {
                        // Other destinations get one empty Parameter row, so the form still shows
                        // one input row to fill in.
                        model.webhookParameter = new WebhookParameter();
                        model.webhookParameter.parameters.Add(new Parameter());
                    }
                    //リトライ回数
                    List<SelectListExItem> retryItems = model.CreateRetryCountList();
                    model.retryCountList = new SelectListEx(retryItems, "VALUE", "TEXT");
                }
                else
                {
                    //既存更新
                    WebhookSetting webhookSetting = sr.SelectWebhookBaseSetting(id);
                    // Existing webhook: the stored settings fill every field, and each drop-down
                    // is built with the stored value as its selected item.
                    model.webhook_id = webhookSetting.webhookId;
                    //連携先
                    List<SelectListExItem> test = model.CreateWebhookToSelectList(true);
                    // A posted webhookTo wins over the stored type, so switching the destination
                    // drop-down re-renders with the new type; with webhookTo null the stored
                    // webhookTo is shown.
                    model.webhook_to = webhookTo ?? webhookSetting.webhookTo;
                    model.webhookToSelectList = new SelectListEx(test, "VALUE", "TEXT", model.webhook_to);
                    model.webhook_name = webhookSetting.webhookName;
                    model.webhook_url = webhookSetting.webhookUrl;
                    //HTTPリクエスト
                    List<SelectListExItem> reqTest = model.CreateRequestSelectList();
                    model.webhook_request = webhookSetting.webhookRequest;
                    model.webhookRequestSelectList = new SelectListEx(reqTest, "VALUE", "TEXT", model.webhook_request);
                    model.webhookParameter = webhookSetting.webhookParams;
                    // A stored webhook with no parameters still gets one blank row, matching the
                    // new-webhook case.
                    if (model.webhookParameter.parameters.Count == 0){
                        model.webhookParameter.parameters.Add(new Parameter());
                    }
                    List<SelectListExItem> retryItems = model.CreateRetryCountList();
                    model.retry_cnt = webhookSetting.retryCnt;
                    model.retryCountList = new SelectListEx(retryItems, "VALUE", "TEXT", model.retry_cnt);
                    model.token = webhookSetting.token;
                    model.error_occur = webhookSetting.errorOccur;
                }
                // Runs after both branches have set webhookParameter, so it works on whichever
                // parameter list the form will show.
                model.CreateParamSelectList();
                return PartialView(model);
            }catch (Exception e)
            {
                // On any failure the error is logged with the client host, a generic server error
                // is added, and the partial view shows whatever the model held at that moment.
                MvcApplication.logger.Error(Request.UserHostName, e);
                //処理エラー
                ModelState.AddModelError("", IRResource.serverError);
                return PartialView(model);
            }finally
            {
                // Runs on every exit, including the returns above, so cm is disposed once the
                // action ends.
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// Handles every submit of the settings form; the act value chooses between adding a
        /// parameter row, resetting the parameters, a test send, and saving.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult EditWebhookSetting(SystemWebhookSettingModel model)
        {
            //再生成が必要
            //連携先
            List<SelectListExItem> test = model.CreateWebhookToSelectList(true);
            // Every branch below ends by rendering the view, so all option lists are rebuilt
            // first; unlike the GET action, none of them gets a selected value here.
            model.webhookToSelectList = new SelectListEx(test, "VALUE", "TEXT");
            //HTTPリクエスト
            List<SelectListExItem> reqTest = model.CreateRequestSelectList();
            model.webhookRequestSelectList = new SelectListEx(reqTest, "VALUE", "TEXT");
            //Param
            model.CreateParamSelectList();
            //リトライ回数
            List<SelectListExItem> retryItems = model.CreateRetryCountList();
            model.retryCountList = new SelectListEx(retryItems, "VALUE", "TEXT");
            //パラメータの追加
            if (model.act == "addParam")
            {
                // addParam only appends an empty row and re-renders; it skips validation and never
                // saves.
                model.webhookParameter.parameters.Add(new Parameter());
                model.CreateParamSelectList();
                return PartialView(model);
            }
            else if (model.act == "initParam")
            {
                //パラメータ取得後に初期化処理
                ModelState.Clear();
                // ModelState was cleared just above because MVC helpers prefer ModelState values
                // over model values; without that, the posted parameter values would appear in
                // place of these reset rows.
                if (model.webhook_to == WebhookType.StandardWebhook.ToString() || model.webhook_to == WebhookType.StandardWebhookForSlack.ToString())
                {
                    model.webhookParameter = null;
                    WebhookParameter webhookParam = new WebhookParameter();
                    webhookParam.parameters = InitWebhookParamer();
                    model.webhookParameter = webhookParam;
                }
                else
                {
                    model.webhookParameter = new WebhookParameter();
                    model.webhookParameter.parameters.Add(new Parameter());
                }
                model.CreateParamSelectList();
                return PartialView(model);
            }
            else
            {
                // Test sends and saves happen only when the posted model passes validation;
                // otherwise the form is re-rendered with its errors.
                if (ModelState.IsValid)
                {
                    try
                    {
                        MvcApplication.logger.Debug("Start");

                        // Receives the HTTP status code from TestSend through its out parameter;
                        // it stays -1 if nothing sets it.
                        Int32 number = -1;
                        // A test send uses the values on the form as they stand, with the
                        // TestNotification template, and returns before the save code below, so
                        // nothing is stored.
                        if (model.act == "testSend")
                        {
                            try
                            {
                                Webhook webhook = new Webhook(this.cm, Models.Common.GetUserID(User.Identity.Name), Request.UserHostName);
                                webhook.TestSend(TemplateKey.TestNotification, model.webhook_name, model.webhook_url, model.webhook_request, model.webhookParameter.parameters, model.token, model.retry_cnt, model.error_occur, out number);
                                // The status code is shown as a model error message, e.g. a reply
                                // of 200 shows MSG_HTTP_STATUS_CODE with "200" filled in.
                                ModelState.AddModelError("", String.Format(IRResource.MSG_HTTP_STATUS_CODE, number.ToString()));
                                return PartialView(model);
                            }
                            catch (Exception e)
                            {
                                // A failed test send logs the exception and shows only the
                                // send-failed message; the outer catch is not reached.
                                MvcApplication.logger.Error(Request.UserHostName, e);
                                //処理エラー
                                ModelState.AddModelError("", IRResource.MSG_SEND_FAILED);
                                return PartialView(model);
                            }
                        }
                        //登録
                        if (model.webhook_id == -1)
                        {
                            // GetParamForSave replaces the form's parameter list before the
                            // insert, so the stored parameters come from its result rather than
                            // from every posted row.
                            model.webhookParameter = model.GetParamForSave();
                            sr.InsertWebhook(model, Models.Common.GetUserID(User.Identity.Name));
                        }
                        //更新
                        else
                        {
                            // Only the update branch runs CheckParam; any message it returns
                            // becomes a model error, and the update is skipped while the form is
                            // shown again.
                            model.webhookParameter = model.GetParamForSave();
                            List<string> chk = new List<string>();
                            chk = CheckParam(model);
                            if (chk.Count > 0)
                            {
                                foreach (string s in chk)
                                {
                                    ModelState.AddModelError("", s);
                                }
                                return PartialView(model);
                            }
                            sr.UpdateWebhook(model, Models.Common.GetUserID(User.Identity.Name));
                        }
                        // After an insert or update the browser is sent to WebhookChat with the
                        // model's webhook_id, which is still -1 after an insert unless
                        // InsertWebhook changes it.
                        return RedirectToAction("WebhookChat", new { id = model.webhook_id });
                    }
                    catch (Exception e) //例外エラー
                    {
                        // Save failures are logged and shown as the update-failed message for
                        // DirectAppLinkage, and the form keeps the posted input.
                        MvcApplication.logger.Error(Request.UserHostName, e);

                        //処理エラー
                        ModelState.AddModelError("", String.Format(IRResource.MSG_UPDATE_FAILUED, IRResource.DirectAppLinkage));
                        return PartialView(model);
                    }
                    finally
                    {
                        if (cm != null) cm.Dispose();
                    }
                }
                return PartialView(model);
            }
        }

        /// <summary>
        /// Builds the full-page editor for a general HTTP webhook, with its query parameters,
        /// authentication, headers and body; id -1 starts a new one.
        /// </summary>
        public ActionResult EditWebhookSettingGeneral(int id)
        {
            //各種モデル初期化
            SystemWebhookSettingGeneralModel model = new SystemWebhookSettingGeneralModel();
            try
            {
                MvcApplication.logger.Debug("Start");

                if (id == -1)
                {
                    // 新規登録
                    model.WebhookId = id;

                    //連携先
                    List<SelectListExItem> webhookToItems = model.CreateWebhookToSelectList(false);
                    model.WebhookToSelectList = new SelectListEx(webhookToItems, "VALUE", "TEXT");
                    // A new webhook in this editor is always of the GeneralWebhook type.
                    model.WebhookTo = WebhookType.GeneralWebhook.ToString();

                    // HTTP Method
                    List<SelectListExItem> httpMethodItems = model.CreateRequestSelectList();
                    model.HttpMethodSelectList = new SelectListEx(httpMethodItems, "VALUE", "TEXT");

                    //GeneralRequestItemの初期化 + 認証タイプ, ボディタイプの初期化
                    model.GeneralRequestItem = new WebhookGeneralRequestItem();
                    // Each key-value collection starts with one empty item so the form has one
                    // input row per section.
                    model.GeneralRequestItem.Params = new List<WebhookKeyValueItem>()
                    {
                        new WebhookKeyValueItem(),
                    };
                    // Authentication and body types are stored as enum names, so new webhooks
                    // start with the names of AuthenticationType.None and BodyType.None.
                    model.GeneralRequestItem.Authentication = new WebhookAuthentication()
                    {
                        Type =  Enum.GetName(typeof(AuthenticationType), AuthenticationType.None),
                    };
                    model.GeneralRequestItem.AuthorizationHeader = new WebhookKeyValueItem();
                    model.GeneralRequestItem.Headers = new List<WebhookKeyValueItem>()
                    {
                        new WebhookKeyValueItem(),
                    };
                    model.GeneralRequestItem.Body = new WebhookBody()
                    {
                        Type = Enum.GetName(typeof(BodyType), BodyType.None),
                    };
                    model.GeneralRequestItem.Body.Items = new List<WebhookKeyValueItem>()
                    {
                        new WebhookKeyValueItem(),
                    };
                    // Raw bodies default to the text/plain content type.
                    model.GeneralRequestItem.Body.RawContentType = "text/plain";

                    // AuthenticationType, BodyType
                    List<SelectListExItem> authenticationTypeItems = model.CreateAuthenticationTypeSelectList();
                    model.AuthenticationTypeSelectList = new SelectListEx(authenticationTypeItems, "VALUE", "TEXT");
                    List<SelectListExItem> bodyTypeItems = model.CreateBodyTypeSelectList();
                    model.BodyTypeSelectList = new SelectListEx(bodyTypeItems, "VALUE", "TEXT");

                    //リトライ回数（リトライする場合は、デフォルトでリトライ回数は1にする）
                    model.RetryCount = 1;
                    // RetryCount is set to 1 before the list is built, though this list is built
                    // without a selected value.
                    List<SelectListExItem> retryItems = model.CreateRetryCountList();
                    model.RetryCountList = new SelectListEx(retryItems, "VALUE", "TEXT");
                }
                else
                {
                    // 既存更新
                    WebhookSetting webhookSetting = sr.SelectWebhookBaseSetting(id);
                    model.WebhookId = webhookSetting.webhookId;

                    //連携先
                    List<SelectListExItem> webhookToItems = model.CreateWebhookToSelectList(true);
                    // Unlike EditWebhookSetting, the destination type comes only from the stored
                    // setting; this action takes no webhookTo override.
                    model.WebhookTo = webhookSetting.webhookTo;
                    model.WebhookToSelectList = new SelectListEx(webhookToItems, "VALUE", "TEXT", model.WebhookTo);
                    model.WebhookName = webhookSetting.webhookName;
                    model.Endpoint = webhookSetting.webhookUrl;
                    //HTTP Method
                    List<SelectListExItem> httpMethodItems = model.CreateRequestSelectList();
                    model.HttpMethod = webhookSetting.webhookRequest;
                    model.HttpMethodSelectList = new SelectListEx(httpMethodItems, "VALUE", "TEXT", model.HttpMethod);

                    // The stored request item is used directly; each empty collection gets one
                    // blank row and a missing authorization header gets an empty item, so the view
                    // has something to bind in each section.
                    model.GeneralRequestItem = webhookSetting.GeneralRequestItem;
                    if (model.GeneralRequestItem.Params.Count == 0) model.GeneralRequestItem.Params.Add(new WebhookKeyValueItem());
                    if (model.GeneralRequestItem.Headers.Count == 0) model.GeneralRequestItem.Headers.Add(new WebhookKeyValueItem());
                    if (model.GeneralRequestItem.Body.Items.Count == 0) model.GeneralRequestItem.Body.Items.Add(new WebhookKeyValueItem());
                    if (model.GeneralRequestItem.AuthorizationHeader == null) model.GeneralRequestItem.AuthorizationHeader = new WebhookKeyValueItem();
                    // Stored webhooks with no raw content type fall back to the same text/plain
                    // default used for new ones.
                    if (string.IsNullOrEmpty(model.GeneralRequestItem.Body.RawContentType)) model.GeneralRequestItem.Body.RawContentType = "text/plain";

                    // AuthenticationType, BodyType
                    List<SelectListExItem> authenticationTypeItems = model.CreateAuthenticationTypeSelectList();
                    // Authentication and body type lists get no selected value on either branch.
                    model.AuthenticationTypeSelectList = new SelectListEx(authenticationTypeItems, "VALUE", "TEXT");
                    List<SelectListExItem> bodyTypeItems = model.CreateBodyTypeSelectList();
                    model.BodyTypeSelectList = new SelectListEx(bodyTypeItems, "VALUE", "TEXT");

                    //リトライ回数
                    List<SelectListExItem> retryItems = model.CreateRetryCountList();
                    model.RetryCount = webhookSetting.retryCnt;
                    model.RetryCountList = new SelectListEx(retryItems, "VALUE", "TEXT", model.RetryCount);
                }

                // This editor returns a full View, not a PartialView like the other edit actions
                // here.
                return View(model);
            }catch (Exception e)
            {
                MvcApplication.logger.Error(Request.UserHostName, e);
                //処理エラー
                ModelState.AddModelError("", IRResource.serverError);
                return View(model);
            }finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// Handles submits of the general webhook editor; a testSend act only tests, and any other
        /// case saves when the model is valid.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult EditWebhookSettingGeneral(SystemWebhookSettingGeneralModel model)
        {
            //再生成が必要
            //連携先
            List<SelectListExItem> webhookToItems = model.CreateWebhookToSelectList(false);
            // All option lists are rebuilt before validation because each path ends in rendering
            // the view; here the destination list is built with false, unlike the POST of
            // EditWebhookSetting.
            model.WebhookToSelectList = new SelectListEx(webhookToItems, "VALUE", "TEXT");
            // HTTP Method
            List<SelectListExItem> httpMethodItems = model.CreateRequestSelectList();
            model.HttpMethodSelectList = new SelectListEx(httpMethodItems, "VALUE", "TEXT");
            //認証タイプ、ボディタイプ
            model.AuthenticationTypeSelectList = new SelectListEx(model.CreateAuthenticationTypeSelectList(), "VALUE", "TEXT");
            model.BodyTypeSelectList = new SelectListEx(model.CreateBodyTypeSelectList(), "VALUE", "TEXT");
            //リトライ回数
            List<SelectListExItem> retryItems = model.CreateRetryCountList();
            model.RetryCountList = new SelectListEx(retryItems, "VALUE", "TEXT");
            //画面の入力状態のまま編集する
            if (ModelState.IsValid)
            {
                try
                {
                    MvcApplication.logger.Debug("Start");

                    //ボタンクリックアクション
                    //　test送信
                    if (model.act != null)
                    {
                        // Only "testSend" is handled here; any other non-null act falls through to
                        // the save below.
                        if (model.act == "testSend")
                        {
                            try
                            {
                                int number = -1;
                                //テスト送信
                                Webhook webhook = new Webhook(this.cm, Models.Common.GetUserID(User.Identity.Name), Request.UserHostName);
                                // This TestSend overload takes the endpoint, method, full request
                                // item and retry count, and reports the reply status through
                                // number.
                                webhook.TestSend(model.Endpoint, model.HttpMethod, model.GeneralRequestItem, model.RetryCount, out number);
                                ModelState.AddModelError("", String.Format(IRResource.MSG_HTTP_STATUS_CODE, number.ToString()));
                                // The status code is shown as a message and the form keeps the
                                // user's input; nothing is saved.
                                return View(model);
                            }
                            catch (Exception e)
                            {
                                MvcApplication.logger.Error(Request.UserHostName, e);
                                //処理エラー
                                ModelState.AddModelError("", IRResource.MSG_SEND_FAILED);
                                return View(model);
                            }
                        }
                    }

                    // 外部連携先情報管理情報を登録
                    if (model.WebhookId == -1)
                    {
                        // WebhookId -1 marks a new webhook, so it is inserted; any other id
                        // updates that webhook.
                        sr.InsertWebhook(model, ConMasManager.Models.Common.GetUserID(User.Identity.Name));
                    }
                    //更新
                    else
                    {
                        sr.UpdateWebhook(model, ConMasManager.Models.Common.GetUserID(User.Identity.Name));

                    }

                    // After saving, the browser goes to the Details screen in webhook mode, with
                    // act "edit" and the model's WebhookId.
                    return RedirectToAction("Details", new { mode = SystemModel.Manage.webhook, act = "edit", webhookId = model.WebhookId });
                }
                catch (Exception e) //例外エラー
                {
                    // Save failures are logged and shown as the DirectAppLinkage update-failed
                    // message on the same form.
                    MvcApplication.logger.Error(Request.UserHostName, e);

                    //処理エラー
                    ModelState.AddModelError("", String.Format(IRResource.MSG_UPDATE_FAILUED, IRResource.DirectAppLinkage));
                    return View(model);
                }
                finally
                {
                    if (cm != null) cm.Dispose();
                }

            }

            // Reached only when validation fails, so the posted input is shown again with its
            // errors.
            return View(model);
        }

        /// <summary>
        /// Builds the notification settings partial view: one on/off value per workflow event.
        /// </summary>
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult EditWebhookNotification(int id)
        {
            //各種モデル初期化
            SystemWebhookNotificationModel model = new SystemWebhookNotificationModel();
            try
            {
                MvcApplication.logger.Debug("Start");
                // A new webhook (-1) shows the model's default values, since nothing is read from
                // the store.
                if (id == -1)
                {
                    //新規登録
                    model.webhook_id = id;
                }
                else
                {
                    //既存更新
                    WebhookSetting webhookSetting = sr.SelectWebhookBaseSetting(id);
                    // Copies each event flag from the stored setting so the form shows the current
                    // notification choices.
                    model.webhook_id = webhookSetting.webhookId;
                    model.apply = webhookSetting.apply;
                    model.remand = webhookSetting.remand;
                    model.approve = webhookSetting.approve;
                    model.edit = webhookSetting.edit;
                    model.complete = webhookSetting.complete;
                    model.change = webhookSetting.change;
                    model.terminal = webhookSetting.terminal;
                    model.terminalapprove = webhookSetting.terminalapprove;
                    model.defapply = webhookSetting.defapply;
                    model.defremand = webhookSetting.defremand;
                    model.defapprove = webhookSetting.defapprove;
                    model.schedule = webhookSetting.schedule;
                }
                return PartialView(model);
            }catch (Exception e)
            {
                MvcApplication.logger.Error(Request.UserHostName, e);
                //処理エラー
                ModelState.AddModelError("", IRResource.serverError);
                return PartialView(model);
            }finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// Saves the event flags for one webhook, unless the form was cancelled.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult EditWebhookNotification(SystemWebhookNotificationModel model)
        {
            //キャンセルボタン
            if (!string.IsNullOrEmpty(model.isCanceled))
            {
                // Any non-empty isCanceled value leaves without saving and returns to WebhookChat
                // for the same webhook.
                return RedirectToAction("WebhookChat", new { id = model.webhook_id });
            }
            else
            {
                try
                {
                    MvcApplication.logger.Debug("Start");
                    //入力チェック
                    List<string> chk = new List<string>();
                    // CheckEventTrigger returns messages for rules the flags break; each one is
                    // shown and the update is skipped.
                    chk = CheckEventTrigger(model);
                    if (chk.Count > 0)
                    {
                        foreach (string s in chk)
                        {
                            ModelState.AddModelError("", s);
                        }
                        return PartialView(model);
                    }
                    //DB更新
                    sr.UpdateWebhookNotification(model, Models.Common.GetUserID(User.Identity.Name));
                    // Once UpdateWebhookNotification finishes, the browser returns to WebhookChat
                    // for this webhook.
                    return RedirectToAction("WebhookChat", new { id = model.webhook_id });
                }
                catch (Exception e) //例外エラー
                {
                    // A failed update is logged and shown as the notification-settings
                    // update-failed message.
                    MvcApplication.logger.Error(Request.UserHostName, e);

                    //処理エラー
                    ModelState.AddModelError("", String.Format(IRResource.MSG_UPDATE_FAILUED, IRResource.NotificationSettings));//通知設定の更新に失敗しました
                    return PartialView(model);
                }
                finally
                {
                    if (cm != null) cm.Dispose();
                }
            }
        }

        /// <summary>
        /// Shows the first load of the webhook send log with paging, sorting and the CSV download
        /// limit.
        /// </summary>
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult WebhookSendLog()
        {
            //各種モデル初期化
            SystemWebhookSendLogModel model = new SystemWebhookSendLogModel();
            try
            {
                MvcApplication.logger.Debug("Start");
                model.PageData = new PageIndexModel(cm);
                // Only these columns can be used for sorting; INFORM_TIME is the default sort.
                model.PageData.SetSpecificSortableColumns(new[] { "INFORM_TIME", "STATUS", "NOTIFICATION_TYPE", "WEBHOOK_ID", "PARAMCONTENT", "ERROR_MESSAGE" });
                model.PageData.DefaultSortColumn = "INFORM_TIME";

                // The paged query reads the paging and sort state from model.PageData, so PageData
                // must be set first.
                model.SendLogList = sr.GetWebhookSendLogPaginatedList(model);

                // The download limit is read here so the view can use it next to CSV export.
                model.LimitOfDownloadCount = ConMasUtility.GetLimitOfDownloadCount(this.cm);

                return View(model);
            }
            catch (Exception e)
            {
                // The exception message is used as the ModelState key and the exception as the
                // error; the view still renders with what the model holds.
                ModelState.AddModelError("error:" + e.Message, e);
                MvcApplication.logger.Error(e);
                return View(model);
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        /// <summary>
        /// Handles the send log form: CSV export, search, deleting selected rows, or resending one
        /// logged webhook, then shows the refreshed page.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult WebhookSendLog(SystemWebhookSendLogModel model)
        {
            try
            {
                MvcApplication.logger.Debug("Start");
                //CSV出力
                if (model.ActionCommonType == ActionConMasType.CsvType)
                {
                    // CSV export returns the file at once, so none of the paging or list code
                    // below runs; the download name is escaped with RFC3986Uri.
                    return File(sr.GetWebhookSendLogCsvFilePath(model), "text/csv", RFC3986Uri.EscapeDataString("webhookSendLog.csv"));
                }

                // 検索
                if (model.ActionCommonType == ActionConMasType.SearchType)
                {
                    // A search replaces the posted paging state with a new PageIndexModel.
                    model.PageData = new PageIndexModel(cm);
                }
                //ログ削除
                else if (model.ActionCommonType == ActionConMasType.DeleteType)
                {
                    // Deletes the LogId of every posted row whose IsSelect is true; with no row
                    // selected the list passed is empty.
                    sr.DeleteWebhookSendLog(model.SendLogList.Where(r => r.IsSelect).Select(r => r.LogId).ToList());
                }
                //ログ再送
                else if (!string.IsNullOrEmpty(model.resendLogId))
                {
                    // Reached only when the command is neither search nor delete and resendLogId
                    // is not empty; the resend runs before the list is read again.
                    ResendWebhook(model);
                }
                // Paging is updated and the list read again after any delete or resend, so the
                // page shows their result.
                model.PageData.UpdatePage(cm);

                model.SendLogList = sr.GetWebhookSendLogPaginatedList(model);

                //ログ出力件数の上限を取得
                model.LimitOfDownloadCount = ConMasUtility.GetLimitOfDownloadCount(this.cm);

                return View(model);
            }
            catch (Exception e)
            {
                ModelState.AddModelError("error:" + e.Message, e);
                MvcApplication.logger.Error(e);
                // On any error the user is sent back to the GET action, which loads the log list
                // again.
                return RedirectToAction("WebhookSendLog");
            }
            finally
            {
                if (cm != null) cm.Dispose();
            }
        }

        // Webhook送信ログの再送
        private void ResendWebhook(SystemWebhookSendLogModel model)
        {
            // Resends one logged webhook: the log entry gives the notification type, webhook id
            // and the parameter content recorded for it.
            WebhookSendLog sendLog = sr.GetWebhookSendLogData(model.resendLogId);
            Webhook webhook = new Webhook(this.cm, Models.Common.GetUserID(User.Identity.Name), Request.UserHostName);
            // Log entries saved with general content are sent with ParamContentGeneral; the rest
            // are sent with ParamContentDic.
            if (sendLog.IsParamContentGeneral)
            {
                // The NotificationType string must be the name of a TemplateKey member; if not,
                // Enum.Parse throws and the caller's catch handles it.
                webhook.SendMail(
                                 (TemplateKey)Enum.Parse(typeof(TemplateKey), sendLog.NotificationType)
                                 , sendLog.WebhookId
                                 , sendLog.ParamContentGeneral
                                );
            }
            else
            {
                webhook.SendMail(
                                 (TemplateKey)Enum.Parse(typeof(TemplateKey), sendLog.NotificationType)
                                 , sendLog.WebhookId
                                 , sendLog.ParamContentDic
                                 );

            }
        }

        #endregion

        /// <summary>
        /// Shows the direct user list as a partial view, keeping its search state in Session under
        /// "SystemUserDirect".
        /// </summary>
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult UserDirectList()
        {
            // Only AJAX requests get the list; any other request gets an EmptyResult.
            if (Request.IsAjaxRequest())
            {
                MvcApplication.logger.Debug("Start");

                //モデル初期化
                SystemUserDirectListModel model = new SystemUserDirectListModel();

                try
                {
                    // When TempData["back"] is set and a saved model exists, the earlier search
                    // and paging are restored; otherwise this new model is saved in Session.
                    if (TempData["back"] != null && Session["SystemUserDirect"] != null)
                    {
                        //更新して戻ってきた時の対応
                        model = (SystemUserDirectListModel)Session["SystemUserDirect"];
                    }
                    else
                    {
                        Session["SystemUserDirect"] = model;
                    }

                    //画面表示件数のデフォルト値を取得
                    model.pageSize = model.pageSize != 0
                        ? model.pageSize
                        : int.Parse(Models.Common.GetMstCommon("DEFAULT_PAGE_SIZE", "", "", "").First().com_value);
                    //プルダウン(public Enum)生成クラスのインスタンスを作成
                    SelectListData data = new SelectListData(this.cm);
                    //引数に対象プルダウン名を渡し、Enumを取得し編集画面の画面表示件数プルダウンに設定
                    List<SelectListExItem> pageSize = data.GetList(SelectListData.Target.PAGE_SIZE, true, "");
                    // pageSize was set just above: a value of 0 takes the first DEFAULT_PAGE_SIZE
                    // entry from the common master, e.g. 0 with a stored "20" gives 20; the string
                    // is passed as the selected page size.
                    model.pageSizeList = new SelectListEx(pageSize, "Value", "Text", model.pageSize.ToString());

                    //一覧表示
                    model.users = sr.SelectUserDirectList(model);
                    // 検索エリアの初期化
                    model.mode = SystemModel.Manage.userDirect;
                    // 上位グループプルダウン取得
                    model.upperGroupList = GetUpperGroupList(-1);
                    // The group label starts as the list heading and changes only when a real
                    // group is being searched.
                    model.SelectGroupName = IRResource.groupListHead;
                    // An empty searchGroupId or "-1" means no group filter; any other value must
                    // parse as an int, or int.Parse throws and the catch shows a server error.
                    if (!string.IsNullOrEmpty(model.searchGroupId) && model.searchGroupId != "-1")
                    {
                        List<mst_group2> getGroup = sr.SelectGroup(int.Parse(model.searchGroupId), false);
                        // Only the first group returned gives the label, as its group_name_path;
                        // with no match the heading label stays.
                        if (getGroup != null && getGroup.Count > 0)
                            model.SelectGroupName = getGroup[0].group_name_path;
                    }
                    // DomainのSelectList定義
                    List<string[]> directDomainList = sr.GetDirectDomainList();
                    // The domain drop-down is built from the list sr.GetDirectDomainList returns.
                    model.SetDomainSelectList(directDomainList);

                    MvcApplication.logger.Debug("End");
                    return PartialView(model);

                }
                catch (Exception e)
                {
                    // Failures are logged with the client host and shown as a generic server error
                    // in the same partial view.
                    MvcApplication.logger.Error(Request.UserHostName, e);

                    //処理エラー
                    ModelState.AddModelError("", IRResource.serverError);
                    return PartialView(model);
                }
                finally
                {
                    // Runs on every exit from the AJAX branch, so cm is disposed once the list is
                    // built or fails.
                    if (cm != null) cm.Dispose();
                }
            }

            return new EmptyResult();
        }

        /// <summary>
        /// Handles posts from the direct user list, such as search or paging, plus the
        /// copyMailAddress action; it then rebuilds the list the same way as the GET action.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult UserDirectList(SystemUserDirectListModel model)
        {
            if (Request.IsAjaxRequest())
            {
                try
                {
                    MvcApplication.logger.Debug("Start");
                    // The mail address copy runs first, using the posted model, before any model
                    // restored from Session replaces it.
                    if (model.act == "copyMailAddress")
                    {
                        sr.CopyUserDirectMailAddressFromUser(model, Models.Common.GetUserID(User.Identity.Name), Request.UserHostName);

                    }
                    // When returning with TempData["back"], the saved model from Session replaces
                    // the posted model, so the posted search values are not used.
                    if (TempData["back"] != null && Session["SystemUserDirect"] != null)
                    {
                        //更新して戻ってきた時の対応
                        model = (SystemUserDirectListModel)Session["SystemUserDirect"];
                    }
                    else
                    {
                        // Otherwise the posted model becomes the saved search state used by later
                        // back returns.
                        Session["SystemUserDirect"] = model;
                    }

                    //画面表示件数のデフォルト値を取得
                    model.pageSize = model.pageSize != 0
                        ? model.pageSize
                        : int.Parse(Models.Common.GetMstCommon("DEFAULT_PAGE_SIZE", "", "", "").First().com_value);
                    //プルダウン(public Enum)生成クラスのインスタンスを作成
                    SelectListData data = new SelectListData(this.cm);
                    //引数に対象プルダウン名を渡し、Enumを取得し編集画面の画面表示件数プルダウンに設定
                    List<SelectListExItem> pageSize = data.GetList(SelectListData.Target.PAGE_SIZE, true, "");
                    model.pageSizeList = new SelectListEx(pageSize, "Value", "Text", model.pageSize.ToString());

                    //一覧表示
                    model.users = sr.SelectUserDirectList(model);
                    // 検索エリアの初期化
                    model.mode = SystemModel.Manage.userDirect;
                    // 上位グループプルダウン取得
                    model.upperGroupList = GetUpperGroupList(-1);
                    model.SelectGroupName = IRResource.groupListHead;
                    // The group filter rule matches the GET action: empty or "-1" means no group,
                    // and any other value is parsed as an int.
                    if (!string.IsNullOrEmpty(model.searchGroupId) && model.searchGroupId != "-1")
                    {
                        List<mst_group2> getGroup = sr.SelectGroup(int.Parse(model.searchGroupId), false);
                        if (getGroup != null && getGroup.Count > 0)
                            model.SelectGroupName = getGroup[0].group_name_path;
                    }
                    // DomainのSelectList定義
                    List<string[]> directDomainList = sr.GetDirectDomainList();
                    model.SetDomainSelectList(directDomainList);

                    MvcApplication.logger.Debug("End");
                    return PartialView(model);

                }
                catch (Exception e)
                {
                    // Errors get the same logging and server error message as the GET action.
                    MvcApplication.logger.Error(Request.UserHostName, e);

                    //処理エラー
                    ModelState.AddModelError("", IRResource.serverError);
                    return PartialView(model);
                }
                finally
                {
                    if (cm != null) cm.Dispose();
                }
            }

            // Non-AJAX posts do nothing and get an EmptyResult.
            return new EmptyResult();
        }
    }
}
