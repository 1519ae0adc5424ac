using System.Data;
using System.Data.Common;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 管理サイト(007 定義画面)が使うライブラリ文書の処理
    /// </summary>
    public partial class DocumentLibrary
    {
        /// <summary>
        /// この文書テーブルの文書の情報(すべての項目)を文書IDで取得します。参照できないときは0行です。
        /// </summary>
        /// <param name="documentId">文書ID</param>
        /// <param name="isRoleCheck">ユーザーの所属グループの参照権限で絞るとき true(権限の行が無い文書は誰でも参照可)</param>
        /// <param name="userId">ユーザーID</param>
        public DataTable GetDocumentInfo(int documentId, bool isRoleCheck, string userId)
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = connectionManager.GetConnection();
                command.CommandText = string.Format("SELECT A.* FROM {0} A WHERE A.document_id = :document_id", tableName);
                if (isRoleCheck)
                {
                    command.CommandText += string.Format(
                        " AND (NOT EXISTS (SELECT 1 FROM {0}_role R WHERE R.document_id = A.document_id)"
                        + " OR EXISTS (SELECT 1 FROM {0}_role R WHERE R.document_id = A.document_id"
                        + " AND R.group_id IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id)))", tableName);
                    command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                }
                command.Parameters.Add(DbFactory.CreateParameter("document_id", documentId));
                return CommandUtility.GetDataSet(command).Tables[0];
            }
        }
    }
}
