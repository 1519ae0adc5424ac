using System;
using System.Configuration;
using System.Data.Common;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Xml.Linq;
using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Auth;
using Wellarix.Standard.Db;
using Xunit;

namespace ConMasWeb.Tests
{
    /// <summary>
    /// The sign-in and terminal jobs the Login/RegistTerminal/ApprovalTerminal/RemoveTerminal pages run after the licence
    /// check: 001's AuthManager on the CI database, with a request session as the pages give it.
    /// </summary>
    public class AuthTests : IDisposable
    {
        // Read before the first HttpRequest is made: from then on Mono's System.Web answers the settings from the test
        // host's own config, without app.config's keys. The one AuthManager gets a new request session for each test.
        static readonly string ConnectionString = ConfigurationManager.ConnectionStrings["db"].ConnectionString;
        static readonly AuthManager am = new AuthManager();

        readonly string user = "t" + Guid.NewGuid().ToString("N").Substring(0, 12);
        readonly ConnectionManager cm;

        public AuthTests()
        {
            cm = new ConnectionManager(ConnectionString);
            cm.GetConnection().Open();
            var context = new HttpContext(new HttpRequest("", "http://127.0.0.1/ConMasWeb/Rests/Login.aspx", ""), new HttpResponse(new StringWriter()));
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("s", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            am.MyConnection = cm;
            am.Context = context;
            am.Session = context.Session;
            Exec("INSERT INTO mst_user (user_id, password, user_name) VALUES (:u, 'pw', 'テスト')");
            Exec("INSERT INTO mst_group (group_name) VALUES (:u)");
            Exec("INSERT INTO mst_group_affiation (group_id, user_id) SELECT g.group_id, u.user_id FROM mst_group g, mst_user u WHERE g.group_name = :u AND u.user_id = :u");
        }

        public void Dispose()
        {
            foreach (var sql in new[] { "DELETE FROM mst_terminal WHERE physical_id = :u", "DELETE FROM user_lock WHERE user_id = :u",
                "DELETE FROM operation_log WHERE user_id = :u", "DELETE FROM user_account_operation_log WHERE user_id = :u",
                "DELETE FROM history_user_password WHERE user_id = :u",
                "DELETE FROM mst_group_affiation WHERE user_id = :u", "DELETE FROM mst_group WHERE group_name = :u", "DELETE FROM mst_user WHERE user_id = :u",
                "DELETE FROM mst_common WHERE com_key IN ('ACCOUNT_LOCK_SETTING', 'TERMINAL_SETTING', 'PASSWORD_SETTING', 'PASSWORD_ENCRYPTION')" })
                Exec(sql);
            cm.Dispose();
        }

        void Exec(string sql)
        {
            DbCommand com = DbFactory.CreateCommand();
            com.Connection = cm.GetConnection();
            com.CommandText = sql;
            com.Parameters.Add(DbFactory.CreateParameter("u", user));
            com.ExecuteNonQuery();
        }

        string Scalar(string sql)
        {
            DbCommand com = DbFactory.CreateCommand();
            com.Connection = cm.GetConnection();
            com.CommandText = sql;
            com.Parameters.Add(DbFactory.CreateParameter("u", user));
            return Convert.ToString(com.ExecuteScalar());
        }

        void Common(string key, string name, string value)
        {
            Exec($"INSERT INTO mst_common (com_key, com_name, com_value) VALUES ('{key}', '{name}', '{value}')");
        }

        [Fact]
        public void SignInChecksThePasswordAndStoresTheUserInTheSession()
        {
            Assert.Throws<AuthFailureException>(() => am.AuthenticateUserID(user, "wrong"));
            Assert.Null(am.Session["UserInfo"]);
            Assert.Throws<AuthFailureException>(() => am.AuthenticateUserID("no-such-user", "pw"));

            am.AuthenticateUserID(user, "pw");
            var info = Assert.IsType<UserInfo>(am.Session["UserInfo"]);
            Assert.Equal("テスト", info.UserName);
            Assert.False(string.IsNullOrEmpty(info.Group));
        }

        [Fact]
        public void SignInOutsideTheUsePeriodFails()
        {
            Exec("UPDATE mst_user SET use_end_time = now() - interval '1 day' WHERE user_id = :u");
            Assert.Throws<AuthFailureException>(() => am.AuthenticateUserID(user, "pw"));
        }

        [Fact]
        public void FailedSignInsLockTheAccountWhenLockingIsOn()
        {
            Common("ACCOUNT_LOCK_SETTING", "ACCOUNT_LOCKOUT_ENABLE", "1");
            Common("ACCOUNT_LOCK_SETTING", "ACCOUNT_LOCKOUT_FAILCOUNT", "2");
            Common("ACCOUNT_LOCK_SETTING", "ACCOUNT_LOCKOUT_DURATION", "30");
            for (int i = 0; i < 2; i++)
            {
                am.CheckAccountLock(user);
                Assert.False(am.isLock);
                Assert.Throws<AuthFailureException>(() => am.AuthenticateUserID(user, "wrong"));
            }
            am.CheckAccountLock(user);
            Assert.True(am.isLock);

            // a successful sign-in clears the record, as Login does
            am.DeleteUserLockRecord(user);
            am.CheckAccountLock(user);
            Assert.False(am.isLock);
        }

        [Fact]
        public void TerminalIsRegisteredApprovedAndRemoved()
        {
            am.AuthenticateUserID(user, "pw");
            am.Session["termType"] = "iPad";
            am.Session["physicalId"] = user;
            Assert.Equal(AuthManager.LoginResult.Unclaimed, am.CheckTerminal());

            Assert.Equal("0", (string)am.RegistTerminal("コメント", "1").Element("code"));
            Assert.Equal(AuthManager.LoginResult.Pending, am.CheckTerminal());
            Assert.Equal(AuthManager.LoginResult.Pending, am.CheckTerminal("iPad", user));

            Assert.Equal("0", (string)am.ApprovalTerminal().Element("code"));
            Assert.Equal(AuthManager.LoginResult.Success, am.CheckTerminal());
            Assert.NotNull(am.Session["termId"]);

            Assert.Equal("0", (string)am.RemoveTerminal().Element("code"));
            Assert.Equal("8", (string)am.RemoveTerminal().Element("code"));
            Assert.Equal(AuthManager.LoginResult.Unclaimed, am.CheckTerminal());
        }

        [Fact]
        public void TerminalIsApprovedAtOnceInApproveMode()
        {
            Common("TERMINAL_SETTING", "APPROVE_MODE", "1");
            am.AuthenticateUserID(user, "pw");
            am.Session["termType"] = "Designer";
            am.Session["physicalId"] = user;
            am.RegistTerminal("", "0");
            Assert.Equal(AuthManager.LoginResult.Success, am.CheckTerminal());
        }
    
        [Fact]
        public void PasswordChangeIsKeptInTheEncryptionModeWithHistoryLogAndExpiry()
        {
            Common("PASSWORD_ENCRYPTION", "PASSWORD_ENCRYPTION", "1");
            Common("PASSWORD_SETTING", "PASSWORD_EXPIRATION", "30");
            // encrypted mode: the stored plain 'pw' no longer matches
            Assert.Throws<AuthFailureException>(() => am.AuthenticateUserID(user, "pw"));
            var util = new ConMasUtility(cm);
            Exec("UPDATE mst_user SET password_change_time = now() - interval '31 days' WHERE user_id = :u");
            Assert.Equal("1", util.CheckExpiration(user));

            var ual = new UserAccountOperationLog(cm);
            UserInfo before = ual.GetUserInfo(user);
            util.UpdateNewPasswordTran(user, "New-pw1", "term");
            ual.UpdateUserWeb(before, "iPad", user, "1.0.0", "iOS", null);

            Assert.NotEqual("New-pw1", Scalar("SELECT password FROM mst_user WHERE user_id = :u"));
            am.AuthenticateUserID(user, "New-pw1");
            Assert.Equal("0", util.CheckExpiration(user));
            Assert.Equal(Scalar("SELECT password FROM mst_user WHERE user_id = :u"), Scalar("SELECT password FROM history_user_password WHERE user_id = :u"));
            Assert.Equal("UpdatetUserPassWd Tablet", Scalar("SELECT string_agg(operation_content || ' ' || app_type, ',') FROM user_account_operation_log WHERE user_id = :u"));
        }

        [Fact]
        public void PasswordStrengthFollowsThePasswordSettings()
        {
            var biz = new UserPasswordStrengthBiz(cm);
            biz.CheckPasswordStrength(user, "abc", "pw");
            Assert.Equal("000000", biz.IsMixedCase + biz.IsNumbers + biz.IsSymbols + biz.IsLength + biz.IsAllowSame + biz.IsSimilar);

            foreach (var name in new[] { "INCLUDE_MIXED_CASE", "INCLUDE_NUMBERS", "INCLUDE_SYMBOLS", "SIMILAR_PASSWORD" })
                Common("PASSWORD_SETTING", name, "1");
            Common("PASSWORD_SETTING", "PASSWORD_LENGTH", "8");
            Common("PASSWORD_SETTING", "ALLOW_SAME_PASSWORD", "0");
            biz.CheckPasswordStrength(user, "abc", "pw");
            Assert.Equal("111100", biz.IsMixedCase + biz.IsNumbers + biz.IsSymbols + biz.IsLength + biz.IsAllowSame + biz.IsSimilar);
            biz.CheckPasswordStrength(user, "Ab1!Ab1!x", "pw");
            Assert.Equal("000000", biz.IsMixedCase + biz.IsNumbers + biz.IsSymbols + biz.IsLength + biz.IsAllowSame + biz.IsSimilar);
            // the current password again, and one that holds the old one
            biz.CheckPasswordStrength(user, "pw", "");
            Assert.Equal("1", biz.IsAllowSame);
            biz.CheckPasswordStrength(user, "Xpw-1234", "PW");
            Assert.Equal("1", biz.IsSimilar);
            Assert.Equal("3", biz.SimilarityType);
        }

        [Fact]
        public void ClientVersionMustReachTheRequiredOne()
        {
            Assert.True(ConMasUtility.IsValidClientVersion("1.9.0", "1.10.0"));
            Assert.True(ConMasUtility.IsValidClientVersion("1.2.0", "1.2"));
            Assert.False(ConMasUtility.IsValidClientVersion("1.2.1", "1.2.0"));
            Assert.False(ConMasUtility.IsValidClientVersion("1.0.0", "1.x"));
            // a client type with no Version<client> setting is not let in
            Assert.False(ConMasUtility.IsValidClientVersion(null, "1.0.0"));
            Assert.False(ConMasUtility.CompareVersion("7.0", "7.1"));
        }

        [Fact]
        public void SignInAndSignOutAreLogged()
        {
            am.AuthenticateUserID(user, "pw");
            using (var log = new OperationLog(cm))
            {
                log.LogOnWeb(am.UserInfo, "Designer", user, "1.0.0", "Windows", am.Session, null, OperationLogData.OperationLoginContent.Login);
                am.Session["termType"] = "Designer";
                am.Session["manualLogout"] = OperationLogData.OperationLogoutContent.Manual;
                log.LogOffWeb(am.Session);
                am.Session.Remove("UserInfo");
                log.LogOffWeb(am.Session);
            }
            Assert.Equal("Login Login Designer,Logout Manual Designer",
                Scalar("SELECT string_agg(operation_type || ' ' || operation_content || ' ' || app_type, ',' ORDER BY log_id) FROM operation_log WHERE user_id = :u"));
        }
    }
}
