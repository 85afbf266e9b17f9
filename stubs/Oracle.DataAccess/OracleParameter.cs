// Stand-in for ODP.NET's Oracle.DataAccess.Client.OracleParameter and OracleParameterCollection, which
// are not served: a name and a value that OracleCommand hands on to PostgreSQL.
using System.Collections.Generic;

namespace Oracle.DataAccess.Client
{
    public sealed class OracleParameter
    {
        public OracleParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public string ParameterName { get; set; }

        public object Value { get; set; }
    }

    public sealed class OracleParameterCollection : List<OracleParameter>
    {
    }
}
