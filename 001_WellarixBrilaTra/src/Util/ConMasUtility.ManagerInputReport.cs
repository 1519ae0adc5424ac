using System;
using System.Data;
using System.Linq;
using System.Data.Common;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Util
{
    /// <summary>
    /// ConMasUtility: 管理サイトの入力帳票画面が使うメンバー
    /// </summary>
    public partial class ConMasUtility
    {
        /// <summary>
        /// 権限を調べる帳票の種類(定義: def_role、報告書: rep_role)。同じ種類に複数の名前があります。
        /// </summary>
        public enum DefRepType
        {
            /// <summary>帳票定義</summary>
            Def = 0, DEF = Def, DEFINITION = Def, DefReport = Def, Defreport = Def, def = Def, def_top = Def, define = Def,
            /// <summary>報告書</summary>
            Rep = 1, REP = Rep, REPORT = Rep, Report = Rep, Input = Rep, input = Rep, Standard = Rep, view = Rep, タグ別_帳票種別 = Rep,
        }

        /// <summary>
        /// ユーザーの所属グループに付いた帳票の権限(role_read, role_update, role_delete の最大値)を1行で取得します。
        /// </summary>
        /// <param name="topId">定義ID(def_top_id)または報告書ID(rep_top_id)</param>
        /// <param name="type">帳票の種類</param>
        /// <param name="userId">ユーザーID</param>
        public DataTable GetReportRole(int topId, DefRepType type, string userId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = type == DefRepType.Def
                    ? "SELECT COALESCE(MAX(r.role_def_read), 0) AS role_read, COALESCE(MAX(r.role_def_update), 0) AS role_update, COALESCE(MAX(r.role_def_delete), 0) AS role_delete"
                      + " FROM def_role r INNER JOIN mst_group_affiation a ON a.group_id = r.group_id WHERE r.def_top_id = :top_id AND a.user_id = :user_id"
                    : "SELECT COALESCE(MAX(r.role_read), 0) AS role_read, COALESCE(MAX(r.role_update), 0) AS role_update, COALESCE(MAX(r.role_delete), 0) AS role_delete"
                      + " FROM rep_role r INNER JOIN mst_group_affiation a ON a.group_id = r.group_id WHERE r.rep_top_id = :top_id AND a.user_id = :user_id";
                command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
                command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                return CommandUtility.GetDataSet(command).Tables[0];
            }
        }

        /// <summary>
        /// 本人確認コードがユーザーの識別コード(mst_user.identification_code)と一致するかを判定します。
        /// </summary>
        public static bool IsValidIdentificationCode(ConnectionManager cm, string userId, string identificationCode)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "SELECT COUNT(*) FROM mst_user WHERE user_id = :user_id AND identification_code = :identification_code";
                command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                command.Parameters.Add(DbFactory.CreateParameter("identification_code", identificationCode));
                return Convert.ToInt32(command.ExecuteScalar()) > 0;
            }
        }

        /// <summary>
        /// 日時を報告書XMLの日時書式(yyyy/MM/dd HH:mm:ss)にします。null は空文字です。
        /// </summary>
        public static string ConvertNullableDateTimeToFormattedStr(DateTime? value)
        {
            return value.HasValue ? value.Value.ToString("yyyy/MM/dd HH:mm:ss") : string.Empty;
        }

        /// <summary>
        /// 複数選択の値(カンマ区切り)が順序に関係なく同じかを判定します。
        /// </summary>
        public static bool EqualsMultiSelectValue(string value1, string value2)
        {
            Func<string, string[]> split = v => (v ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).OrderBy(x => x).ToArray();
            return split(value1).SequenceEqual(split(value2));
        }

        /// <summary>
        /// 録音ファイルの拡張子から Content-Type を返します。
        /// </summary>
        public static string GetAudioContentType(string extension)
        {
            switch (GetAudioSuffix(extension))
            {
                case "wav": return "audio/wav";
                case "mp3": return "audio/mpeg";
                case "aac": return "audio/aac";
                default: return "audio/mp4";
            }
        }

        /// <summary>
        /// 録音ファイルの拡張子(先頭の "." を除く小文字、無ければ m4a)を返します。
        /// </summary>
        public static string GetAudioSuffix(string extension)
        {
            string suffix = (extension ?? string.Empty).Trim().TrimStart('.').ToLowerInvariant();
            return suffix.Length == 0 ? "m4a" : suffix;
        }
    }
}
