using System;
using System.Data;
using System.Data.Common;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// Direct: 送信ログ(conmas_direct_send_log)。管理サイトの送信ログ画面が一覧・再送し、再送は送信時の項目(種別・テンプレート・送信先・本文)を渡し直します。
    /// </summary>
    public partial class Direct
    {
        /// <summary>
        /// 送信し、結果(Success / Failure と誤り)を送信ログに1行記録します。送信の誤りは記録の後、呼び出し元へ返ります。
        /// </summary>
        private void Logged(TemplateKey templateKey, string templateId, string templateName, string destinationType,
            string domainId, string mailAddress, string talkId, string content, Action send)
        {
            string errorMessage = null;
            try
            {
                send();
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
                throw;
            }
            finally
            {
                if (cm.GetConnection().State != ConnectionState.Open) cm.GetConnection().Open();
                using (DbCommand command = DbFactory.CreateCommand())
                {
                    command.Connection = cm.GetConnection();
                    command.CommandText = "INSERT INTO conmas_direct_send_log (log_id, send_time, status, notification_type, template_id, template_name, destination_type,"
                        + " destination_domain_id, destination_mail_address, destination_group_talk_id, content, error_message)"
                        + " VALUES (:log_id, :send_time, :status, :notification_type, :template_id, :template_name, :destination_type,"
                        + " :domain_id, :mail_address, :talk_id, :content, :error_message)";
                    command.Parameters.Add(DbFactory.CreateParameter("log_id", Guid.NewGuid().ToString()));
                    command.Parameters.Add(DbFactory.CreateParameter("send_time", DateTime.Now));
                    command.Parameters.Add(DbFactory.CreateParameter("status", errorMessage == null ? "Success" : "Failure"));
                    command.Parameters.Add(DbFactory.CreateParameter("notification_type", NoticeTemplate.KeyName(templateKey)));
                    command.Parameters.Add(DbFactory.CreateParameter("template_id", templateId));
                    command.Parameters.Add(DbFactory.CreateParameter("template_name", templateName));
                    command.Parameters.Add(DbFactory.CreateParameter("destination_type", destinationType));
                    command.Parameters.Add(DbFactory.CreateParameter("domain_id", domainId));
                    command.Parameters.Add(DbFactory.CreateParameter("mail_address", mailAddress));
                    command.Parameters.Add(DbFactory.CreateParameter("talk_id", talkId));
                    command.Parameters.Add(DbFactory.CreateParameter("content", content));
                    command.Parameters.Add(DbFactory.CreateParameter("error_message", errorMessage));
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
