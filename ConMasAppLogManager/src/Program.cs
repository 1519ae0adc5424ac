/*
 * Runs one log maintenance pass between start and end entries; a constructor error ends Main
 * before the end entry.
 */
namespace ConMasAppLogManager
{
    /// <summary>
    /// アプリケーションログ保守クラス
    /// </summary>
    class Program
    {
        /// <summary>
        /// メインメソッド
        /// </summary>
        static void Main(string[] args)
        {
            Global.logger.Info("start");

            LogManagerBiz logManagerBiz=new LogManagerBiz();
            logManagerBiz.Execute();

            Global.logger.Info("end");
        }
    }
}
