namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// テンプレートKeyID
    /// </summary>
    public enum TemplateKey
    {

        /// <summary>
        /// 申請通知
        /// </summary>
        Apply = 0,

        /// <summary>
        /// 差し戻し通知
        /// </summary>
        Remand = 1,

        /// <summary>
        /// 承認通知
        /// </summary>
        Approve = 2,

        /// <summary>
        /// 修正依頼通知
        /// </summary>
        Edit = 3,

        /// <summary>
        /// 作業完了通知
        /// </summary>
        Complete = 4,

        /// <summary>
        /// 変更確定完了通知
        /// </summary>
        Change = 5,

        /// <summary>
        /// 締処理申請通知
        /// </summary>
        Terminal = 6,

        /// <summary>
        /// 終了（一次）承認完了通知
        /// </summary>
        TerminalApprove = 7,

        /// <summary>
        /// 積算項目申請通知
        /// </summary>
        DefApply = 8,

        /// <summary>
        /// 積算項目差し戻し通知
        /// </summary>
        DefRemand = 9,

        /// <summary>
        /// 積算項目承認通知
        /// </summary>
        DefApprove = 10,

        /// <summary>
        /// スケジュール通知
        /// </summary>
        Schedule = 11
    }

}
