/*
 * Form model for deleting old custom master records: which type to target, how many days old a
 * record must be, and how many records the deletion touched. The constructor fills in defaults, so
 * a fresh form targets "all" types at 365 days, and the result starts at "not run".
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ConMasManager.Models
{
    /// <summary>
    /// 削除対象世代管理のモデル
    /// </summary>
    [Serializable]
    public class CustomMasterMaintenanceModel : SystemModel
    {
        /// <summary>削除対象タイプ初期値 - すべて</summary>
        protected const String INIT_DEL_TYPE = "all";

        /// <summary>削除対象経過日数初期値 - 365日</summary>
        protected const Int32 INIT_DEL_DAYS = 365;

        /// <summary>削除実行結果初期値 - 未削除</summary>
        public const Int32 INIT_DEL_RESULT = -1;

        /// <summary>
        /// 削除対象カスタムマスタタイプ
        /// </summary>
        public String DeleteType { get; set; }
        /// <summary>
        /// 削除対象経過日数
        /// </summary>
        [Range(1, 999)]
        public Int32 DeleteDays { get; set; }
        /// <summary>
        /// カスタムマスタ削除更新件数
        /// </summary>
        public Int32 DeleteResult { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CustomMasterMaintenanceModel()
        {
            this.DeleteType = CustomMasterMaintenanceModel.INIT_DEL_TYPE;
            this.DeleteDays = CustomMasterMaintenanceModel.INIT_DEL_DAYS;
            // DeleteResult starts at -1 rather than 0, so "not yet run" can be told apart from
            // "ran and changed nothing". DeleteDays must stay within 1 to 999 to pass the Range
            // check.
            this.DeleteResult = CustomMasterMaintenanceModel.INIT_DEL_RESULT;
        }
    }
}
