/*
 * Forms the root of a generated form template as a serializable data object: form-level
 * identifiers, names and ten remark values, plus a list of sheet objects that each carry their own
 * cluster lists. Code that builds or reads a template starts from an instance of this class and
 * walks Sheets, then each sheet's Clusters. Display attributes map each visible field to an
 * IRResource key for its label. Unlike the sheet class, the definition form ID here has a Display
 * label of its own. The remark labels use the same top_remarks keys as the cluster remarks, so
 * both show the same captions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;

namespace ConMasManager.Models
{
    /// <summary>
    /// 生成帳票ひな形 帳票情報クラス
    /// </summary>
    [Serializable]
    public class AutoGenerateTempleteTop
    {
        /// <summary>
        /// 定義帳票ID取得または設定
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "def_top_id")]
        public string DefTopId { get; set; }

        /// <summary>
        /// 定義帳票名称取得または設定
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "def_top_name")]
        public string DefTopName { get; set; }

        /// <summary>
        /// 実績帳票名称取得または設定
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "rep_top_name")]
        public string RepTopName { get; set; }
        /// <summary>
        /// 備考値１取得または設定
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks1")]
        public string RemarksValue1 { get; set; }

        /// <summary>
        /// 備考値２取得または設定
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks2")]
        public string RemarksValue2 { get; set; }

        /// <summary>
        /// 備考値３取得または設定
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks3")]
        public string RemarksValue3 { get; set; }

        /// <summary>
        /// 備考値４取得または設定
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks4")]
        public string RemarksValue4 { get; set; }

        /// <summary>
        /// 備考値５取得または設定
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks5")]
        public string RemarksValue5 { get; set; }

        /// <summary>
        /// 備考値６取得または設定
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks6")]
        public string RemarksValue6 { get; set; }

        /// <summary>
        /// 備考値７取得または設定
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks7")]
        public string RemarksValue7 { get; set; }

        /// <summary>
        /// 備考値８取得または設定
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks8")]
        public string RemarksValue8 { get; set; }

        /// <summary>
        /// 備考値９取得または設定
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks9")]
        public string RemarksValue9 { get; set; }

        /// <summary>
        /// 備考値１０取得または設定
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "top_remarks10")]
        public string RemarksValue10 { get; set; }

        /// <summary>
        /// シートリスト取得または設定
        /// </summary>
        public List<AutoGenerateTempleteSheet> Sheets { get; set; }

        /// <summary>
        /// シートリスト初期化
        /// </summary>
        public AutoGenerateTempleteTop()
        {
            // An empty list, not null, lets sheets be appended and enumerated at once on a new
            // template. The same holds for each sheet's cluster list, so a freshly built tree can
            // be filled level by level without null checks.
            this.Sheets = new List<AutoGenerateTempleteSheet>();
        }
    }

}
