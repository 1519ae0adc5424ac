using System.Data.Common;
using System.Linq;
using System.Xml.Linq;

using Wellarix.Standard.Db;
using Wellarix.BrilaTra.WebPage;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// グループマスタ(mst_group)のAPI Serviceクラス(グループIDモード)
    /// </summary>
    public class GroupBiz : MasterTableBiz
    {
        /// <summary>権限の項目(グループIDモードとシステムキーモードで共通)</summary>
        protected static readonly Field[] RoleFields =
        {
            new Field("roleMstRead", Kind.Int),
            new Field("roleMstUpdate", Kind.Int),
            new Field("roleMstCreate", Kind.Int),
            new Field("roleMstDelete", Kind.Int),
            new Field("roleDefRead", Kind.Int),
            new Field("roleDefUpdate", Kind.Int),
            new Field("roleDefCreate", Kind.Int),
            new Field("roleDefDelete", Kind.Int),
            new Field("roleRepCreate", Kind.Int),
            new Field("roleRepRead", Kind.Int),
            new Field("roleRepUpdate", Kind.Int),
            new Field("roleRepDelete", Kind.Int),
            new Field("roleLibraryRead", Kind.Int),
            new Field("roleLibraryUpdate", Kind.Int),
            new Field("roleLibraryCreate", Kind.Int),
            new Field("roleLibraryDelete", Kind.Int),
            new Field("roleScheduleRead", Kind.Int),
            new Field("roleScheduleUpdate", Kind.Int),
            new Field("roleScheduleCreate", Kind.Int),
            new Field("roleScheduleDelete", Kind.Int),
            new Field("roleCustomTableRead", Kind.Int),
            new Field("roleCustomTableUpdate", Kind.Int),
            new Field("roleCustomTableCreate", Kind.Int),
            new Field("roleCustomTableDelete", Kind.Int),
            new Field("roleMstUserRead", Kind.Int),
            new Field("roleMstUserUpdate", Kind.Int),
            new Field("roleMstUserCreate", Kind.Int),
            new Field("roleMstUserDelete", Kind.Int),
            new Field("roleMstTerminalRead", Kind.Int),
            new Field("roleMstTerminalUpdate", Kind.Int),
            new Field("roleMstTerminalCreate", Kind.Int),
            new Field("roleMstTerminalDelete", Kind.Int),
            new Field("roleMstSystemRead", Kind.Int),
            new Field("roleMstSystemUpdate", Kind.Int),
            new Field("roleMstSystemCreate", Kind.Int),
            new Field("roleMstSystemDelete", Kind.Int),
            new Field("roleMstDataRead", Kind.Int),
            new Field("roleMstDataUpdate", Kind.Int),
            new Field("roleMstDataCreate", Kind.Int),
            new Field("roleMstDataDelete", Kind.Int),
            new Field("roleDefReadManager", Kind.Int),
            new Field("roleDefUpdateManager", Kind.Int),
            new Field("roleDefDeleteManager", Kind.Int),
            new Field("roleRepReadManager", Kind.Int),
            new Field("roleRepUpdateManager", Kind.Int),
            new Field("roleRepDeleteManager", Kind.Int),
            new Field("roleRepSuperManager", Kind.Int),
            new Field("roleDataOutput", Kind.Int),
            new Field("roleAutoGenerate", Kind.Int),
            new Field("roleLabelReadManager", Kind.Int),
            new Field("roleLabelCreateManager", Kind.Int),
            new Field("roleLabelUpdateManager", Kind.Int),
            new Field("roleLabelDeleteManager", Kind.Int),
            new Field("roleCustomMenuRead", Kind.Int),
            new Field("roleCustomMenuUpdate", Kind.Int),
            new Field("roleDefApprove", Kind.Int),
            new Field("roleApiExecute", Kind.Int),
            new Field("roleBinderRead", Kind.Int),
            new Field("roleBinderUpdate", Kind.Int),
            new Field("roleBinderDelete", Kind.Int),
            new Field("roleIrfdRead", Kind.Int),
            new Field("roleIrfdUpdate", Kind.Int)
        };

        private static readonly Field[] fields = new[]
        {
            new Field("groupId", Kind.Int, key: true, auto: true),
            new Field("groupName", required: true),
            new Field("upperGroupId", Kind.Int),
            new Field("groupRemarks"),
            new Field("deleted", Kind.Int),
        }.Concat(RoleFields).ToArray();

        public GroupBiz()
            : this("GroupBiz.xml")
        {
        }

        protected GroupBiz(string queryFileName)
            : base(queryFileName)
        {
        }

        protected override Field[] Fields => fields;

        protected override string ElementName => "group";
    }
}
