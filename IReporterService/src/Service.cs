/*
 * Runs a timer-driven loop that finds client folders and starts one IWproUploader thread per
 * identifier with pending work. Each tick reads Interval and MaxFailures from app settings. It
 * takes identifiers from the Identifier setting or from ConMas folders on the target drive. For
 * each one it checks the license, the pool directory and whether the database has the linkage
 * enabled. RunningThreads, shared with the uploader, stops a second thread from starting for an
 * identifier that is still uploading. In load-test mode every check passes and uploads only sleep.
 */
using Wellarix.BrilaTra.Common.Linkage.IWpro;
using Wellarix.BrilaTra.Common.Linkage.IWpro.Entity;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using Wellarix.Standard.Util;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Text.RegularExpressions;
using System.Threading;
using System.Timers;
using System.Xml.Linq;

namespace IReporterService
{
	public partial class Service : ServiceBase
	{
		public static readonly string DIRECTORY_PREFIX = "ConMas";
		public static readonly string DATABASE_PREFIX = "irepo";
		/// <summary>
		/// Holds milliseconds, converted from minutes in config on each tick, and stays 0 until the
		/// first tick reads it.
		/// </summary>
		public static int Interval;
		public static int MaxFailures;
		public static bool LoadTestMode = false;
		/// <summary>
		/// Identifiers that have a live upload thread; every access in the shown code locks this
		/// list.
		/// </summary>
		public static List<String> RunningThreads = new List<string>();

		private System.Timers.Timer timer;

		public Service(string[] args)
		{
			InitializeComponent();

			if (args.Length > 0 && args[0] == "--loadtest")
			{
				LoadTestMode = true;
			}
		}

		public void StartDebug(string[] args) => OnStart(args);

		public void StopDegug() => OnStop();

		protected override void OnStart(string[] args)
		{
			Global.logger.Info("Service Started.");
			timer = new System.Timers.Timer();
			// With AutoReset off and the default interval, the first tick fires almost at once and
			// fires only once, so OnTimer must restart the timer.
			timer.AutoReset = false;
			timer.Elapsed += new ElapsedEventHandler(OnTimer);
			timer.Start();
		}

		protected void OnTimer(object sender, EventArgs e)
		{
			try
			{
				Global.logger.Info("OnTimer Called.");
				timer.Stop();
				// For example, an Interval setting of 5 gives 5 * 60 * 1000 = 300000 ms.
				Interval = int.Parse(ConfigurationManager.AppSettings["Interval"]) * 60 * 1000;
				MaxFailures = int.Parse(ConfigurationManager.AppSettings["MaxFailures"]);

				var identifier = ConfigurationManager.AppSettings["Identifier"];
				var identifiers = new List<string>();
				if (identifier != null)
				{
					// Entries are not trimmed, so "A1, B2" yields " B2" with a leading space.
					identifiers = identifier.Split(',').ToList();
				}
				else
				{
					identifiers.AddRange(GetIdentifiers());
				}
				foreach (var ident in identifiers)
				{
					// An empty identifier maps to database irepodb, folder ConMas and thread name
					// "-"; for example, A1 gives irepoA1, ConMasA1 and A1.
					var dbName = DATABASE_PREFIX + (string.IsNullOrEmpty(ident) ? "db" : ident);
					var dirName = DIRECTORY_PREFIX + ident;
					var threadIdentifier = string.IsNullOrEmpty(ident) ? "-" : ident;

					try
					{
						var path = Path.Combine(ConfigurationManager.AppSettings["targetDiskDrive"], dirName, ConfigurationManager.AppSettings["ClientSettings"]);
						// The database check runs last and is skipped when the license or pool
						// check fails.
						if (CheckLicense(path) && ExistsPoolFile(path) && IsIWproLinkageEnabled(dbName))
						{
							lock (RunningThreads)
							{
								// The check and the add happen under one lock, so an identifier
								// cannot get two running threads.
								if (RunningThreads.Contains(threadIdentifier))
								{
									Global.logger.Info($"[{threadIdentifier}] is running.");
									continue;
								}
								RunningThreads.Add(threadIdentifier);
							}

							var repoter = new IWproUploader(threadIdentifier, dbName, path);
							var thread = new Thread(repoter.ExecuteThread);
							thread.Start();
						}
					}
					catch (Exception ex)
					{
						// A failure for one identifier is logged, and the loop moves on to the
						// rest.
						Global.logger.Error($"{threadIdentifier} failed.", ex);
					}
				}
			}
			catch (Exception ex)
			{
				Global.logger.Error("OnTimer failed.", ex);
			}
			finally
			{
				// Runs in finally so that a failed tick still schedules the next one.
				timer.Interval = Interval;
				timer.Start();
			}
		}

