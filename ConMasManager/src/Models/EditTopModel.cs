/*
 * Extends ModelBase with navigation values for stepping through tops in a detail view: next and
 * previous top ids, the detail top count and the current index. All four are strings, so any
 * numeric use needs parsing first.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;

namespace ConMasManager.Models
{
    [Serializable]
    public class EditTopModel : ModelBase
    {
        /// <summary>
        /// 次へ情報
        /// </summary>
        public string NextTopId { get; set; }

        /// <summary>
        /// 前へ情報
        /// </summary>
        public string PrevTopId { get; set; }

        /// <summary>
        /// 詳細のトップ数
        /// </summary>
        public string DetaillsTopSize { get; set; }

        /// <summary>
        /// 詳細のインデックス
        /// </summary>
        public string DetaillsIndex { get; set; }
    }
}
