/*
 * Holds the shared definitions that the Select and Update parts rely on. These are the cached
 * RepSheet property list used to match columns to properties, the system registration and update
 * column sets, the primary key name, and FieldName with the rep_sheet column names.
 * FieldName.GetAllNames supplies the default column list whenever a Select or Update overload is
 * given no fields.
 */
using System.Collections.Generic;

namespace Wellarix.BrilaTra.API.Data
{
    public static partial class RepSheetManager
    {
        // properties はリフレクションの処理速度を上げるため、起動時に一度取得しておく
        private static readonly System.Reflection.PropertyInfo[] properties = typeof(RepSheet).GetProperties();

        // システム登録項目・システム更新項目
        private static readonly IEnumerable<string> systemInsertFields = new HashSet<string>() { FieldName.SysRegistTerm, FieldName.SysRegistUser, FieldName.SysRegistTime };
        /// <summary>
        /// Update removes the registration set from every update and always adds the update set. As
        /// a result, registration columns are never changed by an update, while update columns are
        /// always written from the record values.
        /// </summary>
        private static readonly IEnumerable<string> systemUpdateFields = new HashSet<string>() { FieldName.SysUpdateTerm, FieldName.SysUpdateUser, FieldName.SysUpdateTime };

        // 主キーとなる項目名
        public static readonly string PrimaryKey = FieldName.RepSheetId;
        // テーブル定義の英字表記のフィールド名
        public static class FieldName
        {
            /// <summary>
            /// Returns the value of every public field of FieldName, all of which here are
            /// column-name strings. A new column is therefore picked up by adding one more public
            /// static string field.
            /// </summary>
            public static IEnumerable<string> GetAllNames()
            {
                // GetCurrentMethod().DeclaringType resolves to FieldName itself. GetFields returns
                // public fields in no guaranteed order, which does no harm because both Select and
                // Update put the names into a HashSet.
                var fields = System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.GetFields();
                // GetValue(null) reads the static fields. The LINQ Select is lazy, so the values
                // are read again each time the result is enumerated.
                return System.Linq.Enumerable.Select(fields, f => f.GetValue(null).ToString());
            }

            // 資料id
            public static readonly string RepSheetId = "rep_sheet_id";
            // TOP算定資料id
            public static readonly string RepTopId = "rep_top_id";
            // 資料書式作成資料id
            public static readonly string DefSheetId = "def_sheet_id";
            // 資料名
            public static readonly string RepSheetName = "rep_sheet_name";
            // 資料No
            public static readonly string RepSheetNo = "rep_sheet_no";
            // 背景
            public static readonly string BackgroundImage = "background_image";
            // 入力
            public static readonly string InputImage = "input_image";
            // サムネイル
            public static readonly string Thumbnail = "thumbnail";
            // xmlデータ
            public static readonly string XmlData = "xml_data";
            // 備考名1
            public static readonly string SheetRemarksName1 = "sheet_remarks_name1";
            // 備考名2
            public static readonly string SheetRemarksName2 = "sheet_remarks_name2";
            // 備考名3
            public static readonly string SheetRemarksName3 = "sheet_remarks_name3";
            // 備考名4
            public static readonly string SheetRemarksName4 = "sheet_remarks_name4";
            // 備考名5
            public static readonly string SheetRemarksName5 = "sheet_remarks_name5";
            // 備考名6
            public static readonly string SheetRemarksName6 = "sheet_remarks_name6";
            // 備考名7
            public static readonly string SheetRemarksName7 = "sheet_remarks_name7";
            // 備考名8
            public static readonly string SheetRemarksName8 = "sheet_remarks_name8";
            // 備考名9
            public static readonly string SheetRemarksName9 = "sheet_remarks_name9";
            // 備考名10
            public static readonly string SheetRemarksName10 = "sheet_remarks_name10";
            // 備考1
            public static readonly string SheetRemarks1 = "sheet_remarks1";
            // 備考2
            public static readonly string SheetRemarks2 = "sheet_remarks2";
            // 備考3
            public static readonly string SheetRemarks3 = "sheet_remarks3";
            // 備考4
            public static readonly string SheetRemarks4 = "sheet_remarks4";
            // 備考5
            public static readonly string SheetRemarks5 = "sheet_remarks5";
            // 備考6
            public static readonly string SheetRemarks6 = "sheet_remarks6";
            // 備考7
            public static readonly string SheetRemarks7 = "sheet_remarks7";
            // 備考8
            public static readonly string SheetRemarks8 = "sheet_remarks8";
            // 備考9
            public static readonly string SheetRemarks9 = "sheet_remarks9";
            // 備考10
            public static readonly string SheetRemarks10 = "sheet_remarks10";
            // 登録端末情報
            public static readonly string SysRegistTerm = "sys_regist_term";
            // 登録ユーザ
            public static readonly string SysRegistUser = "sys_regist_user";
            // 登録日時
            public static readonly string SysRegistTime = "sys_regist_time";
            // 更新端末情報
            public static readonly string SysUpdateTerm = "sys_update_term";
            // 更新ユーザ
            public static readonly string SysUpdateUser = "sys_update_user";
            // 更新日時
            public static readonly string SysUpdateTime = "sys_update_time";
            // 行を自動で選択するか
            public static readonly string AutoSelectGen = "auto_select_gen";
            // 画像格納先
            public static readonly string ImageUrl = "image_url";
            // 背景_添付ファイル種類
            public static readonly string BackgroundImageFile = "background_image_file";
            // 表示物_添付ファイル種類
            public static readonly string ThumbnailFile = "thumbnail_file";
            // 入力_添付ファイル種類
            public static readonly string InputImageFile = "input_image_file";
            // 取込画像_添付ファイル種類
            public static readonly string ImportImage = "import_image";
            // 資料No、取込フラグOFF時のみ、台帳複写時の元の資料Noのバックアップ
            public static readonly string SheetNoOrg = "sheet_no_org";
            // 部屋内容を台帳複写しない場合 =1
            public static readonly string CopyDisable = "copy_disable";
        }
    }
}
