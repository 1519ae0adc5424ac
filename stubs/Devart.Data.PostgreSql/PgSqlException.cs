// Stand-in for the commercial Devart dotConnect for PostgreSQL provider (Devart.Data.PostgreSql),
// handing the work to Npgsql. Only the members this program calls.
using System;
using Npgsql;

namespace Devart.Data.PostgreSql
{
    /// <summary>Database error; ErrorCode is the server's SQLSTATE (e.g. "23505"), empty when the server sent none.</summary>
    public class PgSqlException : System.Data.Common.DbException
    {
        public PgSqlException(NpgsqlException inner) : base(inner.Message, inner)
        {
            ErrorCode = (inner as PostgresException)?.SqlState ?? string.Empty;
        }

        public new string ErrorCode { get; }

        /// <summary>Runs a provider call, turning Npgsql's errors into PgSqlException.</summary>
        internal static T Wrap<T>(Func<T> call)
        {
            try
            {
                return call();
            }
            catch (NpgsqlException ex)
            {
                throw new PgSqlException(ex);
            }
        }

        internal static void Wrap(Action call)
        {
            Wrap(() => { call(); return 0; });
        }
    }
}
