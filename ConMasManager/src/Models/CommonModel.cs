/*
 * Holds the MVC model and helper types for the management screens: a permission object built from
 * database role flags, XML and select-list wrappers that implement ISerializable, an extension
 * that merges HTML attributes into rendered markup, and the search and list models for the
 * definition and report index screens. GroupRoleManager's constructor first reads one setting from
 * mst_common, then copies role columns from the first row of Common.GetRole() into boolean
 * properties, and then derives summary flags in an order that matters. Its Is* methods read only
 * those properties, while IsSystemManagerUser and GetSystemManagerGroup query mst_group directly.
 * The XML wrappers save their text under the key "Xml", while the select-list wrappers write
 * nothing and come back empty. CommonIndexModel sets search defaults in its constructor and checks
 * its date ranges through IValidatableObject.
 */
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.Standard;
using Wellarix.Standard.Db;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using System.Web.Mvc;
using System.Xml;
using System.Xml.Linq;
using System.Web.Routing;
using System.Data.SqlTypes;

namespace ConMasManager.Models
{
    /// <summary>
    /// ユーザー管理の権限アクセスレベル
    /// </summary>
    [Serializable]
    public class GroupRoleManager
    {
        /// <summary>
        /// グループ管理の権限アクセスレベル（参照）
        /// </summary>
        public bool role_mst_read { get; set; }

        /// <summary>
        /// グループ管理の権限アクセスレベル（変更）
        /// </summary>
        public bool role_mst_update { get; set; }

        /// <summary>
        /// グループ管理の権限アクセスレベル（作成）
        /// </summary>
        public bool role_mst_create { get; set; }

        /// <summary>
        /// グループ管理の権限アクセスレベル（削除）
        /// </summary>
        public bool role_mst_delete { get; set; }

        /// <summary>
        /// 帳票定義の権限アクセスレベル（承認）
        /// </summary>
        public bool role_def_approve { get; set; }

        /// <summary>
        /// 帳票定義の権限アクセスレベル（参照）
        /// </summary>
        public bool role_def_read { get; set; }

        /// <summary>
        /// 帳票定義の権限アクセスレベル（変更）
        /// </summary>
        public bool role_def_update { get; set; }

        /// <summary>
        /// 帳票定義の権限アクセスレベル（作成）
        /// </summary>
        public bool role_def_create { get; set; }

        /// <summary>
        /// 帳票定義の権限アクセスレベル（削除）
        /// </summary>
        public bool role_def_delete { get; set; }

        /// <summary>
        /// 帳票情報の権限アクセスレベル（作成）
        /// </summary>
        public bool role_rep_create { get; set; }

        /// <summary>
        /// 帳票情報の権限アクセスレベル（参照）
        /// </summary>
        public bool role_rep_read { get; set; }

        /// <summary>
        /// 帳票情報の権限アクセスレベル（変更）
        /// </summary>
        public bool role_rep_update { get; set; }

        /// <summary>
        /// 帳票情報の権限アクセスレベル（削除）
        /// </summary>
        public bool role_rep_delete { get; set; }

        /// <summary>
        /// 部品の権限アクセスレベル（参照）
        /// </summary>
        public bool role_library_read { get; set; }

        /// <summary>
        /// 部品の権限アクセスレベル（変更）
        /// </summary>
        public bool role_library_update { get; set; }

        /// <summary>
        /// 部品の権限アクセスレベル（作成）
        /// </summary>
        public bool role_library_create { get; set; }

        /// <summary>
        /// 部品の権限アクセスレベル（削除）
        /// </summary>
        public bool role_library_delete { get; set; }

        /// <summary>
        /// ｽｹｼﾞｭｰﾙの権限アクセスレベル（参照）
        /// </summary>
        public bool role_schedule_read { get; set; }

        /// <summary>
        /// ｽｹｼﾞｭｰﾙの権限アクセスレベル（変更）
        /// </summary>
        public bool role_schedule_update { get; set; }

        /// <summary>
        /// ｽｹｼﾞｭｰﾙの権限アクセスレベル（作成）
        /// </summary>
        public bool role_schedule_create { get; set; }

        /// <summary>
        /// ｽｹｼﾞｭｰﾙの権限アクセスレベル（削除）
        /// </summary>
        public bool role_schedule_delete { get; set; }

        /// <summary>
        /// ｶｽﾀﾑﾚﾎﾟｰﾄの帳票定義の権限アクセスレベル（参照）
        /// </summary>
        public bool role_custom_table_read { get; set; }

        /// <summary>
        /// ｶｽﾀﾑﾚﾎﾟｰﾄの帳票定義の権限アクセスレベル（変更）
        /// </summary>
        public bool role_custom_table_update { get; set; }

        /// <summary>
        /// ｶｽﾀﾑﾚﾎﾟｰﾄのﾒﾆｭｰﾃﾞｰﾀの権限アクセスレベル（参照）
        /// </summary>
        public bool role_custom_menu_read { get; set; }

        /// <summary>
        /// ｶｽﾀﾑﾚﾎﾟｰﾄのﾒﾆｭｰﾃﾞｰﾀの権限アクセスレベル（変更）
        /// </summary>
        public bool role_custom_menu_update { get; set; }

        /// <summary>
        /// ﾊﾞｲﾝﾀﾞｰの権限アクセスレベル（参照）
        /// </summary>
        public bool role_binder_read { get; set; }

        /// <summary>
        /// ﾊﾞｲﾝﾀﾞｰの権限アクセスレベル（変更）
        /// </summary>
        public bool role_binder_update { get; set; }

        /// <summary>
        /// ﾊﾞｲﾝﾀﾞｰの権限アクセスレベル（削除）
        /// </summary>
        public bool role_binder_delete { get; set; }

        /// <summary>
        /// ユーザーアクセスレベル（参照）
        /// </summary>
        public bool role_mst_user_read { get; set; }

        /// <summary>
        /// ユーザーアクセスレベル（変更）
        /// </summary>
        public bool role_mst_user_update { get; set; }

        /// <summary>
        /// ユーザーアクセスレベル（作成）
        /// </summary>
        public bool role_mst_user_create { get; set; }

        /// <summary>
        /// ユーザーアクセスレベル（削除）
        /// </summary>
        public bool role_mst_user_delete { get; set; }

        /// <summary>
        /// 端末管理の権限アクセスレベル（参照）
        /// </summary>
        public bool role_mst_terminal_read { get; set; }

        /// <summary>
        /// 端末管理の権限アクセスレベル（変更）
        /// </summary>
        public bool role_mst_terminal_update { get; set; }

        /// <summary>
        /// 端末管理の権限アクセスレベル（作成）
        /// </summary>
        public bool role_mst_terminal_create { get; set; }

        /// <summary>
        /// 端末管理の権限アクセスレベル（削除）
        /// </summary>
        public bool role_mst_terminal_delete { get; set; }

        /// <summary>
        /// ｼｽﾃﾑ設定の権限アクセスレベル（参照）
        /// </summary>
        public bool role_mst_system_read { get; set; }

