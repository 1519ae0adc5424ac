/*
 * Sends one message through an SMTP server using the host, port, credentials and SSL flag from
 * MailSetting, with the sender address taken from the user name. Send builds a MailMessage, sends
 * it synchronously and disposes the message and the client whether or not sending succeeds. A
 * completion handler that expects the MailMessage as its user state logs cancellation or failure
 * details.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Mail;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common.MailSend
{
    public class SmtpMailSender : MailSenderBase
    {
        /// <summary>
        /// Creates a new instance of the SmtpMailSender class.
        /// </summary>
        /// <param name="cm"></param>
        /// <param name="userId"></param>
        /// <param name="mailSetting"></param>
        public SmtpMailSender(ConnectionManager cm, string userId, MailSetting mailSetting) : base(cm, userId, mailSetting) { }

        public SmtpMailSender() : base() { }


        public override void Send(string subject, string body, string priority,
            List<String> to, List<String> cc, List<String> bcc)
        {
            MailMessage mm = new MailMessage();
            mm.From = new MailAddress(mailSetting.User);
            // Addresses that MailAddress cannot parse are skipped silently, so the message may go
            // out to fewer recipients than given; a null list throws at the foreach.
            foreach (string toAddr in to)
            {
                try { mm.To.Add(new MailAddress(toAddr)); } catch { }
            }
            foreach (string ccAddr in cc)
            {
                try { mm.CC.Add(new MailAddress(ccAddr)); } catch { }
            }
            foreach (string bccAddr in bcc)
            {
                try { mm.Bcc.Add(new MailAddress(bccAddr)); } catch { }
            }

            // 件名で改行を入れるとStackOverflowExceptionが発生するためReplaceする。
            mm.Subject = ReplaceNewLineToSpace(subject);
            mm.Body = body;

            // Priority is matched exactly against the enum names High, Normal and Low; any other
            // string leaves the MailMessage default.
            if (priority == MailPriority.High.ToString())
                mm.Priority = MailPriority.High;
            else if (priority == MailPriority.Normal.ToString())
                mm.Priority = MailPriority.Normal;
            else if (priority == MailPriority.Low.ToString())
                mm.Priority = MailPriority.Low;

            // Port has no fallback: a null Port makes .Value throw InvalidOperationException
            // before any connection is made.
            SmtpClient sc = new SmtpClient(mailSetting.Server, mailSetting.Port.Value);
            sc.SendCompleted += new SendCompletedEventHandler(sc_SendCompleted);
            sc.Credentials = new System.Net.NetworkCredential(mailSetting.User, mailSetting.Pass);
            sc.EnableSsl = mailSetting.Ssl;
            // Send errors propagate to the caller after disposal, and nothing is logged here.
            try
            {
                sc.Send(mm);
            }
            finally
            {
                mm.Dispose();
                sc.Dispose();
            }
        }

        private void sc_SendCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // The cast assumes the user state passed with the send is the MailMessage itself. The
            // cancelled branch logs without an exception, and the error branch passes e.Error to
            // the logger.
            MailMessage mm = (MailMessage)e.UserState;
            if (e.Cancelled)  //キャンセルされた場合
            {
                string errMsg = $"{mm.Subject}の送信でエラーが発生しました。{"\r\n"}";
                errMsg += $"To:{mm.To}{"\r\n"}";
                errMsg += $"Cc:{mm.CC}{"\r\n"}";
                errMsg += $"Bcc:{mm.Bcc}{"\r\n"}";
                errMsg += $"Body:{mm.Body}";
                Global.logger.Error(errMsg);
            }
            //エラーが発生した場合
            else if (e.Error != null)
            {
                string errMsg = $"{mm.Subject}の送信でエラーが発生しました。{"\r\n"}";
                errMsg += $"To:{mm.To}{"\r\n"}";
                errMsg += $"Cc:{mm.CC}{"\r\n"}";
                errMsg += $"Bcc:{mm.Bcc}{"\r\n"}";
                errMsg += $"Body:{mm.Body}";
                Global.logger.Error(errMsg, e.Error);
            }
            //リソースを破棄する
            mm.Dispose();
        }
    }
}
