using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Wellarix.Standard.Db;
using Wellarix.Standard.Util;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 音声入力の共通コマンド(ok, cancel, retry, undo, redo)の文法1件(voice_common_grammar の1行)
    /// </summary>
    [Serializable]
    public class AmiVoiceCommonData
    {
        /// <summary>コマンドのキー</summary>
        public string CommonKey { get; set; }
        /// <summary>表示順</summary>
        public int DisplayNumber { get; set; }
        /// <summary>言葉(カンマ区切り)</summary>
        public string VoiceValue { get; set; }
        /// <summary>応答(読み上げ)文</summary>
        public string AnswerBack { get; set; }
    }

    /// <summary>
    /// 音声入力の共通コマンドの文法(表示順)
    /// </summary>
    [Serializable]
    public class AmiVoiceCommonDataList : List<AmiVoiceCommonData>
    {
    }

    /// <summary>
    /// AmiVoice(ConMasManager のシステム設定: ライセンス、共通コマンドの文法、帳票定義の文法の有無)
    /// </summary>
    public partial class AmiVoice
    {
        /// <summary>AmiVoice のライセンスがあるか(ライセンスファイルの AmiVoice、ファイルが無ければ無し)</summary>
        public bool IsAmiVoiceLicense
        {
            get { return Licence()?.AmiVoice == true; }
        }

        /// <summary>音声入力を使うユーザー(mst_user.amivoice_enable = 1)の数</summary>
        public int AmiVoiceUserUseCount
        {
            get { return CountAmiVoiceUsers(null); }
        }

        /// <summary>
        /// ユーザーに音声入力を使わせても、ライセンスのユーザー数を超えないか。
        /// </summary>
        /// <param name="userId">音声入力を使わせるユーザー</param>
        public bool IsValidUserLicense(string userId)
        {
            int? licensed = Licence()?.AmiVoiceUser;
            return licensed.HasValue && CountAmiVoiceUsers(userId) + 1 <= licensed.Value;
        }

        /// <summary>
        /// 共通コマンドの文法を表示順に返します。
        /// </summary>
        public AmiVoiceCommonDataList GetCommonGrammar()
        {
            AmiVoiceCommonDataList list = new AmiVoiceCommonDataList();
            using (DbCommand command = CreateCommand())
            {
                command.CommandText = "SELECT common_key, display_number, voice_value, answer_back FROM voice_common_grammar ORDER BY display_number";
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                    foreach (DataRow dr in dt.Rows)
                        list.Add(new AmiVoiceCommonData
                        {
                            CommonKey = dr["common_key"].ToString(),
                            DisplayNumber = dr["display_number"] is DBNull ? 0 : Convert.ToInt32(dr["display_number"]),
                            VoiceValue = dr["voice_value"].ToString(),
                            AnswerBack = dr["answer_back"].ToString(),
                        });
            }
            return list;
        }

        /// <summary>
        /// 共通コマンドの言葉と応答文を保存します(キーごと)。
        /// </summary>
        public void SaveCommonGrammar(AmiVoiceCommonDataList list, string userId)
        {
            if (list == null) return;
            using (DbCommand command = CreateCommand())
            {
                command.CommandText = "UPDATE voice_common_grammar SET voice_value = :voice_value, answer_back = :answer_back,"
                    + " sys_update_term = :term, sys_update_user = :user_id, sys_update_time = now() WHERE common_key = :common_key";
                foreach (AmiVoiceCommonData data in list)
                {
                    command.Parameters.Clear();
                    command.Parameters.Add(DbFactory.CreateParameter("voice_value", data.VoiceValue));
                    command.Parameters.Add(DbFactory.CreateParameter("answer_back", data.AnswerBack));
                    command.Parameters.Add(DbFactory.CreateParameter("term", Environment.MachineName));
                    command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                    command.Parameters.Add(DbFactory.CreateParameter("common_key", data.CommonKey));
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// 帳票定義にクラスター移動の文法があるか。
        /// </summary>
        public bool ExistsGrammar(int defTopId)
        {
            using (DbCommand command = CreateCommand())
            {
                command.CommandText = "SELECT COUNT(1) FROM voice_grammar_move WHERE top_type = :top_type AND top_id = :top_id";
                command.Parameters.Add(DbFactory.CreateParameter("top_type", TOP_TYPE_DEF));
                command.Parameters.Add(DbFactory.CreateParameter("top_id", defTopId));
                return Convert.ToInt32(command.ExecuteScalar()) > 0;
            }
        }

        /// <summary>ライセンス(ファイルが無ければ null)</summary>
        private static LicenseManager Licence()
        {
            return LicenseManager.ExistsLisence() ? new LicenseManager() : null;
        }

        /// <summary>音声入力を使うユーザーの数(exceptUserId を除く)</summary>
        private int CountAmiVoiceUsers(string exceptUserId)
        {
            using (DbCommand command = CreateCommand())
            {
                command.CommandText = "SELECT COUNT(1) FROM mst_user WHERE amivoice_enable = 1 AND user_id <> COALESCE(:user_id, '')";
                command.Parameters.Add(DbFactory.CreateParameter("user_id", exceptUserId));
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }
    }
}