        /// <summary>
        /// ｼｽﾃﾑ設定の権限アクセスレベル（変更）
        /// </summary>
        public bool role_mst_system_update { get; set; }

        /// <summary>
        /// ｼｽﾃﾑ設定の権限アクセスレベル（作成）
        /// </summary>
        public bool role_mst_system_create { get; set; }

        /// <summary>
        /// ｼｽﾃﾑ設定の権限アクセスレベル（削除）
        /// </summary>
        public bool role_mst_system_delete { get; set; }
        /// <summary>
        /// ﾃﾞｰﾀ管理の権限アクセスレベル（参照）
        /// </summary>
        public bool role_mst_data_read { get; set; }

        /// <summary>
        /// ﾃﾞｰﾀ管理の権限アクセスレベル（変更）
        /// </summary>
        public bool role_mst_data_update { get; set; }

        /// <summary>
        /// ﾃﾞｰﾀ管理の権限アクセスレベル（作成）
        /// </summary>
        public bool role_mst_data_create { get; set; }

        /// <summary>
        /// ﾃﾞｰﾀ管理の権限アクセスレベル（削除）
        /// </summary>
        public bool role_mst_data_delete { get; set; }

        /// <summary>
        /// 帳票定義権限ロール（認証者）
        /// </summary>
        public bool role_def_read_manager { get; set; }

        /// <summary>
        /// 帳票定義権限ロール（認証者）
        /// </summary>
        public bool role_def_update_manager { get; set; }

        /// <summary>
        /// 帳票定義権限ロール（認証者）
        /// </summary>
        public bool role_def_delete_manager { get; set; }

        /// <summary>
        /// 帳票情報権限ロール（認証者）
        /// </summary>
        public bool role_rep_read_manager { get; set; }

        /// <summary>
        /// 帳票情報権限ロール（認証者）
        /// </summary>
        public bool role_rep_update_manager { get; set; }

        /// <summary>
        /// 帳票情報権限ロール（認証者）
        /// </summary>
        public bool role_rep_delete_manager { get; set; }

        /// <summary>
        /// 帳票情報権限ロール（認証者）
        /// </summary>
        public bool role_rep_super_manager { get; set; }

        /// <summary>
        /// データ出力権限ロール（認証者）
        /// </summary>
        public bool role_data_output { get; set; }

        /// <summary>
        /// 実績ファイル自動生成権限ロール
        /// </summary>
        public bool role_auto_generate { get; set; }

        /// <summary>
        /// ラベル権限ロール（認証者）
        /// </summary>
        public bool role_label_read_manager { get; set; }

        /// <summary>
        /// ラベル権限ロール（認証者）
        /// </summary>
        public bool role_label_create_manager { get; set; }

        /// <summary>
        /// ラベル権限ロール（認証者）
        /// </summary>
        public bool role_label_update_manager { get; set; }

        /// <summary>
        /// ラベル権限ロール（認証者）
        /// </summary>
        public bool role_label_delete_manager { get; set; }

        /// <summary>
        /// API実行権限ロール（認証者）
        /// </summary>
        public bool role_api_execute { get; set; }

        /// <summary>
        /// 帳票定義参照有無
        /// </summary>
        public bool IsReferDef { get; set; }

        /// <summary>
        /// 帳票情報参照有無
        /// </summary>
        public bool IsReferRep { get; set; }

        /// <summary>
        /// ラベル情報参照有無
        /// </summary>
        public bool IsReferLabel { get; set; }

        /// <summary>
        /// システムタブ表示ロール
        /// </summary>
        public bool IsShowSystemTab { get; set; }

