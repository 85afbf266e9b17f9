// Stand-in for ODP.NET's Oracle.DataAccess.Client.OracleBulkCopy, which is not served: it inserts the
// reader's rows into the PostgreSQL table, source column i into table column i, committing every
// BatchSize rows.
using System.Data;
using Npgsql;

namespace Oracle.DataAccess.Client
{
    public sealed class OracleBulkCopy
    {
        public OracleBulkCopy(string connectionString)
        {
            Connection = new OracleConnection(connectionString);
        }

        public OracleConnection Connection { get; private set; }

        public string DestinationTableName { get; set; }

        public int BatchSize { get; set; }

        public int BulkCopyTimeout { get; set; }

        public void WriteToServer(IDataReader reader)
        {
            NpgsqlConnection connection = Connection.Connection;
            if (connection.State != ConnectionState.Open)
                connection.Open();
            var values = new object[reader.FieldCount];
            var markers = new string[values.Length];
            for (int i = 0; i < markers.Length; i++)
                markers[i] = "$" + (i + 1);
            string sql = "INSERT INTO " + DestinationTableName + " VALUES (" + string.Join(", ", markers) + ")";
            bool more = reader.Read();
            while (more)
            {
                using (NpgsqlTransaction transaction = connection.BeginTransaction())
                {
                    // Each row here is one INSERT with positional $n parameters, not the
                    // direct-path load that ODP.NET uses.
                    for (int rows = 0; more && (BatchSize <= 0 || rows < BatchSize); rows++, more = reader.Read())
                    {
                        reader.GetValues(values);
                        // BulkCopyTimeout limits each INSERT here, not the whole copy as in
                        // ODP.NET.
                        using (var command = new NpgsqlCommand(sql, connection, transaction) { CommandTimeout = BulkCopyTimeout })
                        {
                            foreach (object value in values)
                                command.Parameters.Add(new NpgsqlParameter { Value = value ?? System.DBNull.Value });
                            command.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
            }
        }

        public void Close()
        {
            Connection.Close();
        }
    }
}
