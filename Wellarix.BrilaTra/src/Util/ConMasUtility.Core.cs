using Wellarix.Standard.Db;
using System.Data;
using System.Data.Common;
using System.Text;

namespace Wellarix.BrilaTra.Util
{
    public partial class ConMasUtility
    {
        /// <summary>
        /// SEQUENCE区分
        /// </summary>
        public enum SequenceFunctionType
        {
            /// <summary>カレント(currval)</summary>
            Current,
            /// <summary>ネクスト(nextval)</summary>
            Next,
            /// <summary>ネクスト(nextval)</summary>
            Nextval = Next,
        }

        /// <summary>
        /// パスワード暗号キー
        /// </summary>
        private static string passEncryptKey = "ENCRYPTION_KEY_PLACEHOLDER";

        /// <summary>
        /// URLスキーム認証パラメータ暗号キー
        /// </summary>
        private static string urlSchemeKey = "ENCRYPTION_KEY_PLACEHOLDER";

        /// <summary>
        /// コネクション
        /// </summary>
        protected ConnectionManager connectionManager;

        /// <summary>
        /// ConMasUtility の新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="cm">ConnectionManager</param>
        public ConMasUtility(ConnectionManager cm)
        {
            connectionManager = cm;
        }

        /// <summary>
        /// 共通値取得処理(mst_common)
        /// </summary>
        /// <param name="command">DbCommand(接続済)</param>
        /// <param name="commonKey">共通キー</param>
        /// <param name="commonName">共通名</param>
        /// <param name="locale">言語(空のときは指定なし)</param>
        /// <returns>共通値(該当なしは空文字)</returns>
        public static string GetMstCommonValue(DbCommand command, string commonKey, string commonName, string locale = "")
        {
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(" SELECT com_value FROM mst_common");
            sbSql.Append(" WHERE com_key = :com_key AND com_name = :com_name");
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("com_key", commonKey));
            command.Parameters.Add(DbFactory.CreateParameter("com_name", commonName));
            if (!string.IsNullOrEmpty(locale))
            {
                sbSql.Append(" AND com_locale = :com_locale");
                command.Parameters.Add(DbFactory.CreateParameter("com_locale", locale));
            }
            command.CommandText = sbSql.ToString();

            using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
            {
                if (dt.Rows.Count == 0) return string.Empty;
                return dt.Rows[0]["com_value"].ToString();
            }
        }

        /// <summary>
        /// 共通値取得処理(mst_common)
        /// </summary>
        public static string GetMstCommonValue(ConnectionManager cm, string commonKey, string commonName, string locale = "")
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                return GetMstCommonValue(command, commonKey, commonName, locale);
            }
        }

        /// <summary>
        /// 共通値取得処理(mst_common)
        /// </summary>
        public string GetMstCommonValue(string commonKey, string commonName, string locale = "")
        {
            return GetMstCommonValue(connectionManager, commonKey, commonName, locale);
        }

        /// <summary>
        /// 重複ユーザ取得処理
        /// </summary>
        /// <param name="fieldName">項目名(mst_user の列名)</param>
        /// <param name="fieldValue">項目値</param>
        /// <param name="exceptUserId">除外ユーザID</param>
        /// <returns>同じ値を持つ他のユーザID(なければ空文字)</returns>
        public string GetDuplicateUser(string fieldName, string fieldValue, string exceptUserId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = string.Format("SELECT user_id FROM mst_user WHERE {0} = :field_value AND user_id <> :user_id", fieldName);
                command.Parameters.Add(DbFactory.CreateParameter("field_value", fieldValue));
                command.Parameters.Add(DbFactory.CreateParameter("user_id", exceptUserId ?? string.Empty));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    return dt.Rows.Count > 0 ? dt.Rows[0]["user_id"].ToString() : string.Empty;
                }
            }
        }
            /// <summary>
        /// ConMas管理者のユーザIDを取得します(ClientSettings の Admin.xml の userId、無ければ "conmasadmin")。
        /// </summary>
        public static string GetConmasAdminUserId()
        {
            string path = System.Configuration.ConfigurationManager.AppSettings["ClientSettings"] + "Admin.xml";
            if (System.IO.File.Exists(path))
            {
                string userId = System.Xml.Linq.XElement.Load(path).Element("userId")?.Value;
                if (!string.IsNullOrEmpty(userId)) return userId;
            }
            return "conmasadmin";
        }

        /// <summary>
        /// クラスターの履歴情報から添付データを取得する
        /// </summary>
        /// <param name="connectionManager">ConnectionManager</param>
        /// <param name="historyId">履歴ID</param>
        /// <param name="imageType">イメージ区分(1：バイナリ、2：録音、その他：画像)</param>
        /// <param name="recordingFileExtension">録音ファイルの拡張子</param>
        /// <returns>添付データ(無ければ null)</returns>
        public static byte[] GetClusterHistoryImage(ConnectionManager connectionManager, string historyId, string imageType, out string recordingFileExtension)
        {
            recordingFileExtension = null;
            string column = imageType == "1" ? "binary_file" : imageType == "2" ? "recording_file" : "image_file";
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = string.Format("SELECT {0} AS data, recording_file_extension FROM history_rep_cluster WHERE history_id = CAST(:history_id AS integer)", column);
                command.Parameters.Add(DbFactory.CreateParameter("history_id", historyId));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    if (dt.Rows.Count == 0 || dt.Rows[0]["data"] == System.DBNull.Value) return null;
                    recordingFileExtension = dt.Rows[0]["recording_file_extension"] == System.DBNull.Value ? null : dt.Rows[0]["recording_file_extension"].ToString();
                    return (byte[])dt.Rows[0]["data"];
                }
            }
        }
            /// <summary>
        /// XML に書けない文字(制御文字など)を取り除きます。
        /// </summary>
        /// <param name="value">文字列</param>
        /// <returns>XML に書ける文字だけの文字列</returns>
        public static string ReplaceXmlIssueString(string value)
        {
            if (string.IsNullOrEmpty(value)) return value;
            StringBuilder sb = new StringBuilder(value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];
                if (char.IsHighSurrogate(c) && i + 1 < value.Length && char.IsLowSurrogate(value[i + 1]))
                {
                    sb.Append(c).Append(value[++i]);
                }
                else if (System.Xml.XmlConvert.IsXmlChar(c))
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }
}
