/*
 * Builds the value/text option lists that pages bind to drop-downs, as lists of SelectListExItem.
 * The lists come from three sources: MST_COMMON rows read through the stored connectionManager,
 * fixed sets of the nested enums with their text looked up in IRResource, and any enum type passed
 * in by the caller. The colour, approval-status and cooperation-table lists are written out in
 * code. Enum member names are the lookup strings, used as the COM_KEY sent to the database or as
 * resource keys, so renaming a member changes what gets queried or shown. Only GetList(Target)
 * uses connectionManager, and GetColorName reuses GetColorList to turn a stored RGB value back
 * into its name.
 */
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.Common;
using Wellarix.Standard.Db;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Web;
using IRResource = Wellarix.BrilaTra.Properties.IRResources.IRResource;

namespace ConMasManager.Models
{
    /// <summary>
    /// Select系のデータ作成クラス
    /// </summary>
    [Serializable]
    public class SelectListData
    {
        /// <summary>
        /// コネクションマネージャ
        /// </summary>
        private ConnectionManager connectionManager;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SelectListData()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="connectionManager">コネクションマネージャ</param>
        public SelectListData(ConnectionManager connectionManager)
        {
            // Only this constructor sets connectionManager. The parameterless one leaves it null,
            // and GetList(Target) calls GetConnection on it, so instances used for the database
            // overload must be built here.
            this.connectionManager = connectionManager;
        }

        /// <summary>
        /// Keys for GetList(Target). The member name, not its number, is bound as COM_KEY, so
        /// PAGE_SIZE is looked up as the string "PAGE_SIZE" and its value 9 is never used. Renaming
        /// a member changes which MST_COMMON rows are read.
        /// </summary>
        public enum Target
        {
            AUTO_GEN = 0,
            AUTO_SELECT_GEN = 1,
            COPY_DISABLE = 2,
            MOBILE_SAVE = 3,
            REMARKS_EDIT = 4,
            PUBLIC_STATUS = 5,
            PUBLIC_STATUS_REPORT = 6,
            REPORT_TYPE = 7,
            EDIT_REFER_STATUS = 8,
            PAGE_SIZE = 9,
            TERM_TYPE = 10,
            APPROVER = 11,
            COM_KEY = 12,
            REFERENCE_TYPE = 13,
            APPROVER_INPUT_VALUE = 14,
            LOCALE = 15,
            DATA_INPUT_TYPE = 16,
            FILE_TYPE = 17,
            ENCODING_TYPE = 18,
            WEBHOOK_ADDRESS = 19
        }

        /// <summary>
        /// リスト作成機能
        /// </summary>
        /// <param name="target">対象</param>
        /// <param name="firstEmpty">空データ情報</param>
        /// <param name="locale">ロケール</param>
        /// <returns>リスト</returns>
        public List<SelectListExItem> GetList(Target target, bool firstEmpty = true, string locale = "")
        {
            try
            {
                // A new command is built on every call and gets its connection from the shared
                // connectionManager. Nothing here closes that connection, so its lifetime stays
                // with the manager.
                DbCommand selCmd;
                selCmd = DbFactory.CreateCommand();
                selCmd.Connection = connectionManager.GetConnection();
                // When locale is empty the extra condition is left off and rows of every locale
                // come back. The same IsNullOrEmpty test below adds the :locale parameter, and the
                // two tests must stay in step so the placeholder and the parameter always appear
                // together.
                string whereLocale = string.Empty;
                if (!string.IsNullOrEmpty(locale))
                {
                    whereLocale = " AND COM_LOCALE = :locale";
                }

                // COM_KEY is special. Instead of the rows stored under one key, it lists the
                // distinct keys themselves, each used as both value and text. No :target
                // placeholder appears in this SQL, so no target parameter is added on this path.
                if (target == Target.COM_KEY)
                {
                    // The first UNION ALL branch is a single literal row: value '-1' with the
                    // CommonKey resource text spliced into the SQL string. After it come the
                    // distinct non-null COM_KEY values, optionally limited to one locale.
                    selCmd.CommandText
                        = " WITH WORK(VAL) AS (VALUES('-1', '" + IRResource.CommonKey + "'))"
                      + "  SELECT * FROM WORK UNION ALL SELECT A.COM_KEY       ,A.COM_KEY"
                      + "  FROM"
                      + "  (SELECT DISTINCT"
                      + "                COM_KEY"
                      + "          FROM  MST_COMMON"
                      + "          WHERE COM_KEY IS NOT NULL" + whereLocale
                      + "          ORDER BY COM_KEY) A";
                }
                else
                {
                    // Every other target reads the rows whose COM_KEY equals the enum name.
                    // COM_VALUE becomes the item value and COM_NAME the text, and the list order
                    // follows COM_INDEX.
                    selCmd.CommandText = "SELECT COM_VALUE      ,COM_NAME"
                 + " FROM  MST_COMMON"
                 + " WHERE COM_KEY = :target" + whereLocale
                 + " ORDER BY COM_INDEX";

                    // Enum ToString yields the member name, so Target.LOCALE binds ":target" to
                    // "LOCALE".
                    DbParameter targetParameter = DbFactory.CreateParameter("target", target.ToString());
                    // Clearing first leaves this parameter as the only one on the command before
                    // the optional locale parameter is appended.
                    selCmd.Parameters.Clear();
                    selCmd.Parameters.Add(targetParameter);
                }

                if (!string.IsNullOrEmpty(locale))
                {
                    // Added only on the non-empty path, to match the " AND COM_LOCALE = :locale"
                    // text appended above. This works for both the COM_KEY query and the plain
                    // query.
                    DbParameter localeParameter = DbFactory.CreateParameter("locale", locale);
                    selCmd.Parameters.Add(localeParameter);
                }

                List<SelectListExItem> retList = new List<SelectListExItem>();
                // The using block disposes the DataTable once the loop has copied its cells into
                // plain strings, so the returned items hold no reference to it.
                using (DataTable resultTable = CommandUtility.GetDataSet(selCmd).Tables[0])
                {

                    foreach (DataRow dr in resultTable.Rows)
                    {
                        // With firstEmpty false, any row whose first column reads "-1" is dropped.
                        // For COM_KEY this removes the CommonKey header row; for other targets it
                        // also removes any MST_COMMON row whose COM_VALUE is "-1". With firstEmpty
                        // true nothing is filtered, and this overload never adds a blank item of
                        // its own.
                        if (!firstEmpty && dr[0].ToString() == "-1")
                        {
                            continue;
                        }

                        SelectListExItem selectListItem = new SelectListExItem();
                        // Column 0 is COM_VALUE, or the key on the COM_KEY path, and column 1 is
                        // COM_NAME. DBNull.ToString gives an empty string, so null cells become
                        // empty values or text rather than failing.
                        selectListItem.Value = dr[0].ToString();
                        selectListItem.Text = dr[1].ToString();
                        retList.Add(selectListItem);
                    }
                }

                return retList;
            }
            catch (Exception ex)
            {
                // Any failure while building or running the query reaches the caller, and no
                // partial list is returned.
                throw ex;
            }
        }

