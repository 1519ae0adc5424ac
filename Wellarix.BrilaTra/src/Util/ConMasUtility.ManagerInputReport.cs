using System;
using System.Data;
using System.Linq;
using System.Data.Common;
using System.Xml.Linq;
using Wellarix.BrilaTra.Common;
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
                    : "SELECT COALESCE(MAX(r.role_rep_read), 0) AS role_read, COALESCE(MAX(r.role_rep_update), 0) AS role_update, COALESCE(MAX(r.role_rep_delete), 0) AS role_delete"
                      + " FROM rep_role r INNER JOIN mst_group_affiation a ON a.group_id = r.group_id WHERE r.rep_top_id = :top_id AND a.user_id = :user_id";
                command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
                command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                return CommandUtility.GetDataSet(command).Tables[0];
            }
        }

        /// <summary>
        /// 報告書が初期入力判定を使うか(rep_top.use_init_input_judge = 1)を判定します。
        /// </summary>
        public static bool IsInitInputJudge(ConnectionManager cm, int repTopId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "SELECT COALESCE(use_init_input_judge, 0) FROM rep_top WHERE rep_top_id = :rep_top_id";
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    return dt.Rows.Count > 0 && dt.Rows[0][0].ToString() == "1";
                }
            }
        }

        /// <summary>
        /// クラスターの権限を返します("2": 参照権限が無い、それ以外は編集権限 CLUSTER_ROLE の "1"/"0")。
        /// </summary>
        /// <param name="row">クラスターの行(CLUSTER_ROLE, REFER_ROLE 列)</param>
        public static string GetClusterRole(DataRow row)
        {
            if (row.Table.Columns.Contains("REFER_ROLE") && row["REFER_ROLE"].ToString() == "0") return "2";
            return row["CLUSTER_ROLE"].ToString();
        }

        /// <summary>
        /// シートの登録者・登録日時・更新者・更新日時クラスター(Registration, RegistrationDate, LatestUpdate, LatestUpdateDate)の値を
        /// 報告書の登録・更新情報から作ります(列: cluster_id, value)。
        /// </summary>
        public DataTable GetReportUpdateInfo(int repTopId, int sheetNo)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText =
                    "SELECT c.cluster_id, CASE c.cluster_type" +
                    "  WHEN 'Registration' THEN COALESCE(ru.user_name, t.sys_regist_user)" +
                    "  WHEN 'RegistrationDate' THEN TO_CHAR(t.sys_regist_time, 'YYYY/MM/DD')" +
                    "  WHEN 'LatestUpdate' THEN COALESCE(uu.user_name, t.sys_update_user)" +
                    "  ELSE TO_CHAR(t.sys_update_time, 'YYYY/MM/DD') END AS value" +
                    "  FROM rep_top t" +
                    "  INNER JOIN rep_sheet s ON s.rep_top_id = t.rep_top_id" +
                    "  INNER JOIN rep_cluster c ON c.rep_sheet_id = s.rep_sheet_id" +
                    "  LEFT JOIN mst_user ru ON ru.user_id = t.sys_regist_user" +
                    "  LEFT JOIN mst_user uu ON uu.user_id = t.sys_update_user" +
                    " WHERE t.rep_top_id = :rep_top_id AND s.rep_sheet_no = :sheet_no" +
                    "   AND c.cluster_type IN ('Registration', 'RegistrationDate', 'LatestUpdate', 'LatestUpdateDate')";
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
                command.Parameters.Add(DbFactory.CreateParameter("sheet_no", sheetNo));
                return CommandUtility.GetDataSet(command).Tables[0];
            }
        }

        /// <summary>
        /// 共同編集の報告書XMLに、DBのクラスターの値(rep_cluster)をシートごとに反映します。
        /// </summary>
        public void InterfaceDbtoXConMas(XElement xConMas, ConnectionManager cm)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "SELECT cluster_id, input_value, display_value, input_parameter FROM rep_cluster WHERE rep_sheet_id = :rep_sheet_id";
                foreach (XElement xSheet in xConMas.Element("top").Elements("sheets").Elements("sheet"))
                {
                    if (!int.TryParse((string)xSheet.Element("repSheetId"), out int repSheetId)) continue;
                    command.Parameters.Clear();
                    command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", repSheetId));
                    using (DataTable clusterData = CommandUtility.GetDataSet(command).Tables[0])
                    {
                        foreach (XElement xCluster in xSheet.Elements("clusters").Elements("cluster"))
                        {
                            InterfaceDbtoXCluster(xCluster, clusterData);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 時刻を使う日付クラスターの入力値(yyyy/MM/dd HH:mm、時間の表示形式に秒があれば HH:mm:ss)を返します。
        /// </summary>
        public static string GetInputValueWithTimeFormat(DateTime value, ClusterParameter clusterParameter)
        {
            bool withSeconds = clusterParameter != null && (clusterParameter.TimeFormat ?? string.Empty).Contains("s");
            return value.ToString(withSeconds ? "yyyy/MM/dd HH:mm:ss" : "yyyy/MM/dd HH:mm");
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
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    return Convert.ToInt32(dt.Rows[0][0]) > 0;
                }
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
