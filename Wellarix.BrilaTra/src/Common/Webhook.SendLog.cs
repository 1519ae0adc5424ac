using System;
using System.Data;
using System.Data.Common;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// Webhook: 送信ログ(conmas_webhook_send_log)。管理サイトの送信ログ画面が一覧・再送し、再送は記録した送信内容(paramcontent)を送り直します。
    /// </summary>
    public partial class Webhook
    {
        /// <summary>
        /// 送信の結果を1行記録します(HTTP 2xx は Success、それ以外は Failure)。webhookId はテスト送信では null。
        /// </summary>
        private void InsertSendLog(TemplateKey templateKey, int? webhookId, string paramContent, int statusCode, string errorMessage)
        {
            bool success = errorMessage == null && statusCode >= 200 && statusCode < 300;
            if (cm.GetConnection().State != ConnectionState.Open) cm.GetConnection().Open();
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "INSERT INTO conmas_webhook_send_log (log_id, inform_time, status, notification_type, webhook_id, paramcontent, error_message)"
                    + " VALUES (:log_id, :inform_time, :status, :notification_type, :webhook_id, :paramcontent, :error_message)";
                command.Parameters.Add(DbFactory.CreateParameter("log_id", Guid.NewGuid().ToString()));
                command.Parameters.Add(DbFactory.CreateParameter("inform_time", DateTime.Now));
                command.Parameters.Add(DbFactory.CreateParameter("status", success ? "Success" : "Failure"));
                command.Parameters.Add(DbFactory.CreateParameter("notification_type", NoticeTemplate.KeyName(templateKey)));
                command.Parameters.Add(DbFactory.CreateParameter("webhook_id", webhookId));
                command.Parameters.Add(DbFactory.CreateParameter("paramcontent", paramContent));
                command.Parameters.Add(DbFactory.CreateParameter("error_message", success ? null : errorMessage ?? "HTTP " + statusCode));
                command.ExecuteNonQuery();
            }
        }
    }
}
