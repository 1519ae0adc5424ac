namespace Wellarix.Standard.Auth
{
    /// <summary>セッションに関す例外。</summary>
    public class NoSessionException : Util.BaseException
    {
        /// <summary>オブジェクトのインスタンスを作成する。</summary>
        public NoSessionException()
        { }
        /// <summary>オブジェクトのインスタンスを作成する。</summary>
        /// <param name="message">セッションエラーメッセージ</param>
        public NoSessionException(string message) : base(message)
        { }
    }
}
