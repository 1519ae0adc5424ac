/*
 * Reads the signed-in user's workflow_enable flag from mst_user and returns it wrapped in a result
 * element under a conmas root. The page is stored in targetPage first, because its auth info
 * supplies the user id for the query. Any exception is logged and then rethrown to the caller.
 */
using System;
using System.Xml.Linq;

using Wellarix.Standard;
using Wellarix.Standard.Biz;
using Wellarix.Standard.Db;
using Wellarix.BrilaTra.Util;

namespace Wellarix.BrilaTra.Biz
{
    /// <summary>
    /// ユーザーのワークフロー情報取得クラス
    /// </summary>
    public class UserWorkFlowBiz : BaseBiz
    {
        protected WebPage.ConMasPage targetPage;

        /// <summary>
        /// ワークフロー情報取得処理
        /// </summary>
        public XElement GetUserWorkflow(WebPage.ConMasPage page)
        {

            try
            {
                targetPage = page;

                // Starts false and becomes true only when the first column reads exactly "1"; a
                // null column gives an empty string and so stays false.
                var enable = false;

                // ユーザー情報取得
                using (var cmd = DbFactory.CreateCommand())
                {
                    cmd.Connection = this.ConnectionManager.GetConnection();

                    // The user is expected to exist; if no row comes back, Rows[0] throws, which
                    // is logged and rethrown.
                    var sql = @"SELECT workflow_enable FROM mst_user WHERE user_id = :user_id;";

                    cmd.Parameters.Clear();
                    // The user id is bound by name to the :user_id placeholder in the query text.
                    cmd.Parameters.Add(DbFactory.CreateParameter("user_id", targetPage.AuthManager.UserInfo.UserId));

                    cmd.CommandText = sql;

                    using (var dt = CommandUtility.GetDataSet(cmd).Tables[0])
                    {

                        //ユーザーのワークフロー情報
                        if (dt.Rows[0][0].ToString() == "1")
                        {
                            enable = true;
                        }

                    }
                }

                var xResult = new XElement("result");
                // The boolean is written as "true" or "false".
                xResult.Add(new XElement("workflow_enable", enable));

                return new XElement("conmas", xResult);


            }
            catch (Exception err)
            {
                // Logging happens before the rethrow, so each failure is recorded even when the
                // caller handles it.
                Global.logger.Error(err);
                throw err;
            }

        }
    }
}
