/*
 * Runs the service under the service control manager. When started interactively, it starts the
 * service directly, blocks until the named StopService event is signalled, then stops it.
 */
using System;
using System.Configuration.Install;
using System.ServiceProcess;
using System.Threading;

namespace IReporterService
{
	static class Program
	{
		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		static void Main(string[] args)
		{
			var service = new Service(args);
			if (Environment.UserInteractive)
			{
				var waitHandle = new EventWaitHandle(false, EventResetMode.AutoReset, "StopService");
				service.StartDebug(null);
				waitHandle.WaitOne();
				service.StopDegug();
			}
			else
			{
				ServiceBase.Run(service);
			}
		}
	}
}
