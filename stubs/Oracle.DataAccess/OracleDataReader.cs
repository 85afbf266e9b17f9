// Stand-in for ODP.NET's Oracle.DataAccess.Client.OracleDataReader, which is not served. ODP.NET lets a
// reader stay open while the same connection runs other commands; PostgreSQL does not, so the result's
// description is taken when the command runs and the PostgreSQL reader is closed at once.
using System;
using Npgsql;

namespace Oracle.DataAccess.Client
{
    public sealed class OracleDataReader
    {
        private readonly Type[] fieldTypes;

        internal OracleDataReader(NpgsqlDataReader reader)
        {
            using (reader)
            {
                fieldTypes = new Type[reader.FieldCount];
                for (int i = 0; i < fieldTypes.Length; i++)
                    fieldTypes[i] = reader.GetFieldType(i);
            }
        }

        public int FieldCount
        {
            get { return fieldTypes.Length; }
        }

        public Type GetFieldType(int i)
        {
            return fieldTypes[i];
        }
    }
}
