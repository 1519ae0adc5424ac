using System;
using System.Data;
using System.Data.Common;
using System.Xml.Linq;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Biz;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// お知らせメッセージ (mst_message) の取得・保存と、帳票定義・帳票(組織ID単位)への紐付け (mst_message_link)
    /// </summary>
    public class MessageBiz : BaseBiz
    {
        private const string MESSAGE_COLUMNS =
            " msg.message_id, msg.icon, msg.message_header, msg.message_body, msg.image_header, msg.url, msg.use_start_date, msg.use_end_date," +
            " msg.image_file_name, msg.remarks, CASE WHEN msg.image_file IS NULL THEN '0' ELSE '1' END AS exist_image";

        /// <summary>
        /// 帳票定義・帳票の組織IDを取得します（無いときは null）
        /// </summary>
        public int? GetTopOrg(DbCommand command, int topId, MstMessage.MessageType type)
        {
            command.Parameters.Clear();
            command.CommandText = type == MstMessage.MessageType.DEF
                ? "SELECT def_top_org FROM def_top WHERE def_top_id = :top_id"
                : "SELECT rep_top_org FROM rep_top WHERE rep_top_id = :top_id";
            command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
            object org = command.ExecuteScalar();
            return org == null || org == DBNull.Value ? (int?)null : Convert.ToInt32(org);
        }

        /// <summary>
        /// 組織IDに紐付くメッセージを取得します
        /// </summary>
        public DataTable GetMessage(DbCommand command, int topOrgId, MstMessage.MessageType type)
        {
            command.Parameters.Clear();
            command.CommandText = "SELECT" + MESSAGE_COLUMNS +
                " FROM mst_message_link lnk INNER JOIN mst_message msg ON msg.message_id = lnk.message_id" +
                " WHERE lnk.message_type = :message_type AND lnk.top_org_id = :top_org_id";
            command.Parameters.Add(DbFactory.CreateParameter("message_type", (int)type));
            command.Parameters.Add(DbFactory.CreateParameter("top_org_id", topOrgId));
            return Fill(command);
        }

        /// <summary>
        /// 帳票定義・帳票ID(の組織ID)に紐付くメッセージを取得します
        /// </summary>
        public DataTable GetMessageTopId(DbCommand command, int topId, MstMessage.MessageType type)
        {
            int? org = GetTopOrg(command, topId, type);
            return GetMessage(command, org ?? -1, type);
        }

        /// <summary>
        /// 端末へ渡す &lt;messages&gt; 要素（掲示期間内のメッセージ）を作ります
        /// </summary>
        public XElement GetReportMessageElement(DbCommand command, int topId, MstMessage.MessageType type)
        {
            XElement messages = new XElement("messages");
            DateTime now = DateTime.Now;
            using (DataTable table = GetMessageTopId(command, topId, type))
                foreach (DataRow row in table.Rows)
                {
                    if (row["use_start_date"] != DBNull.Value && (DateTime)row["use_start_date"] > now) continue;
                    if (row["use_end_date"] != DBNull.Value && (DateTime)row["use_end_date"] < now) continue;
                    messages.Add(new XElement("message",
                        new XElement("messageId", row["message_id"]),
                        new XElement("icon", row["icon"]),
                        new XElement("messageHeader", row["message_header"]),
                        new XElement("messageBody", row["message_body"]),
                        new XElement("imageHeader", row["image_header"]),
                        new XElement("url", row["url"]),
                        new XElement("useStartDate", row["use_start_date"] == DBNull.Value ? "" : ((DateTime)row["use_start_date"]).ToString("yyyy/MM/dd")),
                        new XElement("useEndDate", row["use_end_date"] == DBNull.Value ? "" : ((DateTime)row["use_end_date"]).ToString("yyyy/MM/dd")),
                        new XElement("imageFileName", row["image_file_name"]),
                        new XElement("existImage", row["exist_image"])));
                }
            return messages;
        }

        /// <summary>
        /// メッセージを登録(MessageId が無いとき)または更新します。画像は IsImageUpdate のときだけ書き換えます。
        /// </summary>
        public void MargeMessage(DbTransaction tran, DbCommand command, MstMessage message)
        {
            command.Transaction = tran;
            command.Parameters.Clear();
            if (!message.MessageId.HasValue)
            {
                command.CommandText = "SELECT nextval('mst_message_message_id_seq')";
                message.MessageId = Convert.ToInt32(command.ExecuteScalar());
                command.CommandText = "INSERT INTO mst_message (message_id, sys_regist_term, sys_regist_user, sys_regist_time)" +
                                      " VALUES (:message_id, :term, :user_id, :now)";
                AddParameters(command, message);
                command.ExecuteNonQuery();
                command.Parameters.Clear();
            }
            command.CommandText = "UPDATE mst_message SET icon = :icon, message_header = :message_header, message_body = :message_body," +
                                  " image_header = :image_header, url = :url, use_start_date = :use_start_date, use_end_date = :use_end_date," +
                                  " remarks = :remarks, sys_update_term = :term, sys_update_user = :user_id, sys_update_time = :now" +
                                  (message.IsImageUpdate ? ", image_file = :image_file, image_file_name = :image_file_name" : "") +
                                  " WHERE message_id = :message_id";
            AddParameters(command, message);
            command.Parameters.Add(DbFactory.CreateParameter("icon", message.Icon ?? 0));
            command.Parameters.Add(DbFactory.CreateParameter("message_header", message.MessageHearder));
            command.Parameters.Add(DbFactory.CreateParameter("message_body", message.MessageBody));
            command.Parameters.Add(DbFactory.CreateParameter("image_header", message.ImageHearder));
            command.Parameters.Add(DbFactory.CreateParameter("url", message.Url));
            command.Parameters.Add(DbFactory.CreateParameter("use_start_date", message.UseStartDate));
            command.Parameters.Add(DbFactory.CreateParameter("use_end_date", message.UseEndDate));
            command.Parameters.Add(DbFactory.CreateParameter("remarks", message.Remarks));
            if (message.IsImageUpdate)
            {
                command.Parameters.Add(DbFactory.CreateParameter("image_file", message.ImageFile));
                command.Parameters.Add(DbFactory.CreateParameter("image_file_name", message.ImageFile == null ? null : message.ImageFileName));
            }
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// メッセージを組織ID(TopOrgId)の帳票定義・帳票で使用するよう紐付けます
        /// </summary>
        public void SaveLinkMessage(DbTransaction tran, DbCommand command, MstMessage message)
        {
            command.Transaction = tran;
            command.Parameters.Clear();
            command.CommandText = "DELETE FROM mst_message_link WHERE message_type = :message_type AND top_org_id = :top_org_id";
            command.Parameters.Add(DbFactory.CreateParameter("message_type", (int)message.Type));
            command.Parameters.Add(DbFactory.CreateParameter("top_org_id", message.TopOrgId));
            command.ExecuteNonQuery();
            command.CommandText = "INSERT INTO mst_message_link (message_type, top_org_id, message_id, sys_regist_term, sys_regist_user, sys_regist_time," +
                                  " sys_update_term, sys_update_user, sys_update_time)" +
                                  " VALUES (:message_type, :top_org_id, :message_id, :term, :user_id, :now, :term, :user_id, :now)";
            AddParameters(command, message);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// メッセージとその紐付けを削除します
        /// </summary>
        public void DeleleMessage(DbTransaction tran, DbCommand command, int messageId)
        {
            command.Transaction = tran;
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("message_id", messageId));
            command.CommandText = "DELETE FROM mst_message_link WHERE message_id = :message_id";
            command.ExecuteNonQuery();
            command.CommandText = "DELETE FROM mst_message WHERE message_id = :message_id";
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// メッセージが "def"/"rep" の topId の組織に紐付いているかを返します（不正アクセス監視）
        /// </summary>
        public bool IsValidMessageId(ConnectionManager cm, int messageId, string type, int topId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = cm.GetConnection();
                if (command.Connection.State != ConnectionState.Open) command.Connection.Open();
                var messageType = type == "def" ? MstMessage.MessageType.DEF : MstMessage.MessageType.REP;
                using (DataTable table = GetMessageTopId(command, topId, messageType))
                    foreach (DataRow row in table.Rows)
                        if (Convert.ToInt32(row["message_id"]) == messageId) return true;
            }
            return false;
        }

        /// <summary>
        /// 帳票定義・帳票IDに紐付くメッセージの画像を返します（無いときは null）
        /// </summary>
        public byte[] GetMessageImageTopId(DbCommand command, int topId, MstMessage.MessageType type, ref string fileName)
        {
            int? org = GetTopOrg(command, topId, type);
            command.Parameters.Clear();
            command.CommandText = "SELECT msg.image_file, msg.image_file_name" +
                " FROM mst_message_link lnk INNER JOIN mst_message msg ON msg.message_id = lnk.message_id" +
                " WHERE lnk.message_type = :message_type AND lnk.top_org_id = :top_org_id";
            command.Parameters.Add(DbFactory.CreateParameter("message_type", (int)type));
            command.Parameters.Add(DbFactory.CreateParameter("top_org_id", org ?? -1));
            return ReadImage(command, ref fileName);
        }

        /// <summary>
        /// 端末の要求(messageId)したメッセージ画像を返します。fileName に画像ファイル名が入ります。無いときは null。
        /// </summary>
        public object GetMessageImage(ConMasHttpContext context, ref string fileName)
        {
            int messageId;
            if (!int.TryParse(context.Request.Params["messageId"], out messageId)) return null;
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = ConnectionManager.GetConnection();
                if (command.Connection.State != ConnectionState.Open) command.Connection.Open();
                command.CommandText = "SELECT image_file, image_file_name FROM mst_message WHERE message_id = :message_id";
                command.Parameters.Add(DbFactory.CreateParameter("message_id", messageId));
                return ReadImage(command, ref fileName);
            }
        }

        private static byte[] ReadImage(DbCommand command, ref string fileName)
        {
            using (DataTable table = Fill(command))
            {
                if (table.Rows.Count == 0 || table.Rows[0]["image_file"] == DBNull.Value) return null;
                if (!string.IsNullOrEmpty(table.Rows[0]["image_file_name"].ToString())) fileName = table.Rows[0]["image_file_name"].ToString();
                return (byte[])table.Rows[0]["image_file"];
            }
        }

        private static DataTable Fill(DbCommand command)
        {
            return CommandUtility.GetDataSet(command).Tables[0];
        }

        private static void AddParameters(DbCommand command, MstMessage message)
        {
            command.Parameters.Add(DbFactory.CreateParameter("message_id", message.MessageId));
            command.Parameters.Add(DbFactory.CreateParameter("message_type", (int)message.Type));
            command.Parameters.Add(DbFactory.CreateParameter("top_org_id", message.TopOrgId));
            command.Parameters.Add(DbFactory.CreateParameter("term", message.Term));
            command.Parameters.Add(DbFactory.CreateParameter("user_id", message.UserId));
            command.Parameters.Add(DbFactory.CreateParameter("now", message.UpdateDate));
        }
    }
}
