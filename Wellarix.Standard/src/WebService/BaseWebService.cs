using Wellarix.Standard.Auth;

namespace Wellarix.Standard.WebService
{
    /// <summary>Webサービスベースクラス。</summary>
    public class BaseWebService : System.Web.Services.WebService
    {
        /// <summary>認証マネージャ(派生クラスで設定する)</summary>
        protected BaseAuthManager authManager;
    }
}
