using Wellarix.BrilaTra.Properties.IRResources;
using System;
using System.ComponentModel.DataAnnotations;

namespace ConMasManager.Models
{
    /// <summary>
    /// Direct連携設定のモデル
    /// </summary>
    [Serializable]
    public class SystemDirectSettingModel : SystemModel
    {
        /// <summary>クライアントID</summary>
        [Required(ErrorMessageResourceType = typeof(IRResource), ErrorMessageResourceName = ("MSG_REQUIRED"))]
        [Display(Name = "Client ID")]
        public String clientId { get; set; }

        /// <summary>クライアントシークレット</summary>
        [Required(ErrorMessageResourceType = typeof(IRResource), ErrorMessageResourceName = ("MSG_REQUIRED"))]
        [Display(Name = "Client Secret")]
        public String clientSecret { get; set; }

        /// <summary>リダイレクトURL</summary>
        [Required(ErrorMessageResourceType = typeof(IRResource), ErrorMessageResourceName = ("MSG_REQUIRED"))]
        [Display(ResourceType = typeof(IRResource), Name = ("RedirectUrl"))]
        public String redirectUrl { get; set; }
    }
}
