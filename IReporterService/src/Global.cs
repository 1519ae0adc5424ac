/*
 * Provides one static log4net logger shared by the service and uploader.
 */
namespace IReporterService
{
	class Global
	{
		public static readonly log4net.ILog logger = log4net.LogManager.GetLogger("WindowsService1");
	}
}
