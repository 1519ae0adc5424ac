using System;
using System.Data;
using System.Data.Common;

using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// def_top_option のテーブルアクセスです。
    /// </summary>
    public static class DefTopOptionManager
    {
        /// <summary>
        /// 定義トップ ID のオプション行があるかを返します。
        /// </summary>
        public static bool Exists(ConnectionManager connectionManager, int defTopId)
        {
            return Find(connectionManager, defTopId) != null;
        }

        /// <summary>
        /// 定義トップ ID のオプション行を取得します。無い場合は null です。
        /// </summary>
        public static DefTopOption Find(ConnectionManager connectionManager, int defTopId)
        {
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = connectionManager.GetConnection();
                cmd.CommandText = "SELECT * FROM def_top_option WHERE def_top_id = :def_top_id";
                cmd.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
                using (DataTable dt = cmd.GetDataSet().Tables[0])
                {
                    if (dt.Rows.Count == 0) return null;
                    DataRow row = dt.Rows[0];
                    return new DefTopOption
                    {
                        DefTopId = row.Field<int>("def_top_id"),
                        PdfFontsizeDeduction = row.Field<int?>("pdf_fontsize_deduction"),
                        SysRegistTerm = row.Field<string>("sys_regist_term"),
                        SysRegistUser = row.Field<string>("sys_regist_user"),
                        SysRegistTime = row.Field<DateTime?>("sys_regist_time"),
                        SysUpdateTerm = row.Field<string>("sys_update_term"),
                        SysUpdateUser = row.Field<string>("sys_update_user"),
                        SysUpdateTime = row.Field<DateTime?>("sys_update_time")
                    };
                }
            }
        }

        /// <summary>
        /// オプション行を登録します。戻り値は登録件数です。
        /// </summary>
        public static int Insert(ConnectionManager connectionManager, DefTopOption option)
        {
            return TopOptionWriter.Insert(connectionManager, "def_top_option", "def_top_id", option.DefTopId, option.PdfFontsizeDeduction,
                option.SysRegistTerm, option.SysRegistUser, option.SysRegistTime, option.SysUpdateTerm, option.SysUpdateUser, option.SysUpdateTime);
        }
    }

    /// <summary>
    /// def_top_option / rep_top_option 共通の登録処理です。
    /// </summary>
    internal static class TopOptionWriter
    {
        internal static int Insert(ConnectionManager connectionManager, string table, string keyName, int key, int? pdfFontsizeDeduction,
            string registTerm, string registUser, DateTime? registTime, string updateTerm, string updateUser, DateTime? updateTime)
        {
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = connectionManager.GetConnection();
                cmd.CommandText = $"INSERT INTO {table} ({keyName}, pdf_fontsize_deduction, sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)"
                    + " VALUES (:key, :pdf_fontsize_deduction, :sys_regist_term, :sys_regist_user, :sys_regist_time, :sys_update_term, :sys_update_user, :sys_update_time)";
                cmd.Parameters.Add(DbFactory.CreateParameter("key", key));
                cmd.Parameters.Add(DbFactory.CreateParameter("pdf_fontsize_deduction", pdfFontsizeDeduction));
                cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", registTerm));
                cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", registUser));
                cmd.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", registTime));
                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", updateTerm));
                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", updateUser));
                cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", updateTime));
                return cmd.ExecuteNonQuery();
            }
        }
    }
}