        /// <summary>
        /// Holds one option for GetList(TargetOfSystem) before it is turned into a
        /// SelectListExItem. value is the number sent as the item value, and name is the resource
        /// key used for its text.
        /// </summary>
        [Serializable()]
        private class Data
        {
            public int value { get; set; }
            public string name { get; set; }

            public Data()
            {
            }

            /// <summary>
            /// Stores the pair as given. The name is usually the enum member name, except for the
            /// two literal keys used by SELECTED_DEF_REP_TYPE.
            /// </summary>
            public Data(int enumValue, string enumStirng)
            {
                this.value = enumValue;
                this.name = enumStirng;
            }
        }

        /// <summary>
        /// DEFAULT is -1, so its item value is "-1". It is added first, ahead of CHECKED (0) and
        /// UNCHECKED (1).
        /// </summary>
        public enum SELECTED_CHECKED_STATE
        {
            SELECTED_CHECKED_STATE_DEFAULT = -1,
            SELECTED_CHECKED_STATE_CHECKED = 0,
            SELECTED_CHECKED_STATE_UNCHECKED = 1
        }

        public enum SELECTED_ROLE_STATE
        {
            SELECTED_ROLE_STATE_EDIT = 0,
            SELECTED_ROLE_STATE_REFER = 1,
            SELECTED_ROLE_STATE_UNREFER = 2
        }

        /// <summary>
        /// Declared NO then YES, but GetList adds YES first, so the drop-down shows YES at the top
        /// with value "1".
        /// </summary>
        public enum YES_NO_STATE
        {
            YES_NO_STATE_NO = 0,
            YES_NO_STATE_YES = 1
        }

        public enum SELECTED_CREATE_ROLE_STATE
        {
            SELECTED_CREATE_ROLE_STATE_ALL = 0,
            SELECTED_CREATE_ROLE_STATE_GROUP_ONLY = 1,
            SELECTED_CREATE_ROLE_STATE_OVER_GROUP = 2,
            SELECTED_CREATE_ROLE_STATE_OVER_UNDER_GROUP = 3
        }

        public enum SELECTED_DEF_CREATE_ROLE_STATE
        {
            SELECTED_DEF_CREATE_ROLE_STATE_GROUP_ONLY = 1,
            SELECTED_DEF_CREATE_ROLE_STATE_OVER_GROUP = 2
        }

        public enum SELECTED_REP_CREATE_ROLE_STATE
        {
            SELECTED_REP_CREATE_ROLE_STATE_GROUP_ONLY = 1,
            SELECTED_REP_CREATE_ROLE_STATE_OVER_GROUP = 2,
            SELECTED_REP_CREATE_ROLE_STATE_OVER_UNDER_GROUP = 3,
            SELECTED_REP_CREATE_ROLE_STATE_ALL_USER = 4
        }

        /// <summary>
        /// GetList adds these in declaration order, giving values "1", "2", "0", "3". The numbers
        /// do not put ALL_DEFAULT (0) first.
        /// </summary>
        public enum SELECTED_CREATE_ROLE_DEFAULT_STATE
        {
            SELECTED_CREATE_ROLE_STATE_GROUP_ONLY_DEFAULT = 1,
            SELECTED_CREATE_ROLE_STATE_OVER_GROUP_DEFAULT = 2,
            SELECTED_CREATE_ROLE_STATE_ALL_DEFAULT = 0,
            SELECTED_CREATE_ROLE_STATE_OVER_UNDER_GROUP_DEFAULT = 3
        }

        public enum SELECTED_LABEL_REFER_ROLE
        {
            SELECTED_ROLE_STATE_REFER_NO = 0,
            SELECTED_ROLE_STATE_REFER_YES = 1
        }

        public enum SELECTED_USE_END_TIME
        {
            SELECTED_USE_END_TIME_NONE = 0,
            SELECTED_USE_END_TIME_IN = 1,
            SELECTED_USE_END_TIME_ONLY = 2
        }

        public enum SELECTED_AVAILABLE
        {
            SELECTED_AVAILABLE_NO = 0,
            SELECTED_AVAILABLE_YES = 1
        }

        /// <summary>
        /// Uses the same member names as SELECTED_AVAILABLE but with opposite numbers, YES=0 and
        /// NO=1. Because the names are the resource keys, SELECTED_AVAILABLE_YES shows the same
        /// text in both lists, carrying value "1" in one and "0" in the other.
        /// </summary>
        public enum SELECTED_UNAVAILABLE
        {
            SELECTED_AVAILABLE_YES = 0,
            SELECTED_AVAILABLE_NO = 1
        }

        /// <summary>
        /// URL is declared first with value 1, ahead of FILE (0). GetList follows this order, so
        /// the list starts with value "1".
        /// </summary>
        public enum SELECTED_SAVE_KBN
        {
            SELECTED_SAVE_KBN_URL = 1,
            SELECTED_SAVE_KBN_FILE = 0,
            SELECTED_SAVE_KBN_FD = 2
        }

        public enum SELECTED_CLUSTER_HISTORY_LEVEL
        {
            SELECTED_CLUSTER_HISTORY_LEVEL_0 = 0,
            SELECTED_CLUSTER_HISTORY_LEVEL_1 = 1,
            SELECTED_CLUSTER_HISTORY_LEVEL_2 = 2
        }

        public enum SELECTED_AVAILABLE2
        {
            SELECTED_SELECTED_AVAILABLE2_0 = 0,
            SELECTED_SELECTED_AVAILABLE2_1 = 1
        }

        public enum SELECTED_CUSTOM_MENU_LOGO
        {
            SELECTED_CUSTOM_MENU_LOGO_0 = 0,
            SELECTED_CUSTOM_MENU_LOGO_1 = 1,
            SELECTED_CUSTOM_MENU_LOGO_2 = 2
        }

        public enum SELECTED_CUSTOMIZE_TYPE
        {
            SELECTED_CUSTOMIZE_TYPE_0 = 0,
            SELECTED_CUSTOMIZE_TYPE_1 = 1,
            SELECTED_CUSTOMIZE_TYPE_2 = 2
        }

        public enum SELECTED_CUSTOMIZE_SETTING_TYPE
        {
            SELECTED_CUSTOMIZE_SETTING_TYPE_0 = 0,
            SELECTED_CUSTOMIZE_SETTING_TYPE_1 = 1,
            SELECTED_CUSTOMIZE_SETTING_TYPE_2 = 2
        }

