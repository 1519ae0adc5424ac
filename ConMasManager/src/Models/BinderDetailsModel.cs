using System;
using System.Collections.Generic;
using System.Web;

namespace ConMasManager.Models
{
    /// <summary>
    /// バインダー詳細モデルクラス
    /// </summary>
    [Serializable]
    public class BinderDetailsModel
    {
        /// <summary>
        /// バインダー定義IDを取得または設定します。
        /// </summary>
        public int BinderDefId { get; set; }

        /// <summary>
        /// バインダー実績IDを取得または設定します。
        /// </summary>
        public int BinderRepId { get; set; }

        /// <summary>
        /// 生成元定義帳票を取得または設定します。
        /// </summary>
        public List<def_top> SrcDefTops { get; set; }

        /// <summary>
        /// 生成元実績帳票を取得または設定します。
        /// </summary>
        public List<rep_top> SrcRepTops { get; set; }

        /// <summary>
        /// バインダー先の定義帳票を取得または設定します。
        /// </summary>
        public def_top DestDefTop { get; set; }

        /// <summary>
        /// バインダー先の実績帳票を取得または設定します。
        /// </summary>
        public rep_top DestRepTop { get; set; }

        /// <summary>
        /// クラスタの対応関係を取得または設定します。
        /// </summary>
        public List<BinderRepMapping> RepMappings { get; set; }

        /// <summary>
        /// The lists start empty so that the view and callers can enumerate them without null
        /// checks.
        /// </summary>
        public BinderDetailsModel()
        {
            this.SrcDefTops = new List<def_top>();
            this.SrcRepTops = new List<rep_top>();
            this.RepMappings = new List<BinderRepMapping>();
        }
    }

    /// <summary>
    /// バインダー クラスタマッピングモデルクラス
    /// </summary>
    [Serializable]
    public class BinderRepMapping
    {
        /// <summary>
        /// 生成元実績帳票IDを取得または設定します。
        /// </summary>
        public int SrcRepTopId { get; set; }

        /// <summary>
        /// 生成元実績シート番号を取得または設定します。
        /// </summary>
        public int SrcRepSheetNo { get; set; }

        /// <summary>
        /// 生成元実績クラスタIDを取得または設定します。
        /// </summary>
        public int SrcRepClusterId { get; set; }

        /// <summary>
        /// 生成元実績クラスタ名を取得または設定します。
        /// </summary>
        public string SrcRepClusterName { get; set; }

        /// <summary>
        /// バインダー先実績帳票IDを取得または設定します。
        /// </summary>
        public int DestRepTopId { get; set; }

        /// <summary>
        /// バインダー先実績シート番号を取得または設定します。
        /// </summary>
        public int DestRepSheetNo { get; set; }

        /// <summary>
        /// バインダー先実績クラスタIDを取得または設定します。
        /// </summary>
        public int DestRepClusterId { get; set; }

        /// <summary>
        /// バインダー先実績クラスタ名を取得または設定します。
        /// </summary>
        public string DestRepClusterName { get; set; }

        /// <summary>
        /// バインダー先実績シートのテーブル番号を取得または設定します。
        /// </summary>
        public int DestTableNo { get; set; }

        /// <summary>
        /// バインダー先実績シートのカラムキーを取得または設定します。
        /// </summary>
        public string DestColumnKey { get; set; }

        /// <summary>
        /// バインダー先実績シートのカラム名を取得または設定します。
        /// </summary>
        public string DestColumnName { get; set; }
    }
}
