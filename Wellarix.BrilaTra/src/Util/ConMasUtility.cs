/*
 * Keeps the copy-link lists in report XML consistent when sheets are copied or deleted, and runs a
 * set of parameterised database lookups for sequences, group roles, terminals, approval rights and
 * cluster history. It also derives per-user password keys, encrypts or decrypts passwords
 * according to a common setting, and builds custom URL-scheme strings that carry an encrypted
 * user/password parameter. Methods that take a DbCommand overwrite its CommandText and clear its
 * parameters before binding their own, so a command keeps no query state from an earlier call. The
 * XML method edits the passed element in place, and the history queries differ mainly in their
 * filters.
 */
using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.Common;
using Wellarix.Standard.Db;
using Wellarix.Standard.Util;
using Ionic.Zip;
using log4net;
using log4net.Core;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Wellarix.BrilaTra.Util
{
    public partial class ConMasUtility : IConMasUtility
    {
        /// <summary>
        /// Edits the report XML in place. For each added sheet, links that point at its source
        /// sheet are duplicated so they also point at the copy. For each deleted sheet, links to it
        /// are removed. Example: sheet 3 is a copy of sheet 1, and sheet 2 has a cluster whose
        /// copyElementName list targets sheet 1. After the call, sheet 2's list also targets sheet
        /// 3, and sheet 3's own lists keep only targets inside sheet 3. Sheets are matched by
        /// comparing the sheetNo text with the number's ToString form.
        /// </summary>
        public void AddCopySheetCabon(XElement xReportXml, List<int> copySheetIdList, List<int> deleteSheetNoList, string copyElementName)
        {
            // A null or empty copy list skips the whole copy phase, but the delete phase below
            // still runs.
            if (copySheetIdList != null && copySheetIdList.Count > 0)
            {
                //追加シート複写元クラスターから、複写先にシート情報を編集する
                foreach (int addSheetNo in copySheetIdList)
                {
                    // First throws InvalidOperationException when no sheet carries this sheetNo,
                    // so every number in copySheetIdList must already exist as a sheet in the XML.
                    XElement addSheetXElement = xReportXml.Element("top").
                                                Element("sheets").
                                                Elements("sheet").Where(child => child.Element("sheetNo").Value == addSheetNo.ToString()).First();
                    //追加シートの複写元シート番号
                    string orgSheetNo = addSheetXElement.Element("sheetNoOrg").Value;

                    //シートごと
                    foreach (XElement sheetElement in xReportXml.Element("top").
                                                Element("sheets").
                                                Elements("sheet").Where(child => child.Element("sheetNo").Value != orgSheetNo && child.Element("sheetNo").Value != addSheetNo.ToString()))
                    {
                        //指定したシート番号のクラスターごと
                        if (sheetElement.Element("clusters") != null && sheetElement.Element("clusters").Element("cluster") != null)
                        {
                            // Element returns only the first targetCluster, so a cluster is
                            // handled only when its first targetCluster has a sheetNo, even if
                            // later ones do.
                            foreach (XElement clusterElement in sheetElement.Element("clusters").Elements("cluster").Where(child => child.Element(copyElementName) != null
                                                                                        && child.Element(copyElementName).Element("targetCluster") != null
                                                    && child.Element(copyElementName).Element("targetCluster").Element("sheetNo") != null))
                            {
                                //同じシート番号があった場合
                                foreach (XElement targetClusterElement in clusterElement.Element(copyElementName).
                                                    Elements("targetCluster").Where(child => child.Element("sheetNo") != null && child.Element("sheetNo").Value == orgSheetNo))
                                {
                                    //複製して書き換える
                                    XElement copyAddSheetTargetClusterElement = new XElement(targetClusterElement);
                                    // The change is made on a clone, so the link to the source
                                    // sheet stays and a second link to the added sheet is appended
                                    // beside it.
                                    copyAddSheetTargetClusterElement.Element("sheetNo").Value = addSheetNo.ToString();
                                    //保存
                                    clusterElement.Element(copyElementName).Add(new XElement(copyAddSheetTargetClusterElement));
                                }
                            }
                        }
                    }

                    //クラスターの複製に伴い、追加したシートのクラスター複写元クラスターからシート情報を編集する
                    if (addSheetXElement.Element("clusters") != null && addSheetXElement.Element("clusters").Element("cluster") != null)
                    {
                        //指定したシート番号のクラスターごと
                        foreach (XElement clusterElement in addSheetXElement.Element("clusters").Elements("cluster").Where(child => child.Element(copyElementName) != null
                                                                                    && child.Element(copyElementName).Element("targetCluster") != null
                                                && child.Element(copyElementName).Element("targetCluster").Element("sheetNo") != null))
                        {
                            //rep_sheet_ptrns以外
                            foreach (XElement targetClusterElement in clusterElement.Element(copyElementName).
                                                Elements("targetCluster").Where(child => child.Element("sheetNo") != null && child.Element("sheetNo").Value == orgSheetNo))
                            {
                                // Links are renumbered before the removal step below runs.
                                // Otherwise the copy's links back to its source sheet would be
                                // deleted instead of being redirected to the copy itself.
                                targetClusterElement.Element("sheetNo").Value = addSheetNo.ToString();
                            }
                        }
                        //不要な地点情報を削除する
                        //指定したシート番号のクラスターごと
                        foreach (XElement clusterElement in addSheetXElement.Element("clusters").Elements("cluster").Where(child => child.Element(copyElementName) != null
                                                                                    && child.Element(copyElementName).Element("targetCluster") != null
                                                && child.Element(copyElementName).Element("targetCluster").Element("sheetNo") != null))
                        {
                            // After renumbering, any target that still names another sheet is
                            // dropped. In the example, links from sheet 3 to sheet 2 disappear and
                            // links to sheet 3 stay. Targets without a sheetNo are left in place.
                            clusterElement.Element(copyElementName).Elements("targetCluster").Where(child => child.Element("sheetNo") != null && child.Element("sheetNo").Value != addSheetNo.ToString()).Remove();
                        }
                    }
                }

            }

            // The delete phase runs after the copy phase, so links just added for a copy are also
            // removed if that sheet number is in the delete list.
            if (deleteSheetNoList != null && deleteSheetNoList.Count > 0)
            {
                //削除シートのシート番号
                foreach (int delSheetNo in deleteSheetNoList)
                {
                    //シートごと
                    foreach (XElement sheetElement in xReportXml.Element("top").
                                                Element("sheets").Elements("sheet"))
                    {
                        // Sheets without a clusters element are skipped. A clusters element with
                        // no cluster children yields an empty loop.
                        if (sheetElement.Element("clusters") == null) continue;
                        //指定したシート番号のクラスターごと
                        foreach (XElement clusterElement in sheetElement.Element("clusters").Elements("cluster").Where(child => child.Element(copyElementName) != null
                                                                                    && child.Element(copyElementName).Element("targetCluster") != null
                                                && child.Element(copyElementName).Element("targetCluster").Element("sheetNo") != null))
                        {
                            //rep_sheet_ptrns以外
                            clusterElement.Element(copyElementName).Elements("targetCluster").Where(child => child.Element("sheetNo") != null && child.Element("sheetNo").Value == delSheetNo.ToString()).Remove();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// SEQUENCE取得
        /// </summary>
        /// <param name="sequenceName">シーケンス名</param>
        /// <param name="sequenceType">SEQUENCE区分(Current：カレント Next：ネクスト)</param>
        /// <param name="command">DbCommand</param>
        /// <returns>SEQUENCE</returns>
        public int GetSequence(string sequenceName, SequenceFunctionType sequenceType, DbCommand command)
        {
            int iRet = 0;

            //コネクションをセットする
            command.Connection = connectionManager.GetConnection();

            //使用する関数をセットする
            string functionType = "currval";
            // Any sequenceType other than Next uses currval. In PostgreSQL, currval fails unless
            // nextval has already been called for that sequence in the same session.
            if (sequenceType == SequenceFunctionType.Next) functionType = "nextval";

            //クエリの作成
            command.Parameters.Clear();
            // Only the function name is formatted into the SQL, and it is always one of the two
            // literals above. The sequence name is bound as a parameter and cast to regclass, so
            // it must name an existing sequence.
            command.CommandText = string.Format("SELECT {0}(CAST(:sequence_name AS regclass));", functionType);
            command.Parameters.Add(DbFactory.CreateParameter("sequence_name", sequenceName));

            //DataSet取得クエリの実行
            using (DataSet ds = CommandUtility.GetDataSet(command))
            {
                // Reads the first column of the first row. int.Parse throws if the sequence value
                // exceeds the int range.
                iRet = int.Parse(ds.Tables[0].Rows[0][0].ToString());
            }

            // The command's Connection is left set to the manager's connection and its CommandText
            // holds the sequence query after return.
            return iRet;
        }


        /// <summary>
        /// 複写シートを含むかどうかチェックを行います。
        /// </summary>
        /// <param name="xSrcReport">帳票情報XML</param>
        /// <returns></returns>
        public static bool IsSheetCopy(XElement xSrcReport)
        {
            bool ret = false;

            // Requires top and sheets elements to exist. A report with no sheet elements returns
            // false.
            foreach (XElement sheetElement in xSrcReport.Element("top").Element("sheets").Elements("sheet"))
            {
                // A sheet counts as a copy only when it has sheetNoOrg and that differs from its
                // own sheetNo. Such a sheet must also carry sheetNo. The loop stops at the first
                // match.
                if (sheetElement.Element("sheetNoOrg") != null && sheetElement.Element("sheetNoOrg").Value != sheetElement.Element("sheetNo").Value)
                {
                    ret = true;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// ファイルパスからファイル名を取得します。
        /// </summary>
        /// <param name="path">ファイルパス</param>
        /// <returns>ファイル名</returns>
        public static string GetNameFromFilePath(string path)
        {
            string retFileName = string.Empty;

            //引数がなければ そのまま返す
            if (string.IsNullOrEmpty(path)) return retFileName;

            // Null or empty input returns an empty string. Otherwise the last path segment is
            // returned, so "dir\\file.txt" gives "file.txt".
            return System.IO.Path.GetFileName(path);
        }

        /// <summary>
        ///  Wellarix.BrilaTra.Common.LabelInfoの一覧を取得します。
        /// </summary>
        /// <param name="value">値1,値2,アイコン1;値3,アイコン2</param>
        /// <returns>Wellarix.BrilaTra.Common.LabelInfoの一覧</returns>
        public static List<LabelInfo> SplitLabel(string value)
        {
            //戻り値を、初期化
            if (string.IsNullOrEmpty(value)) return null;

            //可変長配列の初期化
            List<LabelInfo> retList = new List<LabelInfo>();

            //attsLabelの文字数分、ループを回し、次のLineから測定を行う。
            List<string> split = value.Split(';').ToList();
            //各ラベルの値
            foreach (string labelText in split)
            {
                // Only ';' separates entries, so commas stay inside a label name. Each piece gets
                // its own LabelInfo and defaults to icon 1. Null or empty input returns null
                // rather than an empty list.
                LabelInfo labelInfo = new LabelInfo();
                int iconId = 1; //シートのアイコン
                string labelName = string.Empty; //シートのラベル名

                //アイコンIDの仕分け
                if (labelText.StartsWith("[icon="))
                {
                    // Trace for "[icon=3]Pump": EqualIndex is 6 and LastIndex is 7, so labelName
                    // is "Pump" and iconIdString is "3", which gives icon 3.
                    try
                    {
                        //"="の次の文字
                        int EqualIndex = labelText.IndexOf('=') + 1;

                        //"]"の文字
                        int LastIndex = labelText.IndexOf(']');

                        //ラベル名
                        labelName = labelText.Substring(LastIndex + 1, labelText.Length - (LastIndex + 1));

                        //アイコンID
                        string iconIdString = labelText.Substring(EqualIndex, LastIndex - EqualIndex);

                        //アイコンIDの文字から、int型に変更し、値を格納する。
                        //範囲外の場合は、1を指定する。
                        if (!int.TryParse(iconIdString, out iconId))
                        {
                            // On a failed parse, TryParse sets iconId to 0, so the range check
                            // below resets it to 1.
                            Global.logger.Debug("iconId Paese Error.");
                        }

                        // Valid icons are 1 to 10 inclusive. For example, "[icon=12]X" keeps the
                        // label "X" with icon 1.
                        if (iconId < 1 || iconId > 10)
                        {
                            Global.logger.Debug("iconId Out of Range.");
                            iconId = 1;
                        }
                    }
                    catch (Exception e)
                    {
                        // Without a ']', LastIndex is -1. labelName has already become the whole
                        // piece, and the id Substring then throws, so the entry keeps the full
                        // text with icon 1.
                        Global.logger.Debug(e.ToString());
                    }
                }
                else
                {
                    // Pieces without the icon prefix become the label text unchanged, with icon 1.
                    labelName = labelText;
                }

                // Empty pieces, such as those from ";;" or "[icon=2]" with nothing after it,
                // produce no entry. The returned list can therefore be empty but not null.
                if (labelName.Length > 0)
                {
                    labelInfo.LabelIconId = iconId;
                    labelInfo.LabelName = labelName;

                    retList.Add(labelInfo);
                }
            }

            return retList;
        }

        /// <summary>
        /// ユーザーのロールの指定データを取得する
        /// </summary>
        /// <returns>データセットのテーブル</returns>
        public static DataTable GetGroupRole(ConnectionManager cm, string userId)
        {
            //Commandの作成
            DbCommand command = DbFactory.CreateCommand();
            // The command is created here and bound to the manager's connection, which the caller
            // owns.
            command.Connection = cm.GetConnection();

            //SQL文を作成
            StringBuilder sbSql = new StringBuilder();

            sbSql.Clear();
            sbSql.Append(" SELECT");
            sbSql.Append("  MAX(role_library_read) AS role_library_read");
            sbSql.Append(" ,MAX(role_library_update) AS role_library_update");
            sbSql.Append(" ,MAX(role_library_create) AS role_library_create");
            sbSql.Append(" ,MAX(role_library_delete) AS role_library_delete");
            sbSql.Append(" ,MAX(role_custom_table_read) AS role_custom_table_read");
            sbSql.Append(" ,MAX(role_custom_table_update) AS role_custom_table_update");
            sbSql.Append(" ,MAX(role_def_approve) AS role_def_approve");
            sbSql.Append(" ,MAX(role_api_execute) AS role_api_execute");
            sbSql.Append(" FROM");
            sbSql.Append("  mst_group");
            sbSql.Append(" WHERE");
            // Each role column is the MAX over all groups the user belongs to, so a right granted
            // by any one group wins. An aggregate without GROUP BY returns one row even when the
            // user has no groups, with null values.
            sbSql.Append("       group_id IN (SELECT group_id FROM mst_group_affiation WHERE user_id = :user_id)");

            //クエリを設定
            command.CommandText = sbSql.ToString();
            //パラメータを作成
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));

            //辞書セット取得SQLを実行
            return CommandUtility.GetDataSet(command).Tables[0];
        }

        /// <summary>
        /// クエリのhistory_ptrn LIKE '%xxx%(:history_ptrn)%'　で使用できる文字列に変換
        /// </summary>
        /// <param name="src">変換対象の文字列</param>
        /// <returns>変換済みの文字列</returns>
        public static String EscapeLikeString(string src, bool IsExactMatchSearch = false)
        {
            // '%'は検索時のキーワード。'_'は1文字とマッチみたいな意味があるので、
            // 検索に含みたい場合はエスケープ対象。

            // エスケープ文字自体もエスケープしておく。
            src = src.Replace("\\", "\\\\");

            // Backslashes are doubled first. If this ran after the % and _ replacements, their
            // escape backslashes would be doubled too. Backslash is PostgreSQL's default LIKE
            // escape.
            src = src.Replace("%", "\\%");
            src = src.Replace("_", "\\_");

            // For a substring search, "5%_x" becomes "%5\%\_x%". With IsExactMatchSearch only the
            // escaped text "5\%\_x" is returned. src must not be null.
            return IsExactMatchSearch ? src : "%" + src + "%";
        }


        /// <summary>
        /// 端末情報を取得します。
        /// </summary>
        /// <param name="cm">Wellarix.Standard.Db.ConnectionManagerのインスタンス</param>
        /// <param name="termId">端末ID</param>
        /// <returns>DataTable</returns>
        public static DataTable GetTerminal(ConnectionManager cm, string termId)
        {
            //Commandの作成
            DbCommand command = DbFactory.CreateCommand();
            // Returns the matching rows for term_id, or an empty table when none match.
            command.Connection = cm.GetConnection();

            //SQL文を作成
            StringBuilder sbSql = new StringBuilder();
            sbSql.Clear();
            sbSql.Append(" SELECT");
            sbSql.Append("  term_id");
            sbSql.Append(" ,term_type");
            sbSql.Append(" ,physical_id");
            sbSql.Append(" ,term_name");
            sbSql.Append(" ,term_remarks");
            sbSql.Append(" FROM");
            sbSql.Append("  mst_terminal");
            sbSql.Append(" WHERE");
            sbSql.Append("       term_id = :term_id");

            //クエリを設定
            command.CommandText = sbSql.ToString();

            //パラメータを作成
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("term_id", termId));

            //DataSetを取得
            return CommandUtility.GetDataSet(command).Tables[0];
        }

        /// <summary>
        /// 新規報告書が可能な端末かを確認します。
        /// </summary>
        /// <param name="cm">Wellarix.Standard.Db.ConnectionManagerのインスタンス</param>
        /// <param name="physicalId">端末ID</param>
        /// <returns>可能なら true、不可なら、false</returns>
        public static bool ExsistTerminalForPhysicalId(ConnectionManager cm, string physicalId)
        {
            bool ret = false;

            // The command is disposed on exit, and the connection comes from cm.
            using (DbCommand command = DbFactory.CreateCommand())
            {
                //コネクションをセットする
                command.Connection = cm.GetConnection();

                //クエリの作成
                StringBuilder sbSql = new StringBuilder();
                sbSql.Clear();
                sbSql.Append(" SELECT");
                sbSql.Append("  COUNT(1) AS terminal_count");
                sbSql.Append(" FROM");
                sbSql.Append("  mst_terminal");
                sbSql.Append(" WHERE");
                sbSql.Append("       physical_id = :physical_id");
                // A terminal counts only when it has this physical_id, the fixed term_type
                // literal, a non-empty approver, and deleted equal to 0. A null approver also
                // fails the <> test.
                sbSql.Append("   AND term_type = 'iPad'");
                sbSql.Append("   AND approver <> ''");
                sbSql.Append("   AND deleted = 0");

                command.CommandText = sbSql.ToString();

                command.Parameters.Clear();
                //各条件を設定
                command.Parameters.Add(DbFactory.CreateParameter("physical_id", physicalId));

                //クエリの実行し、DataSetを取得する
                using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
                {
                    // COUNT always returns one row, so Rows[0] exists. Any count above zero gives
                    // true.
                    if (int.Parse(dt.Rows[0][0].ToString()) > 0) ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// ユーザーパスワード暗号キーの取得
        /// </summary>
        /// <param name="userId">ユーザーID</param>
        /// <returns>ユーザーパスワード暗号キー</returns>
        public static string GetUserPassEncryptKey(string userId)
        {
            //パスワード暗号キー変換
            string encryptKey = string.Empty;
            // The per-user key is the user id wrapped in fixed markers and encrypted with
            // passEncryptKey. Different user ids therefore give different keys, and decrypting
            // needs the same userId that was used to encrypt.
            string userKey = "#*" + userId + "*#";
            encryptKey = Utility.EncryptString(userKey, passEncryptKey);

            return encryptKey;
        }


        /// <summary>
        /// ユーザーパスワードの暗号
        /// </summary>
        /// <param name="command">DbCommand</param>
        /// <param name="userId">ユーザーID</param>
        /// <param name="password">パスワード</param>
        /// <returns>ユーザーパスワード暗号文</returns>
        public static string GetUserPassEncryption(DbCommand command, string userId, string password)
        {
            //パスワードの暗号化
            string passwd = password;
            // Encryption happens only when the PASSWORD_ENCRYPTION setting reads exactly "1". Any
            // other value returns the password unchanged.
            if (GetMstCommonValue(command, "PASSWORD_ENCRYPTION", "PASSWORD_ENCRYPTION", "") == "1")
            {
                passwd = Utility.EncryptString(password, GetUserPassEncryptKey(userId));
            }

            return passwd;
        }

        /// <summary>
        /// ユーザーパスワードの暗号
        /// </summary>
        /// <param name="connectionManager">ConnectionManager</param>
        /// <param name="userId">ユーザーID</param>
        /// <param name="password">パスワード</param>
        /// <returns>ユーザーパスワード暗号文</returns>
        public static string GetUserPassEncryption(ConnectionManager connectionManager, string userId, string password)
        {
            //パスワードの暗号化
            string passwd = password;
            // Same rule as the DbCommand overload, with the setting read through the
            // ConnectionManager.
            if (GetMstCommonValue(connectionManager, "PASSWORD_ENCRYPTION", "PASSWORD_ENCRYPTION", "") == "1")
            {
                passwd = Utility.EncryptString(password, GetUserPassEncryptKey(userId));
            }

            return passwd;
        }

        /// <summary>
        /// ユーザーパスワードの復号
        /// </summary>
        /// <param name="connectionManager">ConnectionManager</param>
        /// <param name="userId">ユーザーID</param>
        /// <param name="password">パスワード</param>
        /// <returns>ユーザーパスワード平文</returns>
        public static string GetUserPassDecryption(ConnectionManager connectionManager, string userId, string password)
        {
            //パスワードの復号
            string passwd = password;
            // Decryption uses the same setting and key as encryption. A password stored under one
            // setting value is read back correctly only while that value is unchanged.
            if (GetMstCommonValue(connectionManager, "PASSWORD_ENCRYPTION", "PASSWORD_ENCRYPTION", "") == "1")
            {
                passwd = Utility.DecryptString(password, GetUserPassEncryptKey(userId));
            }

            return passwd;
        }

        /// <summary>
        /// 認証Urlパラメータ値の取得
        /// </summary>
        /// <param name="connectionManager">ConnectionManager</param>
        /// <param name="userInfo">ログイン情報</param>
        /// <returns>Urlパラメータ値(暗号化済)</returns>
        public static string GetUrlSchemeAuthParam(ConnectionManager connectionManager, Wellarix.BrilaTra.Auth.UserInfo userInfo, bool isUrlEncode = true)
        {
            string authParam;

            string userId = userInfo.UserId;
            // The stored password is first turned into plain text through GetUserPassDecryption,
            // so it is encrypted under urlSchemeKey rather than the per-user key.
            string passwd = GetUserPassDecryption(connectionManager, userInfo.UserId, userInfo.PassWd);

            authParam = Utility.EncryptString(string.Format("user={0}&pass={1}", userId, passwd), urlSchemeKey);
            if (isUrlEncode)
            {
                // URL-encoding lets the encrypted text be placed in the scheme strings built
                // below. Pass false only when the caller encodes it later.
                authParam = HttpUtility.UrlEncode(authParam);
            }
                    
            return authParam;
        }


        /// <summary>
        /// 認証Urlパラメータ値の取得
        /// </summary>
        /// <param name="userInfo">ログイン情報</param>
        /// <returns>Urlパラメータ値(暗号化済)</returns>
        public static string GetUrlSchemeAuthParam(Wellarix.BrilaTra.Auth.UserInfo userInfo, bool isUrlEncode = true)
        {

            // Unlike the overload above, this does not decrypt, so userInfo.PassWd is encrypted
            // exactly as it is held.
            string authParam = Utility.EncryptString(string.Format("user={0}&pass={1}", userInfo.UserId, userInfo.PassWd), urlSchemeKey);
            if (isUrlEncode)
            {
                authParam = HttpUtility.UrlEncode(authParam);
            }

            return authParam;
        }

        /// <summary>
        /// Url スキームスキーム
        /// </summary>
        /// <returns>Urlスキームスキーム</returns>
        public static string GetUrlScheme()
        {
            // Returns only the base scheme, with no parameters.
            return "jp.co.wellarix.ireporter";
        }

        /// <summary>
        /// Url スキームスキーム
        /// </summary>
        /// <param name="auth">認証Urlパラメータ</param>
        /// <returns>Urlスキームスキーム</returns>
        public static string GetUrlScheme(string auth)
        {
            // auth is inserted as given, so it should already be URL-encoded, as
            // GetUrlSchemeAuthParam does by default.
            return string.Format("jp.co.wellarix.ireporter:auth={0}", auth);
        }


        /// <summary>
        /// Url スキーム 報告書
        /// </summary>
        /// <param name="repId">報告書ID</param>
        /// <returns>Urlスキームスキーム</returns>
        public static string GetUrlSchemeReport(string repId)
        {
            // repId is inserted without encoding.
            return string.Format("jp.co.wellarix.ireporter.openreport:repid={0}", repId);
        }

        /// <summary>
        /// Url スキーム 報告書
        /// </summary>
        /// <param name="repId">報告書ID</param>
        /// <param name="auth">認証Urlパラメータ</param>
        /// <returns>Urlスキームスキーム</returns>
        public static string GetUrlSchemeReport(string repId, string auth)
        {
            // Joins the report id and the already-prepared auth value with '&'.
            return string.Format("jp.co.wellarix.ireporter.openreport:repid={0}&auth={1}", repId, auth);
        }

        /// <summary>
        /// Url スキーム 定義書
        /// </summary>
        /// <param name="defId">定義書ID</param>
        /// <returns>Urlスキームスキーム</returns>
        public static string GetUrlSchemeDefinition(string defId)
        {
            return string.Format("jp.co.wellarix.ireporter.createreport:defid={0}", defId);
        }

        /// <summary>
        /// Url スキーム 定義書
        /// </summary>
        /// <param name="defId">定義書ID</param>
        /// <param name="auth">認証Urlパラメータ</param>
        /// <returns>Urlスキームスキーム</returns>
        public static string GetUrlSchemeDefinition(string defId, string auth)
        {
            // Same pattern as the report variant, but using the definition id.
            return string.Format("jp.co.wellarix.ireporter.createreport:defid={0}&auth={1}", defId, auth);
        }

        /// <summary>
        /// 文書承認モードを返す
        /// </summary>
        /// <param name="connectionManager">ConnectionManager</param>
        /// <returns>false：非承認モード、true：承認モード </returns>
        public static bool IsDefinitionApproveMode(ConnectionManager connectionManager)
        {
            bool approveMode = false;

            // Approve mode is on only when DEFINITION_SETTING / APPROVE_MODE reads "1".
            if (GetMstCommonValue(connectionManager, "DEFINITION_SETTING", "APPROVE_MODE", "") == "1") approveMode = true;

            return approveMode;
        }

        /// <summary>
        /// 文書承認モードを返す
        /// </summary>
        /// <returns>false：非承認モード、true：承認モード </returns>
        public static bool IsDefinitionApproveMode()
        {
            bool approveMode = false;

            // Opens its own ConnectionManager from the "db" connection string and disposes it on
            // exit. Use this overload when no manager is at hand.
            using (ConnectionManager connectionManager = new ConnectionManager(ConfigurationManager.ConnectionStrings["db"].ConnectionString))
            {
                connectionManager.GetConnection();

                if (GetMstCommonValue(connectionManager, "DEFINITION_SETTING", "APPROVE_MODE", "") == "1") approveMode = true;
            }
            return approveMode;
        }

        /// <summary>
        /// 該当クラスタの承認ユーザー可否を判定する
        /// </summary>
        /// <param name="command">DbCommand</param>
        /// <param name="repSheetId">シート id</param>
        /// <param name="clusterId">クラスタ id</param>
        /// <param name="userId">ユーザー id</param>
        /// <returns>true：承認ユーザー可 false：承認ユーザーではない </returns>
        public static bool IsApproveUser(DbCommand command, int repSheetId, int clusterId, string userId)
        {
            // Starts as true, so a cluster with no role rows lets any user approve.
            bool approve = true;

            // ロールが設定されているかを検査
            command.CommandText = "SELECT COUNT(1) FROM rep_cluster_role rl WHERE rl.rep_sheet_id = :rep_sheet_id " +
                                  "    AND rl.cluster_id = :cluster_id";
            // The first query counts role rows for the sheet and cluster only.
            command.Parameters.Clear();
            command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", repSheetId));
            command.Parameters.Add(DbFactory.CreateParameter("cluster_id", clusterId));

            using (DataTable dt = CommandUtility.GetDataSet(command).Tables[0])
            {
                if (int.Parse(dt.Rows[0][0].ToString()) > 0)
                {
                    // ロールが設定されているので、指定されたグループにユーザーが該当しているかを検査 
                    command.CommandText = "SELECT COUNT(1) FROM rep_cluster_role rl WHERE rl.rep_sheet_id = :rep_sheet_id " +
                                          "  AND rl.cluster_id = :cluster_id " +
                                          "  AND rl.group_id IN (SELECT GROUP_ID FROM mst_group_affiation WHERE user_id = :user_id)";
                    // Parameters are not cleared here, so rep_sheet_id and cluster_id from the
                    // first query stay bound and user_id is added beside them.
                    command.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                    
                    using (DataTable dt2 = CommandUtility.GetDataSet(command).Tables[0])
                    {
                        // With roles present, the user is refused only when none of their groups
                        // is among the cluster's role groups. For example, two role rows with
                        // neither group matching gives false.
                        if (int.Parse(dt2.Rows[0][0].ToString()) == 0) approve = false;
                    }
                }
            }

            return approve;
        }

        #region クラスター修正履歴データ取得

        /// <summary>
        /// クラスター修正履歴データを取得する
        /// </summary>
        /// <param name="command"></param>
        /// <param name="repTopId"></param>
        /// <param name="isDetail"></param>
        /// <param name="isFirst"></param>
        /// <returns></returns>
        public DataTable GetClusterHistory(DbCommand command, int repTopId, bool isDetail = true, bool isFirst = false)
        {
            // -1 disables the sheet and cluster filters, so the private overload filters by report
            // only.
            return GetClusterHistory(command, repTopId, -1, -1, isDetail, isFirst);
        }

        /// <summary>
        /// クラスター修正履歴データを取得する
        /// </summary>
        /// <param name="command"></param>
        /// <param name="repSheetId"></param>
        /// <param name="clusterId"></param>
        /// <param name="isDetail"></param>
        /// <param name="isFirst"></param>
        /// <returns></returns>
        public DataTable GetClusterHistory(DbCommand command, int repSheetId, int clusterId, bool isDetail = true, bool isFirst = false)
        {
            // Passing -1 as repTopId makes the private overload filter by both sheet and cluster.
            return GetClusterHistory(command, -1, repSheetId, clusterId, isDetail, isFirst);
        }

        /// <summary>
        /// クラスター修正履歴データを取得する
        /// </summary>
        /// <param name="command"></param>
        /// <param name="repSheetId"></param>
        /// <param name="isDetail"></param>
        /// <param name="isFirst"></param>
        /// <returns></returns>
        public DataTable GetClusterHistorySheet(DbCommand command, int repSheetId, bool isDetail = true, bool isFirst = false)
        {
            // With clusterId -1, the private overload falls through to the sheet-only filter.
            return GetClusterHistory(command, -1, repSheetId, -1, isDetail, isFirst);
        }

        /// <summary>
        /// クラスター修正履歴データを取得する
        /// </summary>
        /// <param name="command"></param>
        /// <param name="repTopId"></param>
        /// <param name="repSheetId"></param>
        /// <param name="clusterId"></param>
        /// <param name="isDetail"></param>
        /// <param name="isFirst"></param>
        /// <returns></returns>

        private DataTable GetClusterHistory(DbCommand command, int repTopId, int repSheetId, int clusterId, bool isDetail = true, bool isFirst = false)
        {
            // The column list is shared by every filter. isDetail adds the applicant, approver,
            // editor, update and GPS columns, including the user name from the left join.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT");
            sbSql.Append("  cl.history_id");
            sbSql.Append(" ,sh.rep_top_id");
            sbSql.Append(" ,sh.rep_sheet_id");
            sbSql.Append(" ,sh.rep_sheet_no");
            sbSql.Append(" ,cl.cluster_id");
            sbSql.Append(" ,cl.input_value");
            sbSql.Append(" ,cl.display_value");
            sbSql.Append(" ,COALESCE(length(cl.image_file), 0) AS image_file_length");
            sbSql.Append(" ,COALESCE(length(cl.binary_file), 0) AS binary_file_length");
            sbSql.Append(" ,COALESCE(length(cl.binary_file_win), 0) AS binary_file_length_win");
            sbSql.Append(" ,cl.binary_file_type");
            sbSql.Append(" ,COALESCE(length(cl.recording_file), 0) AS recording_file_length");
            sbSql.Append(" ,cl.change_reason");
            sbSql.Append(" ,cl.verified");
            if (isDetail)
            {
                sbSql.Append(" ,cl.cluster_name");
                sbSql.Append(" ,cl.cluster_type");
                sbSql.Append(" ,cl.input_parameter");
                sbSql.Append(" ,cl.applicant");
                sbSql.Append(" ,cl.applicant_name");
                sbSql.Append(" ,cl.applicant_comment");
                sbSql.Append(" ,cl.applicant_date");
                sbSql.Append(" ,cl.approver");
                sbSql.Append(" ,cl.approver_name");
                sbSql.Append(" ,cl.approver_date");
                sbSql.Append(" ,cl.approver_comment");
                sbSql.Append(" ,cl.sys_update_term");
                sbSql.Append(" ,cl.sys_update_user");
                sbSql.Append(" ,us.user_name AS sys_update_user_name");
                sbSql.Append(" ,cl.sys_update_time");
                sbSql.Append(" ,cl.comment_value");
                sbSql.Append(" ,cl.edit_user");
                sbSql.Append(" ,cl.edit_user_name");
                sbSql.Append(" ,cl.edit_time");
                sbSql.Append(" ,cl.gps_lat");
                sbSql.Append(" ,cl.gps_lon");
                sbSql.Append(" ,cl.gps_alt");
            }
            sbSql.Append(" FROM history_rep_cluster cl INNER JOIN rep_sheet sh");
            sbSql.Append("                                     ON cl.rep_sheet_id = sh.rep_sheet_id");
            sbSql.Append("                             LEFT JOIN mst_user us");
            sbSql.Append("                                     ON cl.sys_update_user = us.user_id");
            sbSql.Append(" WHERE 1=1");
            // The {0} placeholder receives the WHERE fragment below. The template must hold no
            // other braces, or string.Format would treat them as placeholders.
            sbSql.Append(" {0}");
            sbSql.Append(" ORDER BY");
            // Rows are grouped by report, sheet number and cluster, with the newest history first
            // within each cluster.
            sbSql.Append("   sh.rep_top_id, sh.rep_sheet_no, cl.cluster_id, cl.history_regist_time desc");

            command.Parameters.Clear();

            string where = string.Empty;
            // repTopId takes precedence. For example, (5, 7, 2) filters by report 5 only, (-1, 7,
            // 2) by sheet 7 and cluster 2, and (-1, 7, -1) by sheet 7.
            if (repTopId > -1)
            {
                where = " AND sh.rep_top_id = :rep_top_id";
                command.Parameters.Add(DbFactory.CreateParameter("rep_top_id", repTopId));
            }
            else if (repSheetId > -1 && clusterId > -1)
            {
                where = " AND cl.rep_sheet_id = :rep_sheet_id AND cl.cluster_id = :cluster_id";
                command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", repSheetId));
                command.Parameters.Add(DbFactory.CreateParameter("cluster_id", clusterId));
            }
            else
            {
                where = " AND sh.rep_sheet_id = :rep_sheet_id";
                command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", repSheetId));
            }
            // isFirst keeps only rows flagged as the initial input, in addition to the chosen
            // filter.
            if (isFirst) where += " AND cl.init_history_input = 1";

            command.CommandText = string.Format(sbSql.ToString(), where);

            return CommandUtility.GetDataSet(command).Tables[0];
        }
        #endregion

        #region Input添付次値スクロール用

        #region クラスター修正履歴データを取得

        /// <summary>
        /// クラスター修正履歴データを取得する
        /// </summary>
        /// <param name="command"></param>
        /// <param name="repSheetId"></param>
        /// <param name="clusterId"></param>
        /// <returns></returns>
        public DataTable GetClusterHistorySheetNext(DbCommand command, int repSheetId, int clusterId)
        {
            // Forwards to the query that returns the oldest pending history row for one cluster.
            return GetClusterHistoryNext(command, repSheetId, clusterId);
        }

        /// <summary>
        /// クラスター修正履歴データを取得する
        /// </summary>
        /// <param name="command"></param>
        /// <param name="repSheetId"></param>
        /// <param name="clusterId"></param>
        /// <returns></returns>

        private DataTable GetClusterHistoryNext(DbCommand command, int repSheetId, int clusterId)
        {
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT");
            sbSql.Append("  cl.history_id");
            sbSql.Append(" ,sh.rep_top_id");
            sbSql.Append(" ,sh.rep_sheet_id");
            sbSql.Append(" ,sh.rep_sheet_no");
            sbSql.Append(" ,cl.cluster_id");
            sbSql.Append(" ,cl.input_value");
            sbSql.Append(" ,cl.display_value");
            sbSql.Append(" ,COALESCE(length(cl.image_file), 0) AS image_file_length");
            sbSql.Append(" ,COALESCE(length(cl.binary_file), 0) AS binary_file_length");
            sbSql.Append(" ,COALESCE(length(cl.binary_file_win), 0) AS binary_file_length_win");
            sbSql.Append(" ,cl.binary_file_type");
            sbSql.Append(" ,COALESCE(length(cl.recording_file), 0) AS recording_file_length");
            sbSql.Append(" ,cl.change_reason");
            sbSql.Append(" ,cl.verified");
            sbSql.Append(" FROM history_rep_cluster cl INNER JOIN rep_sheet sh");
            sbSql.Append("                                     ON cl.rep_sheet_id = sh.rep_sheet_id");
            sbSql.Append("                             LEFT JOIN mst_user us");
            sbSql.Append("                                     ON cl.sys_update_user = us.user_id");
            sbSql.Append(" WHERE 1=1");
            sbSql.Append(" AND cl.rep_sheet_id = :rep_sheet_id");
            sbSql.Append(" AND cl.cluster_id = :cluster_id");
            // Rows with null init_history_input or verified are also excluded, because <> with
            // null is never true.
            sbSql.Append(" AND cl.init_history_input <> 1 ");
            sbSql.Append(" AND cl.verified <> '1' ");
            sbSql.Append(" ORDER BY");
            // Ordering oldest first with limit 1 returns at most one row: the earliest history
            // that is neither initial nor verified.
            sbSql.Append("   history_regist_time offset 0 limit 1");

            command.Parameters.Clear();

            command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", repSheetId));
            command.Parameters.Add(DbFactory.CreateParameter("cluster_id", clusterId));

            command.CommandText = sbSql.ToString();

            return CommandUtility.GetDataSet(command).Tables[0];
        }
        #endregion
        #endregion

        #region 承認履歴に関わるデータを取得する
        /// <summary>
        /// 承認履歴に関わるデータを取得する
        /// </summary>
        /// <param name="command">DbCommand</param>
        /// <param name="repSheetId">シートID</param>
        /// <param name="clusterId">クラスターID</param>
        /// <returns>承認履歴に関わるデータ</returns>
        public DataTable GetClusterApprovalHistory(DbCommand command, int repTopId, int repSheetId, int clusterId)
        {
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT");
            sbSql.Append("  cl.history_id");
            sbSql.Append(" ,sh.rep_top_id");
            sbSql.Append(" ,sh.rep_sheet_id");
            sbSql.Append(" ,sh.rep_sheet_no");
            sbSql.Append(" ,cl.cluster_id");
            sbSql.Append(" ,cl.input_value");
            sbSql.Append(" ,cl.approver_name");
            sbSql.Append(" ,cl.approver_date");
            // PostgreSQL formats the time as a 14-digit stamp and appends it to the approver id.
            // If either part is null, the whole value is null.
            sbSql.Append(" ,cl.approver || TO_CHAR(cl.approver_date, 'YYYYMMDDHH24MISS') AS input_approval_value");
            sbSql.Append(" FROM history_rep_cluster cl INNER JOIN rep_sheet sh");
            sbSql.Append("                                     ON cl.rep_sheet_id = sh.rep_sheet_id");
            sbSql.Append("                             LEFT JOIN mst_user us");
            sbSql.Append("                                     ON cl.sys_update_user = us.user_id");
            sbSql.Append(" WHERE 1=1");
            sbSql.Append(" AND cl.rep_sheet_id = :rep_sheet_id");
            sbSql.Append(" AND cl.cluster_id = :cluster_id");
            sbSql.Append(" AND (cl.cluster_type = 'Create' OR cl.cluster_type = 'Inspect' OR cl.cluster_type = 'Approve')");
            sbSql.Append(" AND cl.input_value = '4' ");
            sbSql.Append(" ORDER BY");
            // Returns at most one row: the earliest matching history for this sheet and cluster.
            sbSql.Append("   sh.rep_top_id, sh.rep_sheet_no, cl.cluster_id, cl.history_regist_time asc OFFSET 0 LIMIT 1");

            command.Parameters.Clear();

            command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", repSheetId));
            command.Parameters.Add(DbFactory.CreateParameter("cluster_id", clusterId));

            command.CommandText = sbSql.ToString();

            return CommandUtility.GetDataSet(command).Tables[0];
        }

        #endregion

        /// <summary>
        /// クラスターの修正履歴数を取得する
        /// </summary>
        /// <param name="command"></param>
        /// <param name="repSheetId"></param>
        /// <returns></returns>
        public DataTable GetClusterHistoryCount(DbCommand command, int repSheetId)
        {
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT");
            sbSql.Append("  sh.rep_top_id");
            sbSql.Append(" ,sh.rep_sheet_id");
            sbSql.Append(" ,cl.cluster_id");
            // Counts history rows per cluster. Clusters with no history get no row, and a sheet
            // with none returns an empty table.
            sbSql.Append(" ,count(1) AS history_count");
            sbSql.Append(" FROM history_rep_cluster cl INNER JOIN rep_sheet sh");
            sbSql.Append("                                     ON cl.rep_sheet_id = sh.rep_sheet_id");
            sbSql.Append(" WHERE 1=1");
            sbSql.Append("   AND sh.rep_sheet_id = :rep_sheet_id");
            sbSql.Append(" GROUP BY");
            sbSql.Append("   sh.rep_top_id, sh.rep_sheet_id, cl.cluster_id");

            command.Parameters.Clear();

            command.Parameters.Add(DbFactory.CreateParameter("rep_sheet_id", repSheetId));

            command.CommandText = sbSql.ToString();

            return CommandUtility.GetDataSet(command).Tables[0];
        }


        /// <summary>
        /// クラスターの履歴情報から添付データを取得する
        /// </summary>
        /// <param name="connectionManager">ConnectionManager</param>
        /// <param name="historyId">履歴ID</param>
        /// <param name="imageType">イメージ区分</param>
        /// <returns>添付データ</returns>
        public static byte[] GetClusterHistoryImage(ConnectionManager connectionManager, string historyId, string imageType)
        {
            string buf;
            // The out value from the four-argument overload is discarded. Only the bytes are
            // returned.
            return GetClusterHistoryImage(connectionManager, historyId, imageType, out buf);
        }
    }
}
