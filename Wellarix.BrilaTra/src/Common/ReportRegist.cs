using System;
using System.Data.Common;
using System.Web;
using System.Xml.Linq;
using Wellarix.BrilaTra.Auth;
using Wellarix.BrilaTra.Biz.API;
using Wellarix.BrilaTra.WebPage;
using Wellarix.Standard.Db;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// 記録書登録機能(管理サイトの記録書自動生成から使用)
    /// 登録処理は AutoGenerateBiz.Regist に委ねます(帳票数ライセンスのチェックを含む)。
    /// </summary>
    public class ReportRegist
    {
        // DBコネクション管理
        private ConnectionManager cm;

        public ReportRegist(ConnectionManager cm)
        {
            this.cm = cm;
        }

        /// <summary>
        /// 記録書登録処理
        /// </summary>
        /// <param name="cmd">DbCommand(コネクションは cm のもの)</param>
        /// <param name="repXml">記録書XML</param>
        /// <param name="userId">ログインユーザID</param>
        /// <param name="userName">ログインユーザ名</param>
        /// <param name="hostName">ホスト名</param>
        /// <param name="date">登録日時(AutoGenerateBiz は生成時の時刻を使用します)</param>
        /// <returns>登録結果XML</returns>
        public XElement Regist(DbCommand cmd, XElement repXml, string userId, string userName, string hostName, DateTime date)
        {
            // 登録ユーザはリクエストのユーザ情報から取られる
            AutoGenerateBiz biz = HttpContext.Current == null ? new AutoGenerateBiz()
                : new AutoGenerateBiz(new ConMasHttpContext(HttpContext.Current, new UserInfo { UserId = userId, UserName = userName }));
            biz.Initialize(this.cm);
            return biz.Regist(repXml);
        }
    }
}
