using log4net;

namespace RalviZo.Lib
{
    /// <summary>
    /// ログ出力用内部クラス
    /// </summary>
    public static class LogController
    {

        /// <summary>
        /// Logger.
        /// </summary>
        public static readonly log4net.ILog logger = log4net.LogManager.GetLogger("Excel Direct Input");

        
    }

}
