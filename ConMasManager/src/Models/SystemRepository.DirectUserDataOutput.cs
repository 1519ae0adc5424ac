/*
 * Manages per-user Direct linkage settings and a few related system operations. It reads one
 * user's Direct settings, upserts them for one user, and bulk-copies every user's e-mail address
 * into chosen Direct slots. It also pages members and reads group talks from the Direct API,
 * builds the data-export choice lists and produces the export bytes, and reads the common-settings
 * table. All database work goes through the shared connection manager cm. The write methods open
 * that connection if needed, run their statements in one transaction, commit on success, and roll
 * back and rethrow on failure. MakeDataOutputModel fills the lists whose values SelectData later
 * compares against model.type and model.encoding. The SelectCom overloads all feed one query
 * builder, where -1 and null mean no filter.
 */
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.Common;
using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Db;
using Wellarix.Standard.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Web;
using System.Xml.Linq;

namespace ConMasManager.Models
{
    /// <summary>
    /// システム関連のリポジトリクラスです。
    /// </summary>
    public partial class SystemRepository
    {
        /// <summary>
        /// ユーザダイレクトご利用申し込み情報を取得します
        /// </summary>
        public DirectUser SelectUserDirect(string userId)
        {
            // コマンドオブジェクト生成
            using (DbCommand cmd = DbFactory.CreateCommand())
            {
            // The command runs on the shared connection without a transaction, and the user id is
            // bound as the :user_id parameter instead of being written into the SQL text.
            cmd.Connection = cm.GetConnection();
            // The query left-joins mst_direct_user onto mst_user, so a user with no Direct row
            // still yields a row with user_id and user_name filled and every du column null.
            // du.user_id is aliased as direct_user_id so it can be told apart from u.user_id.
            cmd.Parameters.Clear();

            // パラメーター設定
            cmd.Parameters.Add(DbFactory.CreateParameter("user_id", userId));

            // SQL
            cmd.CommandText = @"
                SELECT
                    u.user_id,
                    u.user_name,
                    du.user_id direct_user_id,
                    du.direct_user1_domain_id,
                    du.direct_user1_mail_address,
                    du.direct_user2_domain_id,
                    du.direct_user2_mail_address,
                    du.direct_user3_domain_id,
                    du.direct_user3_mail_address,
                    du.direct_user4_domain_id,
                    du.direct_user4_mail_address,
                    du.direct_user5_domain_id,
                    du.direct_user5_mail_address,
                    du.direct_group_talk_domain_id,
                    du.direct_group_talk_id,
                    du.sys_regist_term,
                    du.sys_regist_user,
                    du.sys_regist_time,
                    du.sys_update_term,
                    du.sys_update_user,
                    du.sys_update_time
                FROM mst_user u
                LEFT OUTER JOIN mst_direct_user du ON u.user_id = du.user_id
                WHERE u.user_id = :user_id";

            DirectUser ret = new DirectUser();
            // Only the first row of the result is read, so userId must name an existing mst_user
            // row.
            using (DataTable dt = CommandUtility.GetDataSet(cmd).Tables[0])
            {
                ret.userId = dt.Rows[0]["user_id"].ToString();
                ret.userName = dt.Rows[0]["user_name"].ToString();

                // directUser is created even when the join found no Direct row. In that case every
                // guarded assignment below is skipped and the object keeps its default field
                // values, so an unset user_id shows that no row exists.
                ret.directUser = new mst_direct_user();
                if (dt.Rows[0]["direct_user_id"] != DBNull.Value) ret.directUser.user_id = dt.Rows[0]["direct_user_id"].ToString();
                if (dt.Rows[0]["direct_user1_domain_id"] != DBNull.Value) ret.directUser.direct_user1_domain_id = dt.Rows[0]["direct_user1_domain_id"].ToString();
                if (dt.Rows[0]["direct_user1_mail_address"] != DBNull.Value) ret.directUser.direct_user1_mail_address = dt.Rows[0]["direct_user1_mail_address"].ToString();
                if (dt.Rows[0]["direct_user2_domain_id"] != DBNull.Value) ret.directUser.direct_user2_domain_id = dt.Rows[0]["direct_user2_domain_id"].ToString();
                if (dt.Rows[0]["direct_user2_mail_address"] != DBNull.Value) ret.directUser.direct_user2_mail_address = dt.Rows[0]["direct_user2_mail_address"].ToString();
                if (dt.Rows[0]["direct_user3_domain_id"] != DBNull.Value) ret.directUser.direct_user3_domain_id = dt.Rows[0]["direct_user3_domain_id"].ToString();
                if (dt.Rows[0]["direct_user3_mail_address"] != DBNull.Value) ret.directUser.direct_user3_mail_address = dt.Rows[0]["direct_user3_mail_address"].ToString();
                if (dt.Rows[0]["direct_user4_domain_id"] != DBNull.Value) ret.directUser.direct_user4_domain_id = dt.Rows[0]["direct_user4_domain_id"].ToString();
                if (dt.Rows[0]["direct_user4_mail_address"] != DBNull.Value) ret.directUser.direct_user4_mail_address = dt.Rows[0]["direct_user4_mail_address"].ToString();
                if (dt.Rows[0]["direct_user5_domain_id"] != DBNull.Value) ret.directUser.direct_user5_domain_id = dt.Rows[0]["direct_user5_domain_id"].ToString();
                if (dt.Rows[0]["direct_user5_mail_address"] != DBNull.Value) ret.directUser.direct_user5_mail_address = dt.Rows[0]["direct_user5_mail_address"].ToString();
                if (dt.Rows[0]["direct_group_talk_domain_id"] != DBNull.Value) ret.directUser.direct_group_talk_domain_id = dt.Rows[0]["direct_group_talk_domain_id"].ToString();
                if (dt.Rows[0]["direct_group_talk_id"] != DBNull.Value) ret.directUser.direct_group_talk_id = dt.Rows[0]["direct_group_talk_id"].ToString();
                if (dt.Rows[0]["sys_regist_term"] != DBNull.Value) ret.directUser.sys_regist_term = dt.Rows[0]["sys_regist_term"].ToString();
                if (dt.Rows[0]["sys_regist_user"] != DBNull.Value) ret.directUser.sys_regist_user = dt.Rows[0]["sys_regist_user"].ToString();
                // Timestamps are turned into strings and parsed back with DateTime.Parse, so the
                // round trip relies on the current culture formatting and parsing dates the same
                // way.
                if (dt.Rows[0]["sys_regist_time"] != DBNull.Value) ret.directUser.sys_regist_time = DateTime.Parse(dt.Rows[0]["sys_regist_time"].ToString());
                if (dt.Rows[0]["sys_update_term"] != DBNull.Value) ret.directUser.sys_update_term = dt.Rows[0]["sys_update_term"].ToString();
                if (dt.Rows[0]["sys_update_user"] != DBNull.Value) ret.directUser.sys_update_user = dt.Rows[0]["sys_update_user"].ToString();
                if (dt.Rows[0]["sys_update_time"] != DBNull.Value) ret.directUser.sys_update_time = DateTime.Parse(dt.Rows[0]["sys_update_time"].ToString());
            }

            return ret;
            }
        }

