/*
 * Holds who locked a record and when: host name, lock time and user ID. The constructor presets an
 * empty host name and an ID of -1, and Date keeps default(DateTime).
 */
using System;

namespace LibConMas.ImageDb
{
    /// <summary>排他制御管理データ属性クラス</summary>
    public class LockInfo
    {
        /// <summary>コンストラクタ</summary>
        public LockInfo()
        {
            this.HostName = (""); // HostName属性の有効文字列を指定
            this.Id = -1; // Id属性の有効値を指定
        }

        /// <summary>PCホスト名</summary>
        public string HostName { get; set; }
        /// <summary>ロック時刻</summary>
        public DateTime Date { get; set; }
        /// <summary>ユーザーID</summary>
        public int Id { get; set; }
    }
}
