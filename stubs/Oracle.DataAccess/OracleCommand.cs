// Stand-in for ODP.NET's Oracle.DataAccess.Client.OracleCommand, which is not served: it runs its text
// on the PostgreSQL connection of its OracleConnection, with its parameters bound by name (":NAME").
using System.Data;
using Npgsql;

namespace Oracle.DataAccess.Client
{
    public sealed class OracleCommand
    {
        public OracleCommand()
        {
            Parameters = new OracleParameterCollection();
        }

        public OracleCommand(string commandText, OracleConnection connection)
            : this()
        {
            CommandText = commandText;
            Connection = connection;
        }

        public OracleConnection Connection { get; set; }

        public string CommandText { get; set; }

        public CommandType CommandType { get; set; }

        public bool BindByName { get; set; }

        public OracleParameterCollection Parameters { get; private set; }

        public OracleDataReader ExecuteReader()
        {
            using (var command = Create())
                return new OracleDataReader(command.ExecuteReader());
        }

        public int ExecuteNonQuery()
        {
            using (var command = Create())
                return command.ExecuteNonQuery();
        }

        /// <summary>
        /// CommandType and BindByName are ignored: parameters always bind by name, while ODP.NET
        /// binds by position unless BindByName is true and runs procedures for
        /// CommandType.StoredProcedure.
        /// </summary>
        private NpgsqlCommand Create()
        {
            var command = new NpgsqlCommand(CommandText, Connection.Connection);
            foreach (OracleParameter parameter in Parameters)
                command.Parameters.Add(new NpgsqlParameter(parameter.ParameterName, parameter.Value ?? System.DBNull.Value));
            return command;
        }
    }
}
