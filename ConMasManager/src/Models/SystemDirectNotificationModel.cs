using Wellarix.BrilaTra.Common;
using System;

namespace ConMasManager.Models
{
    /// <summary>
    /// Direct連携通知設定のモデル
    /// </summary>
    [Serializable]
    public class SystemDirectNotificationModel
    {
        /// <summary>Direct通知設定</summary>
        public Notification notification { get; set; }
    }
}
