/*
 * Loads rows of mst_user into MstUser objects, looked up by one or more user_id values. The Select
 * overloads all lead to one method that builds the SQL. It keeps only requested column names that
 * appear in FieldName, always adds the primary key, binds each ID as user_id_{i}, and then hands
 * the command to the row mapper. The mapper sets properties by reflection, matching each result
 * column to a property through CaseStyleConverter.ToPascalFromSnake, so column constants and
 * MstUser properties must stay in step. Overloads that take a ConnectionManager create and dispose
 * their own command; single-ID overloads return the first match or null.
 */
using Wellarix.BrilaTra.API.Utility;
using Wellarix.Standard.Db;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;

namespace Wellarix.BrilaTra.API.Data
{
    /// <summary>
    /// 【SqlCreator自動生成】
    /// ユーザマスタテーブルのデータを取り扱うクラス
    /// 作成日時：2019/4/12
    /// </summary>
    public static class MstUserManager
    {
        /// <summary>
        /// 【SqlCreator自動生成】
        /// ユーザマスタテーブルのフィールド名を定数で定義するクラス
        /// 作成日時：2019/4/12
        /// </summary>
        public static class FieldName
        {
            /// <summary>
            /// 【SqlCreator自動生成】
            /// すべてのフィールドの名称を返却する
            /// 作成日時：2019/4/12
            /// </summary>
            public static IEnumerable<string> GetAllNames()
            {
                // このクラスの定数を列挙
                var fields = typeof(FieldName).GetFields();

                // フィールド名の配列を生成
                var fieldNames = fields.Select(f => (string)f.GetValue(null));

                // The Select projection is lazy and re-reads the fields on each enumeration. The
                // cast requires every public field of FieldName to be a string, and .NET does not
                // guarantee the order GetFields returns them in.
                return fieldNames;
            }

            /// <summary>
            /// These values serve both as the whitelist for SELECT columns and as the names the
            /// mapper converts to property names; a new column needs a field here and a matching
            /// MstUser property.
            /// </summary>
            public static readonly string UserId = "user_id";
            public static readonly string Password = "password";
            public static readonly string UserName = "user_name";
            public static readonly string EMail = "e_mail";
            public static readonly string ApprovalSign = "approval_sign";
            public static readonly string UseStartTime = "use_start_time";
            public static readonly string UseEndTime = "use_end_time";
            public static readonly string SysRegistTerm = "sys_regist_term";
            public static readonly string SysRegistUser = "sys_regist_user";
            public static readonly string SysRegistTime = "sys_regist_time";
            public static readonly string SysUpdateTerm = "sys_update_term";
            public static readonly string SysUpdateUser = "sys_update_user";
            public static readonly string SysUpdateTime = "sys_update_time";
            public static readonly string PasswordChangeTime = "password_change_time";
            public static readonly string AmivoiceEnable = "amivoice_enable";
            public static readonly string IrfdEnable = "irfd_enable";
            public static readonly string MeidUpn = "meid_upn";
            public static readonly string MeidOid = "meid_oid";
        }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// MstUserのプロパティ情報の配列
        /// 作成日時：2019/4/12
        /// </summary>
        private static readonly PropertyInfo[] properties = typeof(MstUser).GetProperties();

        /// <summary>
        /// 【SqlCreator自動生成】
        /// システムが自動的に書き込みするフィールド名の配列
        /// 作成日時：2019/4/12
        /// </summary>
        private static readonly IEnumerable<string> systemInsertFields = new HashSet<string>
        {
            FieldName.SysRegistTerm,
            FieldName.SysRegistUser,
            FieldName.SysRegistTime
        };

        /// <summary>
        /// 【SqlCreator自動生成】
        /// システムが自動的に書き込みするフィールド名の配列
        /// 作成日時：2019/4/12
        /// </summary>
        private static readonly IEnumerable<string> systemUpdateFields = new HashSet<string>
        {
            FieldName.SysUpdateTerm,
            FieldName.SysUpdateUser,
            FieldName.SysUpdateTime,
        };

        /// <summary>ユーザIDは主キー</summary>
        public static readonly string PrimaryKey = FieldName.UserId;

