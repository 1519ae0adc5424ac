using System;
using System.Data.Common;
using System.Xml.Linq;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Biz
{
    /// <summary>
    /// 管理サイトからの帳票定義の承認・差戻し
    /// </summary>
    public partial class DefinitionApproveInfo
    {
        /// <summary>承認状態：差戻し</summary>
        public const int APPROVE_STATUS_REMAND = 3;
        /// <summary>承認状態：承認</summary>
        public const int APPROVE_STATUS_APPROVED = 4;

        /// <summary>承認(差戻し)コメント(画面の入力)</summary>
        public string def_approver_comment { get; set; }

        /// <summary>操作日時</summary>
        public DateTime OperatingNow { get; set; }
        /// <summary>操作端末</summary>
        public string OperatingTerm { get; set; }
        /// <summary>操作ユーザーID</summary>
        public string OperatingUser { get; set; }
        /// <summary>操作ユーザー名</summary>
        public string OperatingUserName { get; set; }

        /// <summary>
        /// 申請中の帳票定義を承認(status "4")または差戻し(status "3")します。呼出し元のトランザクションで実行します。
        /// </summary>
        /// <param name="topXml">帳票定義の定義XML(無い定義は処理しません)</param>
        /// <returns>処理したか(定義が無い、申請中でない、状態が承認・差戻しでなければ false)</returns>
        public bool ApproveDefinition(DbCommand command, DbTransaction transaction, int defTopId, string status, string comment, XElement topXml)
        {
            int approveStatus;
            if (topXml == null || !int.TryParse(status, out approveStatus)
                || (approveStatus != APPROVE_STATUS_REMAND && approveStatus != APPROVE_STATUS_APPROVED)) return false;

            command.Transaction = transaction;
            command.Parameters.Clear();
            command.CommandText = "UPDATE def_top SET def_approve_status = :status, def_approver = :user_id, def_approver_name = :user_name,"
                + " def_approver_date = :now, def_approver_comment = :comment,"
                + " sys_update_term = :term, sys_update_user = :user_id, sys_update_time = :now"
                + " WHERE def_top_id = :def_top_id AND def_approve_status = :application";
            command.Parameters.Add(DbFactory.CreateParameter("status", approveStatus));
            command.Parameters.Add(DbFactory.CreateParameter("user_id", OperatingUser));
            command.Parameters.Add(DbFactory.CreateParameter("user_name", OperatingUserName));
            command.Parameters.Add(DbFactory.CreateParameter("now", OperatingNow));
            command.Parameters.Add(DbFactory.CreateParameter("comment", comment));
            command.Parameters.Add(DbFactory.CreateParameter("term", OperatingTerm));
            command.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
            command.Parameters.Add(DbFactory.CreateParameter("application", APPROVE_STATUS_APPLICATION));
            bool updated = command.ExecuteNonQuery() > 0;
            command.Parameters.Clear();
            return updated;
        }
    }
}
