/*
 * Runs before each MVC action to gate it on session state. A fresh session either signs in through
 * the "AD" AuthManager flow, which fills the session with user id, role flags, locale data and a
 * validity window, or is redirected when the request still carries an old session cookie. Every
 * request with a session then needs a user id and a current time inside the stored start/end
 * window, or it is redirected and the action is skipped. Afterwards response caching is turned
 * off, except for download actions and IE below 9, and the system role is refreshed.
 */
using Wellarix.BrilaTra.Auth;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

using System.Configuration;
using System.Web.Security;

using ConMasManager.Models;
using Wellarix.Standard.Db;
using System.Security.Principal;
using Wellarix.Standard.Auth;

namespace ConMasManager.Controllers
{
    public class SessionExpireFilterAttribute : ActionFilterAttribute
    {
        /// <summary>
        /// With no session all checks are skipped and only the cache step runs; each redirect also
        /// sets an EmptyResult, which stops the action itself from executing.
        /// </summary>
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            HttpContext ctx = HttpContext.Current;
            // Default redirect target; the "AD" path switches it to the auth error page, so later
            // failures in the same request also land there.
            String rttUrl = "~/Account/Dummy";
            if (ctx.Session != null)
            {
                // Only the first request of a session authenticates; later requests rely on the
                // keys stored below.
                if (ctx.Session.IsNewSession)
                {
                    // オレオレ SSO 
                    string authType = ConfigurationManager.AppSettings["AuthType"];
                    if (authType == "AD")
                    {
                        // 認証エラーページ
                        rttUrl = "~/Account/AuthError";
                        // The connection is released in the finally block, which also runs after
                        // the early return in the catch.
                        ConnectionManager connectionManager = new ConnectionManager(ConfigurationManager.ConnectionStrings[Common.DB_CONNECTION_NAME].ConnectionString);
                        connectionManager.GetConnection();
                        // 認証開始
                        AuthManager authManager = new AuthManager("AD");
                        authManager.MyConnection = connectionManager;
                        authManager.Context = ctx;
                        authManager.Session = ctx.Session;
                        try
                        {
                            authManager.Authenticate();
                            // AD認証成功
                            IAuthenticationRepository repo = new AuthenticationRepository(connectionManager);
                            mst_user user = repo.GetUser(authManager.UserInfo.UserId);
                            // ユーザロック削除
                            authManager.DeleteUserLockRecord(authManager.UserInfo.UserId);

                            // ホストURL
                            ctx.Session.Add("URL_HOST", "http://" + ctx.Request.Url.Authority);

                            //ロール
                            Dictionary<String, String> dict = repo.GetRoleMst(authManager.UserInfo.UserId);
                            // All four keys must exist in the returned dictionary, since the
                            // indexer throws on a missing key and only AuthFailureException is
                            // caught below.
                            ctx.Session.Add("ROLE_MST_READ", dict["ROLE_MST_READ"]);
                            ctx.Session.Add("ROLE_MST_UPDATE", dict["ROLE_MST_UPDATE"]);
                            ctx.Session.Add("ROLE_MST_CREATE", dict["ROLE_MST_CREATE"]);
                            ctx.Session.Add("ROLE_MST_DELETE", dict["ROLE_MST_DELETE"]);

                            // 文字コンボ設定
                            Common.setLocaleSession(ctx.Session, connectionManager);

                            // These three keys are the ones the checks after this branch read, so
                            // renaming one means changing both places.
                            ctx.Session.Add("USERID_SESSION", authManager.UserInfo.UserId);
                            // 開始日時
                            ctx.Session.Add("USER_START_DATE_SESSION", user.use_start_time);
                            // 終了日時
                            ctx.Session.Add("USER_END_DATE_SESSION", user.use_end_time);

                            // Cookie save
                            FormsAuthentication.SetAuthCookie(authManager.UserInfo.UserId, false);
                        }
                        catch (AuthFailureException ex) // 認証失敗
                        {
                            MvcApplication.logger.Info("AD AuthFailureException.", ex);
                            ctx.Response.ClearContent();
                            ctx.Response.Redirect(rttUrl);
                            filterContext.Result = new EmptyResult();
                            return;
                        }
                        finally
                        {
                            IDisposable disposableConnection = ((object)connectionManager) as IDisposable;
                            if (disposableConnection != null) disposableConnection.Dispose();
                        }
                    }
                    else
                    {
                        // A new session whose request still sends an ASP.NET_SessionId cookie
                        // indicates an earlier session has ended, so the user is sent to the
                        // default page; without that cookie the request falls through to the
                        // checks below.
                        string cookie = ctx.Request.Headers["Cookie"];
                        if (cookie != null)
                        {
                            if (cookie.IndexOf("ASP.NET_SessionId") >= 0)
                            {
                                ctx.Response.ClearContent();
                                ctx.Response.Redirect(rttUrl);
                                filterContext.Result = new EmptyResult();
                                return;
                            }
                        }
                    }
                }
                if (ctx.Session["USERID_SESSION"] == null)
                {
                    ctx.Response.ClearContent();
                    ctx.Response.Redirect(rttUrl);
                    filterContext.Result = new EmptyResult();
                    return;
                }
                if (ctx.Session["USER_START_DATE_SESSION"] == null)
                {
                    ctx.Response.ClearContent();
                    ctx.Response.Redirect(rttUrl);
                    filterContext.Result = new EmptyResult();
                    return;
                }
                else
                {
                    // The valid window is start <= now <= end; for example, start 09:00 with now
                    // 08:59 redirects, while now equal to start passes. The stored values must be
                    // DateTime for these casts.
                    if ((DateTime)ctx.Session["USER_START_DATE_SESSION"] > DateTime.Now)
                    {
                        ctx.Response.ClearContent();
                        ctx.Response.Redirect(rttUrl);
                        filterContext.Result = new EmptyResult();
                        return;
                    }
                }
                if (ctx.Session["USER_END_DATE_SESSION"] == null)
                {
                    ctx.Response.ClearContent();
                    ctx.Response.Redirect(rttUrl);
                    filterContext.Result = new EmptyResult();
                    return;
                }
                else
                {
                    if ((DateTime)ctx.Session["USER_END_DATE_SESSION"] < DateTime.Now)
                    {
                        ctx.Response.ClearContent();
                        ctx.Response.Redirect(rttUrl);
                        filterContext.Result = new EmptyResult();
                        return;
                    }
                }
            }
            // Cache setup and the role refresh share one catch that discards any exception, so
            // failures here never block the action.
            try
            {     // Cacheの設定　IE9より下は一部Cacheを無効にする
                // A missing browser record or unparseable version counts as 0.0, so the later
                // double.Parse gets a number; for IE, version "8.0" gives 8 < 9 and NoCache is not
                // set, and the listed download actions are likewise left cacheable.
                string browser = string.Empty;
                string version = "0.0";
                if (ctx.Request.Browser != null)
                {
                    var curBrowser = ctx.Request.Browser;
                    browser = curBrowser.Browser;
                    version = curBrowser.Version;
                    double vr = 0;
                    if (!double.TryParse(version, out vr))
                    {
                        version = "0.0";
                    }
                }
                // DLの場合はCacheを不可にする処理を行わない
                if (filterContext.ActionDescriptor.ActionName != "DownLoadAction" && 
                    filterContext.ActionDescriptor.ActionName != "DownloadCsvFile" &&
                    filterContext.ActionDescriptor.ActionName != "DownloadSimpleCsvFile" &&
                    filterContext.ActionDescriptor.ActionName != "DownloadXmlFile" &&
                    filterContext.ActionDescriptor.ActionName != "OutputCsv" &&
                    !(browser == "IE" && double.Parse(version) < 9))
                {
                    //Cacheをサーバー側で保存しない設定　
                    ctx.Response.Cache.SetCacheability(HttpCacheability.NoCache);
                }

                // Reached on every request with a session only after all session checks above have
                // passed.
                if (ctx.Session != null) Common.SetSessionSystemRole();

            }
            catch
            {

            }
            // Reached only when no redirect happened.
            base.OnActionExecuting(filterContext);
        }
    }
}
