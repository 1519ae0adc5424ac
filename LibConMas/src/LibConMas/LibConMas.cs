/*
 * Holds the integer codes for a form definition's lock, edit and publication states, a server
 * approval setting, and static paths built on a base folder. BaseDirectory falls back to the
 * application-data folder when it is empty. UserConfigDirectory and LogDirectory join that base
 * with La.SettingFolder and create the folder on every read. Both config file paths are built on
 * UserConfigDirectory, so reading any path touches the disk. Setting BaseDirectory changes every
 * path read after it.
 */
using System;
using System.Configuration;
using System.IO;

namespace LibConMas
{
    public partial class LanguageFile
    {
        static string baseFile = "";
        static string baseDirectory = "";
    }
    /// <summary>
    /// Lock codes. Applying here is 2 while EditStatus.Applying is 5, so the two sets of codes must
    /// not be mixed.
    /// </summary>
    public class LockMode
    {
        public const int None = 0;
        public const int Locked = 1;
        public const int Applying = 2; // 反映中
    }
    public class EditStatus
    {

        /// <summary>
        /// 編集開始
        /// </summary>
        public const int Before = 0;

        /// <summary>
        /// 編集中
        /// </summary>
        public const int Editing = 1;

        /// <summary>
        /// 保留中
        /// </summary>
        public const int Pending = 2;

        /// <summary>
        /// 差戻
        /// </summary>
        public const int Remand = 3;

        /// <summary>
        /// 承認済
        /// </summary>
        public const int Completion = 4;

        /// <summary>
        /// 反映
        /// </summary>
        public const int Applying = 5;

    }
    public class PublicStatus
    {
        /// <summary>
        /// All is -1, outside the 0 to 2 range of real states, so it cannot clash with a stored
        /// status.
        /// </summary>
        public const int All = -1;
        public const int Closed = 0;
        public const int Test = 1;
        public const int Open = 2;
    }
    public class ServerCommon
    {
        public string DefinitionApproveMode { get => _definitionApproveMode; set => _definitionApproveMode = value; }
        string _definitionApproveMode;

        public ServerCommon()
        {
            // The approval mode is kept as a string and starts as "0".
            _definitionApproveMode                = "0";
        }

    }
    public class LibConMas
    {
        public static int[] Version
        {
            // A new array is built on each read, so a caller changing it does not alter what later
            // reads return.
            get { return new int[] { 1, 0, 0, 0 }; }
        }
        /// <summary>
        /// Private, so the class is used only through its static members.
        /// </summary>
        private LibConMas()
        {
        }
        public static string BaseDirectory
        {
            get
            {
                // An empty value makes the next read fall back to the user's application-data
                // folder and cache that result, whether the value is the initial one or was set by
                // a caller.
                if (baseDirectory == "")
                {
                    baseDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                }
                return baseDirectory;
            }
            set { baseDirectory = value; }
        }

        /// <summary>
        /// アプリケーション名
        /// </summary>
        public static string ApplicationName
        {
            set { applicationName = value; }
            get { return applicationName; }
        }

        /// <summary>
        /// UserAgent
        /// </summary>
        public static string UserAgent
        {
            set { userAgent = value; }
            get { return userAgent; }
        }

        /// <summary>
        /// 共通ユーザ設定ファイルパス名
        /// </summary>
        public static string CommonConfigFileName
        {
            get
            {
                return Path.Combine(UserConfigDirectory, "iReporter.config.xml");
            }
        }

        public static string UserConfigDirectory
        {
            get
            {
                // This is read from the app settings on every access, and ConMasDesigner is used
                // when the key is missing or empty. For example, with no key the result is the
                // base folder, then La.SettingFolder, then ConMasDesigner.
                string userConfigDirectoryName = ConfigurationManager.AppSettings["UserConfigDirectoryName"];
                if (string.IsNullOrEmpty(userConfigDirectoryName))
                {
                    userConfigDirectoryName = "ConMasDesigner";
                }

                string userConfigDirectory = Path.Combine(BaseDirectory, La.SettingFolder, userConfigDirectoryName);
                // CreateDirectory succeeds without change when the folder already exists, so
                // repeated reads do not fail, but each one touches the disk.
                Directory.CreateDirectory(userConfigDirectory);

                return userConfigDirectory;
            }
        }

        /// <summary>
        /// ユーザ設定ファイル名
        /// </summary>
        public static string UserConfigFileName
        {
            get
            {
                return Path.Combine(UserConfigDirectory, "ConMas.user.config.xml");
            }
        }

        public static string LogDirectory
        {
            get
            {
                // The log path uses fixed backslash separators and does not follow the
                // UserConfigDirectoryName setting.
                string logDirectory = Path.Combine(BaseDirectory, La.SettingFolder + "\\ConMasClientForWindows\\Logs");
                Directory.CreateDirectory(logDirectory);

                return logDirectory;
            }
        }
        /// <summary>
        /// Created once when the type is initialized and shared by all the path properties.
        /// </summary>
        static LanguageFile La = new LanguageFile();
        static string baseDirectory = "";
        static string applicationName = "";
        static string userAgent = "";
    }
}
