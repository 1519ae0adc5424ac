/*
 * Uploads the pooled request files of one identifier's database, running on its own thread started
 * by Service. ExecuteThread either sleeps in load-test mode or calls Execute. Execute reads each
 * pool file in name order, parses its name as a sequence number, turns its XML into an UploadInfo
 * and passes it to IWproOutputOperator over a connection built from the db connection string.
 * Success or abort deletes the file, while failure writes the model back to it, keeping it in the
 * pool. ExecuteThread always removes the identifier from Service.RunningThreads so a later timer
 * tick can start it again.
 */
using Wellarix.BrilaTra.Common.Linkage.IWpro;
using Wellarix.BrilaTra.Common.Linkage.IWpro.Entity;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace IReporterService
{
	public class IWproUploader
	{
		public IWproUploader(string identifier, string databaseName, string clientSettingsPath)
		{
			this.identifier = identifier;
			this.databaseName = databaseName;
			this.clientSettingsPath = clientSettingsPath;
		}

		public void Execute()
		{
			Global.logger.Info($"[{identifier}] Start.");
			var poolDirectory = Path.Combine(clientSettingsPath, "interface\\report\\IWpro\\pool");
			// Sorts by full path as text, so unpadded names do not sort numerically: for example,
			// 10 comes before 9.
			var files = Directory.GetFiles(poolDirectory).OrderBy(f => f).ToArray();
			foreach (var file in files)
			{
				try
				{
					Global.logger.Info($"[{identifier}] Upload Start. file={file}");
					var fileName = Path.GetFileNameWithoutExtension(file);
					// A name that is not a number throws, and the catch below logs it and skips
					// it, leaving the file in the pool.
					var seqNo = int.Parse(fileName);
					var xml = XElement.Load(file);
					var uploadInfo = ConMasUtility.Xml2Model<UploadInfo>(xml);
					using (var manager = new ConnectionManager(ConfigurationManager.ConnectionStrings["db"].ConnectionString.Replace("{dbName}", databaseName)))
					{
						string userId;
						// Falls back to conmasadmin when Admin.xml is missing or has no userId
						// element.
						if (!File.Exists(Path.Combine(clientSettingsPath, "Admin.xml")))
							userId = "conmasadmin";
						else
							userId = XElement.Load(Path.Combine(clientSettingsPath, "Admin.xml"))?.Element("userId")?.Value ?? "conmasadmin";
						var outputOperator = new IWproOutputOperator(manager, seqNo, userId, Environment.MachineName, DateTime.Now);
						var status = outputOperator.UploadFiles(uploadInfo, Service.MaxFailures);
						switch (status)
						{
							case IWproLinkStatus.Success:
							// Aborted is handled like success, so the file is removed and not
							// retried.
							case IWproLinkStatus.Aborted:
								if (File.Exists(file))
								{
									File.Delete(file);
								}
								break;
							// The file stays in the pool, holding the model as it is after the
							// upload attempt.
							case IWproLinkStatus.Failed:
								if (File.Exists(file))
								{
									xml = ConMasUtility.Model2Xml(uploadInfo);
									xml.Save(file);
								}
								break;
						}
					}
				}
				catch (Exception ex)
				{
					Global.logger.Error("Upload failed. " + file, ex);
					// Skips the end log so that only completed files are logged as ended.
					continue;
				}
				Global.logger.Info($"[{identifier}] Upload End. file={file}");
			}
			Global.logger.Info($"[{identifier}] End.");
		}

		public void ExecuteThread()
		{
			Global.logger.Info(string.Format("[{0}] Thread Start. (thread id={1})", identifier, Thread.CurrentThread.ManagedThreadId));
			try
			{
				try
				{
					if (Service.LoadTestMode)
					{
						UploadMock();
						// In load-test mode no file or database is touched, but the finally below
						// still runs.
						return;
					}
					Execute();
				}
				catch (Exception ex)
				{
					Global.logger.Error($"[{identifier}] Exception occured.", ex);
				}
			}
			finally
			{
				// Locks the list because the timer thread adds to it while worker threads remove
				// from it.
				lock (Service.RunningThreads)
				{
					Service.RunningThreads.Remove(identifier);
				}
				Global.logger.Info(string.Format("[{0}] Thread End. (thread id={1})", identifier, Thread.CurrentThread.ManagedThreadId));
			}
		}

		public void UploadMock()
		{
			using (var csp = new System.Security.Cryptography.RNGCryptoServiceProvider())
			{
				var buffer = new byte[4];
				csp.GetBytes(buffer);
				var seed = BitConverter.ToInt32(buffer, 0);
				var random = new Random(seed);
				// Gives a delay from 10 seconds up to just under 120 seconds, because the upper
				// bound is exclusive.
				var sleepMilliSeconds = random.Next(10 * 1000, 120 * 1000);

				Global.logger.Info(string.Format("[{0}] Upload Start. {1}ms (thread id={2})", identifier, sleepMilliSeconds, Thread.CurrentThread.ManagedThreadId));
				Thread.Sleep(sleepMilliSeconds);
				Global.logger.Info(string.Format("[{0}] Upload End. {1}ms (thread id={2})", identifier, sleepMilliSeconds, Thread.CurrentThread.ManagedThreadId));
			}
		}

		private string identifier;

		private string databaseName;

		private string clientSettingsPath;
	}
}
