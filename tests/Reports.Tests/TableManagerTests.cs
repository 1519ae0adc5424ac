using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common.Linkage;
using Wellarix.BrilaTra.Util;
using Wellarix.Standard.Db;
using Xunit;

namespace Reports.Tests
{
    /// <summary>
    /// The 001 table classes the management site (007) reads and writes through: binders, auto-numbering, report copy and
    /// the external output settings of a definition. Report TopId (one sheet, clusters 1 and 2) from ReportDb.
    /// </summary>
    [Collection("db")]
    public class TableManagerTests : IDisposable
    {
        readonly ReportDb db = new ReportDb();

        public TableManagerTests()
        {
            db.AddReport();
        }

        public void Dispose()
        {
            db.Exec("DELETE FROM rep_cluster WHERE rep_sheet_id = :t + 1");
            db.Exec("DELETE FROM def_cluster WHERE def_sheet_id IN (:t, :t + 1)");
            db.Exec("DELETE FROM def_external_output_folder WHERE def_top_id = :t");
            db.Exec("DELETE FROM mst_group WHERE upper_group_id = :g");
            db.Dispose();
        }

        T Run<T>(Func<DbCommand, T> action)
        {
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = db.Cm.GetConnection();
                return action(cmd);
            }
        }

        [Fact]
        public void RepTopUpdateWritesTheListedFieldsAndTheUpdateStamp()
        {
            var time = new DateTime(2024, 5, 1, 10, 0, 0);
            RepTopManager.Update(db.Cm, new RepTop { RepTopId = db.TopId, AutoNumberingValue = "A-001", AutoNumberingSaveCount = 3, RepTopName = "変えない", SysUpdateTerm = "t1", SysUpdateUser = db.User, SysUpdateTime = time },
                RepTopManager.FieldName.AutoNumberingValue, RepTopManager.FieldName.AutoNumberingSaveCount);

            RepTop top = RepTopManager.Select(db.Cm, db.TopId, RepTopManager.FieldName.RepTopName, RepTopManager.FieldName.AutoNumberingValue,
                RepTopManager.FieldName.AutoNumberingSaveCount, RepTopManager.FieldName.Deleted, RepTopManager.FieldName.SysUpdateTime);
            Assert.Equal("点検表", top.RepTopName);
            Assert.Equal("A-001", top.AutoNumberingValue);
            Assert.Equal(3, top.AutoNumberingSaveCount);
            Assert.Equal(0m, top.Deleted);
            Assert.Equal(time, top.SysUpdateTime);
            Assert.Null(RepTopManager.Select(db.Cm, db.TopId + 1, RepTopManager.FieldName.RepTopName));
        }

        [Fact]
        public void RepClustersAreCopiedWholeAndUpdatedByKey()
        {
            db.Exec("UPDATE rep_cluster SET image_file = '\\x0102'::bytea, applicant_date = '2024-01-02' WHERE rep_sheet_id = :t AND cluster_id = 2");
            Run(cmd =>
            {
                foreach (RepCluster cluster in RepClusterManager.Select(cmd, db.TopId).ToList())
                {
                    cluster.RepSheetId = db.TopId + 1;
                    RepClusterManager.Insert(cmd, cluster);
                }
                return 0;
            });
            RepClusterManager.Update(db.Cm, new RepCluster { RepSheetId = db.TopId + 1, ClusterId = 1, InputValue = "30", ClusterName = "変えない" },
                new[] { RepClusterManager.FieldName.InputValue, RepClusterManager.FieldName.DisplayValue });

            RepCluster copied = Run(cmd => RepClusterManager.Select(cmd, db.TopId + 1, 2, RepClusterManager.FieldName.GetAllNames()));
            Assert.Equal("山田", copied.InputValue);
            Assert.Equal(new byte[] { 1, 2 }, copied.ImageFile);
            Assert.Equal(new DateTime(2024, 1, 2), copied.ApplicantDate);
            RepCluster updated = Run(cmd => RepClusterManager.Select(cmd, db.TopId + 1, 1, new[] { RepClusterManager.FieldName.ClusterName, RepClusterManager.FieldName.InputValue, RepClusterManager.FieldName.DisplayValue }));
            Assert.Equal(new[] { "温度", "30", null }, new[] { updated.ClusterName, updated.InputValue, updated.DisplayValue });
            Assert.Equal("21", Run(cmd => RepClusterManager.Select(cmd, db.TopId, 1, new[] { RepClusterManager.FieldName.InputValue })).InputValue);
        }

        [Fact]
        public void CurrentRevisionAndLockAreFoundByTheirKeysOrNull()
        {
            db.Exec("INSERT INTO rep_current (rep_top_id, rep_top_org) VALUES (:t, :t + 7)");
            db.Exec("INSERT INTO rep_lock (rep_top_id, user_id) VALUES (:t, :u)");

            Assert.Equal(db.TopId, Run(cmd => RepCurrentManager.SelectByRepTopOrg(cmd, db.TopId + 7)).RepTopId);
            Assert.Null(Run(cmd => RepCurrentManager.SelectByRepTopOrg(cmd, db.TopId)));
            Assert.Equal(db.User, Run(cmd => RepLockManager.Select(cmd, db.TopId)).UserId);
            db.Exec("DELETE FROM rep_lock WHERE rep_top_id = :t");
            Assert.Null(Run(cmd => RepLockManager.Select(cmd, db.TopId)));
        }