        /// <summary>
        /// These member names are never used as resource keys. GetList looks up "DefinitionForm"
        /// for 0 and "InputReport" for 1 instead.
        /// </summary>
        public enum SELECTED_DEF_REP_TYPE
        {
            SELECTED_DEF_REP_TYPE_0 = 0,
            SELECTED_DEF_REP_TYPE_1 = 1
        }

        public enum SELECTED_FONT_BOLD
        {
            SELECTED_FONT_BOLD_0 = 0,
            SELECTED_FONT_BOLD_1 = 1
        }

        public enum SELECTED_CUSTOM_MENU_SEARCH_MODE
        {
            SELECTED_CUSTOM_MENU_SEARCH_MODE_0 = 0,
            SELECTED_CUSTOM_MENU_SEARCH_MODE_1 = 1
        }

        public enum SELECTED_CUSTOM_MENU_DEVICE_TYPE
        {
            SELECTED_CUSTOM_MENU_DEVICE_TYPE_0 = 0,
            SELECTED_CUSTOM_MENU_DEVICE_TYPE_1 = 1,
            SELECTED_CUSTOM_MENU_DEVICE_TYPE_2 = 2,
            SELECTED_CUSTOM_MENU_DEVICE_TYPE_3 = 3,
            SELECTED_CUSTOM_MENU_DEVICE_TYPE_4 = 4
        }

        public enum SELECTED_CODE_DECODE_LOGIC
        {
            SELECTED_CODE_DECODE_LOGIC_0 = 0,
            SELECTED_CODE_DECODE_LOGIC_1 = 1,
            SELECTED_CODE_DECODE_LOGIC_2 = 2
        }

        public enum SELECTED_SYSTEM_ROLE_AUTO_TYPE
        {
            SELECTED_SYSTEM_ROLE_AUTO_TYPE_0 = 0,
            SELECTED_SYSTEM_ROLE_AUTO_TYPE_1 = 1
        }

        public enum SELECTED_REQUIRED_CHECK_MODE
        {
            SELECTED_REQUIRED_CHECK_MODE_0 = 0,
            SELECTED_REQUIRED_CHECK_MODE_1 = 1
        }

        public enum SELECTED_REQUIRED_SAVE_MODE
        {
            SELECTED_REQUIRED_SAVE_MODE_0 = 0,
            SELECTED_REQUIRED_SAVE_MODE_1 = 1
        }

        public enum SELECTED_FD_ROLE_STATE
        {
            SELECTED_FD_ROLE_STATE_GROUP_ONLY = 1,
            SELECTED_FD_ROLE_STATE_OVER_GROUP = 2,
            SELECTED_FD_ROLE_STATE_OVER_UNDER_GROUP = 3,
            SELECTED_FD_ROLE_STATE_ALL_USER = 4
        }

        /// <summary>
        /// No explicit numbers are given, so the values are 0 to 4 in declaration order. Inserting
        /// a member in the middle shifts the value of every member after it.
        /// </summary>
        public enum DATA_OUTPUT_TYPE
        {
            OutputUser,
            OutputGroup,
            OutputGroupAffiliation,
            OutputTerminal,
            OutputUserMeId
        }

        /// <summary>
        /// Selects which of the enums above GetList(TargetOfSystem) emits. Only which member is
        /// passed matters, not its number. Each member has a matching branch, and a new member
        /// needs one, or the call returns no items.
        /// </summary>
        public enum TargetOfSystem
        {
            SELECTED_CHECKED_STATE
          , SELECTED_ROLE_STATE
          , YES_NO_STATE
          , SELECTED_CREATE_ROLE_STATE
          , SELECTED_DEF_CREATE_ROLE_STATE
          , SELECTED_REP_CREATE_ROLE_STATE
          , SELECTED_CREATE_ROLE_DEFAULT_STATE
          , SELECTED_LABEL_REFER_ROLE
          , SELECTED_USE_END_TIME
          , SELECTED_AVAILABLE
          , SELECTED_UNAVAILABLE
          , SELECTED_SAVE_KBN
          , SELECTED_CLUSTER_HISTORY_LEVEL
          , SELECTED_AVAILABLE2
          , SELECTED_CUSTOM_MENU_LOGO
          , SELECTED_CUSTOMIZE_TYPE
          , SELECTED_CUSTOMIZE_SETTING_TYPE
          , SELECTED_DEF_REP_TYPE
          , SELECTED_FONT_BOLD
          , SELECTED_CUSTOM_MENU_SEARCH_MODE
          , SELECTED_CUSTOM_MENU_DEVICE_TYPE
          , SELECTED_CODE_DECODE_LOGIC
          , SELECTED_SYSTEM_ROLE_AUTO_TYPE
          , SELECTED_REQUIRED_CHECK_MODE
          , SELECTED_REQUIRED_SAVE_MODE
          , SELECTED_FD_ROLE_STATE
          , DATA_OUTPUT_TYPE
        }


