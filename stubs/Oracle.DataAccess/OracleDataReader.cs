// Stand-in for ODP.NET's Oracle.DataAccess.Client.OracleDataReader, which is not served. ODP.NET lets a
// reader stay open while the same connection runs other commands; PostgreSQL does not, so the result's
// description and rows are taken when the command runs and the PostgreSQL reader is closed at once.
using System;
using System.Collections.Generic;
using Npgsql;

namespace Oracle.DataAccess.Client
{
    public sealed class OracleDataReader : IDisposable
    {
        private readonly Type[] fieldTypes;
        private readonly string[] names;
        private readonly List<object[]> rows = new List<object[]>();
        private int current = -1;

        internal OracleDataReader(NpgsqlDataReader reader)
        {
            using (reader)
            {
                fieldTypes = new Type[reader.FieldCount];
                names = new string[fieldTypes.Length];
                for (int i = 0; i < fieldTypes.Length; i++)
                {
                    fieldTypes[i] = reader.GetFieldType(i);
                    names[i] = reader.GetName(i);
                }
                while (reader.Read())
                {
                    var values = new object[fieldTypes.Length];
                    reader.GetValues(values);
                    rows.Add(values);
                }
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

        public bool Read()
        {
            return ++current < rows.Count;
        }

        public object this[string name]
        {
            get { return rows[current][Array.FindIndex(names, n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase))]; }
        }

        public void Dispose()
        {
        }
    }
}
