/*
 * Edits one Direct chat notification template and reshapes it for the screen and for the server.
 * The rows of template.destinations drive two parallel lists of dropdowns.
 * CreateDestinationSelectList builds one destination-type dropdown per row, filtered by the
 * TemplateKey being edited. SetDomainSelectList builds one domain dropdown per row, plus one for
 * the test send. Both read template, so it must be set first, and the results follow the order of
 * its rows. GetTemplateForSave strips screen-only values, Validate reports field errors as
 * key/message pairs, and the static helpers map keys and destination types to display labels.
 */
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ConMasManager.Models
{
    /// <summary>
    /// Direct連携テンプレート設定のモデル
    /// </summary>
    [Serializable]
    public class SystemDirectTemplateModel : SystemModel
    {
        //-------------------------------
        // クラス変数宣言
        //-------------------------------
        public TemplateKey key { get; set; }            // テンプレート管理キー
        /// <summary>
        /// Must be assigned before CreateDestinationSelectList, SetDomainSelectList,
        /// GetTemplateForSave or Validate, because each of them reads template and its members
        /// directly.
        /// </summary>
        public DirectTemplate template { get; set; }    // チャットテンプレート
        public bool isDefaultTemplate { get; set; }     // デフォルトテンプレートフラグ

        /// <summary>
        /// Passed as the selected value when testDomainSelectList is built, so set it before
        /// SetDomainSelectList if that domain should come up chosen.
        /// </summary>
        public string testDomainId { get; set; }        // テスト送信先ドメインID
        public string testMailAddress { get; set; }     // テストメール送信先
        public string testTemplateName { get; set; }    // テストメール件名
        public string testContent { get; set; }         // テストメール本文

        /// <summary>
        /// Starts empty and is replaced, not updated, by SetDomainSelectList.
        /// </summary>
        public SelectListEx testDomainSelectList { get; set; }          // テスト送信ドメインのセレクトリスト
        /// <summary>
        /// After SetDomainSelectList, holds one dropdown per entry of template.destinations, in the
        /// same order.
        /// </summary>
        public List<SelectListEx> domainSelectList { get; set; }        // 送信先ドメインのセレクトリスト
        /// <summary>
        /// One dropdown per destination row, rebuilt from scratch by CreateDestinationSelectList;
        /// it offers only the destination types allowed for key.
        /// </summary>
        public List<SelectListEx> destinationSelectList { get; set; }   // 送信先テンプレートの作成リスト

        //---------------------------------
        // SystemDirectTemplateModel初期化
        //---------------------------------
        public SystemDirectTemplateModel()
        {
            // All three lists start empty, so a view rendered before the build methods run gets
            // empty dropdowns rather than nulls.
            testDomainSelectList = new SelectListEx(new List<SelectListExItem>());
            domainSelectList = new List<SelectListEx>();
            destinationSelectList = new List<SelectListEx>();
        }

        /// <summary>
        /// 送信先テンプレートの作成リストを作成する
        /// </summary>
        public void CreateDestinationSelectList()
        {
            // 送信先テンプレートの作成リスト作成（個数判断用）
            destinationSelectList = new List<SelectListEx>();

            // テンプレートリストの件数を確認する
            for (int count = 0; count < template.destinations.Count; count++)
            {
                // 送信先テンプレートの作成リスト作成（アイテム用）
                List<SelectListExItem> destinationItem = new List<SelectListExItem>();

                // 空白行固定値
                destinationItem.Add(new SelectListExItem { Value = String.Empty, Text = String.Empty });

                // Direct送信リスト作成
                destinationItem.Add(new SelectListExItem { Value = (DestinationType.Direct).ToString(), Text = IRResource.direct });

                // ログインユーザーリスト作成(ターミナル処理承認テンプレートは非表示)
                if (key != TemplateKey.TerminalApprove)
                {
                    // Every row's options start with a blank entry and Direct and end with
                    // TalkGroup. LoginUser comes next for every key except TerminalApprove.
                    destinationItem.Add(new SelectListExItem { Value = (DestinationType.LoginUser).ToString(), Text = IRResource.login_user });
                }

                // 申請・差戻・承認・変更テンプレートのみ表示
                // 申請者リスト作成
                // 承認者リスト作成
                // クラスター権限者リスト作成
                if (key == TemplateKey.Apply || key == TemplateKey.Remand || key == TemplateKey.Approve || key == TemplateKey.Change)
                {
                    // Applicant, Approver and ClusterRole are offered only for Apply, Remand,
                    // Approve and Change.
                    destinationItem.Add(new SelectListExItem { Value = (DestinationType.Applicant).ToString(), Text = IRResource.applicant });
                    destinationItem.Add(new SelectListExItem { Value = (DestinationType.Approver).ToString(), Text = IRResource.SystemResource_approver });
                    destinationItem.Add(new SelectListExItem { Value = (DestinationType.ClusterRole).ToString(), Text = IRResource.cluster_role_holder });
                }

                // ターミナル処理・デフォルト端末・配信予約テンプレート以外を表示
                // 帳票作成依頼者リスト作成
                // 帳票作成依頼者_備考1_リスト作成
                // 帳票作成依頼者_備考2_リスト作成
                // 帳票作成依頼者_備考3_リスト作成
                // 帳票作成依頼者_備考4_リスト作成
                // 帳票作成依頼者_備考5_リスト作成
                // 帳票作成依頼者_備考6_リスト作成
                // 帳票作成依頼者_備考7_リスト作成
                // 帳票作成依頼者_備考8_リスト作成
                // 帳票作成依頼者_備考9_リスト作成
                // 帳票作成依頼者_備考10_リスト作成
                if (key != TemplateKey.Terminal && key != TemplateKey.TerminalApprove
                     && key != TemplateKey.DefApply && key != TemplateKey.DefRemand && key != TemplateKey.DefApprove && key != TemplateKey.Schedule)
                {
                    // Report and its ten remark variants are offered for every key except
                    // Terminal, TerminalApprove, the three Def keys and Schedule. For example,
                    // Edit gets 15 options: blank, Direct, LoginUser, Report, remarks 1 to 10, and
                    // TalkGroup.
                    destinationItem.Add(new SelectListExItem { Value = (DestinationType.Report).ToString(), Text = IRResource.report_role_holder });
                    destinationItem.Add(new SelectListExItem { Value = (DestinationType.Report_Remarks1).ToString(), Text = IRResource.report_remarks1 });
                    destinationItem.Add(new SelectListExItem { Value = (DestinationType.Report_Remarks2).ToString(), Text = IRResource.report_remarks2 });
                    destinationItem.Add(new SelectListExItem { Value = (DestinationType.Report_Remarks3).ToString(), Text = IRResource.report_remarks3 });
                    destinationItem.Add(new SelectListExItem { Value = (DestinationType.Report_Remarks4).ToString(), Text = IRResource.report_remarks4 });
                    destinationItem.Add(new SelectListExItem { Value = (DestinationType.Report_Remarks5).ToString(), Text = IRResource.report_remarks5 });
                    destinationItem.Add(new SelectListExItem { Value = (DestinationType.Report_Remarks6).ToString(), Text = IRResource.report_remarks6 });
                    destinationItem.Add(new SelectListExItem { Value = (DestinationType.Report_Remarks7).ToString(), Text = IRResource.report_remarks7 });
                    destinationItem.Add(new SelectListExItem { Value = (DestinationType.Report_Remarks8).ToString(), Text = IRResource.report_remarks8 });
                    destinationItem.Add(new SelectListExItem { Value = (DestinationType.Report_Remarks9).ToString(), Text = IRResource.report_remarks9 });
                    destinationItem.Add(new SelectListExItem { Value = (DestinationType.Report_Remarks10).ToString(), Text = IRResource.report_remarks10 });
                }

                // クラスター別作成テンプレートのみ表示
                // クラスター値リスト作成
                if (key == TemplateKey.Change)
                {
                    // ClusterValue is added only for Change. With the three role entries and the
                    // Report group, that gives Change 19 options.
                    destinationItem.Add(new SelectListExItem { Value = ((DestinationType.ClusterValue).ToString()).ToString(), Text = IRResource.report_cluster_value });
                }

                // デフォルト端末テンプレート
                // デフォルト端末申請者リスト作成
                // 申デフォルト端末承認者リスト作成
                // デフォルト端末更新権限リスト作成
                // デフォルト端末作成権限リスト作成
                if (key == TemplateKey.DefApply || key == TemplateKey.DefRemand || key == TemplateKey.DefApprove)
                {
                    // The three Def keys get these four default-terminal entries instead of the
                    // Report group: 8 options in all.
                    destinationItem.Add(new SelectListExItem { Value = (DestinationType.DefApplicant).ToString(), Text = IRResource.ConMasResource_def_applicant });
                    destinationItem.Add(new SelectListExItem { Value = (DestinationType.DefApprover).ToString(), Text = IRResource.ConMasResource_def_approver });
                    destinationItem.Add(new SelectListExItem { Value = (DestinationType.DefUpdateRole).ToString(), Text = IRResource.def_update_role });
                    destinationItem.Add(new SelectListExItem { Value = (DestinationType.RepCreateRole).ToString(), Text = IRResource.rep_create_role });
                }

                // ターミナル処理承認テンプレートのみ表示
                // ターミナル処理申込者リスト作成
                if (key == TemplateKey.TerminalApprove)
                {
                    // TerminalApprove has no LoginUser and gets this entry instead, so its list is
                    // blank, Direct, TerminalApplicant and TalkGroup.
                    destinationItem.Add(new SelectListExItem { Value = (DestinationType.TerminalApplicant).ToString(), Text = IRResource.terminal_applicant });
                }

                // Schedule gets only this extra entry, giving blank, Direct, LoginUser, this one
                // and TalkGroup.
                if (key == TemplateKey.Schedule)
                {
                    destinationItem.Add(new SelectListExItem { Value = (DestinationType.DefUpdateRole_Sche).ToString(), Text = IRResource.schedule_user });
                }

                // 機器グループ宛先リスト作成
                destinationItem.Add(new SelectListExItem { Value = (DestinationType.TalkGroup).ToString(), Text = IRResource.talk_name });

                // メール連携送信先テンプレート作成リスト作成
                destinationSelectList.Add(new SelectListEx(destinationItem, "Value", "Text", template.destinations[count].destinationType));
            }
        }

        /// <summary>
        /// ドメインリストのセレクトリストを登録する
        /// </summary>
        /// <param name="domainList">ドメインリスト</param>
        public void SetDomainSelectList(List<String[]> domainList)
        {
            // Starts afresh on each call, so calling the method again does not add duplicate rows.
            domainSelectList = new List<SelectListEx>();

            // アイテムリスト作成
            List<SelectListExItem> domainItemList = new List<SelectListExItem>();
            domainList.ForEach(domain =>
            {
                // Each domainList entry is read as a pair: element 0 becomes the option value and
                // element 1 its text. An array shorter than two elements throws
                // IndexOutOfRangeException.
                domainItemList.Add(new SelectListExItem { Value = domain[0], Text = domain[1] });
            });

            // テスト用ドメインのセレクトリスト作成
            testDomainSelectList = new SelectListEx(domainItemList, "Value", "Text", testDomainId);

            // 送信先ドメインのセレクトリスト作成
            for (int count = 0; count < template.destinations.Count; count++)
            {
                // Builds one domain dropdown per destination row, all from the same
                // domainItemList, each with that row's domainId as its selected value.
                domainSelectList.Add(new SelectListEx(domainItemList, "Value", "Text", template.destinations[count].domainId));
            }
        }

        /// <summary>
        /// サーバ保存用のテンプレートを作成する
        /// </summary>
        /// <returns></returns>
        public DirectTemplate GetTemplateForSave()
        {
            // Rows whose destinationType does not parse as a DestinationType, such as a row left
            // on the blank option, are dropped. Of the kept rows, destinationDirect is kept only
            // for Direct and TalkGroup. domainId is kept only for Direct, TalkGroup, the ten
            // remark types and ClusterValue. All other rows get null for both. For example, rows
            // Direct, blank and LoginUser save two destinations, and the LoginUser one has both
            // fields null.
            DestinationType type;

            // サーバへ送信するテンプレート（画面用の値を除外）
            DirectTemplate saveTemplate = new DirectTemplate()
            {
                templateId = template.templateId,
                content = template.content,
                templateName = template.templateName,
                destinations = template.destinations
                        .Where(r => Enum.TryParse<DestinationType>(r.destinationType, out type))
                        .Select(r => new Destination()
                        {
                            destinationType = r.destinationType,
                            destinationDirect = (r.destinationType == (DestinationType.Direct).ToString() ||
                                                r.destinationType == (DestinationType.TalkGroup).ToString()) ? r.destinationDirect : null,
                            domainId = (r.destinationType == (DestinationType.Direct).ToString() ||
                                        r.destinationType == (DestinationType.TalkGroup).ToString() ||
                                        r.destinationType == (DestinationType.Report_Remarks1).ToString() ||
                                        r.destinationType == (DestinationType.Report_Remarks2).ToString() ||
                                        r.destinationType == (DestinationType.Report_Remarks3).ToString() ||
                                        r.destinationType == (DestinationType.Report_Remarks4).ToString() ||
                                        r.destinationType == (DestinationType.Report_Remarks5).ToString() ||
                                        r.destinationType == (DestinationType.Report_Remarks6).ToString() ||
                                        r.destinationType == (DestinationType.Report_Remarks7).ToString() ||
                                        r.destinationType == (DestinationType.Report_Remarks8).ToString() ||
                                        r.destinationType == (DestinationType.Report_Remarks9).ToString() ||
                                        r.destinationType == (DestinationType.Report_Remarks10).ToString() ||
                                        r.destinationType == (DestinationType.ClusterValue).ToString()) ? r.domainId : null
                        }).ToList()
            };

            // Returns a new DirectTemplate with new Destination objects; template itself is left
            // as it was.
            return saveTemplate;
        }

        /// <summary>
        /// 画面表示用のテンプレート名を取得する
        /// </summary>
        /// <param name="key">テンプレート管理キー</param>
        /// <returns></returns>
        public static String GetTemplateName(TemplateKey key)
        {
            String tempName = string.Empty;
            // Each of the twelve listed keys maps to its own resource label; any other key falls
            // through to String.Empty.
            switch (key)
            {
                case TemplateKey.Apply: return IRResource.notification_apply;
                case TemplateKey.Remand: return IRResource.notification_remand;
                case TemplateKey.Approve: return IRResource.notification_approve;
                case TemplateKey.Edit: return IRResource.notification_edit;
                case TemplateKey.Complete: return IRResource.notification_complete;
                case TemplateKey.Change: return IRResource.notification_change;
                case TemplateKey.Terminal: return IRResource.notification_terminal;
                case TemplateKey.TerminalApprove: return IRResource.NotificationTerminalApprove;
                case TemplateKey.DefApply: return IRResource.notification_def_apply;
                case TemplateKey.DefRemand: return IRResource.notification_def_remand;
                case TemplateKey.DefApprove: return IRResource.notification_def_approve;
                case TemplateKey.Schedule: return IRResource.NotificationSchedule;
            }

            return String.Empty;
        }

        /// <summary>
        /// 画面表示用の送信先名を取得する
        /// </summary>
        /// <param name="destinationType">送信先</param>
        /// <returns></returns>
        public static String GetDestinationTypeName(String destinationType)
        {
            DestinationType type;
            // Uses the same resource labels as CreateDestinationSelectList, so a saved type is
            // shown with the text it had in its dropdown. For example, "Report_Remarks3" returns
            // report_remarks3, while an empty or unknown string fails TryParse and returns
            // String.Empty.
            if (Enum.TryParse<DestinationType>(destinationType, out type))
            {
                switch (type)
                {
                    case DestinationType.Direct: return IRResource.direct;
                    case DestinationType.LoginUser: return IRResource.login_user;
                    case DestinationType.Applicant: return IRResource.applicant;
                    case DestinationType.Approver: return IRResource.SystemResource_approver;
                    case DestinationType.ClusterRole: return IRResource.cluster_role_holder;
                    case DestinationType.Report: return IRResource.report_role_holder;
                    case DestinationType.Report_Remarks1: return IRResource.report_remarks1;
                    case DestinationType.Report_Remarks2: return IRResource.report_remarks2;
                    case DestinationType.Report_Remarks3: return IRResource.report_remarks3;
                    case DestinationType.Report_Remarks4: return IRResource.report_remarks4;
                    case DestinationType.Report_Remarks5: return IRResource.report_remarks5;
                    case DestinationType.Report_Remarks6: return IRResource.report_remarks6;
                    case DestinationType.Report_Remarks7: return IRResource.report_remarks7;
                    case DestinationType.Report_Remarks8: return IRResource.report_remarks8;
                    case DestinationType.Report_Remarks9: return IRResource.report_remarks9;
                    case DestinationType.Report_Remarks10: return IRResource.report_remarks10;
                    case DestinationType.ClusterValue: return IRResource.report_cluster_value;
                    case DestinationType.DefApplicant: return IRResource.ConMasResource_def_applicant;
                    case DestinationType.DefApprover: return IRResource.ConMasResource_def_approver;
                    case DestinationType.DefUpdateRole: return IRResource.def_update_role;
                    case DestinationType.RepCreateRole: return IRResource.rep_create_role;
                    case DestinationType.TerminalApplicant: return IRResource.terminal_applicant;
                    case DestinationType.DefUpdateRole_Sche: return IRResource.schedule_user;
                    case DestinationType.TalkGroup: return IRResource.talk_name;
                }
            }

            return String.Empty;
        }

        /// <summary>
        /// 入力チェックを行う
        /// </summary>
        /// <returns>リスト：【キー：key、|バリュー：入力フィールド】、【キー：message、バリュー：エラーメッセージ】</returns>
        public List<Dictionary<string, string>> Validate()
        {
            // Errors are collected, not thrown, so one call reports every failing field; an empty
            // list means the input passed.
            List<Dictionary<string, string>> result = new List<Dictionary<string, string>>();

            // テンプレート名：必須チェック
            if (string.IsNullOrWhiteSpace(template.templateName))
            {
                result.Add(new Dictionary<string, string>() { { "key", "template.templateName" }, { "message", string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_REQUIRED, IRResource.tempName) } });
            }
            else if (template.templateName.IndexOf(",") > -1)
            {
                // A comma anywhere in a non-blank name is rejected, as in "A,B". Because of the
                // else, a blank name reports only the required error.
                result.Add(new Dictionary<string, string>() { { "key", "template.templateName" }, { "message", string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_INVALID, IRResource.tempName, "','") } });
            }

            // 本文：必須チェック
            if (string.IsNullOrWhiteSpace(template.content))
            {
                // The body is checked separately, so a blank name and a blank body give two
                // entries.
                result.Add(new Dictionary<string, string>() { { "key", "template.content" }, { "message", string.Format(Wellarix.BrilaTra.Properties.IRResources.IRResource.MSG_REQUIRED, IRResource.MessageBody) } });
            }

            return result;
        }
    }
}
