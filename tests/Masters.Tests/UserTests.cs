using System;
using System.Linq;
using System.Xml.Linq;
using Wellarix.BrilaTra.Biz.API;
using Xunit;

namespace Masters.Tests
{
    public class UserTests : IDisposable
    {
        readonly MasterDb db = new MasterDb();
        string Id => db.User + "u";

        public void Dispose()
        {
            db.Scalar("DELETE FROM mst_user WHERE user_id = :p0", Id);
            db.Dispose();
        }

        static int[] Codes(XElement result) => result.Element("results").Elements("result").Select(r => (int)r.Element("code")).ToArray();

        [Fact]
        public void User_rows_add_update_delete_and_list()
        {
            XElement Row(string action, string start) => new XElement("user", new XElement("action", action), new XElement("userId", Id),
                new XElement("password", "pw"), new XElement("userName", "検査 太郎"), new XElement("eMail", ""), new XElement("useStartTime", start), new XElement("useEndTime", ""));
            var result = db.Biz<UserBiz>().Regist(db.Context("type=xml", new XElement("conmas", Row("U", ""), Row("A", "2020/04/01"), Row("X", "")).ToString()), false);
            Assert.Equal(new[] { 10060, 0, 11020 }, Codes(result));

            // {ignore} keeps the stored value
            result = db.Biz<UserBiz>().Regist(db.Context("type=csv&encoding=65001", $"\"U\",\"{Id}\",\"{{ignore}}\",\"改名\",\"a@example.com\",\"{{ignore}}\",\"\"\r\n"), true);
            Assert.Equal(new[] { 0 }, Codes(result));
            Assert.Equal("pw", db.Scalar("SELECT password FROM mst_user WHERE user_id = :p0", Id));
            Assert.Equal(new DateTime(2020, 4, 1), db.Scalar("SELECT use_start_time FROM mst_user WHERE user_id = :p0", Id));

            var xml = (XElement)db.Biz<UserBiz>().GetList(db.Context("type=xml&withImprint=false"));
            Assert.Equal("改名", xml.Elements("user").Single(u => (string)u.Element("userId") == Id).Element("userName").Value);
            Assert.Contains($"\"{Id}\",\"改名\",\"a@example.com\"", (string)db.Biz<UserBiz>().GetList(db.Context("type=csv&encoding=65001")));

            result = db.Biz<UserBiz>().Regist(db.Context("type=xml", new XElement("conmas", new XElement("user", new XElement("action", "D"), new XElement("userId", Id))).ToString()), false);
            Assert.Equal(new[] { 0 }, Codes(result));
            Assert.Equal(0L, db.Scalar("SELECT COUNT(*) FROM mst_user WHERE user_id = :p0", Id));
        }
    }
}