        /// <summary>
        /// DBから取得するManagerInputReportManagerRoleTypeの値
        /// </summary>
        public string ManagerInputReportManagerRoleType { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GroupRoleManager()
        {

            // This must run before the flag mapping because it fills
            // ManagerInputReportManagerRoleType, which the super-manager step further down reads.
            // It opens its own connection, so every construction of this class runs this query in
            // addition to Common.GetRole.
            GetManagerInputReportManagerRoleType();

            // ロール情報を取得する
            using (DataTable dt = Common.GetRole())
            {
                // With no rows, every flag keeps its default false, including the derived
                // IsShowSystemTab and IsRefer* flags, so every Is* method returns false.
                // ManagerInputReportManagerRoleType has still been set by the call above.
                if (dt.Rows.Count == 0)
                {
                    // データがない場合、表示させない
                    return;
                }
                // Only row 0 is read and any further rows are ignored. Each column is compared as
                // text to "1", so a numeric 1 matches, while DBNull (whose ToString is an empty
                // string), 0 or any other text leaves the flag false. A column name absent from
                // the table makes the DataRow indexer throw ArgumentException, so these names must
                // match the columns Common.GetRole returns.
                if (dt.Rows[0]["role_mst_read"].ToString() == "1")  // グループ管理の権限アクセスレベル（参照）
                {
                    // Flags are only ever switched to true in this constructor and never cleared,
                    // so each one reflects a single column of row 0.
                    role_mst_read = true;
                }
                if (dt.Rows[0]["role_mst_update"].ToString() == "1") // グループ管理の権限アクセスレベル（変更）
                {
                    role_mst_update = true;
                }
                if (dt.Rows[0]["role_mst_create"].ToString() == "1") // グループ管理の権限アクセスレベル（作成）
                {
                    role_mst_create = true;
                }
                if (dt.Rows[0]["role_mst_delete"].ToString() == "1") // グループ管理の権限アクセスレベル（削除）
                {
                    role_mst_delete = true;
                }
                if (dt.Rows[0]["role_def_approve"].ToString() == "1") // 帳票定義の権限アクセスレベル（承認）
                {
                    role_def_approve = true;
                }
                if (dt.Rows[0]["role_def_read"].ToString() == "1") // 帳票定義の権限アクセスレベル（参照）
                {
                    role_def_read = true;
                }
                if (dt.Rows[0]["role_def_update"].ToString() == "1") // 帳票定義の権限アクセスレベル（変更）
                {
                    role_def_update = true;
                }
                if (dt.Rows[0]["role_def_create"].ToString() == "1") // 帳票定義の権限アクセスレベル（作成）
                {
                    role_def_create = true;
                }
                if (dt.Rows[0]["role_def_delete"].ToString() == "1") // 帳票定義の権限アクセスレベル（削除）
                {
                    role_def_delete = true;
                }
                if (dt.Rows[0]["role_rep_create"].ToString() == "1") // 帳票情報の権限アクセスレベル（作成）
                {
                    role_rep_create = true;
                }
                if (dt.Rows[0]["role_rep_read"].ToString() == "1") // 帳票情報の権限アクセスレベル（参照）
                {
                    role_rep_read = true;
                }
                if (dt.Rows[0]["role_rep_update"].ToString() == "1") // 帳票情報の権限アクセスレベル（変更）
                {
                    role_rep_update = true;
                }
                if (dt.Rows[0]["role_rep_delete"].ToString() == "1") // 帳票情報の権限アクセスレベル（削除）
                {
                    role_rep_delete = true;
                }
                if (dt.Rows[0]["role_library_read"].ToString() == "1") // 部品の権限アクセスレベル（参照）
                {
                    role_library_read = true;
                }
                if (dt.Rows[0]["role_library_update"].ToString() == "1") // 部品の権限アクセスレベル（変更）
                {
                    role_library_update = true;
                }
                if (dt.Rows[0]["role_library_create"].ToString() == "1") // 部品の権限アクセスレベル（作成）
                {
                    role_library_create = true;
                }
                if (dt.Rows[0]["role_library_delete"].ToString() == "1") // 部品の権限アクセスレベル（削除）
                {
                    role_library_delete = true;
                }
                if (dt.Rows[0]["role_schedule_read"].ToString() == "1") // ｽｹｼﾞｭｰﾙの権限アクセスレベル（参照）
                {
                    role_schedule_read = true;
                }
                if (dt.Rows[0]["role_schedule_update"].ToString() == "1") // ｽｹｼﾞｭｰﾙの権限アクセスレベル（変更）
                {
                    role_schedule_update = true;
                }
                if (dt.Rows[0]["role_schedule_create"].ToString() == "1") // ｽｹｼﾞｭｰﾙの権限アクセスレベル（作成）
                {
                    role_schedule_create = true;
                }
                if (dt.Rows[0]["role_schedule_delete"].ToString() == "1") // ｽｹｼﾞｭｰﾙの権限アクセスレベル（削除）
                {
                    role_schedule_delete = true;
                }
                if (dt.Rows[0]["role_custom_table_read"].ToString() == "1") // ｶｽﾀﾑﾚﾎﾟｰﾄの帳票定義の権限アクセスレベル（参照）
                {
                    role_custom_table_read = true;
                }
                if (dt.Rows[0]["role_custom_table_update"].ToString() == "1") // ｶｽﾀﾑﾚﾎﾟｰﾄの帳票定義の権限アクセスレベル（変更）
                {
                    role_custom_table_update = true;
                }
                if (dt.Rows[0]["role_custom_menu_read"].ToString() == "1") // ｶｽﾀﾑﾚﾎﾟｰﾄのﾒﾆｭｰﾃﾞｰﾀの権限アクセスレベル（参照）
                {
                    role_custom_menu_read = true;
                }
                if (dt.Rows[0]["role_custom_menu_update"].ToString() == "1") // ｶｽﾀﾑﾚﾎﾟｰﾄのﾒﾆｭｰﾃﾞｰﾀの権限アクセスレベル（変更）
                {
                    role_custom_menu_update = true;
                }
                if (dt.Rows[0]["role_binder_read"].ToString() == "1") // ﾊﾞｲﾝﾀﾞｰの権限アクセスレベル（参照）
                {
                    role_binder_read = true;
                }
                if (dt.Rows[0]["role_binder_update"].ToString() == "1") // ﾊﾞｲﾝﾀﾞｰの権限アクセスレベル（変更）
                {
                    role_binder_update = true;
                }
                if (dt.Rows[0]["role_binder_delete"].ToString() == "1") // ﾊﾞｲﾝﾀﾞｰの権限アクセスレベル（削除）
                {
                    role_binder_delete = true;
                }
                if (dt.Rows[0]["role_mst_user_read"].ToString() == "1") // ユーザーアクセスレベル（参照）
                {
                    role_mst_user_read = true;
                }
                if (dt.Rows[0]["role_mst_user_update"].ToString() == "1") // ユーザーアクセスレベル（変更）
                {
                    role_mst_user_update = true;
                }
                if (dt.Rows[0]["role_mst_user_create"].ToString() == "1") // ユーザーアクセスレベル（作成）
                {
                    role_mst_user_create = true;
                }
                if (dt.Rows[0]["role_mst_user_delete"].ToString() == "1") // ユーザーアクセスレベル（削除）
                {
                    role_mst_user_delete = true;
                }
                if (dt.Rows[0]["role_mst_terminal_read"].ToString() == "1") // 端末管理の権限アクセスレベル（参照）
                {
                    role_mst_terminal_read = true;
                }
                if (dt.Rows[0]["role_mst_terminal_update"].ToString() == "1") // 端末管理の権限アクセスレベル（変更）
                {
                    role_mst_terminal_update = true;
                }
                if (dt.Rows[0]["role_mst_terminal_create"].ToString() == "1") // 端末管理の権限アクセスレベル（作成）
                {
                    role_mst_terminal_create = true;
                }
                if (dt.Rows[0]["role_mst_terminal_delete"].ToString() == "1") // 端末管理の権限アクセスレベル（削除）
                {
                    role_mst_terminal_delete = true;
                }
                if (dt.Rows[0]["role_mst_system_read"].ToString() == "1") // ｼｽﾃﾑ設定の権限アクセスレベル（参照）
                {
                    role_mst_system_read = true;
                }
                if (dt.Rows[0]["role_mst_system_update"].ToString() == "1") // ｼｽﾃﾑ設定の権限アクセスレベル（変更）
                {
                    role_mst_system_update = true;
                }
                if (dt.Rows[0]["role_mst_system_create"].ToString() == "1") // ｼｽﾃﾑ設定の権限アクセスレベル（作成）
                {
                    role_mst_system_create = true;
                }
                if (dt.Rows[0]["role_mst_system_delete"].ToString() == "1") // ｼｽﾃﾑ設定の権限アクセスレベル（削除）
                {
                    role_mst_system_delete = true;
                }
                if (dt.Rows[0]["role_mst_data_read"].ToString() == "1") // ﾃﾞｰﾀ管理の権限アクセスレベル（参照）
                {
                    role_mst_data_read = true;
                }
                if (dt.Rows[0]["role_mst_data_update"].ToString() == "1") // ﾃﾞｰﾀ管理の権限アクセスレベル（変更）
                {
                    role_mst_data_update = true;
                }
                if (dt.Rows[0]["role_mst_data_create"].ToString() == "1") // ﾃﾞｰﾀ管理の権限アクセスレベル（作成）
                {
                    role_mst_data_create = true;
                }
                if (dt.Rows[0]["role_mst_data_delete"].ToString() == "1") // ﾃﾞｰﾀ管理の権限アクセスレベル（削除）
                {
                    role_mst_data_delete = true;
                }
                // The *_manager columns mapped from here on feed the derived IsReferDef,
                // IsReferRep and IsReferLabel flags computed after the mapping.
                if (dt.Rows[0]["role_def_read_manager"].ToString() == "1") // 帳票定義権限ロール（認証者）
                {
                    role_def_read_manager = true;
                }
                if (dt.Rows[0]["role_def_update_manager"].ToString() == "1") // 帳票定義権限ロール（認証者）
                {
                    role_def_update_manager = true;
                }
                if (dt.Rows[0]["role_def_delete_manager"].ToString() == "1") // 帳票定義権限ロール（認証者）
                {
                    role_def_delete_manager = true;
                }
                if (dt.Rows[0]["role_rep_read_manager"].ToString() == "1") // 帳票情報権限ロール（認証者）
                {
                    role_rep_read_manager = true;
                }
                if (dt.Rows[0]["role_rep_update_manager"].ToString() == "1") // 帳票情報権限ロール（認証者）
                {
                    role_rep_update_manager = true;
                }
                if (dt.Rows[0]["role_rep_delete_manager"].ToString() == "1") // 帳票情報権限ロール（認証者）
                {
                    role_rep_delete_manager = true;
                }
                // The super manager flag is stored as read here; further down it can also switch
                // on the three rep manager flags mapped just above.
                if (dt.Rows[0]["role_rep_super_manager"].ToString() == "1") // 帳票情報権限ロール（認証者）
                {
                    role_rep_super_manager = true;
                }
                if (dt.Rows[0]["role_data_output"].ToString() == "1") // データ出力権限ロール（認証者）
                {
                    role_data_output = true;
                }
                if (dt.Rows[0]["role_auto_generate"].ToString() == "1") // 実績ファイル自動生成権限ロール
                {
                    role_auto_generate = true;
                }
                if (dt.Rows[0]["role_label_read_manager"].ToString() == "1") // ラベル権限ロール（認証者）
                {
                    role_label_read_manager = true;
                }
                if (dt.Rows[0]["role_label_create_manager"].ToString() == "1") // ラベル権限ロール（認証者）
                {
                    role_label_create_manager = true;
                }
                if (dt.Rows[0]["role_label_update_manager"].ToString() == "1") // ラベル権限ロール（認証者）
                {
                    role_label_update_manager = true;
                }
                if (dt.Rows[0]["role_label_delete_manager"].ToString() == "1") // ラベル権限ロール（認証者）
                {
                    role_label_delete_manager = true;
                }
                // This is the last column copied from the row; everything after it only combines
                // properties that are already set.
                if (dt.Rows[0]["role_api_execute"].ToString() == "1") // API実行権限ロール（認証者）
                {
                    role_api_execute = true;
                }
                // Derived flags come after all columns are mapped because each combines several of
                // them. For example, if only role_mst_data_read is 1, IsShowSystemTab is true even
                // though role_mst_read is false.
                if (role_mst_read || role_mst_user_read || role_mst_terminal_read || role_mst_system_read || role_mst_data_read) // システムタブ表示ロール
                {
                    IsShowSystemTab = true;
                }
                // IsReferDef looks only at the three def *_manager flags, so role_def_read being 1
                // on its own does not set it.
                if (role_def_read_manager || role_def_update_manager || role_def_delete_manager) // 帳票定義参照有無
                {
                    IsReferDef = true;
                }

                // 帳票情報がベンダー管理者（マスタ）かつDBから取得するroleTypeが"1"でない場合
                if (role_rep_super_manager)
                {
                    // Two cases. First, super manager is 1 and the setting is empty because
                    // mst_common has no row: the three rep manager flags become true and
                    // IsReferRep follows. Second, super manager is 1 and the setting is "1": the
                    // rep manager flags keep what the row gave. The comparison is exact text, so "
                    // 1" or "01" counts as not "1".
                    if (ManagerInputReportManagerRoleType != "1")
                    {
                        // These assignments only add rights on top of the row's values; a flag
                        // already true from the row stays true either way.
                        role_rep_read_manager = true;
                        role_rep_update_manager = true;
                        role_rep_delete_manager = true;
                    }
                }

                // This must stay after the super-manager block, otherwise the flags that block
                // switches on would not reach IsReferRep.
                if (role_rep_read_manager || role_rep_update_manager || role_rep_delete_manager) // 帳票情報参照有無
                {
                    IsReferRep = true;
                }
                // Any one of the four label manager flags is enough to set IsReferLabel.
                if (role_label_read_manager || role_label_create_manager || role_label_update_manager || role_label_delete_manager) // ラベル情報参照有無
                {
                    IsReferLabel = true;
                }
            }
        }
        /// <summary>
        /// User screens accept either the general master flag or the user-specific flag. For
        /// example, role_mst_read false with role_mst_user_read true gives true, and role_mst_read
        /// true on its own also gives true.
        /// </summary>
        public bool IsUserRead()
        {
            bool isAuthority = false;
            if (role_mst_read || role_mst_user_read)
            {
                // ユーザー参照権限 true
                isAuthority = true;
            }
            return isAuthority;
        }
        /// <summary>
        /// This is the same OR as IsUserRead, applied to the update pair role_mst_update and
        /// role_mst_user_update.
        /// </summary>
        public bool IsUserEdit()
        {
            bool isAuthority = false;
            if (role_mst_update || role_mst_user_update)
            {
                // ユーザー編集権限 true
                isAuthority = true;
            }
            return isAuthority;
        }
        /// <summary>
        /// This is the same OR applied to the create pair; like every Is* method it only reads
        /// properties the constructor filled.
        /// </summary>
        public bool IsUserCreate()
        {
            bool isAuthority = false;
            if (role_mst_create || role_mst_user_create)
            {
                // ユーザー新規権限 true
                isAuthority = true;
            }
            return isAuthority;
        }
        /// <summary>
        /// This is the same OR applied to the delete pair.
        /// </summary>
        public bool IsUserDelete()
        {
            bool isAuthority = false;
            if (role_mst_delete || role_mst_user_delete)
            {
                // ユーザー削除権限 true
                isAuthority = true;
            }
            return isAuthority;
        }
        /// <summary>
        /// Unlike the user, terminal, system setting and data checks, group access depends on
        /// role_mst_read alone. role_mst_user_read being true does not make this method true.
        /// </summary>
        public bool IsGroupRead()
        {
            bool isAuthority = false;
            if (role_mst_read)
            {
                // グループ参照権限 true
                isAuthority = true;
            }
            return isAuthority;
        }
        /// <summary>
        /// As with IsGroupRead, only the general update flag counts here.
        /// </summary>
        public bool IsGroupEdit()
        {
            bool isAuthority = false;
            if (role_mst_update)
            {
                // グループ編集権限 true
                isAuthority = true;
            }
            return isAuthority;
        }
        /// <summary>
        /// Only role_mst_create counts here; no area-specific flag is consulted.
        /// </summary>
        public bool IsGroupCreate()
        {
            bool isAuthority = false;
            if (role_mst_create)
            {
                // グループ新規権限 true
                isAuthority = true;
            }
            return isAuthority;
        }
        /// <summary>
        /// Only role_mst_delete counts here.
        /// </summary>
        public bool IsGroupDelete()
        {
            bool isAuthority = false;
            if (role_mst_delete)
            {
                // グループ削除権限 true
                isAuthority = true;
            }
            return isAuthority;
        }
        /// <summary>
        /// Terminal checks follow the user pattern: the general master flag or the
        /// terminal-specific flag. For example, role_mst_terminal_read alone gives true.
        /// </summary>
        public bool IsTerminalRead()
        {
            bool isAuthority = false;
            if (role_mst_read || role_mst_terminal_read)
            {
                // 端末参照権限 true
                isAuthority = true;
            }
            return isAuthority;
        }
        public bool IsTerminalEdit()
        {
            bool isAuthority = false;
            if (role_mst_update || role_mst_terminal_update)
            {
                // 端末編集権限 true
                isAuthority = true;
            }
            return isAuthority;
        }
        public bool IsTerminalCreate()
        {
            bool isAuthority = false;
            if (role_mst_create || role_mst_terminal_create)
            {
                // 端末新規権限 true
                isAuthority = true;
            }
            return isAuthority;
        }
        public bool IsTerminalDelete()
        {
            bool isAuthority = false;
            if (role_mst_delete || role_mst_terminal_delete)
            {
                // 端末削除権限 true
                isAuthority = true;
            }
            return isAuthority;
        }
        /// <summary>
        /// System setting checks OR role_mst_read with role_mst_system_read, so anyone allowed to
        /// read group management also passes here.
        /// </summary>
        public bool IsSystemSettingRead()
        {
            bool isAuthority = false;
            if (role_mst_read || role_mst_system_read)
            {
                // ｼｽﾃﾑ設定参照権限 true
                isAuthority = true;
            }
            return isAuthority;
        }
        public bool IsSystemSettingEdit()
        {
            bool isAuthority = false;
            if (role_mst_update || role_mst_system_update)
            {
                // ｼｽﾃﾑ設定編集権限 true
                isAuthority = true;
            }
            return isAuthority;
        }
        public bool IsSystemSettingCreate()
        {
            bool isAuthority = false;
            if (role_mst_create || role_mst_system_create)
            {
                // ｼｽﾃﾑ設定新規権限 true
                isAuthority = true;
            }
            return isAuthority;
        }
        public bool IsSystemSettingDelete()
        {
            bool isAuthority = false;
            if (role_mst_delete || role_mst_system_delete)
            {
                // ｼｽﾃﾑ設定削除権限 true
                isAuthority = true;
            }
            return isAuthority;
        }
        /// <summary>
        /// Data management checks use the same general-or-specific OR, with the role_mst_data_*
        /// flags as the specific side.
        /// </summary>
        public bool IsDataManageRead()
        {
            bool isAuthority = false;
            if (role_mst_read || role_mst_data_read)
            {
                // ﾃﾞｰﾀ管理参照権限 true
                isAuthority = true;
            }
            return isAuthority;
        }
        public bool IsDataManageEdit()
        {
            bool isAuthority = false;
            if (role_mst_update || role_mst_data_update)
            {
                // ﾃﾞｰﾀ管理編集権限 true
                isAuthority = true;
            }
            return isAuthority;
        }
        public bool IsDataManageCreate()
        {
            bool isAuthority = false;
            if (role_mst_create || role_mst_data_create)
            {
                // ﾃﾞｰﾀ管理新規権限 true
                isAuthority = true;
            }
            return isAuthority;
        }
        /// <summary>
        /// As with every Is* method, this returns false for an instance whose constructor found no
        /// role rows.
        /// </summary>
        public bool IsDataManageDelete()
        {
            bool isAuthority = false;
            if (role_mst_delete || role_mst_data_delete)
            {
                // ﾃﾞｰﾀ管理削除権限 true
                isAuthority = true;
            }
            return isAuthority;
        }

        /// <summary>
        /// ｼｽﾃﾑ管理者権限がユーザ自身であるか確認
        /// グループで確認する。
        /// </summary>
        /// <param name="userId">ユーザーID</param>
        /// <returns>ｼｽﾃﾑ管理者権限 true</returns>
        public bool IsSystemManagerUser(string userId)
        {
            // This method does not read the instance's properties. It queries the groups of the
            // userId passed in, so its answer can differ from the flags filled by the constructor.
            bool isAuthority = false;
            // This opens a separate connection from the connection string named by
            // Common.DB_CONNECTION_NAME. If no entry has that name, the ConnectionStrings indexer
            // returns null and reading ConnectionString throws NullReferenceException.
            using (var cm = new ConnectionManager(ConfigurationManager.ConnectionStrings[Common.DB_CONNECTION_NAME].ConnectionString))
            {
                using (DbCommand command = DbFactory.CreateCommand())
                {
                    command.Connection = cm.GetConnection();
                    StringBuilder sql = new StringBuilder();
                    // MAX over all of the user's groups acts as a logical OR per column for 0/1
                    // values. For example, if group A has role_mst_read 0 and group B has 1, the
                    // result is 1.
                    sql.Append("SELECT MAX(grp.role_mst_read)   AS role_mst_read");
                    sql.Append("      ,MAX(grp.role_mst_create) AS role_mst_create");
                    // role_mst_update is aliased role_mst_edit, and the check below reads it under
                    // that alias, so the two names must change together.
                    sql.Append("      ,MAX(grp.role_mst_update) AS role_mst_edit");
                    sql.Append("      ,MAX(grp.role_mst_delete) AS role_mst_delete");
                    sql.Append(" FROM mst_group grp");
                    // The user id is bound as a parameter, not concatenated into the SQL text; the
                    // subquery collects every group the user is affiliated with.
                    sql.Append(" WHERE grp.group_id IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id)");

                    command.Parameters.Clear();
                    command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                    command.CommandText = sql.ToString();
                    // An aggregate query without GROUP BY returns one row even when the user
                    // belongs to no group. In that case every MAX is NULL, ToString gives an empty
                    // string, and the result is false.
                    using (DataTable dataTable = CommandUtility.GetDataSet(command).Tables[0])
                    {
                        // The Rows.Count check guards the Rows[0] access; one "1" among the four
                        // aggregated columns is enough.
                        if ((dataTable.Rows.Count > 0
                            && (dataTable.Rows[0]["role_mst_read"].ToString() == "1"
                            || dataTable.Rows[0]["role_mst_create"].ToString() == "1"
                            || dataTable.Rows[0]["role_mst_edit"].ToString() == "1"
                            || dataTable.Rows[0]["role_mst_delete"].ToString() == "1")))
                        {
                            isAuthority = true;
                        }
                    }
                }
            }
            return isAuthority;
        }

        /// <summary>
        /// ｼｽﾃﾑ管理者権限がグループの一覧
        /// </summary>
        /// <returns>ｼｽﾃﾑ管理者権限 グループ</returns>
        public DataTable GetSystemManagerGroup(ConnectionManager cm)
        {
            // This uses the caller's ConnectionManager and leaves it open; only the command is
            // disposed here, so the caller controls the connection's lifetime.
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection  = cm.GetConnection();
                StringBuilder sql = new StringBuilder();
                sql.Append("SELECT group_id");
                sql.Append(" FROM mst_group grp");
                sql.Append(" WHERE");
                // A group is listed if any of its four role_mst_* columns equals 1. Apart from the
                // group_id bound added below, these are the groups that make IsSystemManagerUser
                // true for their members.
                sql.Append("  ( grp.role_mst_read = 1");
                sql.Append(" OR grp.role_mst_create = 1");
                sql.Append(" OR grp.role_mst_update = 1");
                sql.Append(" OR grp.role_mst_delete = 1)");
                // The -999 bound is a constant concatenated into the SQL text, so no parameter is
                // added for it.
                sql.Append(" AND grp.group_id > " + (-999).ToString());
                
                command.Parameters.Clear();
                command.CommandText = sql.ToString();

                // The DataTable is returned without disposal, so the caller owns it. Only the
                // first table of the result set is used.
                return CommandUtility.GetDataSet(command).Tables[0];
            }
        }

