namespace ConMasAppLogManager
{
    using log4net;

    /// <summary>
    /// グローバルクラス
    /// </summary>
    internal class Global
    {
        /// <summary>
        /// ロガー
        /// </summary>
        public static readonly ILog logger = LogManager.GetLogger("RootAppender");
    }
}
