/*
 * Picks a mail sender for the configured transport and records each send in the
 * conmas_mail_send_log table. GetMailSender returns the SMTP sender when OAuth is off, and
 * otherwise a Google or Microsoft OAuth sender chosen by provider name. InsertMailSendLog opens
 * the shared connection if needed, draws a log id from a database sequence and inserts one row
 * whose recipients are stored as JSON. The id lookup and the insert run on the same DbCommand, so
 * the id query must finish before the insert parameters are added.
 */
using Wellarix.Standard.Db;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Wellarix.BrilaTra.Common.MailSend
{
    /// <summary>
    /// Subclasses supply Send. The base holds the connection manager, the user id and the settings
    /// that Send and the log writer read, all set once in the constructor.
    /// </summary>
    public abstract class MailSenderBase : IMailSender
    {
        protected readonly ConnectionManager cm;
        /// <summary>
        /// Stored in the ireporter_user column of every log row.
        /// </summary>
        protected readonly string userId;
        protected readonly MailSetting mailSetting;

        /// <summary>
        /// メールを送信する。
        /// </summary>
        /// <param name="subject">件名</param>
        /// <param name="body">本文</param>
        /// <param name="priority">優先順位</param>
        /// <param name="to">宛先</param>
        /// <param name="cc">CC</param>
        /// <param name="bcc">BCC</param>
        public abstract void Send(string subject, string body, string priority,
            List<String> to, List<String> cc, List<String> bcc);

        /// <summary>
        /// MailSenderインスタンスを生成する。
        /// </summary>
        public MailSenderBase()
        {
        }

        public MailSenderBase(ConnectionManager cm, string userId, MailSetting mailSetting)
        {
            this.cm = cm;
            this.userId = userId;
            this.mailSetting = mailSetting;
        }

        /// <summary>
        /// IMailSenderのインスタンスを取得する。
        /// </summary>
        /// <param name="cm"></param>
        /// <param name="userId"></param>
        /// <param name="mailSetting"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentException"></exception>
        public static IMailSender GetMailSender(ConnectionManager cm, string userId, MailSetting mailSetting)
        {
            // With UseOAuth false the SMTP sender is returned and OAuthProvider is never read,
            // even if it holds a value.
            if (!mailSetting.UseOAuth)
            {
                // SMTPの設定の場合
                return new SmtpMailSender(cm, userId, mailSetting);
            }

            // OAuthの設定の場合
            switch (mailSetting.OAuthProvider)
            {
                // Provider names match exactly and case-sensitively, so "Google" or a null
                // provider falls to the default branch and throws ArgumentException with no
                // message.
                case "google":
                    return new OAuthGoogleMailSender(cm, userId, mailSetting);
                case "microsoft":
                    return new OAuthMicrosoftMailSender(cm, userId, mailSetting);
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// メール送信ログをコミットなしで記録する
        /// </summary>
        /// <param name="notificationType"></param>
        /// <param name="templateId"></param>
        /// <param name="templateName"></param>
        /// <param name="to"></param>
        /// <param name="cc"></param>
        /// <param name="bcc"></param>
        /// <param name="subject"></param>
        /// <param name="content"></param>
        /// <param name="priority"></param>
        /// <param name="errorMessage"></param>
        public void InsertMailSendLog(string notificationType, string templateId, string templateName,
            List<String> to, List<String> cc, List<String> bcc,
            string subject, string content, string priority, string errorMessage)
        {
            // Opens the shared connection only when it is not already open; this method neither
            // closes it nor commits.
            if (cm.GetConnection().State != ConnectionState.Open)
            {
                cm.GetConnection().Open();
            }

            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.Parameters.Clear();
                // GetMailSendLogId runs its own query on this same command before this Add
                // happens, clearing its parameters and replacing its text. That is why log_id must
                // be the first parameter added, since any parameter added earlier would be wiped.
                command.Parameters.Add(DbFactory.CreateParameter("log_id", GetMailSendLogId(command)));
                command.Parameters.Add(DbFactory.CreateParameter("notification_type", notificationType));
                command.Parameters.Add(DbFactory.CreateParameter("template_id", templateId));
                command.Parameters.Add(DbFactory.CreateParameter("template_name", templateName));
                // Recipients go into one JSON column, e.g. {"to":[...],"cc":[],"bcc":[]}; a null
                // list is written as null rather than an empty array.
                var destination = JsonConvert.SerializeObject(new MailSendLogDestination(to, cc, bcc));
                command.Parameters.Add(DbFactory.CreateParameter("destination", destination));
                command.Parameters.Add(DbFactory.CreateParameter("subject", subject));
                command.Parameters.Add(DbFactory.CreateParameter("content", content));
                command.Parameters.Add(DbFactory.CreateParameter("priority", priority));
                // send_time is read from the local clock separately from the timestamp inside
                // log_id, so the two may differ if a second boundary passes between them.
                command.Parameters.Add(DbFactory.CreateParameter("send_time", DateTime.Now));
                command.Parameters.Add(DbFactory.CreateParameter("error_message", errorMessage));
                command.Parameters.Add(DbFactory.CreateParameter("ireporter_user", userId));
                command.CommandText = @"
                        INSERT INTO conmas_mail_send_log(
                            log_id, notification_type, template_id, template_name, destination,
                            subject, content, priority, send_time, error_message, ireporter_user
                        ) VALUES (
                            :log_id, :notification_type, :template_id, :template_name, :destination,
                            :subject, :content, :priority, :send_time, :error_message, :ireporter_user
                        )";
                // One row is inserted per call, and database errors propagate to the caller.
                command.ExecuteNonQuery();
            }
        }


        /// <summary>
        /// メール送信ログのログIDを取得する。
        /// </summary>
        /// <param name="command">DbCommand</param>
        /// <returns>メール送信ログのログID</returns>
        private string GetMailSendLogId(DbCommand command)
        {
            long seq = GetNextMailSendLogSeq(command);
            // The id is a 14-digit local timestamp followed by the sequence value padded to 20
            // digits, 34 characters in all; sequence 42 gives the timestamp plus
            // 00000000000000000042. A long never exceeds 19 digits, so the padding always fits.
            return DateTime.Now.ToString("yyyyMMddHHmmss") + seq.ToString("00000000000000000000");
        }

        /// <summary>
        /// メール送信ログの次のSEQを取得する。
        /// </summary>
        /// <param name="command">DbCommand</param>
        /// <returns>メール送信ログのSEQ</returns>
        private long GetNextMailSendLogSeq(DbCommand command)
        {
            long seq = 0;
            command.Parameters.Clear();
            // PostgreSQL's nextval advances the sequence on each call and is not rolled back, so
            // each logged mail consumes one value even if the insert later fails.
            command.CommandText = @"SELECT nextval('conmas_mail_send_log_seq')";
            using (DataSet dataSet = CommandUtility.GetDataSet(command))
            {
                // Reads the single cell of the first row of the first table, going through
                // ToString so that any numeric type the provider returns parses as long.
                seq = long.Parse(dataSet.Tables[0].Rows[0][0].ToString());
            }
            return seq;
        }

        /// <summary>
        /// メール送信ログの送信先プロパティ
        /// </summary>
        [Serializable]
        public class MailSendLogDestination
        {
            /// <summary>
            /// The JsonProperty names fix the lowercase keys to, cc and bcc in the stored JSON,
            /// regardless of the C# property names.
            /// </summary>
            [JsonProperty("to")]
            public List<string> To { get; set; }
            [JsonProperty("cc")]
            public List<string> Cc { get; set; }
            [JsonProperty("bcc")]
            public List<string> Bcc { get; set; }

            public MailSendLogDestination(List<string> to, List<string> cc, List<string> bcc)
            {
                To = to;
                Cc = cc;
                Bcc = bcc;
            }
        }

        /// <summary>
        /// Replace new line to space
        /// ※Mail Subjectで改行を入れるとStackOverflowExceptionが発生するため。
        /// </summary>
        /// <param name="value">値</param>
        protected string ReplaceNewLineToSpace(string value)
        {
            // Each CR and each LF becomes its own space, so a CRLF pair yields two spaces; a null
            // value throws NullReferenceException.
            return value.Replace("\r", " ").Replace("\n", " ");
        }
    }
}
