namespace ConMasManager.Models
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations;
	using System.Web.Mvc;
	
	[Serializable]
	public class def_cluster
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

		/// <summary>定義書体ID</summary>
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name ="def_top_id")]
		public Int32 def_top_id { get; set; }

		/// <summary>定義書体No</summary>
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name ="def_sheet_no")]
		public Int32 def_sheet_no { get; set; }

		/// <summary>クラスタ名（日本語）</summary>
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name ="cluster_name")]
		public String cluster_name { get; set; }

		/// <summary>クラスタタイプ</summary>
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name ="cluster_type")]
		public String cluster_type { get; set; }

		/// <summary>入力値（json文字列）</summary>
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name ="input_parameter")]
		public String input_parameter { get; set; }

		/// <summary>左位置</summary>
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name ="left_position")]
		public String left_position { get; set; }

		/// <summary>右位置</summary>
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name ="right_position")]
		public String right_position { get; set; }

		/// <summary>上位置</summary>
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name ="top_position")]
		public String top_position { get; set; }

		/// <summary>下位置</summary>
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name ="bottom_position")]
		public String bottom_position { get; set; }

		/// <summary>CC（D:決裁通達,A:通達のみ,R:アクセス権限対象者）</summary>
		[Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name ="carboncopy")]
		public String carboncopy { get; set; }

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

        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "DatabaseResource_apply_mail")]
        public string apply_mail { get; set; }

        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "DatabaseResource_approve_mail")]
        public string approve_mail { get; set; }

        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "DatabaseResource_remand_mail")]
        public string remand_mail { get; set; }

        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "DatabaseResource_change_mail")]
        public string change_mail { get; set; }

        public string apply_mail_name { get; set; }
        public string approve_mail_name { get; set; }
        public string remand_mail_name { get; set; }
        public string change_mail_name { get; set; }

        public SelectListEx MailApplyTempleteList { get; set; }
        public SelectListEx MailApproveTempleteList { get; set; }
        public SelectListEx MailRemandTempleteList { get; set; }
        public SelectListEx MailChangeTempleteList { get; set; }

        public string cluster_role { get; set; }

        public bool IsExternal { get; set; }

        public SelectListEx SelectClusterList { get; set; }
        public MultiSelectListEx MultiSelectClusterList { get; set; }

        public Wellarix.BrilaTra.Common.ClusterMailFilter MailFileter { get; set; }

        public string[] apply_direct { get; set; }
        public string apply_direct_name { get; set; }
        public string[] remand_direct { get; set; }
        public string remand_direct_name { get; set; }
        public string[] approve_direct { get; set; }
        public string approve_direct_name { get; set; }
        public string[] change_direct { get; set; }
        public string change_direct_name { get; set; }

        public Wellarix.BrilaTra.Common.ClusterDirectFilter DirectFilter { get; set; }

        public MultiSelectListEx DirectApplyTempleteList { get; set; }
        public MultiSelectListEx DirectApproveTempleteList { get; set; }
        public MultiSelectListEx DirectRemandTempleteList { get; set; }
        public MultiSelectListEx DirectChangeTempleteList { get; set; }

        public string apply_webhook { get; set; }
        public string apply_webhook_name { get; set; }
        public string remand_webhook { get; set; }
        public string remand_webhook_name { get; set; }
        public string approve_webhook { get; set; }
        public string approve_webhook_name { get; set; }
        public string change_webhook { get; set; }
        public string change_webhook_name { get; set; }

        public Wellarix.BrilaTra.Common.ClusterWebhookFilter WebhookFilter { get; set; }

        public SelectListEx WebhookApplyTempleteList { get; set; }
        public SelectListEx WebhookApproveTempleteList { get; set; }
        public SelectListEx WebhookRemandTempleteList { get; set; }
        public SelectListEx WebhookChangeTempleteList { get; set; }
        public bool IsSelect { get; set; }

        public List<DefRoleWithGroupNamePath> ClusterRoleEditGroup { get; set; }
        public List<DefRoleWithGroupNamePath> ClusterRoleReferGroup { get; set; }
        public List<DefRoleWithGroupNamePath> ClusterRoleNoReferGroup { get; set; }

        public bool IsClusterRole { get; set; }

        /// <summary>
        /// 文書ID
        /// </summary>
        public String DocumentId { get; set; }

        /// <summary>
        /// 文書名
        /// </summary>
        public String DocumentName { get; set; }

        /// <summary>
        /// 文書ファイル名
        /// </summary>
        public String DocumentFileName { get; set; }

        /// <summary>
        /// 処理タイプ
        /// </summary>
        public String ActionType { get; set; }

        /// <summary>
        /// 元文書ID
        /// </summary>
        public String MasterId { get; set; }

        /// <summary>
        /// 元文書ファイルキー
        /// </summary>
        public String MasterKey { get; set; }

        /// <summary>
        /// 元文書ファイル名
        /// </summary>
        public String MasterName { get; set; }

        /// <summary>
        /// 利用時間認可 true:タイマー機能を使用する
        /// </summary>
        public bool UseTime { get; set; }

        public def_cluster()
        {
            MailFileter = new Wellarix.BrilaTra.Common.ClusterMailFilter();
            DirectFilter = new Wellarix.BrilaTra.Common.ClusterDirectFilter();
            WebhookFilter = new Wellarix.BrilaTra.Common.ClusterWebhookFilter();
            ClusterRoleEditGroup = new List<DefRoleWithGroupNamePath>();
            ClusterRoleReferGroup = new List<DefRoleWithGroupNamePath>();
            ClusterRoleNoReferGroup = new List<DefRoleWithGroupNamePath>();
        }
    }
}
