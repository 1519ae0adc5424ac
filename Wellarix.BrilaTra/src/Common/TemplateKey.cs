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
        Schedule = 11,

        /// <summary>
        /// テスト通知(Webhook 設定画面のテスト送信)
        /// </summary>
        TestNotification = 12,

        // 呼び出し元(管理サイト)での別名。値は上の種別と同じです。
        申請 = Apply, APPLY = Apply, ApplyDirect = Apply, CreateCluster = Apply, WorkFlowApply = Apply, SelectDirectNotification = Apply,
        差戻 = Remand, REMAND = Remand, RemandDirect = Remand, RemandCluster = Remand, WorkFlowRemand = Remand, SectionNg = Remand,
        ApproveClusterCancel = Remand, ConMasRedoSendMail = Remand,
        承認 = Approve, APPROVAL = Approve, ApproveDirect = Approve, ApproveCluster = Approve, WorkFlowApprove = Approve, SectionOk = Approve,
        Direct = Edit, DemandEntry = Edit, DefEdit = Edit,
        ReportComplete = Complete, rep_complete = Complete, AllOk = Complete, CompleteDirect = Complete, DefComplete = Complete, Verification = Complete,
        変更 = Change, CHANGE = Change, ChangeDirect = Change, ChangeCluster = Change, WorkFlowChange = Change,
        DefApproveAsking = DefApply,
        DefApprovalRejection = DefRemand,
    }

}
