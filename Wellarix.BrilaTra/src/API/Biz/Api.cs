using System;
using System.Web;
using Wellarix.BrilaTra.API.Validation;
using Wellarix.Standard.Auth;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.API.Biz
{
    /// <summary>
    /// 汎用APIの基底クラスです。
    /// リクエストの target と process から Wellarix.BrilaTra.API.Biz.{target}.{process} を生成し、
    /// 認証(Authenticate)→検証(Validate)→実行(Execute)の順に呼び出されます。
    /// </summary>
    public abstract class Api
    {
        /// <summary>リクエスト</summary>
        protected readonly HttpRequest request;
        /// <summary>コネクション</summary>
        protected readonly ConnectionManager connectionManager;
        /// <summary>認証マネージャ</summary>
        protected readonly BaseAuthManager authManager;

        protected Api(HttpRequest request, ConnectionManager connectionManager, BaseAuthManager authManager)
        {
            this.request = request;
            this.connectionManager = connectionManager;
            this.authManager = authManager;
        }

        /// <summary>
        /// リクエストの target・process に対応するAPIを生成します。
        /// </summary>
        /// <exception cref="TypeLoadException">target・process に対応するAPIが存在しない場合。</exception>
        /// <exception cref="MissingMethodException">APIに (HttpRequest, ConnectionManager, BaseAuthManager) のコンストラクタが無い場合。</exception>
        public static Api Create(HttpRequest request, ConnectionManager connectionManager, BaseAuthManager authManager)
        {
            string target = request.Params["target"];
            string process = request.Params["process"];
            if (string.IsNullOrEmpty(target) || string.IsNullOrEmpty(process))
                throw new TypeLoadException("'target' or 'process' is not specified.");

            string typeName = string.Format("{0}.{1}.{2}", typeof(Api).Namespace, target, process);
            Type type = typeof(Api).Assembly.GetType(typeName, true, false);
            if (!typeof(Api).IsAssignableFrom(type) || type.IsAbstract)
                throw new TypeLoadException(typeName + " is not an API.");

            return (Api)Activator.CreateInstance(type, request, connectionManager, authManager);
        }

        /// <summary>
        /// 認証を行います。セッションが無い場合は NoSessionException となります。
        /// </summary>
        public virtual void Authenticate()
        {
            authManager.Authenticate();
        }

        /// <summary>
        /// リクエストの検証を行います。既定ではエラーなしを返します。
        /// </summary>
        public virtual ValidationResult Validate()
        {
            return new Validator().Result();
        }

        /// <summary>
        /// 処理を実行します。
        /// </summary>
        public abstract ApiResult Execute();

        /// <summary>
        /// リクエストパラメータの基底クラスです。
        /// </summary>
        protected abstract class APIRequestParameters
        {
            /// <summary>リクエスト</summary>
            protected readonly HttpRequest request;

            public APIRequestParameters(HttpRequest request)
            {
                this.request = request;
            }

            /// <summary>
            /// パラメータ値を取得します(Params: クエリ、フォーム、Cookie、サーバ変数)。
            /// </summary>
            protected string this[string name]
            {
                get { return request.Params[name]; }
            }
        }
    }
}
