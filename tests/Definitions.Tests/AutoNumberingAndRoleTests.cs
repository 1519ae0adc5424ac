using System;
using System.Linq;
using System.Xml.Linq;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using Xunit;

namespace Definitions.Tests
{
    /// <summary>
    /// What the management site's definition screens call in 001: the auto-numbering log and its manual reset, the role check,
    /// and the approval of an applied definition.
    /// </summary>
    public class AutoNumberingAndRoleTests : IDisposable
    {
        private readonly DefinitionDb db = new DefinitionDb();

        public void Dispose()
        {
            db.Dispose();
        }

        [Fact]
        public void AManualResetSetsTheSequenceBackToItsStartAndTheLogListsIt()
        {
            int id = db.AddDefinition("採番");
            string seq = AutoNumbering.GetSequenceName(id, 1);
            db.Exec("CREATE SEQUENCE " + seq + " START WITH 5 MINVALUE 5");
            try
            {
                Assert.True(RepAutoNumberingManager.Exists(db.Cm, id, 1));
                Assert.False(RepAutoNumberingManager.Exists(db.Cm, id, 2));
                db.Scalar("SELECT nextval('" + seq + "')");
                db.Scalar("SELECT nextval('" + seq + "')");
                Assert.True(RepAutoNumberingManager.Select(db.Cm, id, 1).IsCalled);

                // as the reset of the definition screen: row lock, sequence back to the start, a log row, in one transaction
                var trans = new TransactionManager();
                trans.BeginTransaction(db.Cm);
                DefAutoNumberingResetSettingManager.RowLock(db.Cm, id, 1);
                RepAutoNumberingManager.SetVal(db.Cm, id, 1, 5, false);
                var now = DateTime.Now;
                LogAutoNumberingManager.Insert(db.Cm, new LogAutoNumbering { DefTopOrg = id, AutoNumberingRevNo = 1, Action = "MANUAL_RESET", AutoNumberingSetting = "<autoNumbering/>",
                    SysRegistUser = db.User, SysRegistTime = now, SysUpdateUser = db.User, SysUpdateTime = now });
                LogAutoNumberingManager.Insert(db.Cm, new LogAutoNumbering { DefTopId = id, DefTopOrg = id, AutoNumberingRevNo = 1, Action = "CREATE", AutoNumberingSetting = "<autoNumbering/>",
                    SysRegistUser = db.User, SysRegistTime = now.AddMinutes(-1), SysUpdateUser = db.User, SysUpdateTime = now.AddMinutes(-1) });
                trans.CommitTransaction(db.Cm);

                Assert.False(RepAutoNumberingManager.Select(db.Cm, id, 1).IsCalled);
                Assert.Equal(5L, Convert.ToInt64(db.Scalar("SELECT nextval('" + seq + "')")));

                Assert.Equal(2, LogAutoNumberingManager.Count(db.Cm, id));
                var logs = LogAutoNumberingManager.SelectWithDefTop(db.Cm, id, new[] { DefTopManager.FieldName.RevNo, DefTopManager.FieldName.PublicStatus }.ToList(), "sys_update_time desc", 0, 10).ToList();
                Assert.Equal(new[] { "MANUAL_RESET", "CREATE" }, logs.Select(l => l.Action));
                Assert.Null(logs[0].DefTop);
                Assert.Equal(1, logs[1].DefTop.RevNo);
                Assert.Equal("テスト", logs[0].User.UserName);
                Assert.Equal("CREATE", LogAutoNumberingManager.SelectWithDefTop(db.Cm, id, new[] { DefTopManager.FieldName.RevNo }.ToList(), "sys_update_time desc", 1, 10).Single().Action);
            }
            finally
            {
                db.Exec("DROP SEQUENCE IF EXISTS " + seq);
            }
        }

        [Fact]
        public void AMonthlyResetOnADayNoneOfItsMonthsHasIsRefused()
        {
            // the 30th of February never comes, so the next reset time could never be found
            var reset = new Wellarix.BrilaTra.API.Xml.ReportXmlData.AutoNumberingResetXmlData(XElement.Parse(
                "<reset><termType>3</termType><startDate>2024/01/01</startDate><executeTime>00:00</executeTime><month>2</month><day>30</day></reset>"));
            Assert.Throws<Wellarix.BrilaTra.API.Xml.ReportXmlData.ReportXmlInvalidValueException>(() => reset.ThrowExceptionIfInvalid());
        }

        [Fact]
        public void TheRolesAreThoseOfTheUsersGroupsOnTheDefinition()
        {
            int id = db.AddDefinition("権限", update: false);
            var role = DefRoleManager.Select(db.Cm, id, new[] { db.GroupId }, DefRoleManager.FieldName.RoleDefUpdate).Single();
            Assert.Equal(0m, role.RoleDefUpdate);
            Assert.Equal(1m, DefRoleManager.Select(db.Cm, id, new[] { db.GroupId }).Single().RoleDefRead);
            Assert.Empty(DefRoleManager.Select(db.Cm, id, new int[0]));
        }

        [Fact]
        public void AnAppliedDefinitionIsApprovedOnceAndOnlyWhileApplied()
        {
            int id = db.AddDefinition("承認");
            db.Exec("UPDATE def_top SET def_approve_status = 2 WHERE def_top_id = :p", id);
            var info = new DefinitionApproveInfo { OperatingNow = DateTime.Now, OperatingTerm = "t", OperatingUser = db.User, OperatingUserName = "テスト" };
            XElement xml = new ConMasUtility(db.Cm).GetTopXml(id, "def");
            using (var cmd = DbFactory.CreateCommand())
            using (var tran = db.Cm.GetConnection().BeginTransaction())
            {
                cmd.Connection = db.Cm.GetConnection();
                Assert.True(info.ApproveDefinition(cmd, tran, id, "4", "ok", xml));
                Assert.False(info.ApproveDefinition(cmd, tran, id, "3", "again", xml));
                tran.Commit();
            }
            Assert.Equal("4|" + db.User + "|ok", db.Scalar("SELECT def_approve_status || '|' || def_approver || '|' || def_approver_comment FROM def_top WHERE def_top_id = :p", id));
        }
    }
}
