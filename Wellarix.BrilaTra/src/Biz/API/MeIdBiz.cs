/*
 * Serves the Microsoft Entra ID API calls. These report which sign-in mode is active, resolve a
 * conmas user ID from an Entra ID token, export the user-to-Entra mapping from mst_user as XML or
 * CSV, and import such a file to update it. AppAzureOidcAuth is built lazily from HttpContext's
 * Request and Response, so the pre-auth entry points assign HttpContext before using it.
 * ConMasUtility is built lazily from the ConnectionManager. Import turns the upload into lists of
 * strings, then wraps each list in a UserMeIdRow to validate and update through one shared
 * command. GenerateResult builds the response from all rows, while request-level failures return
 * CommonErrorGenerator.GenerateError(2).
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml;
using System.Xml.Linq;
using Wellarix.BrilaTra.Auth.Azure;
using Wellarix.BrilaTra.Util;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Biz.API
{
    public class MeIdBiz : APIBiz
    {
        /// <summary>
        /// The AppAzureOidcAuth getter dereferences this, so it must be set before that property is
        /// first read.
        /// </summary>
        public HttpContextBase HttpContext { get; set; } = null;

        private IConMasUtility _conMasUtility = null;
        /// <summary>
        /// Created on first read over this instance's ConnectionManager and then cached; the setter
        /// lets another IConMasUtility be supplied in its place.
        /// </summary>
        public IConMasUtility ConMasUtility
        {
            get
            {
                if (_conMasUtility == null)
                {
                    _conMasUtility = new ConMasUtility(this.ConnectionManager);
                }
                return _conMasUtility;
            }
            set
            {
                _conMasUtility = value;
            }
        }

        private AzureOidcAuth _appAzureOidcAuth = null;
        public AzureOidcAuth AppAzureOidcAuth
        {
            get
            {
                if (_appAzureOidcAuth == null) {
                    // Built once from the HttpContext set at the time and cached, so assigning a
                    // later HttpContext does not rebuild it.
                    _appAzureOidcAuth = new AppAzureOidcAuth(
                        this.ConnectionManager,
                        this.HttpContext.Request,
                        this.HttpContext.Response
                    );
                }
                return _appAzureOidcAuth;
            }
            set
            {
                _appAzureOidcAuth = value;
            }
        }

        //---------------------------------------------------------------
        //
        // API preAuth用の呼び出し
        //
        //---------------------------------------------------------------
        // 認証方式取得API
        public XElement GetAuthenticationType(HttpContextBase httpContext)
        {
            this.HttpContext = httpContext;

            XElement root = new XElement("conmas");

            // 認証方式が有効かどうかチェックする
            string authenticationType = "0";
            // The "AD" app setting takes precedence and gives "1" even when ENABLE_MEID is on. "2"
            // needs a non-AD setting and the LOGIN_SETTING / ENABLE_MEID common value "1";
            // otherwise "0".
            if (ConfigurationManager.AppSettings["AuthType"] == "AD")
            {
                authenticationType = "1";
            }
            else if (this.ConMasUtility.GetMstCommonValue("LOGIN_SETTING", "ENABLE_MEID", string.Empty) == "1")
            {
                authenticationType = "2";
            }
            root.Add(new XElement(
                "authenticationType",
                authenticationType
            ));

            // Microsoft Entra IDで認証する場合
            if (authenticationType == "2")
            {
                // Client settings are written only in mode "2": allowSso as "1" or "0", and always
                // the two scopes openid and profile.
                XElement meIdSettingsElement = new XElement("meIdSetting");
                meIdSettingsElement.Add(new XElement(
                    "clientId",
                    this.AppAzureOidcAuth.ClientId
                ));
                meIdSettingsElement.Add(new XElement(
                    "tenantId",
                    this.AppAzureOidcAuth.TenantId
                ));
                meIdSettingsElement.Add(new XElement(
                    "allowSso",
                    this.AppAzureOidcAuth.AllowSso ? "1" : "0"
                ));
                meIdSettingsElement.Add(new XElement(
                    "scopes",
                    new XElement(
                        "scope",
                        "openid"
                    ),
                    new XElement(
                        "scope",
                        "profile"
                    ))
                );
                root.Add(meIdSettingsElement);
            }

            return root;
        }

        // ユーザーID取得API
        public XElement GetUserId(HttpContextBase httpContext)
        {
            // Lists the accepted inputType values; it holds only 0.
            int[] inputTypeErrorValues = { 0 };

            this.HttpContext = httpContext;

            int inputTypeValue;

            XElement root = new XElement("conmas");

            // パラメータ 入力値種別 取得
            if (string.IsNullOrEmpty(httpContext.Request.Params["inputType"]))
            {
                // A missing or empty inputType and a non-integer or unlisted value both end with
                // error 2, each logged with its own message.
                Global.logger.Error("inputType parameter not exist.");
                return CommonErrorGenerator.GenerateError(2);
            }
            else if (!int.TryParse(httpContext.Request.Params["inputType"], out inputTypeValue) || !inputTypeErrorValues.Contains(inputTypeValue))
            {
                Global.logger.Error("inputType parameter is invalid. [" + httpContext.Request.Params["inputType"] + "]");
                return CommonErrorGenerator.GenerateError(2);
            }

            // Only 0 passes validation, so this branch always runs. A failed token check returns
            // error 2, while a valid token with no mapped user still returns the root element with
            // an empty userId.
            if (inputTypeValue == 0)
            {
                // Microsoft Entra IDのトークンによる認証
                try
                {
                    AzureUser azureUser = this.AppAzureOidcAuth.Authenticate();
                    string userId = this.AppAzureOidcAuth.GetUserIdByAzureUser(azureUser);

                    root.Add(new XElement(
                        "userId",
                        userId
                    ));
                }
                catch (OidcAuthFailureException e)
                {
                    Global.logger.Error("authentication failed.", e);

                    // バリデーションエラー(認証失敗)
                    return CommonErrorGenerator.GenerateError(2);
                }
                catch (UserNotFoundException e2)
                {
                    // ユーザーが見つからなかった場合は、空値を返す
                    Global.logger.Error("conmas user not found.", e2);

                    // The caller receives an empty userId element instead of an error document.
                    root.Add(new XElement(
                        "userId",
                        string.Empty
                    ));
                }
            }
            return root;
        }

        /// <summary>
        /// ユーザーID-Microsoft Entra IDオブジェクトID-MicrosoftEntraIDユーザープリンシパル名CSVまたはXMLファイルをダウンロードする
        /// </summary>
        /// <param name="httpContext">httpContext</param>
        /// <returns>ファイル情報</returns>
        public object GetList(ConMasHttpContext httpContext)
        {
            // "type" must equal the FileType member name "xml" or "csv" exactly, compared
            // case-sensitively; anything else, including a missing value, gives error 2.
            this.httpContext = httpContext;

            // 出力種別
            if (httpContext.Request.Params["type"] != FileType.xml.ToString() && httpContext.Request.Params["type"] != FileType.csv.ToString())
            {
                return CommonErrorGenerator.GenerateError(2);
            }
            else if (httpContext.Request.Params["type"] == FileType.xml.ToString())
            {
                return GetListXml();
            }
            else
            {
                // Only the CSV branch sets content type and encoding on the response here; the XML
                // branch returns the element unchanged.
                httpContext.Response.ContentType = "text/plain";
                httpContext.Response.ContentEncoding = base.GetEncoding();

                return GetListCsv();
            }
        }

        private XElement GetListXml()
        {
            XElement result = new XElement("conmas");

            // After renaming, GetXml yields a conmas root with one user element per row, whose
            // children are named by the query aliases userId, meidUpn and meidOid.
            using (DataSet ds = GetList())
            {
                ds.DataSetName = "conmas";
                ds.Tables[0].TableName = "user";
                result = XElement.Parse(ds.GetXml());
            }

            return result;
        }

        private string GetListCsv()
        {
            StringBuilder result = new StringBuilder();

            using (DataSet ds = GetList())
            {

                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Each row becomes one line with every field in double quotes and no header
                    // line. The column order matches UserMeIdRow.Fields, the positions Valid reads
                    // uploaded fields from.
                    result.AppendLine(string.Format(
                        "\"{0}\",\"{1}\",\"{2}\"",
                        dr["userId"],
                        dr["meidUpn"],
                        dr["meidOid"]
                    ));
                }

            }

            return result.ToString();
        }

        private DataSet GetList()
        {
            using (DbCommand command = DbFactory.CreateCommand())
            {
                command.Connection = this.ConnectionManager.GetConnection();
                // The admin user is excluded through a parameter, COALESCE turns NULL columns into
                // empty strings, and rows come back ordered by user_id.
                command.CommandText = @"
                        SELECT
                          user_id AS ""userId""
                        , COALESCE(meid_upn, '') AS ""meidUpn""
                        , COALESCE(meid_oid, '') AS ""meidOid""
                        FROM mst_user
                        WHERE user_id <> :conmasadmin
                        ORDER BY user_id";
                
                command.Parameters.Clear();
                command.Parameters.Add(DbFactory.CreateParameter(
                    "conmasadmin",
                    Wellarix.BrilaTra.Util.ConMasUtility.GetConmasAdminUserId()
                ));

                // Only the command is disposed by the using block; the connection comes from
                // ConnectionManager and is not closed here.
                return Wellarix.Standard.Db.CommandUtility.GetDataSet(command);
            }
        }

        public XElement Regist(ConMasHttpContext httpContext)
        {
            this.httpContext = httpContext;

            // 出力種別
            if (httpContext.Request.Params["type"] != FileType.xml.ToString() && httpContext.Request.Params["type"] != FileType.csv.ToString())
            {
                // Uses the same "type" check as GetList, then requires at least one uploaded file
                // with positive length; only the first file is read.
                return CommonErrorGenerator.GenerateError(2);
            }
            // ファイル存在チェック
            else if (httpContext.Request.Files == null || httpContext.Request.Files.Count == 0 || httpContext.Request.Files[0].ContentLength <= 0)
            {
                return CommonErrorGenerator.GenerateError(2);
            }

            List<List<string>> itemList;

            // データをリスト化
            if (httpContext.Request.Params["type"] == FileType.xml.ToString())
            {
                // XMLデータ
                itemList = ReadDataFromXml(httpContext.Request.Files[0].InputStream);
            }
            else
            {
                // CSVデータ
                // エンコード、1行目を無視するかは任意で設定する
                itemList = ReadDataFromCsv(httpContext.Request.Files[0].InputStream, GetEncoding(), false);
            }

            List<ItemRow> items = new List<ItemRow>();

            // One command serves every row; Update clears its parameters before adding its own
            // each time.
            using (DbCommand command = Wellarix.Standard.Db.DbFactory.CreateCommand())
            {
                command.Connection = this.ConnectionManager.GetConnection();

                // リストが取得できた場合
                foreach (List<string> list in itemList)
                {
                    UserMeIdRow item = new UserMeIdRow(this);

                    item.UploadedFields = list;
                    // Rows that fail Valid skip the update but are still added to items, so their
                    // error codes appear in the result.
                    if (item.Valid())
                    {
                        // 更新
                        try
                        {
                            // Zero affected rows, for an unknown user_id or the admin user, is
                            // reported as dataNotFound with the userId.
                            if (item.Update(command) == 0)
                            {
                                // 更新対象データなし
                                item.SetResult(ResultCode.dataNotFound, "userId=" + item.UserId);
                            }
                        }
                        catch (Exception e)
                        {
                            // A database error is logged and marked on that row only, and the loop
                            // goes on with the next row.
                            Global.logger.Error("update failed.", e);
                            item.SetResult(ResultCode.recordErrorDb);
                        }
                    }
                    items.Add(item);
                }
            }
            return GenerateResult(items);
        }

        // XMLファイルの内容からリストを作成して返却
        private List<List<string>> ReadDataFromXml(Stream inputStream)
        {
            XElement xRoot = null;

            try
            {
                // A stream that is not well-formed XML is logged and the exception is thrown on to
                // the caller.
                xRoot = XElement.Load(XmlReader.Create(inputStream));
            }
            catch (Exception e)
            {
                Global.logger.Error("Open XML File Error.", e);
                throw e;
            }

            Func<XElement, string> toStringElementValue;
            toStringElementValue = (element) => { return element == null ? string.Empty : element.Value; };

            try
            {
                List<List<string>> itemList = new List<List<string>>();

                // Only direct user children of the root are read, and the root's own name is not
                // checked.
                foreach (XElement xElement in xRoot.Elements("user"))
                {
                    var itemsInformation = new List<string>();

                    // Values are collected in Fields enum order whatever their order in the file.
                    // A missing child is skipped, not padded, so a user with two of three children
                    // gives a two-item list that Valid rejects as recordErrorFormat.
                    foreach (UserMeIdRow.Fields field in Enum.GetValues(typeof(UserMeIdRow.Fields)))
                    {
                        if (xElement.Element(field.ToString()) != null)
                        {
                            itemsInformation.Add(toStringElementValue(xElement.Element(field.ToString())));
                        }
                    }

                    itemList.Add(itemsInformation);
                }
                return itemList;
            }
            catch (Exception e)
            {
                Global.logger.Error("Read XML File Error.", e);
                throw e;
            }
        }
    }
}
