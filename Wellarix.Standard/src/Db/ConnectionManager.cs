/*
 * Owns one provider-specific database connection and at most one transaction for a unit of work.
 * The constructor asks DbFactory for a new connection and optionally sets its connection string.
 * Opening is left to callers such as BaseWebPage or TransactionManager.BeginTransaction, which
 * also stores the transaction through the internal setter. Dispose releases the transaction first,
 * then closes and disposes the connection, and clears both fields.
 */
using System;
using System.Data;
using System.Data.Common;
using Wellarix.Standard.Util;

namespace Wellarix.Standard.Db
{
	/// <summary>コネクション制御用管理クラス。</summary>
    public class ConnectionManager : IDisposable
    {
        #region メンバー

        /// <summary>データベースコネクション
        /// <para> variable:_connectionRef</para>
        /// </summary>
        internal DbConnection Connection
        {
            // Internal so that code in this assembly can open the connection and start
            // transactions; other callers use GetConnection.
            get { return _connectionRef; }
        }

        /// <summary>データベーストランザクション
        /// <para> variable:_transactionRef</para>
        /// </summary>
        internal DbTransaction Transaction
        {
            get { return _transactionRef; }
            set { _transactionRef = value; }
        }

        /// <summary>コネクション情報取得メソッド。</summary>
        /// <remarks>
        /// アプリケーションコネクションの取得を行なう。
        /// </remarks>
        /// <returns>アプリケーションコネクション</returns>
        public DbConnection GetConnection()
        {
            return _connectionRef;
        }

        #region メンバー変数
            /// <summary>アプリケーションコネクション変数</summary>
            private DbConnection _connectionRef = null;

            /// <summary>アプリケーショントランザクション変数</summary>
            private DbTransaction _transactionRef = null;

        #endregion

        #endregion
       
        #region メソッド

        /// <summary>コンストラクタ</summary>
        public ConnectionManager()
        {
            try
            {
                _connectionRef = DbFactory.CreateConnection();
                _transactionRef = null;
            }
            catch (Exception ex)
            {
                // Factory failures, including a provider class that cannot be created, surface as
                // DbException with only the message.
                throw new DbException(ex.Message);
            }
        }
        /// <summary>コンストラクタ</summary>
        public ConnectionManager(string connectionString) : this()
        {
            try
            {
                // The chained parameterless constructor has already created the connection, so
                // only its connection string is set here.
                _connectionRef.ConnectionString = connectionString;
            }
            catch (Exception ex)
            {
                throw new DbException(ex.Message);
            }
        }

        /// <summary>Disposeメソッド</summary>
        public void Dispose()
        {
            try
            {
                // トランザクションを削除する
                if (_transactionRef != null)
                {
                    // The transaction is released before its connection is closed.
                    _transactionRef.Dispose();
                    _transactionRef = null;
                }

                // 接続を閉じて削除する
                if (_connectionRef != null)
                {
                    if (_connectionRef.State == ConnectionState.Open)
                    {
                        _connectionRef.Close();
                    }
                    _connectionRef.Dispose();
                    // Both fields end up null, so a second Dispose does nothing.
                    _connectionRef = null;
                }
            }
            catch (Exception ex)
            {
                throw new DbException(ex.Message);
            }
        }

        #endregion
    }
}
