namespace Wellarix.BrilaTra
{
    class Global
    {
        public Global()
        { }

        /// <summary>
        /// One shared log4net logger under the name "BrilaTra"; the static readonly field is
        /// created once per app domain and shared by every class here.
        /// </summary>
        public static readonly log4net.ILog logger = log4net.LogManager.GetLogger("BrilaTra");
    }
}
