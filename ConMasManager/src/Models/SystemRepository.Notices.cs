using Newtonsoft.Json;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Common.MailSend;
using Wellarix.Standard.Db;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace ConMasManager.Models
{
    /// <summary>
    /// 通知(メール・Direct・Webhook)の設定と、送信ログ(メール・Direct・Webhook・MotionBoard・IWpro)の検索・削除・再送
    /// </summary>
    public partial class SystemRepository
    {
        #region 連携設定(mst_external_linkage)

        private XElement LoadLinkage(string key)
        {
            var linkage = MstExternalLinkageManager.SelectByKey(cm, key);
            return linkage == null || string.IsNullOrEmpty(linkage.XmlData) ? new XElement(key) : XElement.Parse(linkage.XmlData);
        }

        private void SaveLinkage(string key, XElement xml)
        {
            if (cm.GetConnection().State != ConnectionState.Open) cm.GetConnection().Open();
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "UPDATE mst_external_linkage SET xml_data = :xml_data WHERE linkage_key = :linkage_key";
                command.Parameters.Add(DbFactory.CreateParameter("xml_data", xml.ToString()));
                command.Parameters.Add(DbFactory.CreateParameter("linkage_key", key));
                if (command.ExecuteNonQuery() == 0)
                {
                    command.CommandText = "INSERT INTO mst_external_linkage (linkage_key, xml_data) VALUES (:linkage_key, :xml_data)";
                    command.ExecuteNonQuery();
                }
            }
        }

        private static void SetElement(XElement xml, string name, string value)
        {
            if (xml.Element(name) == null) xml.Add(new XElement(name));
            xml.Element(name).Value = value ?? string.Empty;
        }

        #endregion

        #region メール

        /// <summary>
        /// メール送信設定(Mail.xml)
        /// </summary>
        public MailBase SelectMailBase(string locale)
        {
            XElement xml = new Mail(cm).GetMailSetting(Mail.FILE_MAIL) ?? new XElement("mail");
            XElement notification = xml.Element("notification") ?? new XElement("notification");
            Func<string, bool> flag = name => notification.Attribute(name)?.Value == "1";
            return new MailBase
            {
                ManagerRoot = xml.Element("managerRoot")?.Value,
                server = xml.Element("server")?.Value,
                port = xml.Element("port")?.Value,
                user = xml.Element("user")?.Value,
                pass = xml.Element("pass")?.Value,
                ssl = string.Equals(xml.Element("ssl")?.Value, "true", StringComparison.OrdinalIgnoreCase) || xml.Element("ssl")?.Value == "1",
                UseOAuth = string.Equals(xml.Element("useOAuth")?.Value, "true", StringComparison.OrdinalIgnoreCase) || xml.Element("useOAuth")?.Value == "1",
                OAuthProvider = xml.Element("oauthProvider")?.Value,
                OAuthClientId = xml.Element("oauthClientId")?.Value,
                OAuthClientSecret = xml.Element("oauthClientSecret")?.Value,
                OAuthTenantId = xml.Element("oauthTenantId")?.Value,
                OAuthUser = xml.Element("oauthUser")?.Value,
                IsOAuthAuthenticated = !string.IsNullOrEmpty(xml.Element("oauthRefreshToken")?.Value),
                signature = xml.Element("signature")?.Value,
                notification_apply = flag("apply"),
                notification_remand = flag("remand"),
                notification_approve = flag("approve"),
                notification_complete = flag("complete"),
                notification_change = flag("change"),
                notification_edit = flag("edit"),
                notification_terminal = flag("terminal"),
                notification_terminal_approve = flag("terminalApprove"),
                notification_def_apply = flag("defApply"),
                notification_def_approve = flag("defApprove"),
                notification_def_remand = flag("defRemand"),
                // 置換項目は formQuery の各 SQL の列と、送信時に必ず入る url, user_id, user_name(001 Mail)。宛先種別は send の要素名
                legendQuerys = (xml.Element("formQuery")?.Elements() ?? Enumerable.Empty<XElement>()).Select(q => new MailLegendQuery
                {
                    queryName = q.Name.LocalName,
                    legends = QueryColumns(q.Value).Concat(new[] { "url", "user_id", "user_name" }).Distinct().Select(c => new MailLegend(c, c)).ToList(),
                }).ToList(),
                sends = (xml.Element("send")?.Elements() ?? Enumerable.Empty<XElement>())
                    .Select(a => new SendAddress { type = a.Name.LocalName, name = a.Name.LocalName }).ToList(),
            };
        }

        /// <summary>
        /// 置換項目の SQL が返す列名(行は読まない)
        /// </summary>
        private List<string> QueryColumns(string query)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "SELECT * FROM (" + query + ") q LIMIT 0";
                foreach (string name in new[] { "rep_top_id", "def_top_id", "rep_sheet_id", "cluster_id", "term_id" })
                {
                    if (query.Contains(":" + name)) command.Parameters.Add(DbFactory.CreateParameter(name, -1));
                }
                if (query.Contains(":user_id")) command.Parameters.Add(DbFactory.CreateParameter("user_id", string.Empty));
                return CommandUtility.GetDataSet(command).Tables[0].Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToList();
            }
        }

        /// <summary>
        /// メール送信設定を保存する(送信元・署名・通知する種別)
        /// </summary>
        public void UpdateMailBase(SystemMailBaseEditModel model)
        {
            Mail mail = new Mail(cm);
            XElement xml = mail.GetMailSetting(Mail.FILE_MAIL) ?? new XElement("mail");
            MailBase b = model.mailBase;
            SetElement(xml, "server", b.server);
            SetElement(xml, "port", b.port);
            SetElement(xml, "user", b.user);
            // 新しいパスワードが入力されたときだけ置き換える(空なら画面が hidden で持ち回った保存済みのもの)
            SetElement(xml, "pass", string.IsNullOrEmpty(model.new_pass) ? b.pass : model.new_pass);
            SetElement(xml, "ssl", b.ssl.ToString());
            SetElement(xml, "useOAuth", b.UseOAuth.ToString());
            SetElement(xml, "oauthProvider", b.OAuthProvider);
            SetElement(xml, "oauthClientId", b.OAuthClientId);
            SetElement(xml, "oauthClientSecret", b.OAuthClientSecret);
            SetElement(xml, "oauthTenantId", b.OAuthTenantId);
            if (b.ManagerRoot != null) SetElement(xml, "managerRoot", b.ManagerRoot);
            SetElement(xml, "signature", b.signature);
            Func<bool, string> v = f => f ? "1" : "0";
            xml.SetElementValue("notification", null);
            xml.Add(new XElement("notification",
                new XAttribute("apply", v(b.notification_apply)), new XAttribute("remand", v(b.notification_remand)),
                new XAttribute("approve", v(b.notification_approve)), new XAttribute("complete", v(b.notification_complete)),
                new XAttribute("change", v(b.notification_change)), new XAttribute("edit", v(b.notification_edit)),
                new XAttribute("terminal", v(b.notification_terminal)), new XAttribute("terminalApprove", v(b.notification_terminal_approve)),
                new XAttribute("defApply", v(b.notification_def_apply)), new XAttribute("defApprove", v(b.notification_def_approve)),
                new XAttribute("defRemand", v(b.notification_def_remand))));
            mail.SaveFile(Mail.FILE_MAIL, xml, null, System.Web.HttpContext.Current?.Request?.UserHostName, DateTime.Now);
        }

        /// <summary>
        /// OAuth 認可の結果(送信元アカウントとトークン)を保存する
        /// </summary>
        public void UpdateMailOAuth(string user, string accessToken, string expires, string refreshToken)
        {
            Mail mail = new Mail(cm);
            XElement xml = mail.GetMailSetting(Mail.FILE_MAIL) ?? new XElement("mail");
            SetElement(xml, "oauthUser", user);
            SetElement(xml, "oauthAccessToken", accessToken);
            SetElement(xml, "oauthExpires", expires);
            SetElement(xml, "oauthRefreshToken", refreshToken);
            mail.SaveFile(Mail.FILE_MAIL, xml, user, System.Web.HttpContext.Current?.Request?.UserHostName, DateTime.Now);
        }

        /// <summary>
        /// 画面のメール送信設定を送信用の設定にする
        /// </summary>
        public MailSetting ConvertMailBase2MailSetting(MailBase mailBase)
        {
            int port;
            return new MailSetting
            {
                Server = mailBase.server,
                Port = int.TryParse(mailBase.port, out port) ? port : (int?)null,
                User = mailBase.user,
                Pass = mailBase.pass,
                Ssl = mailBase.ssl,
                UseOAuth = mailBase.UseOAuth,
                OAuthProvider = mailBase.OAuthProvider,
                OAuthClientId = mailBase.OAuthClientId,
                OAuthClientSecret = mailBase.OAuthClientSecret,
                OAuthTenantId = mailBase.OAuthTenantId,
            };
        }

        private const string MAIL_LOG_SELECT = "SELECT log_id, notification_type, template_id, template_name, destination, subject, content, priority,"
            + " send_time, error_message, ireporter_user FROM conmas_mail_send_log";

        private string MailLogWhere(DbCommand command, MailSendLogSearchData where)
        {
            StringBuilder sql = new StringBuilder(" WHERE 1 = 1");
            AddTimeRange(command, sql, "send_time", where.SendTimeFrom, where.SendTimeFromHour, where.SendTimeTo, where.SendTimeToHour);
            if (!where.StatusSuccess) sql.Append(" AND error_message IS NOT NULL");
            if (!where.StatusFailure) sql.Append(" AND error_message IS NULL");
            var types = new Dictionary<string, bool>
            {
                { "Apply", where.NotificationTypeApply }, { "Remand", where.NotificationTypeRemand }, { "Approve", where.NotificationTypeApprove },
                { "Edit", where.NotificationTypeEdit }, { "Complete", where.NotificationTypeComplete }, { "Change", where.NotificationTypeChange },
                { "Terminal", where.NotificationTypeTerminal }, { "TerminalApprove", where.NotificationTypeTerminalApprove },
                { "DefApply", where.NotificationTypeDefApply }, { "DefRemand", where.NotificationTypeDefRemand }, { "DefApprove", where.NotificationTypeDefApprove },
            };
            AddTypeFilter(sql, "notification_type", types);
            return sql.ToString();
        }

        /// <summary>
        /// 送信時刻の範囲(日付と時刻を別に入力)
        /// </summary>
        private static void AddTimeRange(DbCommand command, StringBuilder sql, string column, DateTime? from, DateTime? fromHour, DateTime? to, DateTime? toHour)
        {
            if (from.HasValue)
            {
                sql.Append(" AND " + column + " >= :time_from");
                command.Parameters.Add(DbFactory.CreateParameter("time_from", from.Value.Date + (fromHour.HasValue ? fromHour.Value.TimeOfDay : TimeSpan.Zero)));
            }
            if (to.HasValue)
            {
                sql.Append(" AND " + column + " <= :time_to");
                command.Parameters.Add(DbFactory.CreateParameter("time_to", to.Value.Date + (toHour.HasValue ? toHour.Value.TimeOfDay : new TimeSpan(23, 59, 59))));
            }
        }

        /// <summary>
        /// 選ばれていない種別を除く(種別名は列の値、1つも選ばれなければ全件)
        /// </summary>
        private static void AddTypeFilter(StringBuilder sql, string column, Dictionary<string, bool> types)
        {
            if (types.Values.All(v => v) || types.Values.All(v => !v)) return;
            sql.Append(" AND " + column + " IN (" + string.Join(",", types.Where(t => t.Value).Select(t => "'" + t.Key + "'")) + ")");
        }

        private static string OrderBy(PageIndexModel page)
        {
            return string.IsNullOrEmpty(page.SortColumn) ? string.Empty : " ORDER BY " + page.SortColumn + " " + page.SortDirection;
        }

        private PaginatedList<T> SelectPage<T>(DbCommand command, string select, string from, PageIndexModel page, Func<DataRow, T> read)
        {
            if (cm.GetConnection().State != ConnectionState.Open) cm.GetConnection().Open();
            command.CommandText = "SELECT COUNT(*) " + from;
            int totalCount = Convert.ToInt32(command.ExecuteScalar());
            int pageSize = page.PageSize != 0 ? page.PageSize : int.Parse(Common.GetMstCommon("DEFAULT_PAGE_SIZE").First().com_value);
            PaginatedList<T> list = new PaginatedList<T>(totalCount, page.PageIndex, pageSize);
            command.CommandText = select + " " + from + OrderBy(page) + " OFFSET " + list.FromIndex + " LIMIT " + list.ToIndex;
            list.SetDataSource(CommandUtility.GetDataSet(command).Tables[0].Rows.Cast<DataRow>().Select(read).ToList().AsQueryable());
            return list;
        }

        private List<T> SelectAll<T>(DbCommand command, string sql, Func<DataRow, T> read)
        {
            command.CommandText = sql;
            return CommandUtility.GetDataSet(command).Tables[0].Rows.Cast<DataRow>().Select(read).ToList();
        }

        private static DateTime? ToTime(object value)
        {
            return value == DBNull.Value ? (DateTime?)null : (DateTime)value;
        }

        private static MailSendLog ReadMailLog(DataRow dr)
        {
            string content = dr["content"].ToString();
            return new MailSendLog
            {
                LogId = dr["log_id"].ToString(),
                NotificationType = dr["notification_type"].ToString(),
                TemplateId = dr["template_id"].ToString(),
                TemplateName = dr["template_name"].ToString(),
                Destination = string.IsNullOrEmpty(dr["destination"].ToString()) ? new MailSenderBase.MailSendLogDestination(new List<string>(), new List<string>(), new List<string>())
                    : JsonConvert.DeserializeObject<MailSenderBase.MailSendLogDestination>(dr["destination"].ToString()),
                Subject = dr["subject"].ToString(),
                Content = content,
                ContentShortend = content.Length > 50 ? content.Substring(0, 50) + "…" : content,
                Priority = dr["priority"].ToString(),
                SendTime = ToTime(dr["send_time"]),
                ErrorMessage = dr["error_message"].ToString(),
                IreporterUser = dr["ireporter_user"].ToString(),
                Status = dr["error_message"] == DBNull.Value ? "Success" : "Failure",
            };
        }

        /// <summary>
        /// メール送信ログ(1ページ分)
        /// </summary>
        public PaginatedList<MailSendLog> GetMailSendLogPaginatedList(SystemMailSendLogModel model)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                string from = "FROM conmas_mail_send_log" + MailLogWhere(command, model.WhereData);
                return SelectPage(command, MAIL_LOG_SELECT.Replace(" FROM conmas_mail_send_log", ""), from, model.PageData,
                    dr => ReadMailLog(dr));
            }
        }

        /// <summary>
        /// メール送信ログの CSV(検索条件の全件)
        /// </summary>
        public byte[] GetMailSendLogCsv(SystemMailSendLogModel model)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                var logs = SelectAll(command, MAIL_LOG_SELECT + MailLogWhere(command, model.WhereData) + OrderBy(model.PageData), ReadMailLog);
                return Csv(new[] { "log_id", "send_time", "status", "notification_type", "template_id", "template_name", "subject", "content", "error_message", "ireporter_user" },
                    logs.Select(l => new object[] { l.LogId, l.SendTime, l.Status, l.NotificationType, l.TemplateId, l.TemplateName, l.Subject, l.Content, l.ErrorMessage, l.IreporterUser }));
            }
        }

        /// <summary>
        /// メール送信ログ1件(無ければ null)
        /// </summary>
        public MailSendLog GetMailSendLogData(string logId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.Parameters.Add(DbFactory.CreateParameter("log_id", logId));
                return SelectAll(command, MAIL_LOG_SELECT + " WHERE log_id = :log_id", ReadMailLog).FirstOrDefault();
            }
        }

        public void DeleteMailSendLog(List<string> logIds)
        {
            DeleteLogs("conmas_mail_send_log", logIds.Cast<object>());
        }

        private void DeleteLogs(string table, IEnumerable<object> logIds)
        {
            if (cm.GetConnection().State != ConnectionState.Open) cm.GetConnection().Open();
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "DELETE FROM " + table + " WHERE log_id = :log_id";
                DbParameter id = DbFactory.CreateParameter("log_id", string.Empty);
                command.Parameters.Add(id);
                foreach (object logId in logIds)
                {
                    id.Value = logId;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// CSV(UTF-8 BOM 付き、全項目をダブルクォートで囲む)
        /// </summary>
        private static byte[] Csv(string[] header, IEnumerable<object[]> rows)
        {
            Func<object, string> quote = v => "\"" + (v is DateTime ? ((DateTime)v).ToString("yyyy/MM/dd HH:mm:ss") : Convert.ToString(v)).Replace("\"", "\"\"") + "\"";
            StringBuilder csv = new StringBuilder();
            csv.AppendLine(string.Join(",", header.Select(quote)));
            foreach (object[] row in rows) csv.AppendLine(string.Join(",", row.Select(quote)));
            return Encoding.UTF8.GetPreamble().Concat(Encoding.UTF8.GetBytes(csv.ToString())).ToArray();
        }

        /// <summary>
        /// CSV を一時ファイルに書き、そのパスを返す
        /// </summary>
        private static string CsvFile(byte[] csv)
        {
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, csv);
            return path;
        }

        #endregion

        #region Direct

        /// <summary>
        /// Direct 連携の基本設定
        /// </summary>
        public DirectSetting SelectDirectBaseSetting()
        {
            XElement xml = LoadLinkage(Direct.key);
            string notification = xml.Element("notification")?.Value;
            return new DirectSetting
            {
                clientId = xml.Element("clientId")?.Value,
                clientSecret = xml.Element("clientSecret")?.Value,
                redirectUrl = xml.Element("redirectUrl")?.Value,
                refreshToken = xml.Element("refreshToken")?.Value,
                notification = string.IsNullOrEmpty(notification) ? new Notification() : JsonConvert.DeserializeObject<Notification>(notification),
            };
        }

        /// <summary>
        /// Direct 連携の基本設定を保存する(テンプレートはそのまま)
        /// </summary>
        public void UpdateDirectBaseSetting(DirectSetting setting)
        {
            XElement xml = LoadLinkage(Direct.key);
            SetElement(xml, "clientId", setting.clientId);
            SetElement(xml, "clientSecret", setting.clientSecret);
            SetElement(xml, "redirectUrl", setting.redirectUrl);
            if (xml.Element("refreshToken")?.Value != setting.refreshToken) xml.SetElementValue("accessToken", null);
            SetElement(xml, "refreshToken", setting.refreshToken);
            SetElement(xml, "notification", JsonConvert.SerializeObject(setting.notification ?? new Notification()));
            SaveLinkage(Direct.key, xml);
        }

        /// <summary>
        /// 種別(TemplateKey 名)ごとのテンプレート設定
        /// </summary>
        public Dictionary<string, DirectTemplateSetting> SelectDirectTemplateSettings()
        {
            return Enum.GetValues(typeof(TemplateKey)).Cast<TemplateKey>().Distinct()
                .ToDictionary(k => k.ToString(), k => SelectDirectTemplateSetting(k.ToString()));
        }

        /// <summary>
        /// 種別(TemplateKey 名)のテンプレート設定
        /// </summary>
        public DirectTemplateSetting SelectDirectTemplateSetting(string key)
        {
            TemplateKey templateKey = (TemplateKey)Enum.Parse(typeof(TemplateKey), key);
            DirectTemplateSetting setting = new DirectTemplateSetting();
            foreach (XElement t in TemplateElements(LoadLinkage(Direct.key), templateKey))
            {
                setting.templates.Add(new DirectTemplate
                {
                    templateId = t.Attribute("id").Value,
                    templateName = t.Element("name")?.Value,
                    content = t.Element("content")?.Value,
                    destinations = string.IsNullOrEmpty(t.Element("destinations")?.Value) ? new List<Destination>()
                        : JsonConvert.DeserializeObject<List<Destination>>(t.Element("destinations").Value),
                });
                if (t.Attribute("default")?.Value == "1") setting.defaultTemplateId = t.Attribute("id").Value;
            }
            return setting;
        }

        private static IEnumerable<XElement> TemplateElements(XElement xml, TemplateKey key)
        {
            return (xml.Element("templates")?.Elements("template") ?? Enumerable.Empty<XElement>())
                .Where(t => { TemplateKey k; return Enum.TryParse(t.Attribute("key")?.Value, out k) && k == key; }).ToList();
        }

        /// <summary>
        /// 種別(TemplateKey 名)のテンプレート設定を保存する(001 の Direct 通知が読む templates/template)
        /// </summary>
        public void UpdateDirectTemplateSetting(string key, DirectTemplateSetting setting)
        {
            TemplateKey templateKey = (TemplateKey)Enum.Parse(typeof(TemplateKey), key);
            XElement xml = LoadLinkage(Direct.key);
            if (xml.Element("templates") == null) xml.Add(new XElement("templates"));
            foreach (XElement t in TemplateElements(xml, templateKey)) t.Remove();
            foreach (DirectTemplate template in setting.templates)
            {
                xml.Element("templates").Add(new XElement("template",
                    new XAttribute("id", template.templateId), new XAttribute("key", templateKey.ToString()),
                    new XAttribute("default", template.templateId == setting.defaultTemplateId ? "1" : "0"),
                    new XElement("name", template.templateName ?? string.Empty),
                    new XElement("content", template.content ?? string.Empty),
                    new XElement("destinations", JsonConvert.SerializeObject((template.destinations ?? new List<Destination>())
                        .Where(d => !string.IsNullOrEmpty(d.destinationType))))));
            }
            SaveLinkage(Direct.key, xml);
        }

        /// <summary>
        /// Direct API のアクセストークン(保存したリフレッシュトークンで取得、未連携は空文字)
        /// </summary>
        public string GetDirectAccessToken()
        {
            DirectSetting setting = SelectDirectBaseSetting();
            if (string.IsNullOrEmpty(setting.refreshToken)) return string.Empty;
            var tokens = DirectApiManager.RefreshAccessToken(setting.clientId, setting.clientSecret, setting.refreshToken);
            XElement xml = LoadLinkage(Direct.key);
            SetElement(xml, "accessToken", tokens["access_token"]);
            if (tokens.ContainsKey("refresh_token")) SetElement(xml, "refreshToken", tokens["refresh_token"]);
            SaveLinkage(Direct.key, xml);
            return tokens["access_token"];
        }

        /// <summary>
        /// 連携している Direct ユーザー(display_name ほか、未連携は null)
        /// </summary>
        public Dictionary<string, string> GetMyDirectUserInfo()
        {
            string accessToken = GetDirectAccessToken();
            if (string.IsNullOrEmpty(accessToken)) return null;
            var me = DirectApiManager.Get(accessToken, "/users/me");
            return me.Properties().ToDictionary(p => p.Name, p => (string)p.Value);
        }

        /// <summary>
        /// 組織の一覧({ID, 名前})
        /// </summary>
        public List<string[]> GetDirectDomainList()
        {
            string accessToken = GetDirectAccessToken();
            if (string.IsNullOrEmpty(accessToken)) return new List<string[]>();
            var items = DirectApiManager.Get(accessToken, "/domains")["items"] as Newtonsoft.Json.Linq.JArray ?? new Newtonsoft.Json.Linq.JArray();
            return items.Select(i => new[] { (string)i["id"], (string)i["name"] }).ToList();
        }

        private const string DIRECT_LOG_SELECT = "SELECT log_id, send_time, status, notification_type, template_id, template_name, destination_type,"
            + " destination_domain_id, destination_mail_address, destination_group_talk_id, content, error_message";

        private static DirectSendLog ReadDirectLog(DataRow dr)
        {
            return new DirectSendLog
            {
                LogId = dr["log_id"].ToString(),
                SendTime = ToTime(dr["send_time"]),
                Status = dr["status"].ToString(),
                NotificationType = dr["notification_type"].ToString(),
                TemplateId = dr["template_id"].ToString(),
                TemplateName = dr["template_name"].ToString(),
                DestinationType = dr["destination_type"].ToString(),
                DestinationDomainId = dr["destination_domain_id"].ToString(),
                DestinationMailAddress = dr["destination_mail_address"].ToString(),
                DestinationGroupTalkId = dr["destination_group_talk_id"].ToString(),
                Content = dr["content"].ToString(),
                ErrorMessage = dr["error_message"].ToString(),
            };
        }

        private static Dictionary<string, bool> NotificationTypes(SearchData where)
        {
            return new Dictionary<string, bool>
            {
                { "Apply", where.NotificationTypeApply }, { "Remand", where.NotificationTypeRemand }, { "Approve", where.NotificationTypeApprove },
                { "Edit", where.NotificationTypeEdit }, { "Complete", where.NotificationTypeComplete }, { "Change", where.NotificationTypeChange },
                { "Terminal", where.NotificationTypeTerminal }, { "TerminalApprove", where.NotificationTypeTerminalApprove },
                { "DefApply", where.NotificationTypeDefApply }, { "DefRemand", where.NotificationTypeDefRemand },
                { "DefApprove", where.NotificationTypeDefApprove }, { "Schedule", where.NotificationTypeSchedule },
            };
        }

        private static string StatusWhere(bool success, bool failure)
        {
            if (success && !failure) return " AND status = 'Success'";
            if (!success && failure) return " AND status <> 'Success'";
            return string.Empty;
        }

        private string DirectLogFrom(DbCommand command, SearchData where)
        {
            StringBuilder sql = new StringBuilder("FROM conmas_direct_send_log WHERE 1 = 1");
            AddTimeRange(command, sql, "send_time", where.SendTimeFrom, where.SendTimeFromHour, where.SendTimeTo, where.SendTimeToHour);
            sql.Append(StatusWhere(where.StatusSuccess, where.StatusFailure));
            AddTypeFilter(sql, "notification_type", NotificationTypes(where));
            if (!string.IsNullOrEmpty(where.TemplateName))
            {
                sql.Append(" AND template_name LIKE :template_name");
                command.Parameters.Add(DbFactory.CreateParameter("template_name", "%" + where.TemplateName + "%"));
            }
            if (!string.IsNullOrEmpty(where.DestinationMailAddress))
            {
                sql.Append(" AND destination_mail_address LIKE :mail_address");
                command.Parameters.Add(DbFactory.CreateParameter("mail_address", "%" + where.DestinationMailAddress + "%"));
            }
            return sql.ToString();
        }

        public PaginatedList<DirectSendLog> GetDirectSendLogPaginatedList(SystemDirectSendLogModel model)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                return SelectPage(command, DIRECT_LOG_SELECT, DirectLogFrom(command, model.WhereData), model.PageData, ReadDirectLog);
            }
        }

        public string GetDirectSendLogCsvFilePath(SystemDirectSendLogModel model)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                var logs = SelectAll(command, DIRECT_LOG_SELECT + " " + DirectLogFrom(command, model.WhereData) + OrderBy(model.PageData), ReadDirectLog);
                return CsvFile(Csv(new[] { "log_id", "send_time", "status", "notification_type", "template_id", "template_name", "destination_type",
                    "destination_domain_id", "destination_mail_address", "destination_group_talk_id", "content", "error_message" },
                    logs.Select(l => new object[] { l.LogId, l.SendTime, l.Status, l.NotificationType, l.TemplateId, l.TemplateName, l.DestinationType,
                        l.DestinationDomainId, l.DestinationMailAddress, l.DestinationGroupTalkId, l.Content, l.ErrorMessage })));
            }
        }

        public DirectSendLog GetDirectSendLogData(string logId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.Parameters.Add(DbFactory.CreateParameter("log_id", logId));
                return SelectAll(command, DIRECT_LOG_SELECT + " FROM conmas_direct_send_log WHERE log_id = :log_id", ReadDirectLog).FirstOrDefault();
            }
        }

        public void DeleteDirectSendLog(List<string> logIds)
        {
            DeleteLogs("conmas_direct_send_log", logIds.Cast<object>());
        }

        #endregion

        #region Webhook

        /// <summary>
        /// Webhook の設定(webhooks/webhook に JSON)。通知する種別ごとに 001 の Webhook 通知が読む templates/template を作り直す
        /// </summary>
        private List<WebhookSetting> LoadWebhooks()
        {
            return LoadLinkage(Webhook.key).Element("webhooks")?.Elements("webhook")
                .Select(w => JsonConvert.DeserializeObject<WebhookSetting>(w.Value)).ToList() ?? new List<WebhookSetting>();
        }

        private void SaveWebhooks(List<WebhookSetting> webhooks)
        {
            XElement xml = LoadLinkage(Webhook.key);
            xml.SetElementValue("webhooks", null);
            xml.SetElementValue("templates", null);
            xml.Add(new XElement("webhooks", webhooks.Select(w => new XElement("webhook", new XAttribute("id", w.webhookId), JsonConvert.SerializeObject(w)))));
            var keys = new Dictionary<TemplateKey, Func<WebhookSetting, bool>>
            {
                { TemplateKey.Apply, w => w.apply }, { TemplateKey.Remand, w => w.remand }, { TemplateKey.Approve, w => w.approve },
                { TemplateKey.Edit, w => w.edit }, { TemplateKey.Complete, w => w.complete }, { TemplateKey.Change, w => w.change },
                { TemplateKey.Terminal, w => w.terminal }, { TemplateKey.TerminalApprove, w => w.terminalapprove },
                { TemplateKey.DefApply, w => w.defapply }, { TemplateKey.DefRemand, w => w.defremand },
                { TemplateKey.DefApprove, w => w.defapprove }, { TemplateKey.Schedule, w => w.schedule },
            };
            xml.Add(new XElement("templates", webhooks.SelectMany(w => keys.Where(k => k.Value(w)).Select(k => new XElement("template",
                new XAttribute("id", w.webhookId), new XAttribute("key", k.Key.ToString()), new XAttribute("default", "1"),
                new XAttribute("type", w.webhookTo ?? string.Empty), new XAttribute("method", w.webhookRequest ?? "POST"),
                new XElement("name", w.webhookName ?? string.Empty), new XElement("url", w.webhookUrl ?? string.Empty),
                new XElement("content", string.Join("\n", (w.webhookParams?.parameters ?? new List<Parameter>()).Select(p => p.paramContent + ": {" + p.paramType + "}"))))))));
            SaveLinkage(Webhook.key, xml);
        }

        public PaginatedList<WebhookSetting> GetWebhookPaginatedList(SystemWebhookIndexModel model)
        {
            List<WebhookSetting> webhooks = LoadWebhooks().OrderBy(w => w.webhookId).ToList();
            int pageSize = model.PageData.PageSize != 0 ? model.PageData.PageSize : int.Parse(Common.GetMstCommon("DEFAULT_PAGE_SIZE").First().com_value);
            return new PaginatedList<WebhookSetting>(webhooks.AsQueryable(), model.PageData.PageIndex, pageSize);
        }

        /// <summary>
        /// Webhook 設定1件(無ければ null)
        /// </summary>
        public WebhookSetting SelectWebhookBaseSetting(int webhookId)
        {
            return LoadWebhooks().FirstOrDefault(w => w.webhookId == webhookId);
        }

        private static void CopySetting(SystemWebhookSettingModel model, WebhookSetting setting)
        {
            setting.webhookTo = model.webhook_to;
            setting.webhookName = model.webhook_name;
            setting.webhookUrl = model.webhook_url;
            setting.webhookRequest = model.webhook_request;
            setting.webhookParams = model.webhookParameter;
            setting.token = model.token;
            setting.retryCnt = model.retry_cnt;
            setting.errorOccur = model.error_occur;
        }

        public void InsertWebhook(SystemWebhookSettingModel model, string userId)
        {
            List<WebhookSetting> webhooks = LoadWebhooks();
            WebhookSetting setting = new WebhookSetting { webhookId = webhooks.Select(w => w.webhookId).DefaultIfEmpty(0).Max() + 1 };
            CopySetting(model, setting);
            webhooks.Add(setting);
            SaveWebhooks(webhooks);
            model.webhook_id = setting.webhookId;
        }

        public void UpdateWebhook(SystemWebhookSettingModel model, string userId)
        {
            List<WebhookSetting> webhooks = LoadWebhooks();
            WebhookSetting setting = webhooks.First(w => w.webhookId == model.webhook_id);
            CopySetting(model, setting);
            SaveWebhooks(webhooks);
        }

        /// <summary>
        /// 汎用 Webhook を登録する(リクエストは保存用に整えたもの)
        /// </summary>
        public void InsertWebhook(SystemWebhookSettingGeneralModel model, string userId)
        {
            List<WebhookSetting> webhooks = LoadWebhooks();
            WebhookSetting setting = new WebhookSetting { webhookId = webhooks.Select(w => w.webhookId).DefaultIfEmpty(0).Max() + 1 };
            CopySetting(model, setting);
            webhooks.Add(setting);
            SaveWebhooks(webhooks);
            model.WebhookId = setting.webhookId;
        }

        public void UpdateWebhook(SystemWebhookSettingGeneralModel model, string userId)
        {
            List<WebhookSetting> webhooks = LoadWebhooks();
            CopySetting(model, webhooks.First(w => w.webhookId == model.WebhookId));
            SaveWebhooks(webhooks);
        }

        private static void CopySetting(SystemWebhookSettingGeneralModel model, WebhookSetting setting)
        {
            setting.webhookTo = model.WebhookTo;
            setting.webhookName = model.WebhookName;
            setting.webhookUrl = model.Endpoint;
            setting.webhookRequest = model.HttpMethod;
            setting.GeneralRequestItem = model.GetGeneralRequestItemForSave();
            setting.retryCnt = model.RetryCount;
        }

        public void UpdateWebhookNotification(SystemWebhookNotificationModel model, string userId)
        {
            List<WebhookSetting> webhooks = LoadWebhooks();
            WebhookSetting w = webhooks.First(s => s.webhookId == model.webhook_id);
            w.apply = model.apply; w.remand = model.remand; w.approve = model.approve; w.edit = model.edit;
            w.complete = model.complete; w.change = model.change; w.terminal = model.terminal; w.terminalapprove = model.terminalapprove;
            w.defapply = model.defapply; w.defremand = model.defremand; w.defapprove = model.defapprove; w.schedule = model.schedule;
            SaveWebhooks(webhooks);
        }

        public void DeleteWebhook(List<int> webhookIds)
        {
            SaveWebhooks(LoadWebhooks().Where(w => !webhookIds.Contains(w.webhookId)).ToList());
        }

        private const string WEBHOOK_LOG_SELECT = "SELECT log_id, inform_time, status, notification_type, webhook_id, paramcontent, error_message";

        private static WebhookSendLog ReadWebhookLog(DataRow dr)
        {
            string content = dr["paramcontent"].ToString();
            WebhookSendLog log = new WebhookSendLog
            {
                LogId = dr["log_id"].ToString(),
                InformTime = ToTime(dr["inform_time"]),
                Status = dr["status"].ToString(),
                NotificationType = dr["notification_type"].ToString(),
                WebhookId = dr["webhook_id"] == DBNull.Value ? 0 : Convert.ToInt32(dr["webhook_id"]),
                ParamContent = content,
                ErrorMessage = dr["error_message"].ToString(),
            };
            try
            {
                // 汎用 Webhook はリクエスト(Params/Body …)、標準 Webhook は項目名と値
                var json = string.IsNullOrEmpty(content) ? null : Newtonsoft.Json.Linq.JObject.Parse(content);
                log.IsParamContentGeneral = json != null && json["Body"] != null;
                if (log.IsParamContentGeneral) log.ParamContentGeneral = json.ToObject<WebhookGeneralRequestItem>();
                else if (json != null) log.ParamContentDic = json.Properties().ToDictionary(p => p.Name, p => p.Value.ToString());
            }
            catch (JsonException)
            {
            }
            return log;
        }

        private string WebhookLogFrom(DbCommand command, SearchData where)
        {
            StringBuilder sql = new StringBuilder("FROM conmas_webhook_send_log WHERE 1 = 1");
            AddTimeRange(command, sql, "inform_time", where.SendTimeFrom, where.SendTimeFromHour, where.SendTimeTo, where.SendTimeToHour);
            sql.Append(StatusWhere(where.StatusSuccess, where.StatusFailure));
            AddTypeFilter(sql, "notification_type", NotificationTypes(where));
            return sql.ToString();
        }

        public PaginatedList<WebhookSendLog> GetWebhookSendLogPaginatedList(SystemWebhookSendLogModel model)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                return SelectPage(command, WEBHOOK_LOG_SELECT, WebhookLogFrom(command, model.WhereData), model.PageData, ReadWebhookLog);
            }
        }

        public string GetWebhookSendLogCsvFilePath(SystemWebhookSendLogModel model)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                var logs = SelectAll(command, WEBHOOK_LOG_SELECT + " " + WebhookLogFrom(command, model.WhereData) + OrderBy(model.PageData), ReadWebhookLog);
                return CsvFile(Csv(new[] { "log_id", "inform_time", "status", "notification_type", "webhook_id", "paramcontent", "error_message" },
                    logs.Select(l => new object[] { l.LogId, l.InformTime, l.Status, l.NotificationType, l.WebhookId, l.ParamContent, l.ErrorMessage })));
            }
        }

        public WebhookSendLog GetWebhookSendLogData(string logId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.Parameters.Add(DbFactory.CreateParameter("log_id", logId));
                return SelectAll(command, WEBHOOK_LOG_SELECT + " FROM conmas_webhook_send_log WHERE log_id = :log_id", ReadWebhookLog).FirstOrDefault();
            }
        }

        public void DeleteWebhookSendLog(List<string> logIds)
        {
            DeleteLogs("conmas_webhook_send_log", logIds.Cast<object>());
        }

        #endregion

        #region MotionBoard / IWpro

        private const string MBCLOUD_LOG_SELECT = "SELECT log_id, status, rep_top_id, rep_top_name, view_name, error_message, sys_update_user, sys_update_time";

        private static MbCloudSendLogData ReadMbCloudLog(DataRow dr)
        {
            return new MbCloudSendLogData
            {
                LogId = Convert.ToInt64(dr["log_id"]),
                Status = Convert.ToInt32(dr["status"]),
                RepTopId = dr["rep_top_id"] == DBNull.Value ? 0 : Convert.ToInt32(dr["rep_top_id"]),
                RepTopName = dr["rep_top_name"].ToString(),
                ViewName = dr["view_name"].ToString(),
                ErrorMessage = dr["error_message"].ToString(),
                SysUpdateUser = dr["sys_update_user"].ToString(),
                SysUpdateTime = ToTime(dr["sys_update_time"]),
            };
        }

        /// <summary>状態(0: 成功、1: 失敗、2: 再送待ち)</summary>
        private string MbCloudLogFrom(DbCommand command, MbCloudSendLogSearchData where)
        {
            StringBuilder sql = new StringBuilder("FROM conmas_mbcloud_send_log WHERE 1 = 1");
            AddTimeRange(command, sql, "sys_update_time", where.SendTimeFrom, where.SendTimeFromHour, where.SendTimeTo, where.SendTimeToHour);
            var status = new List<int>();
            if (where.StatusSuccess) status.Add(0);
            if (where.StatusFailure) status.Add(1);
            if (where.StatusRetrying) status.Add(2);
            if (status.Any()) sql.Append(" AND status IN (" + string.Join(",", status) + ")");
            if (!string.IsNullOrEmpty(where.IreporterUser))
            {
                sql.Append(" AND sys_update_user LIKE :ireporter_user");
                command.Parameters.Add(DbFactory.CreateParameter("ireporter_user", "%" + where.IreporterUser + "%"));
            }
            int repTopId;
            if (int.TryParse(where.RepTopId, out repTopId))
            {
                sql.Append(" AND rep_top_id = :rep_top_id");
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
            }
            if (!string.IsNullOrEmpty(where.RepTopName))
            {
                sql.Append(" AND rep_top_name LIKE :rep_top_name");
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_name", "%" + where.RepTopName + "%"));
            }
            return sql.ToString();
        }

        public PaginatedList<MbCloudSendLogData> GetMbCloudSendLogPaginatedList(SystemMbCloudSendLogModel model)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                return SelectPage(command, MBCLOUD_LOG_SELECT, MbCloudLogFrom(command, model.WhereData), model.PageData, ReadMbCloudLog);
            }
        }

        public byte[] GetMbCloudSendLogCsv(SystemMbCloudSendLogModel model)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                var logs = SelectAll(command, MBCLOUD_LOG_SELECT + " " + MbCloudLogFrom(command, model.WhereData) + OrderBy(model.PageData), ReadMbCloudLog);
                return Csv(new[] { "log_id", "sys_update_time", "status", "sys_update_user", "rep_top_id", "rep_top_name", "view_name", "error_message" },
                    logs.Select(l => new object[] { l.LogId, l.SysUpdateTime, l.Status, l.SysUpdateUser, l.RepTopId, l.RepTopName, l.ViewName, l.ErrorMessage }));
            }
        }

        public void DeleteMbCloudSendLog(List<long> logIds)
        {
            DeleteLogs("conmas_mbcloud_send_log", logIds.Cast<object>());
        }

        /// <summary>
        /// 送信に失敗した帳票を再送待ちにする(サービスが送り直す)
        /// </summary>
        public void ResendMbCloud(string logId)
        {
            if (cm.GetConnection().State != ConnectionState.Open) cm.GetConnection().Open();
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "UPDATE conmas_mbcloud_send_log SET status = 2, sys_update_time = now() WHERE log_id = :log_id AND status = 1";
                command.Parameters.Add(DbFactory.CreateParameter("log_id", long.Parse(logId)));
                command.ExecuteNonQuery();
            }
        }

        private const string IWPRO_LOG_SELECT = "SELECT log_id, status, rep_top_id, office_id, cabinet_id, base_folder_id, output_folder_id, output_folder_path,"
            + " file_id, file_name, error_message, failure_count, ir_user_id, sys_regist_time, sys_update_user, sys_update_time";

        private static IWproUploadLogData ReadIWproLog(DataRow dr)
        {
            Func<string, int> toInt = c => dr[c] == DBNull.Value ? 0 : Convert.ToInt32(dr[c]);
            return new IWproUploadLogData
            {
                LogId = Convert.ToInt64(dr["log_id"]),
                Status = Convert.ToDecimal(dr["status"]),
                RepTopId = toInt("rep_top_id"),
                OfficeId = toInt("office_id"),
                CabinetId = toInt("cabinet_id"),
                BaseFolderId = dr["base_folder_id"].ToString(),
                OutputFolderId = dr["output_folder_id"].ToString(),
                OutputFolderPath = dr["output_folder_path"].ToString(),
                FileId = dr["file_id"].ToString(),
                FileName = dr["file_name"].ToString(),
                ErrorMessage = dr["error_message"].ToString(),
                FailureCount = toInt("failure_count"),
                IRUserId = dr["ir_user_id"].ToString(),
                SysRegistTime = ToTime(dr["sys_regist_time"]),
                SysUpdateUser = dr["sys_update_user"].ToString(),
                SysUpdateTime = ToTime(dr["sys_update_time"]),
            };
        }

        /// <summary>状態(IWproLinkStatus 0: 成功、1: 再試行、2: 中止)</summary>
        private string IWproLogFrom(DbCommand command, IWproUploadLogSearchData where)
        {
            StringBuilder sql = new StringBuilder("FROM log_iwpro_upload WHERE 1 = 1");
            AddTimeRange(command, sql, "sys_update_time", where.ExecTimeFrom, where.ExecTimeFromHour, where.ExecTimeTo, where.ExecTimeToHour);
            var status = new List<int>();
            if (where.StatusSuccess) status.Add(0);
            if (where.StatusRetrying) status.Add(1);
            if (where.StatusFailure) status.Add(2);
            if (status.Any()) sql.Append(" AND status IN (" + string.Join(",", status) + ")");
            var likes = new Dictionary<string, string>
            {
                { "error_message", where.ErrorMessage }, { "file_name", where.UploadFile }, { "output_folder_path", where.OutputFolder },
                { "base_folder_id", where.BaseFolderId }, { "ir_user_id", where.IreporterUser },
            };
            foreach (var like in likes.Where(l => !string.IsNullOrEmpty(l.Value)))
            {
                sql.Append(" AND " + like.Key + " LIKE :" + like.Key);
                command.Parameters.Add(DbFactory.CreateParameter(like.Key, "%" + like.Value + "%"));
            }
            var equals = new Dictionary<string, string>
            {
                { "failure_count", where.FailureCount }, { "cabinet_id", where.CabinetId }, { "office_id", where.OfficeId }, { "rep_top_id", where.RepTopId },
            };
            int value;
            foreach (var eq in equals.Where(e => int.TryParse(e.Value, out value)))
            {
                sql.Append(" AND " + eq.Key + " = :" + eq.Key);
                command.Parameters.Add(DbFactory.CreateParameter(eq.Key, int.Parse(eq.Value)));
            }
            return sql.ToString();
        }

        public PaginatedList<IWproUploadLogData> GetIWproUploadLogPaginatedList(SystemIWproUploadLogModel model)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                return SelectPage(command, IWPRO_LOG_SELECT, IWproLogFrom(command, model.WhereData), model.PageData, ReadIWproLog);
            }
        }

        public byte[] GetIWproUploadLogCsv(SystemIWproUploadLogModel model)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                var logs = SelectAll(command, IWPRO_LOG_SELECT + " " + IWproLogFrom(command, model.WhereData) + OrderBy(model.PageData), ReadIWproLog);
                return Csv(new[] { "log_id", "sys_update_time", "status", "failure_count", "error_message", "file_name", "output_folder_path",
                    "base_folder_id", "cabinet_id", "office_id", "rep_top_id", "ir_user_id" },
                    logs.Select(l => new object[] { l.LogId, l.SysUpdateTime, l.Status, l.FailureCount, l.ErrorMessage, l.FileName, l.OutputFolderPath,
                        l.BaseFolderId, l.CabinetId, l.OfficeId, l.RepTopId, l.IRUserId }));
            }
        }

        public void DeleteIWproUploadLog(List<long> logIds)
        {
            DeleteLogs("log_iwpro_upload", logIds.Cast<object>());
        }

        /// <summary>
        /// 中止したアップロードを再試行に戻す(サービスがアップロードし直す)
        /// </summary>
        public void RerunIWpro(string logId)
        {
            if (cm.GetConnection().State != ConnectionState.Open) cm.GetConnection().Open();
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "UPDATE log_iwpro_upload SET status = 1, failure_count = 0, sys_update_time = now() WHERE log_id = :log_id";
                command.Parameters.Add(DbFactory.CreateParameter("log_id", long.Parse(logId)));
                command.ExecuteNonQuery();
            }
        }

        #endregion
    }
}
