/*
 * Gives tests raw SQL access to the database next to the repositories. Configure creates the
 * schema from Schema.sql and points BaseRepository at the same connection string, once per
 * process. Execute and Rows bind their values in order as P0, P1 and so on, so SQL refers to them
 * as :P0, :P1. Each call opens and closes its own connection. Rows returns each row as an object
 * array, so every selected column must be aliased C0, C1 and so on in order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dorlevel.EFatura.DataObjects.Repository;
using Oracle.DataAccess.Client;

namespace EFaturaLibs.Tests
{
    // The Oracle path on the PostgreSQL database that .ci/setup makes, with the schema of Schema.sql.
    internal static class Database
    {
        public const string ConnectionString = "Data Source=localhost:5432/dorlevel;User Id=dorlevel;Password=dorlevel";
        /// <summary>
        /// Guards _ready so test classes built in parallel do not run the schema script twice.
        /// </summary>
        private static readonly object Lock = new object();
        private static bool _ready;

        public static void Configure()
        {
            lock (Lock)
            {
                // If the script throws, _ready stays false and the next caller tries again.
                if (_ready) return;
                Execute(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Repository", "Schema.sql")));
                BaseRepository.Configure(ConnectionString, "DORLEVEL", ProviderType.Oracle);
                _ready = true;
            }
        }

        public static void Execute(string sql, params object[] values)
        {
            using (var connection = new OracleConnection(ConnectionString))
            {
                connection.Open();
                var command = new OracleCommand(sql, connection);
                // One value is bound per name, so a statement can use :P0 several times with a
                // single argument, as some callers do.
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.Add(new OracleParameter("P" + i, values[i]));
                command.ExecuteNonQuery();
            }
        }

        public static List<object[]> Rows(string sql, params object[] values)
        {
            using (var connection = new OracleConnection(ConnectionString))
            {
                connection.Open();
                var command = new OracleCommand(sql, connection);
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.Add(new OracleParameter("P" + i, values[i]));
                var rows = new List<object[]>();
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        for (int c = 0; c < row.Length; c++)
                            row[c] = reader["C" + c] is DBNull ? null : reader["C" + c];
                        rows.Add(row);
                    }
                }
                return rows;
            }
        }
    }
}
