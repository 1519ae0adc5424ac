namespace Wellarix.Standard.Auth
{
    /// <summary>認可処理に関する例外。</summary>
    public class AuthFailureException : Util.BaseException
    {
        /// <summary>オブジェクトのインスタンスを作成する。</summary>
        public AuthFailureException()
        { }
        /// <summary>オブジェクトのインスタンスを作成する。</summary>
        /// <param name="message"> 認可エラーメッセージ</param>
        public AuthFailureException(string message) : base(message)
        { }
    }
}
