/*
 * Holds the data-upload screen state: the chosen upload kind, file type and character encoding,
 * each paired with the SelectListEx offered for it. It also holds the list of outcome rows
 * produced by an upload. DataInputCommandType names the upload kinds as an enum, while
 * DataInputType itself stays a plain string. DataInputResult is a simple code-and-remark pair
 * gathered into the DataInputResult list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ConMasManager.Models
{
    [Serializable]
    public class SystemDataInputModel : SystemModel
    {
        /// <summary>
        /// Members take implicit values from 0 in declaration order, so RegistGroup is 0 and
        /// RegistUserMeId is 17; inserting a member anywhere but the end renumbers every member
        /// after it.
        /// </summary>
        public enum DataInputCommandType
        {
            /// <summary>グループマスタ</summary>
            RegistGroup,
            /// <summary>ユーザマスタ</summary>
            RegistUser,
            /// <summary>グループ所属マスタ</summary>
            RegistGroupAffiliation,
            /// <summary>定義ラベルマスタ</summary>
            RegistDefenitionLabelMaster,
            /// <summary>帳票ラベルマスタ</summary>
            RegistReportLabelMaster,
            /// <summary>端末マスタ</summary>
            RegistTerminal,
            /// <summary>システム共通マスタ</summary>
            RegistCommon,
            /// <summary>入力ラベルマスタ</summary>
            RegistDefenitionLabel,
            /// <summary>帳票ラベル定義マスタ</summary>
            RegistReportLabelDefenition,
            /// <summary>帳票ラベルマスタ</summary>
            RegistReportLabel,
            /// <summary>定義参照マスタ</summary>
            RegistDefenitionReference,
            /// <summary>帳票参照マスタ</summary>
            RegistReportReference,
            /// <summary>参照マスタ</summary>
            RegistReference,
            /// <summary>選択項目</summary>
            UpdateSelectItem,
            /// <summary>定義権限マスタ</summary>
            RegistDefinitionRole,
            /// <summary>帳票権限マスタ</summary>
            RegistReportRole,
            /// <summary>フォーム番号</summary>
            AutoGenerate,
            /// <summary>ユーザマスタ（MEID追加版）</summary>
            RegistUserMeId,
        }

        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "DataInputType")]
        public SelectListEx DataInputTypeList { get; set; }  // データアップロード種別
        /// <summary>
        /// Kept as a string, not as DataInputCommandType, so any conversion to the enum happens
        /// outside this model.
        /// </summary>
        public string DataInputType { get; set; }  // データアップロード種別

        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "FileType")]
        public SelectListEx FileTypeList { get; set; }  // ファイル種別
        public string type { get; set; }  // ファイル種別

        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "SystemResource_Encoding")]
        public SelectListEx EncodingList { get; set; }  // 文字コード
        public string encoding { get; set; }  // 文字コード

        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "DataInputResult")]
        public List<DataInputResult> DataInputResult { get; set; }  // データアップロード結果

        public SystemDataInputModel()
            : base()
        {
            // The three selections start as empty strings and the result list starts empty, so a
            // new model has no nulls in these four members; the three SelectListEx members are
            // left null for the caller to fill.
            DataInputType = string.Empty;
            type = string.Empty;
            encoding = string.Empty;
            DataInputResult = new List<DataInputResult>();
        }
    }

    [Serializable]
    public class DataInputResult
    {
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "DataInputResultCode")]
        public string Code { get; set; }
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "DataInputResultRemark")]
        public string Remark { get; set; }

        /// <summary>
        /// Leaves Code and Remark null; the two-argument constructor below sets both at once.
        /// </summary>
        public DataInputResult() { }

        public DataInputResult(string code, string remark)
        {
            Code = code;
            Remark = remark;
        }
    }
}
