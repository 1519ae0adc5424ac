namespace Wellarix.Standard
{
    class Global
    {
        public Global()
        { }

        /// <summary>このライブラリ共通のlog4netロガー</summary>
        public static readonly log4net.ILog logger = log4net.LogManager.GetLogger("Standard");
    }
}
