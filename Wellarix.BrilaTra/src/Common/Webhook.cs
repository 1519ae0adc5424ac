namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// RequestType
    /// </summary>
    public enum RequestType
    {
        /// <summary>
        /// Member names are the HTTP verbs, so ToString gives the method text directly.
        /// </summary>
        GET,
        POST,
        PUT,
        DELETE,
        PATCH,

        // 呼び出し元での別名
        Get = GET,
        Post = POST
    }

    /// <summary>
    /// WebhookHypeクラス
    /// </summary>
    public enum WebhookType
    {
        /// <summary>
        /// WEBHOOK名前空間で使用
        /// </summary>
        General,

        /// <summary>
        /// ビルディング専用
        /// </summary>
        Nocoder,

        /// <summary>
        /// WorkFlow専用
        /// </summary>
        Workflow,

        /// <summary>
        /// リザーブ
        /// </summary>
        Other,

        /// <summary>
        /// 標準形式(JSON: key, target, id, text)
        /// </summary>
        StandardWebhook,

        /// <summary>
        /// 標準形式(Slack の Incoming Webhook: text)
        /// </summary>
        StandardWebhookForSlack,

        /// <summary>
        /// 汎用(テンプレートの本文をそのまま送信)
        /// </summary>
        GeneralWebhook
    }
}
