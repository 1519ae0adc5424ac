using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// AmiVoice(ConMasManager の文法編集画面: 帳票定義と帳票ごとのクラスター移動の文法、選択肢の文法、数値の読み上げ)
    /// 文法の対象は音声入力できる種別のクラスターです。選択肢の文法は voice_grammar_select に選択肢ごとに持ちます。
    /// </summary>
    public partial class AmiVoice : IAmiVoice
    {
        private const string TOP_TYPE_REP = "rep";

        /// <summary>音声入力できるクラスター種別</summary>
        private static readonly string[] amiVoiceClusterTypes =
            { "KeyboardText", "FreeText", "InputNumeric", "Numeric", "Select", "MultiSelect", "Date", "Time", "CalendarDate", "NumberHours", "Check" };

        /// <summary>選択肢を持つクラスター種別</summary>
        private static readonly string[] selectClusterTypes = { "Select", "MultiSelect" };

        /// <summary>重複などの入力エラー(シート・列の位置とメッセージ)</summary>
        [Serializable]
        public class ErrorInfo
        {
            public string Message { get; set; }
            public int Sheet { get; set; }
            public int Column { get; set; }
        }

        /// <summary>クラスター移動の文法(編集中)</summary>
        public List<AmiVoiceMoveData> AmiDataMoveList { get; set; } = new List<AmiVoiceMoveData>();
        /// <summary>選択肢の文法(編集中)</summary>
        public List<AmiVoiceSelectItemData> AmiDataSelectList { get; set; } = new List<AmiVoiceSelectItemData>();
        /// <summary>数値の読み上げモード</summary>
        public int NumericReadingMode { get; set; }
        /// <summary>「0」の読み方</summary>
        public int ZeroReadingMode { get; set; }
        /// <summary>GetReportMoveGrammar で読んだ帳票に帳票自身の文法があったか(無ければ定義の文法)</summary>
        public bool IsReportGrammar { get; private set; }

        /// <summary>
        /// 音声入力できるクラスター種別か。
        /// </summary>
        public bool IsAmiVoiceClusterType(string clusterType, string inputParameters)
        {
            return amiVoiceClusterTypes.Contains(clusterType);
        }

        /// <summary>
        /// 帳票定義の文法(クラスターごとの移動の文法、選択肢ごとの文法、読み上げモード)を返します。文法の無いクラスター・選択肢は空で入ります。
        /// </summary>
        public AmiVoiceInfoData GetGrammarData(int defTopId)
        {
            AmiVoiceInfoData info = new AmiVoiceInfoData();
            using (DbCommand command = CreateCommand())
            {
                SetTop(command, TOP_TYPE_DEF, defTopId);
                command.CommandText = "SELECT numeric_reading_mode, zero_reading_mode FROM voice_grammar WHERE top_type = :top_type AND top_id = :top_id";
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    if (dt.Rows.Count > 0)
                    {
                        info.NumericReadingMode = Convert.ToInt32(dt.Rows[0]["numeric_reading_mode"]);
                        info.ZeroReadingMode = Convert.ToInt32(dt.Rows[0]["zero_reading_mode"]);
                    }
                }

                DataTable clusters = GetClusters(command, TOP_TYPE_DEF, defTopId);
                info.AmiDataMoveList = ReadMoveGrammar(command, TOP_TYPE_DEF, defTopId, clusters);

                Dictionary<string, AmiVoiceSelectItemData> items = new Dictionary<string, AmiVoiceSelectItemData>();
                foreach (DataRow row in clusters.Rows.Cast<DataRow>().Where(r => selectClusterTypes.Contains(r["cluster_type"].ToString())))
                {
                    var parameters = new InputParametersDictionary(row["input_parameter"].ToString());
                    string[] values = (parameters.ValueOf("Items") ?? string.Empty).Split(',');
                    string[] labels = (parameters.ValueOf("Labels") ?? string.Empty).Split(',');
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (string.IsNullOrEmpty(values[i])) continue;
                        AmiVoiceSelectItemData item;
                        if (!items.TryGetValue(values[i], out item))
                        {
                            item = new AmiVoiceSelectItemData { Item = values[i], Label = i < labels.Length && labels[i].Length > 0 ? labels[i] : values[i] };
                            items.Add(values[i], item);
                        }
                        item.ClusterInfo.Add(ToMoveData(row));
                    }
                }
                command.CommandText = "SELECT item, voice_value, answer_back FROM voice_grammar_select WHERE top_type = :top_type AND top_id = :top_id";
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        AmiVoiceSelectItemData item;
                        if (!items.TryGetValue(row["item"].ToString(), out item)) continue;
                        item.VoiceValue = row["voice_value"].ToString();
                        item.AnswerBack = row["answer_back"].ToString();
                    }
                }
                info.AmiDataSelectList = items.Values.ToList();
                info.AmiDataSelectList.ForEach(item => item.SplitPostClusterValue());
            }
            return info;
        }

        /// <summary>
        /// 帳票のクラスター移動の文法を返します。帳票自身の文法が無ければ定義の文法です(IsReportGrammar が false)。
        /// </summary>
        public List<AmiVoiceMoveData> GetReportMoveGrammar(int repTopId)
        {
            using (DbCommand command = CreateCommand())
            {
                SetTop(command, TOP_TYPE_REP, repTopId);
                command.CommandText = "SELECT COUNT(1) FROM voice_grammar_move WHERE top_type = :top_type AND top_id = :top_id";
                IsReportGrammar = Convert.ToInt32(command.ExecuteScalar()) > 0;
                DataTable clusters = GetClusters(command, TOP_TYPE_REP, repTopId);
                if (IsReportGrammar) return ReadMoveGrammar(command, TOP_TYPE_REP, repTopId, clusters);

                command.CommandText = "SELECT def_top_id FROM rep_top WHERE rep_top_id = :top_id";
                object defTopId = command.ExecuteScalar();
                return ReadMoveGrammar(command, TOP_TYPE_DEF, defTopId == null || defTopId is DBNull ? 0 : Convert.ToInt32(defTopId), clusters);
            }
        }

        /// <summary>
        /// クラスターのモバイル表示(MobileDisplay: 帳票で非表示なら "0"、ほかは "1")と、シートの上から・左からの表示順(MobileListDisplayNo)を設定します。
        /// </summary>
        /// <param name="topId">帳票定義ID・帳票ID</param>
        /// <param name="defRep">"def" または "rep"</param>
        /// <param name="moveList">クラスター移動の文法</param>
        public List<AmiVoiceMoveData> GetMobileDisplay(int topId, string defRep, List<AmiVoiceMoveData> moveList)
        {
            using (DbCommand command = CreateCommand())
            {
                DataTable clusters = GetClusters(command, defRep == TOP_TYPE_REP ? TOP_TYPE_REP : TOP_TYPE_DEF, topId);
                foreach (var sheet in clusters.Rows.Cast<DataRow>().GroupBy(row => Convert.ToInt32(row["sheet_no"])))
                {
                    int no = 0;
                    foreach (DataRow row in sheet.OrderBy(r => Position(r["top_position"])).ThenBy(r => Position(r["left_position"])))
                    {
                        no++;
                        var data = moveList.FirstOrDefault(d => d.SheetNo == sheet.Key && d.ClusterIndex == Convert.ToInt32(row["cluster_id"]));
                        if (data == null) continue;
                        data.MobileListDisplayNo = no.ToString();
                        data.MobileDisplay = row["is_hidden"].ToString() == "1" ? "0" : "1";
                    }
                }
            }
            return moveList;
        }

        /// <summary>
        /// 画面から送られたクラスター移動の文法を、編集中の文法(AmiDataMoveList)の同じクラスターに反映します。
        /// </summary>
        public void MargeAmiData(List<AmiVoiceMoveData> postedList)
        {
            foreach (AmiVoiceMoveData posted in postedList ?? new List<AmiVoiceMoveData>())
            {
                var data = AmiDataMoveList.FirstOrDefault(d => d.SheetNo == posted.SheetNo && d.ClusterIndex == posted.ClusterIndex);
                if (data == null) continue;
                data.ClusterVoiceValue = posted.ClusterVoiceValue;
                data.ClusterVoiceValues = posted.ClusterVoiceValues;
                data.AnswerBack = posted.AnswerBack;
                data.IsAnswerBackInputValue = posted.IsAnswerBackInputValue;
                data.AnswerBackSuffix = posted.AnswerBackSuffix;
            }
        }

        /// <summary>
        /// 画面から送られた選択肢の文法を、編集中の文法(AmiDataSelectList)の同じ選択肢に反映します。
        /// </summary>
        public void MargeAmiData(List<AmiVoiceSelectItemData> postedList)
        {
            foreach (AmiVoiceSelectItemData posted in postedList ?? new List<AmiVoiceSelectItemData>())
            {
                var data = AmiDataSelectList.FirstOrDefault(d => d.Item == posted.Item);
                if (data == null) continue;
                data.VoiceValue = posted.VoiceValue;
                data.ClusterVoiceValues = posted.ClusterVoiceValues;
                data.AnswerBack = posted.AnswerBack;
            }
        }

        /// <summary>
        /// 編集中の文法で、同じシートの中で(選択肢の言葉とも)重なる言葉をシート番号ごとに返し、その文法に HasError を付けます。
        /// </summary>
        public Dictionary<int, List<string>> GetDuplicateVoiceValue()
        {
            return GetDuplicates(AmiDataMoveList, AmiDataSelectList);
        }

        /// <summary>
        /// 帳票の文法で、同じシートの中で(定義の選択肢の言葉とも)重なる言葉をシート番号ごとに返し、その文法に HasError を付けます。
        /// </summary>
        public Dictionary<int, List<string>> GetRepDuplicateVoiceValue(List<AmiVoiceMoveData> moveList, int defTopId)
        {
            return GetDuplicates(moveList, GetGrammarData(defTopId).AmiDataSelectList);
        }

        /// <summary>
        /// 編集中の文法(読み上げモード、クラスター移動、選択肢)を帳票定義の文法として保存します(トランザクション内)。
        /// </summary>
        public void SaveGrammarFromConMasManager(DbTransaction transaction, int defTopId, DateTime now, string userId, string term)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = transaction.Connection;
                command.Transaction = transaction;
                SaveGrammar(command, TOP_TYPE_DEF, defTopId, NumericReadingMode, ZeroReadingMode, AmiDataMoveList, now, userId, term);
                foreach (AmiVoiceSelectItemData item in AmiDataSelectList.Where(i => i.ClusterVoiceValues.Count > 0 || !string.IsNullOrEmpty(i.AnswerBack)))
                {
                    SetTop(command, TOP_TYPE_DEF, defTopId);
                    command.CommandText = "INSERT INTO voice_grammar_select (top_type, top_id, item, voice_value, answer_back, sys_regist_term, sys_regist_user, sys_regist_time,"
                        + " sys_update_term, sys_update_user, sys_update_time) VALUES (:top_type, :top_id, :item, :voice_value, :answer_back, :term, :user_id, :now, :term, :user_id, :now)";
                    command.Parameters.Add(DbFactory.CreateParameter("item", item.Item));
                    command.Parameters.Add(DbFactory.CreateParameter("voice_value", string.Join(",", item.ClusterVoiceValues)));
                    command.Parameters.Add(DbFactory.CreateParameter("answer_back", item.AnswerBack));
                    command.Parameters.Add(DbFactory.CreateParameter("term", term));
                    command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                    command.Parameters.Add(DbFactory.CreateParameter("now", now));
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// 帳票のクラスター移動の文法を保存します(読み上げモードは定義のもの)。
        /// </summary>
        public void SaveReportGrammar(DbCommand command, int repTopId, int defTopId, List<AmiVoiceMoveData> moveList, DateTime now, string userId)
        {
            AmiVoiceInfoData def = GetGrammarData(defTopId);
            SaveGrammar(command, TOP_TYPE_REP, repTopId, def.NumericReadingMode, def.ZeroReadingMode, moveList, now, userId, Environment.MachineName);
        }

        /// <summary>
        /// 帳票定義・帳票の文法をすべて削除します。
        /// </summary>
        /// <param name="defRep">"def" または "rep"</param>
        public void DeleteXAmiVoiceInterface(int topId, DbCommand command, string defRep)
        {
            SetTop(command, defRep == TOP_TYPE_REP ? TOP_TYPE_REP : TOP_TYPE_DEF, topId);
            foreach (string table in new[] { "voice_grammar_move", "voice_grammar_select", "voice_grammar" })
            {
                command.CommandText = "DELETE FROM " + table + " WHERE top_type = :top_type AND top_id = :top_id";
                command.ExecuteNonQuery();
            }
        }

        /// <summary>読み上げモードとクラスター移動の文法を置き換えます(言葉か応答文のあるものだけ)。</summary>
        private void SaveGrammar(DbCommand command, string topType, int topId, int numericReadingMode, int zeroReadingMode,
            List<AmiVoiceMoveData> moveList, DateTime now, string userId, string term)
        {
            DeleteXAmiVoiceInterface(topId, command, topType);
            command.Parameters.Add(DbFactory.CreateParameter("term", term));
            command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
            command.Parameters.Add(DbFactory.CreateParameter("now", now));
            command.Parameters.Add(DbFactory.CreateParameter("numeric_reading_mode", numericReadingMode));
            command.Parameters.Add(DbFactory.CreateParameter("zero_reading_mode", zeroReadingMode));
            command.CommandText = "INSERT INTO voice_grammar (top_type, top_id, numeric_reading_mode, zero_reading_mode, sys_regist_term, sys_regist_user, sys_regist_time,"
                + " sys_update_term, sys_update_user, sys_update_time) VALUES (:top_type, :top_id, :numeric_reading_mode, :zero_reading_mode, :term, :user_id, :now, :term, :user_id, :now)";
            command.ExecuteNonQuery();

            command.CommandText = "INSERT INTO voice_grammar_move (top_type, top_id, sheet_no, cluster_index, voice_value, answer_back, input_answer_back, answer_back_suffix,"
                + " sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)"
                + " VALUES (:top_type, :top_id, :sheet_no, :cluster_index, :voice_value, :answer_back, :input_answer_back, :answer_back_suffix, :term, :user_id, :now, :term, :user_id, :now)";
            foreach (AmiVoiceMoveData data in (moveList ?? new List<AmiVoiceMoveData>()).Where(d => d.ClusterVoiceValues.Count > 0 || !string.IsNullOrEmpty(d.AnswerBack)))
            {
                foreach (string name in new[] { "sheet_no", "cluster_index", "voice_value", "answer_back", "input_answer_back", "answer_back_suffix" })
                    if (command.Parameters.Contains(name)) command.Parameters.RemoveAt(name);
                command.Parameters.Add(DbFactory.CreateParameter("sheet_no", data.SheetNo));
                command.Parameters.Add(DbFactory.CreateParameter("cluster_index", data.ClusterIndex));
                command.Parameters.Add(DbFactory.CreateParameter("voice_value", string.Join(",", data.ClusterVoiceValues)));
                command.Parameters.Add(DbFactory.CreateParameter("answer_back", data.AnswerBack));
                command.Parameters.Add(DbFactory.CreateParameter("input_answer_back", data.IsAnswerBackInputValue ? 1 : 0));
                command.Parameters.Add(DbFactory.CreateParameter("answer_back_suffix", data.AnswerBackSuffix));
                command.ExecuteNonQuery();
            }
        }

        /// <summary>音声入力できるクラスターのクラスター移動の文法(保存した言葉・応答文つき、シート・クラスター順)</summary>
        private List<AmiVoiceMoveData> ReadMoveGrammar(DbCommand command, string topType, int topId, DataTable clusters)
        {
            SetTop(command, topType, topId);
            command.CommandText = "SELECT sheet_no, cluster_index, voice_value, answer_back, input_answer_back, answer_back_suffix FROM voice_grammar_move"
                + " WHERE top_type = :top_type AND top_id = :top_id";
            List<AmiVoiceMoveData> list = clusters.Rows.Cast<DataRow>().Where(row => IsAmiVoiceClusterType(row["cluster_type"].ToString(), null)).Select(ToMoveData).ToList();
            using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
            {
                foreach (DataRow row in dt.Rows)
                {
                    var data = list.FirstOrDefault(d => d.SheetNo == Convert.ToInt32(row["sheet_no"]) && d.ClusterIndex == Convert.ToInt32(row["cluster_index"]));
                    if (data == null) continue;
                    data.ClusterVoiceValue = row["voice_value"].ToString();
                    data.AnswerBack = row["answer_back"].ToString();
                    data.IsAnswerBackInputValue = row["input_answer_back"].ToString() == "1";
                    data.AnswerBackSuffix = row["answer_back_suffix"].ToString();
                }
            }
            list.ForEach(data => data.SplitPostClusterValue());
            return list;
        }

        /// <summary>帳票定義・帳票のクラスター(シート番号、クラスターID、名前、種別、入力パラメータ、位置、非表示)</summary>
        private static DataTable GetClusters(DbCommand command, string topType, int topId)
        {
            SetTop(command, topType, topId);
            command.CommandText = topType == TOP_TYPE_REP
                ? "SELECT s.rep_sheet_no AS sheet_no, c.cluster_id, c.cluster_name, c.cluster_type, c.input_parameter, c.top_position, c.left_position, c.is_hidden"
                    + " FROM rep_sheet s INNER JOIN rep_cluster c ON c.rep_sheet_id = s.rep_sheet_id WHERE s.rep_top_id = :top_id ORDER BY s.rep_sheet_no, c.cluster_id"
                : "SELECT s.def_sheet_no AS sheet_no, c.cluster_id, c.cluster_name, c.cluster_type, c.input_parameter, NULL AS top_position, NULL AS left_position, NULL AS is_hidden"
                    + " FROM def_sheet s INNER JOIN def_cluster c ON c.def_sheet_id = s.def_sheet_id WHERE s.def_top_id = :top_id ORDER BY s.def_sheet_no, c.cluster_id";
            return CommandUtility.GetDataSet(command).Tables[0];
        }

        /// <summary>クラスターの行をクラスター移動の文法(言葉なし)にします。</summary>
        private static AmiVoiceMoveData ToMoveData(DataRow row)
        {
            return new AmiVoiceMoveData
            {
                SheetNo = Convert.ToInt32(row["sheet_no"]),
                ClusterIndex = Convert.ToInt32(row["cluster_id"]),
                ClusterName = row["cluster_name"].ToString(),
                ClusterType = row["cluster_type"].ToString(),
            };
        }

        /// <summary>シートごとに重なる言葉(選択肢の言葉はどのシートとも比べる)を集め、HasError を付けます。</summary>
        private static Dictionary<int, List<string>> GetDuplicates(List<AmiVoiceMoveData> moveList, List<AmiVoiceSelectItemData> selectList)
        {
            Dictionary<int, List<string>> result = new Dictionary<int, List<string>>();
            List<string> selectWords = (selectList ?? new List<AmiVoiceSelectItemData>()).SelectMany(item => item.ClusterVoiceValues).ToList();
            foreach (var sheet in (moveList ?? new List<AmiVoiceMoveData>()).GroupBy(data => data.SheetNo))
            {
                List<string> words = sheet.SelectMany(data => data.ClusterVoiceValues).Concat(selectWords).ToList();
                List<string> duplicates = words.GroupBy(word => word).Where(group => group.Count() > 1).Select(group => group.Key).ToList();
                if (duplicates.Count == 0) continue;
                result.Add(sheet.Key, duplicates);
                foreach (var data in sheet.Where(d => d.ClusterVoiceValues.Any(duplicates.Contains))) data.HasError = true;
                foreach (var item in selectList.Where(i => i.ClusterVoiceValues.Any(duplicates.Contains))) item.HasError = true;
            }
            return result;
        }

        /// <summary>位置(文字列の数値)</summary>
        private static double Position(object value)
        {
            double position;
            return double.TryParse(value?.ToString(), out position) ? position : 0;
        }

        /// <summary>パラメータを top_type・top_id だけにします。</summary>
        private static void SetTop(DbCommand command, string topType, int topId)
        {
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("top_type", topType));
            command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
        }
    }
}
