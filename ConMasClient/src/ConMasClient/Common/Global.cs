/*
 * A lazily built singleton that prepares the library, opens the image database and caches values
 * read from it. The first call to Instance runs the constructor; it builds the Config singleton,
 * points the library at the program path and the ApplicationData folder, then runs the library
 * setup; with no database folder set, the database goes in the user config folder. The ImageDb
 * property opens one shared database under a lock, while NeedSetup and NewImageDb each make their
 * own. The version text and note captions are read once, then cached.
 */
using ConMasClient.Common;
using LibConMas.ConMasService;
using LibConMas.ImageDb;
using System;
using System.IO;
using System.Threading;
using ImageDb = LibConMas.ImageDb;

namespace ConMasClient.Common
{
	/// <summary>
	/// グローバル.cs
	/// </summary>
	public class Global
	{
		public static readonly string Section = typeof(Global).Name;

		static Global global = null;

		Global()
		{
			// Reading Config.Instance makes the settings singleton load its files before the
			// library is set up.
			var cfg = Config.Instance;
			var libCfg = LibConMas.LibConMasConfig.Instance;

			// The first command-line argument is the path of the running program.
			LibConMas.LibConMas.ApplicationName = System.Environment.GetCommandLineArgs()[0];
			LibConMas.LibConMas.BaseDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			libCfg.Setup();
			// データベースの保存先が設定されていなければユーザー設定フォルダーに置く
			if (libCfg.DatabaseDirectory == "")
			{
				libCfg.DatabaseDirectory = LibConMas.LibConMas.UserConfigDirectory;
			}
		}

		public static Global Instance
		{
			get
			{
				// Unlike Config.Instance, this check is made without a lock.
				if (global == null)
				{
					global = new Global();
				}
				return global;
			}
		}
		/// <summary>
		/// イメージデータベース初期化が必要か否かを返します
		/// </summary>
		public bool NeedSetup
		{
			get
			{
				bool ret = false;
				try
				{
					// Opens a separate database only to test it and disposes of it at once. Any
					// exception makes the result false, which means no setup is needed.
					using (var imageDb = new ImageDb.ImageDb())
					{
						ret = !imageDb.IsValid();
					}
				}
				catch
				{
					ret = false;
				}
				return ret;
			}
		}


		ImageDb.ImageDb imageDb;
		/// <summary>
		/// データベースを取得します。
		/// </summary>
		public ImageDb.ImageDb ImageDb
		{
			get
			{
				// The lock is released in every case, because the exception is caught, stored, and
				// only rethrown after Monitor.Exit.
				Monitor.Enter(this);
				Exception exc = null;
				try
				{
					// The database is opened once; later calls return the same instance until the
					// process ends.
					if (imageDb == null)
						imageDb = NewImageDb();
				}
				catch (Exception e)
				{
					LibConMas.Log.Exception(Section, e);
					exc = e;
				}
				Monitor.Exit(this);
				if (exc != null)
					throw exc;
				return imageDb;
			}
		}

		/// <summary>
		/// 新たにデータベースを取得します。（newで確保する）
		/// </summary>
		/// <returns></returns>
		public ImageDb.ImageDb NewImageDb()
		{
			ImageDb.ImageDb ret = null;
			try
			{
				ret = new ImageDb.ImageDb();
				// Each call returns a newly opened database, which the caller must dispose of.
				ret.Open();
			}
			catch (Exception exc)
			{
				if (ret != null)
					ret.Dispose();
				LibConMas.Log.Exception(Section, exc);
				throw exc;
			}
			return ret;
		}

		private string version = "";
		/// <summary>
		/// バージョン文字列
		/// </summary>
		public string VersionString
		{
			get
			{
				if (version == "")
				{
					// Looks first beside the executable, then one folder up, and uses the first
					// file it finds.
					string[] paths =
					{
						@".\Version.txt",
						@"..\Version.txt",
					};
					string exePath = Path.GetDirectoryName(System.Environment.GetCommandLineArgs()[0]);
					foreach (var c in paths)
					{
						string path = Path.Combine(exePath, c);
						if ( File.Exists(path) )
						{
							version = File.ReadAllText(path).Trim();
							break;
						}
					}
					// "(unknown)" is then cached too, so a Version.txt added later is not read
					// until the next run.
					if (version == "")
						version = "(unknown)";
				}
				return version;
			}
		}

		private string[] blankReportNoteCaptions;
		public string GetBlankReportNoteName(int index)
		{
			if (blankReportNoteCaptions == null)
			{
				// Fills every caption on the first call from registry keys
				// BlankReportNote0_Caption and so on. A missing key falls back to "定義画像備考"
				// followed by its index.
				blankReportNoteCaptions = new string[BlankReport.NotesCount];
				var imageDb = ImageDb;
				for (int i = 0; i < BlankReport.NotesCount; i++)
					blankReportNoteCaptions[i] = imageDb.GetRegistry(string.Format("BlankReportNote{0}_Caption", i), "定義画像備考" + i);
			}
			// Indexes past the end return an empty string, while a negative index throws.
			if (index >= blankReportNoteCaptions.Length)
				return "";
			return blankReportNoteCaptions[index];
		}

		/// <summary>
		/// ConMasService
		/// </summary>
		ServiceConfig serviceConfig = new ServiceConfig();
	}
}
