/*
 * Static entry point for creating provider objects. Every Create method forwards to one shared
 * IDbUtility, which the static constructor creates by class name and ChangeDefault can replace.
 * CreateCommand also applies a command timeout from configuration.
 */
using System;
using System.Configuration;
using System.Data.Common;

namespace Wellarix.Standard.Db
{
    /// <summary>DB接続共通Factory。</summary>
    public class DbFactory
    {
        #region メンバ変数

        static  IDbUtility _defaultUtility;
        public const string POSTGRESQL_CLASS    =   "Wellarix.Standard.Db.PostgreSQL.PgSqlUtility";
        private const string DEFAULT_CLASS      =   POSTGRESQL_CLASS;
        #endregion
    
        #region コンストラクタ

        /// <summary>規定値で初期化を行なう。</summary>
        static DbFactory()
        {
            // Type.GetType with a name that has no assembly part only looks in the calling
            // assembly and mscorlib. If the type is not found, the type initializer fails and
            // every later use of DbFactory throws TypeInitializationException.
            _defaultUtility = (IDbUtility)Activator.CreateInstance(Type.GetType(DEFAULT_CLASS));
        }

        #endregion

        #region メソッド

        public static void ChangeDefault(string className)
        {
            // A class name that cannot be resolved makes CreateInstance throw
            // ArgumentNullException. A created object that does not implement IDbUtility leaves
            // the default unchanged and throws InvalidOperationException.
            object obj = Activator.CreateInstance(Type.GetType(className));
            if (obj != null && obj is IDbUtility)
            {
                // The field is static, so the change applies to every later Create call in the
                // application domain.
                _defaultUtility = (IDbUtility)obj;
            }
            else
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>DbCommandの生成</summary>
        public static DbCommand CreateCommand()
        {
            int iTimeout;
            // Reads the "ConmmandTimeout" key as spelled, in seconds. A missing or non-integer
            // value gives 3600, so "120" yields 120 and "abc" yields 3600.
            if (ConfigurationManager.AppSettings["ConmmandTimeout"] == null || !Int32.TryParse(ConfigurationManager.AppSettings["ConmmandTimeout"], out iTimeout))
                iTimeout = 3600;

            DbCommand dbCommand = _defaultUtility.CreateCommand();

            // Timout値を設定
            dbCommand.CommandTimeout = iTimeout;

            return dbCommand;
        }

        /// <summary>DbCommandBuilderの生成</summary>
        public static DbCommandBuilder CreateCommandBuilder()
        {
            return _defaultUtility.CreateCommandBuilder();
        }

        /// <summary>DbConnectionの生成</summary>
        public static DbConnection CreateConnection()
        {
            return _defaultUtility.CreateConnection();
        }

        /// <summary>DbConnectionStringBuilderの生成</summary>
        public static DbConnectionStringBuilder CreateConnectionStringBuilder()
        {
            return _defaultUtility.CreateConnectionStringBuilder();
        }

        /// <summary>DbDataAdapterの生成</summary>
        public static DbDataAdapter CreateDataAdapter()
        {
            return _defaultUtility.CreateDataAdapter();
        }

        /// <summary>DbDataSourceEnumeratorの生成</summary>
        public static DbDataSourceEnumerator CreateDataSourceEnumerator()
        {
            return _defaultUtility.CreateDataSourceEnumerator();
        }

        /// <summary>DbParameterの生成</summary>
        public static DbParameter CreateParameter()
        {
            return _defaultUtility.CreateParameter();
        }

        /// <summary>DbParameterの生成</summary>
        public static DbParameter CreateParameter(string paramName, object paramValue)
        {
            return _defaultUtility.CreateParameter(paramName, paramValue);
        }

        #endregion
    }
}
