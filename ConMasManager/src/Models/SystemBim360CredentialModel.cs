/*
 * Carries the BIM360 link settings form: a client ID and client secret, both required and reported
 * with the IRResource MSG_REQUIRED message. It also holds the hub choices, the selected hub ID,
 * and the checked state of that hub's projects. The constructor fills every collection and the
 * target hub, so views and model binding can read them before any data is loaded.
 */
using Wellarix.BrilaTra.Common.Linkage.Bim360.Entity;
using Wellarix.BrilaTra.Properties.IRResources;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ConMasManager.Models
{
    /// <summary>
    /// SystemConfigurationのBIM360連携設定を扱うモデル
    /// </summary>
    [System.Serializable]
    public class SystemBim360CredentialModel: SystemModel
    {
        /// <summary>
        /// SystemBim360CredentialModel コンストラクタ
        /// </summary>
        public SystemBim360CredentialModel() {
            TargetHubAndProject = new Bim360Hub();
            HubSelections = new List<Bim360Hub>();
            // Keys are project names mapped to their checkbox state, so two projects with the same
            // name share one entry.
            SelectedProject = new Dictionary<string, bool>();
        }

        /// <summary>
        /// SystemConfigurationのClient ID
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(IRResource), ErrorMessageResourceName = @"MSG_REQUIRED")]
        [Display(Name = "Client ID")]
        public string ClientId { get; set; }

        /// <summary>
        /// SystemConfigurationのClient Secret（パスワード）
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(IRResource), ErrorMessageResourceName = @"MSG_REQUIRED")]
        [Display(Name = "Client Secret")]
        public string ClientSecret { get; set; }

        /// <summary>
        /// システム設定管理画面では使わない項目
        /// </summary>
        public Bim360Hub TargetHubAndProject { get; set; }

        /// <summary>
        /// BIM360ハブ一覧の情報
        /// </summary>
        public List<Bim360Hub> HubSelections { get; set; }

        /// <summary>
        /// ハブ選択肢から選択しているハブのID
        /// </summary>
        public string SelectedHubId { get; set; }

        /// <summary>
        /// 選択しているハブ配下のプロジェクト名とそのチェック有無のペア群
        /// </summary>
        public Dictionary<string, bool> SelectedProject { get; set; }
    }
}
