using System;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// Google 認証情報の種別(mst_google_credential.credential_type)
    /// </summary>
    public enum GoogleCredentialType
    {
        /// <summary>サービスアカウント</summary>
        ServiceAccount = 0,
        /// <summary>OAuth(オフラインアクセス)</summary>
        OAuth = 1,
    }

    /// <summary>
    /// Google 認証情報テーブル(mst_google_credential)の1行
    /// </summary>
    public class MstGoogleCredential
    {
        public int CredentialId { get; set; }
        public GoogleCredentialType CredentialType { get; set; }
        public string Credential { get; set; }
        public string Token { get; set; }
        public string OauthTmpKey { get; set; }
        public bool Enabled { get; set; }
        public string SysRegistTerm { get; set; }
        public string SysRegistUser { get; set; }
        public DateTime? SysRegistTime { get; set; }
        public string SysUpdateTerm { get; set; }
        public string SysUpdateUser { get; set; }
        public DateTime? SysUpdateTime { get; set; }
    }
}
