using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Properties.IRResources;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace ConMasManager.Models
{
    /// <summary>
    /// Serializable lets this class be held in session under SESSION_COMMON_TASK_REGIST_INFO. That
    /// keeps the chosen user, department and date across requests.
    /// </summary>
    [Serializable]
    public class CommonTaskRegistInfo
    {
        public const string SESSION_COMMON_TASK_REGIST_INFO = "SESSION_COMMON_TASK_REGIST_INFO";
        
        #region Property
        //右側のしたかきサブ画面 担当者Or部長Or参加者日時
        public string SetttingTaskRegistUser { get; set; }

        //右側のしたかきサブ画面 部
        public string SetttingTaskRegistGroup { get; set; }

        //右側のしたかきサブ画面 年
        public int SetttingTaskRegistYear { get; set; }

        //右側のしたかきサブ画面 月
        public int SetttingTaskRegistMonth { get; set; }

        //右側のしたかきサブ画面 日
        public int SetttingTaskRegistDay { get; set; }

        //右側のしたかきサブ画面 ユーザー選択 True->ユーザー按分率 False->参加者日時
        public bool SetttingUserOrGroup { get; set; }

        #endregion

        //Constructor
        public CommonTaskRegistInfo()
        {
        }
    }


    /// <summary>
    /// Serializable lets the model be stored in session state under the SESSION_REGIST_TASK_MODEL_*
    /// keys below. Any type added as a member must also be serializable, or saving to an
    /// out-of-process session store fails.
    /// </summary>
    [Serializable]
    public class CommonRegistTaskModel : IValidatableObject
    {
        #region SESSION
        /// <summary>
        /// タスク検索
        /// </summary>
        public const string SESSION_REGIST_TASK_MODEL_TASK_SEARCH = "SESSION_REGIST_TASK_MODEL_TASK_SEARCH";

        /// <summary>
        /// 担当部門検索
        /// </summary>
        public const string SESSION_REGIST_TASK_MODEL_GROUP_SEARCH = "SESSION_REGIST_TASK_MODEL_GROUP_SEARCH";

        /// <summary>
        /// ユーザー検索
        /// </summary>
        public const string SESSION_REGIST_TASK_MODEL_USER_SEARCH = "SESSION_REGIST_TASK_MODEL_USER_SEARCH";

        #endregion
        /// <summary>
        /// Each value names the button that posted the form. Model binding matches the posted text
        /// to a member name, so renaming a member breaks views that post the old name.
        /// </summary>
        public enum ActionType
        {
            Submit,　//新規登録
            TaskSearch,   //検索
            UserSearch,   //検索
            Cancel,       //クリア
            TaskRemarkSearch, //注意事項セット
            EditSubmit,    //編集時の更新処理
            Delete,        //削除処理
            DefSearch,   //検索
            ReportSearch,   //検索
            GroupSearch, // 担当部門検索
            GroupSelect, // 担当部門選択
            
        }
        //コントローラ名称が必要な時ようセット
        public string ControllerName { get; set; }

        public string RegistTackClosed { get; set; }
        public string RegistForced { get; set; }




        public string RequestKbn { get; set; }//ViewBag.RequestKbn値セット用

        /// <summary>
        /// The controller reads this to decide which ActionType branch to run.
        /// </summary>
        public ActionType SchAction { get; set; }

        public string CalActionParam { get; set; }

        public string ReturnMonth { get; set; }
        public string ReturnGroup { get; set; }
        public string ReturnUser { get; set; }

        public string SelectRepTask { get; set; }
        public string SelectDefTask { get; set; }
        //予定登録情報
        public mst_schedule SchData { get; set; }

        //担当部門検索キーワード
        public string GroupSearch { get; set; }
        //ユーザー検索キーワード
        public string UserSearch { get; set; }
        //タスク検索キーワード
        public string TaskSearch { get; set; }
        public string ReportSearch { get; set; }
        public string DefSearch { get; set; }

        //タスク一覧
        public List<SelectListExItem> TaskSearchList { get; set; }

        //部門選択リスト一覧
        public List<SelectListExItem> GroupSearchList { get; set; }

        //ユーザー一覧
        public List<SelectListExItem> UserSearchList { get; set; }

        //表示可否区分
        public int? EditReferStatus { get; set; }

        //選択済みの担当部門
        public List<string> SelectGroups { get; set; }
        //選択済みの担当者
        public List<string> SelectUsers { get; set; }
        //デフォルトの選択済み担当部門
        public List<SelectListExItem> SelectGroupList { get; set; }
        //デフォルトの選択済み担当者
        public List<SelectListExItem> SelectUserList { get; set; }
        //登録するとき使う
        public mst_user User { get; set; }
        //選択中の年報タスク
        public rep_top RepTop { get; set; }
        //選択中の規定タスク
        public def_top DefTop { get; set; }
        //担当者String(,区切り)
        public string SelectedUserString { get; set; }
        //担当部門String(,区切り)
        public string SelectedGroupString { get; set; }

        public string SchGroupId { get; set; }

        public string SchUserId { get; set; }

        /// <summary>
        /// Every list, SchData and RepTop start non-null, so views can enumerate or dereference
        /// them without null checks. DefTop and User are left null.
        /// </summary>
        public CommonRegistTaskModel()
        {
            this.SchData = new mst_schedule();
            // A schedule_id of -1 marks a schedule that has no stored row yet. Code that tells a
            // new registration from an edit can test for this value.
            this.SchData.schedule_id = -1;
            this.TaskSearchList = new List<SelectListExItem>();
            this.GroupSearchList = new List<SelectListExItem>();
            this.UserSearchList = new List<SelectListExItem>();
            this.SelectGroups = new List<string>();
            this.SelectUsers = new List<string>();
            this.SelectGroupList = new List<SelectListExItem>();
            this.SelectUserList = new List<SelectListExItem>();
            this.RepTop = new rep_top();
        }

        /// <summary>
        /// Validate runs once model binding has finished and the properties are valid. It yields
        /// the registration-date error only when the schedule's start date is after its end date;
        /// an open end date passes. The error is keyed to "SearchRegistTimeFrom", which is not a
        /// property of this class, so it shows against that form field name rather than a member
        /// here.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // 登録日の条件チェック
            if (this.SchData.start_date > this.SchData.end_date)
            {
                yield return new ValidationResult(IRResource.entryDateError, new[] { "SearchRegistTimeFrom" });
            }
        }
    }

}
