using System;
using System.Data.Common;
using System.Xml.Linq;
using Wellarix.BrilaTra.API.Xml.ReportXmlData;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 帳票定義登録時の連番定義(自動採番の採番改訂番号と連番シーケンス)。
    /// 同じ基の帳票定義で自動採番の設定が変わらなければ前の改訂の採番改訂番号を引き継ぎ、
    /// 変わったときは次の採番改訂番号で新しい連番(rep_auto_numbering_{基の定義ID}_{採番改訂番号}_seq)を作ります。
    /// 呼出し元のトランザクション(同じ接続)で実行します。
    /// </summary>
    public class RepAutoNumberingSequence
    {
        private readonly ConnectionManager connectionManager;
        private readonly int defTopId;
        private readonly int defTopOrg;
        private readonly string userId;
        private readonly AutoNumberingXmlData setting;

        /// <param name="defTopId">登録する帳票定義ID</param>
        /// <param name="defTopOrg">基の帳票定義ID</param>
        public RepAutoNumberingSequence(ConnectionManager connectionManager, int defTopId, int defTopOrg, XElement xDefinition, string userId)
        {
            this.connectionManager = connectionManager;
            this.defTopId = defTopId;
            this.defTopOrg = defTopOrg;
            this.userId = userId;
            this.setting = new TopXmlData(xDefinition.Element("top")).AutoNumbering;
        }

        /// <summary>自動採番の設定があるか</summary>
        public bool NeedsToCreate
        {
            get { return setting != null; }
        }

        /// <summary>
        /// 採番改訂番号を決めて帳票定義に設定し、連番シーケンスを作成します(作成時はログに CREATE を記録)。
        /// </summary>
        public void Create()
        {
            DateTime now = DateTime.Now;
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = "SELECT auto_numbering_rev_no, auto_numbering_setting FROM log_auto_numbering WHERE def_top_org = :def_top_org AND action = 'CREATE' ORDER BY auto_numbering_rev_no DESC, log_id DESC LIMIT 1";
                command.Parameters.Add(DbFactory.CreateParameter("def_top_org", defTopOrg));
                int revNo = 1;
                bool created = true;
                using (var dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    if (dt.Rows.Count > 0)
                    {
                        revNo = Convert.ToInt32(dt.Rows[0]["auto_numbering_rev_no"]);
                        if (dt.Rows[0]["auto_numbering_setting"].ToString() != setting.XmlString)
                        {
                            revNo++;
                        }
                        else
                        {
                            created = false;
                        }
                    }
                }

                command.Parameters.Clear();
                command.CommandText = "UPDATE def_top SET auto_numbering_rev_no = :rev_no WHERE def_top_id = :def_top_id";
                command.Parameters.Add(DbFactory.CreateParameter("rev_no", revNo));
                command.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
                command.ExecuteNonQuery();

                AutoNumbering.CreateSequence(command, defTopOrg, revNo, setting);
                if (!created) return;

                command.Parameters.Clear();
                command.CommandText = "INSERT INTO log_auto_numbering (def_top_id, def_top_org, auto_numbering_rev_no, action, auto_numbering_setting, sys_regist_term, sys_regist_user, sys_regist_time, sys_update_term, sys_update_user, sys_update_time)"
                    + " VALUES (:def_top_id, :def_top_org, :rev_no, 'CREATE', :setting, :term, :user_id, :now, :term, :user_id, :now)";
                command.Parameters.Add(DbFactory.CreateParameter("def_top_id", defTopId));
                command.Parameters.Add(DbFactory.CreateParameter("def_top_org", defTopOrg));
                command.Parameters.Add(DbFactory.CreateParameter("rev_no", revNo));
                command.Parameters.Add(DbFactory.CreateParameter("setting", setting.XmlString));
                command.Parameters.Add(DbFactory.CreateParameter("term", Environment.MachineName));
                command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                command.Parameters.Add(DbFactory.CreateParameter("now", now));
                command.ExecuteNonQuery();
            }
        }
    }
}
