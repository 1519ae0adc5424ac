/*
 * Holds one group's data as plain settable properties with no logic of its own. It carries ids,
 * names and path strings, a long run of Role* values, a Deleted value, the sys_regist_* and
 * sys_update_* audit pairs, SystemKey and IrfdTemplateId. Apart from GroupId, every value-type
 * property is nullable, so an unset property is null rather than zero, and code reading them must
 * decide how null counts.
 */
using Wellarix.Standard.Db;
using Wellarix.Standard.Util;
using System;
using System.Data.Common;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// A mutable holder: setting a property checks nothing, so any range or consistency rule
    /// belongs to the code that fills or stores it.
    /// </summary>
    public class MstGroup
    {
        /// <summary>
        /// The only non-nullable value here, so a newly created object has GroupId 0 until it is
        /// set.
        /// </summary>
        public int GroupId { get; set; }
        public string GroupName { get; set; }
        /// <summary>
        /// Nullable, so null and 0 are distinct states that callers have to tell apart.
        /// </summary>
        public Nullable<int> UpperGroupId { get; set; }
        /// <summary>
        /// Kept as plain strings next to the ids; nothing in this class keeps them in step with
        /// GroupId or UpperGroupId.
        /// </summary>
        public string GroupIdPath { get; set; }
        public string GroupNamePath { get; set; }
        /// <summary>
        /// Role values are Nullable&lt;decimal&gt; rather than bool, so tests on them must compare
        /// against a number and decide how to treat null.
        /// </summary>
        public Nullable<decimal> RoleMstRead { get; set; }
        public Nullable<decimal> RoleMstUpdate { get; set; }
        public Nullable<decimal> RoleMstCreate { get; set; }
        public Nullable<decimal> RoleMstDelete { get; set; }
        public Nullable<decimal> RoleDefRead { get; set; }
        public Nullable<decimal> RoleDefUpdate { get; set; }
        public Nullable<decimal> RoleDefCreate { get; set; }
        public Nullable<decimal> RoleDefDelete { get; set; }
        public Nullable<decimal> RoleRepCreate { get; set; }
        public Nullable<decimal> RoleRepRead { get; set; }
        public Nullable<decimal> RoleRepUpdate { get; set; }
        public Nullable<decimal> RoleRepDelete { get; set; }
        public string GroupRemarks { get; set; }
        /// <summary>
        /// Also a nullable decimal rather than a bool, with the same null handling concern as the
        /// Role values.
        /// </summary>
        public Nullable<decimal> Deleted { get; set; }
        /// <summary>
        /// Same shape as the Sys* audit properties that MstGoogleCredentialManager maps: strings
        /// for term and user, DateTime? for time.
        /// </summary>
        public string SysRegistTerm { get; set; }
        public string SysRegistUser { get; set; }
        public Nullable<System.DateTime> SysRegistTime { get; set; }
        public string SysUpdateTerm { get; set; }
        public string SysUpdateUser { get; set; }
        public Nullable<System.DateTime> SysUpdateTime { get; set; }
        /// <summary>
        /// The Role values continue here in the same Nullable&lt;decimal&gt; form; their
        /// declaration order has no effect on how they are set or read.
        /// </summary>
        public Nullable<decimal> RoleLibraryRead { get; set; }
        public Nullable<decimal> RoleLibraryUpdate { get; set; }
        public Nullable<decimal> RoleLibraryCreate { get; set; }
        public Nullable<decimal> RoleLibraryDelete { get; set; }
        public Nullable<decimal> RoleScheduleRead { get; set; }
        public Nullable<decimal> RoleScheduleUpdate { get; set; }
        public Nullable<decimal> RoleScheduleCreate { get; set; }
        public Nullable<decimal> RoleScheduleDelete { get; set; }
        public Nullable<decimal> RoleCustomTableRead { get; set; }
        public Nullable<decimal> RoleCustomTableUpdate { get; set; }
        public Nullable<decimal> RoleCustomTableCreate { get; set; }
        public Nullable<decimal> RoleCustomTableDelete { get; set; }
        public Nullable<decimal> RoleMstUserRead { get; set; }
        public Nullable<decimal> RoleMstUserUpdate { get; set; }
        public Nullable<decimal> RoleMstUserCreate { get; set; }
        public Nullable<decimal> RoleMstUserDelete { get; set; }
        public Nullable<decimal> RoleMstTerminalRead { get; set; }
        public Nullable<decimal> RoleMstTerminalUpdate { get; set; }
        public Nullable<decimal> RoleMstTerminalCreate { get; set; }
        public Nullable<decimal> RoleMstTerminalDelete { get; set; }
        public Nullable<decimal> RoleMstSystemRead { get; set; }
        public Nullable<decimal> RoleMstSystemUpdate { get; set; }
        public Nullable<decimal> RoleMstSystemCreate { get; set; }
        public Nullable<decimal> RoleMstSystemDelete { get; set; }
        public Nullable<decimal> RoleMstDataRead { get; set; }
        public Nullable<decimal> RoleMstDataUpdate { get; set; }
        public Nullable<decimal> RoleMstDataCreate { get; set; }
        public Nullable<decimal> RoleMstDataDelete { get; set; }
        public Nullable<decimal> RoleDefReadManager { get; set; }
        public Nullable<decimal> RoleDefUpdateManager { get; set; }
        public Nullable<decimal> RoleDefDeleteManager { get; set; }
        public Nullable<decimal> RoleRepReadManager { get; set; }
        public Nullable<decimal> RoleRepUpdateManager { get; set; }
        public Nullable<decimal> RoleRepDeleteManager { get; set; }
        public Nullable<decimal> RoleRepSuperManager { get; set; }
        public Nullable<decimal> RoleDataOutput { get; set; }
        public Nullable<decimal> RoleAutoGenerate { get; set; }
        public Nullable<decimal> RoleLabelReadManager { get; set; }
        public Nullable<decimal> RoleLabelCreateManager { get; set; }
        public Nullable<decimal> RoleLabelUpdateManager { get; set; }
        public Nullable<decimal> RoleLabelDeleteManager { get; set; }
        public Nullable<decimal> RoleCustomMenuRead { get; set; }
        public Nullable<decimal> RoleCustomMenuUpdate { get; set; }
        public Nullable<decimal> RoleDefApprove { get; set; }
        /// <summary>
        /// A plain string that may be null; nothing in this class fills it.
        /// </summary>
        public string SystemKey { get; set; }
        public Nullable<decimal> RoleApiExecute { get; set; }
        public Nullable<decimal> RoleBinderRead { get; set; }
        public Nullable<decimal> RoleBinderUpdate { get; set; }
        public Nullable<decimal> RoleBinderDelete { get; set; }
        public Nullable<decimal> RoleIrfdRead { get; set; }
        public Nullable<decimal> RoleIrfdUpdate { get; set; }
        /// <summary>
        /// Nullable like UpperGroupId, so a group can carry no template id at all.
        /// </summary>
        public Nullable<int> IrfdTemplateId { get; set; }
    }
}   
