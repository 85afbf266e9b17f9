using System;
using System.Data.SqlClient;
using SetupUI.Utils;
using Xunit;

namespace SetupUI.Tests
{
    public class BaseRepositoryTests
    {
        [Fact]
        public void InitialCatalogInAnyCase_ChoosesSqlServer()
        {
            var repository = new BaseRepository("Data Source=127.0.0.1,1;initial catalog=DORLEVEL;Connect Timeout=3", "DORLEVEL");
            Assert.Equal(DbProviderType.SqlServer, repository.DbProvider);
            using (var connection = repository.CreateConnection())
                Assert.IsType<SqlConnection>(connection);

            string error;
            Assert.False(repository.TestConnection(out error));
            Assert.Contains("SqlException", error);
        }

        [Fact]
        public void NoInitialCatalog_GoesToTheOracleClient_AtConstruction()
        {
            // "Database" is SQL Server's other name for the catalog, but only "Initial Catalog" counts:
            // the string reaches the Oracle client, which rejects SQL Server's keys before it loads
            // Oracle's native library (not here).
            var error = Assert.Throws<ArgumentException>(() => new BaseRepository("Data Source=127.0.0.1;Database=DORLEVEL;Integrated Security=true", "DORLEVEL"));
            Assert.Equal("System.Data.OracleClient.OracleConnection", error.TargetSite.DeclaringType.FullName);
            Assert.Contains("AlterOracleSession", error.StackTrace);
        }
    }
}
