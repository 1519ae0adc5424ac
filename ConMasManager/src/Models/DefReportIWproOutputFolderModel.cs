/*
 * Serializable model for sending report output to a folder chosen by the user, identified by
 * office and cabinet IDs, with the files to output, an attribute template choice and its custom
 * attribute values. The companion class holds one custom attribute as id, name, type and value
 * strings. The constructor sets the initial state, so a new model starts with empty collections
 * rather than nulls.
 */
using System;
using System.Collections.Generic;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Common.Linkage;

namespace ConMasManager.Models
{
    /// <summary>
    /// iWorks連係-出力フォルダ連係情報（出力フォルダを任意に指定）
    /// </summary>
    [Serializable]
    public class DefReportIWproOutputFolderModel : DefReportExternalOutputFolderModel
    {
        /// <summary>
        /// オフィスID
        /// </summary>
        public string OfficeId { get; set; }

        /// <summary>
        /// キャビネットID
        /// </summary>
        public string CabinetId { get; set; }

        /// <summary>
        /// 出力するファイルの情報
        /// </summary>
        public List<IWproOutputFileData> FileDataList { get; set; }

        /// <summary>
        /// 属性テンプレートID
        /// </summary>
        public string AttributeTemplateId { get; set; }

        /// <summary>
        /// 属性テンプレート名
        /// </summary>
        public string AttributeTemplateName { get; set; }

        /// <summary>
        /// 属性テンプレート選択リスト
        /// </summary>
        public SelectListEx AttributeTemplateList { get; set; }

        /// <summary>
        /// カスタム属性の一覧
        /// </summary>
        public IList<IWproOutputCustomAttribute> CustomAttributeList { get; set; }

        /// <summary>
        /// Gives every collection property an empty, non-null value, and sets the inherited folder
        /// selection mode.
        /// </summary>
        public DefReportIWproOutputFolderModel()
        {
            FileDataList = new List<IWproOutputFileData>();
            // The template choice list starts with no items, so a dropdown bound to it shows no
            // entries until the list is filled.
            AttributeTemplateList = new SelectListEx(new List<SelectListExItem>());
            CustomAttributeList = new List<IWproOutputCustomAttribute>();
            // Sets the default folder selection mode to a new folder path. A caller or model
            // binding can overwrite this after construction.
            FolderSelectType = ExternalOutputConstants.OutputFolderSelectType.NewFolderPath;
        }
    }

    /// <summary>
    /// iWproカスタム属性情報モデル（カスタム属性の登録内容を保持するためのモデルクラス）
    /// </summary>
    [Serializable]
    public class IWproOutputCustomAttribute
    {
        /// <summary>
        /// カスタム属性ID
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// カスタム属性名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 制御タイプ
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// カスタム属性値
        /// </summary>
        public string Value { get; set; }
    }

}
