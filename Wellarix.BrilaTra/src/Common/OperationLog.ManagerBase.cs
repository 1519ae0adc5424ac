#region using
using System.Web;
using System.Web.SessionState;
#endregion

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 操作ログ(ConMasManager の Session_End から)。
    /// </summary>
    public partial class OperationLog
    {
        /// <summary>
        /// ConMasManager のセッション終了時のログアウトを記録します(Global.asax の Session_End は HttpSessionState を渡す)。
        /// </summary>
        public void LogOffManager(HttpSessionState session)
        {
            LogOffManager(new HttpSessionStateWrapper(session));
        }
    }
}
