// Stand-in for Microsoft.Data.ConnectionUI's DataSource and DataProvider: the SQL Server and Oracle
// sources, each with the .NET provider that opens it.
using System.Collections.Generic;

namespace Microsoft.Data.ConnectionUI
{
    public class DataProvider
    {
        public static readonly DataProvider SqlDataProvider = new DataProvider("System.Data.SqlClient", ".NET Framework Data Provider for SQL Server");
        public static readonly DataProvider OracleDataProvider = new DataProvider("System.Data.OracleClient", ".NET Framework Data Provider for Oracle");

        public DataProvider(string name, string displayName)
        {
            Name = name;
            DisplayName = displayName;
        }

        public string Name { get; private set; }
        public string DisplayName { get; private set; }

        public override string ToString()
        {
            return DisplayName;
        }
    }

    public class DataSource
    {
        public static readonly DataSource SqlDataSource = new DataSource("MicrosoftSqlServer", "Microsoft SQL Server", DataProvider.SqlDataProvider);
        public static readonly DataSource OracleDataSource = new DataSource("Oracle", "Oracle Database", DataProvider.OracleDataProvider);

        public DataSource(string name, string displayName, params DataProvider[] providers)
        {
            Name = name;
            DisplayName = displayName;
            Providers = new List<DataProvider>(providers);
        }

        public string Name { get; private set; }
        public string DisplayName { get; private set; }
        public ICollection<DataProvider> Providers { get; private set; }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
