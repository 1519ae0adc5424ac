// Stand-in for the commercial Devart dotConnect for PostgreSQL provider (Devart.Data.PostgreSql),
// handing the work to Npgsql. Only the members this program calls.
using NpgsqlTypes;

namespace Devart.Data.PostgreSql
{
    /// <summary>Parameter types the program names. VarChar (0, also default(PgSqlType)) is sent untyped as text.</summary>
    public enum PgSqlType
    {
        VarChar = 0,
        ByteA,
        TimeStamp,
        Numeric,
        Double,
        SmallInt,
        Int,
        BigInt,
        Real,
        Time
    }

    internal static class PgSqlTypeMap
    {
        internal static NpgsqlDbType ToNpgsql(PgSqlType type)
        {
            switch (type)
            {
                case PgSqlType.ByteA: return NpgsqlDbType.Bytea;
                case PgSqlType.TimeStamp: return NpgsqlDbType.Timestamp;
                case PgSqlType.Numeric: return NpgsqlDbType.Numeric;
                case PgSqlType.Double: return NpgsqlDbType.Double;
                case PgSqlType.SmallInt: return NpgsqlDbType.Smallint;
                case PgSqlType.Int: return NpgsqlDbType.Integer;
                case PgSqlType.BigInt: return NpgsqlDbType.Bigint;
                case PgSqlType.Real: return NpgsqlDbType.Real;
                case PgSqlType.Time: return NpgsqlDbType.Time;
                default: return NpgsqlDbType.Unknown;
            }
        }
    }
}
