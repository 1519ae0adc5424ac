using System;

namespace ConMasManager.Models
{
    /// <summary>
    /// Progress state for a long-running batch job. ProcessedCount is counted against TotalCount
    /// until Finished is set.
    /// </summary>
    [Serializable]
    public class ProcessingModalModel
    {
        /// <summary>
        /// 処理件数
        /// </summary>
        public int ProcessedCount { get; set; }

        /// <summary>
        /// 全件数
        /// </summary>
        public int TotalCount { get; set; }

        /// <summary>
        /// 指定した処理が終了したかどうか
        /// </summary>
        public bool Finished { get; set; }
    }
}