        /// <summary>
        /// リスト作成機能API
        /// </summary>
        /// <param name="target">対象</param>
        /// <param name="isEmpty">空データ情報</param>
        /// <returns>リスト</returns>
        public List<SelectListExItem> GetList(TargetOfSystem target, bool isEmpty = false)
        {
            try
            {
                // Filled by exactly one branch below. A value with no branch, such as an int cast
                // to TargetOfSystem, leaves it empty, and the result is then empty or a single
                // blank item.
                List<Data> tempList = new List<Data>();

                if (target.Equals(TargetOfSystem.SELECTED_CHECKED_STATE))
                {
                    // Each option stores its number and ToString's member name. Here
                    // "SELECTED_CHECKED_STATE_DEFAULT" is later used as the resource key for the
                    // displayed text.
                    tempList.Add(new Data((int)SELECTED_CHECKED_STATE.SELECTED_CHECKED_STATE_DEFAULT, SELECTED_CHECKED_STATE.SELECTED_CHECKED_STATE_DEFAULT.ToString()));
                    tempList.Add(new Data((int)SELECTED_CHECKED_STATE.SELECTED_CHECKED_STATE_CHECKED, SELECTED_CHECKED_STATE.SELECTED_CHECKED_STATE_CHECKED.ToString()));
                    tempList.Add(new Data((int)SELECTED_CHECKED_STATE.SELECTED_CHECKED_STATE_UNCHECKED, SELECTED_CHECKED_STATE.SELECTED_CHECKED_STATE_UNCHECKED.ToString()));

                }
                else if (target.Equals(TargetOfSystem.SELECTED_ROLE_STATE))
                {
                    tempList.Add(new Data((int)SELECTED_ROLE_STATE.SELECTED_ROLE_STATE_EDIT, SELECTED_ROLE_STATE.SELECTED_ROLE_STATE_EDIT.ToString()));
                    tempList.Add(new Data((int)SELECTED_ROLE_STATE.SELECTED_ROLE_STATE_REFER, SELECTED_ROLE_STATE.SELECTED_ROLE_STATE_REFER.ToString()));
                    tempList.Add(new Data((int)SELECTED_ROLE_STATE.SELECTED_ROLE_STATE_UNREFER, SELECTED_ROLE_STATE.SELECTED_ROLE_STATE_UNREFER.ToString()));
                }
                else if (target.Equals(TargetOfSystem.YES_NO_STATE))
                {
                    // YES is added before NO on purpose, the reverse of the declaration order.
                    tempList.Add(new Data((int)YES_NO_STATE.YES_NO_STATE_YES, YES_NO_STATE.YES_NO_STATE_YES.ToString()));
                    tempList.Add(new Data((int)YES_NO_STATE.YES_NO_STATE_NO, YES_NO_STATE.YES_NO_STATE_NO.ToString()));

                }
                else if (target.Equals(TargetOfSystem.SELECTED_CREATE_ROLE_STATE))
                {
                    tempList.Add(new Data((int)SELECTED_CREATE_ROLE_STATE.SELECTED_CREATE_ROLE_STATE_ALL, SELECTED_CREATE_ROLE_STATE.SELECTED_CREATE_ROLE_STATE_ALL.ToString()));
                    tempList.Add(new Data((int)SELECTED_CREATE_ROLE_STATE.SELECTED_CREATE_ROLE_STATE_GROUP_ONLY, SELECTED_CREATE_ROLE_STATE.SELECTED_CREATE_ROLE_STATE_GROUP_ONLY.ToString()));
                    tempList.Add(new Data((int)SELECTED_CREATE_ROLE_STATE.SELECTED_CREATE_ROLE_STATE_OVER_GROUP, SELECTED_CREATE_ROLE_STATE.SELECTED_CREATE_ROLE_STATE_OVER_GROUP.ToString()));
                    tempList.Add(new Data((int)SELECTED_CREATE_ROLE_STATE.SELECTED_CREATE_ROLE_STATE_OVER_UNDER_GROUP, SELECTED_CREATE_ROLE_STATE.SELECTED_CREATE_ROLE_STATE_OVER_UNDER_GROUP.ToString()));
                }
                else if (target.Equals(TargetOfSystem.SELECTED_DEF_CREATE_ROLE_STATE))
                {
                    tempList.Add(new Data((int)SELECTED_DEF_CREATE_ROLE_STATE.SELECTED_DEF_CREATE_ROLE_STATE_GROUP_ONLY, SELECTED_DEF_CREATE_ROLE_STATE.SELECTED_DEF_CREATE_ROLE_STATE_GROUP_ONLY.ToString()));
                    tempList.Add(new Data((int)SELECTED_DEF_CREATE_ROLE_STATE.SELECTED_DEF_CREATE_ROLE_STATE_OVER_GROUP, SELECTED_DEF_CREATE_ROLE_STATE.SELECTED_DEF_CREATE_ROLE_STATE_OVER_GROUP.ToString()));
                }
                else if (target.Equals(TargetOfSystem.SELECTED_REP_CREATE_ROLE_STATE))
                {
                    tempList.Add(new Data((int)SELECTED_REP_CREATE_ROLE_STATE.SELECTED_REP_CREATE_ROLE_STATE_GROUP_ONLY, SELECTED_REP_CREATE_ROLE_STATE.SELECTED_REP_CREATE_ROLE_STATE_GROUP_ONLY.ToString()));
                    tempList.Add(new Data((int)SELECTED_REP_CREATE_ROLE_STATE.SELECTED_REP_CREATE_ROLE_STATE_OVER_GROUP, SELECTED_REP_CREATE_ROLE_STATE.SELECTED_REP_CREATE_ROLE_STATE_OVER_GROUP.ToString()));
                    tempList.Add(new Data((int)SELECTED_REP_CREATE_ROLE_STATE.SELECTED_REP_CREATE_ROLE_STATE_OVER_UNDER_GROUP, SELECTED_REP_CREATE_ROLE_STATE.SELECTED_REP_CREATE_ROLE_STATE_OVER_UNDER_GROUP.ToString()));
                    tempList.Add(new Data((int)SELECTED_REP_CREATE_ROLE_STATE.SELECTED_REP_CREATE_ROLE_STATE_ALL_USER, SELECTED_REP_CREATE_ROLE_STATE.SELECTED_REP_CREATE_ROLE_STATE_ALL_USER.ToString()));
                }
                else if (target.Equals(TargetOfSystem.SELECTED_CREATE_ROLE_DEFAULT_STATE))
                {
                    // Added in declaration order, not numeric order, so ALL_DEFAULT (0) ends up
                    // third.
                    tempList.Add(new Data((int)SELECTED_CREATE_ROLE_DEFAULT_STATE.SELECTED_CREATE_ROLE_STATE_GROUP_ONLY_DEFAULT, SELECTED_CREATE_ROLE_DEFAULT_STATE.SELECTED_CREATE_ROLE_STATE_GROUP_ONLY_DEFAULT.ToString()));
                    tempList.Add(new Data((int)SELECTED_CREATE_ROLE_DEFAULT_STATE.SELECTED_CREATE_ROLE_STATE_OVER_GROUP_DEFAULT, SELECTED_CREATE_ROLE_DEFAULT_STATE.SELECTED_CREATE_ROLE_STATE_OVER_GROUP_DEFAULT.ToString()));
                    tempList.Add(new Data((int)SELECTED_CREATE_ROLE_DEFAULT_STATE.SELECTED_CREATE_ROLE_STATE_ALL_DEFAULT, SELECTED_CREATE_ROLE_DEFAULT_STATE.SELECTED_CREATE_ROLE_STATE_ALL_DEFAULT.ToString()));
                    tempList.Add(new Data((int)SELECTED_CREATE_ROLE_DEFAULT_STATE.SELECTED_CREATE_ROLE_STATE_OVER_UNDER_GROUP_DEFAULT, SELECTED_CREATE_ROLE_DEFAULT_STATE.SELECTED_CREATE_ROLE_STATE_OVER_UNDER_GROUP_DEFAULT.ToString()));
                }
                else if (target.Equals(TargetOfSystem.SELECTED_LABEL_REFER_ROLE))
                {
                    tempList.Add(new Data((int)SELECTED_LABEL_REFER_ROLE.SELECTED_ROLE_STATE_REFER_NO, SELECTED_LABEL_REFER_ROLE.SELECTED_ROLE_STATE_REFER_NO.ToString()));
                    tempList.Add(new Data((int)SELECTED_LABEL_REFER_ROLE.SELECTED_ROLE_STATE_REFER_YES, SELECTED_LABEL_REFER_ROLE.SELECTED_ROLE_STATE_REFER_YES.ToString()));
                }
                else if (target.Equals(TargetOfSystem.SELECTED_USE_END_TIME))
                {
                    tempList.Add(new Data((int)SELECTED_USE_END_TIME.SELECTED_USE_END_TIME_NONE, SELECTED_USE_END_TIME.SELECTED_USE_END_TIME_NONE.ToString()));
                    tempList.Add(new Data((int)SELECTED_USE_END_TIME.SELECTED_USE_END_TIME_IN, SELECTED_USE_END_TIME.SELECTED_USE_END_TIME_IN.ToString()));
                    tempList.Add(new Data((int)SELECTED_USE_END_TIME.SELECTED_USE_END_TIME_ONLY, SELECTED_USE_END_TIME.SELECTED_USE_END_TIME_ONLY.ToString()));
                }
                else if (target.Equals(TargetOfSystem.SELECTED_AVAILABLE))
                {
                    tempList.Add(new Data((int)SELECTED_AVAILABLE.SELECTED_AVAILABLE_NO, SELECTED_AVAILABLE.SELECTED_AVAILABLE_NO.ToString()));
                    tempList.Add(new Data((int)SELECTED_AVAILABLE.SELECTED_AVAILABLE_YES, SELECTED_AVAILABLE.SELECTED_AVAILABLE_YES.ToString()));
                }
                else if (target.Equals(TargetOfSystem.SELECTED_UNAVAILABLE))
                {
                    // Same keys as the SELECTED_AVAILABLE branch, so the text matches while the
                    // numbers are swapped.
                    tempList.Add(new Data((int)SELECTED_UNAVAILABLE.SELECTED_AVAILABLE_YES, SELECTED_UNAVAILABLE.SELECTED_AVAILABLE_YES.ToString()));
                    tempList.Add(new Data((int)SELECTED_UNAVAILABLE.SELECTED_AVAILABLE_NO, SELECTED_UNAVAILABLE.SELECTED_AVAILABLE_NO.ToString()));
                }
                else if (target.Equals(TargetOfSystem.SELECTED_SAVE_KBN))
                {
                    // The list order follows these calls: URL (1), FILE (0), FD (2).
                    tempList.Add(new Data((int)SELECTED_SAVE_KBN.SELECTED_SAVE_KBN_URL, SELECTED_SAVE_KBN.SELECTED_SAVE_KBN_URL.ToString()));
                    tempList.Add(new Data((int)SELECTED_SAVE_KBN.SELECTED_SAVE_KBN_FILE, SELECTED_SAVE_KBN.SELECTED_SAVE_KBN_FILE.ToString()));
                    tempList.Add(new Data((int)SELECTED_SAVE_KBN.SELECTED_SAVE_KBN_FD, SELECTED_SAVE_KBN.SELECTED_SAVE_KBN_FD.ToString()));
                }
                else if (target.Equals(TargetOfSystem.SELECTED_CLUSTER_HISTORY_LEVEL))
                {
                    tempList.Add(new Data((int)SELECTED_CLUSTER_HISTORY_LEVEL.SELECTED_CLUSTER_HISTORY_LEVEL_0,
                        SELECTED_CLUSTER_HISTORY_LEVEL.SELECTED_CLUSTER_HISTORY_LEVEL_0.ToString()));
                    tempList.Add(new Data((int)SELECTED_CLUSTER_HISTORY_LEVEL.SELECTED_CLUSTER_HISTORY_LEVEL_1,
                        SELECTED_CLUSTER_HISTORY_LEVEL.SELECTED_CLUSTER_HISTORY_LEVEL_1.ToString()));
                    tempList.Add(new Data((int)SELECTED_CLUSTER_HISTORY_LEVEL.SELECTED_CLUSTER_HISTORY_LEVEL_2,
                        SELECTED_CLUSTER_HISTORY_LEVEL.SELECTED_CLUSTER_HISTORY_LEVEL_2.ToString()));
                }
                else if (target.Equals(TargetOfSystem.SELECTED_AVAILABLE2))
                {
                    tempList.Add(new Data((int)SELECTED_AVAILABLE2.SELECTED_SELECTED_AVAILABLE2_0, SELECTED_AVAILABLE2.SELECTED_SELECTED_AVAILABLE2_0.ToString()));
                    tempList.Add(new Data((int)SELECTED_AVAILABLE2.SELECTED_SELECTED_AVAILABLE2_1, SELECTED_AVAILABLE2.SELECTED_SELECTED_AVAILABLE2_1.ToString()));
                }
                else if (target.Equals(TargetOfSystem.SELECTED_CUSTOM_MENU_LOGO))
                {
                    tempList.Add(new Data((int)SELECTED_CUSTOM_MENU_LOGO.SELECTED_CUSTOM_MENU_LOGO_0, SELECTED_CUSTOM_MENU_LOGO.SELECTED_CUSTOM_MENU_LOGO_0.ToString()));
                    tempList.Add(new Data((int)SELECTED_CUSTOM_MENU_LOGO.SELECTED_CUSTOM_MENU_LOGO_1, SELECTED_CUSTOM_MENU_LOGO.SELECTED_CUSTOM_MENU_LOGO_1.ToString()));
                    tempList.Add(new Data((int)SELECTED_CUSTOM_MENU_LOGO.SELECTED_CUSTOM_MENU_LOGO_2, SELECTED_CUSTOM_MENU_LOGO.SELECTED_CUSTOM_MENU_LOGO_2.ToString()));
                }
                else if (target.Equals(TargetOfSystem.SELECTED_CUSTOMIZE_TYPE))
                {
                    tempList.Add(new Data((int)SELECTED_CUSTOMIZE_TYPE.SELECTED_CUSTOMIZE_TYPE_0, SELECTED_CUSTOMIZE_TYPE.SELECTED_CUSTOMIZE_TYPE_0.ToString()));
                    tempList.Add(new Data((int)SELECTED_CUSTOMIZE_TYPE.SELECTED_CUSTOMIZE_TYPE_1, SELECTED_CUSTOMIZE_TYPE.SELECTED_CUSTOMIZE_TYPE_1.ToString()));
                    tempList.Add(new Data((int)SELECTED_CUSTOMIZE_TYPE.SELECTED_CUSTOMIZE_TYPE_2, SELECTED_CUSTOMIZE_TYPE.SELECTED_CUSTOMIZE_TYPE_2.ToString()));
                }
                else if (target.Equals(TargetOfSystem.SELECTED_CUSTOMIZE_SETTING_TYPE))
                {
                    tempList.Add(new Data((int)SELECTED_CUSTOMIZE_SETTING_TYPE.SELECTED_CUSTOMIZE_SETTING_TYPE_0, SELECTED_CUSTOMIZE_SETTING_TYPE.SELECTED_CUSTOMIZE_SETTING_TYPE_0.ToString()));
                    tempList.Add(new Data((int)SELECTED_CUSTOMIZE_SETTING_TYPE.SELECTED_CUSTOMIZE_SETTING_TYPE_1, SELECTED_CUSTOMIZE_SETTING_TYPE.SELECTED_CUSTOMIZE_SETTING_TYPE_1.ToString()));
                    tempList.Add(new Data((int)SELECTED_CUSTOMIZE_SETTING_TYPE.SELECTED_CUSTOMIZE_SETTING_TYPE_2, SELECTED_CUSTOMIZE_SETTING_TYPE.SELECTED_CUSTOMIZE_SETTING_TYPE_2.ToString()));
                }
                else if (target.Equals(TargetOfSystem.SELECTED_DEF_REP_TYPE))
                {
                    // Literal resource keys replace the member names here, so renaming these two
                    // members does not change the text shown.
                    tempList.Add(new Data((int)SELECTED_DEF_REP_TYPE.SELECTED_DEF_REP_TYPE_0, "DefinitionForm"));
                    tempList.Add(new Data((int)SELECTED_DEF_REP_TYPE.SELECTED_DEF_REP_TYPE_1, "InputReport"));
                }
                else if (target.Equals(TargetOfSystem.SELECTED_FONT_BOLD))
                {
                    tempList.Add(new Data((int)SELECTED_FONT_BOLD.SELECTED_FONT_BOLD_0, SELECTED_FONT_BOLD.SELECTED_FONT_BOLD_0.ToString()));
                    tempList.Add(new Data((int)SELECTED_FONT_BOLD.SELECTED_FONT_BOLD_1, SELECTED_FONT_BOLD.SELECTED_FONT_BOLD_1.ToString()));
                }
                else if (target.Equals(TargetOfSystem.SELECTED_CUSTOM_MENU_SEARCH_MODE))
                {
                    tempList.Add(new Data((int)SELECTED_CUSTOM_MENU_SEARCH_MODE.SELECTED_CUSTOM_MENU_SEARCH_MODE_0, SELECTED_CUSTOM_MENU_SEARCH_MODE.SELECTED_CUSTOM_MENU_SEARCH_MODE_0.ToString()));
                    tempList.Add(new Data((int)SELECTED_CUSTOM_MENU_SEARCH_MODE.SELECTED_CUSTOM_MENU_SEARCH_MODE_1, SELECTED_CUSTOM_MENU_SEARCH_MODE.SELECTED_CUSTOM_MENU_SEARCH_MODE_1.ToString()));
                }
                else if (target.Equals(TargetOfSystem.SELECTED_CUSTOM_MENU_DEVICE_TYPE))
                {
                    tempList.Add(new Data((int)SELECTED_CUSTOM_MENU_DEVICE_TYPE.SELECTED_CUSTOM_MENU_DEVICE_TYPE_0, SELECTED_CUSTOM_MENU_DEVICE_TYPE.SELECTED_CUSTOM_MENU_DEVICE_TYPE_0.ToString()));
                    tempList.Add(new Data((int)SELECTED_CUSTOM_MENU_DEVICE_TYPE.SELECTED_CUSTOM_MENU_DEVICE_TYPE_1, SELECTED_CUSTOM_MENU_DEVICE_TYPE.SELECTED_CUSTOM_MENU_DEVICE_TYPE_1.ToString()));
                    tempList.Add(new Data((int)SELECTED_CUSTOM_MENU_DEVICE_TYPE.SELECTED_CUSTOM_MENU_DEVICE_TYPE_2, SELECTED_CUSTOM_MENU_DEVICE_TYPE.SELECTED_CUSTOM_MENU_DEVICE_TYPE_2.ToString()));
                    tempList.Add(new Data((int)SELECTED_CUSTOM_MENU_DEVICE_TYPE.SELECTED_CUSTOM_MENU_DEVICE_TYPE_3, SELECTED_CUSTOM_MENU_DEVICE_TYPE.SELECTED_CUSTOM_MENU_DEVICE_TYPE_3.ToString()));
                    tempList.Add(new Data((int)SELECTED_CUSTOM_MENU_DEVICE_TYPE.SELECTED_CUSTOM_MENU_DEVICE_TYPE_4, SELECTED_CUSTOM_MENU_DEVICE_TYPE.SELECTED_CUSTOM_MENU_DEVICE_TYPE_4.ToString()));
                }
                else if (target.Equals(TargetOfSystem.SELECTED_CODE_DECODE_LOGIC))
                {
                    tempList.Add(new Data((int)SELECTED_CODE_DECODE_LOGIC.SELECTED_CODE_DECODE_LOGIC_0, SELECTED_CODE_DECODE_LOGIC.SELECTED_CODE_DECODE_LOGIC_0.ToString()));
                    tempList.Add(new Data((int)SELECTED_CODE_DECODE_LOGIC.SELECTED_CODE_DECODE_LOGIC_1, SELECTED_CODE_DECODE_LOGIC.SELECTED_CODE_DECODE_LOGIC_1.ToString()));
                    tempList.Add(new Data((int)SELECTED_CODE_DECODE_LOGIC.SELECTED_CODE_DECODE_LOGIC_2, SELECTED_CODE_DECODE_LOGIC.SELECTED_CODE_DECODE_LOGIC_2.ToString()));
                }
                else if (target.Equals(TargetOfSystem.SELECTED_SYSTEM_ROLE_AUTO_TYPE))
                {
                    tempList.Add(new Data((int)SELECTED_SYSTEM_ROLE_AUTO_TYPE.SELECTED_SYSTEM_ROLE_AUTO_TYPE_0, SELECTED_SYSTEM_ROLE_AUTO_TYPE.SELECTED_SYSTEM_ROLE_AUTO_TYPE_0.ToString()));
                    tempList.Add(new Data((int)SELECTED_SYSTEM_ROLE_AUTO_TYPE.SELECTED_SYSTEM_ROLE_AUTO_TYPE_1, SELECTED_SYSTEM_ROLE_AUTO_TYPE.SELECTED_SYSTEM_ROLE_AUTO_TYPE_1.ToString()));
                }
                else if (target.Equals(TargetOfSystem.SELECTED_REQUIRED_CHECK_MODE))
                {
                    tempList.Add(new Data((int)SELECTED_REQUIRED_CHECK_MODE.SELECTED_REQUIRED_CHECK_MODE_0, SELECTED_REQUIRED_CHECK_MODE.SELECTED_REQUIRED_CHECK_MODE_0.ToString()));
                    tempList.Add(new Data((int)SELECTED_REQUIRED_CHECK_MODE.SELECTED_REQUIRED_CHECK_MODE_1, SELECTED_REQUIRED_CHECK_MODE.SELECTED_REQUIRED_CHECK_MODE_1.ToString()));
                }
                else if (target.Equals(TargetOfSystem.SELECTED_REQUIRED_SAVE_MODE))
                {
                    tempList.Add(new Data((int)SELECTED_REQUIRED_SAVE_MODE.SELECTED_REQUIRED_SAVE_MODE_0, SELECTED_REQUIRED_SAVE_MODE.SELECTED_REQUIRED_SAVE_MODE_0.ToString()));
                    tempList.Add(new Data((int)SELECTED_REQUIRED_SAVE_MODE.SELECTED_REQUIRED_SAVE_MODE_1, SELECTED_REQUIRED_SAVE_MODE.SELECTED_REQUIRED_SAVE_MODE_1.ToString()));
                }
                else if (target.Equals(TargetOfSystem.SELECTED_FD_ROLE_STATE))
                {
                    tempList.Add(new Data((int)SELECTED_FD_ROLE_STATE.SELECTED_FD_ROLE_STATE_GROUP_ONLY, SELECTED_FD_ROLE_STATE.SELECTED_FD_ROLE_STATE_GROUP_ONLY.ToString()));
                    tempList.Add(new Data((int)SELECTED_FD_ROLE_STATE.SELECTED_FD_ROLE_STATE_OVER_GROUP, SELECTED_FD_ROLE_STATE.SELECTED_FD_ROLE_STATE_OVER_GROUP.ToString()));
                    tempList.Add(new Data((int)SELECTED_FD_ROLE_STATE.SELECTED_FD_ROLE_STATE_OVER_UNDER_GROUP, SELECTED_FD_ROLE_STATE.SELECTED_FD_ROLE_STATE_OVER_UNDER_GROUP.ToString()));
                    tempList.Add(new Data((int)SELECTED_FD_ROLE_STATE.SELECTED_FD_ROLE_STATE_ALL_USER, SELECTED_FD_ROLE_STATE.SELECTED_FD_ROLE_STATE_ALL_USER.ToString()));
                }
                else if (target.Equals(TargetOfSystem.DATA_OUTPUT_TYPE))
                {
                    // The values become "0" to "4", taken from the implicit numbering of
                    // DATA_OUTPUT_TYPE.
                    tempList.Add(new Data((int)DATA_OUTPUT_TYPE.OutputUser, DATA_OUTPUT_TYPE.OutputUser.ToString()));
                    tempList.Add(new Data((int)DATA_OUTPUT_TYPE.OutputGroup, DATA_OUTPUT_TYPE.OutputGroup.ToString()));
                    tempList.Add(new Data((int)DATA_OUTPUT_TYPE.OutputGroupAffiliation, DATA_OUTPUT_TYPE.OutputGroupAffiliation.ToString()));
                    tempList.Add(new Data((int)DATA_OUTPUT_TYPE.OutputTerminal, DATA_OUTPUT_TYPE.OutputTerminal.ToString()));
                    tempList.Add(new Data((int)DATA_OUTPUT_TYPE.OutputUserMeId, DATA_OUTPUT_TYPE.OutputUserMeId.ToString()));
                }
                List<SelectListExItem> retList = new List<SelectListExItem>();

                // Defaults to false, unlike the other two GetList overloads. The blank item here
                // has an empty value, not "-1".
                if (isEmpty)
                {
                    SelectListExItem blank = new SelectListExItem();
                    blank.Value = "";
                    blank.Text = "";
                    retList.Add(blank);
                }

                foreach (var chk in tempList)
                {
                    SelectListExItem selectListItem = new SelectListExItem();
                    // The int is written in decimal, so SELECTED_CHECKED_STATE_DEFAULT becomes
                    // "-1".
                    selectListItem.Value = chk.value.ToString();
                    // ResourceManager.GetString resolves against the current UI culture and
                    // returns null for a missing key. That result passes through
                    // Common.ReplaceNullToEmpty before being used as text.
                    selectListItem.Text = Common.ReplaceNullToEmpty(IRResource.ResourceManager.GetString(chk.name));
                    retList.Add(selectListItem);
                }

                return retList;
            }
            catch (Exception ex)
            {
                // Nothing is caught for recovery, so errors raised while building the list reach
                // the caller unchanged.
                throw ex;
            }
        }

