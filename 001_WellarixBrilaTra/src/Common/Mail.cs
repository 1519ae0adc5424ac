using Wellarix.Standard.Db;
using System.Data;
using System.Data.Common;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// メール通知
    /// テンプレートは mst_mail(mail_file_name, xml_data) に FILE_MAIL_* の名前で格納されます。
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
        }

        public const string FILE_MAIL_APPLY = "mail_apply.xml";
        public const string FILE_MAIL_REMAND = "mail_remand.xml";
        public const string FILE_MAIL_APPROVE = "mail_approve.xml";
        public const string FILE_MAIL_EDIT = "mail_edit.xml";
        public const string FILE_MAIL_COMPLETE = "mail_complete.xml";
        public const string FILE_MAIL_CHANGE = "mail_change.xml";
        public const string FILE_MAIL_TERMINAL = "mail_terminal.xml";
        public const string FILE_MAIL_TERMINAL_APPROVE = "mail_terminal_approve.xml";
        public const string FILE_MAIL_DEF_APPLY = "mail_def_apply.xml";
        public const string FILE_MAIL_DEF_REMAND = "mail_def_remand.xml";
        public const string FILE_MAIL_DEF_APPROVE = "mail_def_approve.xml";

        private readonly ConnectionManager cm;
        private readonly string userId;
        private readonly string userName;
        private readonly MailReplaceInfomationTerminal terminalInfo;

        public Mail(ConnectionManager cm, string userId, string mailAddress, string userName)
        {
            this.cm = cm;
            this.userId = userId;
            this.userName = userName;
        }

        public Mail(ConnectionManager cm, string userId, MailReplaceInfomationTerminal terminalInfo)
        {
            this.cm = cm;
            this.userId = userId;
            this.terminalInfo = terminalInfo;
        }

        /// <summary>
        /// 種別の既定テンプレートIDを返します。
        /// </summary>
        public static int GetDefaultTempleteId(Type type)
        {
            return (int)type;
        }

        /// <summary>
        /// 種別のテンプレートファイル名を返します。
        /// </summary>
        public static string GetFileName(Type type)
        {
            switch (type)
            {
                case Type.Apply: return FILE_MAIL_APPLY;
                case Type.Remand: return FILE_MAIL_REMAND;
                case Type.Approve: return FILE_MAIL_APPROVE;
                case Type.Edit: return FILE_MAIL_EDIT;
                case Type.Complete: return FILE_MAIL_COMPLETE;
                case Type.Change: return FILE_MAIL_CHANGE;
                case Type.Terminal: return FILE_MAIL_TERMINAL;
                case Type.TerminalApprove: return FILE_MAIL_TERMINAL_APPROVE;
                case Type.DefApply: return FILE_MAIL_DEF_APPLY;
                case Type.DefRemand: return FILE_MAIL_DEF_REMAND;
                default: return FILE_MAIL_DEF_APPROVE;
            }
        }

        /// <summary>
        /// 通知メールを送信します。テンプレートが登録されていない種別は送信しません。
        /// </summary>
        public void Send(Type type, int topId, int sheetId, int clusterId, int templateId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                command.CommandText = "SELECT xml_data FROM mst_mail WHERE mail_file_name = :mail_file_name";
                command.Parameters.Add(DbFactory.CreateParameter("mail_file_name", GetFileName(type)));
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    if (dt.Rows.Count == 0 || string.IsNullOrEmpty(dt.Rows[0][0].ToString()))
                    {
                        Global.logger.Debug("mail template not registered: " + type);
                        return;
                    }
                }
            }
            // 宛先の決定と送信(MailSend.MailSenderBase)は通知の作業で追加する
            throw new System.NotSupportedException("mail notification: " + type);
        }
    }
}
