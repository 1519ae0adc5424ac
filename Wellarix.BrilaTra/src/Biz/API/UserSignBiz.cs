using System.Data.Common;
using System.Xml.Linq;

using Wellarix.Standard.Db;
using Wellarix.BrilaTra.WebPage;

namespace Wellarix.BrilaTra.Biz.API
{
    /// <summary>
    /// ユーザー印影(mst_user.approval_sign)のAPI Serviceクラス
    /// </summary>
    public class UserSignBiz : MasterTableBiz
    {
        private static readonly Field[] fields =
        {
            new Field("userId", key: true),
            new Field("approvalSign", required: true)
        };

        public UserSignBiz()
            : base("UserSignBiz.xml")
        {
        }

        protected override Field[] Fields => fields;

        protected override string ElementName => "userSign";

        /// <summary>印影は既存ユーザーにだけ付ける</summary>
        protected override bool RowMustExist => true;
    }
}
