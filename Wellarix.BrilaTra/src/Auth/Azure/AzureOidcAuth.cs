/*
 * Forms the shared base for Entra ID sign-in. A subclass supplies ReadMeIdSetting, which fills
 * ClientId, TenantId and AllowSso during construction, and Authenticate, which extracts and
 * validates the token. GetSignInUrl builds the authorize URL and stores state, nonce and the
 * return URL in cookies for the callback to check. GetUserIdByAzureUser then maps the validated
 * oid and preferred_username onto a mst_user row. It links whichever identifier is missing, and
 * throws UserNotFoundException when no row fits or the identifiers are tied to different rows.
 */
using Wellarix.BrilaTra.API;
using Wellarix.BrilaTra.API.Data;
using Wellarix.Standard.Db;
using Wellarix.Standard.Util;
using System;
using System.Web;
using System.Data.Common;
using System.IdentityModel.Tokens.Jwt;
using Microsoft.IdentityModel.Tokens;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System.Security.Claims;
using System.Web.Mvc;
using Wellarix.Standard.Auth;
using Wellarix.BrilaTra.Common;

namespace Wellarix.BrilaTra.Auth.Azure
{
	public abstract class AzureOidcAuth
	{
		protected ConnectionManager cm;

		protected HttpRequestBase request;
		protected HttpResponseBase response;

		protected IAzureOidcAuthRepository azureOidcAuthRepository;

		/// <summary>
		/// Microsoft ID プラットフォームの接続先(appSettings MicrosoftLoginBaseUrl、未設定は https://login.microsoftonline.com)
		/// </summary>
		public static string LoginBaseUrl
		{
			// Read on every access, so a configuration change takes effect without restarting.
			get { return System.Configuration.ConfigurationManager.AppSettings["MicrosoftLoginBaseUrl"] ?? "https://login.microsoftonline.com"; }
		}

		public string ClientId { get; protected set; }
		public string TenantId { get; protected set; }
		/// <summary>
		/// SSO利用可否
		/// </summary>
		public bool AllowSso { get; protected set; }

		public AzureOidcAuth(ConnectionManager cm, HttpRequestBase request, HttpResponseBase response)
		{
			this.cm = cm;
			this.request = request;
			this.response = response;

			// Without an injected repository, a database-backed one is built on the same
			// connection manager.
			azureOidcAuthRepository = new AzureOidcAuthRepository(cm);

			// Runs last in each constructor so that the repository is set before the subclass
			// reads settings through it.
			ReadMeIdSetting();
		}

		public AzureOidcAuth(ConnectionManager cm, HttpRequestBase request, HttpResponseBase response, IAzureOidcAuthRepository azureOidcAuthRepository)
		{
			this.cm = cm;
			this.request = request;
			this.response = response;
			this.azureOidcAuthRepository = azureOidcAuthRepository;

			ReadMeIdSetting();
		}

		/// <summary>
		/// ログイン時に使用するURLを作成して返します。
		/// </summary>
		/// <param name="returnUrl"></param>
		/// <returns></returns>
		/// <exception cref="Exception"></exception>
		public string GetSignInUrl(string returnUrl)
		{
			// Both values come from ReadMeIdSetting. Without them the authorize URL would have
			// empty path or query parts.
			if (string.IsNullOrEmpty(ClientId) || string.IsNullOrEmpty(TenantId))
			{
				throw new Exception("Client ID or Tenant ID is not set.");
			}

			// OIDC有効のアプリケーションならば、Azure Portalも存在することが前提
			// そのため、http.request.url.hostnameはそのままAzureへのリダイレクトURLに使用できる

			// CSRF対策
			string state = Guid.NewGuid().ToString();
			// bearerトークンの置き換えに使う、openid protocolに使用するnonce
			// （アクセストークン送信による攻撃対策）
			string nonce = DirectApiManager.GenerateDirectAuthorizationToken();


			// The return URL cookie is written only when one is given. The nonce and state cookies
			// are always written so the callback can compare them against the response.
			if (!string.IsNullOrEmpty(returnUrl)) response.Cookies.Add(new HttpCookie("OIDC_ReturnUrl", returnUrl));
			response.Cookies.Add(new HttpCookie("OIDC_Nonce", nonce));
			response.Cookies.Add(new HttpCookie("OIDC_State", state));

			UrlHelper urlHelper = new UrlHelper(request.RequestContext);
			var action = urlHelper.Action("LogOn", "Account");
			// The redirect target is scheme plus host plus the Account/LogOn action path, which
			// receives the form_post response.
			var redirectUrl = request.Url.GetLeftPart(UriPartial.Authority) + action;

			// response_type=token 認可コード許与インプリシットフロー：アクセストークンを返す（XSS脆弱性有）→id_tokenに差し替えてみる
			// scopeに呼びたいリソースのスコープを指定すると、指定トークンを得られる
            var scope = Uri.EscapeDataString("openid profile");
            var redirectUrlStr = $"{LoginBaseUrl}/{TenantId}/oauth2/v2.0/authorize?"
                + $"client_id={ClientId}"
                + "&response_type=id_token"
                + $"&redirect_uri={redirectUrl}"
                + $"&scope={scope}"
                + "&response_mode=form_post"
                + $"&state={state}"
                + $"&nonce={nonce}";
            // prompt=login forces the user to enter credentials. This happens when SSO is
            // disabled, or when returning to the MeIdAuthRegist or MeIdAuthEdit pages, so that an
            // existing session is not silently reused.
            if (!AllowSso || (!string.IsNullOrEmpty(returnUrl) && (returnUrl.EndsWith("/System/MeIdAuthRegist") || returnUrl.EndsWith("/System/MeIdAuthEdit"))))
            {
                // ログイン画面に飛ばす（sso連携の初期化等）
                redirectUrlStr += "&prompt=login";
            }
            return redirectUrlStr;
        }

