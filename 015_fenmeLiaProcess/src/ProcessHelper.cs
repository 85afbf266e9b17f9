/*
 * Static lookups against the ERP database that turn bank-statement data into ERP codes. They check
 * whether an IBAN or bank account number belongs to a bank account row that passes the KILIT,
 * DURUM and HESAPTIPI filters, read that row's NETHESKODU and NETBANKAKODU, map an IBAN, account
 * number or identity number to a customer code, and find the fiche or reference number already
 * recorded for a transaction's unique id. Every query opens its own SqlConnection from
 * AppSettings.DbInfo.Connection, so AppSettings and Log must be assigned before any lookup runs,
 * and VoucherTypeTable before the fiche lookups. Currency text is first mapped through
 * Constant.DorlevelCurrencyTypes: TL and TRY filter on DOVIZTIPI = 0, and other currencies join
 * DORLEVEL..KUR and compare NETSISSIRA. Every lookup except ControlIban logs and swallows database
 * exceptions, returning an empty or null result, and two of them fall back to description-based
 * matching when the direct lookup finds nothing.
 */
using jalriLioBanking.Common;
using jalriLioBanking.Common.ExternalTables;
using jalriLioBanking.Common.Models;
using jalriLioBanking.Common.Models.Enums;
using jalriLioBanking.Common.Utility;
using fenmeLia.Models;
using fenmeLia.Settings;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace fenmeLia.Process
{
    public partial class ProcessHelper
    {
        /// <summary>
        /// Supplies DbInfo.Connection, the connection string for every query in this class, so it
        /// has to be assigned before any lookup is called.
        /// </summary>
        public static AppSettings AppSettings;
        /// <summary>
        /// Written to at the start of every method except IsLocalCurrency. It also receives the
        /// message and stack trace of each swallowed exception and is handed to
        /// VoucherNumberMap.Instance.
        /// </summary>
        public static Log Log;
        public static PosLog PosLogger;

        /// <summary>
        /// Read by both fiche lookups through GetVoucherType(uniqueId). A non-null stored type
        /// takes precedence over the old voucher type that the caller passes.
        /// </summary>
        public static VoucherType VoucherTypeTable;
		public static Dashboard Dashboard;

        public static EhoSettings EhoSettingsTable;
        static List<BnkHesSabitDetail> BnkHesSabits;

        static List<CariSabitDetail> CariSabits;
        static List<CheckBillModel> CheckBills;
        /// <summary>
        /// Returns true when a bank account row with this IBAN and currency passes the KILIT, DURUM
        /// and HESAPTIPI filters. Unlike ControlAccountNo it has no try/catch, so connection and
        /// query errors propagate to the caller.
        /// </summary>
        public static bool ControlIban(string iban, string currency)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info);
            bool result = false;

            // First throws InvalidOperationException when no entry's value equals currency, so
            // currency must be one of the mapped texts. For TL and TRY the key is still computed
            // and passed as a parameter, even though that query does not use it.
            var erpCurrency = Constant.DorlevelCurrencyTypes.First(c => c.Value == currency).Key;

            var query = @"SELECT TOP 1 IBANNO, DOVIZTIPI FROM TBLBNKHESSABIT ";
            // TL and TRY are matched directly on DOVIZTIPI = 0. Any other currency needs the KUR
            // join so that the row's DOVIZTIPI can be compared with the mapped key through
            // KUR.NETSISSIRA.
            if (currency == "TL" || currency == "TRY")
            {
                query += "WHERE KILIT <> 'E' AND DURUM=0 AND IBANNO = @iban AND DOVIZTIPI = 0 AND HESAPTIPI IN(0,7,14)";
            }
            else
            {
                // The appended text starts with "B" because it follows "FROM TBLBNKHESSABIT "
                // directly, which makes B the alias of that table.
                query += "B INNER JOIN DORLEVEL..KUR K ON B.DOVIZTIPI=K.SIRA WHERE B.KILIT <> 'E' AND B.DURUM=0 AND B.IBANNO = @iban AND K.NETSISSIRA = @erpCurrency AND B.HESAPTIPI IN(0,7,14)";
            }

            using (SqlConnection connection = new SqlConnection(AppSettings.DbInfo.Connection))
            {
                if (connection.State != System.Data.ConnectionState.Open)
                    connection.Open();

                using (SqlCommand cmd = new SqlCommand(query, connection))
                {
                    cmd.Parameters.AddWithValue("iban", iban);
                    cmd.Parameters.AddWithValue("erpCurrency", erpCurrency);

                    // ExecuteScalar returns null when no row matches, so any returned value,
                    // whatever its content, counts as a match.
                    var scalar = cmd.ExecuteScalar();

                    result = scalar != null;
                }
            }

            return result;
        }

        /// <summary>
        /// Same check as ControlIban, but against BANKAHESNO. Database errors are logged and the
        /// method then returns false, so false means either no match or a failed query. The
        /// currency mapping sits outside the try block, so an unknown currency still throws.
        /// </summary>
        public static bool ControlAccountNo(string accountNo, string currency)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info);
            bool result = false;

            var erpCurrency = Constant.DorlevelCurrencyTypes.First(c => c.Value == currency).Key;

            var query = @"SELECT TOP 1 BANKAHESNO, DOVIZTIPI FROM TBLBNKHESSABIT ";
            if (currency == "TL" || currency == "TRY")
            {
                query += "WHERE KILIT <> 'E' AND DURUM=0 AND BANKAHESNO = @accountNo AND DOVIZTIPI = 0 AND HESAPTIPI IN(0,7,14)";
            }
            else
            {
                query += "B INNER JOIN DORLEVEL..KUR K ON B.DOVIZTIPI=K.SIRA WHERE B.KILIT <> 'E' AND B.DURUM=0 AND B.BANKAHESNO = @accountNo AND K.NETSISSIRA = @erpCurrency AND B.HESAPTIPI IN(0,7,14)";
            }

            try
            {
                using (SqlConnection connection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (connection.State != System.Data.ConnectionState.Open)
                        connection.Open();

                    using (SqlCommand cmd = new SqlCommand(query, connection))
                    {
                        cmd.Parameters.AddWithValue("accountNo", accountNo);
                        cmd.Parameters.AddWithValue("erpCurrency", erpCurrency);

                        var scalar = cmd.ExecuteScalar();

                        result = scalar != null;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Error);
            }

            return result;
        }

        /// <summary>
        /// Finds the NETHESKODU of a bank account row by IBAN or account number within the
        /// currency. If nothing is found and the voucher type is Receipt, Payment,
        /// DebitTransactionDetail or CreditTransactionDetail, it falls back to
        /// GetErpBankCodeFromErpByDescription with the description and openNetHesCode. An empty
        /// result is returned as null.
        /// </summary>
        public static string GetMatchedBankCodeByIbanOrAccountNo(string ibanNo, string accountNo, string currency, string description, TransactionVoucherType voucherType, string openNetHesCode, string netBankCode)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info);

            string foundCode = string.Empty;

            // With neither an IBAN nor an account number, or with no currency, the database is not
            // queried and only the description fallback below can produce a code.
            if ((!string.IsNullOrEmpty(ibanNo) || !string.IsNullOrEmpty(accountNo)) && !string.IsNullOrEmpty(currency))
            {
                var erpCurrency = Constant.DorlevelCurrencyTypes.First(c => c.Value == currency).Key;

                string exceptNetBankCodePortion = string.Empty;

                // Example: a Receipt with netBankCode "X" excludes rows whose NETBANKAKODU is "X",
                // while a Payment with "X" keeps only those rows. Other voucher types, or an empty
                // netBankCode, add no bank-code condition.
                if (voucherType == TransactionVoucherType.Receipt && !string.IsNullOrEmpty(netBankCode))
                    exceptNetBankCodePortion = " AND NETBANKAKODU <> @netBankCode";
                else if (voucherType == TransactionVoucherType.Payment && !string.IsNullOrEmpty(netBankCode))
                    exceptNetBankCodePortion = " AND NETBANKAKODU = @netBankCode";

                var query = @"SELECT TOP 1 dbo.TRK(NETHESKODU) AS NETHESKODU FROM TBLBNKHESSABIT ";
                if (currency == "TL" || currency == "TRY")
                {
                    query += "WHERE KILIT <> 'E' AND DURUM=0 AND DOVIZTIPI =0 AND HESAPTIPI IN(0,7,14)" + exceptNetBankCodePortion;
                }
                else
                {
                    query += "B INNER JOIN DORLEVEL..KUR K ON B.DOVIZTIPI=K.SIRA WHERE B.KILIT <> 'E' AND B.DURUM=0 AND K.NETSISSIRA = @erpCurrency AND B.HESAPTIPI IN(0,7,14)" + exceptNetBankCodePortion;
                }

                var ibanOrAccountNo = ibanNo;

                // The IBAN is used only when it passes CommonHelper.IsIbanMatch. Otherwise a
                // non-empty account number is searched instead: an IBAN of "123" that fails the
                // check, together with account number "456", searches BANKAHESNO = '456'.
                if (CommonHelper.IsIbanMatch(ibanNo) && !string.IsNullOrEmpty(ibanNo))
                {
                    query += " AND IBANNO = @ibanOrAccountNo";
                }
                else if (!string.IsNullOrEmpty(accountNo))
                {
                    query += " AND BANKAHESNO = @ibanOrAccountNo";
                    ibanOrAccountNo = accountNo;
                }
                else
                {
                    // Returns null before any query when neither value is usable, so the
                    // description fallback below is skipped in this case.
                    return null;
                }

                try
                {
                    using (SqlConnection connection = new SqlConnection(AppSettings.DbInfo.Connection))
                    {
                        if (connection.State != System.Data.ConnectionState.Open)
                            connection.Open();

                        using (SqlCommand cmd = new SqlCommand(query, connection))
                        {
                            // Trimmed so that spaces around the statement value do not defeat the
                            // equality match.
                            cmd.Parameters.AddWithValue("ibanOrAccountNo", ibanOrAccountNo?.Trim());
                            cmd.Parameters.AddWithValue("erpCurrency", erpCurrency);

                            // netBankCode is added only when the filter text references
                            // @netBankCode. erpCurrency above is added even for the TL query,
                            // which has no @erpCurrency in its text.
                            if ((voucherType == TransactionVoucherType.Receipt || voucherType == TransactionVoucherType.Payment) && !string.IsNullOrEmpty(exceptNetBankCodePortion))
                                cmd.Parameters.AddWithValue("netBankCode", netBankCode);

                            var reader = cmd.ExecuteReader();

                            // TOP 1 limits the result to a single row, so this loop assigns
                            // foundCode at most once.
                            while (reader.Read())
                            {
                                foundCode = reader["NETHESKODU"].ToString();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Error);
                }
            }

            // The fallback also runs after a swallowed database exception, because foundCode is
            // still empty at that point.
            if (string.IsNullOrEmpty(foundCode) && (voucherType == TransactionVoucherType.Receipt || voucherType == TransactionVoucherType.Payment || voucherType == TransactionVoucherType.DebitTransactionDetail || voucherType == TransactionVoucherType.CreditTransactionDetail))
            {
                foundCode = GetErpBankCodeFromErpByDescription(description, voucherType, openNetHesCode);
            }

            // Both an empty string and a null from the description fallback come out as null.
            return (foundCode != string.Empty) ? foundCode : null;
        }

        /// <summary>
        /// Returns the NETHESKODU and NETBANKAKODU of the first matching bank account row. When
        /// inputs are missing, nothing matches or the query fails, the caller gets the freshly
        /// constructed model with nothing read into it.
        /// </summary>
        public static NetHesModel GetMatchedNetHesCodeByIbanOrAccountNo(string ibanNo, string accountNo, string currency)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info);

            NetHesModel netHesModel = new NetHesModel();

            if ((!string.IsNullOrEmpty(ibanNo) || !string.IsNullOrEmpty(accountNo)) && !string.IsNullOrEmpty(currency))
            {
                var erpCurrency = Constant.DorlevelCurrencyTypes.First(c => c.Value == currency).Key;

            	var query = @"SELECT TOP 1 dbo.TRK(NETHESKODU) AS NETHESKODU, NETBANKAKODU FROM TBLBNKHESSABIT ";
            	if (currency == "TL" || currency == "TRY")
            	{
            	    query += "WHERE KILIT <> 'E' AND DURUM=0 AND DOVIZTIPI =0 AND HESAPTIPI IN(0,7,14) AND ";
            	}
            	else
            	{
            	    query += "B INNER JOIN DORLEVEL..KUR K ON B.DOVIZTIPI=K.SIRA WHERE B.KILIT <> 'E' AND B.DURUM=0 AND K.NETSISSIRA = @erpCurrency AND B.HESAPTIPI IN(0,7,14) AND ";
            	}

                // When both values are present, a row matches on either one. For example, a row
                // whose IBAN matches is accepted even if its account number differs. Unlike the
                // description-fallback overload, the IBAN is not checked with
                // CommonHelper.IsIbanMatch.
                if (!string.IsNullOrEmpty(ibanNo) && !string.IsNullOrEmpty(accountNo))
                {
                    query += "(IBANNO = @ibanNo OR BANKAHESNO = @accountNo)";
                }
                else if (!string.IsNullOrEmpty(ibanNo))
                {
                    query += "IBANNO = @ibanNo";
                }
                else if (!string.IsNullOrEmpty(accountNo))
                {
                    query += " BANKAHESNO = @accountNo";
                }
                else
                {
                    return netHesModel;
                }

                try
                {
                    using (SqlConnection connection = new SqlConnection(AppSettings.DbInfo.Connection))
                    {
                        if (connection.State != System.Data.ConnectionState.Open)
                            connection.Open();

                        using (SqlCommand cmd = new SqlCommand(query, connection))
                        {
                            cmd.Parameters.AddWithValue("erpCurrency", erpCurrency);
                            // A null value is sent as DBNull.Value so the parameter still carries
                            // a value, while an empty string is sent as it is. Both parameters are
                            // always added, whichever of them the query text uses.
                            cmd.Parameters.AddWithValue("ibanNo", (object)ibanNo ?? DBNull.Value);
                            cmd.Parameters.AddWithValue("accountNo", (object)accountNo ?? DBNull.Value);

                            var reader = cmd.ExecuteReader();

                            // TOP 1 means at most one row, so both properties come from the same
                            // row.
                            while (reader.Read())
                            {
                                netHesModel.NetHesCode = reader["NETHESKODU"].ToString();
                                netHesModel.NetBankCode = reader["NETBANKAKODU"].ToString();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Error);
                }
            }

            return netHesModel;
        }

        /// <summary>
        /// Returns the PLASIYER_KODU of the TBLCASABIT row whose CARI_KOD equals the given code.
        /// Empty input, no matching row and a failed query all yield an empty string, so callers
        /// cannot tell these cases apart.
        /// </summary>
        public static string GetPlasiyerCodeFromCurrentAccount(string erpCustomerCode)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info);
            string foundCode = "";
            if (string.IsNullOrEmpty(erpCustomerCode))
                return foundCode;

            try
            {

                var query = @"SELECT TOP 1 PLASIYER_KODU FROM TBLCASABIT WHERE CARI_KOD = @erpCustomerCode";

                using (SqlConnection connection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (connection.State != System.Data.ConnectionState.Open)
                        connection.Open();

                    using (SqlCommand cmd = new SqlCommand(query, connection))
                    {
                        cmd.Parameters.AddWithValue("erpCustomerCode", erpCustomerCode);

                        var reader = cmd.ExecuteReader();

                        // Only the first row is read. A NULL column becomes an empty string
                        // through DBNull's ToString.
                        if (reader.Read())
                        {
                            foundCode = reader["PLASIYER_KODU"].ToString();
                        }
                    }

                }
                return foundCode;
            }
            catch (Exception ex)
            {
                Log.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Error);
                return string.Empty;
            }
        }

        /// <summary>
        /// Performs the same IBAN-or-account-number match as GetMatchedNetHesCodeByIbanOrAccountNo,
        /// but returns only NETHESKODU and has no description fallback. It returns null when
        /// nothing matches or the query fails.
        /// </summary>
        public static string GetMatchedBankCodeByIbanOrAccountNo(string ibanNo, string accountNo, string currency)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info);

            string foundCode = string.Empty;

            if ((!string.IsNullOrEmpty(ibanNo) || !string.IsNullOrEmpty(accountNo)) && !string.IsNullOrEmpty(currency))
            {
                var erpCurrency = Constant.DorlevelCurrencyTypes.First(c => c.Value == currency).Key;

                var query = @"SELECT TOP 1 dbo.TRK(NETHESKODU) AS NETHESKODU FROM TBLBNKHESSABIT ";
                if (currency == "TL" || currency == "TRY")
                {
                    query += "WHERE KILIT <> 'E' AND DURUM=0 AND DOVIZTIPI =0 AND HESAPTIPI IN(0,7,14) AND ";
                }
                else
                {
                    query += "B INNER JOIN DORLEVEL..KUR K ON B.DOVIZTIPI=K.SIRA WHERE B.KILIT <> 'E' AND B.DURUM=0 AND K.NETSISSIRA = @erpCurrency AND B.HESAPTIPI IN(0,7,14) AND ";
                }
                
                // With both values present, either one may match. With only one present, only that
                // column is compared.
                if (!string.IsNullOrEmpty(ibanNo) && !string.IsNullOrEmpty(accountNo))
                {
                    query += "(IBANNO = @ibanNo OR BANKAHESNO = @accountNo)";
                }
                else if (!string.IsNullOrEmpty(ibanNo))
                {
                    query += "IBANNO = @ibanNo";
                }
                else if (!string.IsNullOrEmpty(accountNo))
                {
                    query += " BANKAHESNO = @accountNo";
                }
                else
                {
                    return foundCode;
                }

                try
                {
                    using (SqlConnection connection = new SqlConnection(AppSettings.DbInfo.Connection))
                    {
                        if (connection.State != System.Data.ConnectionState.Open)
                            connection.Open();

                        using (SqlCommand cmd = new SqlCommand(query, connection))
                        {
                            cmd.Parameters.AddWithValue("erpCurrency", erpCurrency);
                            cmd.Parameters.AddWithValue("ibanNo", (object)ibanNo ?? DBNull.Value);
                            cmd.Parameters.AddWithValue("accountNo", (object)accountNo ?? DBNull.Value);

                            var reader = cmd.ExecuteReader();

                            while (reader.Read())
                            {
                                foundCode = reader["NETHESKODU"].ToString();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Error);
                }
            }

            // An empty result, whether from no match or from a logged exception, is returned as
            // null.
            return (foundCode != string.Empty) ? foundCode : null;
        }
        
        /// <summary>
        /// Resolves a customer code in up to three stages, each running only while nothing has been
        /// found. First it checks the TBLCABNKSABIT bank rows by IBAN or account number. Next it
        /// checks TBLCASABITEK by TCKIMLIKNO and then TBLCASABIT by VERGI_NUMARASI. Finally it
        /// matches on the description through GetErpCustomerCodeFromErpByDescription. It returns
        /// null when every stage fails.
        /// </summary>
        public static string GetMatchedCustomerCodeByIbanOrAccountNo(string ibanNo, string accountNo, string tckNo, string description, TransactionVoucherType voucherType)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info);

            string foundCode = string.Empty;

            if (!string.IsNullOrEmpty(ibanNo) || !string.IsNullOrEmpty(accountNo))
            {
                // A non-empty IBAN always wins, and the account number is used only when the IBAN
                // is empty. No IsIbanMatch check is applied here.
                var query = "SELECT TOP 1 dbo.TRK(CARIKODU) AS CARIKODU FROM TBLCABNKSABIT WHERE ";

                var ibanOrAccountNo = ibanNo;
                if (!string.IsNullOrEmpty(ibanNo))
                {
                    query += "IBANNO = @ibanOrAccountNo";
                }
                else if (!string.IsNullOrEmpty(accountNo))
                {
                    query += "BANKAHESNO = @ibanOrAccountNo";
                    ibanOrAccountNo = accountNo;
                }
                

                try
                {
                    using (SqlConnection connection = new SqlConnection(AppSettings.DbInfo.Connection))
                    {
                        if (connection.State != System.Data.ConnectionState.Open)
                            connection.Open();

                        using (SqlCommand cmd = new SqlCommand(query, connection))
                        {
                            // The value is trimmed so that padded statement values still match the
                            // stored column.
                            cmd.Parameters.AddWithValue("ibanOrAccountNo", ibanOrAccountNo?.Trim());
                            var reader = cmd.ExecuteReader();

                            while (reader.Read())
                            {
                                foundCode = reader["CARIKODU"].ToString();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Error);
                }
            }

            // The identity-number stage needs a tckNo, an empty result so far, and a Receipt,
            // DebitTransactionDetail or CreditTransactionDetail voucher. Payment is not included
            // here, unlike in GetMatchedBankCodeByIbanOrAccountNo.
            if (!string.IsNullOrEmpty(tckNo) && string.IsNullOrEmpty(foundCode) &&  (voucherType == TransactionVoucherType.Receipt || voucherType == TransactionVoucherType.DebitTransactionDetail || voucherType == TransactionVoucherType.CreditTransactionDetail))
            {
                // The same tckNo is tried first as TCKIMLIKNO here and then as VERGI_NUMARASI
                // below, so one input covers both kinds of number. Both queries share one try
                // block: an exception in the first skips the second, but the description stage
                // still runs.
                var query = "SELECT top 1 [CARI_KOD] FROM TBLCASABITEK where TCKIMLIKNO = @TCKIMLIKNO";

                try
                {
                    using (SqlConnection connection = new SqlConnection(AppSettings.DbInfo.Connection))
                    {
                        if (connection.State != System.Data.ConnectionState.Open)
                            connection.Open();

                        using (SqlCommand cmd = new SqlCommand(query, connection))
                        {
                            cmd.Parameters.AddWithValue("TCKIMLIKNO", tckNo);
                            var reader = cmd.ExecuteReader();
                            while (reader.Read())
                            {
                                foundCode = reader["CARI_KOD"].ToString();
                            }
                        }
                    }
                    // The second lookup opens a new connection and runs only when the TCKIMLIKNO
                    // query found no code.
                    if (string.IsNullOrEmpty(foundCode))
                    {
                        query = "SELECT TOP 1 CARI_KOD  FROM TBLCASABIT where VERGI_NUMARASI = @VERGI_NUMARASI";

                        using (SqlConnection connection = new SqlConnection(AppSettings.DbInfo.Connection))
                        {
                            if (connection.State != System.Data.ConnectionState.Open)
                                connection.Open();

                            using (SqlCommand cmd = new SqlCommand(query, connection))
                            {
                                cmd.Parameters.AddWithValue("VERGI_NUMARASI", tckNo);
                                var reader = cmd.ExecuteReader();
                                while (reader.Read())
                                {
                                    foundCode = reader["CARI_KOD"].ToString();
                                }
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Error);
                }
            }

            // Last resort for the same three voucher types. It is reached both when the earlier
            // queries found nothing and when they threw.
            if (string.IsNullOrEmpty(foundCode) && (voucherType == TransactionVoucherType.Receipt || voucherType == TransactionVoucherType.DebitTransactionDetail || voucherType == TransactionVoucherType.CreditTransactionDetail))
            {
                foundCode = GetErpCustomerCodeFromErpByDescription(description);
            }

            return (foundCode != string.Empty) ? foundCode : null;
        }
        
        /// <summary>
        /// Joins the bank and branch codes with a hyphen, for example "0062" and "1234" give
        /// "0062-1234". If only one is present, its side of the hyphen stays empty, for example
        /// "0062" and null give "0062-". An empty string is returned only when both are empty.
        /// </summary>
        public static string GetReceiverBankBranchCode(string oppositeBankCode, string oppositeBranchCode)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info);
            if (string.IsNullOrEmpty(oppositeBankCode) && string.IsNullOrEmpty(oppositeBranchCode))
                return string.Empty;

            return string.Format("{0}-{1}", oppositeBankCode, oppositeBranchCode);
        }

        /// <summary>
        /// Prefers the IBAN. The account number is used only when the IBAN is empty, and an empty
        /// string is returned when both are empty.
        /// </summary>
        public static string GetReceiverAccountIban(string oppositeIban, string oppositeAccountNo)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info);
            if (!string.IsNullOrEmpty(oppositeIban))
                return oppositeIban;

            if (!string.IsNullOrEmpty(oppositeAccountNo))
                return oppositeAccountNo;

            return string.Empty;
        }

        /// <summary>
        /// Looks up the recorded reference number, its TRK-converted form and the description for a
        /// transaction's unique id. The table depends on the voucher type, and POS types check
        /// VoucherNumberMap first. The transactionVoucherType argument is not read; the type comes
        /// from VoucherTypeTable, or else from transactionOldVoucherType.
        /// </summary>
        public static FicheModel GetFicheNoByUniqueIdNew(string uniqueId, TransactionVoucherType transactionVoucherType, TransactionVoucherType transactionOldVoucherType, string debitOrCredit, DateTime ficheDate, string netHesKodu)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info);
            FicheModel ficheModel = new FicheModel();
            int type;
            var storedVoucherType = VoucherTypeTable.GetVoucherType(uniqueId) ?? (int)transactionOldVoucherType;
            type = storedVoucherType;
            // POS credit and POS commission voucher numbers are first looked up in
            // VoucherNumberMap. Only when the map has nothing does the method fall through to the
            // database queries below.
            if (type == (int)TransactionVoucherType.PosCredit || type == (int)TransactionVoucherType.PosCreditCommissionDiscount)
            {
                var settingCode = 1;
                if (type == (int)TransactionVoucherType.PosCredit)
                {
                    // Example: PosCredit with "Alacak" gives setting 1, and PosCredit with "B"
                    // gives 2. Any value other than the three credit spellings is treated as the
                    // debit side.
                    settingCode = (debitOrCredit == "Credit" || debitOrCredit == "Alacak" || debitOrCredit == "A") ? 1 : 2; // 1 AlacakPos, 2 BorcPos
                }
                if (type == (int)TransactionVoucherType.PosCreditCommissionDiscount)
                {
                    // Same mapping for commission lines: a credit spelling gives 3 and anything
                    // else gives 4, so PosCreditCommissionDiscount with "B" uses setting 4.
                    settingCode = (debitOrCredit == "Credit" || debitOrCredit == "Alacak" || debitOrCredit == "A") ? 3 : 4; // 3 AlacakPosKomisyon, 4 BorcPosKomisyon

                }
                var map = VoucherNumberMap.Instance(AppSettings.DbInfo.Connection, Log);
                var fromVoucherNumberMap = map.GetVoucherNumberMap(uniqueId, type, settingCode);
                if (!string.IsNullOrEmpty(fromVoucherNumberMap))
                {
                    // A map hit fills both fiche numbers with the same value and leaves
                    // GeneralExplanation unset.
                    ficheModel.ErpFicheNo = fromVoucherNumberMap;
                    ficheModel.TRK_ErpFicheNo = fromVoucherNumberMap;
                    return ficheModel;
                }

            }
            // The default query joins TBLBNKLOGTRA to TBLBNKHESTRA on ENTEGREFKEY and has no TOP
            // 1. If several log rows share the unique id, the last row read wins.
            var query = @"SELECT REFERANSNO, dbo.TRK(REFERANSNO) AS TRK_REFERANSNO, dbo.TRK(logtra.ACIKLAMA) as ACIKLAMA FROM TBLBNKLOGTRA logtra WITH(NOLOCK) INNER JOIN TBLBNKHESTRA hestra WITH(NOLOCK) ON logtra.ENTEGREFKEY = hestra.ENTEGREFKEY WHERE hestra.YEDEK15=@uniqueId";
            // Transaction-detail vouchers read BELGENO and ACIKLAMA1 through TBLDEKOTRA instead,
            // and investment transfers read straight from TBLBNKHESTRA.
            if (type == (int)TransactionVoucherType.DebitTransactionDetail || type == (int)TransactionVoucherType.CreditTransactionDetail)
            {
                query = @"SELECT TOP 1 hestra.BELGENO AS REFERANSNO, dbo.TRK(hestra.BELGENO) AS TRK_REFERANSNO, dbo.TRK(ACIKLAMA1) AS ACIKLAMA FROM TBLDEKOTRA dekotra WITH(NOLOCK) INNER JOIN TBLBNKHESTRA hestra WITH(NOLOCK)  ON dekotra.ENTEGREFKEY = hestra.ENTEGREFKEY WHERE hestra.YEDEK15=@uniqueId";
            }
            if (type == (int)TransactionVoucherType.InvestmentTranfer)
            {
                query = @"SELECT hestra.BELGENO AS REFERANSNO, dbo.TRK(hestra.BELGENO) AS TRK_REFERANSNO, dbo.TRK(hestra.ACIKLAMA) as ACIKLAMA FROM TBLBNKHESTRA hestra WITH(NOLOCK) WHERE hestra.YEDEK15=@uniqueId";
            }
            // The NETHESKODU filter is appended after the table-specific query is chosen but
            // before the SlipMaster replacement below. A SlipMaster lookup therefore drops this
            // filter, although the parameter is still added to the command.
            if (!string.IsNullOrEmpty(netHesKodu))
            {
                query += " and hestra.NETHESKODU=@netHesKodu";
            }
            if (type == (int)TransactionVoucherType.SlipMaster)
            {
                // Only the date part is kept, so the literal always ends in 00:00:00.000. It is
                // spliced into the SQL text, while the unique id goes in as a parameter.
                var ficheDateStr = ficheDate.Date.ToString("yyyy-MM-dd HH:mm:ss.fff");
                query = @"SELECT TOP 1 FISNO AS REFERANSNO, dbo.TRK(FISNO) AS TRK_REFERANSNO, dbo.TRK(ACIKLAMA2) AS ACIKLAMA FROM TBLMUHFIS WITH(NOLOCK) WHERE GUID=@uniqueId AND TARIH='" + ficheDateStr + "'";
            }
            try
            {
                using (SqlConnection connection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (connection.State != System.Data.ConnectionState.Open)
                        connection.Open();

                    using (SqlCommand cmd = new SqlCommand(query, connection))
                    {
                        cmd.Parameters.AddWithValue("uniqueId", uniqueId);
                        if (!string.IsNullOrEmpty(netHesKodu))
                            cmd.Parameters.AddWithValue("netHesKodu", netHesKodu);
                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            // When no row matches, the model keeps its default values, which the
                            // caller sees as an empty result.
                            while (reader.Read())
                            {
                                ficheModel.ErpFicheNo = reader["REFERANSNO"].ToString();
                                ficheModel.TRK_ErpFicheNo = reader["TRK_REFERANSNO"].ToString();
                                ficheModel.GeneralExplanation = reader["ACIKLAMA"].ToString();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // After a logged failure the method still returns the model with whatever was read
                // before the error.
                Log.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Error);
            }
            Log.Write("Method bitti.", LogStatus.Info);
            return ficheModel;
        }

        /// <summary>
        /// String-only variant of GetFicheNoByUniqueIdNew. It uses the same type resolution and POS
        /// mapping, returns only the TRK-converted reference number, and has no NETHESKODU filter.
        /// </summary>
        public static string GetFicheNoByUniqueId(string uniqueId, TransactionVoucherType transactionVoucherType, TransactionVoucherType transactionOldVoucherType, string debitOrCredit, DateTime ficheDate)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info);
            int type;
            var storedVoucherType = VoucherTypeTable.GetVoucherType(uniqueId) ?? (int)transactionOldVoucherType;
            type = storedVoucherType;
            string result = string.Empty;
            if (type == (int)TransactionVoucherType.PosCredit || type == (int)TransactionVoucherType.PosCreditCommissionDiscount)
            {
                var settingCode = 1;
                if (type == (int)TransactionVoucherType.PosCredit)
                {
                    settingCode = (debitOrCredit == "Credit" || debitOrCredit == "Alacak" || debitOrCredit == "A") ? 1 : 2; // 1 AlacakPos, 2 BorcPos
                }
                if (type == (int)TransactionVoucherType.PosCreditCommissionDiscount)
                {
                    settingCode = (debitOrCredit == "Credit" || debitOrCredit == "Alacak" || debitOrCredit == "A") ? 3 : 4; // 3 AlacakPosKomisyon, 4 BorcPosKomisyon

                }
                var map = VoucherNumberMap.Instance(AppSettings.DbInfo.Connection, Log);
                var fromVoucherNumberMap = map.GetVoucherNumberMap(uniqueId, type, settingCode);
                // A map hit is returned as it is, without the TRK conversion that the database
                // queries apply.
                if (!string.IsNullOrEmpty(fromVoucherNumberMap))
                {
                    return fromVoucherNumberMap;
                }

            }
            var query = @"SELECT dbo.TRK(REFERANSNO) AS REFERANSNO FROM TBLBNKLOGTRA logtra WITH(NOLOCK) INNER JOIN TBLBNKHESTRA hestra WITH(NOLOCK) ON logtra.ENTEGREFKEY = hestra.ENTEGREFKEY WHERE hestra.YEDEK15=@uniqueId";
            // Transaction-detail vouchers and investment transfers share one query that reads
            // BELGENO directly from TBLBNKHESTRA, where the New variant uses separate queries for
            // them.
            if (type == (int)TransactionVoucherType.DebitTransactionDetail || type == (int)TransactionVoucherType.CreditTransactionDetail || type == (int)TransactionVoucherType.InvestmentTranfer)
                query = "SELECT TOP 1 dbo.TRK(BELGENO) AS REFERANSNO FROM TBLBNKHESTRA WITH(NOLOCK) WHERE YEDEK15=@uniqueId";

            if (type == (int)TransactionVoucherType.SlipMaster)
            {
                var ficheDateStr = ficheDate.Date.ToString("yyyy-MM-dd HH:mm:ss.fff");
                // As in the New variant, the fiche date is reduced to its date part and embedded
                // as a literal with a zeroed time.
                query = "SELECT TOP 1 dbo.TRK(FISNO) AS REFERANSNO FROM TBLMUHFIS WITH(NOLOCK) WHERE GUID=@uniqueId AND TARIH='" + ficheDateStr + "'";
            }
            try
            {
                using (SqlConnection connection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (connection.State != System.Data.ConnectionState.Open)
                        connection.Open();

                    using (SqlCommand cmd = new SqlCommand(query, connection))
                    {
                        cmd.Parameters.AddWithValue("uniqueId", uniqueId);
                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                result = reader["REFERANSNO"].ToString();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Error);
            }
            // An empty string means either that no row matched or that the query failed and was
            // logged.
            return result;
        }

        public static List<ExchangeRates> exchangesFromStart;
        public static FirmSettings FirmSettings;

        public static bool IsLocalCurrency(string currency)
        {
            return true;
        }
    }
}
