/*
 * Opens database connections for either SQL Server or Oracle, choosing the provider from the
 * connection string alone. The constructor detects the provider and gets its factory. On Oracle it
 * also opens one connection at once, so a bad Oracle string fails at construction.
 * CreateConnection is the single path to a connection. On Oracle it hooks each new connection so
 * that every open switches the session to Schema before callers run SQL. TestConnection opens a
 * connection to report whether it works.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data;
using System.Data.Common;

namespace SetupUI.Utils
{
    public class BaseRepository
    {
        private readonly DbProviderFactory _providerFactory;

        private readonly string _connectionString;

        public readonly DbProviderType DbProvider;

        public readonly string Schema;

        public BaseRepository(string connectionString, string schema)
        {
            _connectionString = connectionString;
            Schema = schema;

            var dbConStrBldr = new DbConnectionStringBuilder { ConnectionString = _connectionString };
            var keys = new string[dbConStrBldr.Keys.Count];
            dbConStrBldr.Keys.CopyTo(keys, 0);

            // Any key named Initial Catalog, in any letter case, means SQL Server, and everything
            // else is treated as Oracle. For example, "Data Source=db;Initial Catalog=App" gives
            // SqlServer, while "Data Source=orcl;User Id=u" gives Oracle.
            var isSqlServer = keys.Any(t => t.Equals("Initial Catalog", StringComparison.InvariantCultureIgnoreCase));
            var providerName = isSqlServer ? "System.Data.SqlClient" : "System.Data.OracleClient";
            DbProvider = isSqlServer ? DbProviderType.SqlServer : DbProviderType.Oracle;

            _providerFactory = DbProviderFactories.GetFactory(providerName);

            ChangeConnectionString();
        }

        public DbConnection CreateConnection()
        {
            if (string.IsNullOrEmpty(_connectionString))
            {
                throw new Exception("ConnectionString is not configured");
            }

            var conn = _providerFactory.CreateConnection();
            if (conn == null)
            {
                return null;
            }

            conn.ConnectionString = _connectionString;
            if (DbProvider == DbProviderType.Oracle)
            {
                // The handler is attached to each connection, so only connections made here get
                // the schema switch, and reopening the same connection runs it again.
                conn.StateChange += SetOracleSchemaOnOpen;
            }
            return conn;
        }

        private void SetOracleSchemaOnOpen(object sender, StateChangeEventArgs e)
        {
            // StateChange also fires on close, so only the change to Open issues the statement.
            if (e.CurrentState != ConnectionState.Open)
            {
                return;
            }

            using (var command = ((DbConnection)sender).CreateCommand())
            {
                // Schema is written into the statement text, not bound as a parameter.
                command.CommandText = string.Format("ALTER SESSION SET CURRENT_SCHEMA={0}", Schema);
                command.CommandType = CommandType.Text;
                command.ExecuteNonQuery();
            }
        }

        public void ChangeConnectionString()
        {
            if (DbProvider == DbProviderType.Oracle)
            {
                AlterOracleSession();
                return;
            }
        }

        private void AlterOracleSession()
        {
            // Opening the connection runs SetOracleSchemaOnOpen, which sets the session's schema.
            using (var connection = CreateConnection())
            {
                connection.Open();
            }
        }

        public bool TestConnection(out string error)
        {
            // An empty connection string returns false and leaves error empty; only a thrown
            // exception fills error.
            error = string.Empty;
            if (string.IsNullOrEmpty(_connectionString))
            {
                return false;
            }
            try
            {
                using (var connection = CreateConnection())
                {
                    connection.Open();
                }
                return true;
            }
            catch (Exception e)
            {
                error = e.ToString();
                return false;
            }
        }
    }
}
