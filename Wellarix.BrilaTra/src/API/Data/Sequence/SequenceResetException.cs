using System;

namespace Wellarix.BrilaTra.API.Data.Sequence
{
    /// <summary>
    /// 連番のリセットに失敗したときの例外です。
    /// </summary>
    [Serializable]
    public class SequenceResetException : Exception
    {
        public SequenceResetException(string message) : base(message)
        {
        }
    }
}
