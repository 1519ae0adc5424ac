// Stand-in for the commercial Devart dotConnect for PostgreSQL provider (Devart.Data.PostgreSql),
// handing the work to Npgsql. Only the members this program calls.
using System;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace Devart.Data.PostgreSql
{
    /// <summary>
    /// Command over NpgsqlCommand. The SQL keeps its ":name" placeholders (Npgsql reads them as they
    /// are); the parameters are handed over at each execution, inside the connection's transaction.
    /// </summary>
    public class PgSqlCommand : DbCommand
    {
        private readonly NpgsqlCommand _inner = new NpgsqlCommand();
        private readonly PgSqlParameterCollection _parameters = new PgSqlParameterCollection();
        private PgSqlConnection _connection;
        private PgSqlTransaction _transaction;

        public PgSqlCommand()
        {
        }

        public override string CommandText
        {
            get { return _inner.CommandText; }
            set { _inner.CommandText = value ?? string.Empty; }
        }

        public override int CommandTimeout
        {
            get { return _inner.CommandTimeout; }
            set { _inner.CommandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return _inner.CommandType; }
            set { _inner.CommandType = value; }
        }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; }

        protected override DbConnection DbConnection
        {
            get { return _connection; }
            set { _connection = (PgSqlConnection)value; }
        }

        public new PgSqlParameterCollection Parameters => _parameters;

        protected override DbParameterCollection DbParameterCollection => _parameters;

        protected override DbTransaction DbTransaction
        {
            get { return _transaction; }
            set { _transaction = (PgSqlTransaction)value; }
        }

        public override void Cancel() => _inner.Cancel();

        protected override DbParameter CreateDbParameter() => new PgSqlParameter();

        public override void Prepare()
        {
        }

        /// <summary>Brings the Npgsql command up to date before it runs.</summary>
        private NpgsqlCommand Ready()
        {
            _inner.Connection = _connection?.Inner;
            _inner.Transaction = (_transaction ?? _connection?.CurrentTransaction)?.Inner;
            _inner.Parameters.Clear();
            foreach (NpgsqlParameter p in _parameters.ToNpgsql())
            {
                _inner.Parameters.Add(p);
            }
            return _inner;
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => PgSqlException.Wrap(() => (DbDataReader)Ready().ExecuteReader(behavior));

        public override int ExecuteNonQuery() => PgSqlException.Wrap(() => Ready().ExecuteNonQuery());

        public override object ExecuteScalar() => PgSqlException.Wrap(() => Ready().ExecuteScalar());

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>Data adapter; fills through the PgSqlCommand set as SelectCommand.</summary>
    public class PgSqlDataAdapter : DbDataAdapter
    {
        public PgSqlDataAdapter()
        {
        }
    }

    /// <summary>Provider factory handing out this provider's objects.</summary>
    public sealed class PgSqlProviderFactory : DbProviderFactory
    {
        public static readonly PgSqlProviderFactory Instance = new PgSqlProviderFactory();

        private PgSqlProviderFactory()
        {
        }

        public override DbCommand CreateCommand() => new PgSqlCommand();

        public override DbConnection CreateConnection() => new PgSqlConnection();

        public override DbDataAdapter CreateDataAdapter() => new PgSqlDataAdapter();

        public override DbParameter CreateParameter() => new PgSqlParameter();
    }
}
