using System;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// MotionBoard Cloud への送信ログ(1帳票の送信ごと)
    /// </summary>
    [Serializable]
    public class ConmasMbcloudSendLog
    {
        public long LogId { get; set; }
        /// <summary>状態(成功、失敗、再送待ち)</summary>
        public int Status { get; set; }
        public int RepTopId { get; set; }
        public string RepTopName { get; set; }
        /// <summary>送信先のデータソース</summary>
        public string ViewName { get; set; }
        public string ErrorMessage { get; set; }
        public string SysUpdateUser { get; set; }
        public DateTime? SysUpdateTime { get; set; }
    }
}
