namespace Wellarix.BrilaTra.Util
{
    /// <summary>
    /// ConMasUtilityインターフェース
    /// </summary>
    public interface IConMasUtility
    {
        /// <summary>
        /// 重複ユーザ取得処理
        /// </summary>
        /// <param name="fieldName">項目名</param>
        /// <param name="fieldValue">項目値名</param>
        /// <param name="exceptUserId">除外ユーザID</param>
        /// <returns>ユーザID</returns>
        string GetDuplicateUser(string fieldName, string fieldValue, string exceptUserId);

        /// <summary>
        /// 共通値取得処理
        /// </summary>
        /// <param name="commonKey">共通キー</param>
        /// <param name="commonName">共通名</param>
        /// <param name="locale">言語</param>
        /// <returns>共通値</returns>
        string GetMstCommonValue(string commonKey, string commonName,string locale);
    }
}
