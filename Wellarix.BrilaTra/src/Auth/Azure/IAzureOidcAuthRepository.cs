using System.Collections.Generic;
using System.Xml.Linq;
using Wellarix.BrilaTra.API.Data;

namespace Wellarix.BrilaTra.Auth.Azure
{
	/// <summary>
	/// ME-ID(Azure OIDC)認証で使用するデータアクセス
	/// </summary>
	public interface IAzureOidcAuthRepository
	{
		/// <summary>
		/// mst_external_linkage の meid 設定(無ければ null)
		/// </summary>
		XElement GetMeIdSetting();

		/// <summary>
		/// id_token を検証して Azure ユーザーを返す
		/// </summary>
		AzureUser GetAzureUser(string clientId, string tenantId, string idToken, string nonce = null);

		/// <summary>
		/// 指定項目の値でユーザーを取得する
		/// </summary>
		MstUser GetUserBySpecifiedField(string fieldName, string fieldValue);

		/// <summary>
		/// ユーザーの指定項目を更新する
		/// </summary>
		void UpdateUserSpecifiedField(string userId, IDictionary<string, string> fieldValues);
	}
}