        /// <summary>
        /// リスト作成機能
        /// </summary>
        /// <param name="enumType">対象</param>
        /// <param name="firstEmpty">空データ情報</param>
        /// <returns>リスト</returns>
        public List<SelectListExItem> GetList(Type enumType, bool firstEmpty = true) {
            // Handles any enum type the caller passes in, producing one item per defined value.
            List<SelectListExItem> retList = new List<SelectListExItem>();

            // Only the five enum types tested below get a header item, with value "-1" and text
            // such as "- " + the PublicStatus resource + " -". Other enum types get no header even
            // when firstEmpty is true.
            if (firstEmpty)
            {
                if (enumType == typeof(PublicStatusOptions))
                {
                    retList.Add(new SelectListExItem()
                    {
                        Value = "-1",
                        Text = "- " + IRResource.ResourceManager.GetString("PublicStatus") + " -"
                    });
                }
                else if (enumType == typeof(PublicStatusReportOptions))
                {
                    // Shares the "PublicStatus" resource key with PublicStatusOptions, so both
                    // headers read the same.
                    retList.Add(new SelectListExItem()
                    {
                        Value = "-1",
                        Text = "- " + IRResource.ResourceManager.GetString("PublicStatus") + " -"
                    });
                }
                else if (enumType == typeof(EditReferStatusOptions))
                {
                    retList.Add(new SelectListExItem()
                    {
                        Value = "-1",
                        Text = "- " + IRResource.ResourceManager.GetString("EditReferStatus") + " -"
                    });
                }
                else if (enumType == typeof(TermTypeOptions))
                {
                    retList.Add(new SelectListExItem()
                    {
                        Value = "-1",
                        Text = "- " + IRResource.ResourceManager.GetString("TermType") + " -"
                    });
                }
                else if (enumType == typeof(ApproverOptions))
                {
                    // This header uses the "ConMasResource-Approver" key, with a hyphen, rather
                    // than a key named after the enum.
                    retList.Add(new SelectListExItem()
                    {
                        Value = "-1",
                        Text = "- " + IRResource.ResourceManager.GetString("ConMasResource-Approver") + " -"
                    });
                }
            }

            // Enum.GetValues throws ArgumentException when enumType is not an enum. It returns
            // values sorted by their unsigned binary value, not in declaration order. Value() and
            // Text() are extension calls whose results become the item value and text.
            foreach (Enum value in Enum.GetValues(enumType))
            {
                retList.Add(new SelectListExItem()
                {
                    Value = value.Value(),
                    Text = value.Text()
                });
            }

            return retList;
        }

