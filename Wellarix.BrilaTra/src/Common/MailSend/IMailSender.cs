/*
 * Declares sending mail with a subject, body, priority and To, Cc and Bcc lists, and logging a
 * send with its template, notification type and error message.
 */
using System.Collections.Generic;
using System.Net.Mail;

namespace Wellarix.BrilaTra.Common.MailSend
{
    /// <summary>
    /// メール送信共通クラスのインタフェース
    /// </summary>
    public interface IMailSender
    {
        void Send(string subject, string body, string priority, List<string> to, List<string> cc, List<string> bcc);
        void InsertMailSendLog(string notificationType, string templateId, string templateName, List<string> to, List<string> cc, List<string> bcc, string subject, string content, string priority, string errorMessage);
    }
}
