/*
 * Records posted items in the add-on's table and reads them back. Reads go through the shared
 * Scalar helper and writes through a direct insert, each call on its own connection. Reads take
 * the newest row for an id by descending Id, so inserting an item again makes its latest voucher
 * type and fiche number win.
 */
using System;
using System.Data.SqlClient;

namespace jalriLioBanking.Common.ExternalTables
{
    /// <summary>
    /// The add-on's own table of posted items (ELOGOBANKING_VOUCHERTYPE): the voucher type an item
    /// was posted as and the ERP voucher number it got. Errors are logged, not thrown.
    /// </summary>
    public class VoucherType
    {
        private readonly string _connection;
        private readonly Log _log;

        public VoucherType(string connection, Log log)
        {
            _connection = connection;
            _log = log;
        }

        public int? GetVoucherType(string uniqueId)
        {
            var value = Scalar("SELECT TOP 1 VoucherType FROM ELOGOBANKING_VOUCHERTYPE WHERE UniqueId = @uniqueId ORDER BY Id DESC", uniqueId);
            // Null covers no row, a NULL column and a failed query alike; otherwise
            // Convert.ToInt32 accepts whichever numeric type the column returns.
            return value == null || value == DBNull.Value ? (int?)null : Convert.ToInt32(value);
        }

        public string GetErpFicheNo(string uniqueId)
        {
            var value = Scalar("SELECT TOP 1 ErpFicheNo FROM ELOGOBANKING_VOUCHERTYPE WHERE UniqueId = @uniqueId ORDER BY Id DESC", uniqueId);
            // Empty for no row, a NULL column or an error, so an unknown id returns "" rather than
            // null.
            return value == null || value == DBNull.Value ? string.Empty : value.ToString();
        }

        /// <summary>
        /// Each call adds a new row and never updates an old one; the getters then see this row
        /// first because it has the highest Id.
        /// </summary>
        public void InsertTable(string uniqueId, int voucherType, int voucherTypeDetail, bool isManual, int status, string erpFicheNo)
        {
            try
            {
                // CreateDate is set by GETDATE() on the database server, so it follows the
                // server's clock rather than the client's.
                using (var connection = new SqlConnection(_connection))
                using (var command = new SqlCommand("INSERT INTO ELOGOBANKING_VOUCHERTYPE (UniqueId, VoucherType, VoucherTypeDetail, IsManual, Status, ErpFicheNo, CreateDate) VALUES (@uniqueId, @voucherType, @voucherTypeDetail, @isManual, @status, @erpFicheNo, GETDATE())", connection))
                {
                    command.Parameters.AddWithValue("uniqueId", (object)uniqueId ?? DBNull.Value);
                    command.Parameters.AddWithValue("voucherType", voucherType);
                    command.Parameters.AddWithValue("voucherTypeDetail", voucherTypeDetail);
                    command.Parameters.AddWithValue("isManual", isManual);
                    command.Parameters.AddWithValue("status", status);
                    command.Parameters.AddWithValue("erpFicheNo", (object)erpFicheNo ?? DBNull.Value);
                    connection.Open();
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                _log.Write($"Exception: {ex.Message}", Models.Enums.LogStatus.Error, "VoucherType.InsertTable");
            }
        }

        private object Scalar(string query, string uniqueId)
        {
            try
            {
                using (var connection = new SqlConnection(_connection))
                using (var command = new SqlCommand(query, connection))
                {
                    // A null id is sent as DBNull; with default ANSI_NULLS it matches no row.
                    command.Parameters.AddWithValue("uniqueId", (object)uniqueId ?? DBNull.Value);
                    connection.Open();
                    return command.ExecuteScalar();
                }
            }
            catch (Exception ex)
            {
                _log.Write($"Exception: {ex.Message}", Models.Enums.LogStatus.Error, "VoucherType");
                return null;
            }
        }
    }

    /// <summary>
    /// The add-on's settings table of the rate service.
    /// </summary>
    public class EhoSettings
    {
    }
}
