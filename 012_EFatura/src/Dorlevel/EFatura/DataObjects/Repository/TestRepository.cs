using System.Data.SqlClient;
using Oracle.DataAccess.Client;

namespace Dorlevel.EFatura.DataObjects.Repository
{
    /// <summary>
    /// Tries a connection string other than the configured one.
    /// </summary>
    public class TestRepository
    {
        private string _connectionString;
        private ProviderType _providerType;

        public void Configure(string connectionString, string user, ProviderType providerType)
        {
            _connectionString = connectionString;
            _providerType = providerType;
        }

        /// <summary>
        /// Throws when the database cannot be reached.
        /// </summary>
        public void TestConnection()
        {
            if (_providerType == ProviderType.Oracle)
            {
                using (var connection = new OracleConnection(_connectionString))
                    connection.Open();
                return;
            }
            using (var connection = new SqlConnection(_connectionString))
                connection.Open();
        }
    }
}