		protected override void OnStop()
		{
			Global.logger.Info("Service Stopped.");
		}

		private IEnumerable<string> GetIdentifiers()
		{
			IEnumerable<string> result = new List<string>();

			var targetDiskDrive = ConfigurationManager.AppSettings["TargetDiskDrive"];
			var dirs = Directory.EnumerateDirectories(targetDiskDrive, $"{DIRECTORY_PREFIX}*");
			var directories = dirs.Select(path => Path.GetFileName(path));
			var regex = new Regex("^" + DIRECTORY_PREFIX + "(?<identifier>.*?)$");
			// The lazy query runs only when the caller enumerates it; for example, ConMasA1 yields
			// A1 and ConMas alone yields an empty identifier.
			result = directories.Where(directory => regex.IsMatch(directory)).Select(directory => regex.Match(directory).Groups["identifier"].Value);

			return result;
		}

		private bool CheckLicense(string clientSettingsPath)
		{
			// Load-test mode bypasses this check, the pool check and the linkage check.
			if (LoadTestMode) return true;

			var licenseFile = Path.Combine(clientSettingsPath, "License.xml");
			if (!File.Exists(licenseFile))
			{
				Global.logger.Warn($"license file is not exists. {licenseFile}");
				return false;
			}

			var xml = XElement.Load(licenseFile).Element("license");
			var license = new LicenseManager(xml);
			var today = DateTime.Now;
			// With no expiration date the license has no limit; otherwise it fails once that
			// date-time is earlier than now.
			if (license.ExpirationDate.HasValue && license.ExpirationDate.Value < today)
			{
				Global.logger.Warn($"license is expired. {license.ExpirationDate}");
				return false;
			}

			return true;
		}

		private bool IsIWproLinkageEnabled(string databaseName)
		{
			if (LoadTestMode) return true;

			try
			{
				using (var manager = new ConnectionManager(ConfigurationManager.ConnectionStrings["db"].ConnectionString.Replace("{dbName}", databaseName))) {
					// Opens the connection first, so an unreachable database throws, is logged
					// below and makes the method return false.
					manager.GetConnection();
					if (IWproOutputOperator.IsEnabled(manager))
					{
						return true;
					}
					Global.logger.Warn("IWpro is not authenticated. dbName:" + databaseName);
					return false;
				}
			}
			catch (Exception ex)
			{
				Global.logger.Error("IsIWproLinkageEnabled failed.", ex);
			}

			return false;
		}

		private bool ExistsPoolFile(string clientSettingsPath)
		{
			if (LoadTestMode) return true;

			var poolDirectory = Path.Combine(clientSettingsPath, "interface\\report\\IWpro\\pool");
			// Any file in the pool, whatever its name, counts as pending work.
			if (Directory.Exists(poolDirectory))
			{
				if (Directory.GetFiles(poolDirectory).Length == 0)
				{
					Global.logger.Warn($"no file in pool directory. {poolDirectory}");
					return false;
				}
			}
			else
			{
				Global.logger.Warn($"pool directory is not exists. {poolDirectory}");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Signals an abort request by the presence of abort.xml in the pool directory.
		/// </summary>
		private bool IsThreadAborted(string clientSettingsPath)
		{
			var abortedFile = Path.Combine(clientSettingsPath, "interface\\report\\IWpro\\pool\\abort.xml");
			if (File.Exists(abortedFile))
			{
				Global.logger.Info($"thread is aborting. {abortedFile}");
				return true;
			}

			return false;
		}
	}
}
