using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// rep_top_option のテーブルアクセスです。
    /// </summary>
    public static class RepTopOptionManager
    {
        /// <summary>
        /// オプション行を登録します。戻り値は登録件数です。
        /// </summary>
        public static int Insert(ConnectionManager connectionManager, RepTopOption option)
        {
            return TopOptionWriter.Insert(connectionManager, "rep_top_option", "rep_top_id", option.RepTopId, option.PdfFontsizeDeduction,
                option.SysRegistTerm, option.SysRegistUser, option.SysRegistTime, option.SysUpdateTerm, option.SysUpdateUser, option.SysUpdateTime);
        }
    }
}
