/*
 * Provides one shared log4net logger, looked up once by name.
 */
namespace Wellarix.ConMasCooperationTable
{
    class Global
    {
        public Global()
        {

        }

        /// <summary>
        /// Static and readonly, so all code uses this one logger instance.
        /// </summary>
        public static readonly log4net.ILog logger = log4net.LogManager.GetLogger("Wellarix.ConMasCooperationTable");
    }
}
