using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

using Wellarix.Standard.Db;
using Wellarix.BrilaTra.WebPage;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// 1 表のマスタを行単位で登録・取得する API Service の共通部分 (参照・権限・グループ・共通設定 …)。
    /// 行の列は Fields の順 (先頭は処理区分 action)。XML では ElementName 要素の子要素 (列名) で渡す。
    /// クエリは xmlFileName の baseQuery/{exists, getXml, insert, update, delete}。引数名は列名のスネークケース。
    /// </summary>
    public abstract class MasterTableBiz : APIBiz
    {
        /// <summary>列の型</summary>
        protected enum Kind { String, Int, DateTime }

        /// <summary>列定義</summary>
        protected class Field
        {
            public string Name;
            public Kind Kind;
            public bool Required;
            /// <summary>行を特定する列 (存在チェックの引数)</summary>
            public bool Key;
            /// <summary>追加時に省略できるキー (採番)</summary>
            public bool Auto;

            public Field(string name, Kind kind = Kind.String, bool required = false, bool key = false, bool auto = false, bool optional = false)
            {
                Name = name; Kind = kind; Required = required || (key && !auto && !optional); Key = key; Auto = auto;
            }

            public string ParamName => Regex.Replace(Name, "[A-Z]", m => "_" + m.Value.ToLower());
        }

        /// <summary>処理区分を除く列</summary>
        protected abstract Field[] Fields { get; }

        /// <summary>XML の行要素名</summary>
        protected abstract string ElementName { get; }

        /// <summary>type 省略時の形式 (null は省略不可)</summary>
        protected virtual string DefaultType => null;

        /// <summary>
        /// 列ごとのチェックの後で行全体をチェックする場合に上書きする (例: 期間の前後)。エラーの列名を field に返す。
        /// </summary>
        protected virtual ResultCode CheckRow(Func<string, string> value, out string field)
        {
            field = string.Empty;
            return ResultCode.success;
        }

        /// <summary>追加でも既存行が要る (既存行への値の設定だけを行うマスタ)</summary>
        protected virtual bool RowMustExist => false;

        /// <summary>受け付ける処理区分 (既定 A/U/D/M)</summary>
        protected virtual string[] Actions => new[] { "A", "U", "D", "M" };

        protected MasterTableBiz(string queryFileName)
            : base()
        {
            // XML定義ファイル読み込み
            this.xmlFileName = queryFileName;
            queryXml = XElement.Load(System.Configuration.ConfigurationManager.AppSettings["ClientSettings"] + this.xmlFileName);
        }

        protected string Query(string name) => queryXml.Element("baseQuery").Element(name).Value;

        /// <summary>
        /// XMLファイルから読み込んだデータを取得します(ElementName 要素ごとに1行、先頭は action)。
        /// </summary>
        protected List<List<string>> ReadDataFromXml(Stream inputStream)
        {
            XElement rootElement = XElement.Load(XmlReader.Create(inputStream));
            var names = new[] { "action" }.Concat(Fields.Select(f => f.Name)).ToList();
            return rootElement.Elements(ElementName)
                .Select(row => names.Select(n => row.Element(n)?.Value ?? string.Empty).ToList())
                .ToList();
        }

        /// <summary>
        /// 登録(行ごとに追加・更新・削除し、行ごとの結果を返す)
        /// </summary>
        public XElement Regist(ConMasHttpContext httpContext)
        {
            this.httpContext = httpContext;
            string type = httpContext.Request.Params["type"] ?? DefaultType;
            if (type != FileType.xml.ToString() && type != FileType.csv.ToString())
            {
                // テンプレートのタイプが未指定なら400エラー
                return CommonErrorGenerator.GenerateError(2);
            }
            if (httpContext.Request.Files.Count <= 0)
            {
                // リクエストにファイルがなければ400エラー
                return CommonErrorGenerator.GenerateError(2);
            }
            List<List<string>> uploadedData = type == FileType.xml.ToString()
                ? ReadDataFromXml(httpContext.Request.Files[0].InputStream)
                : ReadDataFromCsv(httpContext.Request.Files[0].InputStream, GetEncoding(), false);

            var resultList = new List<ItemRow>();
            foreach (var record in uploadedData)
            {
                var putData = new PutDataRow(this) { UploadedFields = record };
                if (putData.Valid())
                {
                    using (tran = ConnectionManager.GetConnection().BeginTransaction())
                    {
                        using (var cmd = DbFactory.CreateCommand())
                        {
                            try
                            {
                                cmd.Connection = tran.Connection;
                                cmd.Transaction = tran;
                                putData.Execute(cmd);
                                tran.Commit();
                            }
                            catch (Exception e)
                            {
                                tran.Rollback();
                                Global.logger.Error("Regist " + ElementName + " Rollback.", e);
                                putData.SetResult(ResultCode.recordErrorDb);
                            }
                        }
                    }
                }
                resultList.Add(putData);
            }
            // 登録結果を返す
            return GenerateResult(resultList);
        }

        /// <summary>
        /// 一覧取得(type=xml|csv)。CSV は Fields の列を順に "" で囲んで出力する (登録の CSV から action を除いた形)
        /// </summary>
        public object GetList(ConMasHttpContext httpContext)
        {
            this.httpContext = httpContext;
            string type = httpContext.Request.Params["type"] ?? DefaultType;
            if (type != FileType.xml.ToString() && type != FileType.csv.ToString())
            {
                // テンプレートのタイプが未指定なら400エラー
                return CommonErrorGenerator.GenerateError(2);
            }
            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = ConnectionManager.GetConnection();
                cmd.CommandText = Query("getXml");
                using (var ds = cmd.GetDataSet())
                {
                    if (type == FileType.xml.ToString())
                    {
                        ds.DataSetName = "conmas";
                        ds.Tables[0].TableName = ElementName;
                        return XElement.Parse(ds.GetXml());
                    }
                    httpContext.Response.ContentType = "text/plain";
                    httpContext.Response.ContentEncoding = GetEncoding();
                    var csv = new StringBuilder();
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        csv.AppendLine(string.Join(",", Fields.Select(f => "\"" + FormatValue(row[f.Name]).Replace("\"", "\"\"") + "\"")));
                    }
                    return csv.ToString();
                }
            }
        }

        /// <summary>
        /// リクエスト引数 paramName (カンマ区切りの ID) の行を削除し、ID ごとの結果を返す (単一キーのマスタ)。
        /// </summary>
        protected XElement DeleteByParam(ConMasHttpContext httpContext, string paramName)
        {
            this.httpContext = httpContext;
            string ids = httpContext.Request.Params[paramName];
            if (string.IsNullOrEmpty(ids))
            {
                return CommonErrorGenerator.GenerateError(2);
            }
            var resultList = new List<ItemRow>();
            foreach (var id in ids.Split(','))
            {
                var row = new PutDataRow(this) { UploadedFields = new[] { "D" }.Concat(Fields.Select(f => f.Key ? id.Trim() : string.Empty)).ToList() };
                if (row.Valid())
                {
                    using (var cmd = DbFactory.CreateCommand())
                    {
                        cmd.Connection = ConnectionManager.GetConnection();
                        row.Execute(cmd);
                    }
                }
                resultList.Add(row);
            }
            return GenerateResult(resultList);
        }

        private static string FormatValue(object value)
        {
            if (value is DateTime time) return time.ToString("yyyy/MM/dd HH:mm:ss");
            return value == DBNull.Value ? string.Empty : value.ToString();
        }

        /// <summary>
        /// 実行前に行の値を補う場合に上書きする (例: パスワードの暗号化)。
        /// </summary>
        protected virtual void AddExtraParams(DbCommand command, QueryType dbAction, Func<string, string> value)
        {
        }

        #region Putのデータ
        protected class PutDataRow : APIBiz.ItemRow
        {
            private readonly MasterTableBiz biz;

            public PutDataRow(MasterTableBiz parent)
                : base(parent)
            {
                biz = parent;
            }

            /// <summary>DBに対してどのような処理を行うか。</summary>
            public QueryType DbAction { get; set; }

            public string Value(string name)
            {
                int index = Array.FindIndex(biz.Fields, f => f.Name == name);
                return UploadedFields[index + 1];
            }

            private void Check(Field field, bool isKey)
            {
                string value = UploadedFields[Array.IndexOf(biz.Fields, field) + 1];
                bool required = field.Required && !(field.Auto && DbAction == QueryType.insert);
                bool allowIgnore = !isKey && DbAction != QueryType.insert;
                switch (field.Kind)
                {
                    case Kind.Int: CheckInt(field.Name, value, required, allowIgnore); break;
                    case Kind.DateTime: CheckDateTime(field.Name, value, required, allowIgnore); break;
                    default: CheckString(field.Name, value, required, allowIgnore); break;
                }
            }

            /// <summary>
            /// 入力チェック(列数、処理区分、キー、存在、各列の型)
            /// </summary>
            public override bool Valid()
            {
                if (ErrorCode != 0) return false;
                if (UploadedFields.Count != biz.Fields.Length + 1)
                {
                    // フィールドの数が合わなければ「フォーマットエラー」
                    SetResult(ResultCode.recordErrorFormat);
                    return false;
                }
                string action = UploadedFields[0];
                CheckAction("action", action);
                if (ErrorCode != 0) return false;
                if (!biz.Actions.Contains(action))
                {
                    SetResult(ResultCode.actionTypeError, "action");
                    return false;
                }
                DbAction = action == "A" ? QueryType.insert : action == "U" ? QueryType.update : action == "D" ? QueryType.delete : QueryType.upsert;

                var keys = biz.Fields.Where(f => f.Key).ToList();
                // 採番キーが空の追加・M は存在チェックなしで追加
                bool autoNew = keys.Any(f => f.Auto && string.IsNullOrEmpty(Value(f.Name)));
                if (autoNew && DbAction == QueryType.upsert) DbAction = QueryType.insert;
                foreach (var key in keys)
                {
                    Check(key, true);
                    if (ErrorCode != 0) return false;
                }
                bool exists = !autoNew && Exists();
                if (DbAction == QueryType.upsert) DbAction = exists ? QueryType.update : QueryType.insert;
                if ((DbAction != QueryType.insert || biz.RowMustExist) && !exists)
                {
                    // 更新・削除対象が無い
                    SetResult(ResultCode.dataNotFound, string.Join(",", keys.Select(k => k.Name)));
                    return false;
                }
                if (DbAction == QueryType.delete) return true;

                foreach (var field in biz.Fields.Where(f => !f.Key))
                {
                    Check(field, false);
                    if (ErrorCode != 0) return false;
                }
                var code = biz.CheckRow(Value, out string errorField);
                if (code != ResultCode.success) SetResult(code, errorField);
                return ErrorCode == 0;
            }

            private bool Exists()
            {
                using (var cmd = DbFactory.CreateCommand())
                {
                    cmd.Connection = parentBiz.ConnectionManager.GetConnection();
                    AddCommandParam(cmd, true);
                    cmd.CommandText = biz.Query("exists");
                    return Convert.ToInt32(cmd.ExecuteScalar()) > 0;
                }
            }

            /// <summary>
            /// 値を引数に設定する({ignore} と空の列は null: 更新では現在値のまま)
            /// </summary>
            private void AddCommandParam(DbCommand command, bool keysOnly)
            {
                command.Parameters.Clear();
                foreach (var field in biz.Fields.Where(f => f.Key || !keysOnly))
                {
                    string value = Value(field.Name);
                    object param = null;
                    if (!string.IsNullOrEmpty(value) && !IsIgnore(value))
                    {
                        param = field.Kind == Kind.Int ? int.Parse(value) : field.Kind == Kind.DateTime ? (object)DateTime.Parse(value) : value;
                    }
                    command.Parameters.Add(DbFactory.CreateParameter(field.ParamName, param));
                }
            }

            public void Execute(DbCommand command)
            {
                AddCommandParam(command, DbAction == QueryType.delete);
                biz.AddExtraParams(command, DbAction, name => Value(name));
                AddCommandParamSystem(command);
                command.CommandText = biz.Query(DbAction.ToString());
                command.ExecuteNonQuery();
            }
        }
        #endregion
    }
}
