using System;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// 帳票の編集ロック(rep_lock)の1行
    /// </summary>
    public class RepLock
    {
        public int RepTopId { get; set; }
        public string UserId { get; set; }
        public DateTime? SysRegistTime { get; set; }
    }
}
