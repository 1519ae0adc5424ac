/*
 * Provides shared plumbing for the web API business classes: resolving the text encoding for CSV
 * input, parsing CSV streams into rows of string fields, and building the conmas/results XML
 * reply. Quoted CSV fields may contain commas, doubled quotes and line breaks. The nested ItemRow
 * holds one row's validation result, offers field checks that stop once an error is recorded, and
 * runs lock and unlock statements whose SQL comes from queryXml. Per-request state lives in the
 * protected fields: httpContext supplies request parameters, client host and user id, queryXml
 * supplies statements, and now stamps every row's system columns with the same time.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Text;
using System.Xml.Linq;
using Wellarix.BrilaTra.Properties.IRResources;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Biz;
using Wellarix.Standard.Db;
using System.Linq;
using Wellarix.BrilaTra.API.Data;
using Wellarix.BrilaTra.API;

namespace Wellarix.BrilaTra.Biz.API
{
    public class APIBiz : BaseBiz
    {
        /// <summary>
        /// Marker value a client can send in a field; CheckCommon rejects it when ignoring is not
        /// allowed, and IsIgnore lets the type checks skip it.
        /// </summary>
        private const string IGNORE_VALUE = "{ignore}";

        #region プロパティ
        protected string xmlFileName;
        protected DbTransaction tran;

        /// <summary>
        /// Source of the encoding request parameter, the client host address and the user id
        /// written into lock and system columns; it must be set before those members run.
        /// </summary>
        protected ConMasHttpContext httpContext;

        protected List<ItemRow> ItemList;

        /// <summary>
        /// Query definitions: Lock and the unlock methods read SQL text from baseQuery/other/lock,
        /// unLock and unLockForced, so these elements must exist before they are called.
        /// </summary>
        public XElement queryXml;

        /// <summary>
        /// Captured once when the instance is created, so every row written in one request gets the
        /// same registration and update time.
        /// </summary>
        protected readonly DateTime now = DateTime.Now;

        /// <summary>
        /// Format string whose {0} is filled with the request's host address for the
        /// sys_regist_term and sys_update_term parameters.
        /// </summary>
        protected string registTerminal = "WEBAPI/{0}";

        #endregion

        #region CSV変換
        /// <summary>
        /// 文字エンコード取得
        /// </summary>
        /// <returns>文字エンコード</returns>
        protected Encoding GetEncoding()
        {
            // Resolution order: first a numeric code page from the encoding request parameter,
            // e.g. 65001 for UTF-8. If that parameter is absent, empty, not a number or not a
            // known code page, the ENCODING entry of mst_common for the current culture is used.
            string encodingValue = httpContext.Request.Params["encoding"];

            if (!string.IsNullOrEmpty(encodingValue))
            {
                try
                {
                    return Encoding.GetEncoding(int.Parse(encodingValue));
                }
                catch (Exception exp)
                {
                    Global.logger.Error("Encoding parameter is invalid.", exp);
                    // パラメータ不正だったら共通にある文字コードを使用
                }
            }

            // Unlike GetDefaultEncoding there is no UTF-8 fallback here: with no matching
            // mst_common row the Rows[0] access throws, and like any other lookup failure it is
            // logged and rethrown.
            using (var command = DbFactory.CreateCommand())
            {
                try
                {
                    command.Connection = ConnectionManager.GetConnection();
                    command.Parameters.Clear();
                    command.Parameters.Add(DbFactory.CreateParameter(
                        "locale", global::System.Globalization.CultureInfo.CurrentCulture.Name));
                    command.CommandText = "SELECT com_value FROM mst_common WHERE com_key = 'ENCODING' and com_locale = :locale";
                    using (var dataSet = CommandUtility.GetDataSet(command))
                    {
                        var codePage = int.Parse(dataSet.Tables[0].Rows[0][0].ToString());
                        // 取ってこれた文字コードを使用
                        return Encoding.GetEncoding(codePage);
                    }
                }
                catch (Exception exp)
                {
                    Global.logger.Error("Get Encoding Error.", exp);
                    throw exp;
                }
            }
        }
        /// <summary>
        /// 文字エンコード取得
        /// </summary>
        /// <param name="codePageArg">文字コード(Codepage)</param>
        /// <returns>文字エンコード</returns>
        public Encoding GetEncoding(int codePageArg)
        {
            // -1 means no code page was given and goes straight to the common setting; any other
            // value the runtime cannot map is logged and also falls back to it.
            if (codePageArg != -1)
            {
                try
                {
                    return Encoding.GetEncoding(codePageArg);
                }
                catch (Exception exp)
                {
                    Global.logger.Error("Encoding parameter is invalid.", exp);
                    // パラメータ不正だったら共通にある文字コードを使用
                }
            }

            return GetDefaultEncoding();
        }

        /// <summary>
        /// Encoding Get Default(EUC or UTF-8)
        /// </summary>
        /// <returns>Encoding</returns>
        Encoding GetDefaultEncoding()
        {
            // Reads the culture-specific ENCODING code page from mst_common. When the query
            // returns no row, UTF-8 is used; a stored value that is not an integer code page
            // throws, and the error is logged and rethrown.
            using (var command = DbFactory.CreateCommand())
            {
                try
                {
                    command.Connection = ConnectionManager.GetConnection();
                    command.Parameters.Clear();
                    command.Parameters.Add(DbFactory.CreateParameter(
                        "locale", global::System.Globalization.CultureInfo.CurrentCulture.Name));
                    command.CommandText = "SELECT com_value FROM mst_common WHERE com_key = 'ENCODING' and com_locale = :locale";
                    using (var dataSet = CommandUtility.GetDataSet(command))
                    {
                        // コード共通値に値があった場合
                        if (dataSet.Tables[0].Rows.Count > 0)
                        {
                            var codePage = int.Parse(dataSet.Tables[0].Rows[0][0].ToString());
                            // 取ってこれた文字コードを使用
                            return Encoding.GetEncoding(codePage);
                        }
                        else
                        {
                            // UTF8
                            return Encoding.UTF8;
                        }
                    }
                }
                catch (Exception exp)
                {
                    Global.logger.Error("Get Encoding Error.", exp);
                    throw exp;
                }
            }

        }

        /// <summary>
        /// CSVファイルの取得
        /// </summary>
        /// <param name="source">対象データ</param>
        /// <returns>データ取得リスト</returns>
        List<string> GetCsvFields(string source)
        {
            // Splits a line of the form "a","b" on the quote-comma-quote separator, giving a and
            // b; doubled quotes inside a field are kept as they are. A line that is empty or does
            // not start with a quote returns null rather than an empty list.
            var result = new List<string>();

            if (source.Length > 0 && source.Substring(0, 1).Equals("\""))
            {
                source = source.Substring(1);
            }
            else
            {
                return null;
            }

            while (source.Length > 0)
            {
                int pos = source.IndexOf("\",\"");
                if (pos >= 0)
                {
                    result.Add(source.Substring(0, pos));
                    source = source.Substring(pos + 3);
                }
                else
                {
                    // No separator is left, so the text up to the next quote is the last field; if
                    // no quote follows, the remaining text is dropped and the fields found so far
                    // are returned.
                    pos = source.IndexOf('"');
                    if (pos >= 0)
                    {
                        result.Add(source.Substring(0, pos));
                        // 最後のデータまで取った場合は終了。
                        break;
                    }
                    // NOTE: 改行を含んだ文字列だと,"が終了する前に最後の文字が来た時の処理が不足
                    else
                    {
                        break;
                    }
                }
            }

            return result;
        }


        /// <param name="line">Line</param>
        /// <param name="r">小読み出し器</param>
        /// <param name="isReplaceIssueString">XML不正文字を置換するか</param>
        /// <returns> 引用符で囲まれているテキストを閉じ引用符で始まり、
        /// さらに文章は終了する２つの連続引用符は、テキスト内の引用符としてカウント</returns>
        protected List<string> ConvertCsvToXml(string line, StreamReader r, bool isReplaceIssueString = false)
        {
            // Reads one logical CSV record from r and returns its fields; the line argument is not
            // used as input, since it is replaced by the next physical line. Because a quoted
            // field may span line breaks, one call can consume several physical lines.
            try
            {
                var currentRow = new ItemRow(this);

                line = r.ReadLine();
                // An empty physical line yields no fields, which ReadDataFromCsv treats as a row
                // to skip.
                if (line.Length == 0) return new List<string>();

                // Replacement runs only on this first physical line; continuation lines read for a
                // multi-line quoted field are used as read.
                if (isReplaceIssueString) line = Wellarix.BrilaTra.Util.ConMasUtility.ReplaceXmlIssueString(line);

                var dataCol = new List<string>();

                int pos = 0;
                int pos1 = 0;

                // startQuate: the current field opened with a quote. existLineFeed: the field
                // continues from an earlier segment after an embedded comma or line break, so its
                // next segment is not checked for an opening quote. lastCol: no comma remains on
                // the current physical line.
                bool startQuate = false;
                bool existLineFeed = false;
                bool lastCol = false;

                // prevText accumulates a quoted field across segments; curText is the segment
                // between pos and the next comma.
                var prevText = string.Empty;
                var curText = string.Empty;

                // 引数１行分の情報をまとめてListに格納する
                while (pos < line.Length || line.Length == 0)
                {
                    curText = string.Empty;
                    // "から始まる文字検知
                    if (!existLineFeed && line.Substring(pos, 1) == "\"")
                    {
                        startQuate = true;
                        pos++;
                    }
                    // The segment ends at the next comma, which may turn out to lie inside the
                    // quoted field.
                    pos1 = line.IndexOf(',', pos);
                    // ','が無い場合は行最後までを列変数に格納．loopを抜ける
                    if (pos1 < 0)
                    {
                        pos1 = line.Length;
                        lastCol = true;
                    }
                    curText = line.Substring(pos, pos1 - pos);
                    // "から始まる場合
                    if (startQuate)
                    {
                        // "で終わるかつカウントが奇数のとき（「"」エスケープ文字は除く）
                        if (curText.EndsWith("\"")
                            && curText.Count(c => c == '"') % 2 > 0)
                        {
                            // Closing quote found: an odd quote count means the final quote is not
                            // half of an escaped pair. E.g. the segment x""y" has three quotes, so
                            // dropping the last quote and unescaping the pair gives x"y.
                            prevText += curText.Substring(0, curText.Length - 1).Replace("\"\"", "\"");
                            dataCol.Add(prevText);
                            prevText = string.Empty;
                            startQuate = false;
                            existLineFeed = false;
                            pos = pos1 + 1;
                        }
                        else
                        {
                            // "で終わらない場合、改行がはいってると判定。次行を取得する
                            if (lastCol)
                            {
                                // The physical line ended inside the quoted field: the text is
                                // kept with a CRLF line break and scanning continues on the next
                                // physical line. At end of stream the partial field is added as
                                // the last column.
                                prevText = prevText + curText.Replace("\"\"", "\"") + "\r\n";
                                line = r.ReadLine();
                                if (line == null)
                                {
                                    dataCol.Add(prevText);
                                    return dataCol;
                                }
                                pos = 0;
                                lastCol = false;
                            }
                            // 最後の列以外の処理
                            else
                            {
                                // The comma just found belongs to the field's text, so it is put
                                // back before scanning on.
                                prevText = prevText + curText.Replace("\"\"", "\"") + ",";
                                pos = pos1 + 1;
                                // A comma at the very end of the line inside a quoted field also
                                // continues on the next physical line, without adding a line
                                // break.
                                if (pos >= line.Length)
                                {
                                    line = r.ReadLine();
                                    if (line == null)
                                    {
                                        dataCol.Add(prevText);
                                        return dataCol;
                                    }
                                    pos = 0;
                                    lastCol = false;
                                }
                            }
                            existLineFeed = true;
                        }
                    }
                    else
                    {
                        // Unquoted fields are taken verbatim, including any quote characters
                        // inside them.
                        dataCol.Add(curText);
                        prevText = string.Empty;
                        startQuate = false;
                        existLineFeed = false;
                        pos = pos1 + 1;
                    }
                }
                // 行最後に","がある場合、空文字を列に挿入する。
                if (line.Substring(line.Length - 1, 1) == ",")
                {
                    dataCol.Add(string.Empty);
                }

                return dataCol;

            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// CSVデータの取得
        /// </summary>
        /// <param name="inputStream">CSVストリーム</param>
        /// <param name="encoding">エンコーディング</param>
        /// <returns>CSVデータ</returns>
        protected List<List<string>> ReadDataFromCsv(Stream inputStream, Encoding encoding, bool isReplaceIssueString = false)
        {
            var data = new List<List<string>>();
            // 引数のストリームで新しい小読み出し器を生成
            try
            {
                // Disposing the reader also disposes inputStream, so the caller cannot reuse the
                // stream afterwards.
                using (StreamReader r = new StreamReader(inputStream, encoding))
                {
                    // Each ConvertCsvToXml call may consume several physical lines when a quoted
                    // field spans line breaks, so rows correspond to logical CSV records, not to
                    // lines.
                    while (r.Peek() > -1)
                    {
                        var line = string.Empty;
                        // ConvertCsvtoXmlの算出値情報を1行として、listデータに格納する。キーはIDではなく行数
                        var row = this.ConvertCsvToXml(line, r, isReplaceIssueString);
                        // ConvertCsvToXml returns no columns for an empty line, which is skipped;
                        // every other logical line becomes a row.
                        if (row.Count > 0)
                        {
                            data.Add(row);
                        }
                    }
                }
                return data;
            }

            catch (ArgumentException e)
            {
                // StreamReader's constructor raises ArgumentException for a stream it cannot read,
                // which is logged as an open failure rather than a read failure.
                Global.logger.Error("Open CSV File Error.", e);
                throw e;
            }
            catch (Exception e)
            {
                Global.logger.Error("Read CSV File Error.", e);
                throw e;
            }

        }
        #endregion

        protected string GetResultMessage(ResultCode code)
        {
            return GetResultMessage(code, string.Empty);
        }

        protected string GetResultMessage(ResultCode code, string field)
        {
            // The resource key is the enum name, so values shared by two names (0, 10000, 11040,
            // 17004) reach one key. An empty field leaves any :info placeholder in the text.
            var result = IRResource.ResourceManager.GetString(code.ToString(), IRResource.Culture);
            if (!string.IsNullOrEmpty(field))
            {
                result = result.Replace(":info", field);
            }
            return result;
        }

        protected XElement GenerateResult(ResultCode code, string remark)
        {
            // Builds conmas/results/result with the numeric code and the remark, e.g. 11020 for
            // fieldErrorInput.
            var results = new XElement("results");
            var result = new XElement("result");
            result.Add(new XElement("code", (int)code));
            result.Add(new XElement("remark", remark));
            results.Add(result);
            return new XElement("conmas", results);
        }

        protected XElement GenerateResult(List<ItemRow> itemList)
        {
            var results = new XElement("results");
            // One result element per item, in list order, so results line up with the uploaded
            // rows by position.
            foreach (var item in itemList)
            {
                var result = new XElement("result");
                result.Add(new XElement("code", (int)item.ErrorCode));
                result.Add(new XElement("remark", item.ErrorRemark));
                results.Add(result);
            }
            return new XElement("conmas", results);
        }

        #region Item Row
        /// <summary>
        /// Validation and lock state for one uploaded row. It starts as success, and SetResult
        /// overwrites ErrorCode and ErrorRemark, so only the latest recorded result is reported.
        /// Subclasses override Valid and call the Check methods.
        /// </summary>
        public class ItemRow
        {
            protected APIBiz parentBiz;

            public List<string> UploadedFields { get; set; }

            public ItemRow(APIBiz parent)
            {
                parentBiz = parent;
                SetResult(ResultCode.success);
            }

            public ResultCode ErrorCode { get; set; }
            public string ErrorRemark { get; set; }
            /// <summary>
            /// Both checks run. An empty required value records fieldErrorNoValue, and the ignore
            /// marker records fieldErrorInput when allowIgnore is false; each failure overwrites
            /// ErrorCode whatever was recorded before.
            /// </summary>
            private void CheckCommon(string field, string value, bool isRequired, bool allowIgnore)
            {
                // 必須入力チェック
                if (isRequired && string.IsNullOrEmpty(value))
                {
                    SetResult(ResultCode.fieldErrorNoValue, field);
                }

                // 無視できないチェック
                if (value.Equals(IGNORE_VALUE) && !allowIgnore)
                {
                    SetResult(ResultCode.fieldErrorInput, field);
                }
            }

            protected void CheckInt(string field, string value, bool isRequired, QueryType dbAction)
            {
                bool allowIgnore;
                // Only inserts refuse the ignore marker; update, delete and upsert accept it.
                if (dbAction.Equals(QueryType.insert))
                {
                    allowIgnore = false;
                }
                else
                {
                    allowIgnore = true;
                }
                CheckInt(field, value, isRequired, allowIgnore);
            }

            protected void CheckInt(string field, string value, bool isRequired)
            {
                CheckInt(field, value, isRequired, false);
            }

            protected void CheckInt(string field, string value, bool isRequired, bool allowIgnore)
            {
                CheckCommon(field, value, isRequired, allowIgnore);
                // ErrorCode is shared by the whole row, so an error recorded by any earlier check
                // also skips the numeric test here.
                if (ErrorCode != ResultCode.success) return;

                if (!string.IsNullOrEmpty(value) && !IsIgnore(value))
                {
                    // Accepts non-negative values that fit in Int32: 12 and 0 pass, while -1 and
                    // 1.5 record fieldErrorNumeric.
                    if (!int.TryParse(value, out int number) || number < 0)
                    {
                        SetResult(ResultCode.fieldErrorNumeric, field);
                    }
                }

            }
            protected void CheckDateTime(string field, string value, bool isRequired, QueryType dbAction)
            {
                bool allowIgnore;
                if (dbAction.Equals(QueryType.insert))
                {
                    allowIgnore = false;
                }
                else
                {
                    allowIgnore = true;
                }
                CheckDateTime(field, value, isRequired, allowIgnore);
            }

            protected void CheckDateTime(string field, string value, bool isRequired, bool allowIgnore)
            {
                CheckCommon(field, value, isRequired, allowIgnore);
                if (ErrorCode != ResultCode.success) return;

                if (!string.IsNullOrEmpty(value) && !IsIgnore(value))
                {
                    // DateTime.TryParse uses the current culture, so the accepted date formats
                    // depend on it.
                    if (!DateTime.TryParse(value, out _))
                    {
                        SetResult(ResultCode.fieldErrorDatetime, field);
                    }
                }
            }

            protected void CheckString(string field, string value, bool isRequired, QueryType dbAction)
            {
                bool allowIgnore;
                if (dbAction.Equals(QueryType.insert))
                {
                    allowIgnore = false;
                }
                else
                {
                    allowIgnore = true;
                }
                CheckString(field, value, isRequired, allowIgnore);
            }

            /// <summary>
            /// Strings get only the required and ignore checks; no length or format check is made
            /// here.
            /// </summary>
            protected void CheckString(string field, string value, bool isRequired, bool allowIgnore)
            {
                CheckCommon(field, value, isRequired, allowIgnore);
            }

            protected void CheckAction(string field, string value)
            {
                CheckString(field, value, true, false);
                // 入力必須チェックとIGNORE無視不可チェックに引っかかっていれば先に進まない
                if (ErrorCode != ResultCode.success) return;

                // Compares against the enum names, so only the exact uppercase letters A, U, D and
                // M pass; the ignore marker was already rejected by the call above.
                if (!value.Equals(Action.A.ToString()) && !value.Equals(Action.U.ToString()) && !value.Equals(Action.D.ToString()) && !value.Equals(Action.M.ToString()))
                {
                    SetResult(ResultCode.fieldErrorInput, field);
                }
            }

            public virtual bool Valid()
            {
                return true;
            }

            protected bool IsIgnore(string value)
            {
                if (value == IGNORE_VALUE)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            public void SetResult(ResultCode code)
            {
                SetResult(code, string.Empty);
            }

            public void SetResult(ResultCode code, string field)
            {
                this.ErrorCode = code;
                // The remark is the localized message for the code, with :info replaced by the
                // field name.
                ErrorRemark = parentBiz.GetResultMessage(code, field);
            }

            #region Command

            /// <summary>
            /// Adds both the registration and the update parameter trios, for statements that set
            /// creation and change columns together.
            /// </summary>
            protected void AddCommandParamSystem(DbCommand command)
            {
                AddCommandParamRegist(command);
                AddCommandParamUpdate(command);
            }

            protected void AddCommandParamRegist(DbCommand command)
            {
                // Parameter names must match the placeholders in the SQL from queryXml. Values
                // come from the request host, the shared now and the logged-in user.
                command.Parameters.Add(DbFactory.CreateParameter("sys_regist_term", string.Format(parentBiz.registTerminal, parentBiz.httpContext.Request.UserHostAddress)));
                command.Parameters.Add(DbFactory.CreateParameter("sys_regist_time", parentBiz.now));
                command.Parameters.Add(DbFactory.CreateParameter("sys_regist_user", parentBiz.httpContext.UserInfo.UserId));
            }

            protected void AddCommandParamUpdate(DbCommand command)
            {
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_term", string.Format(parentBiz.registTerminal, parentBiz.httpContext.Request.UserHostAddress)));
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_time", parentBiz.now));
                command.Parameters.Add(DbFactory.CreateParameter("sys_update_user", parentBiz.httpContext.UserInfo.UserId));
            }

            #endregion

            public bool Lock(int topId, bool force)
            {
                // The unlock and the lock run in one transaction on the manager's connection, so
                // either both take effect or neither does.
                using (var tran = parentBiz.ConnectionManager.GetConnection().BeginTransaction())
                {
                    using (var command = DbFactory.CreateCommand())
                    {
                        try
                        {
                            command.Connection = tran.Connection;
                            command.Transaction = tran;
                            // ロック宣言
                            if (force)
                            {
                                ExecuteUnlockForced(command, topId);
                            }
                            else
                            {
                                ExecuteUnlock(command, topId);
                            }

                            // Parameters left by the unlock step are cleared before the lock
                            // statement's own set is added.
                            command.Parameters.Clear();
                            command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
                            command.Parameters.Add(DbFactory.CreateParameter("user_id", parentBiz.httpContext.UserInfo.UserId));
                            AddCommandParamSystem(command);


                            command.CommandText = parentBiz.queryXml.Element("baseQuery").Element("other").Element("lock").Value;
                            command.ExecuteNonQuery();

                            tran.Commit();

                            return true;
                        }
                        catch (Exception exp)
                        {
                            // Any failure, in either the unlock or the lock statement, rolls back
                            // both, is logged at Info level and is reported as false instead of
                            // thrown.
                            tran.Rollback();
                            Global.logger.Info("Can not be Locked.", exp);
                            return false;
                        }
                    }
                }
            }

            /// <summary>
            /// Runs the normal unlock in its own transaction; errors are rolled back and logged,
            /// and the caller is not told.
            /// </summary>
            public void ExecuteUnlock(int topId)
            {
                using (var tran = parentBiz.ConnectionManager.GetConnection().BeginTransaction())
                {
                    using (var command = DbFactory.CreateCommand())
                    {
                        try
                        {
                            command.Connection = tran.Connection;
                            command.Transaction = tran;
                            // ロック解除
                            ExecuteUnlock(command, topId);

                            tran.Commit();
                        }
                        catch (Exception exp)
                        {
                            tran.Rollback();
                            Global.logger.Info("Could not be Unlocked.", exp);
                        }
                    }
                }
            }

            /// <summary>
            /// Uses the caller's command and transaction, so it can be combined with other
            /// statements the way Lock does.
            /// </summary>
            public void ExecuteUnlock(DbCommand command, int topId)
            {
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
                command.Parameters.Add(DbFactory.CreateParameter("user_id", parentBiz.httpContext.UserInfo.UserId));
                command.CommandText = parentBiz.queryXml.Element("baseQuery").Element("other").Element("unLock").Value;
                command.ExecuteNonQuery();
            }

            public void ExecuteUnlockForced(DbCommand command, int topId)
            {
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("top_id", topId));
                command.CommandText = parentBiz.queryXml.Element("baseQuery").Element("other").Element("unLockForced").Value;
                command.ExecuteNonQuery();
            }
        }
        #endregion

        #region Validate Enum

        /// <summary>
        /// Action codes accepted by CheckAction, which matches them by name.
        /// </summary>
        protected enum Action
        {
            A = 0,
            U = 1,
            D = 2,
            M = 3
        }

        /// <summary>
        /// Lowercase-start names and their capitalised or uppercase counterparts have distinct
        /// numeric values, so comparisons of FileType values treat them as different members.
        /// </summary>
        public enum FileType
        {
            xml = 0,
            csv = 1,
            xmlZip = 2,
            csvZip = 3,
            csvSimple = 4,
            csvZipSimple = 5,
            // 管理サイトの一括作成・データ出力が名前で指定する種別
            Xml = 6,
            Csv = 7,
            XmlZip = 8,
            CsvZip = 9,
            CsvSimple = 10,
            CsvZipSimple = 11,
            XML = 12,
            CSV = 13,
        }


        public enum QueryType
        {
            /// <summary>
            /// The Check overloads that take a QueryType refuse the ignore marker only for insert.
            /// </summary>
            insert = 0,
            update = 1,
            delete = 2,
            upsert = 3,
        }

        /// <summary>
        /// The numeric value is what GenerateResult writes to the code element. Several names share
        /// a value: fieldOk with success, otherError with recordError, invalidFormatDatetime with
        /// fieldErrorDatetime, and invalidAPICluster with invalidClusterParameter.
        /// </summary>
        public enum ResultCode
        {
            success = 0,
            fieldOk = success,
            requestErrorValue = 2,
            otherError = 10000,
            recordError = 10000,
            recordErrorFormat = 10010,
            recordErrorDb = 10020,

            fileOpenError = 10030,
            fileReadError = 10040,
            csvError = 10050,

            dataNotFound = 10060,
            exclusiveError = 10070,

            fieldError = 11000,
            fieldErrorNoValue = 11010,
            fieldErrorInput = 11020,
            fieldErrorNumeric = 11030,
            fieldErrorDatetime = 11040,
            invalidFormatDatetime = fieldErrorDatetime,
            licenceError = 11050,
            licenseKeyError = 11051,
            actionTypeError = 11060,
            fieldDataNotFoundError = 11070,

            scheduleResigstDateError = 15000,
            scheduleRegistReportError = 15001,
            sheetCopyDisableError = 16000,

            amiVoiceClusterTypeError = 17001,
            amiVoiceSheetCopyError = 17002,
            amiVoiceValueError = 17003,
            invalidClusterParameter = 17004,
            invalidAPICluster = invalidClusterParameter,

            notEditableKeypadMode = 17005,

            invalidVerified = 17006,

            reportCopyDisableError = 18001,

            designerVersionError = 19001,

            invalidBinderDataError = 20001,

            binderRepAutoGenerateError = 20002,

            thresholdMinMaxError = 11101,
            thresholdAllowminAllowmaxError = 11102,
            thresholdMinAllowminError = 11103,
            thresholdAllowmaxMaxError = 11104,
            thresholdMinAllowmaxError = 11105,
            thresholdAllowminMaxError = 11106,
            thresholdNotEnteredMinError = 11107,
            thresholdNotEnteredMaxError = 11108,

            customMasterNotFound = 17007,
            customMasterNotUnique = 17008,

            customMasterSyncTerminalLimitOver = 17009,
            mbCloudNoLinkage = 23001,
            mbCloudReturnError = 23002,
        }
        #endregion
    }
}
