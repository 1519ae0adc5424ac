/*
 * View models for the manager's system settings screens: cloud connection, Box credentials, data
 * output, Google credentials, document templates, mail settings and templates, Microsoft ID links
 * and task lists. Most checks are DataAnnotations attributes whose messages come from the
 * IRResource resource class. Some rules span several fields, so they are written in code:
 * SystemMailBaseEditModel and SystemEditMeIdModel implement IValidatableObject, and
 * SystemGoogleCredentialModel has its own JSON check that returns key/message dictionaries. The
 * mail types nest: SystemMailIndexModel holds a MailBase and MailTemplateFile entries, each file
 * holds MailTemplate entries, and each template holds SendAddress and MailLegend lists.
 * SystemIrfdTemplateEditModel converts its day, hour and minute text fields into one minute total.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;
using Wellarix.BrilaTra.API;
using static Wellarix.BrilaTra.Common.Mail;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Properties.IRResources;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace ConMasManager.Models
{
    /// <summary>
    /// 接続管理ボックス(MyBox)登録・更新情報類
    /// </summary>
    [Serializable]
    public class SystemMbCloudModel : SystemModel
    {
        /// <summary> 接続先URL </summary>
        [Required(ErrorMessageResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), ErrorMessageResourceName = "MSG_REQUIRED")]
        [Display(Name = "URI")]
        public string Url { get; set; }

        /// <summary> 接続先URL、定義複製を作成 </summary>
        [Required(ErrorMessageResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), ErrorMessageResourceName = "MSG_REQUIRED")]
        [Display(Name = "URI")]
        public string EndpointCreateDefReplication { get; set; }

        /// <summary> テナント </summary>
        [Required(ErrorMessageResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), ErrorMessageResourceName = "MSG_REQUIRED")]
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "Tenant")]
        public string Tenant { get; set; }

        /// <summary> ユーザーID </summary>
        [Required(ErrorMessageResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), ErrorMessageResourceName = "MSG_REQUIRED")]
        [Display(Name = "ID")]
        public string MbId { get; set; }

        /// <summary> パスワード </summary>
        [Required(ErrorMessageResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), ErrorMessageResourceName = "MSG_REQUIRED")]
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "password")]
        public string Password { get; set; }
        /// <summary>
        /// 入力されたパスワードEdit
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "password")]
        public string PasswordEdit { get; set; }
        /// <summary>
        /// フォルダリアルタイム連携権限
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "MbCloudRealtimeLinkageEnabled")]
        public decimal RealtimeLinkageEnabled { get; set; }

        /// <summary> 新規情報フラグ </summary>
        public bool IsNew { get; set; }
    }

    /// <summary>
    /// Box連携情報類
    /// </summary>
    [Serializable]
    public class SystemBoxCredentialModel : SystemModel
    {
        /// <summary>
        /// クライアントID
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), ErrorMessageResourceName = "MSG_REQUIRED")]
        [Display(Name = "Client ID")]
        public string ClientId { get; set; }

        /// <summary>
        /// クライアントシークレット
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), ErrorMessageResourceName = "MSG_REQUIRED")]
        [Display(Name = "Client Secret")]
        public string ClientSecret { get; set; }

        /// <summary>
        /// エンタープライズID
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), ErrorMessageResourceName = "MSG_REQUIRED")]
        [Display(Name = "Enterprise ID")]
        public string EnterpriseId { get; set; }

        /// <summary>
        /// アプリケーション名
        /// </summary>
        public string ApplicationName { get; set; }

        /// <summary>
        /// アカウントID
        /// </summary>
        public string AccountId { get; set; }
    }

    /// <summary>
    /// 接続管理データ出力管理情報類
    /// </summary>
    [Serializable]
    public class SystemDataOutputModel : SystemModel
    {
        /// <summary>
        /// 連携先リスト
        /// </summary>
        public SelectListEx DataOutputTypeList { get; set; }
        /// <summary>
        /// 連携先
        /// </summary>
        public int DataOutputType { get; set; }

        /// <summary>
        /// 出力ファイル形式
        /// </summary>
        public SelectListEx FileTypeList { get; set; }
        /// <summary>
        /// 出力ファイル形式
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 出力エンコーディング
        /// </summary>
        public SelectListEx EncodingList { get; set; }
        /// <summary>
        /// 出力エンコーディング
        /// </summary>
        public string encoding { get; set; }

        /// <summary>
        /// 編集不可フラグ
        /// </summary>
        public int deleted { get; set; }

        /// <summary>
        /// Fixes the starting state: the output type is 0, the format and encoding are empty
        /// strings rather than null, and the edit-lock value is 0. The three SelectListEx lists are
        /// not created here and stay null until a caller fills them.
        /// </summary>
        public SystemDataOutputModel()
        {
            DataOutputType = 0;
            // Using empty strings instead of null means string methods can be called on type and
            // encoding right after construction without a null check.
            type = string.Empty;
            encoding = string.Empty;
            deleted = 0;
        }
    }

    #region Googleクレデンシャル連携情報 - custom
    /// <summary>
    /// Googleクレデンシャル連携情報類
    /// </summary>
    [Serializable]
    public class SystemGoogleCredentialModel : SystemModel
    {
        /// <summary>
        /// クレデンシャル種別
        /// </summary>
        public GoogleCredentialType CredentialType { get; set; }

        /// <summary>
        /// サービスアカウントのメールアドレス
        /// </summary>
        public string EmailAddress { get; set; }

        /// <summary>
        /// サービスアカウントの秘密鍵
        /// </summary>
        public string ServiceAccountKey { get; set; }

        /// <summary>
        /// OAuth2.0クライアントID
        /// </summary>
        public string OAuthClientId { get; set; }

        /// <summary>
        /// JSON形式の文字列を検証
        /// </summary>
        /// <param name="jsonString"></param>
        public List<Dictionary<string, string>> Validate(string jsonString)
        {
            // Each error is a dictionary with a "key" and a "message" entry. In this method "key"
            // is always the empty string, so the error is not tied to one field.
            List<Dictionary<string, string>> errors = new List<Dictionary<string, string>>();

            // The trim, the brace check and the parse all run inside the try, so a parser
            // exception becomes an error entry instead of reaching the caller.
            try
            {
                // A null jsonString is read as empty text, so it fails the format check below.
                var jsonStr = (jsonString ?? string.Empty).Trim();


                //文字列が{eeee}形式であることを検証
                if (!jsonStr.StartsWith("{") || !jsonStr.EndsWith("}"))
                {
                    // Adds one error with the resource's JSON-format message and no field key.
                    errors.Add(new Dictionary<string, string>
                {
                    { "key", "" },
                    { "message", Wellarix.BrilaTra.Properties.IRResources.IRResource.ErrorFormatJson }
                });
                    // Returns straight away, so text that fails the brace check is never parsed
                    // and the list holds exactly one entry.
                    return errors;
                }

                //形式に正しいのか？
                JToken.Parse(jsonStr);

            }
            catch (JsonReaderException jex)
            {
                // Reached when the text passes the brace check but Newtonsoft cannot parse it. For
                // example, "{\"a\": }" is cut off inside an object. The message is built from the
                // resource string with the reader exception's Path and LineNumber, so the user
                // sees where parsing stopped.
                errors.Add(new Dictionary<string, string>
            {
                { "key", "" },
                    { "message", string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.ErrorContentFraud, jex.Path, jex.LineNumber) }
            });
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
            }

            // When the text passes the brace check and JToken.Parse succeeds, nothing is added and
            // the returned list is empty. Callers can treat a count of zero as valid JSON.
            return errors;

        }
    }
    #endregion


    ///////////////////////////////////////////////////////////////////////////////////////////////

    /// <summary>
    /// 書類テンプレト一覧 - index言语モデル
    /// </summary>
    [Serializable]
    public class SystemIrfdTemplateIndexModel: SystemModel
    {
        /// <summary> ページIndex </summary>
        public int pageIndex { get; set; }

        /// <summary> 画面表示件数 </summary>
        public int pageSize { get; set; }

        /// <summary> 画面表示件数List </summary>
        public SelectListEx pageSizeList { get; set; }

        /// <summary> 書類テンプレト一覧 </summary>
        public PaginatedList<MstIrfdTemplate> TemplateList { get; set; }

        /// <summary> 検索条件：テンプレート名 </summary>
        public string SearchName { get; set; }

        /// <summary> 複数削除するためのテンプレートId(カンマで区切られた、以下ChkIds/文書Ids/テンプレートIdsは同様) </summary>
        public string ChkIds { get; set; }
    }

    /// <summary>
    /// 書類テンプレート画面 - edit言語モデル
    /// </summary>
    [Serializable]
    public class SystemIrfdTemplateEditModel : SystemModel
    {
        /// <summary> テンプレートID </summary>
        public int TemplateId { get; set; } = -1;

        /// <summary> テンプレート名 </summary>
        [Required(ErrorMessageResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), ErrorMessageResourceName = "MSG_REQUIRED")]
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "tempName")]
        public string TemplateName { get; set; }

        /// <summary> 文書モバイル保存 </summary>
        public decimal DocumentMobileSave { get; set; }

        /// <summary> 保存期限（日数） </summary>
        [Range(0, Int32.MaxValue, ErrorMessageResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), ErrorMessageResourceName = "MSG_VALID_INTEGER")]
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "Day")]
        public string DocumentLifeTimeDay { get; set; }

        /// <summary> 保存期限（時間） </summary>
        [Range(0, Int32.MaxValue, ErrorMessageResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), ErrorMessageResourceName = "MSG_VALID_INTEGER")]
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "Hour")]
        public string DocumentLifeTimeHour { get; set; }

        /// <summary> 保存期限（分） </summary>
        [Range(0, Int32.MaxValue, ErrorMessageResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), ErrorMessageResourceName = "MSG_VALID_INTEGER")]
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "Minute")]
        public string DocumentLifeTimeMinute { get; set; }

        /// <summary> 使用終了日時 </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "document_use_end_time")]
        [DisplayFormat(DataFormatString = "{0:yyyy/MM/dd}", ApplyFormatInEditMode = true, ConvertEmptyStringToNull = true)]
        public DateTime? UseEndTime { get; set; }

        /// <summary>
        /// 他アプリからの開封
        /// </summary>
        public decimal IsOtherAppOpen { get; set; }

        /// <summary>
        /// <see cref="DocumentLifeTimeDay" />&amp;<see cref="DocumentLifeTimeHour" />&amp;<see cref="DocumentLifeTimeMinute" />日時分文字列を時分換算
        /// </summary>
        /// <returns></returns>
        public int GetLifeTimeMinuite()
        {
            // Adds the three text fields into a single number of minutes. Each part is used only
            // if it is non-empty and int.TryParse accepts it. A part that is blank or not numeric,
            // such as "abc", counts as zero and does not stop the others.
            int minuteTotal = 0;
            int day;
            // Each day is 24 × 60 = 1440 minutes. TryParse also accepts a sign, so "-1" subtracts
            // 1440. In the default unchecked context, a day count above 1,491,308 makes the
            // product wrap past Int32.MaxValue.
            if (!string.IsNullOrEmpty(DocumentLifeTimeDay) && int.TryParse(DocumentLifeTimeDay, out day)) minuteTotal += day * 24 * 60;
            int hour;
            // Each hour is 60 minutes. For example, "2" adds 120.
            if (!string.IsNullOrEmpty(DocumentLifeTimeHour) && int.TryParse(DocumentLifeTimeHour, out hour)) minuteTotal += hour * 60;
            int minute;
            // Minutes are added as they are, with no carrying into hours, so "90" simply adds 90.
            if (!string.IsNullOrEmpty(DocumentLifeTimeMinute) && int.TryParse(DocumentLifeTimeMinute, out minute)) minuteTotal += minute;
            // Worked example: day "1", hour "2" and minute "30" give 1440 + 120 + 30 = 1590. If
            // all three are empty, the result is 0.
            return minuteTotal;
        }
    }

    /// <summary>
    /// メール管理Index画留モデル
    /// </summary>
    [Serializable]
    public class SystemMailIndexModel : SystemModel
    {
        /// <summary>
        /// 基礎情報
        /// </summary>
        public MailBase mailBase { get; set; }

        /// <summary>
        /// テンプレート
        /// </summary>
        public List<MailTemplateFile> mailTempFiles { get; set; }
    }

    /// <summary>
    /// 基礎情報管理
    /// </summary>
    [Serializable]
    public class SystemMailBaseEditModel : IValidatableObject
    {
        /// <summary>
        /// 基礎情報
        /// </summary>
        public MailBase mailBase { get; set; }

        /// <summary>
        /// 新パスワード
        /// </summary>
        [DataType(DataType.Password)]
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "SystemResource_newPassword")]
        public string new_pass { get; set; }

        /// <summary>
        /// 再パスワード
        /// </summary>
        [DataType(DataType.Password)]
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "newPasswordCheck")]
        public string confirm_pass { get; set; }

        #region 実入力Check
        /// <summary>
        /// Which fields are required depends on mailBase.UseOAuth. mailBase must be set before the
        /// results are enumerated, because it is dereferenced without a null check. The method is
        /// an iterator, so it can yield several results in one pass; for example, an empty server,
        /// port and user give three. The member names are dotted paths, so each error points at the
        /// nested mailBase property.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // OAuth認証の場合は各条件が異なる
            if (mailBase.UseOAuth)
            {
                // In OAuth mode the client ID is always required. The server, port, user and
                // password checks in the else branch are skipped completely.
                if (string.IsNullOrEmpty(mailBase.OAuthClientId))
                {
                    yield return new ValidationResult(
                        string.Format(IRResource.MSG_REQUIRED, IRResource.ClientId),
                        new[] { "mailBase.OAuthClientId" }
                    );
                }
                // The client secret is required in OAuth mode as well. Its field label is passed
                // as a literal string to the required-field message.
                if (string.IsNullOrEmpty(mailBase.OAuthClientSecret))
                {
                    yield return new ValidationResult(
                        // MSG_REQUIREDには'クライアントシークレット'のResouceがないので直接指定
                        string.Format(IRResource.MSG_REQUIRED, "クライアントシークレット"),
                        new[] { "mailBase.OAuthClientSecret" }
                    );
                }
                // The tenant ID is required only when the provider text is exactly "microsoft".
                // The == comparison is case-sensitive, so "Microsoft" or any other provider skips
                // this check.
                if (mailBase.OAuthProvider == "microsoft" && string.IsNullOrEmpty(mailBase.OAuthTenantId))
                {
                    yield return new ValidationResult(
                        string.Format(IRResource.MSG_REQUIRED, "テナントID"),
                        new[] { "mailBase.OAuthTenantId" }
                    );
                }
            }
            else
            {
                // Without OAuth, the server address must be non-empty.
                if (string.IsNullOrEmpty(mailBase.server))
                {
                    yield return new ValidationResult(
                        string.Format(IRResource.MSG_REQUIRED, IRResource.server),
                        new[] { "mailBase.server" }
                    );
                }
                // Empty and non-empty port text get different messages. A missing port gives the
                // required message, and only a non-empty port goes on to the integer and value
                // checks below.
                if (string.IsNullOrEmpty(mailBase.port))
                {
                    yield return new ValidationResult(
                        string.Format(IRResource.MSG_REQUIRED, IRResource.port),
                        new[] { "mailBase.port" }
                    );
                }
                else
                {
                    int port;
                    // Port text that int.TryParse rejects, such as "25a", gets the integer-format
                    // message.
                    if (!int.TryParse(mailBase.port, out port))
                    {
                        yield return new ValidationResult(
                            string.Format(IRResource.MSG_VALID_INTEGER, IRResource.port),
                            new[] { "mailBase.port" }
                        );
                    }
                    else if (port == 465)
                    {
                        yield return new ValidationResult(
                            IRResource.InvalidPortMessage,
                            new[] { "mailBase.port" }
                        );
                    }
                }
                // Without OAuth, the user name must be non-empty.
                if (string.IsNullOrEmpty(mailBase.user))
                {
                    yield return new ValidationResult(
                        string.Format(IRResource.MSG_REQUIRED, IRResource.User),
                        new[] { "mailBase.user" }
                    );
                }
                // The password pair is compared only when at least one of the two fields has text.
                // Leaving both empty, or one null and the other empty, raises no error.
                if (!string.IsNullOrEmpty(new_pass) || !string.IsNullOrEmpty(confirm_pass))
                {
                    // A plain string comparison, so "abc" against "abc " or "ABC" is a mismatch.
                    if (new_pass != confirm_pass)
                    {
                        // The mismatch error is attached to confirm_pass, not new_pass, so it
                        // appears beside the confirmation field.
                        yield return new ValidationResult(
                            IRResource.newPasswordCheckErrorMessage,
                            new[] { "confirm_pass" }
                        );
                    }
                }
            }

        }
        #endregion
    }

    /// <summary>
    /// メールテンポレート関連情報管理
    /// </summary>
    [Serializable]
    public class SystemMailTemplateDetailsModel : SystemModel
    {
        /// <summary>
        /// ターゲットメール種類
        /// </summary>
        public Wellarix.BrilaTra.Common.Mail.Type targetMailType { get; set; }

        /// <summary>
        /// ターゲットテンポレートID
        /// </summary>
        public string targetTempId { get; set; }

        /// <summary>
        /// テンポレート
        /// </summary>
        public MailTemplate mailTemp { get; set; }
    }

    /// <summary>
    /// メールテンポレート関連情報EDIT
    /// </summary>
    [Serializable]
    public class SystemMailTemplateEditModel
    {

        /// <summary>
        /// ターゲットメール種類
        /// </summary>
        public Wellarix.BrilaTra.Common.Mail.Type targetMailType { get; set; }

        /// <summary>
        /// 基礎情報
        /// </summary>
        public MailBase mailBase { get; set; }

        /// <summary>
        /// テンポレート
        /// </summary>
        public MailTemplate mailTemp { get; set; }

        /// <summary>
        /// テスト送信アドレス
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "testMailAddress")]
        public string testMailAddress { get; set; }

        /// <summary>
        /// パターン（'temp' or 'send' or 'test'）
        /// </summary>
        public string act { get; set; }
    }

    /// <summary>
    /// メール管理-基礎情報
    /// </summary>
    [Serializable]
    public class MailBase
    {
        /// <summary>
        /// Webマネージャールート
        /// </summary>
        public string ManagerRoot { get; set; }

        /// <summary>
        /// サーバー
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "server")]
        public string server { get; set; }

        /// <summary>
        /// ポート
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "port")]
        public string port { get; set; }

        /// <summary>
        /// ユーザー
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "User")]
        public string user { get; set; }

        /// <summary>
        /// パスワード
        /// </summary>
        [DataType(DataType.Password)]
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "pass")]
        public string pass { get; set; }

        /// <summary>
        /// SSL
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "ssl")]
        public bool ssl { get; set; }

        /// <summary>
        /// OAuth2.0認証を使用するか
        /// </summary>
        public bool UseOAuth { get; set; }

        /// <summary>
        /// OAuth2.0プロバイダ
        /// </summary>
        public string OAuthProvider { get; set; }

        /// <summary>
        /// OAuth2.0に使用するクライアントID
        /// </summary>
        public string OAuthClientId { get; set; }
        /// <summary>
        /// OAuth2.0に使用するクライアントシークレット
        /// </summary>
        public string OAuthClientSecret { get; set; }
        /// <summary>
        /// OAuth2.0に使用するテナントID
        /// </summary>
        public string OAuthTenantId { get; set; }
        /// <summary>
        /// OAuth認証を終えているか
        /// </summary>
        public bool IsOAuthAuthenticated { get; set; }
        /// <summary>
        /// OAuth2.0プロバイダで認証したメールアドレス
        /// </summary>
        public string OAuthUser { get; set; }

        /// <summary>
        /// 申請時通知フラグ
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "notification_apply")]
        public bool notification_apply { get; set; }

        /// <summary>
        /// 差戻し時通知フラグ
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "notification_remand")]
        public bool notification_remand { get; set; }

        /// <summary>
        /// 承認時通知フラグフラグ
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "notification_approve")]
        public bool notification_approve { get; set; }

        /// <summary>
        /// 完了時通知フ
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "notification_complete")]
        public bool notification_complete { get; set; }

        /// <summary>
        /// 回送時通知フラグ
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "notification_change")]
        public bool notification_change { get; set; }

        /// <summary>
        /// リモート再編集時通知フラグフラグ
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "NotificationTerminalApprove")]
        public bool notification_terminal_approve { get; set; }

        /// <summary>
        /// ターミナル差戻時通フラグ
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "notification_terminal")]
        public bool notification_terminal { get; set; }

        /// <summary>
        /// 定義申請時通知フラグ
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "notification_def_apply")]
        public bool notification_def_apply { get; set; }

        /// <summary>
        /// 定義承認時通知フラグ
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "notification_def_approve")]
        public bool notification_def_approve { get; set; }

        /// <summary>
        /// 定義差戻時通知フラグ
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "notification_def_remand")]
        public bool notification_def_remand { get; set; }

        /// <summary>
        /// メール署名
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "signature")]
        public string signature { get; set; }

        /// <summary>
        /// 編集通知フラグ
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "notification_edit")]
        public bool notification_edit { get; set; }

        /// <summary>
        /// 凡例サーチ情報
        /// </summary>
        public List<MailLegendQuery> legendQuerys { get; set; }

        /// <summary>
        /// アドレス
        /// </summary>
        public List<SendAddress> sends { get; set; }
    }

    /// <summary>
    /// メールテンポレート管理-テンポレートファイル情報類
    /// </summary>
    [Serializable]
    public class MailTemplateFile
    {
        /// <summary>
        /// テンポレートファイルタイプ
        /// </summary>
        public Wellarix.BrilaTra.Common.Mail.Type type { get; set; }

        /// <summary>
        /// default template id
        /// </summary>
        public string defaultId { get; set; }

        /// <summary>
        /// テンポレート情報
        /// </summary>
        public List<MailTemplate> templates { get; set; }
    }

    /// <summary>
    /// メールテンポレート管理-テンポレート情報類
    /// </summary>
    [Serializable]
    public class MailTemplate
    {
        /// <summary>
        /// テンポレートID
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// テンポレート名
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), ErrorMessageResourceName = "MSG_REQUIRED")]
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "tempName")]
        public string name { get; set; }

        /// <summary>
        /// priority
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "SystemResource_priority")]
        public string priority { get; set; }

        /// <summary>
        /// デフォルト利用
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "defaultTemp")]
        public bool defaultTemp { get; set; }

        /// <summary>
        /// 件名
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), ErrorMessageResourceName = "MSG_REQUIRED")]
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "SystemResource_subject")]
        public string subject { get; set; }

        /// <summary>
        /// テンポレート内容
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), ErrorMessageResourceName = "MSG_REQUIRED")]
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "body")]
        public string body { get; set; }

        /// <summary>
        /// サーチ情報
        /// </summary>
        public string formQuery { get; set; }

        /// <summary>
        /// 送信先
        /// </summary>
        public List<SendAddress> tos { get; set; }

        /// <summary>
        /// Cc
        /// </summary>
        public List<SendAddress> ccs { get; set; }

        /// <summary>
        /// Bcc
        /// </summary>
        public List<SendAddress> bccs { get; set; }

        /// <summary>
        /// 凡例
        /// </summary>
        public List<MailLegend> legends { get; set; }

        /// <summary>
        /// 優先度リスト
        /// </summary>
        public SelectListEx priorityList { get; set; }

        /// <summary>
        /// 送信先タイプリスト
        /// </summary>
        public List<System.Web.Mvc.SelectList> sendToList { get; set; }

        /// <summary>
        /// 送信CC先
        /// </summary>
        public List<System.Web.Mvc.SelectList> sendCcList { get; set; }

        /// <summary>
        /// 送信BCC先
        /// </summary>
        public List<System.Web.Mvc.SelectList> sendBccList { get; set; }
    }

    /// <summary>
    /// 送付先
    /// </summary>
    [Serializable]
    public class SendAddress
    {
        /// <summary>
        /// タイプ
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 指定
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 任意
        /// </summary>
        public string value { get; set; }
    }

    /// <summary>
    /// サーチ情報
    /// </summary>
    [Serializable]
    public class MailLegendQuery
    {
        /// <summary>
        /// 表示名
        /// </summary>
        public string queryName { get; set; }

        /// <summary>
        /// 凡例情報
        /// </summary>
        public List<MailLegend> legends { get; set; }
    }

    /// <summary>
    /// 凡例
    /// </summary>
    [Serializable]
    public class MailLegend
    {
        /// <summary>
        /// 列名
        /// </summary>
        public string column { get; set; }

        /// <summary>
        /// 凡例
        /// </summary>
        public string legend { get; set; }

        /// <summary>
        /// 構造方法
        /// </summary>
        /// <param name="column"></param>
        /// <param name="legend"></param>
        public MailLegend(string column, string legend)
        {
            // This is the only constructor, so every MailLegend must be built with a column name
            // and a legend text; there is no parameterless form.
            this.column = column;
            this.legend = legend;
        }
    }

    /// <summary>
    /// MicroSoft認証連携画面表示クラス
    /// </summary>
    [Serializable]
    public class SystemDetailsMeIdModel : SystemModel, ISystemMeIdModel
    {
        /// <summary>
        /// Connect Manager Appクライアント ID
        /// </summary>
        public string AppClientId { get; set; }

        /// <summary>
        /// 利用者テナント ID
        /// </summary>
        public string AppTenantId { get; set; }

        /// <summary>
        /// Connect Manager Webクライアント ID
        /// </summary>
        public string ManagerClientId { get; set; }

        /// <summary>
        /// 管理者テナント ID
        /// </summary>
        public string ManagerTenantId { get; set; }

        /// <summary>
        /// SSO機能制御値　初期化処理 0
        /// </summary>
        public int AppAllowSso { get; set; } = 0;

        /// <summary>
        /// SSO機能制御値　初期化処理 0
        /// </summary>
        public int ManagerAllowSso { get; set; } = 0;

        /// <summary>
        /// Microsoft認証機能制限中？
        /// </summary>
        public bool Enable { get; set; }

        /// <summary>
        /// 管理者アカウント
        /// </summary>
        public string AdminMsUser { get; set; }

    }

    /// <summary>
    /// テナント管理編集画面 - edit言語モデル
    /// （MS認証連携編集）
    /// </summary>
    /// <seealso cref="System.ComponentModel.DataAnnotations.IValidatableObject" />
    /// <seealso cref="ConMasManager.Models.ISystemMeIdModel" />
    [Serializable]
    public class SystemEditMeIdModel: SystemModel, IValidatableObject, ISystemMeIdModel
    {
        /// <summary>
        /// Connect Manager Appクライアント ID
        /// </summary>
        [Display(Name = "Client ID")]
        public string AppClientId { get; set; }

        /// <summary>
        /// 利用者テナント ID
        /// </summary>
        [Display(Name = "Tenant ID")]
        public string AppTenantId { get; set; }

        /// <summary>
        /// Connect Manager Webクライアント ID
        /// </summary>
        [Display(Name = "Client ID")]
        public string ManagerClientId { get; set; }

        /// <summary>
        /// 管理者テナント ID
        /// </summary>
        [Display(Name = "Tenant ID")]
        public string ManagerTenantId { get; set; }

        /// <summary>
        /// SSO機能制御値　初期化処理 0
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "MeIdSsoAllow")]
        public int AppAllowSso { get; set; } = 0;

        /// <summary>
        /// SSO機能制御値　初期化処理 0
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "MeIdSsoAllow")]
        public int ManagerAllowSso { get; set; } = 0;

        #region 実入力Check
        /// <summary>
        /// Runs length and range checks on the Microsoft ID settings. Each check that fails yields
        /// its own result, so one call can report up to six errors. Empty or whitespace-only IDs
        /// are accepted as unset and produce no error.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // The length rule applies only when the App client ID holds something other than
            // whitespace.
            if (!string.IsNullOrWhiteSpace(AppClientId))
            {
                // Length is measured after trimming, so a value of 100 characters plus surrounding
                // spaces passes, while 101 characters fails. The message is formatted with the
                // label "Client ID" and the limit 100.
                if (AppClientId.Trim().Length > 100)
                {
                    yield return new ValidationResult(
                        string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MessageStringOverLength, "Client ID", 100),
                        new[] { "AppClientId" });
                }
            }

            // The same trimmed 100-character limit for the App tenant ID, reported under the label
            // "Tenant ID".
            if (!string.IsNullOrWhiteSpace(AppTenantId))
            {
                if (AppTenantId.Trim().Length > 100)
                {
                    yield return new ValidationResult(
                        string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MessageStringOverLength, "Tenant ID", 100),
                        new[] { "AppTenantId" });
                }
            }

            // The Manager client ID gets the same 100-character check. Its message uses the same
            // "Client ID" label as the App field and is told apart only by the member name
            // "ManagerClientId".
            if (!string.IsNullOrWhiteSpace(ManagerClientId))
            {
                if (ManagerClientId.Trim().Length > 100)
                {
                    yield return new ValidationResult(
                        string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MessageStringOverLength, "Client ID", 100),
                        new[] { "ManagerClientId" });
                }
            }

            // The Manager tenant ID gets the last of the four length checks, with the "Tenant ID"
            // label and the member name "ManagerTenantId".
            if (!string.IsNullOrWhiteSpace(ManagerTenantId))
            {
                if (ManagerTenantId.Trim().Length > 100)
                {
                    yield return new ValidationResult(
                        string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MessageStringOverLength, "Tenant ID", 100),
                        new[] { "ManagerTenantId" });
                }
            }

            // The SSO setting must be 0 or 1, and 0 is the property's initial value. Any other
            // value, for example 2 or -1, gives the generic invalid-value message on AppAllowSso.
            if (AppAllowSso != 0 && AppAllowSso != 1)
            {
                yield return new ValidationResult(
                    Wellarix.BrilaTra.Properties.IRResources.IRResource.InvalidError,
                    new[] { "AppAllowSso" });
            }

            // The same 0-or-1 rule for the Manager side, reported separately so that both SSO
            // fields can be flagged at once.
            if (ManagerAllowSso != 0 && ManagerAllowSso != 1)
            {
                yield return new ValidationResult(
                    Wellarix.BrilaTra.Properties.IRResources.IRResource.InvalidError,
                    new[] { "ManagerAllowSso" });
            }
        }
        #endregion
    }

    /// <summary>
    /// リアルタイムライマット管理画面 - index言語モデル
    /// </summary>
    /// <seealso cref="ConMasManager.Models.SystemModel" />
    [Serializable]
    public class SystemTaskIndexModel: SystemModel
    {
        /// <summary>
        /// チェック要素
        /// </summary>
        public string chkFiles { get; set; }
        /// <summary>
        /// ページ番号
        /// </summary>
        public int pageIndex { get; set; }
        /// <summary>
        /// ページ内レコード数
        /// </summary>
        [Display(ResourceType = typeof(Wellarix.BrilaTra.Properties.IRResources.IRResource), Name = "SystemResource_recordCount")]
        public int pageSize { get; set; }
        /// <summary>
        /// ページ内レコード数検索条件
        /// </summary>
        public SelectListEx pageSizeList { get; set; }
        /// <summary>
        /// ページリスト
        /// </summary>
        public PaginatedList<mst_task> mst_tasks { get; set; }
        /// <summary>
        /// 検索条件：名称
        /// </summary>
        public string searchName { get; set; }
        /// <summary>
        /// 検索条件：remark
        /// </summary>
        public string searchRemark { get; set; }

        /// <summary>
        /// Presets the inherited mode to Manage.task when the model is created. Any code that reads
        /// mode from the base model then sees the task value without the caller setting it.
        /// </summary>
        public SystemTaskIndexModel()
        {
            this.mode = Manage.task;
        }
    }

    /// <summary>
    /// リアルタイムライマット管理画面 - edit言語モデル
    /// </summary>
    [Serializable]
    public class SystemTaskEditModel
    {
        /// <summary>
        /// 削除flag
        /// </summary>
        public bool isDelete { get; set; }
        /// <summary>
        /// 対象
        /// </summary>
        public mst_task Task { get; set; }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SystemTaskEditModel()
        {
            // Creates an empty mst_task so Task is not null right after construction. A new-record
            // form can read or bind to Task's members before any data is loaded.
            Task = new mst_task();
        }
    }
}
