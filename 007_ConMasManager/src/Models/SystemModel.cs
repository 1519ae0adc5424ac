using System;

namespace ConMasManager.Models
{
    /// <summary>
    /// システム管理画面モデルの基底（表示中の管理メニュー）
    /// </summary>
    [Serializable]
    public class SystemModel
    {
        /// <summary>管理メニュー</summary>
        public enum Manage
        {
            user,
            group,
            term,
            com,
            mail,
            upload,
            license,
            task,
            webhook,
            userDirect,
            edgeOCR
        }

        /// <summary>表示中の管理メニュー</summary>
        public Manage mode { get; set; }
    }
}
