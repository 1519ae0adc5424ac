namespace Wellarix.BrilaTra.Common.MailSend
{
    /// <summary>
    /// Holds the mail settings. SMTP uses Server, Port, User, Pass and Ssl. When UseOAuth is set,
    /// OAuthProvider chooses the sender and must be "google" or "microsoft".
    /// </summary>
    public class MailSetting
    {
        /// <summary>
        /// OAuthを利用するか。
        /// </summary>
        public bool UseOAuth { get; set; }

        /// <summary>
        /// メールサーバー
        /// </summary>
        public string Server { get; set; }

        /// <summary>
        /// ポート番号
        /// </summary>
        public int? Port { get; set; }

        /// <summary>
        /// ユーザー名
        /// </summary>
        public string User { get; set; }

        /// <summary>
        /// パスワード
        /// </summary>
        public string Pass { get; set; }

        /// <summary>
        /// SSLを有効にするかどうか
        /// </summary>
        public bool Ssl { get; set; }

        /// <summary>
        /// OAuthプロバイダー
        /// </summary>
        public string OAuthProvider { get; set; }

        /// <summary>
        /// OAuthクライアントID
        /// </summary>
        public string OAuthClientId { get; set; }
        /// <summary>
        /// OAuthクライアントシークレット
        /// </summary>
        public string OAuthClientSecret { get; set; }

        /// <summary>
        /// MicrosoftのテナントID
        /// </summary>
        public string OAuthTenantId { get; set; }
    }
}
