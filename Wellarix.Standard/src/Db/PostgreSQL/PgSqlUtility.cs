/*
 * Implements IDbUtility for PostgreSQL on top of the Devart PgSqlProviderFactory singleton, and
 * every creation method forwards to that factory. The named CreateParameter overload also sets
 * PgSqlType from the value's runtime type through EstimateType. Callers of
 * DbFactory.CreateParameter(name, value) therefore get a typed parameter without choosing one.
 * DbFactory instantiates this class by name as its default provider.
 */
using System;
using System.Data.Common;
using Devart.Data.PostgreSql;


namespace Wellarix.Standard.Db.PostgreSQL
{
	/// <summary>データベースプロバイダ依存共通処理。</summary>
    public class PgSqlUtility : IDbUtility
    {
 		/// <summary>プロバイダファクトリインスタンス</summary>
		PgSqlProviderFactory _factory	=	PgSqlProviderFactory.Instance;

        #region IDbUtility メンバ

		/// <summary>プロバイダファクトリオブジェクト取得メソッド。</summary>
		/// <remarks>
		/// プロバイダファクトリオブジェクトを取得する。
		/// </remarks>
		/// <returns>DbProviderFactoryオブジェクト</returns>
		public DbProviderFactory GetFactory()
        {
            // Returns the same singleton that _factory holds.
            return PgSqlProviderFactory.Instance;
        }
		/// <summary>DBコマンドオブジェクト取得メソッド。</summary>
        /// <remarks>
		/// プロバイダファクトリオブジェクトからDBコマンドオブジェクトを取得する。
        /// </remarks>
        /// <returns>DbCommandオブジェクト</returns>
        public DbCommand CreateCommand()
        {
            return _factory.CreateCommand();
        }
        /// <summary>DBコマンドビルダオブジェクト取得メソッド。</summary>
        /// <remarks>
        /// プロバイダファクトリオブジェクトからDBコマンドビルダオブジェクトを取得する。
        /// </remarks>
        /// <returns>DbCommandBuilderオブジェクト</returns>
        public DbCommandBuilder CreateCommandBuilder()
        {
            return _factory.CreateCommandBuilder();
        }
        /// <summary>DBコネクションオブジェクト取得メソッド。</summary>
        /// <remarks>
        /// プロバイダファクトリオブジェクトからDBコネクションオブジェクトを取得する。
        /// </remarks>
        /// <returns>DbConnectionオブジェクト</returns>
        public DbConnection CreateConnection()
        {
           return _factory.CreateConnection();
        }
        /// <summary>DBコネクション文字列ビルダオブジェクト取得メソッド。</summary>
        /// <remarks>
        /// プロバイダファクトリオブジェクトからDBコネクション文字列ビルダオブジェクトを取得する。
        /// </remarks>
        /// <returns>DbConnectionStringBuilderオブジェクト</returns>
        public DbConnectionStringBuilder CreateConnectionStringBuilder()
        {
            return _factory.CreateConnectionStringBuilder();
        }
        /// <summary>DBデータアダプタオブジェクト取得メソッド。</summary>
        /// <remarks>
        /// プロバイダファクトリオブジェクトからDBデータアダプタオブジェクトを取得する。
        /// </remarks>
        /// <returns>DbDataAdapterオブジェクト</returns>
        public DbDataAdapter CreateDataAdapter()
        {
            return _factory.CreateDataAdapter();
        }
        /// <summary>DBデータソース列挙オブジェクト取得メソッド。</summary>
        /// <remarks>
        /// プロバイダファクトリオブジェクトからDBデータソース列挙オブジェクトを取得する。
        /// </remarks>
        /// <returns>DbDataSourceEnumeratorオブジェクト</returns>
        public DbDataSourceEnumerator CreateDataSourceEnumerator()
        {
            return _factory.CreateDataSourceEnumerator();
        }
        /// <summary>DBパラメータオブジェクト取得メソッド。</summary>
        /// <remarks>
        /// プロバイダファクトリオブジェクトからDBパラメータオブジェクトを取得する。
        /// </remarks>
        /// <returns>DbParameterオブジェクト</returns>
        public DbParameter CreateParameter()
        {
            return _factory.CreateParameter();
        }
        /// <summary>DBパラメータオブジェクト取得メソッド。</summary>
        /// <remarks>
        /// プロバイダファクトリオブジェクトから名前と値を設定したDBパラメータオブジェクトを取得する。
        /// </remarks>
        /// <returns>DbParameterオブジェクト</returns>
        public DbParameter CreateParameter(string paramName, object paramValue)
        {
            // The cast relies on this factory creating PgSqlParameter objects, which expose
            // PgSqlType.
            PgSqlParameter param = (PgSqlParameter)_factory.CreateParameter();
            param.ParameterName = paramName;
            param.Value = paramValue;
            // Examples: 42L gives BigInt, (byte)7 gives SmallInt, and null gives VarChar.
            param.PgSqlType = EstimateType(paramValue);
            return param;
        }

        #endregion


        #region プライベートメソッド

        /// <summary>PgSqlType変換メソッド。</summary>
        /// <remarks>
        /// PgSqlTypeに変換する。
        /// </remarks>
        /// <returns>PgSqlTypeオブジェクト</returns>
        private PgSqlType EstimateType(object paramValue)
        {
            // Matches the exact runtime type, so derived or unlisted types fall to the final
            // VarChar branch; these include enums, bool, Guid and DBNull.Value. A boxed nullable
            // arrives as its underlying type or as null, so int? 5 maps to Int.
            Type type;
            try
            {
                if (paramValue == null)
                {
                    //NULL値を代入可能な場所には入力必ず可能なように
                    //Nullの時はVarChar型に一致する
                    return PgSqlType.VarChar;
                }
                type = paramValue.GetType();
            }
            catch
            {
                // An exception from the null check or GetType also yields VarChar.
                return PgSqlType.VarChar;
            }

            // 型推定開始
            if (typeof(byte) == type)
            {
                // A single byte is sent as a small integer.
                return PgSqlType.SmallInt;
            }
            else if (typeof(byte[]) == type)
            {
                // byte[] is sent as binary ByteA.
                return PgSqlType.ByteA;
            }
            else if (typeof(char) == type)
            {
                // char and char[] are sent as VarChar, the same as string.
                return PgSqlType.VarChar;
            }
            else if (typeof(char[]) == type)
            {
                return PgSqlType.VarChar;
            }
            else if (typeof(System.DateTime) == type)
            {
                // DateTime maps to TimeStamp whatever its Kind.
                return PgSqlType.TimeStamp;
            }
            else if (typeof(decimal) == type)
            {
                // Numbers keep their width: short to SmallInt, int to Int, long to BigInt, float
                // to Real, double to Double, decimal to Numeric.
                return PgSqlType.Numeric;
            }
            else if (typeof(double) == type)
            {
                return PgSqlType.Double;
            }
            else if (typeof(short) == type)
            {
                return PgSqlType.SmallInt;
            }
            else if (typeof(Int32) == type)
            {
                return PgSqlType.Int;
            }
            else if (typeof(Int64) == type)
            {
                return PgSqlType.BigInt;
            }
            else if (typeof(float) == type)
            {
                return PgSqlType.Real;
            }
            else if (typeof(string) == type)
            {
                return PgSqlType.VarChar;
            }
            else if (typeof(TimeSpan) == type)
            {
                return PgSqlType.Time;
            }
            else
            {
                // Fallback for every type not listed above; the value itself is still passed
                // unchanged.
                return PgSqlType.VarChar;
            }
        }

        #endregion

    }
}
