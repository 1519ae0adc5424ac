/*
 * Holds one sheet of a generated form template as a serializable data object, placed in the middle
 * of a three-level tree: a form-level object holds a list of these sheets, and each sheet holds
 * its own list of cluster entries. The identifiers tie the sheet back to its definition form and
 * definition sheet. The sheet number is kept as a string, like every other value here. Display
 * attributes on the visible fields resolve their labels from the IRResource resource keys, so
 * editing a key changes the caption shown for that field. The two definition identifiers carry no
 * Display attribute and so have no resource label.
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
    /// 生成帳票ひな形 シート情報クラス
    /// </summary>
    [Serializable]
    public class AutoGenerateTempleteSheet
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
        /// 定義シート番号取得または設定
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "def_sheet_no")]
        public string DefSheetNo { get; set; }

        /// <summary>
        /// 定義シート名取得または設定
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "def_sheet_name")]
        public string DefSheetName { get; set; }

        /// <summary>
        /// 実績シート名取得または設定
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "rep_sheet_name")]
        public string RepSheetName { get; set; }

        /// <summary>
        /// 備考値１取得または設定
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks1")]
        public string RemarksValue1 { get; set; }

        /// <summary>
        /// 備考値２取得または設定
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks2")]
        public string RemarksValue2 { get; set; }

        /// <summary>
        /// 備考値３取得または設定
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks3")]
        public string RemarksValue3 { get; set; }

        /// <summary>
        /// 備考値４取得または設定
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks4")]
        public string RemarksValue4 { get; set; }

        /// <summary>
        /// 備考値５取得または設定
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks5")]
        public string RemarksValue5 { get; set; }

        /// <summary>
        /// 備考値６取得または設定
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks6")]
        public string RemarksValue6 { get; set; }

        /// <summary>
        /// 備考値７取得または設定
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks7")]
        public string RemarksValue7 { get; set; }

        /// <summary>
        /// 備考値８取得または設定
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks8")]
        public string RemarksValue8 { get; set; }

        /// <summary>
        /// 備考値９取得または設定
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks9")]
        public string RemarksValue9 { get; set; }

        /// <summary>
        /// 備考値１０取得または設定
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "sheet_remarks10")]
        public string RemarksValue10 { get; set; }

        /// <summary>
        /// クラスタリスト取得または設定
        /// </summary>
        public List<AutoGenerateTempleteCluster> Clusters { get; set; }

        /// <summary>
        /// クラスタリスト初期化
        /// </summary>
        public AutoGenerateTempleteSheet()
        {
            // The list starts empty rather than null, so code that builds a template can call
            // Clusters.Add right after construction. The setter is public, though, so a caller can
            // still replace the list, including with null.
            this.Clusters = new List<AutoGenerateTempleteCluster>();
        }
    }
}
