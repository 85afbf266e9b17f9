/*
 * Loads semicolon-separated text files into a PostgreSQL table through NetSqlBulkInsert, then
 * reads the table back with Npgsql to check the values and their column types. Each test instance
 * creates its own uniquely named table and temp file in the constructor, and removes both in
 * Dispose, so tests never see each other's rows. Options builds the shared settings, and tests
 * change FieldCount or the table name where they need to.
 */
using System;
using System.Globalization;
using System.IO;
using Npgsql;
using Xunit;

namespace NetSqlBulk.Tests
{
    // Runs the Oracle path (DatabaseType 1) against the PostgreSQL database that .ci/setup makes.
    public class NetSqlBulkInsertTests : IDisposable
    {
        private const string Database = "Host=localhost;Port=5432;Database=dorlevel;Username=dorlevel;Password=dorlevel";
        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens, so the name is a plain identifier
        /// that can be joined into SQL text unquoted.
        /// </summary>
        private readonly string table = "bulk_" + Guid.NewGuid().ToString("N");
        /// <summary>
        /// GetTempFileName creates the empty file at once, so the path exists before a test writes
        /// to it.
        /// </summary>
        private readonly string file = Path.GetTempFileName();

        public NetSqlBulkInsertTests()
        {
            // Four columns, matching FieldCount 4 in Options and the order of the fields on each
            // line of the file.
            Execute("CREATE TABLE " + table + " (id integer, name varchar(40), amount numeric(12,2), day timestamp)");
        }

        public void Dispose()
        {
            // xUnit disposes the instance after every test, whether it passes or fails, so a table
            // that a test altered is still dropped.
            Execute("DROP TABLE " + table);
            File.Delete(file);
        }

        /// <summary>
        /// Opens a new connection for each statement, with no transaction, so each statement
        /// commits on its own.
        /// </summary>
        private static void Execute(string sql)
        {
            using (var connection = new NpgsqlConnection(Database))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// hostName is given as host:port/database. BatchSize 2 is smaller than the three rows of
        /// the first test.
        /// </summary>
        private NetSqlBulkInsertOptions Options(string hostName)
        {
            return new NetSqlBulkInsertOptions
            {
                DatabaseType = 1,
                HostName = hostName,
                DBUserName = "dorlevel",
                DBUserPassword = "dorlevel",
                DestinationTableName = table,
                FilePath = file,
                FieldTerminator = ";",
                FieldCount = 4,
                BatchSize = 2
            };
        }

        [Fact]
        public void BulkInsertFromFile_LoadsEveryRowWithItsColumnTypes()
        {
            // With the invariant culture, "12.50" reads as twelve and a half. A culture that uses
            // a decimal comma would read it differently.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // The lines mix amounts with and without decimals and days with and without a time,
            // and the third line has an empty name field.
            File.WriteAllText(file, "1;Ayşe;12.50;2026-01-31\n2;Çağrı;0.75;2026-02-01 08:30:00\n3;;100;2026-03-15\n");

            new NetSqlBulkInsert().BulkInsertFromFile(Options("localhost:5432/dorlevel"));

            using (var connection = new NpgsqlConnection(Database))
            using (var command = new NpgsqlCommand("SELECT id, name, amount, day FROM " + table + " ORDER BY id", connection))
            {
                connection.Open();
                using (var reader = command.ExecuteReader())
                {
                    Assert.True(reader.Read());
                    Assert.Equal(new object[] { 1, "Ayşe", 12.50m, new DateTime(2026, 1, 31) }, new[] { reader[0], reader[1], reader[2], reader[3] });
                    Assert.True(reader.Read());
                    Assert.Equal(new object[] { 2, "Çağrı", 0.75m, new DateTime(2026, 2, 1, 8, 30, 0) }, new[] { reader[0], reader[1], reader[2], reader[3] });
                    Assert.True(reader.Read());
                    // The empty name field comes back as an empty string, not as DBNull.
                    Assert.Equal(new object[] { 3, "", 100m, new DateTime(2026, 3, 15) }, new[] { reader[0], reader[1], reader[2], reader[3] });
                    Assert.False(reader.Read());
                }
            }
        }

        [Fact]
        public void BinaryColumnsTakeHexText_AndTheTypedGettersParseTheFields()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // The added fifth column is why this file has five fields per line and why FieldCount
            // is raised to 5.
            Execute("ALTER TABLE " + table + " ADD data bytea");
            // The hex text 00FF10 must arrive as the three bytes 0x00, 0xFF and 0x10.
            File.WriteAllText(file, "7;a;2.5;2026-01-31;00FF10\n");
            var options = Options("localhost:5432/dorlevel");
            options.FieldCount = 5;

            new NetSqlBulkInsert().BulkInsertFromFile(options);

            using (var connection = new NpgsqlConnection(Database))
            using (var command = new NpgsqlCommand("SELECT data FROM " + table, connection))
            {
                connection.Open();
                Assert.Equal(new byte[] { 0x00, 0xFF, 0x10 }, (byte[])command.ExecuteScalar());
            }
            // Reads the same file directly, with an empty type list. The typed getters must
            // convert the text "7" to int, short and long, and "2.5" to decimal, double and float.
            using (var reader = new MyFileDataReader(options, new System.Collections.Generic.List<Type>()))
            {
                Assert.True(reader.Read());
                Assert.Equal(new object[] { 7, (short)7, 7L, 2.5m, 2.5, 2.5f, new DateTime(2026, 1, 31) },
                    new object[] { reader.GetInt32(0), reader.GetInt16(0), reader.GetInt64(0), reader.GetDecimal(2), reader.GetDouble(2), reader.GetFloat(2), reader.GetDateTime(3) });
            }
        }

        [Fact]
        public void BulkInsertFromFile_RejectsATableNameThatFailsTheCheck()
        {
            File.WriteAllText(file, "1;a;1;2026-01-31\n");
            var options = Options("localhost:5432/dorlevel");
            // Appending a second statement must make the name fail the check. The
            // ArgumentException arrives wrapped in a plain Exception, whose message adds row and
            // column indexes of 0, since no row was read.
            options.DestinationTableName = table + "; DROP TABLE " + table;

            var error = Assert.Throws<Exception>(() => new NetSqlBulkInsert().BulkInsertFromFile(options));

            Assert.IsType<ArgumentException>(error.InnerException);
            Assert.Equal("Invalid destination table name." + Environment.NewLine + "Current Row Index: 0 - Current Column Index: 0", error.Message);
        }

        [Fact]
        public void BulkInsertFromFile_ReportsTheRowAndColumnOfAValueThatDoesNotParse()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // The bad value "x" is the third field of the second line, and it is reported as row
            // index 2 and column index 2.
            File.WriteAllText(file, "1;a;1;2026-01-31\n2;b;x;2026-01-31\n");

            var error = Assert.Throws<Exception>(() => new NetSqlBulkInsert().BulkInsertFromFile(Options("localhost:5432/dorlevel")));

            Assert.IsType<FormatException>(error.InnerException);
            Assert.EndsWith("Current Row Index: 2 - Current Column Index: 2", error.Message);
        }

        [Fact]
        public void HasOracleDataAccess_TrueOnlyWhenTheDatabaseAnswers()
        {
            var bulkInsert = new NetSqlBulkInsert();

            Assert.True(bulkInsert.HasOracleDataAccess(Options("localhost:5432/dorlevel")));
            // Nothing is expected to answer on port 1, so the check must return false instead of
            // throwing.
            Assert.False(bulkInsert.HasOracleDataAccess(Options("localhost:1/dorlevel")));
        }
    }
}
