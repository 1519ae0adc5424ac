/*
 * Handles the browser sign-in callback for the manager site, using the "manager" section of the ID
 * setting XML. Authenticate reads the form_post fields id_token, state and error that the
 * authorize URL from GetSignInUrl requested. It first rejects any error the identity platform
 * reported. Next it expires the state and nonce cookies so they cannot be reused. It then requires
 * the posted state to equal the cookie and hands the token to the repository along with the cookie
 * nonce for claim checking.
 */
using Wellarix.BrilaTra.API;
using Wellarix.Standard.Db;
using Wellarix.Standard.Util;
using System;
using System.Web;
using System.Data.Common;
using System.IdentityModel.Tokens.Jwt;
using Microsoft.IdentityModel.Tokens;
using System.Security.Cryptography.X509Certificates;
using RestSharp;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Security.Claims;
using System.Xml.Linq;
using System.Web.Mvc;
using Wellarix.Standard.Auth;
using Wellarix.BrilaTra.Common;

namespace Wellarix.BrilaTra.Auth.Azure
{
	public class ManagerAzureOidcAuth : AzureOidcAuth
	{
		public ManagerAzureOidcAuth(ConnectionManager cm, HttpRequestBase request, HttpResponseBase response)
			: base(cm, request, response)
		{
		}

		public ManagerAzureOidcAuth(ConnectionManager cm, HttpRequestBase request, HttpResponseBase response, IAzureOidcAuthRepository azureOidcAuthRepository)
			: base(cm, request, response, azureOidcAuthRepository)
		{
		}

		protected override void ReadMeIdSetting()
		{
			XElement xdoc = azureOidcAuthRepository.GetMeIdSetting();
			// When no setting row exists, xdoc is null and the null-conditional chain leaves
			// ClientId and TenantId null and AllowSso false.
			ClientId = xdoc?.Element("manager")?.Element("clientId")?.Value;
			TenantId = xdoc?.Element("manager")?.Element("tenantId")?.Value;
			AllowSso = xdoc?.Element("manager")?.Element("allowSso")?.Value == "1";
		}

		/// <summary>
		/// HTTP Request から認証を行います。
		/// </summary>
		/// <exception cref="OidcAuthFailureException">認証に失敗した場合</exception>
		/// <returns>認証情報</returns>
		public override AzureUser Authenticate()
		{
			var requestIdToken = request.Params["id_token"];
			var requestState = request.Params["state"];
			var requestError = request.Params["error"];
			var requestErrorDescription = request.Params["error_description"];

			// The error check comes first because a failed authorization posts error and
			// error_description instead of a token.
			if (!string.IsNullOrEmpty(requestError))
			{
				// id_token取得時のエラー
				throw new OidcAuthFailureException("error:" + requestError + " error_description:" + requestErrorDescription);
			}

			if (!string.IsNullOrEmpty(requestIdToken))
			{
				// id_tokenが正常に送られてきていて
				// id_tokenのstateパラメータとCookieの内容が一致しているならば、ログインに成功している
				// id_tokenのnonceパラメータとCookieの内容が一致しているかはclaim情報を処理する時に判断する（nonce自体はハッシュでOPから送られてくるため）

				var cookieState = request.Cookies["OIDC_State"]?.Value;
				var cookieNonce = request.Cookies["OIDC_Nonce"]?.Value ?? string.Empty; // empty (not null), so a missing cookie fails the nonce check
				// Setting a past expiry makes the browser drop the cookie, so each state and nonce
				// is good for one callback only. This runs before the checks, so the cookies are
				// cleared even when the checks fail.
				if (request.Cookies["OIDC_State"] != null) response.Cookies["OIDC_State"].Expires = DateTime.Now.AddMinutes(-1);
				if (request.Cookies["OIDC_Nonce"] != null) response.Cookies["OIDC_Nonce"].Expires = DateTime.Now.AddMinutes(-1);

				if (string.IsNullOrEmpty(requestState))
				{
					throw new OidcAuthFailureException("state parameter not exist.");
				}
				// A missing state cookie leaves cookieState null, which never equals the non-empty
				// posted state, so the check fails.
				if (requestState != cookieState)
				{
					throw new OidcAuthFailureException("state parameter unmatch to cookie.");
				}

				// The nonce comparison happens inside GetAzureUser, after the token signature has
				// been validated.
				return azureOidcAuthRepository.GetAzureUser(ClientId, TenantId, requestIdToken, cookieNonce);
			}
			else
			{
				// Reached when the post carries neither an error nor a token.
				throw new OidcAuthFailureException("id_token parameter not exist.");
			}
		}
	}
}
