using System;
using System.ComponentModel.DataAnnotations;
using System.Web;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;

namespace ConMasManager.Models
{
    /// <summary>
    /// 生成帳票ひな形 クラスタ情報クラス
    /// </summary>
    [Serializable]
    public class AutoGenerateTempleteCluster
    {
        /// <summary>
        /// 定義帳票ID取得または設定
        /// </summary>
        public string DefTopId { get; set; }
        /// <summary>
        /// 定義シートID取得または設定
        /// </summary>
        public string DefSheetId { get; set; }

        /// <summary>
        /// クラスタID取得または設定
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "cluster_id")]
        public string ClusterId { get; set; }

        /// <summary>
        /// クラスタ名取得または設定
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "cluster_name")]
        public string ClusterName { get; set; }

        /// <summary>
        /// 入力値取得または設定
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "input_value")]
        public string InputValue { get; set; }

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
    }

}
