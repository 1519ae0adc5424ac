using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Common.Irfd;
using Wellarix.BrilaTra.Properties.IRResources;

namespace ConMasManager.Models
{
    /// <summary>
    /// Model for viewing the revision history of a library document.
    /// </summary>
    [Serializable]
    public class LibraryIrfdHistoryModel
    {

        /// <summary>
        /// 作成モード
        /// </summary>
        public LabelList.ReportMode mode { get; set; }

        /// <summary>
        /// 文書情報
        /// </summary>
        public mst_report_document Document { get; set; }

        /// <summary>
        /// 文書ID
        /// </summary>
        public int DocumentId { get; set; }

        /// <summary>
        /// 文書名
        /// </summary>
        public string DocumentName { get; set; }

        /// <summary>
        /// pdfファイル名
        /// </summary>
        public string PdfFileName { get; set; }

        /// <summary>
        /// irfdファイル名
        /// </summary>
        public string IrfdFileName { get; set; }

        /// <summary>
        /// 履歴一覧
        /// </summary>
        public List<IrfdHistory> IrfdHistoryList { get; set; }

        /// <summary>
        /// 選択した履歴
        /// </summary>
        public int SelectedRevNo { get; set; }

        /// <summary>
        /// 指示書画像情報
        /// </summary>
        public IEnumerable<IrfdData> IrfdImageList { get; set; }

        /// <summary>
        /// 指示書テキスト情報
        /// </summary>
        public IEnumerable<IrfdData> IrfdTextList { get; set; }

        //履歴を使用する
        public bool UseHistory { get; set; }

        /// <summary>
        /// The document and every list start non-null, so a document with no history shows an empty
        /// list.
        /// </summary>
        public LibraryIrfdHistoryModel()
        {
            // A blank document keeps views that read Document fields from failing before a real
            // one is loaded.
            Document = new mst_report_document();
            IrfdHistoryList = new List<IrfdHistory>();
            IrfdImageList = new List<IrfdData>();
            IrfdTextList = new List<IrfdData>();
        }
    }
    /// <summary>
    /// One revision row; the times are nullable so a missing registration or update time is shown
    /// as blank instead of a default date.
    /// </summary>
    [Serializable]
    public class IrfdHistory
    {
        /// <summary>
        /// 履歴のリビジョン番号
        /// </summary>
        public int RevNo { get; set; }

        /// <summary>
        /// 登録時刻
        /// </summary>
        public DateTime? SysRegistTime { get; set; }

        /// <summary>
        /// 登録ユーザー
        /// </summary>
        public string SysRegistUserName { get; set; }

        /// <summary>
        /// 更新時刻
        /// </summary>
        public DateTime? SysUpdateTime { get; set; }

        /// <summary>
        /// 更新ユーザー
        /// </summary>
        public string SysUpdateUserName { get; set; }
    }
}
