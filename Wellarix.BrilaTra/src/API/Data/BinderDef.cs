using Wellarix.Standard;
using System;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// <see cref="BinderDefManager.Overwrite(Standard.Db.DataAccessor, System.Collections.Generic.IEnumerable{BinderDef}, string, string, DateTime)"/>でupdate_warning_flg（＝警告メッセージ有りの表示フラグ）を除く
    /// </summary>
    [Serializable]
    public class BinderDef
    {
        public int BinderDefId { get; set; }

        public string BinderName { get; set; }

        public int BinderType { get; set; }

        public int EditStatusType { get; set; }

        public int WarningFlg { get; set; }

        public string BinderCreateCondition;

        /// <summary>
        /// 登録端末IDです。
        /// </summary>
        public string SysRegistTerm { get; set; }

        /// <summary>
        /// 登録者IDです。
        /// </summary>
        public string SysRegistUser { get; set; }

        /// <summary>
        /// 登録日時です。
        /// </summary>
        public DateTime? SysRegistTime { get; set; }

        /// <summary>
        /// 更新端末IDです。
        /// </summary>
        public string SysUpdateTerm { get; set; }

        /// <summary>
        /// 更新者IDです。
        /// </summary>
        public string SysUpdateUser { get; set; }

        /// <summary>
        /// 更新日時です。
        /// </summary>
        public DateTime? SysUpdateTime { get; set; }

        /// <summary>
        /// 登録者名です。
        /// </summary>
        public string SysRegistUserName { get; set; }
        
        /// <summary>
        /// 更新者名です。
        /// </summary>
        public string SysUpdateUserName { get; set; }
    }
}
