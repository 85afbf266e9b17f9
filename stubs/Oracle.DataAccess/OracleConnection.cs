// Stand-in for ODP.NET's Oracle.DataAccess.Client.OracleConnection, which is not served: it opens a
// PostgreSQL connection through Npgsql. "Data Source=host[:port]/database" names the PostgreSQL server
// and database, "User Id" and "Password" its role.
using System;
using System.Data.Common;
using Npgsql;

namespace Oracle.DataAccess.Client
{
    public sealed class OracleConnection : IDisposable
    {
        internal readonly NpgsqlConnection Connection;

        public OracleConnection(string connectionString)
        {
            Connection = new NpgsqlConnection(ToNpgsql(connectionString));
        }

        public void Open()
        {
            Connection.Open();
        }

        public void Close()
        {
            Connection.Close();
        }

        public void Dispose()
        {
            Connection.Dispose();
        }

        /// <summary>
        /// Only Data Source, User Id and Password are read; other keys such as Pooling or
        /// Connection Timeout are dropped, while ODP.NET applies them.
        /// </summary>
        private static string ToNpgsql(string connectionString)
        {
            var oracle = new DbConnectionStringBuilder { ConnectionString = connectionString };
            var npgsql = new NpgsqlConnectionStringBuilder();
            object value;
            string dataSource = oracle.TryGetValue("Data Source", out value) ? (string)value : "";
            int slash = dataSource.IndexOf('/');
            string server = slash < 0 ? dataSource : dataSource.Substring(0, slash);
            if (slash >= 0)
                npgsql.Database = dataSource.Substring(slash + 1);
            int colon = server.LastIndexOf(':');
            npgsql.Host = colon < 0 ? server : server.Substring(0, colon);
            if (colon >= 0)
                npgsql.Port = int.Parse(server.Substring(colon + 1));
            if (oracle.TryGetValue("User Id", out value))
                npgsql.Username = (string)value;
            if (oracle.TryGetValue("Password", out value))
                npgsql.Password = (string)value;
            return npgsql.ConnectionString;
        }
    }
}
