namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 共通定数
    /// </summary>
    public static class Consts
    {
        /// <summary>SQLのnullリテラル</summary>
        public const string STRING_NULL = "null";
    }
}
