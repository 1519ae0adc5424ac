/*
 * Base for ASP.NET pages that need a database connection and authorization around each request.
 * InitializeCulture, which ASP.NET runs before Page_Load, binds the AuthManager to this page's
 * HTTP objects and sets the thread culture. Page_Load checks expiry, opens a ConnectionManager for
 * the ConnectionName entry and hands it to the AuthManager. It runs token, authentication and
 * other-use checks by the flags and the LicenseMode setting, and can check the daily aggregation
 * flag and remove this terminal's sync row. Page_Unload closes and disposes the connection. A
 * subclass must set AuthManager before InitializeCulture runs.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Configuration;
using System.Web;
using Wellarix.Standard.Auth;
using Wellarix.Standard.Biz;
using Wellarix.Standard.Db;
using Wellarix.Standard.Util;

namespace Wellarix.Standard.WebPage
{
    /// <summary>Webページベースクラス。</summary>
    public class BaseWebPage : System.Web.UI.Page
    {
        #region メンバ変数

        /// <summary>コネクション(プロバイダ非依存)</summary>
        protected ConnectionManager connectionManager;

        #endregion

        #region プロパティ

        /// <summary>コネクション名</summary>
        private string _connectionName = "db";

        /// <summary>認証フラグ</summary>
        private bool _authenticAct = true;

        /// <summary>トークンチェックフラグ</summary>
        private bool _tokenCheckAct = true;

        /// <summary>毎日集計実行チェックフラグ</summary>
        private bool _ddDataRunTimeCheckAct = false;

        /// <summary>
        /// カスタムマスタ用同期端末削除フラグ
        /// true:Page_Load時にterm_idから関わるレコードを削除する
        /// false:Page_Load時にterm_idから関わるレコードを削除しない
        /// </summary>
        public bool DeleteCustomMasterSyncTerminal { get; set; } = false;

        /// <summary>認証マネージャ</summary>
        private BaseAuthManager authManager;

        #endregion

        #region コンストラクタ

        /// <summary>コンストラクタ。</summary>
        public BaseWebPage()
        {
        }

        #endregion

        #region 継承メソッド

        /// <summary>初期化イベントのカスタム化。</summary>
        protected override void InitializeCulture()
        {

            try
            {
                Global.logger.Debug("Start");

                string culureName = string.Empty;
                //ブラウザの言語設定
                if (this.Request.UserLanguages != null)
                {
                    // The first listed browser language is taken; a request with no
                    // Accept-Language header falls back to the DefaultCulcure setting.
                    culureName = this.Request.UserLanguages[0];
                }
                else
                {
                    culureName = ConfigurationManager.AppSettings["DefaultCulcure"];
                }
                // Must come before reading UserInfo, because SetHttpContext loads the user from
                // session; AuthManager must already be assigned or this line throws.
                authManager.SetHttpContext(this);
                //ユーザー言語情報がある場合は、ユーザー情報を優先する
                if (authManager.UserInfo != null)
                {
                    // A signed-in user's non-empty culture name overrides both the browser
                    // language and the default.
                    if (!authManager.UserInfo.CultureName.Equals(string.Empty))
                    {
                        culureName = authManager.UserInfo.CultureName;
                    }
                }
                authManager.SetCulcure(culureName);
                base.InitializeCulture();
            }
            catch (Exception ex)
            {
                Global.logger.Error(Request.UserHostName, ex);
                throw ex;
            }
            finally
            {
                Global.logger.Debug("End");
            }
        }

        /// <summary>BIZインスタンス取得メソッド。</summary>
        /// <remarks>
        /// BIZインスタンスを取得する。
        /// </remarks>
        /// <param name="typeofBiz">BIZクラスタイプ形</param>
        /// <returns>BIZインスタンス</returns>
        protected BaseBiz CreateBizInstance(Type typeofBiz)
        {
            try
            {
                Global.logger.Debug("Start");

                // Same as BaseBiz.CreateBizInstance, but wires the new object to this page's
                // connection manager, which exists only after Page_Load has created it.
                BaseBiz biz = (BaseBiz)Activator.CreateInstance(typeofBiz);
                biz.Initialize(this.connectionManager);
                return biz;
            }
            catch (Exception ex)
            {
                throw new BizException(ex.Message);
            }
            finally
            {
                Global.logger.Debug("End");
            }
        }

        #endregion

        #region セッター・ゲッター

        /// <summary>認可フラグゲッター・セッター。</summary>
        public bool AuthenticAct
        {
            get
            {
                return _authenticAct;
            }
            set
            {
                this._authenticAct = value;
            }
        }

        /// <summary>トークンフラグゲッター・セッター。</summary>
        public bool TokenCheckAct
        {
            get
            {
                return _tokenCheckAct;
            }
            set
            {
                this._tokenCheckAct = value;
            }
        }

        /// <summary>毎日集計実行フラグゲッター・セッター。</summary>
        public bool DdDataRunTimeCheckAct
        {
            get
            {
                return _ddDataRunTimeCheckAct;
            }
            set
            {
                this._ddDataRunTimeCheckAct = value;
            }
        }

        /// <summary>コネクション名ゲッター・セッター。</summary>
        public string ConnectionName
        {
            get
            {
                return this._connectionName;
            }
            set
            {
                this._connectionName = value;
            }
        }

        /// <summary>コンテキストゲッター。</summary>
        public HttpContext ContextAll
        {
            get
            {
                // Exposes the protected Page.Context so BaseAuthManager.SetHttpContext can read
                // it.
                return Context;
            }
        }

        /// <summary>認証マネージャゲッター・セッター。</summary>
        public BaseAuthManager AuthManager
        {
            get
            {
                return this.authManager;
            }
            set
            {
                this.authManager = value;
            }
        }

        #endregion

        #region イベントハンドラ

        /// <summary>ロードイベントハンドラ。</summary>
        protected virtual void Page_Load(object sender, EventArgs e)
        {

            Global.logger.Debug("Start");

            // Response.Cacheを設定する
            Response.Cache.SetCacheability(System.Web.HttpCacheability.NoCache);

            // A failed check throws before any connection is opened.
            if (!Utility.CheckExpiration())
            {
                throw new System.Exception("Expiration");
            }

            // ConnectionName, "db" by default, must name a connectionStrings entry; the connection
            // is opened here and stays open until Page_Unload.
            connectionManager = new ConnectionManager(ConfigurationManager.ConnectionStrings[_connectionName].ConnectionString);
            connectionManager.Connection.Open();
            authManager.MyConnection = connectionManager;
            // Unless LicenseMode is exactly "true", token checking is turned off for this request,
            // which also skips CheckOtherUse below.
            if (ConfigurationManager.AppSettings["LicenseMode"] != "true")
            {
                this.TokenCheckAct = false;
            }
            if (this.TokenCheckAct)
            {
                // The token check runs before Authenticate, and both see the connection assigned
                // just above.
                this.authManager.CheckToken();
            }
            if (this.AuthenticAct)
            {
                this.authManager.Authenticate();
                if (TokenCheckAct)
                {
                    if (this.TokenCheckAct ) this.authManager.CheckOtherUse();
                }
            }

            //毎日集計終了チェック
            if (this.DdDataRunTimeCheckAct)
            {
                const string NO = @"DD_DATA_GENERATE_FLG";

                using (DbCommand com = DbFactory.CreateCommand())
                {
                    // Uses the page's already open connection, so GetDataSet's Fill neither opens
                    // nor closes it.
                    com.Connection = this.connectionManager.GetConnection();

                    // SQL文を作成
                    com.CommandText = "SELECT DC7_T_PARAM_VALUE FROM DC7_COMMON_PARAM WHERE DC7_T_PARAM_NO = :paramNo ";

                    // パラメータ追加
                    DbParameter paramNo = DbFactory.CreateParameter("paramNo", NO);
                    com.Parameters.Clear();
                    com.Parameters.Add(paramNo);

                    // パラメータを取得
                    using (var dtParam = CommandUtility.GetDataSet(com).Tables["Table"])
                    {
                        if (dtParam.Rows.Count > 0)
                        {
                            // Only the stored string "0" lets the page continue, and so does a
                            // missing row. "1", DBNull or any other value throws
                            // DdDataRunTimeException.
                            if (!dtParam.Rows[0].ItemArray[0].Equals("0"))
                            {
                                throw new Wellarix.Standard.Auth.DdDataRunTimeException();
                            }
                        }
                    }
                }
            }

            // カスタムマスタ用同期端末削除フラグがtrueの場合のみ削除を実行する
            if (DeleteCustomMasterSyncTerminal)
            {
                // セッション情報から端末IDを取得して、カスタムマスタ用アップロード端末一覧テーブルから削除する
                int termId;
                // A missing or non-numeric "termId" in session skips the delete.
                if (Session["termId"] != null && int.TryParse(Session["termId"].ToString(), out termId))
                {
                    // custom_master_synching_terminal内の処理中端末情報を削除する
                    using (DbCommand com = DbFactory.CreateCommand())
                    {
                        com.Connection = connectionManager.GetConnection();
                        com.CommandText = @"
                            DELETE FROM custom_master_synching_terminal
                            WHERE term_id = :term_id";
                        com.Parameters.Clear();
                        com.Parameters.Add(DbFactory.CreateParameter("term_id", termId));
                        // 特殊なエラーケースのログを出力するためここで結果を確認する
                        if (com.ExecuteNonQuery() > 0)
                        {
                            // Logged only when at least one row was actually deleted.
                            Global.logger.Debug("Delete custom_master_synching_terminal term_id:" + termId);
                        }
                    }
                }
            }

            Global.logger.Debug("End");
        }

        /// <summary>アンロードイベントベントハンドラ。</summary>
        protected virtual void Page_Unload(object sender, EventArgs e)
        {
            try
            {
                Global.logger.Debug("Start");

                if (connectionManager != null)
                {
                    if (connectionManager.Connection != null)
                    {
                        if (connectionManager.Connection.State != System.Data.ConnectionState.Closed)
                        {
                            // Dispose follows and also clears the manager's transaction and
                            // connection references.
                            connectionManager.Connection.Close();
                        }
                    }
                    connectionManager.Dispose();
                }
            }
            catch (Exception ex)
            {
                Global.logger.Error(Request.UserHostName, ex);
                throw ex;
            }
            finally
            {
                Global.logger.Debug("End");
            }
        }
        #endregion
    }
}
