using System;
using System.Collections.Generic;
using Wellarix.Standard.Db;
using System.Data;
using System.Data.Common;
using Wellarix.BrilaTra.Util;

namespace ConMasManager.Models {
    [Serializable]
    public class AuthenticationRepository : IAuthenticationRepository {
        protected ConnectionManager cm;
        InputReportIndexModel model = new InputReportIndexModel();

        public AuthenticationRepository(ConnectionManager cm) {
            this.cm = cm;
        }

        public mst_user GetUser(string userId, string password) {

            password = ConMasUtility.GetUserPassEncryption(cm, userId, password);

            try {
                DbCommand command = DbFactory.CreateCommand();
                command.Connection = cm.GetConnection();
                command.CommandText
                        = "SELECT * "
                        + "FROM  MST_USER "
                        + "WHERE USER_ID  = :USER_ID "
                        + "  AND  PASSWORD = :PASSWORD";
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("USER_ID", userId));
                command.Parameters.Add(DbFactory.CreateParameter("PASSWORD", password));

                mst_user user = null;
                DataTable table = CommandUtility.GetDataSet(command).Tables[0];
                foreach (DataRow row in table.Rows) {
                    // user not null is authenticated.Ganerate User.
                    user = new mst_user();
                    user.user_id = row["USER_ID"].ToString();
                    user.password = row["PASSWORD"].ToString();
                    user.user_name = row["USER_NAME"].ToString();
                    user.e_mail = row["E_MAIL"].ToString();
                    user.approval_sign = row["APPROVAL_SIGN"].ToString();
                    user.use_start_time = DateTime.Parse(row["USE_START_TIME"].ToString());
                    user.use_end_time = DateTime.Parse(row["USE_END_TIME"].ToString());
                }
                return user;
            } catch (Exception e) {
                throw e;
            }
        }

        public mst_user GetUser(string userId) {

            mst_user user = null;
            using (DbCommand command = DbFactory.CreateCommand()) {
                command.Connection = cm.GetConnection();
                command.CommandText
                        = "SELECT * "
                        + "FROM  MST_USER "
                        + "WHERE USER_ID  = :USER_ID";
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("USER_ID", userId));

                DataTable table = CommandUtility.GetDataSet(command).Tables[0];
                foreach (DataRow row in table.Rows) {
                    user = new mst_user();
                    user.user_id = row["USER_ID"].ToString();
                    user.password = row["PASSWORD"].ToString();
                    user.user_name = row["USER_NAME"].ToString();
                    user.e_mail = row["E_MAIL"].ToString();
                    user.approval_sign = row["APPROVAL_SIGN"].ToString();
                    user.use_start_time = DateTime.Parse(row["USE_START_TIME"].ToString());
                    user.use_end_time = DateTime.Parse(row["USE_END_TIME"].ToString());
                }
            }
            return user;
        }

        public Dictionary<string, string> GetRoleMst(string userId) {

            try {
                DbCommand command = DbFactory.CreateCommand();
                command.Connection = cm.GetConnection();
                command.CommandText
                        = "SELECT MAX(ROLE_MST_READ)   AS ROLE_MST_READ "
                        + "      ,MAX(ROLE_MST_UPDATE) AS ROLE_MST_UPDATE "
                        + "      ,MAX(ROLE_MST_CREATE) AS ROLE_MST_CREATE "
                        + "      ,MAX(ROLE_MST_DELETE) AS ROLE_MST_DELETE "
                        + "FROM  MST_GROUP "
                        + "WHERE GROUP_ID IN (SELECT GROUP_ID "
                        + "                   FROM  MST_GROUP_AFFIATION "
                        + "                   WHERE USER_ID = :USER_ID)";
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("USER_ID", userId));

                Dictionary<string, string> role_mst = new Dictionary<string, string>();
                DataTable table = CommandUtility.GetDataSet(command).Tables[0];
                foreach (DataRow row in table.Rows) {
                    role_mst.Add("ROLE_MST_READ", row["ROLE_MST_READ"].ToString());
                    role_mst.Add("ROLE_MST_UPDATE", row["ROLE_MST_UPDATE"].ToString());
                    role_mst.Add("ROLE_MST_CREATE", row["ROLE_MST_CREATE"].ToString());
                    role_mst.Add("ROLE_MST_DELETE", row["ROLE_MST_DELETE"].ToString());
                }
                return role_mst;
            } catch (Exception e) {
                throw e;
            }
        }
    }
}
