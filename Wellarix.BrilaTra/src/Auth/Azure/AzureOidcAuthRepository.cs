/*
 * Holds the database and HTTP work behind Entra ID sign-in. GetMeIdSetting loads the "meid"
 * external linkage XML. GetAzureUser downloads signing keys through the tenant's discovery
 * document, validates the id or access token, checks the optional nonce, and returns the oid and
 * preferred_username claims. GetUserBySpecifiedField and UpdateUserSpecifiedField read and write
 * mst_user columns whose names are spliced into SQL. For that reason each name is first checked
 * against an identifier pattern, while values always go through bind parameters.
 */
using Wellarix.BrilaTra.API;
using Wellarix.BrilaTra.API.Data;
using Wellarix.Standard.Db;
using Wellarix.Standard.Util;
using System;
using System.Web;
using System.Data;
using System.Data.Common;
using System.IdentityModel.Tokens.Jwt;
using Microsoft.IdentityModel.Tokens;
using System.Security.Cryptography.X509Certificates;
using System.Net;
using RestSharp;
using Newtonsoft.Json;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System.Security.Claims;
using System.Xml.Linq;
using System.Text.RegularExpressions;
using System.Web.Mvc;
using Wellarix.Standard.Auth;

namespace Wellarix.BrilaTra.Auth.Azure
{
	public class AzureOidcAuthRepository : IAzureOidcAuthRepository
	{
		/// <summary>
		/// Allows a letter or underscore followed by letters, digits or underscores. Spaces,
		/// quotes, dots and operators are all rejected.
		/// </summary>
		private static readonly Regex FieldNamePattern = new Regex("^[A-Za-z_][A-Za-z0-9_]*$");

		protected ConnectionManager cm;

		public AzureOidcAuthRepository(ConnectionManager cm)
		{
			this.cm = cm;
		}

		/// <summary>
		/// mst_external_linkage.xml_dataをXElementにキャストして返す
		/// 内容が存在しない場合はnull
		/// </summary>
		/// <returns></returns>
		public XElement GetMeIdSetting()
		{
			// Returns null both when no "meid" row exists and when its XML column is empty.
			// Malformed XML makes XElement.Parse throw.
			var mstExternalLinkage = MstExternalLinkageManager.SelectByKey(cm, "meid");
			if (mstExternalLinkage != null && !string.IsNullOrEmpty(mstExternalLinkage.XmlData))
			{
				return XElement.Parse(mstExternalLinkage.XmlData);
			}

			return null;
		}

		/// <summary>
		/// Azure認証に成功したなら、AzureUser型でemail addressとNameIdentifierにアクセスできる。
		/// </summary>
		/// <param name="idToken"></param>
		/// <param name="nonce"></param>
		/// <returns></returns>
		/// <exception cref="Exception"></exception>
		public AzureUser GetAzureUser(string clientId, string tenantId, string idToken, string nonce = null)
		{
			// The expected issuer is built from a fixed host and the tenant. The signing keys
			// below come from LoginBaseUrl.
			string validIssuer = $"https://login.microsoftonline.com/{tenantId}/v2.0";
			// Validate Tokenにより、署名、Issuer、nonce以外は検証してもらえる
			var signingkeys = GetOidcSigningKeys($"{AzureOidcAuth.LoginBaseUrl}/{tenantId}/.well-known/openid-configuration");
			var tokenHandler = new JwtSecurityTokenHandler();
			// The token is accepted only if its audience is clientId, its issuer matches, its
			// signature verifies against one of the downloaded keys, and it has not expired.
			var validationParameters = new TokenValidationParameters()
			{
				ValidAudience = clientId,
				ValidIssuer = validIssuer,
				IssuerSigningKeys = signingkeys,
				ValidateLifetime = true,
				ValidateIssuerSigningKey = true,
			};
			SecurityToken outToken = new JwtSecurityToken();

			try
			{
				// ValidateToken throws on any failed check. In that case control moves straight to
				// the catch blocks.
				ClaimsPrincipal principal = tokenHandler.ValidateToken(idToken, validationParameters, out outToken);

				var payload = (outToken as JwtSecurityToken).Payload;
				// A null nonce skips the check (app bearer tokens). Otherwise an empty expected nonce
				// (missing cookie), a token without a nonce claim, and a nonce that differs are all rejected.
				if (nonce != null && (nonce.Length == 0 || !payload.ContainsKey("nonce") || (payload["nonce"].ToString() != nonce)))
				{
					throw new OidcAuthFailureException("nonce mismatch to cookie.");
				}
				// Both claims are required because GetUserIdByAzureUser looks users up by these
				// two values.
				if (!payload.ContainsKey("preferred_username"))
				{
					throw new OidcAuthFailureException("id_token not contains preferred_username");
				}
				if (!payload.ContainsKey("oid"))
				{
					throw new OidcAuthFailureException("id_token not contains oid");
				}
				return new AzureUser
				{
					PreferredUsername = payload["preferred_username"].ToString(),
					Oid = payload["oid"].ToString(),
				};
			}
			catch (SecurityTokenExpiredException ex)
			{
				// id_tokenの期限切れ
				Global.logger.Error(ex.Message);
				// This catch comes before the general one so that an expired token gets its own
				// message.
				throw new OidcAuthFailureException("id_token expired.");
			}
			catch (Exception ex)
			{
				// エラー内容が外部に漏れるのを防ぐ
				Global.logger.Error(ex.Message);
				// This catch also takes the OidcAuthFailureException thrown inside the try. As a
				// result, callers see only "id_token invalid." or "id_token expired.", and the
				// specific reason goes to the log.
				throw new OidcAuthFailureException("id_token invalid.");
			}
		}