        /// <summary>
        /// DBから取得するManagerInputReportManagerRoleTypeの値
        /// </summary>
        private string GetManagerInputReportManagerRoleType()
        {
            // The property is reset first so that a missing row leaves an empty string, which the
            // constructor treats as not "1" and so applies the super-manager widening.
            ManagerInputReportManagerRoleType = string.Empty;
            using (var cm = new ConnectionManager(ConfigurationManager.ConnectionStrings[Common.DB_CONNECTION_NAME].ConnectionString))
            {
                using (DbCommand command = DbFactory.CreateCommand())
                {
                    command.Connection = cm.GetConnection();
                    StringBuilder sql = new StringBuilder();
                    sql.Append("SELECT com_value");
                    sql.Append(" FROM mst_common");
                    // Key and name are literals in the SQL. If several rows match, only the first
                    // is used.
                    sql.Append(" WHERE com_key = 'ROLE_SETTING' AND com_name = 'MANAGER_INPUT_REPORT_MANGERROLE_TYPE'");

                    command.Parameters.Clear();
                    command.CommandText = sql.ToString();
                    using (DataTable dataTable = CommandUtility.GetDataSet(command).Tables[0])
                    {
                        if (dataTable.Rows.Count > 0)
                        {
                            // The value is kept as text exactly as stored; no trimming is done,
                            // which matters for the exact "1" comparison in the constructor.
                            ManagerInputReportManagerRoleType = dataTable.Rows[0]["com_value"].ToString();
                        }
                    }
                }
            }
            // The value is also returned, but the constructor ignores the return value and relies
            // on the property this method just set.
            return ManagerInputReportManagerRoleType;
        }


    }

