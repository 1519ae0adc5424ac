/*
 * Base for business-logic classes: each holds a reference to the shared ConnectionManager.
 * CreateBizInstance builds another business object of a given type wired to that same manager, so
 * a chain of such objects works on one connection and transaction. Initialize is what connects an
 * instance; the parameterless constructor leaves the reference null until it is called.
 */
using System;
using System.Data.Common;
using Wellarix.Standard.Db;
using Wellarix.Standard.WebPage;
using Wellarix.Standard.Util;

namespace Wellarix.Standard.Biz
{
    /// <summary>BIZ層ベースクラス。</summary>
    public class BaseBiz
    {
        #region メンバー変数
            /// <summary>コネクション制御用管理クラス</summary>
            protected ConnectionManager _connectionManagerRef = null;
        #endregion

        #region プロパティ

        /// <summary>コネクション制御用マネージャゲッター・セッター。</summary>
        public ConnectionManager ConnectionManager
        {
            get
            {
                return this._connectionManagerRef;
            }
            set
            {
                this._connectionManagerRef = value;
            }
        }
        #endregion

        #region メソッド

        /// <summary>コンストラクタ</summary>
        public BaseBiz()
        {
        }

        /// <summary>処理の一連の流れの初期化を行なう。</summary>
        /// <remarks>
        /// 処理の一連の流れの初期化を行なう。
        /// </remarks>
        /// <param name="connectionManagerRef">コネクション制御用管理クラス</param>
        public void Initialize(ConnectionManager connectionManagerRef)
        {
            try
            {
                _connectionManagerRef = connectionManagerRef;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as BizException carrying only the original message.
                throw new BizException(ex.Message);
            }
        }

        /// <summary>BIZインスタンス取得メソッド。</summary>
        /// <remarks>
        /// BIZインスタンスを取得する。
        /// </remarks>
        /// <param name="typeofBiz">BIZクラスタイプ形</param>
        /// <returns>BIZインスタンス</returns>
        public BaseBiz CreateBizInstance(Type typeofBiz)
        {
            try
            {
                // typeofBiz needs a public parameterless constructor and must derive from BaseBiz.
                // Otherwise the resulting MissingMethodException or InvalidCastException becomes a
                // BizException below.
                BaseBiz biz = (BaseBiz)Activator.CreateInstance(typeofBiz);
                biz.Initialize(this._connectionManagerRef);
                return biz;
            }
            catch (Exception ex)
            {
                throw new BizException(ex.Message);
            }
        }
        #endregion
    }
}
