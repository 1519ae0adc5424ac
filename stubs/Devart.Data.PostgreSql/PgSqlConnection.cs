// Stand-in for the commercial Devart dotConnect for PostgreSQL provider (Devart.Data.PostgreSql),
// handing the work to Npgsql. Only the members this program calls.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace Devart.Data.PostgreSql
{
    /// <summary>Connection over NpgsqlConnection; also holds the connection-level transaction (BeginTransaction, then Commit/Rollback).</summary>
    public class PgSqlConnection : DbConnection
    {
        /// <summary>Devart key names that Npgsql knows under another name; keys mapped to null are dropped.</summary>
        private static readonly Dictionary<string, string> KeyMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "Unicode", null },
            { "Protocol", null },
            { "Connection Lifetime", null },
            { "User", "Username" },
            { "Connection Timeout", "Timeout" },
            { "Default Command Timeout", "Command Timeout" },
            { "Max Pool Size", "Maximum Pool Size" },
            { "Min Pool Size", "Minimum Pool Size" },
            { "Schema", "Search Path" },
            { "Initial Schema", "Search Path" },
            { "Charset", "Encoding" },
        };

        private string _connectionString = string.Empty;

        internal NpgsqlConnection Inner { get; } = new NpgsqlConnection();

        internal PgSqlTransaction CurrentTransaction { get; set; }

        public PgSqlConnection()
        {
        }

        public PgSqlConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return _connectionString; }
            set
            {
                _connectionString = value ?? string.Empty;
                Inner.ConnectionString = ToNpgsql(_connectionString);
            }
        }

        private static string ToNpgsql(string devart)
        {
            var source = new DbConnectionStringBuilder { ConnectionString = devart };
            var target = new DbConnectionStringBuilder();
            foreach (string key in source.Keys)
            {
                string name;
                if (!KeyMap.TryGetValue(key, out name))
                {
                    name = key;
                }
                if (name != null)
                {
                    target[name] = source[key];
                }
            }
            return target.ConnectionString;
        }

        public override string Database => Inner.Database;

        public override string DataSource => Inner.DataSource;

        public override string ServerVersion => Inner.ServerVersion;

        public override ConnectionState State => Inner.State;

        public override void ChangeDatabase(string databaseName) => PgSqlException.Wrap(() => Inner.ChangeDatabase(databaseName));

        // the callers open a shared connection again without closing it: an open connection stays as it is
        public override void Open()
        {
            if (Inner.State == ConnectionState.Open) return;
            PgSqlException.Wrap(() => Inner.Open());
        }

        public override void Close()
        {
            CurrentTransaction = null;
            Inner.Close();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            var inner = PgSqlException.Wrap(() => Inner.BeginTransaction(isolationLevel == IsolationLevel.Unspecified ? IsolationLevel.ReadCommitted : isolationLevel));
            CurrentTransaction = new PgSqlTransaction(this, inner);
            return CurrentTransaction;
        }

        /// <summary>Commits the transaction begun on this connection.</summary>
        public void Commit()
        {
            ActiveTransaction().Commit();
        }

        /// <summary>Rolls back the transaction begun on this connection.</summary>
        public void Rollback()
        {
            ActiveTransaction().Rollback();
        }

        private PgSqlTransaction ActiveTransaction()
        {
            if (CurrentTransaction == null)
            {
                throw new InvalidOperationException("No transaction is in progress.");
            }
            return CurrentTransaction;
        }

        protected override DbCommand CreateDbCommand()
        {
            return new PgSqlCommand { Connection = this };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CurrentTransaction = null;
                Inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>Transaction over NpgsqlTransaction. Connection is null once it is committed or rolled back.</summary>
    public class PgSqlTransaction : DbTransaction
    {
        private PgSqlConnection _connection;

        internal NpgsqlTransaction Inner { get; }

        internal PgSqlTransaction(PgSqlConnection connection, NpgsqlTransaction inner)
        {
            _connection = connection;
            Inner = inner;
        }

        protected override DbConnection DbConnection => _connection;

        public override IsolationLevel IsolationLevel => Inner.IsolationLevel;

        public override void Commit()
        {
            PgSqlException.Wrap(() => Inner.Commit());
            End();
        }

        public override void Rollback()
        {
            PgSqlException.Wrap(() => Inner.Rollback());
            End();
        }

        private void End()
        {
            if (_connection != null && _connection.CurrentTransaction == this)
            {
                _connection.CurrentTransaction = null;
            }
            _connection = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                End();
                Inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
