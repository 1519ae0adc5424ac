using System.ComponentModel.DataAnnotations;

namespace ConMasManager.Models
{
    /// <summary>
    /// 「ログ削除」画面のモデル。
    /// </summary>
    [System.Serializable]
    public class DeleteOperationLogModel : SystemModel
    {
        /// <summary>
        /// 初期状態としての削除期間（日齢）の規定値（365: 1年）
        /// </summary>
        protected const int INIT_DEL_DAYS = 365;

        /// <summary>
        /// 初期状態としての削除設定年数を示す値（-1: 未設定）
        /// </summary>
        public const int INIT_DEL_RESULT = -1;

        /// <summary>
        /// 削除期間（日齢）
        /// </summary>
        [Range(0, 999)]
        public int DeleteDays { get; set; }

        /// <summary>
        /// 削除設定年数
        /// </summary>
        public int DeleteResult { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DeleteOperationLogModel()
        {
            // モデルクラスでの初期値設定
            this.DeleteDays = INIT_DEL_DAYS;
            // A DeleteResult of -1 means no deletion result has been set yet. DeleteDays starts at
            // 365 and has to stay within the validated range of 0 to 999.
            this.DeleteResult = INIT_DEL_RESULT;
        }
    }

    /// <summary>
    /// 「定義書ログ削除」画面のモデル。
    /// </summary>
    [System.Serializable]
    public class DeleteDefinitionFormOperationLogModel : DeleteOperationLogModel
    {
    }

    /// <summary>
    /// 「帳票ログ削除」画面のモデル。
    /// </summary>
    [System.Serializable]
    public class DeleteInputReportOperationLogModel : DeleteOperationLogModel
    {
    }
}
