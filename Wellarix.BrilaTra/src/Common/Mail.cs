using Wellarix.BrilaTra.API.Utility;
using Wellarix.BrilaTra.Common.MailSend;
using Wellarix.Standard.Db;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Xml.Linq;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// メール通知
    /// 設定(Mail.xml)と種別ごとのテンプレート(MailXxx.xml)は mst_mail(mail_file_name, xml_data) に格納されます。
    /// Mail.xml: server/port/user/pass/ssl/useOAuth/oauth*、managerRoot、signature、
    ///   send/{宛先種別}(宛先メールアドレスを返すSQL)、formQuery/{クエリ名}(置換項目を返すSQL)。
    /// MailXxx.xml: default 属性(既定テンプレートID)、template(id, priority)/name/form(subject, body)/formQuery(type)/send(to, cc, bcc)/address(type)。
    /// </summary>
    public class Mail
    {
        /// <summary>
        /// 通知種別
        /// </summary>
        public enum Type
        {
            Apply = TemplateKey.Apply,
            Remand = TemplateKey.Remand,
            Approve = TemplateKey.Approve,
            Edit = TemplateKey.Edit,
            Complete = TemplateKey.Complete,
            Change = TemplateKey.Change,
            Terminal = TemplateKey.Terminal,
            TerminalApprove = TemplateKey.TerminalApprove,
            DefApply = TemplateKey.DefApply,
            DefRemand = TemplateKey.DefRemand,
            DefApprove = TemplateKey.DefApprove,

            // 呼び出し元(管理サイト)での別名。値は上の種別と同じです。
            // 帳票の承認・差戻・完了・申請(ワークフロー)
            APPROVE = Approve, SectionApproval = Approve,
            NOT_APPROVE = Remand, SectionReject = Remand, NOTPHYSICAL_CLUSTERRE = Remand,
            COMPLETE = Complete, CheckRepTop = Complete,
            WorkflowSet = Apply,
            // 定義の申請・差戻・承認(送信先は定義申請者・承認者など)
            DefApproveAsk = DefApply, DefApplyA = DefApply, TypeSender = DefApply,
            DefReject = DefRemand, TerminalA = DefRemand, TypeSendAfter = DefRemand,
            DefUpdateA = DefApprove, TypeContent = DefApprove,
            // 端末申請(置換項目 user_id, user_name, url)と端末承認(送信先は申請者)
            TypeApproveCompleteCancel = Terminal,
            TypeTerminal = TerminalApprove,
            // クラスター単位の通知(置換項目は Mail.xml の最初の formQuery)
            TypeSendDef = Apply, TypeReject = Remand, TypeApprove = Approve, TypeSendDefAfter = Change,
            // 帳票単位の通知(置換項目は Mail.xml の最後の formQuery)
            TypeReplace = Complete, TerminalR = Complete, TypeRemand = Edit, DefApplyR = Edit,
            // メール設定画面の一覧(テンプレートファイルの順: GetTypeToData)
            REQUEST_INVITATION_EXTERNAL = Apply, USER_ADD = Remand, REQUEST_INVITATION_EXISTING_USER = Approve,
            USER_CHANGE_ROLE_MANAGER = Complete, APPEND_USER_TO_GROUP = Change, CHANGE_PERMISSION_ATTRIBUTE = Terminal,
            MESSAGE_SELECT = TerminalApprove, MESSAGE_REWRITE = DefApply, MESSAGE_APPROVAL = DefRemand,
            MESSAGE_REMAND = DefApprove, MESSAGE_REJECTIONAL = Edit,
        }

        public const string FILE_MAIL = "Mail.xml";
        public const string FILE_MAIL_APPLY = "MailApply.xml";
        public const string FILE_MAIL_REMAND = "MailRemand.xml";
        public const string FILE_MAIL_APPROVE = "MailApprove.xml";
        public const string FILE_MAIL_EDIT = "MailEdit.xml";
        public const string FILE_MAIL_COMPLETE = "MailComplete.xml";
        public const string FILE_MAIL_CHANGE = "MailChange.xml";
        public const string FILE_MAIL_TERMINAL = "MailTerminal.xml";
        public const string FILE_MAIL_TERMINAL_APPROVE = "MailTerminalApprove.xml";
        public const string FILE_MAIL_DEF_APPLY = "MailDefApply.xml";
        public const string FILE_MAIL_DEF_REMAND = "MailDefRemand.xml";
        public const string FILE_MAIL_DEF_APPROVE = "MailDefApprove.xml";

        private readonly ConnectionManager cm;
        private readonly string userId;
        private readonly string urlHost;
        private readonly string userName;
        private readonly MailReplaceInfomationTerminal terminalInfo;

        public Mail(ConnectionManager cm)
        {
            this.cm = cm;
        }

        /// <param name="urlHost">URL の {0} に入るホスト名(managerRoot)</param>
        public Mail(ConnectionManager cm, string userId, string urlHost, string userName)
        {
            this.cm = cm;
            this.userId = userId;
            this.urlHost = urlHost;
            this.userName = userName;
        }

        public Mail(ConnectionManager cm, string userId, MailReplaceInfomationTerminal terminalInfo)
        {
            this.cm = cm;
            this.userId = userId;
            this.terminalInfo = terminalInfo;
        }

        /// <summary>
        /// 種別の順(申請, 差戻, 承認, 完了, 変更, 端末, 端末承認, 定義申請, 定義差戻, 定義承認, 修正)に並んだ値から、種別の値を返します。
        /// </summary>
        public static object GetTypeToData(Type type, params object[] data)
        {
            Type[] order = { Type.Apply, Type.Remand, Type.Approve, Type.Complete, Type.Change, Type.Terminal,
                Type.TerminalApprove, Type.DefApply, Type.DefRemand, Type.DefApprove, Type.Edit };
            return data[Array.IndexOf(order, type)];
        }

        /// <summary>
        /// 帳票が完了(edit_refer_status 4)しているか
        /// </summary>
        public bool IsComplete(int topId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "SELECT edit_refer_status FROM rep_top WHERE rep_top_id = :rep_top_id";
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", topId));
                object status = command.ExecuteScalar();
                return status != null && status != DBNull.Value && Convert.ToInt32(status) == 4;
            }
        }

        /// <summary>
        /// 種別名から種別を返します。
        /// </summary>
        public static Type GetStrToType(string str)
        {
            return (Type)Enum.Parse(typeof(Type), str, true);
        }

        /// <summary>
        /// 種別のテンプレートファイル名を返します。
        /// </summary>
        public static string GetFileName(Type type)
        {
            return (string)GetTypeToData(type, FILE_MAIL_APPLY, FILE_MAIL_REMAND, FILE_MAIL_APPROVE, FILE_MAIL_COMPLETE,
                FILE_MAIL_CHANGE, FILE_MAIL_TERMINAL, FILE_MAIL_TERMINAL_APPROVE, FILE_MAIL_DEF_APPLY, FILE_MAIL_DEF_REMAND,
                FILE_MAIL_DEF_APPROVE, FILE_MAIL_EDIT);
        }

        /// <summary>
        /// 種別の既定テンプレートID(テンプレートファイルの default 属性)を返します。未設定は空文字。
        /// </summary>
        public static string GetDefaultTempleteId(Type type)
        {
            using (ConnectionManager manager = new ConnectionManager(ConfigurationManager.ConnectionStrings["db"].ConnectionString))
            {
                XElement element = new Mail(manager).GetMailSetting(GetFileName(type));
                return element?.Attribute("default")?.Value ?? string.Empty;
            }
        }

        /// <summary>
        /// 設定ファイル(mst_mail)を読み込みます。登録されていない場合は null。
        /// </summary>
        public XElement GetMailSetting(string file)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "SELECT xml_data FROM mst_mail WHERE mail_file_name = :mail_file_name";
                command.Parameters.Add(DbFactory.CreateParameter("mail_file_name", file));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    if (dt.Rows.Count == 0 || string.IsNullOrEmpty(dt.Rows[0][0].ToString())) return null;
                    return XElement.Parse(dt.Rows[0][0].ToString());
                }
            }
        }

        /// <summary>
        /// 設定ファイル(mst_mail)を保存します。
        /// </summary>
        public void SaveFile(string file, XElement element, string user, string host, DateTime now)
        {
            if (cm.GetConnection().State != ConnectionState.Open) cm.GetConnection().Open();
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "UPDATE mst_mail SET xml_data = :xml_data WHERE mail_file_name = :mail_file_name";
                command.Parameters.Add(DbFactory.CreateParameter("xml_data", element.ToString()));
                command.Parameters.Add(DbFactory.CreateParameter("mail_file_name", file));
                if (command.ExecuteNonQuery() == 0)
                {
                    command.CommandText = "INSERT INTO mst_mail (mail_file_name, xml_data) VALUES (:mail_file_name, :xml_data)";
                    command.ExecuteNonQuery();
                }
            }
            Global.logger.Info(string.Format("mail setting saved: {0} ({1}@{2} {3:yyyy/MM/dd HH:mm:ss})", file, user, host, now));
        }

        /// <summary>
        /// Mail.xml の送信設定を MailSetting に変換します。
        /// </summary>
        public MailSetting ConvertMailXml2MailSetting(XElement xml)
        {
            int port;
            return new MailSetting
            {
                Server = xml.Element("server")?.Value,
                Port = int.TryParse(xml.Element("port")?.Value, out port) ? port : (int?)null,
                User = xml.Element("user")?.Value,
                Pass = xml.Element("pass")?.Value,
                Ssl = ToBool(xml.Element("ssl")?.Value),
                UseOAuth = ToBool(xml.Element("useOAuth")?.Value),
                OAuthProvider = xml.Element("oauthProvider")?.Value,
                OAuthClientId = xml.Element("oauthClientId")?.Value,
                OAuthClientSecret = xml.Element("oauthClientSecret")?.Value,
                OAuthTenantId = xml.Element("oauthTenantId")?.Value,
            };
        }

        private static bool ToBool(string value)
        {
            return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 通知メールを送信します。テンプレート(templateId、空なら既定)が無い種別や、宛先が無い場合は送信しません。
        /// 送信結果は conmas_mail_send_log に記録され、送信エラーは呼び出し元に返ります。
        /// </summary>
        public void Send(Type type, int topId, int sheetId, int clusterId, string templateId)
        {
            XElement setting = GetMailSetting(FILE_MAIL);
            XElement file = GetMailSetting(GetFileName(type));
            if (setting == null || file == null)
            {
                Global.logger.Debug("mail setting not registered: " + type);
                return;
            }
            if (string.IsNullOrEmpty(templateId)) templateId = file.Attribute("default")?.Value;
            XElement template = file.Elements("template").FirstOrDefault(t => t.Attribute("id")?.Value == templateId);
            if (template == null)
            {
                Global.logger.Debug(string.Format("mail template not found: {0} id={1}", type, templateId));
                return;
            }

            string locale = SystemUtil.GetLocale(cm);
            var parameters = new Dictionary<string, object>
            {
                { "user_id", userId },
                { "rep_top_id", topId },
                { "def_top_id", topId },
                { "rep_sheet_id", sheetId },
                { "cluster_id", clusterId },
                { "term_id", terminalInfo == null || string.IsNullOrEmpty(terminalInfo.term_id) ? -1 : int.Parse(terminalInfo.term_id) },
            };

            // 置換項目: テンプレートの formQuery の結果(1行目) + URL・ログインユーザー・端末情報
            var values = new Dictionary<string, string>();
            string queryName = template.Element("formQuery")?.Attribute("type")?.Value;
            string query = string.IsNullOrEmpty(queryName) ? null : setting.Element("formQuery")?.Element(queryName)?.Value;
            if (!string.IsNullOrEmpty(query))
            {
                using (DataTable dt = Select(query, parameters))
                {
                    if (dt.Rows.Count > 0)
                    {
                        foreach (DataColumn column in dt.Columns) values[column.ColumnName] = dt.Rows[0][column].ToString();
                    }
                }
            }
            values["url"] = string.Format(setting.Element("managerRoot")?.Value ?? string.Empty, urlHost);
            values["user_id"] = userId;
            values["user_name"] = string.IsNullOrEmpty(userName) ? SystemUtil.GetUserName(cm, userId) : userName;
            if (terminalInfo != null)
            {
                values["terminal_id"] = terminalInfo.term_id;
                values["terminal_name"] = terminalInfo.term_name;
                values["terminal_physical_id"] = terminalInfo.physical_id;
                values["terminal_remarks"] = terminalInfo.term_remarks;
                values["applicant"] = terminalInfo.applicant;
                values["applicant_name"] = terminalInfo.applicant_name;
                values["applicant_time"] = terminalInfo.applicant_date;
                values["applicant_comment"] = terminalInfo.applicant_comment;
            }

            string subject = Replace(Localized(template.Element("form"), "subject", locale), values);
            string body = Replace(Localized(template.Element("form"), "body", locale), values) + (setting.Element("signature")?.Value ?? string.Empty);
            string templateName = Localized(template, "name", locale);
            string priority = template.Attribute("priority")?.Value;

            XElement send = template.Element("send");
            List<string> to = GetAddresses(setting, send?.Element("to"), parameters);
            List<string> cc = GetAddresses(setting, send?.Element("cc"), parameters);
            List<string> bcc = GetAddresses(setting, send?.Element("bcc"), parameters);
            if (to.Count + cc.Count + bcc.Count == 0)
            {
                Global.logger.Debug(string.Format("mail has no destination: {0} id={1}", type, templateId));
                return;
            }

            IMailSender sender = MailSenderBase.GetMailSender(cm, userId, ConvertMailXml2MailSetting(setting));
            string errorMessage = null;
            try
            {
                sender.Send(subject, body, priority, to, cc, bcc);
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                throw;
            }
            finally
            {
                sender.InsertMailSendLog(NoticeTemplate.KeyName(type), templateId, templateName, to, cc, bcc, subject, body, priority, errorMessage);
            }
        }

        /// <summary>
        /// 宛先を解決します。type="direct" は要素の値、それ以外は Mail.xml の send/{type} のSQLが返すアドレスです。
        /// </summary>
        private List<string> GetAddresses(XElement setting, XElement addresses, Dictionary<string, object> parameters)
        {
            var result = new List<string>();
            if (addresses == null) return result;
            foreach (XElement address in addresses.Elements("address"))
            {
                string type = address.Attribute("type")?.Value;
                if (type == "direct")
                {
                    if (!string.IsNullOrEmpty(address.Value)) result.Add(address.Value);
                    continue;
                }
                string query = string.IsNullOrEmpty(type) ? null : setting.Element("send")?.Element(type)?.Value;
                if (string.IsNullOrEmpty(query)) continue;
                using (DataTable dt = Select(query, parameters))
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        if (!string.IsNullOrEmpty(row[0].ToString())) result.Add(row[0].ToString());
                    }
                }
            }
            return result.Distinct().ToList();
        }

        private DataTable Select(string query, Dictionary<string, object> parameters)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = query;
                foreach (var p in parameters)
                {
                    if (query.Contains(":" + p.Key)) command.Parameters.Add(DbFactory.CreateParameter(p.Key, p.Value));
                }
                return CommandUtility.GetDataSet(command).Tables[0];
            }
        }

        private static string Localized(XElement parent, string name, string locale)
        {
            if (parent == null) return string.Empty;
            XElement element = parent.Elements(name).FirstOrDefault(e => e.Attribute("locale")?.Value == locale) ?? parent.Element(name);
            return element?.Value ?? string.Empty;
        }

        /// <summary>
        /// {項目名} を値に置き換えます。項目に無い {…} はそのまま残ります。
        /// </summary>
        private static string Replace(string text, Dictionary<string, string> values)
        {
            foreach (var v in values) text = text.Replace("{" + v.Key + "}", v.Value ?? string.Empty);
            return text;
        }
    }
}