		/// <summary>
		/// 指定したフィールドから一致するmst_userを取得して返す。
		/// レコードが存在しない場合はnullを返す。
		/// </summary>
		/// <param name="fieldName"></param>
		/// <param name="fieldValue"></param>
		/// <returns></returns>
		public MstUser GetUserBySpecifiedField(string fieldName, string fieldValue)
		{
			// The column name cannot be a bind parameter, so it is validated before it is
			// interpolated into the SQL.
			ValidateFieldName(fieldName);

			using (DbCommand cmd = DbFactory.CreateCommand())
			{
				cmd.Connection = cm.GetConnection();
				cmd.CommandText =
					$@"
                        SELECT *
                        FROM mst_user
                        WHERE {fieldName} = :fieldValue";
				cmd.Parameters.Clear();
				cmd.Parameters.Add(DbFactory.CreateParameter("fieldValue", fieldValue));

				DataSet ds = CommandUtility.GetDataSet(cmd);
				// Only the first matching row is used when several rows share the value.
				if (ds.Tables["Table"].Rows.Count > 0)
				{
					DataRow row = ds.Tables[0].Rows[0];
					// ToString on a database null gives an empty string, so callers test these
					// fields with IsNullOrEmpty rather than against null.
					return new MstUser
					{
						UserId = row["user_id"].ToString(),
						UserName = row["user_name"].ToString(),
						MeidOid = row["meid_oid"].ToString(),
						MeidUpn = row["meid_upn"].ToString(),
					};
				}

				return null;
			}
		}


		/// <summary>
		/// メンバの欄だけ更新できるメソッド
		/// </summary>
		/// <param name="userId"></param>
		/// <param name="fieldValues"></param>
		public void UpdateUserSpecifiedField(string userId, IDictionary<string, string> fieldValues)
		{
			// Every key is validated before the command is built. One bad name aborts the whole
			// update, and nothing is written.
			foreach (var fieldValue in fieldValues)
			{
				ValidateFieldName(fieldValue.Key);
			}

			using (DbCommand cmd = DbFactory.CreateCommand())
			{
				cmd.Connection = cm.GetConnection();
				cmd.Parameters.Clear();
				cmd.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
				// The audit columns are always set, and the user being updated is recorded as the
				// updater. An empty dictionary updates only these columns.
				string fieldsStmt = "sys_update_term = :sys_update_term, sys_update_user = :sys_update_user, sys_update_time = :sys_update_time";
				cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
				cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
				cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", DateTime.Now));
				foreach (var fieldValue in fieldValues)
				{
					// Each key serves as both column and parameter name. For example, {"meid_upn":
					// "x"} appends ", meid_upn = :meid_upn".
					fieldsStmt += $", {fieldValue.Key} = :{fieldValue.Key}";
					cmd.Parameters.Add(DbFactory.CreateParameter(fieldValue.Key, fieldValue.Value));
				}
				cmd.CommandText =
					$@"
                        UPDATE mst_user
                        SET {fieldsStmt}
                        WHERE user_id = :user_id";
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// SQLに埋め込む列名が識別子として妥当か検証する
		/// </summary>
		/// <param name="fieldName"></param>
		private static void ValidateFieldName(string fieldName)
		{
			if (fieldName == null || !FieldNamePattern.IsMatch(fieldName))
			{
				throw new ArgumentException("Invalid field name.", nameof(fieldName));
			}
		}

		/// <summary>
		/// Reads the discovery document to find jwks_uri, then loads that key set and turns each
		/// key's first x5c certificate into an X509SecurityKey.
		/// </summary>
		private IEnumerable<SecurityKey> GetOidcSigningKeys(string stsDiscoveryEndpoint)
		{
			List<SecurityKey> signingKeys = new List<SecurityKey>();
			string jwksUri = string.Empty;

			// OpenID connect endpointからjwks_uriを取得
			var client = new RestClient(new Uri(stsDiscoveryEndpoint));
			// The same GET request object is reused for the key set call below.
			var request = new RestRequest();
			request.Method = RestSharp.Method.GET;
			IRestResponse response = client.Execute(request);
			if (response.StatusCode == HttpStatusCode.OK)
			{
				var stsDiscoveryDoc = JsonConvert.DeserializeObject<Dictionary<string, object>>(response.Content);
				// The cast yields null if jwks_uri is missing or not a string. In that case new
				// Uri below throws.
				jwksUri = stsDiscoveryDoc["jwks_uri"] as string;
			}
			else
			{
				Global.logger.Error($"Get OIDC Configuration failed. Endpoint:{stsDiscoveryEndpoint}, StatusCode:{(int)response.StatusCode}");
				// Any status other than 200 stops validation with an AuthFailureException, which
				// is logged with the endpoint and the status code.
				throw new AuthFailureException("Get OIDC Configuration failed.");
			}

			// jwks_uriから署名鍵一覧を取得
			client = new RestClient(new Uri(jwksUri));
			response = client.Execute(request);
			if (response.StatusCode == HttpStatusCode.OK)
			{
				var keySetDoc = JsonConvert.DeserializeObject<Dictionary<string, List<Dictionary<string, object>>>>(response.Content);
				foreach (Dictionary<string, object> key in keySetDoc["keys"])
				{
					string kid = key["kid"] as string;
					JArray x5cArray = key["x5c"] as JArray;
					// Only the first certificate of each x5c chain is used as the key.
					string x5cString = x5cArray.First.ToString();
					// 署名鍵
					signingKeys.Add(new X509SecurityKey(new X509Certificate2(Convert.FromBase64String(x5cString), kid)));
				}
			}
			else
			{
				Global.logger.Error($"Get SigningKeys failed. Endpoint:{jwksUri}, StatusCode:{(int)response.StatusCode}");
				throw new AuthFailureException("Get SigningKeys failed.");
			}

			return signingKeys;
		}
	}
}