        [Fact]
        public void LabelsAreLinkedToReports()
        {
            RepLabelManager.Insert(db.Cm, new[] { new RepLabel { rep_top_id = db.TopId, label_id = 11 }, new RepLabel { rep_top_id = db.TopId, label_id = 12 } });

            Assert.Equal(new[] { 11, 12 }, RepLabelManager.SelectByRepTopId(db.Cm, db.TopId).Select(l => l.MstLabelId).OrderBy(i => i));
        }

        [Fact]
        public void DefinitionSheetsAndClustersAreSelectedByParent()
        {
            db.Exec("INSERT INTO def_sheet (def_sheet_id, def_top_id, def_sheet_no, def_sheet_name) VALUES (:t, :t, 2, '裏'), (:t + 1, :t, 1, '表')");
            db.Exec("INSERT INTO def_cluster (def_sheet_id, cluster_id, cluster_name, cluster_type) VALUES (:t + 1, 0, '計', 'Calculate'), (:t + 1, 1, '日付', 'Date'), (:t, 0, '他', 'Date')");

            var sheets = DefSheetManager.SelectByDefTopId(db.Cm, db.TopId, DefSheetManager.FieldName.DefSheetNo).OrderBy(s => s.DefSheetNo).ToList();
            Assert.Equal(new[] { db.TopId + 1, db.TopId }, sheets.Select(s => s.DefSheetId));
            Assert.Equal(new[] { "Calculate", "Date" }, DefClusterManager.Select(db.Cm, sheets[0].DefSheetId, DefClusterManager.FieldName.ClusterType).OrderBy(c => c.ClusterId).Select(c => c.ClusterType));
            Assert.Equal("日付", DefClusterManager.Select(db.Cm, sheets[0].DefSheetId, 1, DefClusterManager.FieldName.ClusterName).ClusterName);
            Assert.Null(DefClusterManager.Select(db.Cm, sheets[0].DefSheetId, 2, DefClusterManager.FieldName.ClusterName));
        }

        [Fact]
        public void OutputFolderUpsertKeepsRegistrationAndDeleteTakesOneSystem()
        {
            var first = new DateTime(2024, 1, 1);
            foreach (var system in new[] { ExternalOutputConstants.ExternalSystemType.GoogleDrive, ExternalOutputConstants.ExternalSystemType.Box })
                DefExternalOutputFolderManager.Upsert(db.Cm, new DefExternalOutputFolder { DefTopId = db.TopId, SystemType = (int)system, BaseFolderId = "f1",
                    FolderSelectType = (int)ExternalOutputConstants.OutputFolderSelectType.Tree, SysRegistUser = "a", SysRegistTime = first, SysUpdateUser = "a", SysUpdateTime = first });
            DefExternalOutputFolderManager.Upsert(db.Cm, new DefExternalOutputFolder { DefTopId = db.TopId, SystemType = (int)ExternalOutputConstants.ExternalSystemType.Box, BaseFolderId = "f2",
                FolderSelectType = (int)ExternalOutputConstants.OutputFolderSelectType.FolderId, SysRegistUser = "b", SysRegistTime = DateTime.Now, SysUpdateUser = "b", SysUpdateTime = DateTime.Now });

            var box = DefExternalOutputFolderManager.SelectByDefTopIdAndSystemType(db.Cm, db.TopId, (int)ExternalOutputConstants.ExternalSystemType.Box);
            Assert.Equal("f2", box.BaseFolderId);
            Assert.Equal((int)ExternalOutputConstants.OutputFolderSelectType.InputId, box.FolderSelectType);
            Assert.Equal("a|b", db.Scalar("SELECT sys_regist_user || '|' || sys_update_user FROM def_external_output_folder WHERE def_top_id = :t AND system_type = 2"));

            DefExternalOutputFolderManager.Delete(db.Cm, db.TopId, (int)ExternalOutputConstants.ExternalSystemType.GoogleDrive);
            Assert.Null(DefExternalOutputFolderManager.SelectByDefTopIdAndSystemType(db.Cm, db.TopId, (int)ExternalOutputConstants.ExternalSystemType.GoogleDrive));
            Assert.NotNull(DefExternalOutputFolderManager.SelectByDefTopIdAndSystemType(db.Cm, db.TopId, (int)ExternalOutputConstants.ExternalSystemType.Box));
        }

        [Fact]
        public void GroupsUnderTheUsersGroupsAreTheUpperLowerData()
        {
            db.Exec("INSERT INTO mst_group (group_name, upper_group_id) VALUES (:u || '-子', :g)");
            db.Exec("INSERT INTO mst_group (group_name, upper_group_id) SELECT :u || '-孫', group_id FROM mst_group WHERE group_name = :u || '-子'");

            using (DataTable data = new ConMasUtility(db.Cm).GetGroupUpperLowerData(db.User, 0))
                Assert.Equal(3, data.Rows.Count);
            db.Exec("DELETE FROM mst_group WHERE group_name = :u || '-孫'");
        }

        [Fact]
        public void CurrentDefinitionIdIsFoundFromItsOrigin()
        {
            db.Exec("INSERT INTO def_current (def_top_id, def_top_org) VALUES (:t, :t + 3)");
            try
            {
                var utility = new ConMasUtility(db.Cm);
                Assert.Equal(db.TopId, utility.GetCurrentId(db.TopId + 3));
                Assert.Equal(-1, utility.GetCurrentId(db.TopId));
            }
            finally { db.Exec("DELETE FROM def_current WHERE def_top_id = :t"); }
        }
    }
}