    /// <summary>
    /// Wraps an XDocument so it can go through ISerializable by saving its text form and parsing it
    /// back. The base XDocument copy constructor copies the given document's nodes into the
    /// wrapper.
    /// </summary>
    [Serializable]
    public class XDocumentEx : XDocument, ISerializable
    {
        public XDocumentEx(XDocument xDocument) : base(xDocument) { }
        /// <summary>
        /// This constructor rebuilds the document by parsing the "Xml" string that GetObjectData
        /// writes. The key name must match in both places.
        /// </summary>
        public XDocumentEx(SerializationInfo info, StreamingContext context) : base(XDocument.Parse(info.GetString("Xml"))) { }

        /// <summary>
        /// Returns false instead of throwing when loading fails for any reason, after logging the
        /// exception through MvcApplication.logger. On failure the out value is null, so callers
        /// must check the return value first. The stream is read from its current position and is
        /// neither rewound nor disposed here.
        /// </summary>
        public static bool TryLoad(System.IO.Stream stream, out XDocumentEx xDocumentEx)
        {
            try
            {
                XDocument xDocument = XDocument.Load(stream);
                // The loaded document is copied into a new wrapper, so the local xDocument is not
                // itself the returned object.
                xDocumentEx = new XDocumentEx(xDocument);
                return true;
            }
            catch (Exception ex)
            {
                MvcApplication.logger.Error(ex);
                xDocumentEx = null;
                return false;
            }
        }

