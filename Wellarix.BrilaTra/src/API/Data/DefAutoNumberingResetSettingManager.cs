using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// 自動採番のリセット設定(def_auto_numbering_reset_setting)のテーブルアクセスです。
    /// </summary>
    public static class DefAutoNumberingResetSettingManager
    {
        /// <summary>
        /// 連番設定の行をロックします(呼出し元のトランザクションの終わりまで)。
        /// 定期リセット(Common.AutoNumbering.Reset)と同じ行を取るので、手動リセットと定期リセットが重なりません。
        /// </summary>
        public static void RowLock(ConnectionManager connectionManager, int defTopOrg, int autoNumberingRevNo)
        {
            using (var dbCommand = DbFactory.CreateCommand())
            {
                dbCommand.Connection = connectionManager.GetConnection();
                dbCommand.CommandText = "SELECT next_reset_time FROM def_auto_numbering_reset_setting WHERE def_top_org = :def_top_org AND auto_numbering_rev_no = :rev_no FOR UPDATE";
                dbCommand.Parameters.Add(DbFactory.CreateParameter("def_top_org", defTopOrg));
                dbCommand.Parameters.Add(DbFactory.CreateParameter("rev_no", autoNumberingRevNo));
                dbCommand.ExecuteNonQuery();
            }
        }
    }
}
