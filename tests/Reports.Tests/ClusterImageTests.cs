using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Web;
using System.Xml.Linq;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.WebPage;
using Xunit;

namespace Reports.Tests
{
    /// <summary>
    /// 004 RegistClusterImage: ClusterImageBiz.Regist with the request the page wraps (parameters and one uploaded image).
    /// </summary>
    [Collection("db")]
    public class ClusterImageTests : System.IDisposable
    {
        readonly ReportDb db = new ReportDb();

        public void Dispose() => db.Dispose();

        // the uploaded request as the page's HttpContext hands it to the Biz class
        class Upload : ConMasHttpContext
        {
            readonly Request request;
            public Upload(ReportDb db, string query, Stream file) : base(Context(), db.Page("").AuthManager.UserInfo)
            {
                request = new Request { Query = HttpUtility.ParseQueryString(query), File = file };
            }
            static HttpContext Context()
            {
                // as in ReportDb.Page: System.Web's first HttpRequest switches ConfigurationManager to a web configuration; put it back
                var configSystem = typeof(System.Configuration.ConfigurationManager).GetField("configSystem", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
                object appConfig = configSystem.GetValue(null);
                var context = new HttpContext(new HttpRequest("", "http://127.0.0.1/", ""), new HttpResponse(new StringWriter()));
                configSystem.SetValue(null, appConfig);
                return context;
            }
            public override HttpRequestBase Request => request;
        }
        class Request : HttpRequestBase
        {
            public NameValueCollection Query;
            public Stream File;
            public override NameValueCollection Params => Query;
            public override string UserHostAddress => "127.0.0.1";
            public override HttpFileCollectionBase Files => new FileList { File = File };
        }
        class FileList : HttpFileCollectionBase
        {
            public Stream File;
            public override HttpPostedFileBase this[int index] => new PostedFile { Stream = File };
            public override int Count => 1;
        }
        class PostedFile : HttpPostedFileBase
        {
            public Stream Stream;
            public override Stream InputStream => Stream;
        }

        static Stream Png(int width = 4, int height = 3)
        {
            var stream = new MemoryStream();
            using (var bitmap = new Bitmap(width, height)) bitmap.Save(stream, ImageFormat.Png);
            stream.Position = 0;
            return stream;
        }

        [Fact]
        public void ImageIsStoredOnTheClusterOrMissingParameterRefused()
        {
            db.AddReport();
            db.Exec("UPDATE rep_top SET xml_data = '<conmas><top><sheets/></top></conmas>' WHERE rep_top_id = :t");
            var biz = db.Biz<ClusterImageBiz>();

            XElement result = biz.Regist(new Upload(db, "topId=" + db.TopId + "&sheetNo=1&clusterId=2", Png()));

            Assert.Equal("0", result.Descendants("code").Single().Value);
            var stored = (byte[])db.Scalar("SELECT image_file FROM rep_cluster WHERE rep_sheet_id = :t AND cluster_id = 2");
            using (var image = Image.FromStream(new MemoryStream(stored))) Assert.Equal(4, image.Width);
            Assert.Equal("2", db.Biz<ClusterImageBiz>().Regist(new Upload(db, "topId=" + db.TopId + "&sheetNo=1", Png())).Descendants("code").First().Value);
        }

        [Fact]
        public void APictureLargerThanItsClusterIsStoredShrunkToTheArea()
        {
            db.AddReport();
            // cluster 2 covers 20 x 21 pixels of the A4 sheet (595 x 842)
            db.Exec("UPDATE rep_top SET xml_data = '<conmas><top><sheets><sheet><sheetNo>1</sheetNo><clusters><cluster><clusterId>2</clusterId>"
                + "<left>0</left><top>0</top><right>0.0336</right><bottom>0.025</bottom><inputParameters>Required=0;</inputParameters></cluster></clusters></sheet></sheets></top></conmas>' WHERE rep_top_id = :t");

            XElement result = db.Biz<ClusterImageBiz>().Regist(new Upload(db, "topId=" + db.TopId + "&sheetNo=1&clusterId=2", Png(80, 40)));

            Assert.Equal("0", result.Descendants("code").Single().Value);
            var stored = (byte[])db.Scalar("SELECT image_file FROM rep_cluster WHERE rep_sheet_id = :t AND cluster_id = 2");
            using (var image = Image.FromStream(new MemoryStream(stored))) Assert.Equal(new Size(20, 21), image.Size);
        }
    }
}
