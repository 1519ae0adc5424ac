namespace Wellarix.Standard.Auth
{
    /// <summary>トークン情報不正に関す例外。</summary>
    public class NoTokenExeption : Util.BaseException
    {
        /// <summary>オブジェクトのインスタンスを作成する。</summary>
        public NoTokenExeption()
        { }
        /// <summary>オブジェクトのインスタンスを作成する。</summary>
        /// <param name="message">トークン情報不正エラーメッセージ</param>
        public NoTokenExeption(string message) : base(message)
        { }
    }
}