		public string GetSignOutUrl(string returnUrl)
		{
			// Returns null when no tenant is configured, so callers can skip the remote sign-out.
			if (string.IsNullOrEmpty(TenantId)) return null;

			var redirectUrl = request.Url.AbsoluteUri.Replace(request.Url.PathAndQuery, "") + returnUrl;
			return $"{LoginBaseUrl}/{TenantId}/oauth2/logout?post_logout_redirect_uri={redirectUrl}";
		}


		public string GetUserIdByAzureUser(AzureUser azureUser)
		{
			// まずはADのOIDで検索
			MstUser mstUser = null;
			// The oid is tried first because it identifies the account independently of the
			// username.
			mstUser = azureOidcAuthRepository.GetUserBySpecifiedField("meid_oid", azureUser.Oid);

			if (mstUser != null)
			{
				// OIDで見つかった場合

				if (string.IsNullOrEmpty(mstUser.MeidUpn))
				{
					// まれに、OIDはあるがEmailが入ってないケースがあるので、そのときはEmailも追加する
					azureOidcAuthRepository.UpdateUserSpecifiedField(mstUser.UserId, new Dictionary<string, string>() {
						{ "meid_upn", azureUser.PreferredUsername }
					});
				}
				else if (azureUser.PreferredUsername != mstUser.MeidUpn)
				{
					// OIDにUser Principal Nameがひもづいていて、かつそれが入力と異なる場合
					// 入力したEmailが他に登録されているならエラーにする
					if (azureOidcAuthRepository.GetUserBySpecifiedField("meid_upn", azureUser.PreferredUsername) != null)
					{
						// Another row already holds this UPN, so updating this row would give two
						// rows the same UPN.
						throw new UserNotFoundException(UserNotFoundException.ResultCode.Duplicate, $"mst_user.meid_upn is duplicated. (upn: {azureUser.PreferredUsername})");
					}
					// そうでなければ、Emailを入力値で更新する
					azureOidcAuthRepository.UpdateUserSpecifiedField(mstUser.UserId, new Dictionary<string, string>() {
						{ "meid_upn", azureUser.PreferredUsername }
					});
				}
			}
			else
			{
				// OIDで見つからなかった場合

				// User Principal Nameで検索
				mstUser = azureOidcAuthRepository.GetUserBySpecifiedField("meid_upn", azureUser.PreferredUsername);
				// Reached only when no row has this oid. A row found by UPN is linked by filling
				// in its oid.
				if (mstUser != null)
				{
					// UPNで見つかった場合
					if (!string.IsNullOrEmpty(mstUser.MeidOid))
					{
						// That row is already tied to a different account, so the login is refused
						// instead of overwriting the oid.
						throw new UserNotFoundException(UserNotFoundException.ResultCode.Duplicate, $"mst_user.meid_upn is related to anoter meid_oid. (upn: {azureUser.PreferredUsername})");
					}
					// OIDが空の場合は更新しておく
					azureOidcAuthRepository.UpdateUserSpecifiedField(mstUser.UserId, new Dictionary<string, string>() {
						{ "meid_oid", azureUser.Oid }
					});
				}
			}

			// True only when both the oid and the UPN lookups returned no row.
			if (mstUser == null)
			{
				throw new UserNotFoundException(UserNotFoundException.ResultCode.NoRecord, $"mst_user record not found. (oid: {azureUser.Oid}  upn: {azureUser.PreferredUsername})");
			}

			Global.logger.Debug("user found.");
			// All column updates above have already been written when this id is returned.
			return mstUser.UserId;
		}

		public abstract AzureUser Authenticate();

		protected abstract void ReadMeIdSetting();
	}
}
