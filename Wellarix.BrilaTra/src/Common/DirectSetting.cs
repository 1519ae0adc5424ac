using System;
using System.Collections.Generic;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// Direct(ビジネスチャット)連携の基本設定
    /// </summary>
    [Serializable]
    public class DirectSetting
    {
        public string clientId { get; set; }
        public string clientSecret { get; set; }
        public string redirectUrl { get; set; }
        public string refreshToken { get; set; }
        /// <summary>連携している Direct ユーザーの表示名</summary>
        public string directUserName { get; set; }
        /// <summary>通知する種別</summary>
        public Notification notification { get; set; } = new Notification();
    }

    /// <summary>
    /// 通知する種別
    /// </summary>
    [Serializable]
    public class Notification
    {
        public bool apply { get; set; }
        public bool remand { get; set; }
        public bool approve { get; set; }
        public bool edit { get; set; }
        public bool complete { get; set; }
        public bool change { get; set; }
        public bool terminal { get; set; }
        public bool terminalapprove { get; set; }
        public bool defapply { get; set; }
        public bool defremand { get; set; }
        public bool defapprove { get; set; }
        public bool schedule { get; set; }
    }

    /// <summary>
    /// 種別(TemplateKey)ごとのテンプレート設定
    /// </summary>
    [Serializable]
    public class DirectTemplateSetting
    {
        public string defaultTemplateId { get; set; }
        public List<DirectTemplate> templates { get; set; } = new List<DirectTemplate>();
    }

    /// <summary>
    /// チャットのテンプレート
    /// </summary>
    [Serializable]
    public class DirectTemplate
    {
        public string templateId { get; set; }
        public string templateName { get; set; }
        /// <summary>本文({項目名} を置換)</summary>
        public string content { get; set; }
        public List<Destination> destinations { get; set; } = new List<Destination>();

        public DirectTemplate()
        {
        }

        /// <summary>編集画面用: 空の送信先を count 行用意します。</summary>
        public DirectTemplate(int count)
        {
            for (int i = 0; i < count; i++) destinations.Add(new Destination());
        }
    }

    /// <summary>
    /// 送信先
    /// </summary>
    [Serializable]
    public class Destination
    {
        /// <summary>DestinationType 名</summary>
        public string destinationType { get; set; }
        /// <summary>直接指定(メールアドレス、またはトークID)</summary>
        public string destinationDirect { get; set; }
        public string domainId { get; set; }
        /// <summary>組織名(画面表示用)</summary>
        public string domainName { get; set; }
    }

    /// <summary>
    /// 送信先の種類
    /// </summary>
    public enum DestinationType
    {
        Direct,
        LoginUser,
        Applicant,
        Approver,
        ClusterRole,
        Report,
        Report_Remarks1,
        Report_Remarks2,
        Report_Remarks3,
        Report_Remarks4,
        Report_Remarks5,
        Report_Remarks6,
        Report_Remarks7,
        Report_Remarks8,
        Report_Remarks9,
        Report_Remarks10,
        ClusterValue,
        DefApplicant,
        DefApprover,
        DefUpdateRole,
        RepCreateRole,
        TerminalApplicant,
        DefUpdateRole_Sche,
        TalkGroup
    }

    /// <summary>
    /// Direct の送信ログ
    /// </summary>
    [Serializable]
    public class DirectSendLog
    {
        public string LogId { get; set; }
        public bool IsSelect { get; set; }
        public DateTime? SendTime { get; set; }
        public string Status { get; set; }
        public string NotificationType { get; set; }
        public string TemplateId { get; set; }
        public string TemplateName { get; set; }
        public string DestinationType { get; set; }
        public string DestinationDomainId { get; set; }
        public string DestinationMailAddress { get; set; }
        public string DestinationGroupTalkId { get; set; }
        public string Content { get; set; }
        public string ErrorMessage { get; set; }
    }
}
