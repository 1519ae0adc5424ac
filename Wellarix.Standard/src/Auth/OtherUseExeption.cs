namespace Wellarix.Standard.Auth
{
    /// <summary>他ユーザー使用中に関す例外。</summary>
    public class OtherUseExeption : Util.BaseException
    {
        /// <summary>オブジェクトのインスタンスを作成する。</summary>
        public OtherUseExeption()
        { }
        /// <summary>オブジェクトのインスタンスを作成する。</summary>
        /// <param name="message">他ユーザー使用中エラーメッセージ</param>
        public OtherUseExeption(string message) : base(message)
        { }
    }
}
