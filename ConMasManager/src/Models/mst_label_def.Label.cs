using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ConMasManager.Models {
	/// <summary>
	/// ラベル編集画面の項目(帳票ラベルの自動ラベル・バインダー、参照権限)
	/// </summary>
	public partial class mst_label_def
	{
		/// <summary>帳票へコピーする(定義ラベル作成時の初期値)</summary>
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "IsCopyRepLabel")]
		public bool IsRepCopy { get; set; }
		/// <summary>自動ラベル(mst_label_rep.auto_creation = 1)</summary>
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "AutoLabel")]
		public bool IsAutoCreation { get; set; }
		/// <summary>自動ラベル名(差し込み文字列)</summary>
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "auto_label_name")]
		public string auto_label_name { get; set; }
		/// <summary>クラスター値を差し込む入力データ[No]</summary>
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "AutoLabelSheetNo")]
		public int? auto_sheet_no { get; set; }
		/// <summary>クラスター値を差し込むクラスタ表示順</summary>
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "AutoLabelClusterIndex")]
		public int? auto_cluster_index { get; set; }
		/// <summary>バインダーのラベル(名称変更不可)</summary>
		public int? binder_rep_id { get; set; }
		/// <summary>参照権限(表示中のページ)</summary>
		public PaginatedList<mst_group> GroupRolePages { get; set; }
		/// <summary>保存する参照権限</summary>
		public List<mst_group> GroupRole { get; set; }

		public mst_label_def()
		{
			GroupRolePages = new PaginatedList<mst_group>();
			GroupRole = new List<mst_group>();
		}
	}
}