        #region chart2 泊図色選択項目

        /// <summary>
        /// リスト作成機能
        /// </summary>
        /// <param name="isBlank">空白を含むかどうか</param>
        /// <returns>リスト</returns>
        public List<SelectListExItem> GetColorList(bool isBlank = true)
        {
            // Built fresh on every call, so callers may change the returned list freely.
            List<SelectListExItem> retlist = new List<SelectListExItem>();

            // Defaults to true. The blank item has an empty value and text, and GetColorName asks
            // for the list without it.
            if (isBlank)
            {
                SelectListExItem blank = new SelectListExItem();
                blank.Value = string.Empty;
                blank.Text = string.Empty;
                retlist.Add(blank);
            }

            // Each value is an "R,G,B" string with components from 0 to 255, such as "255,0,0" for
            // Red. The names are plain English, not resource lookups, and the list order is the
            // order of these calls.
            AddSelectItem(retlist, "255,0,0", "Red");          
            AddSelectItem(retlist, "0,0,0", "Black");
            AddSelectItem(retlist, "255,255,255", "White");
            AddSelectItem(retlist, "125,125,125", "Gray");
            AddSelectItem(retlist, "255,255,153", "LightYellow");
            AddSelectItem(retlist, "255,255,0", "Yellow");
            AddSelectItem(retlist, "255,153,0", "Orange");
            AddSelectItem(retlist, "255,102,153", "Pink");
            AddSelectItem(retlist, "204,0,255", "VioletRed");
            AddSelectItem(retlist, "102,153,255", "Purple");
            AddSelectItem(retlist, "0,51,255", "Blue");
            AddSelectItem(retlist, "153,204,255", "LightBlue");
            AddSelectItem(retlist, "102,255,0", "LightGreen");
            AddSelectItem(retlist, "0,102,0", "Green");
            AddSelectItem(retlist, "153,102,0", "Brown");
            return retlist;
        }

