using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Util
{
    /// <summary>
    /// ConMasManager のログ・システム設定・帳票編集で使う共通処理
    /// </summary>
    public partial class ConMasUtility
    {
        /// <summary>
        /// 表示するユーザー名を返します(現在のユーザー名、ユーザーが無ければ記録時の名前、それも無ければユーザーID)。
        /// </summary>
        /// <param name="userNameOrg">記録時のユーザー名</param>
        /// <param name="userName">mst_user の現在のユーザー名</param>
        /// <param name="userId">ユーザーID</param>
        public static string GetUserNameDisplay(string userNameOrg, string userName, string userId)
        {
            if (!string.IsNullOrEmpty(userName)) return userName;
            if (!string.IsNullOrEmpty(userNameOrg)) return userNameOrg;
            return userId;
        }

        /// <summary>
        /// 1つのメッセージを最初の項目に、残りの項目には空のメッセージを付けたエラー一覧(key/message)を作成します。
        /// </summary>
        /// <param name="message">メッセージ</param>
        /// <param name="keys">エラーにする項目名</param>
        public static List<Dictionary<string, string>> CreateModelErrorWithOneMessage(string message, params string[] keys)
        {
            List<Dictionary<string, string>> errors = new List<Dictionary<string, string>>();
            for (int i = 0; i < keys.Length; i++)
            {
                errors.Add(new Dictionary<string, string>() { { "key", keys[i] }, { "message", i == 0 ? message : string.Empty } });
            }
            return errors;
        }

        /// <summary>
        /// クラスターの入力パラメータ(input_parameter)を取得します。
        /// </summary>
        /// <param name="command">DbCommand(接続済)</param>
        /// <param name="sheetId">シートID(定義は def_sheet_id、帳票は rep_sheet_id)</param>
        /// <param name="clusterId">クラスターID</param>
        /// <param name="isDef">定義(def_cluster)なら true、帳票(rep_cluster)なら false</param>
        /// <returns>入力パラメータ(無ければ空文字)</returns>
        public static string GetClusterInputParameter(DbCommand command, int sheetId, int clusterId, bool isDef = false)
        {
            string defRep = isDef ? "def" : "rep";
            command.Parameters.Clear();
            command.CommandText = string.Format("SELECT input_parameter FROM {0}_cluster WHERE {0}_sheet_id = :sheet_id AND cluster_id = :cluster_id", defRep);
            command.Parameters.Add(DbFactory.CreateParameter("sheet_id", sheetId));
            command.Parameters.Add(DbFactory.CreateParameter("cluster_id", clusterId));
            object value = command.ExecuteScalar();
            return value == null || value is DBNull ? string.Empty : value.ToString();
        }

        /// <summary>
        /// クラスターの入力パラメータ(input_parameter)を取得します。
        /// </summary>
        public static string GetClusterInputParameter(ConnectionManager cm, int sheetId, int clusterId, bool isDef = false)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                return GetClusterInputParameter(command, sheetId, clusterId, isDef);
            }
        }

        /// <summary>
        /// トップに付いている自動削除ラベル(auto_delete = 1)の mst_label_id を取得します(削除の前に読む)。
        /// </summary>
        /// <param name="command">DbCommand(接続済)</param>
        /// <param name="topId">トップID</param>
        /// <param name="defRep">"def" または "rep"</param>
        public static DataTable GetAttachLabels(DbCommand command, int topId, string defRep)
        {
            string table = defRep == "def" ? "def" : "rep";
            command.Parameters.Clear();
            command.CommandText = string.Format("SELECT l.mst_label_id FROM {0}_label l INNER JOIN mst_label_{0} m ON m.mst_label_id = l.mst_label_id"
                + " WHERE l.{0}_top_id = :top_id AND m.auto_delete = 1", table);
            command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
            return CommandUtility.GetDataSet(command).Tables[0];
        }

        /// <summary>
        /// GetAttachLabels で読んだ自動削除ラベルのうち、もう(削除されていない)トップが付いていないものを、紐づき・権限とともに削除します。
        /// </summary>
        /// <param name="command">DbCommand(接続済)</param>
        /// <param name="attachLabels">GetAttachLabels の結果</param>
        /// <param name="defRep">"def" または "rep"</param>
        /// <param name="excludeDeleted">true なら論理削除されたトップは付いていないものとみなす。false なら紐づき行があれば残す</param>
        public static void DeleteLabelAuto(DbCommand command, DataTable attachLabels, string defRep, bool excludeDeleted = true)
        {
            if (attachLabels == null) return;
            string table = defRep == "def" ? "def" : "rep";
            foreach (DataRow row in attachLabels.Rows)
            {
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("mst_label_id", Convert.ToInt32(row["mst_label_id"])));
                command.CommandText = string.Format("SELECT COUNT(1) FROM {0}_label l INNER JOIN {0}_top t ON t.{0}_top_id = l.{0}_top_id"
                    + " WHERE l.mst_label_id = :mst_label_id" + (excludeDeleted ? " AND t.deleted = 0" : string.Empty), table);
                if (Convert.ToInt32(command.ExecuteScalar()) > 0) continue;

                command.CommandText = string.Format("DELETE FROM {0}_label WHERE mst_label_id = :mst_label_id", table);
                command.ExecuteNonQuery();
                command.CommandText = string.Format("DELETE FROM {0}_label_role WHERE mst_label_id = :mst_label_id", table);
                command.ExecuteNonQuery();
                command.CommandText = string.Format("DELETE FROM mst_label_{0} WHERE mst_label_id = :mst_label_id", table);
                command.ExecuteNonQuery();
            }
        }
    }

    /// <summary>
    /// 管理サイトのモデルを XML シリアライズする拡張メソッド(ConMasUtility.Model2Xml と同じ)
    /// </summary>
    public static class ModelXmlExtensions
    {
        /// <summary>
        /// モデルを XML シリアライズします。
        /// </summary>
        public static System.Xml.Linq.XElement Model2Xml<T>(this T model)
        {
            return ConMasUtility.Model2Xml<T>(model);
        }
    }
}
