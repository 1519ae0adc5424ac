namespace ConMasManager.Models
{
	using System;
	using System.ComponentModel.DataAnnotations;
	using System.Web.Mvc;
	
	[Serializable]
	public class def_cluster_role
	{
		/// <summary>定義表ID</summary>
		[Required]
		[HiddenInput(DisplayValue = false)]
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name ="def_sheet_id")]
		public Int32 def_sheet_id { get; set; }

		/// <summary>クラスタID</summary>
		[Required]
		[HiddenInput(DisplayValue = false)]
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name ="cluster_id")]
		public Int32 cluster_id { get; set; }

		/// <summary>groupID</summary>
		[Required]
		[HiddenInput(DisplayValue = false)]
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name ="group_id")]
		public Int32 group_id { get; set; }

		/// <summary>登録者端末</summary>
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name ="sys_regist_term")]
		public String sys_regist_term { get; set; }

		/// <summary>登録者ユーザ</summary>
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name ="sys_regist_user")]
		public String sys_regist_user { get; set; }

		/// <summary>登録日時</summary>
		[DataType(DataType.DateTime)]
		[DisplayFormat(DataFormatString="{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode=true)]
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name ="sys_regist_time")]
		public DateTime sys_regist_time { get; set; }

		/// <summary>更新者端末</summary>
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name ="sys_update_term")]
		public String sys_update_term { get; set; }

		/// <summary>更新者ユーザ</summary>
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name ="sys_update_user")]
		public String sys_update_user { get; set; }

		/// <summary>更新日時</summary>
		[DataType(DataType.DateTime)]
		[DisplayFormat(DataFormatString="{0:yyyy/MM/dd HH:mm}", ApplyFormatInEditMode=true)]
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name ="sys_update_time")]
		public DateTime sys_update_time { get; set; }

	}
}
