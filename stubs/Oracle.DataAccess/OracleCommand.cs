// Stand-in for ODP.NET's Oracle.DataAccess.Client.OracleCommand, which is not served: it runs its text
// on the PostgreSQL connection of its OracleConnection.
using System.Data;
using Npgsql;

namespace Oracle.DataAccess.Client
{
    public sealed class OracleCommand
    {
        public OracleConnection Connection { get; set; }

        public string CommandText { get; set; }

        public CommandType CommandType { get; set; }

        public OracleDataReader ExecuteReader()
        {
            using (var command = new NpgsqlCommand(CommandText, Connection.Connection))
                return new OracleDataReader(command.ExecuteReader());
        }
    }
}
