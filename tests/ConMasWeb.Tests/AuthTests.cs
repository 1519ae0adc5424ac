using System;
using System.Configuration;
using System.Data.Common;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Xml.Linq;
using Wellarix.BrilaTra.Auth;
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
                "DELETE FROM mst_group_affiation WHERE user_id = :u", "DELETE FROM mst_group WHERE group_name = :u", "DELETE FROM mst_user WHERE user_id = :u",
                "DELETE FROM mst_common WHERE com_key IN ('ACCOUNT_LOCK_SETTING', 'TERMINAL_SETTING')" })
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
    }
}
