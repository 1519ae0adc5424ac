/*
 * Serves the mail-related part of the system settings screen. It covers a paged user search list,
 * the mail sender base settings, OAuth authorization of the sending account with Google or
 * Microsoft, and viewing, deleting, creating and test-sending mail templates. Ajax GET actions
 * build a model from sr data and return a partial view. POST actions validate, write through sr,
 * and then either return "BackIndex" with ViewBag.Message or re-render the form with errors. Each
 * OAuth action is called twice: the first call stores a state token in Session and redirects to
 * the provider, and the callback checks that state, exchanges the code and stores the tokens.
 * Failures travel back through TempData["OAuth.Authorization.Error"], which MailList reads, just
 * as CreateMailTemplate passes its insert message to DetailsMailTemplate through
 * TempData["MailTemplate.Message"].
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using I = Wellarix.BrilaTra.Properties.IRResources.IRResource;
using Common = ConMasManager.Models.Common;
using System.Text.RegularExpressions;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Common.MailSend;
using Wellarix.Standard;

namespace ConMasManager.Controllers
{
    public partial class SystemController : Controller
    {
        /// <summary>
        /// ユーザの絞り込み一覧を表示
        /// </summary>
        /// <returns>ユーザ絞り込み一覧パーシャルビュー</returns>
        public ActionResult SearchUser()
        {
            // Only Ajax requests get the partial view. A plain browser request gets an
            // EmptyResult, so the list can only be loaded into a page that is already open.
            if (Request.IsAjaxRequest())
            {
                // The model is created before the try so the catch block can still return the
                // partial view, holding whatever was filled in, together with the server error.
                ConMasManager.Models.SearchUserModel model = new ConMasManager.Models.SearchUserModel();
                try
                {
                    MvcApplication.logger.Debug("Start");

                    // A page size of 0 means none was chosen. The fallback parses com_value of the
                    // first DEFAULT_PAGE_SIZE row from Common.GetMstCommon. A missing row or a
                    // non-numeric value throws, and the catch turns that into the generic server
                    // error.
                    model.pageSize = (model.pageSize != 0) ? model.pageSize : int.Parse(Common.GetMstCommon("DEFAULT_PAGE_SIZE").First().com_value);
                    var selectListData = new ConMasManager.Models.SelectListData(cm);
                    var pageSizes = selectListData.GetList(ConMasManager.Models.SelectListData.Target.PAGE_SIZE, true);
                    // The current page size, as a string, becomes the selected dropdown value; for
                    // pageSize 20 the entry "20" is selected. This must run after the fallback
                    // above, or 0 would be selected.
                    model.pageSizeList = new ConMasManager.Models.SelectListEx(pageSizes, "Value", "Text", model.pageSize.ToString());

                    // The result of sr.SearchUser is wrapped as an IQueryable so PaginatedList can
                    // take the page given by pageIndex and pageSize.
                    model.mst_users = new ConMasManager.Models.PaginatedList<ConMasManager.Models.mst_user>(sr.SearchUser(model).AsQueryable<ConMasManager.Models.mst_user>(), model.pageIndex, model.pageSize);
                    return PartialView(model);
                }
                catch (Exception e)
                {
                    MvcApplication.logger.Error(Request.UserHostName, e);
                    ModelState.AddModelError("", I.serverError);
                    return PartialView(model);
                }
                finally
                {
                    // Runs after success and failure alike, so cm is disposed at the end of every
                    // Ajax call to this action.
                    if (cm != null) cm.Dispose();
                }
            }
            else
            {
                return new EmptyResult();
            }
        }


        /// <summary>
        /// ユーザの絞り込み一覧を表示
        /// </summary>
        /// <param name="model">ユーザ絞り込みモデル</param>
        /// <returns>ユーザ絞り込み一覧パーシャルビュー</returns>
        [HttpPost]
        public ActionResult SearchUser(ConMasManager.Models.SearchUserModel model)
        {
            // Same steps as the parameterless overload, but the filter, page index and page size
            // come from the posted model, so paging or filtering re-runs the search with the
            // user's values.
            if (Request.IsAjaxRequest())
            {
                try
                {
                    MvcApplication.logger.Debug("Start");

                    model.pageSize = (model.pageSize != 0) ? model.pageSize : int.Parse(Common.GetMstCommon("DEFAULT_PAGE_SIZE").First().com_value);
                    var selectListData = new ConMasManager.Models.SelectListData(cm);
                    var pageSizes = selectListData.GetList(ConMasManager.Models.SelectListData.Target.PAGE_SIZE, true);
                    model.pageSizeList = new ConMasManager.Models.SelectListEx(pageSizes, "Value", "Text", model.pageSize.ToString());

                    model.mst_users = new ConMasManager.Models.PaginatedList<ConMasManager.Models.mst_user>(sr.SearchUser(model).AsQueryable<ConMasManager.Models.mst_user>(), model.pageIndex, model.pageSize);
                    return PartialView(model);
                }
                catch (Exception e)
                {
                    MvcApplication.logger.Error(Request.UserHostName, e);
                    ModelState.AddModelError("", I.serverError);
                    return PartialView(model);

                }
                finally
                {
                    if (cm != null) cm.Dispose();
                }
            }
            else
            {
                return new EmptyResult();
            }
        }

        /// <summary>
        /// メール送信元情報一覧を表示
        /// </summary>
        /// <param name="model">システム設定画面モデル</param>
        /// <returns>メール送信元情報一覧パーシャルビュー</returns>
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult MailList(ConMasManager.Models.SystemMailIndexModel model)
        {
            if (Request.IsAjaxRequest())
            {
                try
                {
                    MvcApplication.logger.Debug("Start");

                    // The session value is read with ToString, so a missing "localSessonKey" entry
                    // throws NullReferenceException here and the user sees the server error
                    // instead of the list.
                    string local_sid = this.Session["localSessonKey"].ToString();

                    model.mode = ConMasManager.Models.SystemModel.Manage.mail;
                    model.mailBase = sr.SelectMailBase(local_sid);
                    model.mailTempFiles = new List<ConMasManager.Models.MailTemplateFile>();
                    // One template file is loaded per mail type in this fixed array, and the list
                    // keeps the array's order, so the view receives eleven entries in this
                    // sequence. A type not listed here does not appear.
                    foreach (var targetMailType in new Mail.Type[] { 
                            Mail.Type.REQUEST_INVITATION_EXTERNAL, 
                            Mail.Type.USER_ADD,
                            Mail.Type.REQUEST_INVITATION_EXISTING_USER,
                            Mail.Type.USER_CHANGE_ROLE_MANAGER,
                            Mail.Type.APPEND_USER_TO_GROUP,
                            Mail.Type.CHANGE_PERMISSION_ATTRIBUTE,
                            Mail.Type.MESSAGE_SELECT,
                            Mail.Type.MESSAGE_REWRITE,
                            Mail.Type.MESSAGE_APPROVAL,
                            Mail.Type.MESSAGE_REMAND,
                            Mail.Type.MESSAGE_REJECTIONAL
                        })
                    {
                        // Each lookup is given the mail base loaded just above, so mailBase must
                        // be set before this loop.
                        model.mailTempFiles.Add(sr.SelectMailTemplate(targetMailType, model.mailBase, local_sid));
                    }

                    // MailOAuthGoogle and MailOAuthMicrosoft store their failure text under this
                    // key before redirecting to Index. Here it is shown as a model-level error.
                    // Reading TempData marks the entry for removal at the end of the request, so
                    // the message appears once.
                    if (TempData["OAuth.Authorization.Error"] != null)
                    {
                        var errorMessage = TempData["OAuth.Authorization.Error"] as string;
                        if (!string.IsNullOrEmpty(errorMessage))
                        {
                            ModelState.AddModelError("", errorMessage);
                        }
                    }

                    return PartialView(model);
                }
                catch (Exception e)
                {
                    MvcApplication.logger.Error(Request.UserHostName, e);
                    ModelState.AddModelError("", I.serverError);
                    return PartialView(model);
                }
                finally
                {
                    if (cm != null) cm.Dispose();
                }
            }
            else
            {
                return new EmptyResult();
            }
        }

        /// <summary>
        /// メール送信元を変更するパーシャルビューを表示
        /// </summary>
        /// <returns>メール送信元を変更するパーシャルビュー</returns>
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult EditMailBase()
        {
            if (Request.IsAjaxRequest())
            {
                // Created before the try so the catch block can return the edit view with the
                // server error even if loading the mail base fails.
                ConMasManager.Models.SystemMailBaseEditModel model = new ConMasManager.Models.SystemMailBaseEditModel();
                try
                {
                    MvcApplication.logger.Debug("Start");

                    model.mailBase = sr.SelectMailBase(this.Session["localSessonKey"].ToString());

                    return PartialView(model);
                }
                catch (Exception e)
                {
                    MvcApplication.logger.Error(Request.UserHostName, e);
                    ModelState.AddModelError("", I.serverError);
                    return PartialView(model);

                }
                finally
                {
                    if (cm != null) cm.Dispose();
                }
            }
            else
            {
                return new EmptyResult();
            }
        }

        /// <summary>
        /// メール送信元を変更するパーシャルビューを表示
        /// </summary>
        /// <param name="model">システム設定画面モデル</param>
        /// <returns>メール送信元を変更するパーシャルビュー</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult EditMailBase(ConMasManager.Models.SystemMailBaseEditModel model)
        {
            // This action does not check for Ajax. An invalid post re-renders the edit partial
            // with its validation errors and saves nothing.
            if (ModelState.IsValid)
            {
                try
                {
                    MvcApplication.logger.Debug("Start");

                    // The update runs before the OAuth check, so UseOAuth and the client id,
                    // secret and tenant that the OAuth actions read back are already stored when
                    // the MailOAuth view is shown.
                    sr.UpdateMailBase(model);

                    // With OAuth enabled, the MailOAuth partial view is returned with the saved
                    // mail base instead of the success message, because tokens still have to be
                    // obtained.
                    if (model.mailBase.UseOAuth)
                    {
                        //MailOAuthパーシャルビューに切り替え
                        return PartialView("MailOAuth", model.mailBase);
                    }

                    // The success text reaches the BackIndex partial through ViewBag.Message.
                    ViewBag.Message = string.Format(I.MSG_UPDATE_SUCCESS, I.mail);

                    return PartialView("BackIndex");
                }
                catch (Exception e)
                {
                    MvcApplication.logger.Error(Request.UserHostName, e);
                    ModelState.AddModelError("", string.Format(I.MSG_UPDATE_FAILUED, I.mail));
                    return PartialView(model);

                }
                finally
                {
                    if (cm != null) cm.Dispose();
                }
            }
            else
            {
                return PartialView(model);
            }
        }

        // OAuth Google

        public ActionResult MailOAuthGoogle()
        {
            try
            {
                // Client id and secret are read from the stored mail base on both calls, the first
                // redirect and the callback, so EditMailBase must have saved them beforehand.
                var mailBase = sr.SelectMailBase(this.Session["localSessonKey"].ToString());
                var client_id = mailBase.OAuthClientId;
                var client_secret = mailBase.OAuthClientSecret;

                // Gmail send permission plus the account's email address; the address is what
                // GetSignInUserAddress reads after the token exchange.
                var scopes = new[] { "https://www.googleapis.com/auth/gmail.send", "https://www.googleapis.com/auth/userinfo.email" };

                //コールバックされてきたかどうか確認
                var redirect_url = System.Web.HttpContext.Current.Request.Url.ToString();
                // The redirect URL is this action's own URL with the query string cut off at the
                // first '?'. That way the first call and the callback, which adds code and state
                // parameters, yield the same value, and the token exchange sends the same redirect
                // URL as the authorize request. With no '?', IndexOf returns -1 and the URL is
                // kept as it is.
                if (redirect_url.IndexOf("?") > 0) redirect_url = redirect_url.Substring(0, redirect_url.IndexOf("?"));

                //認証コードの抜き出し
                var code = System.Web.HttpContext.Current.Request["code"];
                // The provider sends error instead of code when authorization fails or is
                // declined. It is thrown so the catch block reports it.
                var error = System.Web.HttpContext.Current.Request["error"];

                if (!string.IsNullOrEmpty(error))
                {
                    throw new Exception(error);
                }

                var google = AbstractOAuthMailSender.GetOAuthMailSender(OAuthMailSenderType.GOOGLE);

                // A missing code means this is the first call rather than the callback. A fresh
                // state token is generated, kept in Session, and sent to the provider inside the
                // authorize URL.
                if (code == null)
                {
                    //認証コードがないのでリダイレクトさせる
                    var state = DirectApiManager.GenerateDirectAuthorizationToken();
                    // Each provider has its own session key, so a Google flow and a Microsoft flow
                    // in the same session do not overwrite each other's state.
                    Session["MailOAuthGoogleAuthorizationToken"] = state;
                    string url = google.BuildAuthorizeUrl(new AbstractOAuthMailSender.OAuthRequestParameter { ClientId = client_id, Scopes = scopes, RedirectUrl = redirect_url, State = state });

                    // リダイレクト
                    return Redirect(url);
                }
                else
                {
                    var state = System.Web.HttpContext.Current.Request["state"];
                    var session_state = Session["MailOAuthGoogleAuthorizationToken"] as string;
                    // The callback is accepted only if the returned state equals the one stored on
                    // the first call. A missing session value is rejected too, for example when
                    // the session was renewed between the two calls.
                    if (string.IsNullOrEmpty(session_state) || state != session_state)
                    {
                        throw new Exception("CSRF token mismatch.");
                    }

                    // The code is exchanged with the same client id and redirect URL used for the
                    // authorize request, plus the client secret.
                    var tokens = google.AcquireTokenByAuthorizationCode(new AbstractOAuthMailSender.OAuthRequestParameter { ClientId = client_id, ClientSecret = client_secret, Code = code, RedirectUrl = redirect_url });

                    //リフレッシュトークンを取得
                    if (tokens != null)
                    {
                        // An error entry in the token response becomes an exception, whose message
                        // reaches MailList through TempData.
                        if (tokens.ContainsKey("error"))
                        {
                            throw new Exception(tokens["error"]);
                        }

                        // The indexer throws KeyNotFoundException if access_token, expires_in or
                        // refresh_token is missing, and the outer catch reports that as a failed
                        // authorization.
                        var access_token = tokens["access_token"];
                        var expires_in = tokens["expires_in"];

                        var refresh_token = tokens["refresh_token"];
                        // expires_in is a number of seconds added to the server's local time. For
                        // example, "3600" read at 10:00:00 gives an expiry of 11:00:00, formatted
                        // as yyyy/MM/dd HH:mm:ss.
                        DateTime dt = DateTime.Now;
                        dt = dt.AddSeconds(int.Parse(expires_in));
                        var expires_datetime = dt.ToString("yyyy/MM/dd HH:mm:ss");
                        // The address of the account that signed in is looked up with the new
                        // access token. It is passed to sr.UpdateMailOAuth along with the tokens
                        // and the expiry string.
                        var signin_user_address = google.GetSignInUserAddress(access_token);

                        sr.UpdateMailOAuth(signin_user_address, access_token, expires_datetime, refresh_token);
                    }
                    // When tokens is null nothing is stored, yet the redirect to the mail section
                    // of Index is the same as after a stored token.
                    return RedirectToAction("Index", new { mode = ConMasManager.Models.SystemModel.Manage.mail });
                }
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(Request.UserHostName, e);
                // Any failure in either call also lands on Index with the mail section. The
                // localized prefix plus the exception message goes through TempData to MailList.
                TempData["OAuth.Authorization.Error"] = string.Format("{0} {1}", I.MessageFailedToOAuthAuthorization, e.Message);
                return RedirectToAction("Index", new { mode = ConMasManager.Models.SystemModel.Manage.mail });

            }
        }

        // OAuth Microsoft

        public ActionResult MailOAuthMicrosoft()
        {
            try
            {
                var mailBase = sr.SelectMailBase(this.Session["localSessonKey"].ToString());
                var client_id = mailBase.OAuthClientId;
                var client_secret = mailBase.OAuthClientSecret;
                // Microsoft also needs the tenant id, which is passed to both the authorize URL
                // and the token exchange.
                var tenant_id = mailBase.OAuthTenantId;

                // offline_access is the scope under which the Microsoft identity platform returns
                // the refresh_token read below. Mail.Send and User.Read cover sending and reading
                // the signed-in user.
                var scopes = new[] { "email", "offline_access", "openid", "Mail.Send", "User.Read" };

                //コールバックされてきたかどうか確認
                var redirect_url = System.Web.HttpContext.Current.Request.Url.ToString();
                if (redirect_url.IndexOf("?") > 0) redirect_url = redirect_url.Substring(0, redirect_url.IndexOf("?"));

                //認証コードの抜き出し
                var code = System.Web.HttpContext.Current.Request["code"];
                var error = System.Web.HttpContext.Current.Request["error"];
                // The description is appended after a colon; error "access_denied" with
                // description "User declined" becomes "access_denied: User declined".
                var error_description = System.Web.HttpContext.Current.Request["error_description"];

                if (!string.IsNullOrEmpty(error))
                {
                    throw new Exception(string.Format("{0}: {1}", error, error_description));
                }

                var microsoft = AbstractOAuthMailSender.GetOAuthMailSender(OAuthMailSenderType.MICROSOFT);

                // From here on the flow is the same as MailOAuthGoogle: the first call stores the
                // state and redirects, and the callback checks the state and exchanges the code.
                if (code == null)
                {
                    //認証コードがないのでリダイレクトさせる
                    var state = DirectApiManager.GenerateDirectAuthorizationToken();
                    Session["MailOAuthMicrosoftAuthorizationToken"] = state;
                    string url = microsoft.BuildAuthorizeUrl(new AbstractOAuthMailSender.OAuthRequestParameter { ClientId = client_id, TenantId = tenant_id, Scopes = scopes, RedirectUrl = redirect_url, State = state });

                    // リダイレクト
                    return Redirect(url);
                }
                else
                {
                    var state = System.Web.HttpContext.Current.Request["state"];
                    var session_state = Session["MailOAuthMicrosoftAuthorizationToken"] as string;
                    if (string.IsNullOrEmpty(session_state) || state != session_state)
                    {
                        throw new Exception("CSRF token mismatch.");
                    }

                    var tokens = microsoft.AcquireTokenByAuthorizationCode(new AbstractOAuthMailSender.OAuthRequestParameter { ClientId = client_id, ClientSecret = client_secret, TenantId = tenant_id, Code = code, RedirectUrl = redirect_url });

                    //リフレッシュトークンを取得
                    if (tokens != null)
                    {
                        if (tokens.ContainsKey("error"))
                        {
                            throw new Exception(tokens["error"]);
                        }

                        var access_token = tokens["access_token"];
                        var expires_in = tokens["expires_in"];

                        var refresh_token = tokens["refresh_token"];
                        DateTime dt = DateTime.Now;
                        // Same expiry arithmetic as the Google flow: expires_in seconds are added
                        // to the current local time.
                        dt = dt.AddSeconds(int.Parse(expires_in));
                        var expires_datetime = dt.ToString("yyyy/MM/dd HH:mm:ss");
                        var signin_user_address = microsoft.GetSignInUserAddress(access_token);

                        sr.UpdateMailOAuth(signin_user_address, access_token, expires_datetime, refresh_token);
                    }
                    return RedirectToAction("Index", new { mode = ConMasManager.Models.SystemModel.Manage.mail });
                }
            }
            catch (Exception e)
            {
                MvcApplication.logger.Error(Request.UserHostName, e);
                TempData["OAuth.Authorization.Error"] = string.Format("{0} {1}", I.MessageFailedToOAuthAuthorization, e.Message);
                return RedirectToAction("Index", new { mode = ConMasManager.Models.SystemModel.Manage.mail });

            }
        }

        /// <summary>
        /// メールテンプレート詳細を表示
        /// </summary>
        /// <param name="id">メール種別とテンプレートID（カンマ区切り）</param>
        /// <returns>メールテンプレート詳細パーシャルビュー</returns>
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult DetailsMailTemplate(string id)
        {
            if (Request.IsAjaxRequest())
            {
                //登録画面モデル作成
                ConMasManager.Models.SystemMailTemplateDetailsModel model = new ConMasManager.Models.SystemMailTemplateDetailsModel();

                try
                {
                    MvcApplication.logger.Debug("Start");

                    // id has the form "mailType,templateId", the same form CreateMailTemplate
                    // builds after an insert. An id without a comma makes param[1] throw
                    // IndexOutOfRangeException, and a null id throws at Split; both end in the
                    // server error.
                    var param = id.Split(',');
                    Mail.Type targetMailType = Mail.GetStrToType(param[0]);
                    string targetTempId = param[1];

                    string local_sid = this.Session["localSessonKey"].ToString();

                    ConMasManager.Models.MailBase mailBase = sr.SelectMailBase(local_sid);
                    // The whole template file for the type is loaded, and the single template is
                    // picked out by id below.
                    ConMasManager.Models.MailTemplateFile mailTempFile = sr.SelectMailTemplate(targetMailType, mailBase, local_sid);

                    model.targetMailType = targetMailType;
                    model.targetTempId = targetTempId;
                    // First throws when no template carries targetTempId, which also ends in the
                    // server error.
                    model.mailTemp = mailTempFile.templates.Where(q => q.id == targetTempId).First();

                    // 詳細の画面は ValidationSummary だけを出すので、登録後のメッセージはそこへ渡す
                    if (TempData["MailTemplate.Message"] != null)
                    {
                        // Both reads happen in this request, and TempData then drops the entry, so
                        // reloading the details view no longer shows the insert message.
                        ModelState.AddModelError("", TempData["MailTemplate.Message"] as string);
                    }

                    return PartialView(model);
                }
                catch (Exception e)
                {
                    MvcApplication.logger.Error(Request.UserHostName, e);
                    ModelState.AddModelError("", I.serverError);
                    return PartialView(model);
                }
                finally
                {
                    if (cm != null) cm.Dispose();
                }
            }
            else
            {
                return new EmptyResult();
            }
        }

        /// <summary>
        /// メールテンプレート詳細を表示
        /// </summary>
        /// <param name="model">システム設定画面モデル</param>
        /// <returns>メールテンプレート詳細パーシャルビュー</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult DetailsMailTemplate(ConMasManager.Models.SystemMailTemplateDetailsModel model)
        {
            if (Request.IsAjaxRequest())
            {
                try
                {
                    MvcApplication.logger.Debug("Start");

                    // model.id carries the same "mailType,templateId" pair as the GET's id
                    // parameter.
                    var param = model.id.Split(',');
                    Mail.Type targetMailType = Mail.GetStrToType(param[0]);
                    string targetTempId = param[1];

                    //削除ボタン押下の場合
                    if (model.act == "delete")
                    {
                        try
                        {
                            //グループ権限確認
                            var grm = new ConMasManager.Models.GroupRoleManager();
                            // Only a successful delete returns BackIndex. Without the delete
                            // right, or when the delete throws, control falls through and the same
                            // template is loaded and shown again with the role or failure message.
                            if(grm.IsSystemSettingDelete())
                            {
                                sr.DeleteMailTemplate(targetMailType, targetTempId);
                                ViewBag.Message = string.Format(I.MSG_DELETE_SUCCESS, I.mail);
                                return PartialView("BackIndex");
                            }
                            else
                            {
                                // The role error is set but the action continues, so the details
                                // view is re-rendered instead of returning to the index.
                                ViewBag.Message = string.Format(I.RoleError, I.mail);
                            }
                        }
                        catch(Exception ex)
                        {
                            // This inner catch keeps a failed delete out of the outer catch, so
                            // the user sees the delete-specific message together with the reloaded
                            // template rather than the generic server error.
                            MvcApplication.logger.Error(Request.UserHostName, ex);
                            ModelState.AddModelError("", string.Format(I.MSG_DELETE_FAILUED, I.mail));
                        }
                    }

                    // The template shown again is read fresh from stored data, not taken from the
                    // posted fields.
                    string local_sid = this.Session["localSessonKey"].ToString();

                    ConMasManager.Models.MailBase mailBase = sr.SelectMailBase(local_sid);
                    ConMasManager.Models.MailTemplateFile mailTempFile = sr.SelectMailTemplate(targetMailType, mailBase, local_sid);

                    model.targetMailType = targetMailType;
                    model.targetTempId = targetTempId;
                    model.mailTemp = mailTempFile.templates.Where(q => q.id == targetTempId).First();

                    return PartialView(model);
                }
                catch (Exception e)
                {
                    MvcApplication.logger.Error(Request.UserHostName, e);
                    ModelState.AddModelError("", I.serverError);
                    return PartialView(model);
                }
                finally
                {
                    if (cm != null) cm.Dispose();
                }
            }
            else
            {
                return new EmptyResult();
            }
        }

        /// <summary>
        /// メールテンプレート作成パーシャルビューを表示
        /// </summary>
        /// <param name="id">メール種別</param>
        /// <returns>メールテンプレート作成パーシャルビュー</returns>
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult CreateMailTemplate(string id)
        {
            if (Request.IsAjaxRequest())
            {
                ConMasManager.Models.SystemMailTemplateEditModel model = new ConMasManager.Models.SystemMailTemplateEditModel();
                try
                {
                    MvcApplication.logger.Debug("Start");

                    // The id parameter is only the mail type here; there is no template id yet.
                    model.targetMailType = Mail.GetStrToType(id);
                    model.mailBase = sr.SelectMailBase(this.Session["localSessonKey"].ToString());
                    
                    ConMasManager.Models.MailTemplate mailTemp = new ConMasManager.Models.MailTemplate();
                    // The new template starts with empty To, Cc and Bcc lists.
                    mailTemp.tos = new List<ConMasManager.Models.SendAddress>();
                    mailTemp.ccs = new List<ConMasManager.Models.SendAddress>();
                    mailTemp.bccs = new List<ConMasManager.Models.SendAddress>();
                    model.mailTemp = mailTemp;

                    // Called with the model by ref after mailBase and mailTemp are set; the POST
                    // action calls it at the same point.
                    MakeMailEditData(ref model);

                    return PartialView(model);
                }
                catch (Exception e)
                {
                    MvcApplication.logger.Error(Request.UserHostName, e);
                    ModelState.AddModelError("", I.serverError);
                    return PartialView(model);
                }
                finally
                {
                    if (cm != null) cm.Dispose();
                }
            }
            else
            {
                return new EmptyResult();
            }
        }

        /// <summary>
        /// メールテンプレートを登録、またはテスト送信
        /// </summary>
        /// <param name="model">メールテンプレート編集画面モデル</param>
        /// <returns>メールテンプレート作成パーシャルビュー</returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [UnavailableFreeDrawOnlyFilter]
        public ActionResult CreateMailTemplate(ConMasManager.Models.SystemMailTemplateEditModel model)
        {
            // A model that fails validation goes to the else branch, which rebuilds mailBase and
            // the edit data before returning the form with its errors.
            if (ModelState.IsValid)
            {
                try
                {
                    MvcApplication.logger.Debug("Start");

                    // mailBase is reloaded from stored settings rather than taken from the post.
                    // It must be set before the placeholder check reads its legendQuerys.
                    model.mailBase = sr.SelectMailBase(this.Session["localSessonKey"].ToString());

                    MakeMailEditData(ref model);

                    // Lazy match: in "Hello {name}, see {title}" it finds "{name}" and "{title}"
                    // instead of one span from the first brace to the last.
                    var placeholderRegex = new Regex("{.+?}");
                    var invalidKeyExisted = false;
                    // Allowed placeholder names are the legend columns of the query named by the
                    // template's formQuery. First throws if no query has that name, which ends in
                    // the insert-failed message.
                    var colNames = model.mailBase.legendQuerys.Where(q => q.queryName == model.mailTemp.formQuery).First().legends;

                    foreach (var ms in new string[] { model.mailTemp.subject, model.mailTemp.body,})
                    {
                        var mcs = placeholderRegex.Matches(ms);
                        // Distinct reports each unknown name once per text, so a name unknown in
                        // both subject and body is reported twice.
                        foreach(var val in mcs.Cast<Match>().Select(m => m.Value).Distinct())
                        {
                            // Strips the braces: "{name}" has length 6, and Substring(1, 4) yields
                            // "name".
                            var key = val.Substring(1, val.Length - 2);
                            if (!colNames.Where(q => q.column == key).Any())
                            {
                                ModelState.AddModelError("", string.Format(I.MSG_SPELL_MISS, key));
                                invalidKeyExisted = true;
                            }
                        }
                    }

                    // Any unknown placeholder stops here, before a test send or an insert, and
                    // each error is listed on the form.
                    if (invalidKeyExisted)
                    {
                        return PartialView(model);
                    }

                    // テスト送信の場合
                    if (model.act == "testSend")
                    {
                        // The test uses the unsaved subject, body and priority from the form.
                        try
                        {
                            // テスト送信
                            var mailSetting = sr.ConvertMailBase2MailSetting(model.mailBase);
                            // The sender is built from the stored mail base converted to a mail
                            // setting, plus the signed-in user's id.
                            var mailSender = MailSenderBase.GetMailSender(cm, Common.GetUserID(User.Identity.Name), mailSetting);
                            // The signature is appended to the body. The only recipient is
                            // testMailAddress, and Cc and Bcc are empty. Nothing is inserted, and
                            // the form is returned unchanged so the user can keep editing.
                            mailSender.Send(model.mailTemp.subject, model.mailTemp.body + model.mailBase.signature, model.mailTemp.priority, new List<string> { model.testMailAddress, }, new List<string> { }, new List<string> { });

                            return PartialView(model);
                        }
                        catch (Exception e)
                        {
                            // The exception message and, if present, the inner exception's message
                            // are joined with a space and shown as a second error below the
                            // generic test-send failure.
                            var errMB = e.Message;
                            if (e.InnerException != null)
                            {
                                errMB += " " + e.InnerException.Message;
                            }

                            MvcApplication.logger.Error(Request.UserHostName, e);
                            ModelState.AddModelError("", I.MSG_TEST_MAIL_SEND_FAILUED);
                            ModelState.AddModelError("", errMB);

                            return PartialView(model);
                        }
                    }

                    // The insert happens only when act is not "testSend" and every placeholder is
                    // known. newId is the id under which the template was stored.
                    var newId = sr.InsertMailTemplate(model, this.Session["localSessonKey"].ToString());

                    TempData["MailTemplate.Message"] = string.Format(I.MSG_INSERT_SUCCESS, I.mail);

                    // Redirects to the GET details action with an id of "type,newId", which
                    // DetailsMailTemplate splits on the comma. The success message travels in
                    // TempData because the redirect loses ViewBag and ModelState.
                    return RedirectToAction("DetailsMailTemplate", new { id = model.targetMailType + "," + newId });
                }
                catch (Exception e)
                {
                    MvcApplication.logger.Error(Request.UserHostName, e);
                    ModelState.AddModelError("", string.Format(I.MSG_INSERT_FAILUED, I.mail));
                    return PartialView(model);
                }
                finally
                {
                    if (cm != null) cm.Dispose();
                }
            }
            else
            {
                //失敗

                model.mailBase = sr.SelectMailBase(this.Session["localSessonKey"].ToString());

                // This branch runs outside any try, so an exception while loading the settings or
                // building the edit data leaves the action instead of being logged and shown on
                // the form.
                MakeMailEditData(ref model);

                return PartialView(model);
            }
        }
    }
}
