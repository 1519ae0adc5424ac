namespace Wellarix.Standard.Auth
{
    /// <summary>毎日集計実行中に関す例外。</summary>
    public class DdDataRunTimeException : Util.BaseException
    {
        /// <summary>オブジェクトのインスタンスを作成する。</summary>
        public DdDataRunTimeException()
        { }
        /// <summary>オブジェクトのインスタンスを作成する。</summary>
        /// <param name="message">毎日集計実行中エラーメッセージ</param>
        public DdDataRunTimeException(string message)
            : base(message)
        { }
    }
}
