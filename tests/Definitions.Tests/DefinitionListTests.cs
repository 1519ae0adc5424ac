using System;
using System.Linq;
using System.Xml.Linq;
using Wellarix.BrilaTra.Biz;
using Xunit;

namespace Definitions.Tests
{
    /// <summary>The 004/009 GetDefinitionList and GetDefinitionDetail jobs through the Biz classes the pages call.</summary>
    public class DefinitionListTests : IDisposable
    {
        readonly DefinitionDb db = new DefinitionDb();

        public void Dispose()
        {
            db.Dispose();
        }

        static string[] Ids(XElement list)
        {
            return list.Element("definitions").Elements("definition").Select(d => d.Element("defTopId").Value).ToArray();
        }

        [Fact]
        public void ListShowsTheCurrentDefinitionsTheUsersGroupsMayRead()
        {
            int open = db.AddDefinition("点検表");
            int draft = db.AddDefinition("点検表(作成中)", publicStatus: 0, update: false);
            int hidden = db.AddDefinition("他部署");
            db.Exec("DELETE FROM def_role WHERE def_top_id = :p", hidden);

            XElement list = db.Biz<DefinitionListBiz>().GetList(db.Page(""));

            Assert.Equal("0", list.Element("error").Element("code").Value);
            var ids = Ids(list);
            Assert.Contains(open.ToString(), ids);
            Assert.Contains(draft.ToString(), ids);
            Assert.DoesNotContain(hidden.ToString(), ids);
            var row = list.Element("definitions").Elements("definition").Single(d => d.Element("defTopId").Value == open.ToString());
            Assert.Equal("点検表", row.Element("defTopName").Value);
            Assert.Equal("1", row.Element("editStatus").Value);
            Assert.Equal("2", row.Element("locked").Value);
        }

        [Fact]
        public void ListFiltersByPublicStatusEditableAndWord()
        {
            int open = db.AddDefinition("点検表A");
            int draft = db.AddDefinition("日報B", publicStatus: 0, update: false);

            Assert.Equal(new[] { open.ToString() }, Ids(db.Biz<DefinitionListBiz>().GetList(db.Page("publicStatus=2&word=" + Escape("点検表A") + "&wordTargetName=true"))));
            Assert.DoesNotContain(draft.ToString(), Ids(db.Biz<DefinitionListBiz>().GetList(db.Page("editStatus=1"))));
            Assert.Equal(new[] { draft.ToString() }, Ids(db.Biz<DefinitionListBiz>().GetList(db.Page("word=" + draft + "&wordTargetId=true"))));
        }

        static string Escape(string s)
        {
            return Uri.EscapeDataString(s);
        }

        [Fact]
        public void DetailGivesTheTopAndItsClustersAndRejectsABadId()
        {
            int id = db.AddDefinition("点検表");

            XElement detail = db.Biz<DefinitionDetailBiz>().GetDetail(db.Page("topId=" + id));

            Assert.Equal("点検表", detail.Element("detailInfo").Element("topName").Value);
            var cluster = detail.Element("detailInfo").Element("clusters").Elements("cluster").Single();
            Assert.Equal("点検日", cluster.Element("name").Value);
            Assert.Equal("Date", cluster.Element("type").Value);

            Assert.Equal("2", db.Biz<DefinitionDetailBiz>().GetDetail(db.Page("topId=abc")).Element("error").Element("code").Value);
        }
    }
}
