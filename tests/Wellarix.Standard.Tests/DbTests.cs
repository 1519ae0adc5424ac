using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using Wellarix.Standard.Db;
using Xunit;

namespace Wellarix.Standard.Tests
{
    /// <summary>003's database path (DbFactory, CommandUtility, TransactionManager, ConnectionManager) on the CI database.</summary>
    public class DbTests
    {
        static string ConnectionString => ConfigurationManager.ConnectionStrings["db"].ConnectionString;

        static ConnectionManager Open()
        {
            var cm = new ConnectionManager(ConnectionString);
            cm.GetConnection().Open();
            return cm;
        }

        static int Execute(ConnectionManager cm, string sql, params DbParameter[] parameters)
        {
            DbCommand com = DbFactory.CreateCommand();
            com.Connection = cm.GetConnection();
            com.CommandText = sql;
            com.Parameters.AddRange(parameters);
            return com.ExecuteNonQuery();
        }

        static DataTable Select(ConnectionManager cm, string sql, params DbParameter[] parameters)
        {
            DbCommand com = DbFactory.CreateCommand();
            com.Connection = cm.GetConnection();
            com.CommandText = sql;
            com.Parameters.AddRange(parameters);
            return CommandUtility.GetDataSet(com).Tables["Table"];
        }

        public static IEnumerable<object[]> MappedValues => new[]
        {
            new object[] { "varchar(20)", "テキスト" },
            new object[] { "varchar(5)", 'c' },
            new object[] { "bytea", new byte[] { 0, 1, 255 } },
            new object[] { "timestamp", new DateTime(2024, 4, 30, 12, 34, 56, 789) },
            new object[] { "numeric(10,3)", 1234.567m },
            new object[] { "double precision", 0.1d },
            new object[] { "smallint", (short)-12 },
            new object[] { "integer", 123456 },
            new object[] { "bigint", 1L << 40 },
            new object[] { "real", 1.5f },
            new object[] { "time", new TimeSpan(13, 14, 15) },
            new object[] { "boolean", true },
        };

        [Theory]
        [MemberData(nameof(MappedValues))]
        public void ParameterOfEachMappedTypeRoundTrips(string columnType, object value)
        {
            using (var cm = Open())
            {
                Execute(cm, $"CREATE TEMP TABLE t (v {columnType})");
                Assert.Equal(1, Execute(cm, "INSERT INTO t (v) VALUES (:v)", DbFactory.CreateParameter("v", value)));

                DataTable table = Select(cm, "SELECT v FROM t WHERE v = :v", DbFactory.CreateParameter("v", value));

                Assert.Equal(1, table.Rows.Count);
                object expected = value is char c ? c.ToString() : value;
                Assert.Equal(expected, table.Rows[0][0]);
            }
        }

        [Fact]
        public void AByteParameterIsStoredAsItsNumber()
        {
            using (var cm = Open())
            {
                Execute(cm, "CREATE TEMP TABLE t (v smallint)");
                Assert.Equal(1, Execute(cm, "INSERT INTO t (v) VALUES (:v)", DbFactory.CreateParameter("v", (byte)7)));

                Assert.Equal((short)7, Select(cm, "SELECT v FROM t").Rows[0][0]);
            }
        }

        [Fact]
        public void NullAndStringParametersFitTheColumnTheyMeet()
        {
            using (var cm = Open())
            {
                Execute(cm, "CREATE TEMP TABLE t (id integer, note text)");
                Execute(cm, "INSERT INTO t (id, note) VALUES (:id, :note)", DbFactory.CreateParameter("id", 7), DbFactory.CreateParameter("note", null));

                // A string compared with an integer column; the null went in as NULL.
                DataTable table = Select(cm, "SELECT id FROM t WHERE id = :id AND note IS NULL", DbFactory.CreateParameter("id", "7"));

                Assert.Equal(7, table.Rows[0]["id"]);
            }
        }

        [Fact]
        public void GetDataSetFillsTableAndWrapsErrors()
        {
            using (var cm = Open())
            {
                DataTable table = Select(cm, "SELECT :a AS a, 2 AS b UNION ALL SELECT :c, 3", DbFactory.CreateParameter("a", "x"), DbFactory.CreateParameter("c", "y"));
                Assert.Equal(2, table.Rows.Count);
                Assert.Equal("x", table.Rows[0]["a"]);

                var ex = Assert.Throws<Wellarix.Standard.Db.DbException>(() => Select(cm, "SELECT * FROM no_such_table"));
                Assert.Contains("no_such_table", ex.Message);
            }
        }

        static int CountTerminal(int termId)
        {
            using (var cm = Open())
            {
                return Select(cm, "SELECT term_id FROM custom_master_synching_terminal WHERE term_id = :term_id",
                    DbFactory.CreateParameter("term_id", termId)).Rows.Count;
            }
        }

        [Fact]
        public void TransactionCommitKeepsAndAbortDropsTheWork()
        {
            int termId = new Random().Next(1000000, int.MaxValue);
            var tm = new TransactionManager();
            using (var cm = new ConnectionManager(ConnectionString))
            {
                // BeginTransaction opens the closed connection itself.
                tm.BeginTransaction(cm);
                Execute(cm, "INSERT INTO custom_master_synching_terminal (term_id) VALUES (:term_id)", DbFactory.CreateParameter("term_id", termId));
                tm.AbortTransaction(cm);
                Assert.Equal(0, CountTerminal(termId));

                tm.BeginTransaction(cm);
                Execute(cm, "INSERT INTO custom_master_synching_terminal (term_id) VALUES (:term_id)", DbFactory.CreateParameter("term_id", termId));
                tm.CommitTransaction(cm);
                Assert.Equal(1, CountTerminal(termId));

                // An ended transaction can't be committed or aborted again.
                Assert.Equal("Transaction is not added.", Assert.Throws<Wellarix.Standard.Db.DbException>(() => tm.CommitTransaction(cm)).Message);
                Assert.Throws<Wellarix.Standard.Db.DbException>(() => tm.AbortTransaction(cm));

                Execute(cm, "DELETE FROM custom_master_synching_terminal WHERE term_id = :term_id", DbFactory.CreateParameter("term_id", termId));
            }
        }

        [Fact]
        public void ConnectionManagerOpensOnDemandAndDisposeCloses()
        {
            var cm = new ConnectionManager(ConnectionString);
            DbConnection connection = cm.GetConnection();
            Assert.Equal(ConnectionState.Closed, connection.State);

            connection.Open();
            Assert.Equal(ConnectionState.Open, connection.State);

            cm.Dispose();
            Assert.Equal(ConnectionState.Closed, connection.State);
            Assert.Null(cm.GetConnection());
            cm.Dispose();
        }

        [Fact]
        public void QueryBuilderKeepsDoubledBracesOfABoundValue()
        {
            var values = new System.Collections.Specialized.NameValueCollection { { "v", "a{{b}}c" } };
            Assert.Equal("SELECT 'a{{b}}c', '{v}'", QueryBuilder.BuildQuery("SELECT '{v}', '{{v}}'", values));
        }
    }
}
