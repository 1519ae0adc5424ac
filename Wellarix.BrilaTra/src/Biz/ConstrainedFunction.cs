using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Xml.Linq;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Biz
{
    /// <summary>
    /// アプリのバージョンによる機能制限
    /// 機能ごとに必要なアプリのバージョンを mst_common に持ちます
    /// (com_key: CONSTRAINED_FUNCTION、印刷用は CONSTRAINED_FUNCTION_PRINT、com_name: "{アプリの種類}:{機能名}"、com_value: 必要なバージョン)。
    /// 機能名はクラスターの種類、または top の要素名(値が空でも "0" でもないとき使用とみなす)です。
    /// 報告書が使う機能のうち、アプリのバージョンが必要なバージョンに満たないものがあれば使用できません。
    /// </summary>
    public class ConstrainedFunction
    {
        /// <summary>アプリの種類</summary>
        public enum AppType
        {
            None,
            Win,
            iOS,
        }

        /// <summary>載せ替えフィルディア(シート差替え)の機能名</summary>
        public const string IRFD_KEY_NAME = "FreeDrawSheet";

        private readonly AppType appType;
        private readonly XElement report;
        private readonly string appVersion;
        private readonly bool isPrint;

        /// <summary>使用できない機能名</summary>
        public string KeyName { get; private set; }

        /// <summary>その機能に必要なバージョン</summary>
        public string LimitVersion { get; private set; }

        public ConstrainedFunction(AppType appType, XElement report, string appVersion, bool isPrint)
        {
            this.appType = appType;
            this.report = report;
            this.appVersion = appVersion;
            this.isPrint = isPrint;
        }

        /// <summary>
        /// 報告書が使う機能をこのアプリのバージョンで使用できるか判定します。
        /// </summary>
        public bool ValidVersion(ConnectionManager cm)
        {
            return Valid(cm, key => UsesFunction(key));
        }

        /// <summary>
        /// 載せ替えフィルディアのシート情報がある報告書を、このアプリのバージョンで使用できるか判定します。
        /// </summary>
        public bool ValidIrfdVersion(ConnectionManager cm, string fdSheetInfo)
        {
            if (string.IsNullOrEmpty(fdSheetInfo)) return true;
            return Valid(cm, key => key == IRFD_KEY_NAME);
        }

        private bool Valid(ConnectionManager cm, Func<string, bool> isUsed)
        {
            Version current;
            if (appType == AppType.None || !TryParseVersion(appVersion, out current)) return true;

            string prefix = appType.ToString() + ":";
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "SELECT com_name, com_value FROM mst_common WHERE com_key = :com_key ORDER BY com_name";
                command.Parameters.Add(DbFactory.CreateParameter("com_key", isPrint ? "CONSTRAINED_FUNCTION_PRINT" : "CONSTRAINED_FUNCTION"));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        string name = row["com_name"].ToString();
                        if (!name.StartsWith(prefix)) continue;
                        string key = name.Substring(prefix.Length);
                        Version limit;
                        if (!TryParseVersion(row["com_value"].ToString(), out limit) || !isUsed(key)) continue;
                        if (current < limit)
                        {
                            KeyName = key;
                            LimitVersion = row["com_value"].ToString();
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        private bool UsesFunction(string key)
        {
            XElement top = report == null ? null : report.Element("top");
            if (top == null) return false;
            string value = (string)top.Element(key);
            if (!string.IsNullOrEmpty(value) && value != "0") return true;
            return top.Elements("sheets").Elements("sheet").Elements("clusters").Elements("cluster")
                .Any(c => (string)c.Element("type") == key);
        }

        private static bool TryParseVersion(string text, out Version version)
        {
            version = null;
            if (string.IsNullOrEmpty(text)) return false;
            // "8.2.1 (123)" などの後ろの付記は除いて数字とピリオドだけを読む
            string numeric = new string(text.TakeWhile(c => char.IsDigit(c) || c == '.').ToArray()).Trim('.');
            if (!numeric.Contains('.')) numeric += ".0";
            return Version.TryParse(numeric, out version);
        }
    }
}
