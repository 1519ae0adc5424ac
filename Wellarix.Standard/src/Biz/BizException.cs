namespace Wellarix.Standard.Biz
{
    /// <summary>BIZ処理に関する例外クラス。</summary>
    public class BizException : Util.BaseException
    {
        /// <remarks>
        ///	オブジェクトのインスタンスを作成する。
        /// </remarks>
        public BizException()
        { }
        /// <remarks>
        ///	オブジェクトのインスタンスを作成する。
        /// </remarks>
        /// <param name="message"> 例外エラーメッセージ</param>
        public BizException(string message) : base(message)
        { }
    }
}
