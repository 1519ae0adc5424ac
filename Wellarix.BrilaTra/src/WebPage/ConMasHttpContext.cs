using Wellarix.BrilaTra.Auth;
using System.Web;

namespace Wellarix.BrilaTra.WebPage
{
    /// <summary>
    /// Wraps the live HttpContext so code written against HttpContextBase also gets the signed-in
    /// user alongside the request.
    /// </summary>
    public class ConMasHttpContext : HttpContextWrapper
    {
        /// <summary>
        /// ユーザー情報を取得および設定します。
        /// </summary>
        public UserInfo UserInfo { get; set; }

        /// <summary>
        /// ConMasHttpContext の新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="httpContext"> ベース パラメーターとなる context パラメーターと同じであればよい。</param>
        /// <param name="userInfo">ユーザー情報</param>
        public ConMasHttpContext(HttpContext httpContext, UserInfo userInfo) :
            base(httpContext)
        {
            // Stored as given; a null user is not rejected here, so readers of UserInfo must allow
            // for it.
            UserInfo = userInfo;
        }
    }
}
