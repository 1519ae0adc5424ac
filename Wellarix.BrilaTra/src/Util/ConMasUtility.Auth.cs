using System;
using System.Data;
using System.Data.Common;
using System.Xml.Linq;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Util
{
    /// <summary>
    /// サインイン(バージョン、パスワード、端末設定)に関する共通処理
    /// </summary>
    public partial class ConMasUtility
    {
        /// <summary>
        /// バージョン比較(ドット区切りの数値)。
        /// </summary>
        /// <param name="clientVersion">クライアントのバージョン</param>
        /// <param name="targetVersion">比較対象のバージョン</param>
        /// <returns>true:クライアントが比較対象と同じか新しい false:古い、または数値でない</returns>
        public static bool CompareVersion(string clientVersion, string targetVersion)
        {
            if (string.IsNullOrEmpty(clientVersion) || string.IsNullOrEmpty(targetVersion)) return false;

            string[] clientToken = clientVersion.Split('.');
            string[] targetToken = targetVersion.Split('.');
            for (int index = 0; index < Math.Max(clientToken.Length, targetToken.Length); index++)
            {
                int client = 0;
                int target = 0;
                if (index < clientToken.Length && !int.TryParse(clientToken[index], out client)) return false;
                if (index < targetToken.Length && !int.TryParse(targetToken[index], out target)) return false;

                if (client < target) return false;
                if (client > target) return true;
            }
            return true;
        }

        /// <summary>
        /// クライアントのバージョンが必要なバージョン(Web.config の Version[client])以上かを判定します。
        /// </summary>
        /// <param name="requiredVersion">必要なバージョン(未設定のクライアント種別は null)</param>
        /// <param name="clientVersion">クライアントのバージョン</param>
        public static bool IsValidClientVersion(string requiredVersion, string clientVersion)
        {
            return CompareVersion(clientVersion, requiredVersion);
        }

        /// <summary>
        /// デザイナーのインストーラ取得先URL(このサーバの Designer/[言語]/)を返します。
        /// </summary>
        /// <param name="appLanguage">アプリケーションの言語(無ければ既定)</param>
        /// <param name="requestUrl">要求URL(…/ConMasWeb/Rests/xxx.aspx)</param>
        public static string GetDesignerInstallerUrl(string appLanguage, Uri requestUrl)
        {
            string path = "../../Designer/" + (string.IsNullOrEmpty(appLanguage) ? string.Empty : Uri.EscapeDataString(appLanguage) + "/");
            return new Uri(requestUrl, path).AbsoluteUri;
        }

        /// <summary>
        /// クライアントが更新を確認するデータのバージョン(カスタムメニュー、ラベル、カスタムマスタ)を返します。
        /// </summary>
        /// <returns>conmasDataVersion(menuVersion、lastUpdateLabel、lastUpdateMaster)</returns>
        public XElement GetDataVersion()
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = "SELECT to_char(MAX(sys_update_time), 'YYYYMMDDHH24MISS') FROM mst_label_rep";
                object lastUpdateLabel = command.ExecuteScalar();

                return new XElement("dataVersion",
                    new XElement("menuVersion", GetMstCommonValue(command, "IPAD_SETTING", "MENU_VERSION")),
                    new XElement("lastUpdateLabel", lastUpdateLabel == DBNull.Value ? string.Empty : lastUpdateLabel),
                    new XElement("lastUpdateMaster", GetMstCommonValue(command, "IPAD_SETTING", "LAST_UPDATE_MASTER")));
            }
        }

        /// <summary>
        /// パスワードの有効期限切れ判定(mst_common PASSWORD_SETTING/PASSWORD_EXPIRATION 日数、未設定・0 は無期限)。
        /// </summary>
        /// <param name="userId">ユーザーID</param>
        /// <returns>"1":期限切れ "0":期限内</returns>
        public string CheckExpiration(string userId)
        {
            int days;
            if (!int.TryParse(GetMstCommonValue("PASSWORD_SETTING", "PASSWORD_EXPIRATION"), out days) || days <= 0)
            {
                return "0";
            }

            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = "SELECT COALESCE(password_change_time, sys_regist_time) FROM mst_user WHERE user_id = :user_id";
                command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                object changed = command.ExecuteScalar();
                if (changed == null || changed == DBNull.Value) return "0";
                return ((DateTime)changed).AddDays(days) < DateTime.Now ? "1" : "0";
            }
        }

        /// <summary>
        /// パスワードを変更します(mst_user、パスワード履歴 history_user_password を1トランザクションで)。
        /// </summary>
        /// <param name="userId">ユーザーID</param>
        /// <param name="newPassword">新しいパスワード(平文)</param>
        /// <param name="term">更新端末</param>
        public void UpdateNewPasswordTran(string userId, string newPassword, string term)
        {
            using (DbTransaction tran = connectionManager.GetConnection().BeginTransaction())
            using (DbCommand command = DbFactory.CreateCommand())
            {
                try
                {
                    command.Connection = tran.Connection;
                    command.Transaction = tran;
                    string password = GetUserPassEncryption(command, userId, newPassword);

                    command.CommandText = "UPDATE mst_user SET password = :password, password_change_time = now(),"
                        + " sys_update_term = :term, sys_update_user = :user_id, sys_update_time = now() WHERE user_id = :user_id";
                    command.Parameters.Clear();
                    command.Parameters.Add(DbFactory.CreateParameter("password", password));
                    command.Parameters.Add(DbFactory.CreateParameter("term", term));
                    command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                    command.ExecuteNonQuery();

                    command.CommandText = "INSERT INTO history_user_password (history_id, user_id, password, sys_regist_time)"
                        + " VALUES (:history_id || nextval('history_user_password_seq'), :user_id, :password, now())";
                    command.Parameters.Clear();
                    command.Parameters.Add(DbFactory.CreateParameter("history_id", DateTime.Now.ToString("yyyyMMddHHmm")));
                    command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                    command.Parameters.Add(DbFactory.CreateParameter("password", password));
                    command.ExecuteNonQuery();

                    tran.Commit();
                }
                catch
                {
                    tran.Rollback();
                    throw;
                }
            }
        }

        /// <summary>端末の生体認証使用フラグ(mst_terminal.use_biometrics)</summary>
        public string GetTerminalUseBiometrics(string terminalId, string client)
        {
            return GetTerminalValue("use_biometrics", terminalId, client);
        }

        /// <summary>端末の Scandit 使用フラグ(mst_terminal.use_scandit)</summary>
        public string GetTerminalUseScandit(string terminalId, string client)
        {
            return GetTerminalValue("use_scandit", terminalId, client);
        }

        /// <summary>端末の EdgeOCR 使用フラグ(mst_terminal.use_edgeocr)</summary>
        public string GetTerminalUseEdgeOCR(string terminalId, string client)
        {
            return GetTerminalValue("use_edgeocr", terminalId, client);
        }

        /// <summary>端末(term_type、physical_id、未削除)の列の値(無ければ空文字)</summary>
        private string GetTerminalValue(string column, string terminalId, string client)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = string.Format("SELECT {0} FROM mst_terminal WHERE term_type = :term_type AND physical_id = :physical_id AND deleted = 0", column);
                command.Parameters.Add(DbFactory.CreateParameter("term_type", client));
                command.Parameters.Add(DbFactory.CreateParameter("physical_id", terminalId));
                object value = command.ExecuteScalar();
                return value == null || value == DBNull.Value ? string.Empty : value.ToString();
            }
        }
    }
}
