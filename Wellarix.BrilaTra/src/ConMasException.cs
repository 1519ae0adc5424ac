using System;

namespace Wellarix.BrilaTra
{
    /// <summary>
    /// サーバー業務処理の例外です。
    /// </summary>
    [Serializable]
    public class ConMasException : Exception
    {
        public ConMasException(string message) : base(message)
        {
        }

        public ConMasException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
