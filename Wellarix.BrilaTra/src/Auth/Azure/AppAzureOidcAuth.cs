/*
 * Authenticates API calls with a Microsoft Entra token sent in the Authorization header. Its
 * settings are read from the "app" section of the shared ID setting XML. The bearer token goes to
 * the repository's GetAzureUser with a null nonce, so signature, audience, issuer and lifetime are
 * checked but no nonce is compared.
 */
using Wellarix.BrilaTra.API;
using Wellarix.Standard.Db;
using Wellarix.Standard.Util;
using System.Web;
using System.Data.Common;
using System.IdentityModel.Tokens.Jwt;
using Microsoft.IdentityModel.Tokens;
using System.Security.Cryptography.X509Certificates;
using System.Net;
using RestSharp;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Security.Claims;
using System.Xml.Linq;
using System.Text.RegularExpressions;
using System.Web.Mvc;
using Wellarix.Standard.Auth;
using Wellarix.BrilaTra.Common;

namespace Wellarix.BrilaTra.Auth.Azure
{
	public class AppAzureOidcAuth : AzureOidcAuth
	{
		public AppAzureOidcAuth(ConnectionManager cm, HttpRequestBase request, HttpResponseBase response)
			: base(cm, request, response)
		{
		}

		public AppAzureOidcAuth(ConnectionManager cm, HttpRequestBase request, HttpResponseBase response, IAzureOidcAuthRepository azureOidcAuthRepository)
			: base(cm, request, response, azureOidcAuthRepository)
		{
		}

		protected override void ReadMeIdSetting()
		{
			// When no setting row exists, xdoc is null and the null-conditional chain leaves
			// ClientId and TenantId null and AllowSso false.
			XElement xdoc = azureOidcAuthRepository.GetMeIdSetting();
			ClientId = xdoc?.Element("app")?.Element("clientId")?.Value;
			TenantId = xdoc?.Element("app")?.Element("tenantId")?.Value;
			// Only the exact text "1" enables SSO. Any other value or a missing element disables
			// it.
			AllowSso = xdoc?.Element("app")?.Element("allowSso")?.Value == "1";
		}

		/// <summary>
		/// HTTP Request から認証を行います。
		/// </summary>
		/// <exception cref="OidcAuthFailureException">認証に失敗した場合</exception>
		/// <returns>認証情報</returns>
		public override AzureUser Authenticate()
		{
			// AuthorizationヘッダからBearerを除去する
			string authHeader = request.Headers["Authorization"];
			if (string.IsNullOrEmpty(authHeader)) throw new OidcAuthFailureException("Authorization header not exists.");
			// The pattern requires the exact prefix "Bearer " followed by at least one character.
			// Everything after the prefix is captured as the token.
			var regex = new Regex("^Bearer (?<token>.+)$");
			if (!regex.IsMatch(authHeader)) throw new OidcAuthFailureException("Authorization header is invalid.");
			var match = regex.Match(authHeader);
			string jwtToken = match.Groups["token"].Value;

			// A null nonce is passed because a header token has no matching cookie. Validation
			// failures surface as OidcAuthFailureException from the repository.
			return azureOidcAuthRepository.GetAzureUser(ClientId, TenantId, jwtToken, null);
		}
	}
}
