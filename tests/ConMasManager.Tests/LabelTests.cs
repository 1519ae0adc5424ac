using System.Configuration;
using System.Linq;
using System.Web.Mvc;
using ConMasManager.Models;
using Wellarix.Standard.Db;
using Xunit;

namespace ConMasManager.Tests
{
    /// <summary>
    /// ラベル画面(LabelController)が呼ぶ LabelRepository を CI のデータベースで動かす(ライセンス確認の後ろ)。
    /// </summary>
    public class LabelTests : System.IDisposable
    {
        private const int GroupId = 990019;
        private readonly ConnectionManager cm = new ConnectionManager(ManagerDb.ConnectionString);
        private readonly LabelRepository repository;

        public LabelTests()
        {
            ManagerDb.SignIn("labeltest");
            cm.GetConnection().Open();
            repository = new LabelRepository(cm);
            Exec("INSERT INTO mst_group (group_id, group_name, group_id_path, group_name_path) VALUES (:id, 'label test', :path, 'label test')");
        }

        public void Dispose()
        {
            Exec("DELETE FROM rep_label_role WHERE group_id = :id OR mst_label_id IN (SELECT mst_label_id FROM mst_label_rep WHERE sys_regist_user = 'labeltest')");
            Exec("DELETE FROM mst_label_rep WHERE sys_regist_user = 'labeltest'");
            Exec("DELETE FROM mst_group WHERE group_id = :id");
            cm.Dispose();
            ManagerDb.SignOut();
        }

        private void Exec(string sql)
        {
            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = cm.GetConnection();
                cmd.CommandText = sql;
                cmd.Parameters.Add(DbFactory.CreateParameter("id", GroupId));
                cmd.Parameters.Add(DbFactory.CreateParameter("path", GroupId.ToString()));
                cmd.ExecuteNonQuery();
            }
        }

        private mst_label_def Get(int id)
        {
            return repository.GetLabel(LabelList.ReportMode.Rep, id).SingleOrDefault();
        }

        private LabelEditModel EditModel(mst_label_def label)
        {
            return new LabelEditModel { mode = LabelList.ReportMode.Rep, mst_label = label };
        }

        [Fact]
        public void LabelTreeIsCreatedEditedAndDeleted()
        {
            var root = new mst_label_def { label_name = "工事", diplay_number = 1 };
            repository.CreateLabel(root, LabelList.ReportMode.Rep, "1", "labeltest", -1);
            var child = new mst_label_def { label_name = "棟", diplay_number = 1 };
            repository.CreateLabel(child, LabelList.ReportMode.Rep, "1", "labeltest", root.mst_label_id);
            var sibling = new mst_label_def { label_name = "階", diplay_number = 2 };
            repository.CreateLabel(sibling, LabelList.ReportMode.Rep, "0", "labeltest", child.mst_label_id);

            Assert.Equal(root.mst_label_id + "/" + child.mst_label_id, Get(child.mst_label_id).label_id_path);
            Assert.Equal("工事/階", Get(sibling.mst_label_id).label_name_path);

            // 上位ラベルの名称を変えると配下の名称パスも変わる
            var edit = Get(root.mst_label_id);
            edit.label_name = "現場";
            repository.Update(EditModel(edit), "labeltest");
            Assert.Equal("現場/棟", Get(child.mst_label_id).label_name_path);

            // 削除は配下も消す
            repository.Delete(LabelList.ReportMode.Rep, root.mst_label_id);
            Assert.Null(Get(root.mst_label_id));
            Assert.Null(Get(child.mst_label_id));
            Assert.Null(Get(sibling.mst_label_id));
        }

        [Fact]
        public void LabelRolesAreSetAndCleared()
        {
            var label = new mst_label_def { label_name = "権限", diplay_number = 1 };
            label.GroupRole.Add(new mst_group { group_id = GroupId, IsReferRole = true });
            repository.Insert(new LabelEditModel { mode = LabelList.ReportMode.Rep, mst_label = label, IsRoleNone = false }, "labeltest");

            Assert.False(repository.IsLabelRoleNone(label.mst_label_id, LabelList.ReportMode.Rep));
            var page = repository.GetLabelRolePage(LabelList.ReportMode.Rep, label.mst_label_id,
                new PageIndexModel { PageIndex = 0, PageSize = 20 }, new GropuSearchModel { GroupId = GroupId });
            Assert.True(page.Single().IsReferRole);

            // 「権限なし」で保存すると全員参照可(行なし)に戻る
            var edit = EditModel(Get(label.mst_label_id));
            edit.IsRoleNone = true;
            repository.Update(edit, "labeltest");
            Assert.True(repository.IsLabelRoleNone(label.mst_label_id, LabelList.ReportMode.Rep));
        }

        [Fact]
        public void ParentMustNotBeTheLabelOrItsChild()
        {
            var root = new mst_label_def { label_name = "親", diplay_number = 1 };
            repository.CreateLabel(root, LabelList.ReportMode.Rep, "1", "labeltest", -1);
            var child = new mst_label_def { label_name = "子", diplay_number = 1 };
            repository.CreateLabel(child, LabelList.ReportMode.Rep, "1", "labeltest", root.mst_label_id);

            var edit = Get(root.mst_label_id);
            edit.upper_label_id = child.mst_label_id;
            var modelState = new ModelStateDictionary();
            Assert.False(repository.IsValidParentChildRelated(EditModel(edit), modelState));
            Assert.True(modelState.ContainsKey("mst_label.upper_label_id"));
        }

        [Fact]
        public void DataOutputModeListsTheReportLabels()
        {
            var label = new mst_label_def { label_name = "出力", diplay_number = 1 };
            repository.CreateLabel(label, LabelList.ReportMode.Rep, "1", "labeltest", -1);

            var labels = new LabelList(cm).GetLabelList(LabelList.ReportMode.RepDataOutput, LabelList.LabelMode.Navigation, "", "", false);
            Assert.Contains(labels, l => l.ID == label.mst_label_id.ToString());
        }

        [Fact]
        public void UnlockRequestClosesItsConnection()
        {
            // 画面を閉じたときのロック解除(unLockTable): 要求の終わりに MVC がコントローラを放すと、コンストラクタの接続も閉じる
            var controller = ControllerHost.Attach(new LabelControllerProbe());
            controller.unLockTable();
            ((System.IDisposable)controller).Dispose();
            Assert.Null(controller.Connection.GetConnection());
        }

        private sealed class LabelControllerProbe : ConMasManager.Controllers.LabelController
        {
            public ConnectionManager Connection => cm;
        }
    }
}
