/*
 * Starts, commits and rolls back the transaction held by a ConnectionManager. BeginTransaction
 * opens the connection when it is closed and stores the new transaction in the manager, so Commit
 * or Abort must receive that same manager afterwards. Every failure reaches the caller as this
 * namespace's DbException. Ones raised here pass through unchanged, and others are wrapped with
 * only their message.
 */
using System;
using System.Data;
using System.Data.Common;

namespace Wellarix.Standard.Db
{
    /// <summary>トランザクション制御クラス。</summary>
    public class TransactionManager
    {
        #region コンストラクタ

        /// <remarks>
        ///	オブジェクトのインスタンスを作成する。
        /// </remarks>
        public TransactionManager()
        { }

        #endregion

        /// <summary>ディスパッチ処理時のトランザクション開始を行なう。</summary>
        /// <remarks>
        /// ディスパッチ処理時のトランザクション開始を行なう。
        /// </remarks>
        /// <param name="connectionManagerRef">コネクション管理クラスのインスタンス</param>
        /// <exception cref="DbException"> DB接続異常 </exception>
        /// <returns></returns>
        public void BeginTransaction(ConnectionManager connectionManagerRef)
        {
            try
            {
                if (connectionManagerRef.Connection != null)
                {
                    // Only a Closed connection is opened; one that is already open is reused.
                    if (connectionManagerRef.Connection.State == ConnectionState.Closed)
                    {
                        connectionManagerRef.Connection.Open();
                    }
                    // Any earlier transaction in the manager is replaced by reference, without
                    // being committed or disposed.
                    connectionManagerRef.Transaction = connectionManagerRef.Connection.BeginTransaction();
                }
                else
                {
                    // Thrown inside the try, so the catch (DbException) below rethrows it
                    // unchanged instead of wrapping it.
                    throw new DbException("Connection is null.");
                }
            }
            catch (DbException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new DbException(ex.Message);
            }
        }

        /// <summary>ディスパッチ処理時のトランザクションのコミットを行なう。</summary>
        /// <remarks>
        /// ディスパッチ処理時のトランザクションのコミットを行なう。
        /// </remarks>
        /// <param name="connectionManagerRef">コネクション管理クラスのインスタンス</param>
        /// <exception cref="DbException"> DB接続異常 </exception>
        /// <returns></returns>
        public void CommitTransaction(ConnectionManager connectionManagerRef)
        {
            try
            {
                // A transaction whose Connection is null is treated the same as no transaction.
                if (connectionManagerRef.Transaction != null && connectionManagerRef.Transaction.Connection != null)
                {
                    connectionManagerRef.Transaction.Commit();
                }
                else
                {
                    // Reached when commit is called before any transaction was begun on this
                    // manager.
                    throw new DbException("Transaction is not added.");
                }
            }
            catch (DbException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new DbException(ex.Message);
            }
        }

        /// <summary>ディスパッチ処理時のトランザクションのロールバックを行なう。</summary>
        /// <remarks>
        /// ディスパッチ処理時のトランザクションのロールバックを行なう。
        /// </remarks>
        /// <param name="connectionManagerRef">コネクション管理クラスのインスタンス</param>
        /// <exception cref="DbException"> DB接続異常 </exception>
        /// <returns></returns>
        public void AbortTransaction(ConnectionManager connectionManagerRef)
        {
            try
            {
                if (connectionManagerRef.Transaction != null && connectionManagerRef.Transaction.Connection != null)
                {
                    // Rolls back but leaves the transaction object in the manager;
                    // ConnectionManager.Dispose releases it later.
                    connectionManagerRef.Transaction.Rollback();
                }
                else
                {
                    throw new DbException("Transaction is not added.");
                }
            }
            catch (DbException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new DbException(ex.Message);
            }
        }
    }
}