        /// <summary>
        /// 【SqlCreator自動生成】
        /// 検索SQL対象レコード取得用に使用する
        /// 作成日時：2019/4/12
        /// </summary>
        /// <param name="dbCommand">検索実施用のコマンド</param>
        public static IEnumerable<MstUser> Select(DbCommand dbCommand)
        {
            //返却用オブジェクトリストの定義
            var retValues = new List<MstUser>();

            //レコードデータからDataTableを作成
            using (var dt = CommandUtility.GetDataSet(dbCommand).Tables[0])
            {
                //返却用変数にデータベースから取得したデータを設定
                foreach (DataRow dr in dt.Rows)
                {
                    // Every column present in the result is mapped, so a narrow SELECT leaves the
                    // other properties at null.
                    var record = new MstUser();

                    // Single throws InvalidOperationException when the converted column name
                    // matches no property or more than one, so the query must only return columns
                    // that map to MstUser.
                    foreach (DataColumn column in dt.Columns)
                    {
                        // データベースから取得した列名
                        var fieldName = column.ColumnName;

                        // 取得した列名からプロパティを特定
                        var property = properties.Single(p => p.Name == CaseStyleConverter.ToPascalFromSnake(fieldName));

                        // The indexer returns the provider's boxed value, whose runtime type must
                        // be assignable to the property type or SetValue throws.
                        var value = dr[column];

                        // null対応
                        if (value is DBNull)
                        {
                            // SetValue cannot store DBNull in a string or nullable property, so it
                            // becomes null first; every MstUser property accepts null.
                            value = null;
                        }

                        // 返却用オブジェクトのプロパティに値をセットする
                        property.SetValue(record, value, null);
                    }

                    // Rows keep the order the query returned them in.
                    retValues.Add(record);

                }
            }

            // The result is a materialised List, so callers may dispose the command as soon as
            // this returns.
            return retValues;
        }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// 検索SQL実行用に使用する（主キーによる取得）
        /// 作成日時：2019/4/12
        /// </summary>
        /// <param name="dbCommand">検索実施用のコマンド</param>
        /// <param name="userIds">主キーのリスト</param>
        /// <param name="outputFields">SELECT文で結果に含める列名Enumerable</param>
        public static IEnumerable<MstUser> Select(DbCommand dbCommand, IEnumerable<string> userIds, IEnumerable<string> outputFields)
        {
            // Clears bindings left from an earlier call, since this command may be reused and the
            // new user_id_{i} names would otherwise be duplicated.
            dbCommand.Parameters.Clear();

            // The placeholders are filled with string.Replace, not string.Format, so the braces
            // never need escaping.
            var sqlStatement = @"
                SELECT {fields}
                  FROM mst_user
                 WHERE user_id IN ({user_id})
            ";

            // SELECT対象列を初期化
            var resultFields = new HashSet<string>(outputFields);
            // 定義済みの列名のみを対象にする
            resultFields.IntersectWith(FieldName.GetAllNames());
            // 主キーは確実に取得するようにしておく
            resultFields.Add(PrimaryKey);

            // Holds the bind names for the IN list, one per ID.
            var sqlInParams = new List<string>();

            // Count and ElementAt re-evaluate userIds on each pass, and the index gives each bind
            // a distinct name.
            for (int i = 0; i < userIds.Count(); i++)
            {
                // 複数指定したパラメータ値を一意に区別するためにIndexを付与
                var paramName = $"user_id_{i}";
                // Duplicate IDs get separate binds, but the IN list still returns each matching
                // row once.
                var paramValue = userIds.ElementAt(i);

                // パラメータにはバインドパラメータとして名称及び値を設定
                dbCommand.Parameters.Add(DbFactory.CreateParameter(paramName, paramValue));

                // IN句にはバインドパラメータ名を設定
                var sqlInParam = $":{paramName}";
                // For two IDs the IN list becomes ":user_id_0, :user_id_1".
                sqlInParams.Add(sqlInParam);
            }

            // コマンドのSQL文を作成
            dbCommand.CommandText = sqlStatement
                .Replace("{fields}", string.Join(", ", resultFields))
                .Replace("{user_id}", string.Join(", ", sqlInParams));

            // For example, outputFields {"user_name", "bogus"} gives "SELECT user_name, user_id"
            // (order not fixed): the unknown name is dropped, which keeps arbitrary text out of
            // the SQL, and the key is always added.
            return Select(dbCommand);
        }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// 検索SQL実行用に使用する（主キーによる取得）
        /// 作成日時：2019/4/12
        /// </summary>
        /// <param name="dbCommand">検索実施用のコマンド</param>
        /// <param name="userIds">主キーのリスト</param>
        /// <param name="outputFields">SELECT文で結果に含める列名配列</param>
        public static IEnumerable<MstUser> Select(DbCommand dbCommand, IEnumerable<string> userIds, params string[] outputFields)
        {
            // ToList turns the params array into a List, so overload resolution picks the
            // IEnumerable version instead of calling this one again.
            return Select(dbCommand, userIds, outputFields.ToList());
        }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// 検索SQL実行用に使用する（主キーによる取得）
        /// 作成日時：2019/4/12
        /// </summary>
        /// <param name="dbCommand">検索実施用のコマンド</param>
        /// <param name="userIds">主キーのリスト</param>
        public static IEnumerable<MstUser> Select(DbCommand dbCommand, IEnumerable<string> userIds)
        {
            // All columns are requested, so every MstUser property is filled.
            return Select(dbCommand, userIds, FieldName.GetAllNames().ToList());
        }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// 検索SQL実行用に使用する（主キーによる取得）
        /// 作成日時：2019/4/12
        /// </summary>
        /// <param name="dbCommand">検索実施用のコマンド</param>
        /// <param name="userId">主キー</param>
        /// <param name="outputFields">SELECT文で結果に含める列名Enumerable</param>
        public static MstUser Select(DbCommand dbCommand, string userId, IEnumerable<string> outputFields)
        {
            // Wraps the single key in an array to reuse the IN-list query.
            var retValues = Select(dbCommand, new[] { userId }, outputFields);

            // user_id is the primary key, so at most one row comes back; an unknown ID yields
            // null, not an exception.
            return retValues.Any() ? retValues.First() : null;
        }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// 検索SQL実行用に使用する（主キーによる取得）
        /// 作成日時：2019/4/12
        /// </summary>
        /// <param name="dbCommand">検索実施用のコマンド</param>
        /// <param name="userId">主キー</param>
        /// <param name="outputFields">SELECT文で結果に含める列名配列</param>
        public static MstUser Select(DbCommand dbCommand, string userId, params string[] outputFields)
        {
            // The List resolves to the IEnumerable overload for a single ID.
            return Select(dbCommand, userId, outputFields.ToList());
        }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// 検索SQL実行用に使用する（主キーによる取得）
        /// 作成日時：2019/4/12
        /// </summary>
        /// <param name="dbCommand">検索実施用のコマンド</param>
        /// <param name="userId">主キー</param>
        public static MstUser Select(DbCommand dbCommand, string userId)
        {
            // Selects every column for one user.
            return Select(dbCommand, userId, FieldName.GetAllNames().ToList());
        }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// 検索SQL実行用に使用する（主キーによる取得）
        /// 作成日時：2019/4/12
        /// </summary>
        /// <param name="connectionManager">コネクション情報</param>
        /// <param name="userIds">主キーの配列</param>
        /// <param name="outputFields">SELECT文で結果に含める列名Enumerable</param>
        public static IEnumerable<MstUser> Select(ConnectionManager connectionManager, IEnumerable<string> userIds, IEnumerable<string> outputFields)
        {
            // This command exists only for this call and is disposed when the block ends.
            using (var dbCommand = DbFactory.CreateCommand())
            {
                // The connection comes from connectionManager and is not closed here.
                dbCommand.Connection = connectionManager.GetConnection();

                // Returning from inside the using block is fine, because the result list is
                // already built before the command is disposed.
                return Select(dbCommand, userIds, outputFields);
            }
        }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// 検索SQL実行用に使用する（主キーによる取得）
        /// 作成日時：2019/4/12
        /// </summary>
        /// <param name="connectionManager">コネクション情報</param>
        /// <param name="userIds">主キーの配列</param>
        /// <param name="outputFields">SELECT文で結果に含める列名配列</param>
        public static IEnumerable<MstUser> Select(ConnectionManager connectionManager, IEnumerable<string> userIds, params string[] outputFields)
        {
            // Converts the params array so the IEnumerable overload handles it.
            return Select(connectionManager, userIds, outputFields.ToList());
        }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// 検索SQL実行用に使用する（主キーによる取得）
        /// 作成日時：2019/4/12
        /// </summary>
        /// <param name="connectionManager">コネクション情報</param>
        /// <param name="userIds">主キーの配列</param>
        public static IEnumerable<MstUser> Select(ConnectionManager connectionManager, IEnumerable<string> userIds)
        {
            // Requests all defined columns for the given IDs.
            return Select(connectionManager, userIds, FieldName.GetAllNames().ToList());
        }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// 検索SQL実行用に使用する（主キーによる取得）
        /// 作成日時：2019/4/12
        /// </summary>
        /// <param name="connectionManager">コネクション情報</param>
        /// <param name="userId">主キー</param>
        /// <param name="outputFields">SELECT文で結果に含える列名Enumerable</param>
        public static MstUser Select(ConnectionManager connectionManager, string userId, IEnumerable<string> outputFields)
        {
            // Uses the multi-ID path with one ID, which creates its own command.
            var retValues = Select(connectionManager, new[] { userId }, outputFields);

            // Returns null when no row matches the ID.
            return retValues.Any() ? retValues.First() : null;
        }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// 検索SQL実行用に使用する（主キーによる取得）
        /// 作成日時：2019/4/12
        /// </summary>
        /// <param name="connectionManager">コネクション情報</param>
        /// <param name="userId">主キー</param>
        /// <param name="outputFields">SELECT文で結果に含める列名配列</param>
        public static MstUser Select(ConnectionManager connectionManager, string userId, params string[] outputFields)
        {
            // Converts the params array to reach the IEnumerable single-ID overload.
            return Select(connectionManager, userId, outputFields.ToList());
        }

        /// <summary>
        /// 【SqlCreator自動生成】
        /// 検索SQL実行用に使用する（主キーによる取得）
        /// 作成日時：2019/4/12
        /// </summary>
        /// <param name="connectionManager">コネクション情報</param>
        /// <param name="userId">主キー</param>
        public static MstUser Select(ConnectionManager connectionManager, string userId)
        {
            // Fetches every column for one user over a command it creates itself.
            return Select(connectionManager, userId, FieldName.GetAllNames().ToList());
        }
    }
}