        #endregion

        #region 回覧項目

        /// <summary>
        /// 回覧方法、講演項目
        /// </summary>
        /// <returns></returns>
        public List<SelectListExItem> GetChargeList() {
            List<SelectListExItem> retlist = new List<SelectListExItem>();
            // Reads HttpContext.Current, so this must run inside an ASP.NET request, where
            // HttpContext.Current is set.
            string user_name = Common.GetUserName(Common.GetUserID(HttpContext.Current.User.Identity.Name));

            // The list order is None (-1), Charge (0), Approve (1), Remand (2), Applicant (3). The
            // values are the ApprovalStatusOptions numbers as strings, and the text comes from
            // IRResource properties.
            retlist.Add(new SelectListExItem() { Text = IRResource.ApprovalStatus, Value = ((int)ApprovalStatusOptions.None).ToString() });
            retlist.Add(new SelectListExItem() { Text = IRResource.allData, Value = ((int)ApprovalStatusOptions.Charge).ToString() });
            retlist.Add(new SelectListExItem() { Text = IRResource.ApproveLabel, Value = ((int)ApprovalStatusOptions.Approve).ToString() });
            retlist.Add(new SelectListExItem() { Text = IRResource.ConMasResource_remand, Value = ((int)ApprovalStatusOptions.Remand).ToString() });
            retlist.Add(new SelectListExItem() { Text = IRResource.ApplicantLabel, Value = ((int)ApprovalStatusOptions.Applicant).ToString() });

            return retlist;
        }

