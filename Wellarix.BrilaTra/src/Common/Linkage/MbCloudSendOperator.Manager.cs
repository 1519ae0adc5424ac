namespace Wellarix.BrilaTra.Common.Linkage
{
    /// <summary>
    /// 管理サイトからの帳票登録時の MotionBoard Cloud 送信
    /// </summary>
    public partial class MbCloudSendOperator
    {
        /// <summary>
        /// 管理サイトで登録(完了・編集)した帳票のCSVを送ります(SendCsv と同じ)。送った場合 true。
        /// </summary>
        public bool SendCsvFromRepRegist(int repTopId, bool isComplete)
        {
            return SendCsv(repTopId, isComplete);
        }
    }
}
