/// <summary>
/// システム ＞ モジュールオプション設定画面 ＞ Webhook パラメータと状態を定義する
/// </summary>
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web;
using System.Web.Mvc;
namespace ConMasManager.Models
{
    /// <summary>
    /// Backs the webhook settings form: name, URL and request are required, with messages and
    /// labels taken from IRResource, and the select lists start empty and are filled by the Create
    /// methods below. CreateParamSelectList and GetParamForSave both read
    /// webhookParameter.parameters, so webhookParameter and its parameters list must be set before
    /// either is called, or accessing them throws a NullReferenceException.
    /// </summary>
    [Serializable]
    public class SystemWebhookSettingModel : SystemModel
    {
        #region プロパティ

        /// <summary>
        /// Webhook識別ID
        /// </summary>
        public int webhook_id { get; set; }

        /// <summary>
        /// Webhook連携先
        /// </summary>
        public string webhook_to { get; set; }

        /// <summary>
        /// Webhook名
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(IRResource), ErrorMessageResourceName = "MSG_REQUIRED")]
        [Display(ResourceType = typeof(IRResource), Name = "WebhookSettingName")]
        public string webhook_name { get; set; }

        /// <summary>
        /// Webhook URL
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(IRResource), ErrorMessageResourceName = "MSG_REQUIRED")]
        [Display(ResourceType = typeof(IRResource), Name = "WebhookUrl")]
        public string webhook_url { get; set; }

        /// <summary>
        /// Webhook request
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(IRResource), ErrorMessageResourceName = "MSG_REQUIRED")]
        [Display(ResourceType = typeof(IRResource), Name = "WebhookRequest")]
        public string webhook_request { get; set; }


        /// <summary>
        /// Webhookパラメータ
        /// </summary>
        public WebhookParameter webhookParameter { get; set; }

        /// <summary>
        /// Token
        /// </summary>
        public string token { get; set; }

        /// <summary>
        /// リトライ回数
        /// </summary>
        public int retry_cnt { get; set; }

        /// <summary>
        /// エラー発生時の挙動
        /// </summary>
        public string error_occur { get; set; }

        /// <summary>
        /// 通知キャンセル
        /// </summary>
        public string isCanceled { get; set; }

        /// <summary>
        /// Webhook連携先SELECTリスト
        /// </summary>
        public SelectListEx webhookToSelectList { get; set; }

        /// <summary>
        /// リクエスト SELECTリスト
        /// </summary>
        public SelectListEx webhookRequestSelectList { get; set; }

        /// <summary>
        /// Webhookパラメータ SELECTリスト
        /// </summary>
        public List<SelectListEx> webhookParamSelectList { get; set; }

        /// <summary>
        /// リトライ回数 SELECTリスト
        /// </summary>
        public SelectListEx retryCountList { get; set; }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SystemWebhookSettingModel()
        {
            // Each list starts empty rather than null, so the form can be drawn before any Create
            // method has filled it. Code that reads a list's items does not need a null check.
            webhookToSelectList = new SelectListEx(new List<SelectListExItem>());
            // The request list is filled from CreateRequestSelectList, which returns a new item
            // list on each call rather than setting this property.
            webhookRequestSelectList = new SelectListEx(new List<SelectListExItem>());
            retryCountList = new SelectListEx(new List<SelectListExItem>());
            // This holds no per-row lists until CreateParamSelectList runs, and that method
            // replaces the whole list.
            webhookParamSelectList = new List<SelectListEx>();
        }
        #endregion

        #region メソッド
        /// <summary>
        /// Webhook連携先のセレクトリストアイテムを作成する
        /// </summary>
        /// <param name="exceptGeneral">汎用を除外するかどうか</param>
        /// <returns>セレクトリストアイテム</returns>
        public List<SelectListExItem> CreateWebhookToSelectList(bool exceptGeneral = false)
        {
            // Items are added in display order, and each Value is the enum member name while each
            // Text is the localized label. With the default false the result is General, Other,
            // Workflow, Nocoder (four items). With true it is Other, Workflow, Nocoder (three
            // items).
            List<SelectListExItem> selectListItem = new List<SelectListExItem>();
            // 汎用を除外しない場合はリストに汎用を追加
            if (!exceptGeneral)
            {
                // General is the only entry that depends on the flag, and it is placed first when
                // included.
                selectListItem.Add(new SelectListExItem
                {
                    Value = WebhookType.General.ToString(),
                    Text = IRResource.General
                });
            }
            // Other, Workflow and Nocoder are always present, in this fixed order.
            selectListItem.Add(new SelectListExItem
            {
                Value = WebhookType.Other.ToString(),
                Text = IRResource.Other
            });
            selectListItem.Add(new SelectListExItem
            {
                Value = WebhookType.Workflow.ToString(),
                Text = IRResource.Workflow
            });
            selectListItem.Add(new SelectListExItem
            {
                Value = WebhookType.Nocoder.ToString(),
                Text = IRResource.Nocoder
            });
            return selectListItem;
        }

        /// <summary>
        /// リクエストのセレクトリストアイテムを作成する
        /// </summary>
        /// <returns>セレクトアイテム</returns>
        public List<SelectListExItem> CreateRequestSelectList()
        {
            // There are two items, Get then Post. Both Value and Text are the raw enum names, so
            // these labels are not localized, unlike the other lists here.
            List<SelectListExItem> selectListItem = new List<SelectListExItem>();
            selectListItem.Add(new SelectListExItem
            {
                Value = RequestType.Get.ToString(),
                Text = RequestType.Get.ToString()
            });
            selectListItem.Add(new SelectListExItem
            {
                Value = RequestType.Post.ToString(),
                Text = RequestType.Post.ToString()
            });
            return selectListItem;
        }

        /// <summary>
        /// パラメータのセレクトリスト（Webhookの情報に応じて動的に変化）を作成する
        /// </summary>
        public void CreateParamSelectList()
        {
            // A new outer list is created on each call, so calling again does not pile up rows.
            // Entry i of the result belongs to webhookParameter.parameters[i], which keeps the
            // form rows and the dropdowns lined up by index. An empty parameters list gives an
            // empty result.
            webhookParamSelectList = new List<SelectListEx>();
            for (int i = 0; i < webhookParameter.parameters.Count; i++)
            {
                // Each row gets its own item list of 21 options: a blank entry, four definition
                // and report fields, ten report remarks, five system keys and the login user ID.
                // Building the list inside the loop keeps rows from sharing one item list.
                List<SelectListExItem> selectListItem = new List<SelectListExItem>();
                // 空欄
                selectListItem.Add(new SelectListExItem
                {
                    Value = string.Empty,
                    Text = string.Empty
                });
                // 定義書ID
                selectListItem.Add(new SelectListExItem
                {
                    Value = ParamType.DefinitionId.ToString(),
                    Text = IRResource.DefinitionForm + "ID"
                });
                // 帳票ID
                selectListItem.Add(new SelectListExItem
                {
                    Value = ParamType.ReportId.ToString(),
                    Text = IRResource.InputReport + "ID"
                });
                // 定義書名
                selectListItem.Add(new SelectListExItem
                {
                    Value = ParamType.DefinitionName.ToString(),
                    Text = IRResource.DefinitionFormName
                });
                // 入力帳票名
                selectListItem.Add(new SelectListExItem
                {
                    Value = ParamType.ReportName.ToString(),
                    Text = IRResource.InputReportName
                });
                // 帳票備考１
                selectListItem.Add(new SelectListExItem
                {
                    Value = ParamType.ReportRemarks1.ToString(),
                    Text = IRResource.report_remarks1
                });
                // 帳票備考２
                selectListItem.Add(new SelectListExItem
                {
                    Value = ParamType.ReportRemarks2.ToString(),
                    Text = IRResource.report_remarks2
                });
                // 帳票備考３
                selectListItem.Add(new SelectListExItem
                {
                    Value = ParamType.ReportRemarks3.ToString(),
                    Text = IRResource.report_remarks3
                });
                // 帳票備考４
                selectListItem.Add(new SelectListExItem
                {
                    Value = ParamType.ReportRemarks4.ToString(),
                    Text = IRResource.report_remarks4
                });
                // 帳票備考５
                selectListItem.Add(new SelectListExItem
                {
                    Value = ParamType.ReportRemarks5.ToString(),
                    Text = IRResource.report_remarks5
                });
                // 帳票備考６
                selectListItem.Add(new SelectListExItem
                {
                    Value = ParamType.ReportRemarks6.ToString(),
                    Text = IRResource.report_remarks6
                });
                // 帳票備考７
                selectListItem.Add(new SelectListExItem
                {
                    Value = ParamType.ReportRemarks7.ToString(),
                    Text = IRResource.report_remarks7
                });
                // 帳票備考８
                selectListItem.Add(new SelectListExItem
                {
                    Value = ParamType.ReportRemarks8.ToString(),
                    Text = IRResource.report_remarks8
                });
                // 帳票備考９
                selectListItem.Add(new SelectListExItem
                {
                    Value = ParamType.ReportRemarks9.ToString(),
                    Text = IRResource.report_remarks9
                });
                // 帳票備考10
                selectListItem.Add(new SelectListExItem
                {
                    Value = ParamType.ReportRemarks10.ToString(),
                    Text = IRResource.report_remarks10
                });
                // システム管理欄１
                selectListItem.Add(new SelectListExItem
                {
                    Value = ParamType.SystemKeys1.ToString(),
                    Text = String.Format(IRResource.system_key, 1)
                });
                // システム管理欄２
                selectListItem.Add(new SelectListExItem
                {
                    Value = ParamType.SystemKeys2.ToString(),
                    Text = String.Format(IRResource.system_key, 2)
                });
                // システム管理欄３
                selectListItem.Add(new SelectListExItem
                {
                    Value = ParamType.SystemKeys3.ToString(),
                    Text = String.Format(IRResource.system_key, 3)
                });
                // システム管理欄４
                selectListItem.Add(new SelectListExItem
                {
                    Value = ParamType.SystemKeys4.ToString(),
                    Text = String.Format(IRResource.system_key, 4)
                });
                // システム管理欄５
                selectListItem.Add(new SelectListExItem
                {
                    Value = ParamType.SystemKeys5.ToString(),
                    Text = String.Format(IRResource.system_key, 5)
                });
                // ログインユーザID
                selectListItem.Add(new SelectListExItem
                {
                    Value = ParamType.LoginUserID.ToString(),
                    Text = IRResource.loginUserId
                });
                // The row's stored paramType is passed as the selected value, so each dropdown
                // opens on that parameter's current choice. "Value" and "Text" name the item
                // properties used for the option value and the shown label.
                webhookParamSelectList.Add(new SelectListEx(selectListItem, "Value", "Text", webhookParameter.parameters[i].paramType));
            }
        }

        /// <summary>
        /// リトライ回数のセレクトリストアイテムを作成する
        /// </summary>
        /// <returns>セレクトアイテム</returns>
        public List<SelectListExItem> CreateRetryCountList()
        {
            // The result holds the options "1" to "5", with Value and Text the same, so a posted
            // choice is the retry count written as a string.
            List<SelectListExItem> selectListItem = new List<SelectListExItem>();
            // The loop runs from 1 to 5 inclusive, giving five options; there is no zero option.
            for(int i = 1; i <= 5; i++)
            {
                SelectListExItem item = new SelectListExItem();
                item.Value = i.ToString();
                item.Text = i.ToString();
                selectListItem.Add(item);
            }
            return selectListItem;
        }

        /// <summary>
        /// パラメータの登録用オブジェクトを取得する
        /// </summary>
        /// <returns>パラメータ登録用オブジェクト</returns>
        public WebhookParameter GetParamForSave()
        {
            // typeResult only serves as the out target for Enum.TryParse in the filter below. The
            // parsed value is thrown away, and only whether parsing succeeded matters.
            ParamType typeResult;
            WebhookParameter param = new WebhookParameter();
            // Only parameters whose paramType parses as a ParamType name are kept, so rows left on
            // the blank option are dropped, because an empty string does not parse. For example,
            // types "ReportId", "" and "Unknown" give a one-item list holding ReportId. Parsing is
            // case-sensitive, so "reportid" is also dropped. The order of the kept rows is
            // unchanged.
            List<Parameter> paramList = webhookParameter.parameters.Where(r => Enum.TryParse(r.paramType, out typeResult)).Select(r =>
                {
                    // Each kept row is copied into a new Parameter with only paramType and
                    // paramContent set, so the saved object does not share instances with the
                    // form's list.
                    Parameter item = new Parameter()
                    {
                        paramType = r.paramType,
                        paramContent = r.paramContent
                    };
                    return item;
                }).ToList();
            // Only parameters is assigned on the new WebhookParameter; webhookParameter itself is
            // left as it was, so the form's data is not changed by preparing the save.
            param.parameters = paramList;
            return param;
        }
        #endregion
    }
}
