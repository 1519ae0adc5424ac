using System;
using System.IO;
using System.Linq;
using System.Text;
using Ionic.Zip;
using Wellarix.BrilaTra.API;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common.Irfd;
using Wellarix.BrilaTra.Util;
using Xunit;

namespace Library.Tests
{
    /// <summary>
    /// The management site's FreeDraw pieces: a report's FreeDraw sheet (rep_fd_sheet) read back as its irfd pages, the
    /// irfd templates of the system settings, and the group and label upkeep the system and report screens call.
    /// </summary>
    public class IrfdTests : IDisposable
    {
        readonly LibraryDb db = new LibraryDb();
        readonly int topId = 700000 + new Random().Next(99999);

        public void Dispose()
        {
            db.Exec("DELETE FROM mst_irfd_template WHERE sys_regist_user = :u");
            db.Exec("DELETE FROM def_role WHERE group_id = :g OR def_top_id = :p", topId);
            db.Exec("DELETE FROM rep_label WHERE rep_top_id = :p", topId);
            db.Exec("DELETE FROM mst_label_rep WHERE sys_regist_user = :u");
            db.Dispose();
        }

        [Fact]
        public void TheSheetsIrfdPagesAreReadByFormat()
        {
            var irfd = new MemoryStream();
            using (var zip = new ZipFile())
            {
                zip.AddEntry("1/photo.jpg", new byte[] { 0xFF, 0xD8, 0xFF });
                zip.AddEntry("2/memo.txt", Encoding.UTF8.GetBytes("所見"));
                zip.Save(irfd);
            }
            db.Exec("INSERT INTO rep_top (rep_top_id, rep_top_name, sys_regist_user) VALUES (:p, 'FD', :u)", topId);
            db.Exec("INSERT INTO rep_fd_sheet (top_id, fd_sheet_no, irfd_file) VALUES (:p, 1, '\\x" + BitConverter.ToString(irfd.ToArray()).Replace("-", "") + "'::bytea)", topId);

            RepFdSheet sheet = RepFdSheetManager.Select(db.Cm, topId, 1, new[] { RepFdSheetManager.FieldName.IrfdFile });
            var image = IrfdManager.GetIrfdDataList(sheet.IrfdFile, IrfdManager.FORMAT_JPEG).Single();
            Assert.Equal(1, image.PageNumber);
            Assert.Equal("photo", image.Name);
            Assert.Equal("所見", IrfdManager.GetIrfdDataList(sheet.IrfdFile, IrfdManager.FORMAT_TEXT).Single().TextData);
            Assert.Null(RepFdSheetManager.Select(db.Cm, topId, 2, null));
        }

        [Fact]
        public void AnIrfdTemplateIsCreatedFoundUpdatedAndDeleted()
        {
            string name = "tpl" + db.User;
            using (var command = Wellarix.Standard.Db.DbFactory.CreateCommand())
            {
                command.Connection = db.Cm.GetConnection();
                MstIrfdTemplateManager.Insert(command, new MstIrfdTemplate { TemplateName = name, DocumentLifeTime = 3000, SysRegistUser = db.User });
                var template = MstIrfdTemplateManager.Select(command, name, "template_id ASC", -1, -1).Single();
                Assert.Equal(1, MstIrfdTemplateManager.Count(command, name));
                Assert.Equal("2/2/0", template.GetLifeTimeDayFormat("{0}/{1}/{2}"));

                MstIrfdTemplateManager.Update(command, template.TemplateId,
                    new System.Collections.Generic.Dictionary<string, object> { { MstIrfdTemplateManager.FieldName.DocumentLifeTime, 60 } });
                Assert.Equal(60, MstIrfdTemplateManager.SelectById(command, template.TemplateId).DocumentLifeTime);

                MstIrfdTemplateManager.Delete(command, template.TemplateId);
                Assert.Null(MstIrfdTemplateManager.SelectById(command, template.TemplateId));
            }
        }

        [Fact]
        public void AGroupMovedUnderAnotherTakesItsDefinitionRoles()
        {
            int upper = db.GroupId;
            db.Exec("INSERT INTO mst_group (group_name) VALUES (:u || '-sub')");
            int lower = Convert.ToInt32(db.Scalar("SELECT group_id FROM mst_group WHERE group_name = :u || '-sub'"));
            try
            {
                db.Exec("INSERT INTO def_role (def_top_id, group_id, role_def_read, role_rep_create) VALUES (:p, :g, 1, 1)", topId);
                new ConMasUtility(db.Cm).SyncDefRole(lower, upper, DateTime.Now, db.User);
                Assert.Equal(1m, db.Scalar("SELECT role_rep_create FROM def_role WHERE def_top_id = :p AND group_id = " + lower, topId));
            }
            finally
            {
                db.Exec("DELETE FROM def_role WHERE group_id = " + lower);
                db.Exec("DELETE FROM mst_group WHERE group_id = " + lower);
            }
        }

