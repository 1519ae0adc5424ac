using System;
using System.Configuration;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Web.Mvc;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Auth.OAuth2.Flows;
using Google.Apis.Auth.OAuth2.Mvc;
using Google.Apis.Drive.v3;
using Google.Apis.Json;
using Google.Apis.Util.Store;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common.Google;
using Wellarix.Standard.Db;

namespace ConMasManager.Models
{
    /// <summary>
    /// Google OAuth(オフラインアクセス)認証のフロー情報
    /// <para>クライアント情報は mst_google_credential の OAuth 行から読み、取得したトークンは同じ行に保存します。</para>
    /// </summary>
    public class ConMasFlowMetadata : FlowMetadata
    {
        private readonly string userId;
        private readonly string termId;

        public ConMasFlowMetadata(string userId, string termId)
        {
            this.userId = userId;
            this.termId = termId;
        }

        /// <summary>コールバック（SystemGoogleAuthCallbackController）</summary>
        public override string AuthCallback
        {
            get { return "/SystemGoogleAuthCallback/IndexAsync"; }
        }

        public override string GetUserId(Controller controller)
        {
            return userId;
        }

        public override IAuthorizationCodeFlow Flow
        {
            get
            {
                MstGoogleCredential credential;
                using (var cm = new ConnectionManager(ConfigurationManager.ConnectionStrings[Common.DB_CONNECTION_NAME].ConnectionString))
                {
                    credential = MstGoogleCredentialManager.SelectByCredentialType(cm, GoogleCredentialType.OAuth);
                }
                ClientSecrets secrets = GoogleClientSecrets.FromStream(new MemoryStream(Encoding.UTF8.GetBytes(credential?.Credential ?? string.Empty))).Secrets;
                return new OfflineAccessGoogleAuthorizationCodeFlow(new GoogleAuthorizationCodeFlow.Initializer
                {
                    ClientSecrets = secrets,
                    Scopes = new[] { DriveService.Scope.Drive },
                    DataStore = new CredentialDataStore(userId, termId),
                });
            }
        }

        /// <summary>
        /// トークンを mst_google_credential(OAuth行)の token 列に保存するデータストア
        /// </summary>
        private class CredentialDataStore : IDataStore
        {
            private readonly string userId;
            private readonly string termId;

            public CredentialDataStore(string userId, string termId)
            {
                this.userId = userId;
                this.termId = termId;
            }

            private static ConnectionManager Open()
            {
                return new ConnectionManager(ConfigurationManager.ConnectionStrings[Common.DB_CONNECTION_NAME].ConnectionString);
            }

            public Task StoreAsync<T>(string key, T value)
            {
                using (var cm = Open())
                {
                    MstGoogleCredentialManager.UpdateOAuthToken(cm, new MstGoogleCredential
                    {
                        Token = NewtonsoftJsonSerializer.Instance.Serialize(value),
                        SysUpdateTerm = termId,
                        SysUpdateUser = userId,
                        SysUpdateTime = DateTime.Now,
                    });
                }
                return Task.CompletedTask;
            }

            public Task<T> GetAsync<T>(string key)
            {
                using (var cm = Open())
                {
                    var row = MstGoogleCredentialManager.SelectByCredentialType(cm, GoogleCredentialType.OAuth);
                    return Task.FromResult(string.IsNullOrEmpty(row?.Token) ? default(T) : NewtonsoftJsonSerializer.Instance.Deserialize<T>(row.Token));
                }
            }

            public Task DeleteAsync<T>(string key)
            {
                return ClearAsync();
            }

            public Task ClearAsync()
            {
                using (var cm = Open())
                {
                    MstGoogleCredentialManager.ClearOAuthToken(cm, new MstGoogleCredential { SysUpdateTerm = termId, SysUpdateUser = userId, SysUpdateTime = DateTime.Now },
                        new System.Collections.Generic.List<string> { "token" });
                }
                return Task.CompletedTask;
            }
        }
    }
}