        /// <summary>
        /// The numbers GetChargeList emits as item values. None (-1) is the first entry, shown with
        /// the ApprovalStatus text.
        /// </summary>
        public enum ApprovalStatusOptions {
            None = -1,
            Charge = 0,
            Approve = 1,
            Remand = 2,
            Applicant = 3
        }

        #endregion

        #region 親表存在判定
        /// <summary>
        /// 親表（ユーザマスタ、端末マスタ、ユーザ-端末マスタ）の存在を求める。
        /// </summary>
        /// <returns>0:親表が存在しない,1:親表が存在する</returns>
        public List<SelectListExItem> GetCooperationTableOptions()
        {
            // A fixed list of three items. The None entry has empty text and value "-1", so it
            // shows as a blank choice.
            List<SelectListExItem> retlist = new List<SelectListExItem>();

            retlist.Add(new SelectListExItem() { Text = string.Empty, Value = ((int)CooperationTableOptions.None).ToString() });
            // Exists (1) is added before NotExists (0), so the drop-down order does not follow the
            // numbers.
            retlist.Add(new SelectListExItem() { Text = IRResource.Exists, Value = ((int)CooperationTableOptions.Exists).ToString() });
            retlist.Add(new SelectListExItem() { Text = IRResource.NotExists, Value = ((int)CooperationTableOptions.NotExists).ToString() });

            return retlist;
        }

        /// <summary>
        /// The values written into the options from GetCooperationTableOptions: "-1", "1" and "0".
        /// </summary>
        public enum CooperationTableOptions {
            None = -1,
            NotExists = 0,
            Exists = 1
        }
        #endregion
        #region chart2 泊図色選択項目

        /// <summary>
        /// 色の追加
        /// </summary>
        /// <param name="list">リスト</param>
        /// <param name="value">色ID</param>
        /// <param name="text">色名</param>
        private void AddSelectItem(List<SelectListExItem> list, string value, string text)
        {
            // Appends to the end of the given list, so GetColorList's order is simply the order of
            // its calls.
            SelectListExItem selectListItem = new SelectListExItem();
            selectListItem.Value = value;
            selectListItem.Text = text;
            list.Add(selectListItem);
        }

        #endregion

        #region chart2 色名取得

        /// <summary>
        /// リスト作成機能
        /// </summary>
        /// <param name="value">色ID</param>
        /// <returns>色名</returns>
        public string GetColorName(string value)
        {
            // Stays empty when no colour matches, so unknown values give "" rather than null or an
            // exception.
            string retStr = string.Empty;
            // The list is fetched without the blank item, so only the named colours can match.
            List<SelectListExItem> retlist = GetColorList(false);
            // Matches by exact string: "0,51,255" gives "Blue", but "0, 51, 255" with spaces gives
            // "". If two entries ever shared a value, the first one added would win.
            if (retlist.Exists(child => child.Value == value)) retStr = retlist.Where(child => child.Value == value).First().Text;
            return retStr;
        }
        #endregion
    }
}