        #region ISerializable メンバ

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // ToString writes the document's XML text. XDocument.ToString leaves out the XML
            // declaration, so a declaration present on load does not survive a serialization round
            // trip.
            info.AddValue("Xml", this.ToString());
        }

        #endregion
    }

    /// <summary>
    /// Uses the same save-as-text scheme as XDocumentEx for a single element. Because only the text
    /// is saved and parsed back, the restored element has no parent and carries no annotations.
    /// </summary>
    [Serializable]
    public class XElementEx : XElement, ISerializable
    {
        public XElementEx(XName name) : base(name) { }
        /// <summary>
        /// XElement's copy constructor makes a deep copy, so later changes to the argument do not
        /// affect this instance.
        /// </summary>
        public XElementEx(XElement other) : base(other) { }
        public XElementEx(XStreamingElement other) : base(other) { }
        public XElementEx(XName name, object content) : base(name, content) { }
        /// <summary>
        /// This parses the saved "Xml" text and copies the result into this instance through the
        /// base copy constructor. The key must match the one written in GetObjectData.
        /// </summary>
        public XElementEx(SerializationInfo info, StreamingContext context) : base(XElement.Parse(info.GetString("Xml"))) { }

        #region ISerializable メンバ

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Xml", this.ToString());
        }

        #endregion
    }

    /// <summary>
    /// Serialization saves no data for this list. GetObjectData adds nothing, and the deserializing
    /// constructor starts from an empty item list, so after a round trip the list has no items and
    /// no selected value. Any code that needs the items afterwards must rebuild them.
    /// </summary>
    [Serializable]
    public class SelectListEx : SelectList, ISerializable
    {
        public SelectListEx(IEnumerable items) : base(items) { }
        public SelectListEx(IEnumerable items, object selectedValue) : base(items, selectedValue) { }
        public SelectListEx(IEnumerable items, string dataValueField, string dataTextField) : base(items, dataValueField, dataTextField) { }
        public SelectListEx(IEnumerable items, string dataValueField, string dataTextField, object selectedValue) : base(items, dataValueField, dataTextField, selectedValue) { }

        #region ISerializable メンバ

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }

        /// <summary>
        /// An empty List&lt;SelectListExItem&gt; is passed because the base constructor needs an
        /// item sequence and nothing was saved to restore.
        /// </summary>
        public SelectListEx(SerializationInfo info, StreamingContext context) : base(new List<SelectListExItem>()) { }

        #endregion
    }


    /// <summary>ASP.NET MVC HtmlHelper 拡張メソッドをまとめます。</summary>
    public static class MVCHelperExtensionMethods
    {

        /// <summary>HTML属性を追加します。</summary>
        /// <param name="input">MvcHtmlStringオブジェクト</param>
        /// <param name="htmlAttributes">追加するものを匿名オブジェクトで指定します。</param>
        public static MvcHtmlString AddHtmlAttributes(this MvcHtmlString input, object htmlAttributes)
        {
            //XML版
            XElement root = XElement.Parse("<dummyRoot>" + input.ToHtmlString() + "</dummyRoot>");
            // The markup was wrapped in dummyRoot above so that Parse accepts several top-level
            // nodes. Input that is not well-formed XML, such as an unclosed input tag or an entity
            // like &nbsp;, makes XElement.Parse throw XmlException. Only the first child element
            // is changed and returned, so any sibling elements or text after it are left out of
            // the result.
            XElement firstElement = root.Elements().FirstOrDefault();
            // With no element at all, as with empty or text-only markup, the input is returned as
            // it was.
            if (firstElement == null) return input;

            // RouteValueDictionary turns the anonymous object's properties into name/value pairs,
            // so a property written @class arrives as "class". Underscores in names are kept as
            // they are and are not turned into hyphens.
            RouteValueDictionary dict = new RouteValueDictionary(htmlAttributes);

            foreach (KeyValuePair<string, object> kvp in dict)
            {

                XAttribute attr = firstElement.Attribute(kvp.Key);

                if (attr == null)
                {
                    // A missing attribute is added with the given value, which XAttribute stores
                    // as text.
                    XAttribute newAttr = new XAttribute(kvp.Key, kvp.Value);
                    firstElement.Add(newAttr);
                }
                else
                {
                    // An existing value is extended, not replaced. For example, class="btn" plus
                    // new { @class = "wide" } gives "btn wide". Trim drops the separator when the
                    // old value is empty, so "" plus "wide" gives "wide". This applies to every
                    // attribute name, so an existing id or type is appended to as well.
                    string x = string.Join(" ", new object[] { attr.Value, kvp.Value }).Trim();

                    attr.SetValue(x);
                }


            }

            // The returned markup is the first element alone, serialized by XElement.ToString,
            // with the dummy root gone.
            return new MvcHtmlString(firstElement.ToString());
        }
    }   

    /// <summary>
    /// The multi-select version follows the same scheme as SelectListEx: nothing is written on
    /// serialization, and a deserialized instance has no items and no selected values.
    /// </summary>
    [Serializable]
    public class MultiSelectListEx : MultiSelectList, ISerializable
    {
        public MultiSelectListEx(IEnumerable items) : base(items) { }
        public MultiSelectListEx(IEnumerable items, IEnumerable selectedValues) : base(items, selectedValues) { }
        public MultiSelectListEx(IEnumerable items, string dataValueField, string dataTextField) : base(items, dataValueField, dataTextField) { }
        public MultiSelectListEx(IEnumerable items, string dataValueField, string dataTextField, IEnumerable selectedValues) : base(items, dataValueField, dataTextField, selectedValues) { }

        #region ISerializable メンバ

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }

        public MultiSelectListEx(SerializationInfo info, StreamingContext context) : base(new List<SelectListExItem>()) { }

        #endregion
    }


    /// <summary>
    /// Holds search, paging, label-selection and return-navigation state for the definition and
    /// report index screens. The two date ranges are checked through IValidatableObject.Validate.
    /// </summary>
    [Serializable]
    public class CommonIndexModel : SortableListModel, IValidatableObject
    {
        /// <summary>
        /// Act
        /// </summary>
        public string Act { get; set; }

        /// <summary>
        /// 実行モード
        /// </summary>
        public string ActMode { get; set; }

        /// <summary>
        /// 呼び出し元画面のControllerのname
        /// </summary>
        public string ControllerName { get; set; }

        /// <summary>
        /// 検索条件：作成した帳票の状態の指定(ラベル画面の動作モードと兼用)
        /// </summary>
        public LabelList.ReportMode Mode { get; set; }

        /// <summary>
        /// 戻り先画面Controller指定
        /// </summary>
        public string ReturnControllerName { get; set; }

        /// <summary>
        /// 検索条件：作成した帳票の状態の指定(ラベル画面の動作モードと兼用)(駅メロ画面から飛んできたとき用)
        /// </summary>
        public LabelList.ReportMode ReturnReportMode { get; set; }

        /// <summary>
        /// 戻り先画面Act指定
        /// </summary>
        public string ReturnAct { get; set; }

        
        /// <summary>
        /// 工程IDRadio
        /// </summary>
        public string LabelID { get; set; }

        /// <summary>
        /// ラベル情報
        /// </summary>
        public List<Label> Labels { get; set; }

        /// <summary>
        /// 選択したラベルのLabelId
        /// </summary>
        public string LabelSelectID { get; set; }

        /// <summary>
        /// 選択したラベル情報
        /// </summary>
        public mst_label_def mst_label { get; set; }

        /// <summary>
        /// ラベル画面にてエラーが発生した場合(1が立ってたらエラー)
        /// </summary>
        public string IsLabelError { get; set; }

        /// <summary>
        /// ラベル画面動作モード
        /// </summary>
        public string LabelAct { get; set; }

        /// <summary>
        /// ラベル画面動作モード
        /// </summary>
        public string LabelCreateMode { get; set; }
        /// <summary>
        /// 操作を行うラベル画面選択されたラベル階層セッター
        /// </summary>
        public string LabelParentString { get; set; }
        /// <summary>
        /// 現在のgridviewインデックスページ
        /// </summary>
        public int PageIndex { get; set; }
        /// <summary>
        /// gridviewインデックスページ最大数
        /// </summary>
            public int PageSize { get; set; }

            /// <summary>
            /// PageSizeRep and PageSizeDef sit alongside PageSize. The constructor sets none of
            /// them, so they start at 0 until assigned.
            /// </summary>
            public int PageSizeRep { get; set; }
            public int PageSizeDef { get; set; }
            /// <summary>
            /// Being a SelectListEx, this list keeps no items through serialization and must be
            /// refilled after a deserialized model is used.
            /// </summary>
            public SelectListEx PageSizeList { get; set; }

        /// <summary>
        /// 定義情報一覧
        /// 表示は一覧の余力がある限り、設計情報を表示する
        /// </summary>
        public PaginatedList<DefTopWithLabel> defTops { get; set; }

        /// <summary>
        /// 帳票一覧
        /// </summary>
        public PaginatedList<RepTopWithLabel> repTops { get; set; }

        /// <summary>
        /// チェックを付けたものを保持
        /// </summary>
        public string ChkSelectID { get; set; }

        /// <summary>
        /// チェックを付けたものを保持
        /// </summary>
        public string PublicStatus { get; set; }
        /// <summary>
        /// As a SelectListEx, this list also comes back empty after serialization.
        /// </summary>
        public SelectListEx PublicStatusList { get; set; }

        /// <summary>
        /// チェックを付けたものを保持
        /// </summary>
        public string EditReferStatus { get; set; }
        /// <summary>
        /// The same applies here: the choices are lost on serialization, while the selected
        /// EditReferStatus string survives as an ordinary property.
        /// </summary>
        public SelectListEx EditReferStatusList { get; set; }

        /// <summary>
        /// 検索条件：シート
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "Sheet")]
        public bool ReportTypeSheet { get; set; }

        /// <summary>
        /// 検索条件：セット
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "Set")]
        public bool ReportTypeSet { get; set; }

        /// <summary>
        /// 検索条件：ブック
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "Book")]
        public bool ReportTypeBook { get; set; }

        /// <summary>
        /// 定義体ID
        /// </summary>
        public string DefTopId { get; set; }

        /// <summary>
        /// 帳票実体が生成された時の方ﾏｸﾛ(Excel,Word,ﾃｷｽﾄ)
        /// </summary>
        public string WorkReportType { get; set; }

        /// <summary>
        /// 選択したラベル情報
        /// </summary>
        public ReportSearch SearchInfo { get; set; }

        /// <summary>
        /// ラベル工程名検索用
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "serach")]
        public string SearchLabelName { get; set; }

        /// <summary>
        /// ラベル情報
        /// </summary>
        public List<Label> LinkLabels { get; set; }

        /// <summary>
        /// リンク解除のみを行ったラベルIDを格納
        /// </summary>
        public string ChkLinkLabelID { get; set; }

        /// <summary>
        /// リンク解除有無
        /// </summary>
        public string LinkLabelStatus { get; set; }

        /// <summary>
        /// 検索条件：帳票名
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_reportName")]
        public string SearchReportName { get; set; }
        /// <summary>
        /// 検索条件：帳票説明
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_remark")]
        public string SearchRemarks { get; set; }

        /// <summary>
        /// 検索条件：帳票名
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_reportName")]
        public string ReportName { get; set; }

        /// <summary>
        /// 検索条件：登録者
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_entryUser")]
        public string SearchRegistUser { get; set; }
        /// <summary>
        /// 検索条件：登録日(FROM)
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_entryDate")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchRegistTimeFrom { get; set; }
        /// <summary>
        /// 検索条件：登録日(TO)
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_entryDate")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchRegistTimeTo { get; set; }

        /// <summary>
        /// 検索条件：更新者
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_updateUser")]
        public string SearchUpdateUser { get; set; }
        /// <summary>
        /// 検索条件：更新日(FROM)
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_updateDate")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchUpdateTimeFrom { get; set; }
        /// <summary>
        /// 検索条件：更新日(TO)
        /// </summary>
        [Display(ResourceType = typeof(IRResource), Name = "DefReportResource_updateDate")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:yyyy/MM/dd}")]
        public DateTime? SearchUpdateTimeTo { get; set; }

        /// <summary>
        /// 更新失敗したID
        /// </summary>
        public List<string> WrongIdList { get; set; }
        /// <summary>
        /// バインダー追加：CSVのデータを固めて保持
        /// </summary>
        public searchData CsvSearch { get; set; }

        /// <summary>
        /// ExecSchExcuteREのTaskRegistメソッド用のパラメータ
        /// </summary>
        public CommonTaskRegistInfo TaskResistInfo { get; set; }

        /// <summary>
        /// ラベル画面に遷移する前のRepLabelListのラベルページバックアップ
        /// </summary>
        public int LabelPageIndexBackup { get; set; }

        /// <summary>
        /// ラベル画面に遷移する前のRepLabelListの工程検索バックアップ
        /// </summary>
        public string SearchNameLabelViewBackup { get; set; }

        /// <summary>
        /// 編集権限
        /// </summary>
        public bool HasRepUpdateRole { get; set; } = false;

        /// <summary>
        /// 解除ボタン表示フラグ
        /// </summary>
        public bool IsUnBind { get; set; } = false;

        /// <summary>
        /// 帳票がない場合は、帳票数をカウントしないフラグ
        /// </summary>
        public bool IsNoneCount { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CommonIndexModel()
        {
            // Labels and WrongIdList start non-null so code can add to or enumerate them without a
            // null check; LinkLabels, by contrast, stays null until it is assigned.
            Labels = new List<Label>();
            // All three report-type checkboxes start checked, so a fresh search covers sheets,
            // sets and books alike.
            ReportTypeSheet = true;
            ReportTypeSet = true;
            ReportTypeBook = true;
            WrongIdList = new List<string>();
            ActMode = string.Empty;
            // TaskResistInfo starts as an empty instance, so the task registration parameters can
            // be filled in without creating the object first.
            TaskResistInfo = new CommonTaskRegistInfo();
            IsDual = false;

            // Passes nine column keys to the base class's AddSpecificSortableColumns: three for
            // definitions, three for reports, the revision number, the edit/refer status and
            // AUTO_GEN.
            AddSpecificSortableColumns("DEF_TOP_ID", "DEF_TOP_NAME", "DEF_TOP_ORG", "REP_TOP_ID", "REP_TOP_NAME", "REP_TOP_ORG", "REV_NO", "EDIT_REFER_STATUS", "AUTO_GEN");
        }

        /// <summary>
        /// IsDual is declared after the constructor but is set to false inside it.
        /// </summary>
        public bool IsDual { get; set; }

        /// <summary>
        /// バリデーション
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // FROM/TO 入力チェック
            if (SearchRegistTimeFrom != null && SearchRegistTimeTo != null && SearchRegistTimeFrom > SearchRegistTimeTo)
            {
                // 登録日  FROM/TO生成成功ライブラリ.errorメッセージリソース
                yield return new System.ComponentModel.DataAnnotations.ValidationResult(IRResource.entryDateError, new[] { "SearchRegistTimeFrom" });
            }

            // Each range is checked on its own and only when both ends are present, so up to two
            // results come back and equal From and To dates pass. For example, an update From one
            // day after update To yields one result tied to SearchUpdateTimeFrom with the
            // updateDateError text. Because Validate is an iterator, the checks run only when the
            // caller enumerates the results.
            if (SearchUpdateTimeFrom != null && SearchUpdateTimeTo != null && SearchUpdateTimeFrom > SearchUpdateTimeTo)
            {
                // 更新日  FROM/TO生成成功ライブラリ.errorメッセージリソース
                yield return new System.ComponentModel.DataAnnotations.ValidationResult(IRResource.updateDateError, new[] { "SearchUpdateTimeFrom" });
            }
        }
    }

    /// <summary>
    /// Carries a list of def_top rows for a list view.
    /// </summary>
    [Serializable]
    public class CommonListViewModel
    {
        /// <summary>
        /// 定義情報
        /// </summary>
        public List<def_top> defTops { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CommonListViewModel()
        {
            // The list starts empty, never null.
            defTops = new List<def_top>();
        }
    }

    /// <summary>
    /// Holds a list of selected string values and a mode, plus two session key constants whose
    /// values equal their own names.
    /// </summary>
    [Serializable]
    public class CommonSelectListInfo
    {
        /// <summary>
        /// Sesionキー：Valut保存参照
        /// </summary>
        public const string SESSION_LIBRARY_DEF_REP_SELECT = "SESSION_LIBRARY_DEF_REP_SELECT";

        /// <summary>
        /// Sesionキー：共通の帳票保存・参照
        /// </summary>
        public const string SESSION_COMMON_REPORT_SELECT = "SESSION_COMMON_REPORT_SELECT";

        /// <summary>
        /// 値のSetを行うList
        /// </summary>
        public List<string> SelectListData { get; set; }

        /// <summary>
        /// defRepMode has no initializer, so it starts at the enum's zero value.
        /// </summary>
        public LabelList.ReportMode defRepMode { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CommonSelectListInfo()
        {
            // SelectListData starts empty, never null, so values can be added right after
            // construction.
            this.SelectListData = new List<string>();
        }
    }
}
