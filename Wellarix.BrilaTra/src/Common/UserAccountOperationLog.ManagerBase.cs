#region using
using System.Web;
using Wellarix.BrilaTra.Auth;
using static Wellarix.BrilaTra.Common.UserAccountOperationLogData;
#endregion

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// ユーザーアカウントの操作ログ(ConMasManager のパスワード変更)。
    /// </summary>
    public partial class UserAccountOperationLog
    {
        /// <summary>
        /// ConMasManager で本人がパスワードを変更したことを記録します(変わっていなければ記録しません)。
        /// </summary>
        /// <param name="before">更新前のユーザー情報</param>
        /// <param name="request">リクエスト</param>
        /// <param name="updateUserId">更新したユーザーID</param>
        public void UpdateUserPasswordOwnManager(UserInfo before, HttpRequestBase request, string updateUserId)
        {
            if (before == null) return;
            UserInfo after = GetUserInfo(before.UserId);
            if (after == null || before.PassWd == after.PassWd) return;

            Insert(OperationType.Update, OperationLoginContent.UpdatetUserPassWd, AppType.Manager, after, "Manager", null,
                request?.UserHostAddress, updateUserId);
        }
    }
}
