using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Xml.Linq;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Biz;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// AmiVoice 音声入力の文法。
    /// 帳票定義ごとの読み上げ設定(voice_grammar)とクラスター移動の文法(voice_grammar_move)、共通コマンドの文法(voice_common_grammar)。
    /// 定義 XML の top/numericReadingMode・top/zeroReadingMode と sheets/sheet/grammars/cluster
    /// (sheetNo, clusterId, words, answerBack, inputAnswerback, answerBackSuffix) から登録し、端末へ同じ形で返します。
    /// </summary>
    public partial class AmiVoice : BaseBiz
    {
        private const string TOP_TYPE_DEF = "def";

        public AmiVoice()
        {
        }

        public AmiVoice(ConnectionManager cm)
        {
            Initialize(cm);
        }

        /// <summary>
        /// 帳票定義(defTopId)の文法を返します。
        /// </summary>
        public XElement GetVoiceGrammarXML(ConMasPage page)
        {
            int defTopId;
            if (!int.TryParse(page.Request.Params["defTopId"], out defTopId))
                return CommonErrorGenerator.GenerateError(CommonConst.STT_INVALID_PARAMETER, "defTopId");

            XElement xGrammar = new XElement("grammar", new XElement("defTopId", defTopId));
            using (DbCommand command = CreateCommand())
            {
                command.Parameters.Add(DbFactory.CreateParameter("top_type", TOP_TYPE_DEF));
                command.Parameters.Add(DbFactory.CreateParameter("top_id", defTopId));
                command.CommandText = "SELECT numeric_reading_mode, zero_reading_mode FROM voice_grammar WHERE top_type = :top_type AND top_id = :top_id";
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    xGrammar.Add(new XElement("numericReadingMode", dt.Rows.Count > 0 ? dt.Rows[0]["numeric_reading_mode"] : 0));
                    xGrammar.Add(new XElement("zeroReadingMode", dt.Rows.Count > 0 ? dt.Rows[0]["zero_reading_mode"] : 0));
                }
                command.CommandText = "SELECT sheet_no, cluster_index, voice_value, answer_back, input_answer_back, answer_back_suffix FROM voice_grammar_move" +
                                      " WHERE top_type = :top_type AND top_id = :top_id ORDER BY sheet_no, cluster_index";
                XElement xGrammars = new XElement("grammars");
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                    foreach (DataRow dr in dt.Rows)
                        xGrammars.Add(new XElement("cluster",
                            new XElement("sheetNo", dr["sheet_no"]),
                            new XElement("clusterId", dr["cluster_index"]),
                            new XElement("words", dr["voice_value"]),
                            new XElement("answerBack", dr["answer_back"]),
                            new XElement("inputAnswerback", dr["input_answer_back"]),
                            new XElement("answerBackSuffix", dr["answer_back_suffix"])));
                xGrammar.Add(xGrammars);
            }
            XElement result = CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0000_NO_ERROR);
            result.Add(xGrammar);
            return result;
        }

        /// <summary>
        /// 共通コマンド(ok, cancel, retry, undo, redo)の文法を返します。
        /// </summary>
        public XElement GetVoiceCommonGrammarXML(ConMasPage page)
        {
            XElement xCommons = new XElement("commonGrammars");
            using (DbCommand command = CreateCommand())
            {
                command.CommandText = "SELECT common_key, voice_value, answer_back FROM voice_common_grammar ORDER BY display_number";
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                    foreach (DataRow dr in dt.Rows)
                        xCommons.Add(new XElement("commonGrammar",
                            new XElement("key", dr["common_key"]),
                            new XElement("words", dr["voice_value"]),
                            new XElement("answerBack", dr["answer_back"])));
            }
            XElement result = CommonErrorGenerator.GenerateError(CommonErrorGenerator.ErrorNum.M0000_NO_ERROR);
            result.Add(xCommons);
            return result;
        }

        /// <summary>
        /// 登録する帳票定義の XML(top/defTopId は採番後)から文法を保存します。command は登録のトランザクション内のものです。
        /// </summary>
        public void SaveGrammarFromXConMas(XElement xInputReport, DbCommand command, DateTime now, string userId, string term)
        {
            XElement xTop = xInputReport.Element("top");
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("top_type", TOP_TYPE_DEF));
            command.Parameters.Add(DbFactory.CreateParameter("top_id", int.Parse(xTop.Element("defTopId").Value)));
            command.Parameters.Add(DbFactory.CreateParameter("now", now));
            command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
            command.Parameters.Add(DbFactory.CreateParameter("term", term));
            command.CommandText = "DELETE FROM voice_grammar_move WHERE top_type = :top_type AND top_id = :top_id";
            command.ExecuteNonQuery();
            command.CommandText = "DELETE FROM voice_grammar WHERE top_type = :top_type AND top_id = :top_id";
            command.ExecuteNonQuery();

            command.CommandText = "INSERT INTO voice_grammar (top_type, top_id, numeric_reading_mode, zero_reading_mode, sys_regist_term, sys_regist_user, sys_regist_time," +
                                  " sys_update_term, sys_update_user, sys_update_time)" +
                                  " VALUES (:top_type, :top_id, :numeric_reading_mode, :zero_reading_mode, :term, :user_id, :now, :term, :user_id, :now)";
            command.Parameters.Add(DbFactory.CreateParameter("numeric_reading_mode", IntValue(xTop.Element("numericReadingMode"))));
            command.Parameters.Add(DbFactory.CreateParameter("zero_reading_mode", IntValue(xTop.Element("zeroReadingMode"))));
            command.ExecuteNonQuery();

            command.CommandText = "INSERT INTO voice_grammar_move (top_type, top_id, sheet_no, cluster_index, voice_value, answer_back, input_answer_back, answer_back_suffix," +
                                  " sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)" +
                                  " VALUES (:top_type, :top_id, :sheet_no, :cluster_index, :voice_value, :answer_back, :input_answer_back, :answer_back_suffix," +
                                  " :term, :user_id, :now, :term, :user_id, :now)";
            var grammars = xTop.Element("sheets").Elements("sheet").Elements("grammars").Elements("cluster")
                .Where(x => x.Element("sheetNo") != null && x.Element("clusterId") != null);
            foreach (XElement xGrammar in grammars)
            {
                foreach (string name in new[] { "sheet_no", "cluster_index", "voice_value", "answer_back", "input_answer_back", "answer_back_suffix" })
                    if (command.Parameters.Contains(name)) command.Parameters.RemoveAt(name);
                command.Parameters.Add(DbFactory.CreateParameter("sheet_no", int.Parse(xGrammar.Element("sheetNo").Value)));
                command.Parameters.Add(DbFactory.CreateParameter("cluster_index", int.Parse(xGrammar.Element("clusterId").Value)));
                command.Parameters.Add(DbFactory.CreateParameter("voice_value", (string)xGrammar.Element("words")));
                command.Parameters.Add(DbFactory.CreateParameter("answer_back", (string)xGrammar.Element("answerBack")));
                command.Parameters.Add(DbFactory.CreateParameter("input_answer_back", IntValue(xGrammar.Element("inputAnswerback"))));
                command.Parameters.Add(DbFactory.CreateParameter("answer_back_suffix", (string)xGrammar.Element("answerBackSuffix")));
                command.ExecuteNonQuery();
            }
        }

        private static int IntValue(XElement element)
        {
            int value;
            return element != null && int.TryParse(element.Value, out value) ? value : 0;
        }

        private DbCommand CreateCommand()
        {
            DbCommand command = DbFactory.CreateCommand();
            command.Connection = ConnectionManager.GetConnection();
            if (command.Connection.State != ConnectionState.Open) command.Connection.Open();
            return command;
        }
    }
}
