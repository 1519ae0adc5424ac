using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Ionic.Zip;
using Wellarix.BrilaTra.Biz;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Common;
using Wellarix.Standard.Db;
using Xunit;

namespace Library.Tests
{
    /// <summary>
    /// The 009 client-setting jobs (GetEdgeOCRCertificate, GetMessageImage, GetCustomMenuSettings, GetCustomMultiMenuSettings,
    /// GetVoiceGrammar, GetVoiceCommonGrammar) through the Biz classes the pages call.
    /// </summary>
    public class ClientSettingTests : IDisposable
    {
        readonly LibraryDb db = new LibraryDb();

        public void Dispose()
        {
            db.Dispose();
        }

        static string Code(XElement result)
        {
            return result.Element("error").Element("code").Value;
        }

        [Fact]
        public void EdgeOCRCertificateIsRefusedWithoutALicence()
        {
            var result = new EdgeOCRBiz().GetEdgeOCRCertificate(null);
            Assert.Equal("11050", result.Element("error").Element("code").Value);
        }

        int AddMessage(string header, byte[] image, string end = "NULL")
        {
            int id = Convert.ToInt32(db.Scalar("SELECT nextval('mst_message_message_id_seq')"));
            db.Exec("INSERT INTO mst_message (message_id, message_header, image_file, image_file_name, use_end_date, sys_regist_user) " +
                    "VALUES (:p, '" + header + "', " + (image == null ? "NULL" : "'\\x0102'::bytea") + ", 'notice.png', " + end + ", :u)", id);
            return id;
        }

        [Fact]
        public void MessageImageIsSentWithItsFileNameAndAMissingOneIsNull()
        {
            int id = AddMessage("点検のお知らせ", new byte[] { 1, 2 });
            var biz = db.Biz<MessageBiz>();

            string name = "image";
            Assert.Equal(new byte[] { 1, 2 }, (byte[])biz.GetMessageImage(db.Context("messageId=" + id), ref name));
            Assert.Equal("notice.png", name);

            name = "image";
            Assert.Null(biz.GetMessageImage(db.Context("messageId=" + AddMessage("文字だけ", null)), ref name));
            Assert.Null(biz.GetMessageImage(db.Context("messageId=x"), ref name));
            Assert.Equal("image", name);
        }

        [Fact]
        public void ReportMessagesAreThoseLinkedToTheReportOrganisationAndStillPosted()
        {
            int topId = 700000 + new Random().Next(99999);
            db.Exec("INSERT INTO rep_top (rep_top_id, rep_top_org, rep_top_name, sys_regist_user) VALUES (:p, :p, '帳票', :u)", topId);
            var biz = db.Biz<MessageBiz>();
            using (var command = DbFactory.CreateCommand())
            {
                command.Connection = db.Cm.GetConnection();
                Action<int> link = messageId =>
                {
                    using (var tran = command.Connection.BeginTransaction())
                    {
                        biz.SaveLinkMessage(tran, command, new MstMessage
                        {
                            Type = MstMessage.MessageType.REP, TopOrgId = topId, MessageId = messageId, UserId = db.User, UpdateDate = DateTime.Now,
                        });
                        tran.Commit();
                    }
                    command.Transaction = null;
                };

                link(AddMessage("掲示中", null));
                var shown = biz.GetReportMessageElement(command, topId, MstMessage.MessageType.REP).Elements("message").ToList();
                Assert.Equal("掲示中", shown.Single().Element("messageHeader").Value);
                Assert.Empty(biz.GetReportMessageElement(command, topId, MstMessage.MessageType.DEF).Elements("message"));

                // one message per organisation: a new link replaces the old one, and a message past its end date is not shown
                link(AddMessage("終了", null, "'2000-01-01'"));
                Assert.Empty(biz.GetReportMessageElement(command, topId, MstMessage.MessageType.REP).Elements("message"));
            }
        }

        void AddMenu(int customId, string title, int? groupId = null)
        {
            db.Exec("INSERT INTO custom_menu (custom_id, menu_title, image_file, sys_regist_user) VALUES (:p, '" + title + "', '\\x0909'::bytea, :u)", customId);
            db.Exec("INSERT INTO custom_menu_setting (custom_id, custom_menu_id, display_number, menu_title, image_file, sys_regist_user) " +
                    "VALUES (:p, 1, 1, '点検', '\\x0707'::bytea, :u)", customId);
            if (groupId.HasValue) db.Exec("INSERT INTO custom_menu_role (custom_id, group_id) VALUES (:p, " + groupId + ")", customId);
        }

