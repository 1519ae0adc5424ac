using System;

namespace Wellarix.BrilaTra.API.Data.Sequence
{
    /// <summary>
    /// シーケンスの状態(SELECT last_value, is_called FROM シーケンス)です。
    /// IsCalled が false のときは、次の nextval が LastValue を返します(リセット直後など)。
    /// </summary>
    [Serializable]
    public class SequenceProperty
    {
        public string SequenceName { get; set; }
        public long LastValue { get; set; }
        public bool IsCalled { get; set; }
    }
}
