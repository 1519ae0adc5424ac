namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// 報告書の編集状態(rep_top.edit_status)のうち、管理サイトの一括承認・差戻しで指定する値
    /// </summary>
    public enum RepTopEditStatus
    {
        /// <summary>差戻し</summary>
        INPUT_REP_REMAND = 3,
        /// <summary>承認(完了)</summary>
        INPUT_REP_APPROVED = 4,
    }
}
