/*
 * Runs SQL on SQL Server or Oracle, chosen by static settings that every repository shares, so
 * Configure must be called before any Execute, Query or BulkCopy. Each call opens its own
 * connection, fills the provider's schema prefix and parameter marker into the SQL text, binds the
 * parameters by name, and hands the command to the delegate for that provider. Query reads its
 * rows through Read, which gives map a column reader that turns DBNull into null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Oracle.DataAccess.Client;

namespace Dorlevel.EFatura.DataObjects.Repository
{
    /// <summary>
    /// Runs the repositories' SQL on the database Configure names. In the SQL texts {0} is the schema
    /// prefix and {1} the parameter marker: nothing and "@" on SQL Server; on Oracle the user's schema
    /// (DORLEVEL when no user is given) and ":".
    /// </summary>
    public class BaseRepository
    {
        private static string _connectionString;
        private static string _schema;
        private static ProviderType _providerType;

        public string ErrorMessage { get; protected set; }

        public static void Configure(string connectionString, string user, ProviderType providerType)
        {
            _connectionString = connectionString;
            _schema = string.IsNullOrEmpty(user) ? "DORLEVEL" : user;
            _providerType = providerType;
        }

        protected int Execute(string sql, IDictionary<string, object> parameters)
        {
            return Run(sql, parameters, c => c.ExecuteNonQuery(), c => c.ExecuteNonQuery());
        }

        /// <summary>
        /// map reads a row through a function that gives a column's value, null for DBNull.
        /// </summary>
        protected List<T> Query<T>(string sql, IDictionary<string, object> parameters, Func<Func<string, object>, T> map)
        {
            return Run(sql, parameters,
                c => { using (var reader = c.ExecuteReader()) return Read(reader.Read, n => reader[n], map); },
                c => { using (var reader = c.ExecuteReader()) return Read(reader.Read, n => reader[n], map); });
        }

        private static List<T> Read<T>(Func<bool> next, Func<string, object> field, Func<Func<string, object>, T> map)
        {
            var rows = new List<T>();
            // The column reader reads the reader's current row, so map must read its values before
            // returning, because the next call to next moves on.
            while (next())
                rows.Add(map(name => { var value = field(name); return value is DBNull ? null : value; }));
            return rows;
        }

        /// <summary>
        /// Inserts the rows into the table, column i into the table's column i.
        /// </summary>
        protected void BulkCopy(string table, DataTable rows)
        {
            if (_providerType == ProviderType.Oracle)
            {
                // Oracle qualifies the table with the schema: with no user, "TBLEFATURA" becomes
                // "DORLEVEL.TBLEFATURA". SQL Server uses the bare name.
                var oracle = new OracleBulkCopy(_connectionString) { DestinationTableName = _schema + "." + table };
                try
                {
                    oracle.WriteToServer(rows.CreateDataReader());
                }
                finally
                {
                    // Closed in finally, so it is released even when writing fails.
                    oracle.Close();
                }
                return;
            }
            using (var sqlServer = new SqlBulkCopy(_connectionString) { DestinationTableName = table })
                sqlServer.WriteToServer(rows);
        }

        private static T Run<T>(string sql, IDictionary<string, object> parameters, Func<SqlCommand, T> sqlServer, Func<OracleCommand, T> oracle)
        {
            if (_providerType == ProviderType.Oracle)
            {
                using (var connection = new OracleConnection(_connectionString))
                {
                    connection.Open();
                    // Oracle example: "WHERE INCKEYNO={1}INCKEYNO" becomes "WHERE
                    // INCKEYNO=:INCKEYNO". With BindByName on, parameters match by name, not by
                    // the order they were added. Since the text goes through string.Format, any
                    // literal brace in the SQL must be doubled.
                    var command = new OracleCommand(string.Format(sql, _schema + ".", ":"), connection) { BindByName = true };
                    // A null value is sent as SQL NULL through DBNull.Value.
                    foreach (var parameter in parameters)
                        command.Parameters.Add(new OracleParameter(parameter.Key, parameter.Value ?? DBNull.Value));
                    return oracle(command);
                }
            }

            using (var connection = new SqlConnection(_connectionString))
            {
                connection.Open();
                // SQL Server example: "UPDATE {0}TBLEMUSTAHSIL" becomes "UPDATE TBLEMUSTAHSIL",
                // and "{1}INCKEYNO" becomes "@INCKEYNO".
                var command = new SqlCommand(string.Format(sql, "", "@"), connection);
                foreach (var parameter in parameters)
                    command.Parameters.AddWithValue(parameter.Key, parameter.Value ?? DBNull.Value);
                return sqlServer(command);
            }
        }
    }
}
