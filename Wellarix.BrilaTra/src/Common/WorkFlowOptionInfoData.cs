using System;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// ワークフローオプションのライセンス情報です(管理画面のライセンス・ユーザー一覧)。
    /// </summary>
    [Serializable]
    public class WorkFlowOptionInfoData : IWorkFlowOption
    {
        /// <summary>ワークフローのライセンスがあるか</summary>
        public bool IsWorkFlowLicense { get; set; }
    }
}
