using System;
using System.Collections.Generic;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// Webhook の設定(送信先、リクエスト、パラメータ、通知する種別)
    /// </summary>
    [Serializable]
    public class WebhookSetting
    {
        /// <summary>一覧画面の選択</summary>
        public bool IsSelect { get; set; }
        public int webhookId { get; set; }
        /// <summary>連携先(WebhookType 名)</summary>
        public string webhookTo { get; set; }
        public string webhookName { get; set; }
        public string webhookUrl { get; set; }
        /// <summary>HTTP メソッド(RequestType 名)</summary>
        public string webhookRequest { get; set; }
        public WebhookParameter webhookParams { get; set; }
        /// <summary>汎用 Webhook のリクエスト</summary>
        public WebhookGeneralRequestItem GeneralRequestItem { get; set; }
        public string token { get; set; }
        public int retryCnt { get; set; }
        public string errorOccur { get; set; }

        // 通知する種別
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
    /// Webhook で送るパラメータ(項目名 = ParamType の値)
    /// </summary>
    [Serializable]
    public class WebhookParameter
    {
        public List<Parameter> parameters { get; set; } = new List<Parameter>();
    }

    [Serializable]
    public class Parameter
    {
        /// <summary>ParamType 名</summary>
        public string paramType { get; set; }
        /// <summary>送信する項目名</summary>
        public string paramContent { get; set; }
    }

    /// <summary>
    /// 汎用 Webhook のリクエスト(クエリ、認証、ヘッダー、ボディ)
    /// </summary>
    [Serializable]
    public class WebhookGeneralRequestItem
    {
        public List<WebhookKeyValueItem> Params { get; set; } = new List<WebhookKeyValueItem>();
        public WebhookAuthentication Authentication { get; set; } = new WebhookAuthentication();
        /// <summary>認証ヘッダー(Key: ヘッダー名、Value: 値)</summary>
        public WebhookKeyValueItem AuthorizationHeader { get; set; }
        public List<WebhookKeyValueItem> Headers { get; set; } = new List<WebhookKeyValueItem>();
        public WebhookBody Body { get; set; } = new WebhookBody();
    }

    [Serializable]
    public class WebhookKeyValueItem
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    [Serializable]
    public class WebhookAuthentication
    {
        /// <summary>AuthenticationType 名</summary>
        public string Type { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Token { get; set; }
    }

    [Serializable]
    public class WebhookBody
    {
        /// <summary>BodyType 名</summary>
        public string Type { get; set; }
        public List<WebhookKeyValueItem> Items { get; set; } = new List<WebhookKeyValueItem>();
        public string Raw { get; set; }
        public string RawContentType { get; set; }
    }

    public enum AuthenticationType
    {
        None,
        BasicAuth,
        BearerToken
    }

    public enum BodyType
    {
        None,
        FormData,
        FormUrlEncoded,
        Raw
    }

    /// <summary>
    /// Webhook の送信ログ
    /// </summary>
    [Serializable]
    public class WebhookSendLog
    {
        public string LogId { get; set; }
        public bool IsSelect { get; set; }
        public DateTime? InformTime { get; set; }
        public string Status { get; set; }
        public string NotificationType { get; set; }
        public int WebhookId { get; set; }
        public string ParamContent { get; set; }
        /// <summary>汎用 Webhook の送信内容か</summary>
        public bool IsParamContentGeneral { get; set; }
        public WebhookGeneralRequestItem ParamContentGeneral { get; set; }
        public Dictionary<string, string> ParamContentDic { get; set; }
        public string ErrorMessage { get; set; }
    }
}
