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
        DELETE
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
        Other
    }
}
