using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;

using Wellarix.Standard.Db;
using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.WebPage;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// ユーザーマスタ(mst_user)のAPI Serviceクラス
    /// </summary>
    public class UserBiz : APIBiz
    {
        public UserBiz()
            : base()
        {
            // XML定義ファイル読み込み
            this.xmlFileName = "UserBiz.xml";
            queryXml = XElement.Load(System.Configuration.ConfigurationManager.AppSettings["ClientSettings"] + this.xmlFileName);
            PutDataRow.FIELDS_COUNT = Enum.GetValues(typeof(PutDataRow.Fields)).Length;
        }

        /// <summary>
        /// XMLファイルから読み込んだデータを取得します(user 要素ごとに1行)。
        /// </summary>
        protected List<List<string>> ReadDataFromXml(Stream inputStream)
        {
            XElement rootElement = XElement.Load(XmlReader.Create(inputStream));
            var uploadedData = new List<List<string>>();
            foreach (var recordElement in rootElement.Elements("user"))
            {
                var record = new List<string>(PutDataRow.FIELDS_COUNT);
                foreach (PutDataRow.Fields value in Enum.GetValues(typeof(PutDataRow.Fields)))
                    record.Add(recordElement.Element(value.ToString())?.Value ?? string.Empty);
                uploadedData.Add(record);
            }
            return uploadedData;
        }

        /// <summary>
        /// ユーザー登録(行ごとに追加・更新・削除し、行ごとの結果を返す)
        /// </summary>
        /// <param name="httpContext">コンテキスト</param>
        /// <param name="isManager">管理サイトのデータ入力からの呼び出しか</param>
        public XElement Regist(ConMasHttpContext httpContext, bool isManager)
        {
            this.httpContext = httpContext;
            if (httpContext.Request.Params["type"] != FileType.xml.ToString()
                && httpContext.Request.Params["type"] != FileType.csv.ToString())
            {
                return CommonErrorGenerator.GenerateError(2);
            }
            if (httpContext.Request.Files.Count <= 0)
            {
                return CommonErrorGenerator.GenerateError(2);
            }
            List<List<string>> uploadedData = httpContext.Request.Params["type"] == FileType.xml.ToString()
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
                                Global.logger.Error("Regist User Rollback.", e);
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
        /// ユーザー一覧取得(type=xml|csv)
        /// </summary>
        public object GetList(ConMasHttpContext httpContext)
        {
            this.httpContext = httpContext;
            if (httpContext.Request.Params["type"] != FileType.xml.ToString()
                && httpContext.Request.Params["type"] != FileType.csv.ToString())
            {
                return CommonErrorGenerator.GenerateError(2);
            }
            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = ConnectionManager.GetConnection();
                if (httpContext.Request.Params["type"] == FileType.xml.ToString())
                {
                    // withImprint=false のときは印影(approval_sign)を返さない
                    cmd.CommandText = queryXml.Element("baseQuery").Element("getXml").Value;
                    using (var ds = cmd.GetDataSet())
                    {
                        if (httpContext.Request.Params["withImprint"] == "false") ds.Tables[0].Columns.Remove("approvalSign");
                        ds.DataSetName = "conmas";
                        ds.Tables[0].TableName = "user";
                        return XElement.Parse(ds.GetXml());
                    }
                }
                httpContext.Response.ContentType = "text/plain";
                httpContext.Response.ContentEncoding = GetEncoding();
                var csv = new StringBuilder();
                cmd.CommandText = queryXml.Element("baseQuery").Element("getCsv").Value;
                using (var ds = cmd.GetDataSet())
                {
                    foreach (DataRow row in ds.Tables[0].Rows) csv.AppendLine(row[0].ToString());
                }
                return csv.ToString();
            }
        }

        /// <summary>
        /// 承認者の確認(user, password)。利用期間内のユーザーでパスワードが一致すれば code 0 と氏名・印影、違えば code 1 を返す。
        /// </summary>
        public XElement IdentifyApprover(ConMasHttpContext httpContext)
        {
            this.httpContext = httpContext;
            string userId = httpContext.Request.Params["user"];
            if (string.IsNullOrEmpty(userId))
            {
                return CommonErrorGenerator.GenerateError(2);
            }
            var result = new XElement("identifyResult");
            using (var cmd = DbFactory.CreateCommand())
            {
                cmd.Connection = ConnectionManager.GetConnection();
                string password = ConMasUtility.GetUserPassEncryption(cmd, userId, httpContext.Request.Params["password"] ?? string.Empty);
                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbFactory.CreateParameter("user_id", userId));
                cmd.CommandText = queryXml.Element("baseQuery").Element("identify").Value;
                using (var dt = cmd.GetDataSet().Tables[0])
                {
                    if (dt.Rows.Count == 0 || !password.Equals(dt.Rows[0]["password"].ToString()))
                    {
                        result.Add(new XElement("code", 1));
                    }
                    else
                    {
                        result.Add(new XElement("code", 0));
                        result.Add(new XElement("userId", dt.Rows[0]["user_id"].ToString()));
                        result.Add(new XElement("userName", dt.Rows[0]["user_name"].ToString()));
                        result.Add(new XElement("approvalSign", dt.Rows[0]["approval_sign"].ToString()));
                    }
                }
            }
            return new XElement("conmas", result);
        }

        #region Putのデータ
        protected class PutDataRow : APIBiz.ItemRow
        {
            /// <summary>一行分のフィールド数。</summary>
            public static int FIELDS_COUNT;

            public enum Fields
            {
                action,
                userId,
                password,
                userName,
                eMail,
                useStartTime,
                useEndTime
            }

            public PutDataRow(UserBiz parent)
                : base(parent)
            {
            }

            /// <summary>DBに対してどのような処理を行うか。</summary>
            public QueryType DbAction { get; set; }

            string Field(Fields field) => UploadedFields[(int)field];

            /// <summary>
            /// 入力チェック(処理区分 A/U/D/M、ユーザーID必須、日時)
            /// </summary>
            public override bool Valid()
            {
                if (ErrorCode != 0) return false;
                if (UploadedFields.Count != FIELDS_COUNT)
                {
                    SetResult(ResultCode.recordErrorFormat);
                    return false;
                }
                CheckAction(Fields.action.ToString(), Field(Fields.action));
                if (ErrorCode != 0) return false;
                CheckString(Fields.userId.ToString(), Field(Fields.userId), true, false);
                if (ErrorCode != 0) return false;

                bool exists;
                using (var cmd = DbFactory.CreateCommand())
                {
                    cmd.Connection = parentBiz.ConnectionManager.GetConnection();
                    cmd.CommandText = "SELECT COUNT(*) FROM mst_user WHERE user_id = :user_id";
                    cmd.Parameters.Add(DbFactory.CreateParameter("user_id", Field(Fields.userId)));
                    exists = Convert.ToInt32(cmd.ExecuteScalar()) > 0;
                }
                switch (Field(Fields.action))
                {
                    case "A": DbAction = QueryType.insert; break;
                    case "U": DbAction = QueryType.update; break;
                    case "D": DbAction = QueryType.delete; break;
                    default: DbAction = exists ? QueryType.update : QueryType.insert; break;
                }
                if (DbAction != QueryType.insert && !exists)
                {
                    // 更新・削除対象のユーザーが無い
                    SetResult(ResultCode.dataNotFound, Fields.userId.ToString());
                    return false;
                }
                if (DbAction == QueryType.delete) return true;

                CheckString(Fields.password.ToString(), Field(Fields.password), true, DbAction);
                if (ErrorCode != 0) return false;
                CheckString(Fields.userName.ToString(), Field(Fields.userName), true, DbAction);
                if (ErrorCode != 0) return false;
                CheckString(Fields.eMail.ToString(), Field(Fields.eMail), false, DbAction);
                if (ErrorCode != 0) return false;
                CheckDateTime(Fields.useStartTime.ToString(), Field(Fields.useStartTime), false, DbAction);
                if (ErrorCode != 0) return false;
                CheckDateTime(Fields.useEndTime.ToString(), Field(Fields.useEndTime), false, DbAction);
                return ErrorCode == 0;
            }

            /// <summary>
            /// 値を引数に設定する({ignore} の列は現在値のまま、空の日時は null)
            /// </summary>
            private void AddCommandParam(DbCommand command)
            {
                Func<Fields, object> value = f => IsIgnore(Field(f)) ? null : Field(f);
                Func<Fields, object> time = f => string.IsNullOrEmpty(Field(f)) || IsIgnore(Field(f)) ? null : (object)DateTime.Parse(Field(f));
                string password = IsIgnore(Field(Fields.password)) ? null : ConMasUtility.GetUserPassEncryption(command, Field(Fields.userId), Field(Fields.password));
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter("user_id", Field(Fields.userId)));
                command.Parameters.Add(DbFactory.CreateParameter("password", password));
                command.Parameters.Add(DbFactory.CreateParameter("user_name", value(Fields.userName)));
                command.Parameters.Add(DbFactory.CreateParameter("e_mail", value(Fields.eMail)));
                command.Parameters.Add(DbFactory.CreateParameter("use_start_time", time(Fields.useStartTime)));
                command.Parameters.Add(DbFactory.CreateParameter("use_end_time", time(Fields.useEndTime)));
                command.Parameters.Add(DbFactory.CreateParameter("ignore_start_time", IsIgnore(Field(Fields.useStartTime)) ? "1" : "0"));
                command.Parameters.Add(DbFactory.CreateParameter("ignore_end_time", IsIgnore(Field(Fields.useEndTime)) ? "1" : "0"));
            }

            public void Execute(DbCommand command)
            {
                if (DbAction == QueryType.delete)
                {
                    command.Parameters.Clear();
                    command.Parameters.Add(DbFactory.CreateParameter("user_id", Field(Fields.userId)));
                }
                else
                {
                    AddCommandParam(command);
                }
                AddCommandParamSystem(command);
                command.CommandText = parentBiz.queryXml.Element("baseQuery").Element(DbAction.ToString()).Value;
                command.ExecuteNonQuery();
            }
        }
        #endregion
    }
}
