/*
 * Signs users in against MST_USER, manages terminal registration, approval and soft deletion in
 * mst_terminal, and keeps a per-user count of failed logins in user_lock. Each constructor picks
 * an authentication strategy from a type code and stores it in the inherited myAuth field.
 * GetUserInfo loads a user whose validity window contains the current time, and the
 * AuthenticateUserID overloads build on it. The session-based terminal methods take the terminal
 * type and physical ID from the session keys "termType" and "physicalId". The lock helpers depend
 * on call order: CheckAccountLock fills the settings and the FailureCount and SysRegistTime
 * properties, and AddFailCount and UpdateUserLockRecord then read them.
 */
using Wellarix.Standard.Auth;
using Wellarix.Standard.Util;
using Wellarix.Standard.Db;
using Wellarix.BrilaTra.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Xml.Linq;

namespace Wellarix.BrilaTra.Auth
{
    /// <summary>
    /// 認証管理クラスです。
    /// </summary>
    public class AuthManager : Wellarix.Standard.Auth.BaseAuthManager
    {
        private string searchUIdField = string.Empty;

        /// <summary>
        /// ユーザー情報(UserInfo 型)を取得および設定します。
        /// </summary>
        public new UserInfo UserInfo
        {
            // The `as` cast yields null when the base holds a user object of another type, so
            // callers get null rather than an exception.
            get { return base.UserInfo as UserInfo; }
            set { base.UserInfo = value; }
        }

        /// <summary>
        /// 指定された認証方式となるAuthManagerを作成します。
        /// </summary>
        public AuthManager()
        {
            // The AppSettings value is compared case-sensitively against three codes. Any other
            // value leaves myAuth unassigned by this constructor, and a missing "AuthType" key
            // gives a null value, so Equals throws NullReferenceException.
            if (System.Configuration.ConfigurationManager.AppSettings["AuthType"].Equals("STD"))
            {
                // "STD" selects StandardAuth.
                this.myAuth = new StandardAuth();
            }
            else if (System.Configuration.ConfigurationManager.AppSettings["AuthType"].Equals("AD"))
            {
                // "AD" selects ActiveDirAuth.
                this.myAuth = new ActiveDirAuth();
            }
            else if (System.Configuration.ConfigurationManager.AppSettings["AuthType"].Equals("CST"))
            {
                // "CST" selects CustomAuth.
                this.myAuth = new CustomAuth();
            }
        }

        /// <summary>
        /// 指定された認証方式となるAuthManagerを作成します。
        /// </summary>
        /// <param name="type">認証方式。STD：標準認証、AD：Active Directory認証、CST：カスタム認証</param>
        public AuthManager(string type)
        {
            // Uses the same three case-sensitive codes as the parameterless constructor but takes
            // them from the argument instead of configuration.
            switch (type)
            {
                case "STD":
                    this.myAuth = new StandardAuth();
                    break;
                case "AD":
                    this.myAuth = new ActiveDirAuth();
                    break;
                case "CST":
                    this.myAuth = new CustomAuth();
                    break;
                // An unknown or null code falls through here and leaves myAuth unassigned by this
                // constructor.
                default:
                    break;
            }
        }

        /// <summary>
        /// 指定されたパスワードでユーザー認証を行います。
        /// </summary>
        /// <param name="userId">ユーザーID。</param>
        /// <param name="passWd">パスワード。</param>
        /// <exception cref="Wellarix.Standard.Auth.AuthFailureException">認証失敗のときの例外。</exception>
        public void AuthenticateUserID(string userId, string passWd)
        {
            // The plain input is transformed with the user ID before comparison, because the check
            // below compares it as text with the PASSWORD column as read from MST_USER.
            passWd = Wellarix.BrilaTra.Util.ConMasUtility.GetUserPassEncryption(this.MyConnection, userId, passWd);

            // Returns null both for an unknown ID and for a user whose validity window does not
            // contain the current time.
            UserInfo userInfo = GetUserInfo(userId);

            // A missing or out-of-window user fails without touching the failure counter, so
            // unknown IDs never create user_lock rows.
            if (userInfo == null)
            {
                throw new Wellarix.Standard.Auth.AuthFailureException();
            }

            // The comparison is ordinal and case-sensitive. On a mismatch the failure is recorded
            // before the exception is thrown, so AddFailCount's settings must already be loaded by
            // CheckAccountLock, or nothing is recorded.
            if (!userInfo.PassWd.Equals(passWd))
            {
                this.AddFailCount(userId);
                throw new Wellarix.Standard.Auth.AuthFailureException();
            }

            // The authenticated user is stored only after every check has passed, so a failed
            // attempt leaves any earlier UserInfo in place.
            this.UserInfo = userInfo;
        }

        /// <summary>
        /// 指定とパスワードなしでユーザー認証を行います。
        /// </summary>
        /// <param name="userId">ユーザーID。</param>
        /// <exception cref="Wellarix.Standard.Auth.AuthFailureException">認証失敗のときの例外。</exception>
        public void AuthenticateUserID(string userId)
        {
            // No password is checked. Success depends only on the user existing and being inside
            // the validity window.
            UserInfo userInfo = GetUserInfo(userId);

            if (userInfo == null)
            {
                throw new Wellarix.Standard.Auth.AuthFailureException();
            }

            // As in the password overload, UserInfo is replaced only on success.
            this.UserInfo = userInfo;
        }

        /// <summary>
        /// ユーザー情報を取得します。
        /// </summary>
        /// <param name="userId">対象にするユーザーID。</param>
        /// <returns>取得の結果。</returns>
        public UserInfo GetUserInfo(string userId)
        {
            //選択可能時間内かどうか
            DbCommand command = DbFactory.CreateCommand();
            // The command runs on the connection held by MyConnection, the same one the terminal
            // and lock methods use.
            command.Connection = this.MyConnection.GetConnection();
            // COALESCE treats a NULL start as now and a NULL end as a fixed far-future timestamp,
            // so an open bound never excludes the user. For example, start NULL and end NULL
            // always match, while an end already past excludes the row. The same expressions in
            // the select list keep both time columns non-NULL.
            command.CommandText = "SELECT " +
                                  " USER_ID,PASSWORD,USER_NAME,COALESCE(USE_START_TIME, now()) AS USE_START_TIME,COALESCE(USE_END_TIME, to_timestamp('2038/01/01 00:00:00', 'YYYY/MM/DD HH24:MI:SS')) AS USE_END_TIME"
                                  + ",E_MAIL"
                                  + ",APPROVAL_SIGN"
                                  + ",amivoice_enable"
                                  + ",SYS_REGIST_TERM"
                                  + ",SYS_REGIST_USER"
                                  + ",SYS_REGIST_TIME"
                                  + ",SYS_UPDATE_TERM"
                                  + ",SYS_UPDATE_USER"
                                  + ",SYS_UPDATE_TIME "
                                  + "FROM MST_USER "
                                  + "WHERE USER_ID = :user_id   AND now() BETWEEN COALESCE(USE_START_TIME, now()) AND COALESCE(USE_END_TIME, to_timestamp('2038/01/01 00:00:00', 'YYYY/MM/DD HH24:MI:SS'))";
            // Clearing first matters because the same command object is reused for the group query
            // below.
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));