        /// <summary>
        /// ユーザダイレクトご利用申し込み情報を登録します
        /// </summary>
        public void RegistUserDirect(SystemUserDirectEditModel model, string userId, string userHostName)
        {
            // DBコネクション起動
            if (cm.GetConnection().State != ConnectionState.Open) cm.GetConnection().Open();

            // トランザクション開始
            using (DbTransaction trn = cm.GetConnection().BeginTransaction())
            {
                // コマンド生成
                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                    try
                    {
                        // One timestamp is taken before the statement and used for every audit
                        // column, so the registration and update stamps of a newly inserted row
                        // are identical.
                        DateTime updateTime = DateTime.Now;

                        // The command is bound to the transaction's connection, which is the same
                        // connection opened above.
                        cmd.Connection = trn.Connection;
                        cmd.Parameters.Clear();
                        // The row key comes from the edited model (model.user.userId), while the
                        // userId argument is the operator written to sys_update_user. The two can
                        // name different users.
                        cmd.Parameters.Add(DbFactory.CreateParameter("user_id", model.user.userId));
                        cmd.Parameters.Add(DbFactory.CreateParameter("direct_user1_domain_id", model.user.directUser.direct_user1_domain_id));
                        cmd.Parameters.Add(DbFactory.CreateParameter("direct_user1_mail_address", model.user.directUser.direct_user1_mail_address));
                        cmd.Parameters.Add(DbFactory.CreateParameter("direct_user2_domain_id", model.user.directUser.direct_user2_domain_id));
                        cmd.Parameters.Add(DbFactory.CreateParameter("direct_user2_mail_address", model.user.directUser.direct_user2_mail_address));
                        cmd.Parameters.Add(DbFactory.CreateParameter("direct_user3_domain_id", model.user.directUser.direct_user3_domain_id));
                        cmd.Parameters.Add(DbFactory.CreateParameter("direct_user3_mail_address", model.user.directUser.direct_user3_mail_address));
                        cmd.Parameters.Add(DbFactory.CreateParameter("direct_user4_domain_id", model.user.directUser.direct_user4_domain_id));
                        cmd.Parameters.Add(DbFactory.CreateParameter("direct_user4_mail_address", model.user.directUser.direct_user4_mail_address));
                        cmd.Parameters.Add(DbFactory.CreateParameter("direct_user5_domain_id", model.user.directUser.direct_user5_domain_id));
                        cmd.Parameters.Add(DbFactory.CreateParameter("direct_user5_mail_address", model.user.directUser.direct_user5_mail_address));
                        cmd.Parameters.Add(DbFactory.CreateParameter("direct_group_talk_domain_id", model.user.directUser.direct_group_talk_domain_id));
                        cmd.Parameters.Add(DbFactory.CreateParameter("direct_group_talk_id", model.user.directUser.direct_group_talk_id));
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", userHostName));
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", updateTime));

                        // A single statement performs the upsert. val builds one row of the
                        // mst_direct_user row type from the parameters, upd updates that user's
                        // existing row and returns its id, and the final INSERT adds val only when
                        // upd returned nothing. Because the value list is cast to the table's row
                        // type, its order must match the table's column order. The host, operator
                        // and time are repeated to fill the registration and update column groups.
                        cmd.CommandText = @"
                        WITH val AS (
                          SELECT((
                            :user_id,
                            :direct_user1_domain_id,
                            :direct_user1_mail_address,
                            :direct_user2_domain_id,
                            :direct_user2_mail_address,
                            :direct_user3_domain_id,
                            :direct_user3_mail_address,
                            :direct_user4_domain_id,
                            :direct_user4_mail_address,
                            :direct_user5_domain_id,
                            :direct_user5_mail_address,
                            :direct_group_talk_domain_id,
                            :direct_group_talk_id,
                            :sys_update_term,
                            :sys_update_user,
                            :sys_update_time,
                            :sys_update_term,
                            :sys_update_user,
                            :sys_update_time
                          )::mst_direct_user).*
                        ), upd AS (
                          UPDATE mst_direct_user SET
                            direct_user1_domain_id = :direct_user1_domain_id,
                            direct_user1_mail_address = :direct_user1_mail_address,
                            direct_user2_domain_id = :direct_user2_domain_id,
                            direct_user2_mail_address = :direct_user2_mail_address,
                            direct_user3_domain_id = :direct_user3_domain_id,
                            direct_user3_mail_address = :direct_user3_mail_address,
                            direct_user4_domain_id = :direct_user4_domain_id,
                            direct_user4_mail_address = :direct_user4_mail_address,
                            direct_user5_domain_id = :direct_user5_domain_id,
                            direct_user5_mail_address = :direct_user5_mail_address,
                            direct_group_talk_domain_id = :direct_group_talk_domain_id,
                            direct_group_talk_id = :direct_group_talk_id,
                            sys_update_term = :sys_update_term,
                            sys_update_user = :sys_update_user,
                            sys_update_time = :sys_update_time
                          FROM val WHERE mst_direct_user.user_id = val.user_id RETURNING mst_direct_user.user_id
                        )
                        INSERT INTO mst_direct_user SELECT * FROM val WHERE user_id NOT IN (SELECT user_id FROM upd)";

                        // Any database error, including a mismatch between the value list and the
                        // table's columns, is raised here and handled by the catch below.
                        cmd.ExecuteNonQuery();

                        // The commit is reached only after the statement has run without error, so
                        // the update and the insert branch become visible together.
                        trn.Commit();
                    }
                    catch (Exception)
                    {
                        // Rolling back before rethrowing leaves mst_direct_user unchanged, and
                        // throw; passes the original exception with its stack trace to the caller.
                        trn.Rollback();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// ユーザダイレクトご利用申し込み情報を登録します
        /// ユーザの登録メールアドレスからダイレクト情報を作成します
        /// </summary>
        public void CopyUserDirectMailAddressFromUser(SystemUserDirectListModel model, string userId, string userHostName)
        {
            // The arrays hold one SQL fragment per Direct slot 1 to 5: the SET assignments for the
            // update, the column names for the insert, and the matching select expressions.
            // Unselected slots keep an empty string so the fixed {0} to {9} placeholders still
            // format.
            string[] updateDirectUser = new string[5];
            string[] insertDirectUser = new string[5];
            string[] updateDomain = new string[5];

            // DBコネクション起動
            if (cm.GetConnection().State != ConnectionState.Open) cm.GetConnection().Open();

            // トランザクション開始
            using (DbTransaction trn = cm.GetConnection().BeginTransaction())
            {
                // コマンド生成
                using (DbCommand cmd = DbFactory.CreateCommand())
                {
                    try
                    {
                        // One timestamp is shared by both statements, so every row touched in this
                        // call carries the same update time.
                        DateTime updateTime = DateTime.Now;

                        cmd.Connection = trn.Connection;
                        cmd.Parameters.Clear();
                        // The audit parameters are added once and reused by both statements below,
                        // because the same command object runs the update and then the insert.
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_term", userHostName));
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_user", userId));
                        cmd.Parameters.Add(DbFactory.CreateParameter("sys_update_time", updateTime));

                        // Example: with isCopyMailAddressDirectUser set to {false, true, false,
                        // false, false}, only i = 1 produces fragments, all naming slot 2. The
                        // array must have at least five entries.
                        for (int i = 0; i < 5; i++)
                        {
                            if (model.isCopyMailAddressDirectUser[i])
                            {
                                // Every selected slot receives the same copyDomainId. A parameter
                                // is added only for a selected slot, matching the placeholders
                                // that appear in the SQL.
                                cmd.Parameters.Add(DbFactory.CreateParameter(string.Format("direct_user{0}_domain_id", i + 1), model.copyDomainId));

                                // Each fragment ends with a comma so it can sit directly before
                                // the audit columns that always follow it in the statement. For
                                // slot 2 the update fragment reads "direct_user2_domain_id =
                                // :direct_user2_domain_id, direct_user2_mail_address =
                                // mst_user.e_mail,".
                                updateDirectUser[i] = string.Format("direct_user{0}_domain_id = :direct_user{0}_domain_id, direct_user{0}_mail_address = mst_user.e_mail,", i + 1);
                                insertDirectUser[i] = string.Format("direct_user{0}_domain_id, direct_user{0}_mail_address,", i + 1);
                                updateDomain[i] = string.Format(":direct_user{0}_domain_id, e_mail,", i + 1);
                            }
                            else
                            {
                                // If no slot is selected, all fragments are empty. The update then
                                // changes only the audit columns, and the insert creates rows
                                // holding just user_id and audit stamps.
                                updateDirectUser[i] = "";
                                insertDirectUser[i] = "";
                                updateDomain[i] = "";
                            }
                        }

                        // The update is not limited to one user. It rewrites the chosen slots for
                        // every existing mst_direct_user row whose mst_user has a non-empty
                        // e_mail, copying that address into each chosen slot. Users with a null or
                        // empty e_mail are left as they were.
                        cmd.CommandText = string.Format(@"
                        UPDATE mst_direct_user
                        SET
                          {0}
                          {1}
                          {2}
                          {3}
                          {4}
                          sys_update_term = :sys_update_term,
                          sys_update_user = :sys_update_user,
                          sys_update_time = :sys_update_time
                        FROM mst_user
                        WHERE mst_direct_user.user_id = mst_user.user_id
                          AND mst_user.e_mail IS NOT NULL
                          AND LENGTH(mst_user.e_mail) > 0
                        ", updateDirectUser[0], updateDirectUser[1], updateDirectUser[2], updateDirectUser[3], updateDirectUser[4]);

                        // The update reaches only rows that already exist. The insert below covers
                        // the remaining users, and its NOT EXISTS test keeps it away from rows
                        // that already exist.
                        cmd.ExecuteNonQuery();

                        // A row is inserted for each user with a non-empty e_mail and no
                        // mst_direct_user row yet, with the registration and update stamps set
                        // from the same parameters. Fragments {0} to {4} name the columns and {5}
                        // to {9} give the values in the same slot order, so column and value stay
                        // paired.
                        cmd.CommandText = string.Format(@"
                        INSERT INTO mst_direct_user(
                          user_id,
                          {0}
                          {1}
                          {2}
                          {3}
                          {4}
                          sys_regist_term,
                          sys_regist_user,
                          sys_regist_time,
                          sys_update_term,
                          sys_update_user,
                          sys_update_time)
                        SELECT
                          user_id,
                          {5}
                          {6}
                          {7}
                          {8}
                          {9}
                          :sys_update_term,
                          :sys_update_user,
                          :sys_update_time,
                          :sys_update_term,
                          :sys_update_user,
                          :sys_update_time
                        FROM mst_user
                        WHERE e_mail IS NOT NULL
                          AND LENGTH(e_mail) > 0
                          AND NOT EXISTS(
                            SELECT user_id FROM mst_direct_user
                            WHERE user_id = mst_user.user_id
                          )
                    ", insertDirectUser[0], insertDirectUser[1], insertDirectUser[2], insertDirectUser[3], insertDirectUser[4], updateDomain[0], updateDomain[1], updateDomain[2], updateDomain[3], updateDomain[4]);

                        // Both statements run under one transaction: either existing rows are
                        // updated and missing ones inserted, or after a failure neither change
                        // remains.
                        cmd.ExecuteNonQuery();

                        trn.Commit();
                    }
                    catch (Exception)
                    {
                        // The rollback undoes the update as well when the insert fails, and the
                        // exception is passed on unchanged.
                        trn.Rollback();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Direct上ユーザ取得処理から処理から抜き出し
        /// </summary>
        public List<Dictionary<string, string>> SearchDirectUser(string domainId, string userName, string email)
        {
            // 取得件数
            int getLimitCount = 20;
            // DirectAPIでのオフセット加算値
            int offsetCount = 0;
            // 格納用Dictionary
            List<Dictionary<string, string>> members = new List<Dictionary<string, string>>();

            // DirectのAPIにアクセスしアクセストークンを取得
            string accessToken = GetDirectAccessToken();

            // アクセストークンが取得取得できなかった場合は処理を行わない
            if (!String.IsNullOrEmpty(accessToken))
            {
                // 無限ループ。途中の処理で抜ける
                while (true)
                {
                    // 所属情報
                    List<Dictionary<string, string>> getMembers = DirectApiManager.GetMembers(accessToken, domainId, getLimitCount, offsetCount);

                    // 1件以上あったら、members に追加
                    if (getMembers.Count() > 0)
                    {
                        // Pages are appended in the order the API returns them, so members keeps
                        // the API's ordering across pages.
                        members.AddRange(getMembers);
                    }

                    /// 1. 検索結果数が20件に満たない場合はループを抜ける
                    /// 2. 超えた場合は20件単位で取得件数を加算し、先にすすめる
                    /// 1かつ2なので、検索結果数が20または20の倍数の件数の場合は最後に空の結果が返却される
                    if (getMembers.Count() < getLimitCount)
                    {
                        // A short page ends the loop. With 45 members, the calls at offsets 0, 20
                        // and 40 return 20, 20 and 5 entries, and the third call stops the loop.
                        // With exactly 40, the call at offset 40 returns 0 and stops it.
                        break;
                    }
                    // The offset moves past the page just read, so the next call asks for the
                    // following entries.
                    offsetCount = offsetCount + 20;
                }
            }

            // Filtering happens only after all pages are collected, because the API call receives
            // only the domain. When no token was obtained, members is still empty and is returned
            // as is.
            if (members.Count() > 0)
            {
                // ユーザ名で絞り込み
                if (!String.IsNullOrEmpty(userName))
                {
                    // Contains is a case-sensitive ordinal substring match, so "Tan" matches
                    // "Tanaka" but "tan" does not. Every member dictionary must have a "name" key.
                    members = members.Where(r => r["name"].Contains(userName)).ToList();
                }
                // メールアドレスで絞り込み
                if (!String.IsNullOrEmpty(email))
                {
                    // This filter is applied after the name filter, so when both are given both
                    // must match. Each member dictionary must have an "email" key.
                    members = members.Where(r => r["email"].Contains(email)).ToList();
                }
            }
            // The result is never null: with no token or no matches it is an empty list.
            return members;
        }

        /// <summary>
        /// データ出力デフォルト初期化
        /// </summary>
        public void MakeDataOutputModel(SystemDataOutputModel model)
        {
            try
            {
                //データ出力区分
                List<SelectListExItem> lstDataOutputType = new List<SelectListExItem>();
                // The output-type choices come from SelectListData rather than being fixed here.
                SelectListData objSelectListData = new SelectListData();
                // 選択リストを作成する
                lstDataOutputType = objSelectListData.GetList(SelectListData.TargetOfSystem.DATA_OUTPUT_TYPE, false);
                // The incoming DataOutputType is passed as the selected value, so the chosen type
                // stays selected when the form is redrawn.
                model.DataOutputTypeList = new SelectListEx(lstDataOutputType, "Value", "Text", model.DataOutputType);

                //ファイル形式　データベースから持ってくる値ではない
                List<SelectListExItem> lstFileType = new List<SelectListExItem>();
                // The file types are fixed in code. Their values "csv" and "xml" are what
                // SelectData compares against the names of the APIBiz.FileType members.
                SelectListExItem objFileType1 = new SelectListExItem() { Value = "csv", Text = "CSV" };
                SelectListExItem objFileType2 = new SelectListExItem() { Value = "xml", Text = "XML" };

                // Each of the five known output types offers both formats and resets model.type to
                // "csv". For any other DataOutputType the list stays empty and model.type keeps
                // its incoming value.
                if (model.DataOutputType == (int)SelectListData.DATA_OUTPUT_TYPE.OutputUser)
                {
                    lstFileType.Add(objFileType1);
                    lstFileType.Add(objFileType2);
                    model.type = "csv";
                }
                else if (model.DataOutputType == (int)SelectListData.DATA_OUTPUT_TYPE.OutputGroup)
                {
                    lstFileType.Add(objFileType1);
                    lstFileType.Add(objFileType2);
                    model.type = "csv";
                }
                else if (model.DataOutputType == (int)SelectListData.DATA_OUTPUT_TYPE.OutputGroupAffiliation)
                {
                    lstFileType.Add(objFileType1);
                    lstFileType.Add(objFileType2);
                    model.type = "csv";
                }
                else if (model.DataOutputType == (int)SelectListData.DATA_OUTPUT_TYPE.OutputTerminal)
                {
                    lstFileType.Add(objFileType1);
                    lstFileType.Add(objFileType2);
                    model.type = "csv";
                }
                else if (model.DataOutputType == (int)SelectListData.DATA_OUTPUT_TYPE.OutputUserMeId)
                {
                    lstFileType.Add(objFileType1);
                    lstFileType.Add(objFileType2);
                    model.type = "csv";
                }
                // The list is built after model.type is set, so the csv entry is the selected one
                // for a known output type.
                model.FileTypeList = new SelectListEx(lstFileType, "Value", "Text", model.type);

                //文字列コード　データベースから持ってくる値ではない
                List<SelectListExItem> lstStrType = new List<SelectListExItem>();
                // The encoding values are Windows code page numbers, 932 for Shift_JIS and 65001
                // for UTF-8. SelectData matches model.encoding against exactly these strings.
                SelectListExItem objStrType1 = new SelectListExItem() { Value = "932", Text = "shift_jis" };
                SelectListExItem objStrType2 = new SelectListExItem() { Value = "65001", Text = "utf-8" };
                lstStrType.Add(objStrType1);
                lstStrType.Add(objStrType2);
                //文字列コードのdefaultをshift_jisにしたいので下のようにしました
                model.encoding = "shift_jis";
                model.EncodingList = new SelectListEx(lstStrType, "Value", "Text", model.encoding);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// データ出力検索
        /// </summary>
        public byte[] SelectData(SystemDataOutputModel model, string name, HttpSessionStateBase session, HttpContextBase httpContextBase)
        {
            try
            {
                object Obj = null;
                string encodeText = string.Empty;
                XElement xmlText = null;
                // The user id is resolved from the login name, and the user info built with the
                // session's locale goes into the ConMasHttpContext that every Biz list call below
                // receives.
                Wellarix.BrilaTra.Auth.UserInfo objUserInfo = Common.GetUserInfo(Common.GetUserID(name), Common.getLocal(session));
                // The HttpApplication is taken from the context's services, and its Context is
                // what the ConMasHttpContext wraps.
                HttpApplication httpApplication = httpContextBase.GetService(typeof(HttpApplication)) as HttpApplication;
                ConMasHttpContext objConMasHttpContext = new ConMasHttpContext(httpApplication.Context, objUserInfo);

                // DBコネクション起動
                if (cm.GetConnection().State != ConnectionState.Open)
                {
                    // The shared connection is opened here before any Biz object receives cm, so
                    // their queries run on an open connection.
                    cm.GetConnection().Open();
                }

                //ユーザー情報
                if (model.DataOutputType == (int)SelectListData.DATA_OUTPUT_TYPE.OutputUser)
                {
                    // Each branch creates the Biz for the chosen output type, hands it the shared
                    // connection manager through Initialize, then calls GetList and stores the
                    // result in Obj. For an unknown DataOutputType, Obj stays null.
                    UserBiz objUserBiz = new UserBiz();
                    objUserBiz.Initialize(cm);
                    Obj = objUserBiz.GetList(objConMasHttpContext);
                }
                //グループ情報
                else if (model.DataOutputType == (int)SelectListData.DATA_OUTPUT_TYPE.OutputGroup)
                {
                    GroupBiz objGroupBiz = new GroupBiz();
                    objGroupBiz.Initialize(cm);
                    Obj = objGroupBiz.GetList(objConMasHttpContext);
                }
                //所属情報
                else if (model.DataOutputType == (int)SelectListData.DATA_OUTPUT_TYPE.OutputGroupAffiliation)
                {
                    GroupAffiliationBiz objGroupAffiliationBiz = new GroupAffiliationBiz();
                    objGroupAffiliationBiz.Initialize(cm);
                    Obj = objGroupAffiliationBiz.GetList(objConMasHttpContext);
                }
                //端末情報
                else if (model.DataOutputType == (int)SelectListData.DATA_OUTPUT_TYPE.OutputTerminal)
                {
                    TerminalBIz objTerminalBiz = new TerminalBIz();
                    objTerminalBiz.Initialize(cm);
                    Obj = objTerminalBiz.GetList(objConMasHttpContext);
                }
                //MeId（DM）情報
                else if (model.DataOutputType == (int)SelectListData.DATA_OUTPUT_TYPE.OutputUserMeId)
                {
                    MeIdBiz objMeIdBiz = new MeIdBiz();
                    objMeIdBiz.Initialize(cm);
                    Obj = objMeIdBiz.GetList(objConMasHttpContext);
                }

                //XML出力
                if (model.type == APIBiz.FileType.xml.ToString())
                {
                    // byteに変換して返す
                    xmlText = (XElement)Obj;
                    // For XML, Obj must be an XElement. Its text is encoded as UTF-8 whatever
                    // model.encoding holds.
                    return System.Text.Encoding.GetEncoding((int)EncodingType.UTF8).GetBytes(xmlText.ToString());
                }
                //CSV出力
                else if(model.type == APIBiz.FileType.csv.ToString())
                {
                    // For CSV, the Biz result is used through ToString, and the text is then
                    // encoded with the code page chosen in the encoding list.
                    encodeText = Obj.ToString();

                    //Shift_JIS
                    if (model.encoding == "932")
                    {
                        // The value "932" gives Shift_JIS bytes, and "65001" below gives UTF-8
                        // bytes.
                        return System.Text.Encoding.GetEncoding((int)EncodingType.SHIFT_JIS).GetBytes(encodeText);
                    }
                    //UTF-8
                    else if (model.encoding == "65001")
                    {
                        return System.Text.Encoding.GetEncoding((int)EncodingType.UTF8).GetBytes(encodeText);
                    }
                }
                // null is returned when model.type is neither "xml" nor "csv", or when a CSV
                // request carries an encoding other than "932" or "65001".
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Direct上グループトーク取得処理から処理から抜き出し
        /// </summary>
        public List<Dictionary<string, string>> SearchDirectGroupTalk(string domainId, string talkName)
        {
            // DirectのAPIにアクセスしアクセストークンを取得
            string accessToken = GetDirectAccessToken();

            // アクセストークンが取得取得できなかった場合は処理を行わない
            if (!String.IsNullOrEmpty(accessToken))
            {
                // グループトーク情報
                List<Dictionary<string, string>> groupTalks = DirectApiManager.GetGroupTalks(accessToken, domainId);

                // Unlike the member search, group talks are fetched in a single call with no
                // offset or paging, and the name filter runs afterwards.
                if (groupTalks.Count() > 0)
                {
                    // トーク名で絞り込み
                    if (!String.IsNullOrEmpty(talkName))
                    {
                        // This is a case-sensitive ordinal substring match. Every group-talk
                        // dictionary must have a "name" key.
                        groupTalks = groupTalks.Where(r => r["name"].Contains(talkName)).ToList();
                    }
                }
                return groupTalks;
            }
            else
            {
                // Without an access token no API call is made and an empty list is returned, so
                // this path never yields null.
                return new List<Dictionary<string, string>>();
            }
        }

        public List<mst_common> SelectCom(SystemComIndexModel model, bool isFreeDrawOnly = false)
        {
            // Passing -1 keeps the model's COM_KEY filter without restricting COM_ID.
            return SelectCom(-1, model, isFreeDrawOnly);
        }

        /// <summary>
        /// 共通設定テーブル参照
        /// </summary>
        public List<mst_common> SelectCom(int comId = -1, bool isFreeDrawOnly = false)
        {
            // Passing a null model leaves only the comId, hidden-key and free-draw filters. With
            // comId -1, every row not hidden is returned.
            return SelectCom(comId, null, isFreeDrawOnly);
        }

        /// <summary>
        /// The query is built from optional filters and each row is mapped to mst_common. -1 for
        /// comId and null for model each mean no filter on that field.
        /// </summary>
        public List<mst_common> SelectCom(int comId = -1, SystemComIndexModel model = null, bool isFreeDrawOnly = false)
        {
            using (DbCommand dbcCommand = DbFactory.CreateCommand())
            {
                dbcCommand.Connection = cm.GetConnection();
                dbcCommand.Parameters.Clear();
                string sWhere = string.Empty;
                // Each filter is appended with AND after the fixed COM_KEY IS NOT NULL condition,
                // so every added filter only narrows the result.
                if (comId != -1)
                {
                    sWhere += " AND COM_ID = :COM_ID";
                    dbcCommand.Parameters.Add(DbFactory.CreateParameter("COM_ID", comId));
                }
                if (model != null)
                {
                    // An empty com_key and the value "-1" both mean no key filter, so a "-1"
                    // choice in the model returns every key.
                    if (!string.IsNullOrEmpty(model.com_key)
                        && model.com_key != "-1")
                    {
                        sWhere += " AND COM_KEY = :COM_KEY";
                        dbcCommand.Parameters.Add(DbFactory.CreateParameter("COM_KEY", model.com_key));
                    }
                }
                // The hidden entries exclude settings from every result. An entry with only Key
                // drops every row with that COM_KEY, one with only Name drops every row with that
                // COM_NAME, and one with both drops only rows matching both. Entries with neither
                // are skipped.
                foreach (var hiddenKeyName in SystemComIndexModel.HiddenKeyNames)
                {
                    if (string.IsNullOrEmpty(hiddenKeyName.Key) && string.IsNullOrEmpty(hiddenKeyName.Name))
                    {
                        continue;
                    }
                    if (string.IsNullOrEmpty(hiddenKeyName.Name))
                        sWhere += " AND COM_KEY <> '" + hiddenKeyName.Key + "'";
                    else if (string.IsNullOrEmpty(hiddenKeyName.Key))
                        sWhere += " AND COM_NAME <> '" + hiddenKeyName.Name + "'";
                    else sWhere += " AND NOT (COM_KEY = '" + hiddenKeyName.Key + "' AND COM_NAME = '" + hiddenKeyName.Name + "')";
                }
                if (isFreeDrawOnly)
                {
                    // Example: three FreeDrawOnlyKeys produce " AND COM_KEY IN
                    // (:FD_ONLY_KEY_0,:FD_ONLY_KEY_1,:FD_ONLY_KEY_2)", and the loop below binds
                    // each key to the parameter with the same index.
                    sWhere += " AND COM_KEY IN (" + string.Join(",", SystemComIndexModel.FreeDrawOnlyKeys.Select((key, index) => string.Format(":FD_ONLY_KEY_{0}", index))) + ")";
                    foreach (var keyIndex in SystemComIndexModel.FreeDrawOnlyKeys.Select((name, index) => new { name, index }))
                    {
                        dbcCommand.Parameters.Add(DbFactory.CreateParameter(string.Format(":FD_ONLY_KEY_{0}", keyIndex.index), keyIndex.name));
                    }
                }
                // Ordering by COM_KEY then COM_INDEX keeps the entries of one key together and in
                // index order.
                dbcCommand.CommandText = @"SELECT * FROM " +
                                                @" MST_COMMON WHERE COM_KEY IS NOT NULL" + sWhere + @" ORDER BY COM_KEY         ,COM_INDEX";
                List<mst_common> lstComMst = new List<mst_common>();
                using (DataTable dt = CommandUtility.GetDataSet(dbcCommand).Tables[0])
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        mst_common comMst = new mst_common();
                        // COM_ID, COM_INDEX and both audit times are parsed from their string
                        // form, so these columns must hold values that parse.
                        comMst.com_id = Int32.Parse(row["COM_ID"].ToString());
                        comMst.com_key = row["COM_KEY"].ToString();
                        comMst.com_index = int.Parse(row["COM_INDEX"].ToString());
                        comMst.com_name = row["COM_NAME"].ToString();
                        comMst.com_value = row["COM_VALUE"].ToString();
                        comMst.sys_regist_term = row["SYS_REGIST_TERM"].ToString();
                        comMst.sys_regist_user = row["SYS_REGIST_USER"].ToString();
                        comMst.sys_regist_time = DateTime.Parse(row["SYS_REGIST_TIME"].ToString());
                        comMst.sys_update_term = row["SYS_UPDATE_TERM"].ToString();
                        comMst.sys_update_user = row["SYS_UPDATE_USER"].ToString();
                        comMst.sys_update_time = DateTime.Parse(row["SYS_UPDATE_TIME"].ToString());
                        comMst.com_locale = row["COM_LOCALE"].ToString();
                        // Only the OUTPUT_SETTING / BASE_FOLDER row is adjusted. On the cloud
                        // platform its path is shortened by ClipCloudBaseFolderPath. Otherwise, a
                        // non-empty CLOUD_SETTING / OUTPUT_FIXED_PATH is recorded on the object
                        // and removed from the value.
                        if (comMst.com_key == "OUTPUT_SETTING" && comMst.com_name == "BASE_FOLDER")
                        {
                            //データ出力先初期値のクラウド対応
                            if (ConMasUtility.GetIReporterPlatform() == ConMasUtility.iReporterPlatform.Cloud)
                            {
                                //for cloud system, remove first directory in path.
                                comMst.com_value = ConMasUtility.ClipCloudBaseFolderPath(comMst.com_value);
                            }
                            else
                            {
                                // The fixed path is read through cm with an empty-string default,
                                // and an empty result leaves the row unchanged.
                                string outputFixedPath = ConMasUtility.GetMstCommonValue(cm, "CLOUD_SETTING", "OUTPUT_FIXED_PATH", string.Empty);
                                if (!string.IsNullOrEmpty(outputFixedPath))
                                {
                                    comMst.IsCloudOutputSetting = true;
                                    comMst.CloudOutputFixedPathSetting = outputFixedPath;
                                    // Replace removes every occurrence, not only a leading one.
                                    // For example, the fixed path "/share/" and the stored value
                                    // "/share/out" give "out".
                                    comMst.com_value = comMst.com_value.Replace(comMst.CloudOutputFixedPathSetting, string.Empty);
                                }
                            }
                        }
                        lstComMst.Add(comMst);
                    }
                }
                // When no rows match the filters, the list is returned empty.
                return lstComMst;
            }
        }
    }
}
