using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text;
using Wellarix.BrilaTra.API.Xml.ReportXmlData;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 通番自動採番(サーバー側)
    /// 帳票定義の top/autoNumbering の規則で番号を組み立てます。連番は定義原版と採番改訂番号ごとの
    /// シーケンス(rep_auto_numbering_{定義原版ID}_{採番改訂番号}_seq)から取り、リセット設定に従って開始値に戻します。
    /// 番号・保存回数は rep_top の auto_numbering_* 列に保存され、Load で読み戻します。
    /// 保存回数を使う規則では、保存回数は番号の末尾に付けます(ValueWithEmbeddedSaveCount)。
    /// </summary>
    public class AutoNumbering
    {
        private readonly ConnectionManager connectionManager;
        private readonly TopXmlData topXmlData;
        private readonly AutoNumberingXmlData setting;

        /// <summary>採番した値(保存回数を含まない)</summary>
        public string Value { get; private set; }
        /// <summary>採番時のメッセージ(桁あふれなど)</summary>
        public string Message { get; private set; }
        /// <summary>保存回数</summary>
        public int SaveCount { get; private set; }
        /// <summary>表示用の保存回数(桁数・ゼロ埋めを適用)</summary>
        public string DisplaySaveCount { get; private set; }

        public AutoNumbering(ConnectionManager connectionManager, TopXmlData topXmlData)
        {
            this.connectionManager = connectionManager;
            this.topXmlData = topXmlData;
            this.setting = topXmlData.AutoNumbering;
        }

        /// <summary>保存回数を末尾に付けた値</summary>
        public string ValueWithEmbeddedSaveCount
        {
            get
            {
                if (string.IsNullOrEmpty(Value)) return Value;
                bool hasSaveCountPart = setting != null && setting.UseSaveCount
                    && setting.Parts.Any(p => p.Type == AutoNumberingPartXmlData.TypeOption.SaveCount);
                return hasSaveCountPart ? Value + DisplaySaveCount : Value;
            }
        }

        /// <summary>採番値を表示するクラスターを持つシート</summary>
        public IEnumerable<SheetXmlData> SheetXmlDataCollection
        {
            get { return topXmlData.Sheets.Where(s => GetClusterXmlData(s).Any()).ToList(); }
        }

        /// <summary>採番値を表示するクラスター</summary>
        public IEnumerable<ClusterXmlData> ClusterXmlDataCollection
        {
            get { return topXmlData.Sheets.SelectMany(GetClusterXmlData).ToList(); }
        }

        /// <summary>採番値を表示するクラスターがあるか</summary>
        public bool ClusterExists
        {
            get { return ClusterXmlDataCollection.Any(); }
        }

        /// <summary>
        /// 採番値を表示するクラスター(入力パラメータ AutoNumber=1 のキーボード入力)か判定します。
        /// </summary>
        public static bool ClusterIs(ClusterXmlData cluster)
        {
            return ClusterIs(cluster.Type, cluster.InputParameters);
        }

        /// <summary>
        /// 採番値を表示するクラスター(入力パラメータ AutoNumber=1 のキーボード入力)か判定します。
        /// </summary>
        public static bool ClusterIs(string clusterType, string inputParameter)
        {
            return clusterType == "KeyboardText"
                && new InputParametersDictionary(inputParameter ?? string.Empty).ValueOf("AutoNumber") == "1";
        }

        /// <summary>シート内の採番値表示クラスター</summary>
        public static IEnumerable<ClusterXmlData> GetClusterXmlData(SheetXmlData sheetXmlData)
        {
            return sheetXmlData.Clusters.Where(ClusterIs);
        }

        /// <summary>
        /// 定義原版の最新版に自動採番の規則があるか判定します。
        /// </summary>
        public static bool IsEnabled(ConnectionManager cm, int defTopOrg)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "SELECT xml_data FROM def_top WHERE def_top_org = :def_top_org AND deleted = 0 ORDER BY rev_no DESC LIMIT 1";
                command.Parameters.Add(DbFactory.CreateParameter("def_top_org", defTopOrg));
                object xml = command.ExecuteScalar();
                if (xml == null || xml is DBNull || string.IsNullOrEmpty(xml.ToString())) return false;
                var xTop = System.Xml.Linq.XElement.Parse(xml.ToString()).Element("top");
                return xTop != null && new TopXmlData(xTop).AutoNumbering != null;
            }
        }

        /// <summary>連番シーケンス名</summary>
        public static string GetSequenceName(int defTopOrg, int autoNumberingRevNo)
        {
            return string.Format("rep_auto_numbering_{0}_{1}_seq", defTopOrg, autoNumberingRevNo);
        }

        /// <summary>
        /// 連番シーケンスを作成します(既にあれば何もしない)。
        /// 桁あふれ時に開始値に戻す設定では、桁数の最大値の次に開始値へ戻るシーケンスにします。
        /// </summary>
        public static void CreateSequence(DbCommand command, int defTopOrg, int autoNumberingRevNo, AutoNumberingXmlData setting)
        {
            var sql = new StringBuilder();
            sql.AppendFormat("CREATE SEQUENCE IF NOT EXISTS {0} INCREMENT BY {1} MINVALUE {2} START WITH {2}",
                GetSequenceName(defTopOrg, autoNumberingRevNo), setting.Increment, setting.StartValue);
            if (setting.NumberingCyclicEnabled && setting.Digit > 0 && setting.Digit < 19)
            {
                sql.AppendFormat(" MAXVALUE {0} CYCLE", (long)Math.Pow(10, setting.Digit) - 1);
            }
            command.Parameters.Clear();
            command.CommandText = sql.ToString();
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// 帳票に保存済みの番号と保存回数を読み込みます(新規帳票では何もしない)。
        /// </summary>
        public void Load()
        {
            int repTopId = topXmlData.RepTopId ?? 0;
            if (repTopId == 0) return;
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = "SELECT auto_numbering_value, auto_numbering_message, auto_numbering_save_count, auto_numbering_display_save_count FROM rep_top WHERE rep_top_id = :rep_top_id";
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    if (dt.Rows.Count == 0) return;
                    DataRow row = dt.Rows[0];
                    Value = row["auto_numbering_value"] is DBNull ? null : row["auto_numbering_value"].ToString();
                    Message = row["auto_numbering_message"] is DBNull ? null : row["auto_numbering_message"].ToString();
                    SaveCount = row["auto_numbering_save_count"] is DBNull ? 0 : Convert.ToInt32(row["auto_numbering_save_count"]);
                    DisplaySaveCount = row["auto_numbering_display_save_count"] is DBNull ? null : row["auto_numbering_display_save_count"].ToString();
                }
            }
        }

        /// <summary>
        /// リセット設定の時刻を過ぎていれば連番を開始値に戻します(初回は次回リセット時刻だけを記録)。
        /// </summary>
        public void Reset(int defTopOrg, int autoNumberingRevNo, DateTime now, string userId)
        {
            AutoNumberingResetXmlData reset = setting == null ? null : setting.ResetSetting;
            if (reset == null) return;
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                CreateSequence(command, defTopOrg, autoNumberingRevNo, setting);
                command.CommandText = "SELECT next_reset_time FROM def_auto_numbering_reset_setting WHERE def_top_org = :def_top_org AND auto_numbering_rev_no = :rev_no FOR UPDATE";
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("def_top_org", defTopOrg));
                command.Parameters.Add(DbFactory.CreateParameter("rev_no", autoNumberingRevNo));
                object next = command.ExecuteScalar();
                if (next == null || next is DBNull)
                {
                    command.CommandText = "INSERT INTO def_auto_numbering_reset_setting (def_top_org, auto_numbering_rev_no, next_reset_time) VALUES (:def_top_org, :rev_no, :next_reset_time)";
                    command.Parameters.Add(DbFactory.CreateParameter("next_reset_time", reset.GetNextResetTime()));
                    command.ExecuteNonQuery();
                    return;
                }
                DateTime nextResetTime = Convert.ToDateTime(next);
                if (now < nextResetTime) return;

                command.CommandText = string.Format("SELECT setval('{0}', :start_value, false)", GetSequenceName(defTopOrg, autoNumberingRevNo));
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("start_value", (long)setting.StartValue));
                command.ExecuteNonQuery();

                command.CommandText = "UPDATE def_auto_numbering_reset_setting SET next_reset_time = :next_reset_time WHERE def_top_org = :def_top_org AND auto_numbering_rev_no = :rev_no";
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("next_reset_time", reset.GetNextResetTime(nextResetTime)));
                command.Parameters.Add(DbFactory.CreateParameter("def_top_org", defTopOrg));
                command.Parameters.Add(DbFactory.CreateParameter("rev_no", autoNumberingRevNo));
                command.ExecuteNonQuery();

                command.CommandText = "INSERT INTO log_auto_numbering (def_top_id, def_top_org, auto_numbering_rev_no, action, auto_numbering_setting, sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)"
                    + " VALUES (:def_top_id, :def_top_org, :rev_no, 'AUTO_RESET', :setting, :term, :user_id, :now, :term, :user_id, :now)";
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("def_top_id", topXmlData.DefTopId));
                command.Parameters.Add(DbFactory.CreateParameter("def_top_org", defTopOrg));
                command.Parameters.Add(DbFactory.CreateParameter("rev_no", autoNumberingRevNo));
                command.Parameters.Add(DbFactory.CreateParameter("setting", setting.XmlString));
                command.Parameters.Add(DbFactory.CreateParameter("term", Environment.MachineName));
                command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                command.Parameters.Add(DbFactory.CreateParameter("now", now));
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 連番を一つ取り、規則に従って番号を組み立てます。
        /// </summary>
        public void Issue(int defTopOrg, int autoNumberingRevNo, DateTime now)
        {
            if (setting == null) return;
            long serial;
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                CreateSequence(command, defTopOrg, autoNumberingRevNo, setting);
                command.CommandText = string.Format("SELECT nextval('{0}')", GetSequenceName(defTopOrg, autoNumberingRevNo));
                serial = Convert.ToInt64(command.ExecuteScalar());
            }
            string serialText = serial.ToString(CultureInfo.InvariantCulture);
            Message = null;
            if (setting.Digit > 0 && serialText.Length > setting.Digit)
            {
                Message = string.Format("serial number {0} exceeds {1} digits.", serialText, setting.Digit);
            }
            else if (setting.ZeroPadding)
            {
                serialText = serialText.PadLeft(setting.Digit, '0');
            }

            var value = new StringBuilder();
            foreach (var part in setting.Parts.OrderBy(p => p.PartId))
            {
                value.Append(RenderPart(part, serialText, now));
            }
            Value = value.ToString();
        }

        private string RenderPart(AutoNumberingPartXmlData part, string serialText, DateTime now)
        {
            switch (part.Type)
            {
                case AutoNumberingPartXmlData.TypeOption.ReportInfo:
                    return TopValue(part.Value);
                case AutoNumberingPartXmlData.TypeOption.CreateDate:
                    return CreateTime(now).ToString(string.IsNullOrEmpty(part.Value) ? "yyyyMMdd" : part.Value);
                case AutoNumberingPartXmlData.TypeOption.CreateDateTime:
                    return CreateTime(now).ToString(string.IsNullOrEmpty(part.Value) ? "yyyyMMddHHmmss" : part.Value);
                case AutoNumberingPartXmlData.TypeOption.CreateTime:
                    return CreateTime(now).ToString(string.IsNullOrEmpty(part.Value) ? "HHmmss" : part.Value);
                case AutoNumberingPartXmlData.TypeOption.UserInfo:
                    return part.Value == "id" ? TopValue("registUser") : TopValue("registUserName");
                case AutoNumberingPartXmlData.TypeOption.ClusterValue:
                case AutoNumberingPartXmlData.TypeOption.ClusterDisplayValue:
                    var key = part.Value.Split(',');
                    var cluster = key.Length < 2 ? null : topXmlData.Sheets.SelectMany(s => s.Clusters)
                        .FirstOrDefault(c => c.SheetNo.ToString() == key[0].Trim() && c.ClusterId.ToString() == key[1].Trim());
                    if (cluster == null) return string.Empty;
                    return part.Type == AutoNumberingPartXmlData.TypeOption.ClusterValue ? cluster.Value : cluster.DisplayValue;
                case AutoNumberingPartXmlData.TypeOption.AnyString:
                    return part.Value;
                case AutoNumberingPartXmlData.TypeOption.SerialNumber:
                    return serialText;
                default:
                    // 保存回数は ValueWithEmbeddedSaveCount で末尾に付ける
                    return string.Empty;
            }
        }

        private DateTime CreateTime(DateTime now)
        {
            DateTime registTime;
            return DateTime.TryParse(TopValue("registTime"), out registTime) ? registTime : now;
        }

        /// <summary>保存回数を1増やします。</summary>
        public void IncrementSaveCount()
        {
            SaveCount++;
            var saveCountSetting = setting == null ? null : setting.SaveCountSetting;
            string text = SaveCount.ToString(CultureInfo.InvariantCulture);
            if (saveCountSetting != null && saveCountSetting.ZeroPadding && saveCountSetting.Digit.HasValue)
            {
                text = text.PadLeft(saveCountSetting.Digit.Value, '0');
            }
            DisplaySaveCount = text;
        }

        /// <summary>採番値を表示クラスターに設定します。</summary>
        public void SetClusterXml()
        {
            foreach (var cluster in ClusterXmlDataCollection)
            {
                cluster.Value = ValueWithEmbeddedSaveCount;
                cluster.DisplayValue = ValueWithEmbeddedSaveCount;
            }
        }

        /// <summary>表示クラスターの採番値を消します。</summary>
        public void ClearClusterXml()
        {
            foreach (var cluster in ClusterXmlDataCollection)
            {
                cluster.Value = string.Empty;
                cluster.DisplayValue = string.Empty;
            }
        }

        /// <summary>top 要素の子要素の値(ない要素は空文字)</summary>
        private string TopValue(string name)
        {
            return string.IsNullOrEmpty(name) ? string.Empty : ((string)topXmlData.Element.Element(name) ?? string.Empty);
        }
    }
}