            // Data adapters name the first filled table "Table", which is the name the reads below
            // use.
            var ds = CommandUtility.GetDataSet(command);

            //ユーザー存在チェック
            if (ds.Tables["Table"].Rows.Count > 0)
            {
                UserInfo userinfo = new UserInfo();

                //ユーザー情報を使用変数にセット
                userinfo.UserId = ds.Tables["Table"].Rows[0]["USER_ID"].ToString();
                // PassWd holds the stored form of the password, which the password overload
                // compares against its transformed input.
                userinfo.PassWd = ds.Tables["Table"].Rows[0]["PASSWORD"].ToString();
                userinfo.UserName = ds.Tables["Table"].Rows[0]["USER_NAME"].ToString();
                userinfo.ApprovalSign = ds.Tables["Table"].Rows[0]["APPROVAL_SIGN"].ToString();
                userinfo.Email = ds.Tables["Table"].Rows[0]["E_MAIL"].ToString();
                // The casts to DateTime cannot meet DBNull because the query replaced NULL bounds
                // with COALESCE.
                userinfo.StartTime = (System.DateTime)ds.Tables["Table"].Rows[0]["USE_START_TIME"];
                userinfo.EndTime = (System.DateTime)ds.Tables["Table"].Rows[0]["USE_END_TIME"];
                // The flag is kept as text, and a NULL column becomes an empty string through
                // DBNull.ToString.
                userinfo.AmiVoiceEnable = ds.Tables["Table"].Rows[0]["amivoice_enable"].ToString();

                // グループ情報取得SQL
                userinfo.Group = string.Empty;
                // The group query reuses the same command and connection, so its parameters must
                // be rebuilt.
                command.CommandText = "SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id";
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));

                // Only the first result table is used, and it is disposed once the group string
                // has been built.
                using (DataTable groupDt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    // 所属しているグループをUserInfoに設定
                    string seperator = string.Empty;
                    foreach (DataRow row in groupDt.Rows)
                    {
                        // For affiliation rows 3 and 7 the result is "3,7". Row order is whatever
                        // the database returns, because the query has no ORDER BY.
                        userinfo.Group += seperator + row[0].ToString();
                        seperator = ",";
                    }
                }

                // The returned object has no terminal data. Terminal state is added separately by
                // GetUserInfoXml.
                return userinfo;
            }
            else
            {
                // Null signals both "no such user" and "outside validity window". Callers cannot
                // tell the two apart.
                return null;
            }
        }

        /// <summary>
        /// 端末認証結果を表します。
        /// </summary>
        public enum LoginResult
        {
            /// <summary>不明。</summary>
            Unknown = -1,
            /// <summary>成功。</summary>
            Success = 0,
            /// <summary>失敗。</summary>
            Failure = 1,
            /// <summary>バージョン不一致。</summary>
            UnmatchVer = 2,
            /// <summary>未登録(未承認)。</summary>
            Unclaimed = 3,
            /// <summary>申請中(未承認)。</summary>
            Pending = 4,
            /// <summary>フリーされたライセンス数が無い。</summary>
            NoFreeDrawLicense = 6,
            /// <summary>指定された種類のライナンスがアプリケーションに使われない。</summary>
            AppInvalidLicense = 7,
            /// <summary>認証方式が一致しません。</summary>
            UnmatchAuthenticationType = 8,
            /// <summary>指定されたMeIDを使用しているユーザーが既に存在します。</summary>
            DupulicateMeIdUser = 9,
        }

        /// <summary>
        /// 端末認証結果(LoginResult)の呼出元での別名です。
        /// </summary>
        public static class CheckTerminalResult
        {
            /// <summary>成功。</summary>
            public const LoginResult ok = LoginResult.Success;
        }

        /// <summary>
        /// 端末認証結果(LoginResult)の呼出元での別名です。
        /// </summary>
        public static class CheckResult
        {
            /// <summary>成功。</summary>
            public const LoginResult OK = LoginResult.Success;
        }

        /// <summary>
        /// 端末認証結果(LoginResult)の呼出元での別名です。
        /// </summary>
        public static class AUTH_TERMINAL
        {
            /// <summary>成功。</summary>
            public const LoginResult OK = LoginResult.Success;
        }

        /// <summary>
        /// 端末認証を行います。
        /// </summary>
        /// <returns>端末認証結果。</returns>
        public LoginResult CheckTerminal()
        {
            // The initial Success is always overwritten by one of the branches below.
            LoginResult retVal = LoginResult.Success;

            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = this.MyConnection.GetConnection();
                cmd.CommandText = "SELECT "
                                                + " term_id,"
                                                + " approver"
                                            + " FROM"
                                                + " mst_terminal"
                                            + " WHERE"
                                                + " term_type = :term_type"
                                                + " AND physical_id = :physical_id"
                                                + " AND deleted = 0";
                cmd.Parameters.Clear();
                // Terminal identity comes from the session keys "termType" and "physicalId". A
                // missing key makes ToString throw NullReferenceException.
                cmd.Parameters.Add(DbFactory.CreateParameter("term_type", this.Context.Session["termType"].ToString()));
                cmd.Parameters.Add(DbFactory.CreateParameter("physical_id", this.Context.Session["physicalId"].ToString()));

                // Rows with deleted = 1 are ignored, so a soft-deleted terminal reports Unclaimed.
                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    if (dt.Rows.Count > 0)
                    {
                        // A NULL approver becomes "" through DBNull.ToString, so both NULL and
                        // empty mean the terminal is still waiting for approval.
                        if (string.IsNullOrEmpty(dt.Rows[0]["approver"].ToString()))
                        {
                            retVal = LoginResult.Pending;
                        }
                        else
                        {
                            //ｾｯｼｮﾝ情報セット
                            this.Context.Session.Remove("termId");
                            // Only the approved path stores term_id in the session. The old value
                            // is removed first, so pending or unregistered results keep whatever
                            // termId was there before.
                            this.Context.Session.Add("termId", dt.Rows[0]["term_id"]);
                            retVal = LoginResult.Success;
                        }
                    }
                    else
                    {
                        // No live row for this type and physical ID means the terminal was never
                        // registered or has been removed.
                        retVal = LoginResult.Unclaimed;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// 端末認証を行います。
        /// </summary>
        /// <param name="termType">端末種別。</param>
        /// <param name="physicalId">物理ID。</param>
        /// <returns>端末認証結果。</returns>
        public LoginResult CheckTerminal(string termType, string physicalId)
        {
            // Unlike the parameterless overload, this one reads neither the session nor writes to
            // it. The caller supplies the identity and only the status comes back.
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = this.MyConnection.GetConnection();
                // The line breaks and indentation inside the SQL are whitespace only. The filter
                // matches the session-based overload.
                cmd.CommandText = "\r\n"
                                                    + "                    SELECT mst_terminal.term_id\r\n"
                                                    + "                         , mst_terminal.approver\r\n"
                                                    + "                      FROM mst_terminal\r\n"
                                                    + "                     WHERE mst_terminal.term_type = :term_type\r\n"
                                                    + "                           AND mst_terminal.physical_id = :physical_id\r\n"
                                                    + "                           AND mst_terminal.deleted = 0\r\n"
                                                    + "                ";
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("term_type", termType));
                cmd.Parameters.Add(DbFactory.CreateParameter("physical_id", physicalId));

                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    if (dt.Rows.Count > 0)
                    {
                        // Only the first matching row decides the result, with the same
                        // NULL-or-empty rule for approver.
                        if (string.IsNullOrEmpty(dt.Rows[0]["approver"].ToString()))
                            return LoginResult.Pending;
                        else
                            return LoginResult.Success;
                    }
                    else
                    {
                        // Soft-deleted or absent terminals give Unclaimed.
                        return LoginResult.Unclaimed;
                    }
                }
            }
        }

        /// <summary>
        /// 端末情報を登録します。
        /// </summary>
        /// <param name="comment">コメント。</param>
        /// <param name="useBiometrics">生体認証を利用するか。</param>
        /// <returns>実行の結果。</returns>
        public XElement RegistTerminal(string comment, string useBiometrics)
        {
            // The root element is named "error" even on success. Success is signalled by a "code"
            // child of "0" added at the end, and failures surface as exceptions instead.
            XElement xml = new XElement("error");

            // All database writes, including any automatic approval, share this transaction, so
            // either all of them commit or none do.
            using (DbTransaction tran = this.MyConnection.GetConnection().BeginTransaction())
            {
                using (DbCommand command = DbFactory.CreateCommand())
                {
                    // The catch block uses this flag: after Commit a rollback is no longer
                    // possible, so it is skipped.
                    bool committed = false;
                    try
                    {
                        // termId stays null unless automatic approval runs. The later Direct and
                        // Webhook approval notices depend on it.
                        int? termId = null;
                        bool isApprove = false;

                        #region Insert
                        // The INSERT takes term_id from the sequence and sets applicant_date to
                        // the database's NOW(). The statement is only built here and runs later if
                        // no pending row exists.
                        StringBuilder insert = new StringBuilder();
                        insert.Append("INSERT INTO mst_terminal (");
                        insert.Append("    term_id");
                        insert.Append("  , term_type");
                        insert.Append("  , physical_id");
                        insert.Append("  , applicant");
                        insert.Append("  , applicant_name");
                        insert.Append("  , applicant_date");
                        insert.Append("  , applicant_comment");
                        insert.Append("  , sys_regist_term");
                        insert.Append("  , sys_regist_user");
                        insert.Append("  , sys_update_term");
                        insert.Append("  , sys_update_user");
                        insert.Append("  , use_biometrics");
                        insert.Append(" ) VALUES (");
                        insert.Append("    nextval('mst_terminal_term_id_seq')");
                        insert.Append("  , :term_type");
                        insert.Append("  , :physical_id");
                        insert.Append("  , :applicant");
                        insert.Append("  , :applicant_name");
                        insert.Append("  , NOW()");
                        insert.Append("  , :applicant_comment");
                        insert.Append("  , :sys_regist_term");
                        insert.Append("  , :sys_regist_user");
                        insert.Append("  , :sys_update_term");
                        insert.Append("  , :sys_update_user");
                        insert.Append("  , :use_biometrics");
                        insert.Append(" );");
                        #endregion

                        // Binding the command to the transaction makes the count and the insert
                        // see and affect the same uncommitted state.
                        command.Connection = tran.Connection;
                        command.Transaction = tran;

                        // 未削除の場合
                        StringBuilder select = new StringBuilder();
                        select.Append(" SELECT");
                        select.Append("  COUNT(1) AS rec_cnt");
                        select.Append(" FROM mst_terminal");
                        select.Append(" WHERE term_type = :term_type");
                        select.Append("   AND physical_id = :physical_id");
                        // Only unapproved rows count here, with NULL and empty treated alike. An
                        // already approved live row does not block a new application: with one
                        // approved row the count is 0 and a new row is inserted.
                        select.Append("   AND COALESCE(approver, '') = ''");
                        select.Append("   AND deleted = 0");

                        command.CommandText = select.ToString();
                        command.Parameters.Clear();
                        command.Parameters.Add(DbFactory.CreateParameter("term_type", this.Context.Session["termType"].ToString()));
                        command.Parameters.Add(DbFactory.CreateParameter("physical_id", this.Context.Session["physicalId"].ToString()));

                        using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                        {
                            // A count above zero means an application is already pending, so the
                            // method skips the insert and the mail but still commits and returns
                            // code "0".
                            if (int.Parse(dt.Rows[0][0].ToString()) == 0)
                            {
                                command.CommandText = insert.ToString();
                                command.Parameters.Clear();
                                command.Parameters.Add(DbFactory.CreateParameter("term_type", this.Context.Session["termType"].ToString()));
                                command.Parameters.Add(DbFactory.CreateParameter("physical_id", this.Context.Session["physicalId"].ToString()));
                                // Applicant and audit columns come from the signed-in UserInfo, so
                                // a user must be authenticated first. A null UserInfo throws here.
                                command.Parameters.Add(DbFactory.CreateParameter("applicant", this.UserInfo.UserId));
                                command.Parameters.Add(DbFactory.CreateParameter("applicant_name", this.UserInfo.UserName));
                                command.Parameters.Add(DbFactory.CreateParameter("applicant_comment", comment));
                                // The terminal's physical ID, not a machine name, is recorded as
                                // the registering and updating terminal.
                                command.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", this.Context.Session["physicalId"].ToString()));
                                command.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", this.UserInfo.UserId));
                                command.Parameters.Add(DbFactory.CreateParameter("sys_update_term", this.Context.Session["physicalId"].ToString()));
                                command.Parameters.Add(DbFactory.CreateParameter("sys_update_user", this.UserInfo.UserId));
                                // Only the exact string "1" enables biometrics. Null, "0", "true"
                                // or any other text store 0.
                                int intUseBiometrics = 0;
                                if (useBiometrics == "1")
                                    intUseBiometrics = 1;
                                command.Parameters.Add(DbFactory.CreateParameter("use_biometrics", intUseBiometrics));
                                // The inserted row stays uncommitted until tran.Commit below.
                                command.ExecuteNonQuery();

                                //承認モードに基づき、即時承認
                                if ("1" == ConMasUtility.GetMstCommonValue(this.MyConnection, "TERMINAL_SETTING", "APPROVE_MODE", string.Empty))
                                {
                                    // Automatic approval runs only when the
                                    // TERMINAL_SETTING/APPROVE_MODE common value is exactly "1".
                                    // The ID lookup goes through GetTerminalId, which builds its
                                    // own command on MyConnection, and a null result skips
                                    // approval.
                                    termId = this.GetTerminalId(this.Context.Session["termType"].ToString(), this.Context.Session["physicalId"].ToString());
                                    if (termId != null)
                                        isApprove = this.ApprovalTerminal(tran, command, (int)termId);
                                }

                                // メール送信処理
                                try
                                {
                                    // The mail step sits in its own try/catch, so a mail failure
                                    // is logged and the registration still commits.
                                    Global.logger.Debug("RegistTerminal___Send_Mail");

                                    // The mail is built for the applicant, using the signed-in
                                    // user's ID and name.
                                    Common.Mail mail = new Common.Mail(MyConnection, UserInfo.UserId, string.Empty, UserInfo.UserName);

                                    // 端末情報登録通知
                                    mail.Send(Common.Mail.Type.Terminal, -1, -1, -1, Common.Mail.GetDefaultTempleteId(Common.Mail.Type.Terminal));
                                }
                                catch (Exception f)
                                {
                                    // fail safe
                                    Global.logger.Error(f);
                                }
                            }
                        }

                        // タスク確実実行用に、先にコミット
                        tran.Commit();
                        // From here on the transaction is final. Later failures are either caught
                        // locally or rethrown without a rollback.
                        committed = true;

                        // Directが連携されているか
                        if (Common.Direct.isLinked(this.MyConnection))
                        {
                            // Directメッセージ送信処理
                            try
                            {
                                // Direct notices go out only after the commit and only when
                                // Common.Direct.isLinked reports a link. Their failures are logged
                                // and never change the result.
                                Global.logger.Debug("RegistTerminal___Send_Direct");

                                // 利用者ID、該当文書：null、該当PJ：null、該当WF：Null、Direct連携No利、文書リンク：Null
                                Common.Direct direct = new Common.Direct(MyConnection, UserInfo.UserId, System.Web.HttpContext.Current.Request.UserHostName);

                                // 端末情報登録通知
                                direct.Send(Common.TemplateKey.Terminal, -1, -1, -1, direct.GetDefaultTemplateId(Common.TemplateKey.Terminal));

                                // 承認
                                if (termId != null && isApprove == true)
                                {
                                    // The approval notice follows the registration notice only
                                    // when automatic approval both found an ID and completed.
                                    direct.SendTerminalApprove((int)termId);
                                }
                            }
                            catch (Exception ex)
                            {
                                // Logging here keeps Direct errors from reaching the outer catch,
                                // which would otherwise rethrow after a commit.
                                Global.logger.Error("direct send error.", ex);
                            }
                        }

                        // Webhookが連携されているか
                        if (Common.Webhook.isLinked(this.MyConnection))
                        {
                            // Webhookメッセージ送信処理
                            try
                            {
                                // Webhook delivery follows the same pattern as Direct: it is gated
                                // on isLinked, runs after the commit, and its errors are only
                                // logged.
                                Global.logger.Debug("RegistTerminal___Send_Webhook");

                                // 利用者ID、該当文書：null、該当PJ：null、該当WF：Null、Webhook連携No利、文書リンク：Null
                                Common.Webhook webhook = new Common.Webhook(MyConnection, UserInfo.UserId, System.Web.HttpContext.Current.Request.UserHostName);

                                // 端末情報登録通知
                                webhook.Send(Common.TemplateKey.Terminal, -1);

                                // 承認
                                if (termId != null && isApprove == true)
                                {
                                    // The TerminalApprove webhook is sent under the same condition
                                    // as the Direct approval notice.
                                    webhook.Send(Common.TemplateKey.TerminalApprove, -1);
                                }
                            }
                            catch (Exception ex)
                            {
                                Global.logger.Error("webhook send error.", ex);
                            }
                        }

                        // On success the result is an "error" element holding code 0 and an empty
                        // remark inside remarks.
                        xml.Add(new XElement("code", "0"));
                        xml.Add(new XElement("remarks", new XElement("remark")));
                    }
                    catch (Exception err)
                    {
                        // Any exception in the try block is logged first. The rollback then runs
                        // only when Commit has not yet happened.
                        Global.logger.Error(err);
                        if (!committed)
                            tran.Rollback();
                        // The original exception propagates, so callers see the failure instead of
                        // an XML code.
                        throw err;
                    }
                }
            }
            // Reached only on success, because every failure path rethrows.
            return xml;
        }


        /// <summary>
        /// 端末情報を承認します。
        /// </summary>
        /// <returns>実行の結果。</returns>
        public XElement ApprovalTerminal()
        {
            // Uses the same XML shape as RegistTerminal, with code "0" on success and exceptions
            // otherwise.
            XElement xml = new XElement("error");

            // The update commits in its own transaction, separate from any registration
            // transaction.
            using (DbTransaction tran = this.MyConnection.GetConnection().BeginTransaction())
            {
                using (DbCommand command = DbFactory.CreateCommand())
                {
                    try
                    {
                        // The UPDATE matches on the session's terminal type and physical ID with
                        // no deleted filter, so every row for that pair is marked approved by the
                        // current user, soft-deleted rows included.
                        StringBuilder updSql = new StringBuilder();
                        updSql.Append("UPDATE");
                        updSql.Append(" mst_terminal SET");
                        updSql.Append("  approver        = :approver");
                        updSql.Append(" ,approver_name   = :approver_name");
                        // The approval time comes from the database clock via NOW().
                        updSql.Append(" ,approver_date   = NOW()");
                        updSql.Append(" ,sys_update_term = :sys_update_term");
                        updSql.Append(" ,sys_update_user = :sys_update_user");
                        updSql.Append(" ,sys_update_time = NOW()");
                        updSql.Append(" WHERE term_type   = :term_type");
                        updSql.Append("   AND physical_id = :physical_id");

                        // The command must be bound to the transaction before ExecuteNonQuery, or
                        // it would run outside it.
                        command.Connection = tran.Connection;
                        command.Transaction = tran;
                        command.CommandText = updSql.ToString();
                        command.Parameters.Clear();
                        command.Parameters.Add(DbFactory.CreateParameter("approver", this.UserInfo.UserId));
                        command.Parameters.Add(DbFactory.CreateParameter("approver_name", this.UserInfo.UserName));
                        command.Parameters.Add(DbFactory.CreateParameter("sys_update_term", this.Context.Session["physicalId"].ToString()));
                        command.Parameters.Add(DbFactory.CreateParameter("sys_update_user", this.UserInfo.UserId));
                        command.Parameters.Add(DbFactory.CreateParameter("term_type", this.Context.Session["termType"].ToString()));
                        command.Parameters.Add(DbFactory.CreateParameter("physical_id", this.Context.Session["physicalId"].ToString()));
                        // The affected row count is ignored. When nothing matches, the method
                        // still commits and reports code "0".
                        command.ExecuteNonQuery();

                        // Committing before the XML is built means that a success result always
                        // reflects a committed update.
                        tran.Commit();

                        xml.Add(new XElement("code", "0"));
                        xml.Add(new XElement("remarks", new XElement("remark")));
                    }
                    catch (Exception err)
                    {
                        // Rolls back and rethrows, so nothing is returned on failure.
                        tran.Rollback();
                        throw err;
                    }
                }
            }
            return xml;
        }

        /// <summary>
        /// 端末登録情報を削除します。
        /// </summary>
        /// <returns>実行の結果。</returns>
        public XElement RemoveTerminal()
        {
            // Returns "0" when a row was soft-deleted and "8" when nothing matched.
            XElement xml = new XElement("error");

            // The soft delete commits in its own transaction.
            using (DbTransaction tran = this.MyConnection.GetConnection().BeginTransaction())
            {
                using (DbCommand command = DbFactory.CreateCommand())
                {
                    try
                    {
                        // Rows are flagged deleted = 1 rather than removed. The deleted = 0 filter
                        // means a second call finds nothing to update.
                        StringBuilder updSql = new StringBuilder();
                        updSql.Append("UPDATE");
                        updSql.Append(" mst_terminal SET");
                        updSql.Append("  deleted        = 1");
                        updSql.Append(" ,sys_update_term = :sys_update_term");
                        updSql.Append(" ,sys_update_user = :sys_update_user");
                        updSql.Append(" ,sys_update_time = :sys_update_time");
                        updSql.Append(" WHERE term_type   = :term_type");
                        updSql.Append("   AND physical_id = :physical_id");
                        updSql.Append("   AND deleted = 0");

                        command.Connection = tran.Connection;
                        command.Transaction = tran;
                        command.CommandText = updSql.ToString();
                        command.Parameters.Clear();
                        command.Parameters.Add(DbFactory.CreateParameter("sys_update_term", this.Context.Session["physicalId"].ToString()));
                        command.Parameters.Add(DbFactory.CreateParameter("sys_update_user", this.UserInfo.UserId));
                        // This timestamp comes from the application server's clock, whereas
                        // ApprovalTerminal uses the database's NOW().
                        command.Parameters.Add(DbFactory.CreateParameter("sys_update_time", System.DateTime.Now));
                        command.Parameters.Add(DbFactory.CreateParameter("term_type", this.Context.Session["termType"].ToString()));
                        command.Parameters.Add(DbFactory.CreateParameter("physical_id", this.Context.Session["physicalId"].ToString()));
                        
                        // The affected row count decides the result code below.
                        int updRowCnt = command.ExecuteNonQuery();

                        // The commit happens even when zero rows changed, which has no effect on
                        // the data.
                        tran.Commit();

                        string retCode = "0";
                        // Zero updated rows means the terminal was absent or already deleted. For
                        // example, a second removal of the same terminal yields "8".
                        if (updRowCnt == 0)
                        {
                            retCode = "8";
                        }

                        xml.Add(new XElement("code", retCode));
                        xml.Add(new XElement("remarks", new XElement("remark")));
                    }
                    catch (Exception err)
                    {
                        // Rolls back and rethrows, so callers never receive an XML element for a
                        // failed delete.
                        tran.Rollback();
                        throw err;
                    }
                }
            }

            return xml;
        }

        /// <summary>
        /// 端末情報を承認します。
        /// </summary>
        /// <param name="tran">トランザクション。</param>
        /// <param name="command">データベースコマンド。</param>
        /// <param name="termId">承認対象の端末ＩＤ</param>
        /// <returns>実行の結果。</returns>
        private bool ApprovalTerminal(DbTransaction tran, DbCommand command, int termId)
        {
            // Becomes true only after the UPDATE below has run without throwing.
            bool retVal = false;

            StringBuilder updSql = new StringBuilder();
            updSql.Append("UPDATE");
            updSql.Append(" mst_terminal SET");
            // term_name is copied from the row's own physical_id through a subquery on the same
            // term_id, so an approved terminal starts out named after its physical ID.
            updSql.Append("  term_name       = (SELECT physical_id FROM mst_terminal WHERE term_id = :term_id)");
            updSql.Append(" ,approver        = :approver");
            updSql.Append(" ,approver_name   = :approver_name");
            updSql.Append(" ,approver_date   = NOW()");
            updSql.Append(" ,sys_update_term = :sys_update_term");
            updSql.Append(" ,sys_update_user = :sys_update_user");
            updSql.Append(" ,sys_update_time = NOW()");
            // This overload targets a single term_id, unlike the public ApprovalTerminal, which
            // matches on type and physical ID.
            updSql.Append(" WHERE term_id    = :term_id");

            // The caller's command is reused and re-bound to the caller's transaction, so the
            // update commits or rolls back with the registration.
            command.Connection = tran.Connection;
            command.Transaction = tran;
            command.CommandText = updSql.ToString();
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("approver", this.UserInfo.UserId));
            command.Parameters.Add(DbFactory.CreateParameter("approver_name", this.UserInfo.UserName));
            command.Parameters.Add(DbFactory.CreateParameter("sys_update_term", this.Context.Session["physicalId"].ToString()));
            command.Parameters.Add(DbFactory.CreateParameter("sys_update_user", this.UserInfo.UserId));
            command.Parameters.Add(DbFactory.CreateParameter("term_id", termId));
            // The affected row count is not checked, so a term_id with no row still leads to true.
            command.ExecuteNonQuery();

            // Set before the mail step, so mail failures cannot turn the result to false.
            retVal = true;

            // メール送信処理
            try
            {
                // Mail errors are caught below and only logged, so they never abort the caller's
                // transaction.
                Global.logger.Debug("termApprove_sendMail");

                // 端末情報置換
                Common.MailReplaceInfomationTerminal repInfo = new Common.MailReplaceInfomationTerminal();

                // The read runs inside the transaction, so it sees the term_name just set by the
                // uncommitted update.
                command.CommandText = "SELECT term_name, physical_id, term_remarks, applicant, applicant_name, applicant_date, applicant_comment FROM mst_terminal WHERE term_id = :term_id";
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("term_id", termId));

                // Only the first row is used. When no row exists, repInfo keeps its defaults and
                // the mail is still sent.
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    if (dt.Rows.Count > 0)
                    {
                        repInfo.term_id = termId.ToString();
                        repInfo.term_name = dt.Rows[0]["term_name"].ToString();
                        repInfo.term_remarks = dt.Rows[0]["term_remarks"].ToString();
                        repInfo.physical_id = dt.Rows[0]["physical_id"].ToString();
                        repInfo.applicant = dt.Rows[0]["applicant"].ToString();
                        repInfo.applicant_comment = dt.Rows[0]["applicant_comment"].ToString();
                        // A NULL applicant_date gives "" and leaves the field unset. Otherwise the
                        // DateTime is formatted as year/month/day with 24-hour time.
                        if (!string.IsNullOrEmpty(dt.Rows[0]["applicant_date"].ToString()))
                        {
                            repInfo.applicant_date = ((DateTime)dt.Rows[0]["applicant_date"]).ToString("yyyy/MM/dd HH:mm:ss");
                        }
                        repInfo.applicant_name = dt.Rows[0]["applicant_name"].ToString();
                    }
                }

                // The approval mail carries the terminal details through repInfo and is sent as
                // the current user.
                Common.Mail mail = new Common.Mail(MyConnection, UserInfo.UserId, repInfo);

                // 端末情報承認通知
                mail.Send(Common.Mail.Type.TerminalApprove, -1, -1, -1, Common.Mail.GetDefaultTempleteId(Common.Mail.Type.TerminalApprove));
            }
            catch (Exception ex)
            {
                // fail safe
                Global.logger.Error("termApprove_sendMail Error", ex);
            }

            // Reports only whether the update ran. Whether the mail went out is not reflected.
            return retVal;
        }

        /// <summary>
        /// 端末ＩＤを取得します。
        /// </summary>
        /// <param name="termType">端末種別。</param>
        /// <param name="physicalId">物理ID。</param>
        /// <returns>取得の結果。</returns>
        private int? GetTerminalId(string termType, string physicalId)
        {
            // Null is returned when no live row exists for the pair.
            int? termId = null;
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                // The command gets a connection but no transaction. Inside RegistTerminal it
                // relies on sharing MyConnection's connection with the pending insert.
                cmd.Connection = this.MyConnection.GetConnection();
                // Soft-deleted rows are excluded, matching CheckTerminal.
                cmd.CommandText = "SELECT term_id"
                                                + " FROM mst_terminal"
                                            + " WHERE term_type = :term_type"
                                                + " AND physical_id = :physical_id"
                                                + " AND deleted = 0"
                                            + "";
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("term_type", termType));
                cmd.Parameters.Add(DbFactory.CreateParameter("physical_id", physicalId));

                using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                {
                    // Only the first row's term_id is used. The query has no ORDER BY, so with
                    // several live rows the choice depends on the database's order.
                    if (dt.Rows.Count > 0)
                        termId = int.Parse(dt.Rows[0]["term_id"].ToString());
                }
            }
            // The caller checks for null before casting to int.
            return termId;
        }

        /// <summary>
        /// ユーザー情報を表すXMLを取得します。
        /// </summary>
        /// <returns>取得の結果。</returns>
        public override XElement GetUserInfoXml()
        {
            // Starts from the base class's user XML, then adds terminal state.
            XElement xml = base.GetUserInfoXml();

            // The enum is written as its number, for example 4 for Pending, 3 for Unclaimed and 0
            // for Success. On success the session-based CheckTerminal also stores termId in the
            // session.
            xml.Add(new XElement("terminalState", (int)CheckTerminal()));

            return xml;
        }

        #region ユーザーロック防止機能用処理
        //アカウントロック有効フラグ
        public string MstAccLockEnable { get; set; }
        //アカウントロックまでの試行回数
        public string MstAccLockFailCount { get; set; }
        //アカウントロック試行回数リセット時間
        public string MstAccLockResetTime { get; set; }
        //アカウントロック時間
        public string MstAccLockOutTime { get; set; }
        //試行回数カウント
        public int FailureCount { get; set; }
        //失敗初回時間
        public DateTime SysRegistTime { get; set; }
        //失敗時のシステム更新時間
        public DateTime SysUpdateTime { get; set; }
        //ロックが有効の場合がtrue
        public bool isLock { get; set; }

        /// <summary>
        /// ロック情報を取得します。
        /// </summary>
        /// <param name="userId">ユーザID</param>
        public void CheckAccountLock(string userId)
        {
            //ロック状態初期化
            isLock = false;

            //ConMasテーブルからロック試行回数など関連情報取得
            CheckCommoMst();

            // ConMas管理者の場合、ロックチェック対象外
            var ConmasAdminUserId = ConMasUtility.GetConmasAdminUserId();
            // The user ID from ConMasUtility.GetConmasAdminUserId is never locked, so isLock stays
            // false for it.
            if (userId != ConmasAdminUserId)
            {
                // All three settings have passed through CheckCommoMst, so invalid text has
                // already become "0" and the check turns off rather than failing to parse.
                if (this.MstAccLockEnable == "1" && this.MstAccLockFailCount != "0" && this.MstAccLockOutTime != "0")
                {
                    // Any exception inside is rethrown unchanged, leaving isLock false as set at
                    // the start.
                    using (DbCommand cmd = DbFactory.CreateCommand())
                    {
                        //AccountLock
                        try
                        {
                            // The user_lock row holds the failure count, the start of the counting
                            // window and the time of the last failure.
                            cmd.Connection = this.MyConnection.GetConnection();
                            cmd.CommandText = "SELECT "
                                               + " user_id,"
                                               + " failure_count,"
                                               + " sys_regist_time,"
                                               + " sys_update_time"
                                               + " FROM user_lock"
                                               + " WHERE user_id = :user_id";
                            cmd.Parameters.Clear();
                            // The user ID is bound as a parameter.
                            cmd.Parameters.Add(DbFactory.CreateParameter("user_id", userId));

                            using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                            {
                                // With no row the user has no recorded failures. The FailureCount
                                // and time properties then keep their earlier values.
                                if (dt.Rows.Count > 0)
                                {
                                    //取得値よりロック試行回数が超えて、ロック時間前の場合
                                    FailureCount = int.Parse(dt.Rows[0]["failure_count"].ToString());
                                    // SysRegistTime is the start of the failure window.
                                    // AddFailCount reads it later to decide whether to reset the
                                    // count.
                                    SysRegistTime = DateTime.Parse(dt.Rows[0]["sys_regist_time"].ToString());
                                    // SysUpdateTime is the time of the most recent failure. The
                                    // lockout duration is measured from it.
                                    SysUpdateTime = DateTime.Parse(dt.Rows[0]["sys_update_time"].ToString());
                                    // Elapsed time is measured with the application server's clock
                                    // against the stored timestamp.
                                    TimeSpan ts = DateTime.Now.Subtract(SysUpdateTime);
                                    // Locking needs both limits. For example, with a threshold of
                                    // 5, a duration of 30 and FailureCount 5, a last failure 10
                                    // minutes ago locks, while 31 minutes ago does not, even
                                    // though the row and count remain.
                                    if (FailureCount >= int.Parse(this.MstAccLockFailCount) && ts.TotalMinutes < int.Parse(this.MstAccLockOutTime))
                                    {
                                        // isLock is the only output. Callers must read it after
                                        // the call to decide whether to refuse login.
                                        isLock = true;
                                    }
                                }
                                else
                                {
                                    //取得値なし場合
                                    isLock = false;
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Rethrowing the caught exception propagates any database or parse
                            // error to the caller.
                            throw e;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ConMasテーブル取得データをメンバ変数に格納、 取得データが不足の場合、デフォルト値を格納
        /// </summary>
        public void CheckCommoMst()
        {
            //数値判定用
            int intcheck = 0;

            //アカウントロック有効フラグ
            this.MstAccLockEnable = ConMasUtility.GetMstCommonValue(this.MyConnection, "ACCOUNT_LOCK_SETTING", "ACCOUNT_LOCKOUT_ENABLE", string.Empty);
            // Anything other than "0" or "1", including null or empty, becomes "0", which disables
            // lock handling.
            if (this.MstAccLockEnable != "0" && this.MstAccLockEnable != "1")
                this.MstAccLockEnable = "0";

            //アカウントロックまでの試行回数
            this.MstAccLockFailCount = ConMasUtility.GetMstCommonValue(this.MyConnection, "ACCOUNT_LOCK_SETTING", "ACCOUNT_LOCKOUT_FAILCOUNT", string.Empty);
            // A missing or non-integer attempt count becomes "0". Callers treat "0" as disabled,
            // so int.Parse later always receives valid digits.
            if (string.IsNullOrEmpty(this.MstAccLockFailCount) || !int.TryParse(this.MstAccLockFailCount, out intcheck))
            {
                this.MstAccLockFailCount = "0";
            }

            //アカウントロックリセット時間
            this.MstAccLockResetTime = ConMasUtility.GetMstCommonValue(this.MyConnection, "ACCOUNT_LOCK_SETTING", "RESET_ACCOUNT_LOCKOUT_COUNTER_AFTER", string.Empty);
            // A missing or non-integer reset time becomes "0". AddFailCount treats "0" as never
            // resetting the count.
            if (string.IsNullOrEmpty(this.MstAccLockResetTime) || !int.TryParse(this.MstAccLockResetTime, out intcheck))
            {
                this.MstAccLockResetTime = "0";
            }

            //アカウントロック時間
            this.MstAccLockOutTime = ConMasUtility.GetMstCommonValue(this.MyConnection, "ACCOUNT_LOCK_SETTING", "ACCOUNT_LOCKOUT_DURATION", string.Empty);
            // A missing or non-integer lockout duration becomes "0", which also disables locking
            // in CheckAccountLock and AddFailCount.
            if (string.IsNullOrEmpty(this.MstAccLockOutTime) || !int.TryParse(this.MstAccLockOutTime, out intcheck))
            {
                this.MstAccLockOutTime = "0";
            }
        }

        /// <summary>
        /// ログイン失敗時の、失敗回数記録
        /// </summary>
        /// <param name="userId"></param>
        public void AddFailCount(string userId)
        {
            // ConMas管理者の場合、失敗回数の記録を行わない
            var ConmasAdminUserId = ConMasUtility.GetConmasAdminUserId();
            // Failures of the user ID from GetConmasAdminUserId are never counted, matching the
            // exemption in CheckAccountLock.
            if (userId != ConmasAdminUserId)
            {
                // The gates match CheckAccountLock. Before CheckCommoMst has run, MstAccLockEnable
                // is null, so nothing is recorded.
                if (this.MstAccLockEnable == "1" && this.MstAccLockFailCount != "0" && this.MstAccLockOutTime != "0")
                {
                    using (DbCommand cmd = DbFactory.CreateCommand())
                    {
                        //AccountLock
                        cmd.Connection = this.MyConnection.GetConnection();
                        // Only the row's existence matters here. Its contents were already loaded
                        // by CheckAccountLock.
                        cmd.CommandText = "SELECT "
                                           + " user_id"
                                           + " FROM user_lock"
                                           + " WHERE user_id = :user_id";
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(DbFactory.CreateParameter("user_id", userId));

                        // The same command is handed to the update and insert helpers, which
                        // replace its text and parameters.
                        using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                        {

                            if (dt.Rows.Count > 0)
                            {
                                // The age of the failure window is measured from SysRegistTime, so
                                // this depends on CheckAccountLock having loaded it for the same
                                // user.
                                TimeSpan ts = DateTime.Now.Subtract(this.SysRegistTime);
                                // A reset time of "0" never resets. For example, with a reset time
                                // of 15 and a window started 20 minutes ago, the count restarts at
                                // 1 with a new window start, while 10 minutes ago it becomes
                                // FailureCount + 1. If neither applies because no row exists, a
                                // first record is inserted.
                                if (this.MstAccLockResetTime != "0" && ts.TotalMinutes > int.Parse(this.MstAccLockResetTime))
                                {
                                    //ロック試行リセット時間超えて、回数の初期化
                                    UpdateUserLockRecord(cmd, userId, true);
                                }
                                else
                                {
                                    //ロック試行回数
                                    UpdateUserLockRecord(cmd, userId,false);
                                }
                            }
                            else
                            {
                                //失敗記録なし場合、試行回数データを追加
                                InsertUserLockRecord(cmd, userId);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 試行回数更新
        /// </summary>
        /// <param name="userId"></param>
        public void UpdateUserLockRecord(DbCommand command, string userId, bool isReset = false)
        {
            //DB accesory
            TransactionManager trnManager = new TransactionManager();
            // The update runs in a transaction opened through TransactionManager on MyConnection
            // and is committed or aborted below.
            trnManager.BeginTransaction(this.MyConnection);

            try
            {
                // The caller's command is re-pointed at MyConnection's connection before it is
                // reused for the UPDATE.
                command.Connection = this.MyConnection.GetConnection();
                var updSql = new StringBuilder();
                updSql.Append(" UPDATE user_lock");
                updSql.Append(" SET   failure_count = :failure_count");
                // Only a reset moves the window start. A normal increment keeps the original
                // first-failure time.
                if (isReset)
                {
                    updSql.Append("      ,sys_regist_time = :sys_regist_time");
                }
                updSql.Append("      ,sys_update_term = :sys_update_term");
                updSql.Append("      ,sys_update_user = :sys_update_user");
                updSql.Append("      ,sys_update_time = :sys_update_time");
                updSql.Append(" WHERE user_id = :user_id");

                command.Parameters.Clear();
                if (isReset)
                {
                    // A reset starts a new window: the count becomes 1 because this failure is the
                    // first of the new window.
                    command.Parameters.Add(DbFactory.CreateParameter("failure_count", 1));
                    command.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", DateTime.Now));
                }
                else
                {
                    // The new count is FailureCount + 1, using the value CheckAccountLock loaded.
                    // If that value is stale, the stored count is based on it rather than on the
                    // row.
                    command.Parameters.Add(DbFactory.CreateParameter("failure_count", FailureCount + 1));
                }
                // The audit terminal is the machine name of the server running this code, not the
                // client's physical ID.
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_time", DateTime.Now));
                command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                // The SQL text is set after the parameters, which is fine because both are only
                // used at ExecuteNonQuery.
                command.CommandText = updSql.ToString();

                // The affected row count is ignored. The caller has already confirmed that the row
                // exists.
                command.ExecuteNonQuery();

                // Commits the counter change immediately, independent of any other transaction.
                trnManager.CommitTransaction(this.MyConnection);
            }
            catch (Exception err)
            {
                // Aborts and rethrows, so the failure count is left unchanged.
                trnManager.AbortTransaction(this.MyConnection);

                throw err;
            }
        }

        /// <summary>
        /// 初めて失敗時の記録
        /// </summary>
        /// <param name="userId"></param>
        public void InsertUserLockRecord(DbCommand command, string userId)
        {
            //DB accesory
            TransactionManager trnManager = new TransactionManager();
            // Opens its own transaction through TransactionManager, like the update helper.
            trnManager.BeginTransaction(this.MyConnection);

            try
            {
                // Re-points the caller's command to MyConnection's connection before the INSERT.
                command.Connection = this.MyConnection.GetConnection();
                var insSql = new StringBuilder();
                insSql.Clear();
                // A new row records the first failure and opens the counting window.
                insSql.Append(" INSERT INTO user_lock");
                insSql.Append(" (");
                insSql.Append("   user_id");
                insSql.Append("  ,failure_count");
                insSql.Append("  ,sys_regist_term");
                insSql.Append("  ,sys_regist_user");
                insSql.Append("  ,sys_regist_time");
                insSql.Append("  ,sys_update_term");
                insSql.Append("  ,sys_update_user");
                insSql.Append("  ,sys_update_time");
                insSql.Append(" ) VALUES (");
                insSql.Append("   :user_id");
                insSql.Append("  ,:failure_count");
                insSql.Append("  ,:sys_regist_term");
                insSql.Append("  ,:sys_regist_user");
                insSql.Append("  ,:sys_regist_time");
                insSql.Append("  ,:sys_update_term");
                insSql.Append("  ,:sys_update_user");
                insSql.Append("  ,:sys_update_time");
                insSql.Append(" )");

                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                // The count starts at 1 because this call records a single failed attempt.
                command.Parameters.Add(DbFactory.CreateParameter("failure_count", 1));
                command.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", Environment.MachineName));
                command.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", userId));
                // Window start and last-failure time are both set to now, so the reset and lockout
                // timers start together.
                command.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", DateTime.Now));
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_term", Environment.MachineName));
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_time", DateTime.Now));
                command.CommandText = insSql.ToString();

                // A concurrent insert for the same user could hit a key constraint if one exists.
                // The error would then abort and rethrow.
                command.ExecuteNonQuery();

                // Commits the new lock row immediately.
                trnManager.CommitTransaction(this.MyConnection);
            }
            catch (Exception err)
            {
                // Aborts and rethrows on any failure.
                trnManager.AbortTransaction(this.MyConnection);

                throw err;
            }
        }

        /// <summary>
        /// レコード削除
        /// </summary>
        /// <param name="userId"></param>
        public void DeleteUserLockRecord(string userId)
        {
            //DB accesory
            TransactionManager trnManager = new TransactionManager();
            // The delete runs in its own transaction through TransactionManager.
            trnManager.BeginTransaction(this.MyConnection);
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                try
                {
                    cmd.Connection = this.MyConnection.GetConnection();
                    // Removing the row clears both the count and the window, so the next failure
                    // starts fresh through InsertUserLockRecord.
                    cmd.CommandText = "DELETE FROM user_lock WHERE user_id = :user_id";
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                    // Deleting a user with no row affects nothing and still commits.
                    cmd.ExecuteNonQuery();

                    // Commits the removal.
                    trnManager.CommitTransaction(this.MyConnection);
                }
                catch (Exception err)
                {
                    // Aborts and rethrows.
                    trnManager.AbortTransaction(this.MyConnection);

                    throw err;
                }
            }
        }

        /// <summary>
        /// ユーザ認証
        /// </summary>
        /// <param name="userId"></param>
        /// <returns> true:認証失敗, false:認証成功</returns>
        public bool IsFailedAuth(string userId, string password)
        {
            //DB access
            try
            {
                // The result is inverted: true means failure. It starts true, so an unknown user,
                // an out-of-window user or a mismatch all report failure.
                bool retVal = true;
                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                    cmd.Connection = this.MyConnection.GetConnection();
                    // Uses the same validity-window filter as GetUserInfo.
                    cmd.CommandText = "SELECT "
                                          + " USER_ID,PASSWORD,COALESCE(USE_START_TIME, now()) AS USE_START_TIME,COALESCE(USE_END_TIME, to_timestamp('2038/01/01 00:00:00', 'YYYY/MM/DD HH24:MI:SS')) AS USE_END_TIME"
                                      + " FROM MST_USER"
                                      + " WHERE USER_ID = :user_id   AND now() BETWEEN COALESCE(USE_START_TIME, now()) AND COALESCE(USE_END_TIME, to_timestamp('2038/01/01 00:00:00', 'YYYY/MM/DD HH24:MI:SS'))";
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(DbFactory.CreateParameter("user_id", userId));

                    using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
                    {
                        //ユーザ認証
                        if (dt.Rows.Count > 0)
                        {
                            // Unlike AuthenticateUserID, which transforms the input, this path
                            // decrypts the stored value and compares plain text.
                            string pass = ConMasUtility.GetUserPassDecryption(this.MyConnection, userId, dt.Rows[0]["password"].ToString());
                            // A null password always fails. The comparison is ordinal and
                            // case-sensitive.
                            if (password != null && password == pass)
                            {
                                retVal = false;
                            }
                        }
                    }

                    // Returned from inside the using block, so the command is disposed after the
                    // result is taken.
                    return retVal;
                }

            }
            catch (Exception e)
            {
                // Rethrows the same exception, so a database or decryption error reaches the
                // caller instead of a false result.
                throw e;
            }

        }
        #endregion
    }
}