        static XElement MenuXml(object zipPath, params string[] entries)
        {
            using (var zip = ZipFile.Read((string)zipPath))
            {
                foreach (string entry in entries) Assert.True(zip.ContainsEntry(entry), entry);
                using (var stream = new MemoryStream())
                {
                    zip["customMenu.xml"].Extract(stream);
                    stream.Position = 0;
                    return XElement.Load(stream);
                }
            }
        }

        [Fact]
        public void CustomMenuSettingsSendTheBasicMenuItsButtonsAndImagesAsAZip()
        {
            var biz = db.Biz<CustomMenuBiz>();
            Assert.IsType<XElement>(biz.GetCustomMenuSettings(db.Context("")));

            AddMenu(0, "基本");
            var xml = MenuXml(biz.GetCustomMenuSettings(db.Context("")), "normalMenu", "customMenu_0_1");
            var menu = xml.Element("customMenus").Elements("customMenu").Single();
            Assert.Equal("基本", menu.Element("menuTitle").Value);
            Assert.Equal("点検", menu.Element("customMenuSettings").Element("customMenuSetting").Element("menuTitle").Value);
        }

        [Fact]
        public void CustomMultiMenuSettingsSendOnlyTheMenusTheUsersGroupsMayUse()
        {
            int baseId = 900000 + new Random().Next(9999) * 10;
            AddMenu(baseId + 1, "全員");
            AddMenu(baseId + 2, "自分のグループ", db.GroupId);
            AddMenu(baseId + 3, "他のグループ", -1);

            var xml = MenuXml(db.Biz<CustomMultiMenuBiz>().GetCustomMultiMenuSettings(db.Context("")), "customMenu_" + (baseId + 1));
            var ids = xml.Element("customMenus").Elements("customMenu").Select(m => int.Parse(m.Element("customId").Value)).ToList();
            Assert.Contains(baseId + 1, ids);
            Assert.Contains(baseId + 2, ids);
            Assert.DoesNotContain(baseId + 3, ids);
        }

        [Fact]
        public void VoiceGrammarSavedWithADefinitionIsSentForItsDefTopId()
        {
            int defTopId = 600000 + new Random().Next(99999);
            var definition = XElement.Parse("<conmas><top><defTopId>" + defTopId + "</defTopId><zeroReadingMode>1</zeroReadingMode><sheets><sheet><sheetNo>1</sheetNo>" +
                "<grammars><cluster><sheetNo>1</sheetNo><clusterId>3</clusterId><words>温度,おんど</words><answerBack>温度</answerBack><inputAnswerback>1</inputAnswerback></cluster></grammars>" +
                "</sheet></sheets></top></conmas>");
            var voice = new AmiVoice(db.Cm);
            using (var command = DbFactory.CreateCommand())
            {
                command.Connection = db.Cm.GetConnection();
                voice.SaveGrammarFromXConMas(definition, command, DateTime.Now, db.User, "1");
            }

            var grammar = voice.GetVoiceGrammarXML(db.Page("defTopId=" + defTopId)).Element("grammar");
            Assert.Equal("1", grammar.Element("zeroReadingMode").Value);
            var cluster = grammar.Element("grammars").Elements("cluster").Single();
            Assert.Equal("3", cluster.Element("clusterId").Value);
            Assert.Equal("温度,おんど", cluster.Element("words").Value);
            Assert.Equal("1", cluster.Element("inputAnswerback").Value);

            Assert.Equal("2", Code(voice.GetVoiceGrammarXML(db.Page("defTopId="))));
        }

        [Fact]
        public void VoiceCommonGrammarSendsTheFiveCommands()
        {
            var commons = db.Biz<AmiVoice>().GetVoiceCommonGrammarXML(db.Page("")).Element("commonGrammars").Elements("commonGrammar");
            Assert.Equal(new[] { "ok", "cancel", "retry", "undo", "redo" }, commons.Select(c => c.Element("key").Value));
        }
    }
}
