using System;

namespace ConMasManager.Models
{
    /// <summary>
    /// CSV出力の検索条件
    /// </summary>
    [Serializable]
    public class searchData
    {
        /// <summary>編集参照状態の選択リスト</summary>
        public SelectListEx EditReferStatusList { get; set; }
    }
}
