/*
 * Exception for database failures; inside Wellarix.Standard.Db the unqualified name resolves to
 * this class, not to System.Data.Common.DbException.
 */
using System.Data.Common;

namespace Wellarix.Standard.Db
{
    /// <summary>DB接続処理に関する例外クラス。</summary>
    public class DbException : Util.BaseException
    {
        #region コンストラクタ
    
        public DbException()
        { }
        public DbException(string message) : base(message)
        { }

        #endregion
    }
}