        [Fact]
        public void AnAutoDeleteLabelGoesWithItsLastReportOnly()
        {
            db.Exec("INSERT INTO rep_top (rep_top_id, rep_top_name, deleted, sys_regist_user) VALUES (:p, 'R', 0, :u)", topId);
            db.Exec("INSERT INTO mst_label_rep (label_name, auto_delete, sys_regist_user) VALUES ('auto', 1, :u), ('kept', 0, :u)");
            db.Exec("INSERT INTO rep_label (rep_top_id, mst_label_id) SELECT :p, mst_label_id FROM mst_label_rep WHERE sys_regist_user = :u", topId);
            using (var command = Wellarix.Standard.Db.DbFactory.CreateCommand())
            {
                command.Connection = db.Cm.GetConnection();
                using (var labels = ConMasUtility.GetAttachLabels(command, topId, "rep"))
                {
                    Assert.Equal(1, labels.Rows.Count);
                    ConMasUtility.DeleteLabelAuto(command, labels, "rep");
                    Assert.Equal(2L, db.Scalar("SELECT COUNT(*) FROM mst_label_rep WHERE sys_regist_user = :u"));

                    db.Exec("UPDATE rep_top SET deleted = 1 WHERE rep_top_id = :p", topId);
                    ConMasUtility.DeleteLabelAuto(command, labels, "rep");
                    Assert.Equal("kept", db.Scalar("SELECT string_agg(label_name, ',') FROM mst_label_rep WHERE sys_regist_user = :u"));
                }
            }
        }
    }

    /// <summary>
    /// The voice settings of the system screens: the common command phrases and the AmiVoice licence, which no licence
    /// file grants here.
    /// </summary>
    public class VoiceSettingTests : IDisposable
    {
        readonly LibraryDb db = new LibraryDb();
        readonly int defTopId = 600000 + new Random().Next(99999);

        public void Dispose()
        {
            db.Exec("UPDATE voice_common_grammar SET voice_value = NULL, answer_back = NULL WHERE sys_update_user = :u");
            db.Exec("DELETE FROM voice_grammar_select WHERE sys_regist_user = :u");
            db.Exec("DELETE FROM def_cluster WHERE def_sheet_id = :p", defTopId);
            db.Exec("DELETE FROM def_sheet WHERE def_sheet_id = :p", defTopId);
            db.Dispose();
        }

        [Fact]
        public void CommonPhrasesAreSavedAndReadInDisplayOrder()
        {
            var voice = new Wellarix.BrilaTra.Common.AmiVoice(db.Cm);
            var list = voice.GetCommonGrammar();
            Assert.Equal(new[] { "ok", "cancel", "retry", "undo", "redo" }, list.Select(c => c.CommonKey));
            list[0].VoiceValue = "はい,オーケー";
            list[0].AnswerBack = "了解";
            voice.SaveCommonGrammar(list, db.User);
            Assert.Equal("了解", voice.GetCommonGrammar()[0].AnswerBack);
        }

        [Fact]
        public void DefinitionGrammarIsEditedCheckedForDuplicatesAndSaved()
        {
            db.Exec("INSERT INTO def_sheet (def_sheet_id, def_top_id, def_sheet_no) VALUES (:p, :p, 1)", defTopId);
            db.Exec("INSERT INTO def_cluster (def_sheet_id, cluster_id, cluster_name, cluster_type, input_parameter) VALUES"
                + " (:p, 0, 'Weight', 'InputNumeric', ''), (:p, 1, 'Result', 'Select', 'Items=OK,NG;Labels=良,不良'), (:p, 2, 'Photo', 'Image', '')", defTopId);
            var voice = new Wellarix.BrilaTra.Common.AmiVoice(db.Cm);
            var info = voice.GetGrammarData(defTopId);
            Assert.Equal(new[] { "Weight", "Result" }, info.AmiDataMoveList.Select(d => d.ClusterName));
            Assert.Equal(new[] { "良", "不良" }, info.AmiDataSelectList.Select(d => d.Label));

            voice.AmiDataMoveList = info.AmiDataMoveList;
            voice.AmiDataSelectList = info.AmiDataSelectList;
            var posted = new Wellarix.BrilaTra.Common.AmiVoiceMoveData { SheetNo = 1, ClusterIndex = 0, ClusterVoiceValue = "重さ, 良", AnswerBack = "重さ" };
            posted.SplitPostClusterValue();
            voice.MargeAmiData(new System.Collections.Generic.List<Wellarix.BrilaTra.Common.AmiVoiceMoveData> { posted });
            var selectPosted = new Wellarix.BrilaTra.Common.AmiVoiceSelectItemData { Item = "OK", VoiceValue = "良" };
            selectPosted.SplitPostClusterValue();
            voice.MargeAmiData(new System.Collections.Generic.List<Wellarix.BrilaTra.Common.AmiVoiceSelectItemData> { selectPosted });
            Assert.Equal(new[] { "良" }, voice.GetDuplicateVoiceValue()[1]);
            Assert.True(voice.AmiDataMoveList[0].HasError);

            using (var transaction = db.Cm.GetConnection().BeginTransaction())
            {
                voice.SaveGrammarFromConMasManager(transaction, defTopId, DateTime.Now, db.User, "term");
                transaction.Commit();
            }
            var saved = voice.GetGrammarData(defTopId);
            Assert.Equal(new[] { "重さ", "良" }, saved.AmiDataMoveList[0].ClusterVoiceValues);
            Assert.Equal("良", saved.AmiDataSelectList.Single(i => i.Item == "OK").VoiceValue);
            Assert.True(voice.ExistsGrammar(defTopId));
        }

        [Fact]
        public void WithoutALicenceNoUserMayUseVoiceInput()
        {
            var voice = new Wellarix.BrilaTra.Common.AmiVoice(db.Cm);
            Assert.False(voice.IsAmiVoiceLicense);
            Assert.False(voice.IsValidUserLicense(db.User));
        }
    }
}
