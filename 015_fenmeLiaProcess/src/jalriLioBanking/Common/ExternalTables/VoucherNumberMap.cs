/*
 * Reads and writes the mapping table on a new SQL Server connection per call. Each connection is
 * opened only after its parameters are bound and is closed by the using blocks. The lookup returns
 * an empty string both when no row exists and when the query fails, so callers cannot tell these
 * two cases apart.
 */
using System;
using System.Data.SqlClient;

namespace jalriLioBanking.Common.ExternalTables
{
    public class VoucherNumberMapModel
    {
        public string BankMWUniqueId { get; set; }
        public string ErpUniqueId { get; set; }
        public int VoucherType { get; set; }
        public int VoucherTypeDetail { get; set; }
    }

    /// <summary>
    /// ELOGOBANKING_VOUCHERNUMBERMAP: the ERP document (cheque/note number, POS slip) each posted item
    /// became, by voucher type and detail. Errors are logged, not thrown.
    /// </summary>
    public class VoucherNumberMap
    {
        private readonly string _connection;
        private readonly Log _log;

        private VoucherNumberMap(string connection, Log log)
        {
            _connection = connection;
            _log = log;
        }

        /// <summary>
        /// Each call builds a new instance; nothing is cached, so instances with different
        /// connections stay independent.
        /// </summary>
        public static VoucherNumberMap Instance(string connection, Log log)
        {
            return new VoucherNumberMap(connection, log);
        }

        public string GetVoucherNumberMap(string uniqueId, int voucherType, int voucherTypeDetail)
        {
            try
            {
                using (var connection = new SqlConnection(_connection))
                using (var command = new SqlCommand("SELECT TOP 1 ErpUniqueId FROM ELOGOBANKING_VOUCHERNUMBERMAP WHERE BankMWUniqueId = @uniqueId AND VoucherType = @voucherType AND VoucherTypeDetail = @voucherTypeDetail", connection))
                {
                    // A null id is sent as DBNull; with default ANSI_NULLS, "=" never matches
                    // NULL, so the lookup finds no row and returns empty.
                    command.Parameters.AddWithValue("uniqueId", (object)uniqueId ?? DBNull.Value);
                    command.Parameters.AddWithValue("voucherType", voucherType);
                    command.Parameters.AddWithValue("voucherTypeDetail", voucherTypeDetail);
                    connection.Open();
                    // ExecuteScalar gives null when no row matches and DBNull for a NULL
                    // ErpUniqueId. The ?? turns null into empty, and DBNull's ToString also yields
                    // an empty string. TOP 1 has no ORDER BY, so if several rows match, which one
                    // is returned is not fixed.
                    return command.ExecuteScalar()?.ToString() ?? string.Empty;
                }
            }
            catch (Exception ex)
            {
                _log.Write($"Exception: {ex.Message}", Models.Enums.LogStatus.Error, "GetVoucherNumberMap");
                return string.Empty;
            }
        }

        /// <summary>
        /// Inserts without looking for an existing row, so two calls for the same item and type
        /// store two rows.
        /// </summary>
        public void InsertTable(VoucherNumberMapModel model)
        {
            try
            {
                using (var connection = new SqlConnection(_connection))
                using (var command = new SqlCommand("INSERT INTO ELOGOBANKING_VOUCHERNUMBERMAP (BankMWUniqueId, ErpUniqueId, VoucherType, VoucherTypeDetail) VALUES (@bankMWUniqueId, @erpUniqueId, @voucherType, @voucherTypeDetail)", connection))
                {
                    // Null ids are written as DBNull, because AddWithValue needs a value and does
                    // not accept a bare null.
                    command.Parameters.AddWithValue("bankMWUniqueId", (object)model.BankMWUniqueId ?? DBNull.Value);
                    command.Parameters.AddWithValue("erpUniqueId", (object)model.ErpUniqueId ?? DBNull.Value);
                    command.Parameters.AddWithValue("voucherType", model.VoucherType);
                    command.Parameters.AddWithValue("voucherTypeDetail", model.VoucherTypeDetail);
                    connection.Open();
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // A failed insert only logs, so the caller carries on exactly as it would after a
                // successful one.
                _log.Write($"Exception: {ex.Message}", Models.Enums.LogStatus.Error, "VoucherNumberMap.InsertTable");
            }
        }
    }
}
