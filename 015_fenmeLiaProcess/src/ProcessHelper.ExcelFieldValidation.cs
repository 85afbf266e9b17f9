/*
 * Checks one Excel row of a bank slip import against the ERP database, and holds a few other ERP
 * read helpers. GetDataFieldValueDorlevel decides from TransactionVoucherType which codes apply to
 * the row. It resolves each applicable code through GetDbSpecificCharecterValue, which loads a
 * table's code column and matches it in memory after folding Turkish letters. Each miss or type
 * mismatch becomes a message located through GetExcelColumnsRowDorlevel. GetIbanNoListForPayment,
 * GetCurrencyValue and GetZamanFromKasa are independent readers: IBANs sharing a customer and
 * bank, an exchange rate from a configured source or the exchangesFromStart cache, and a time
 * value keyed by a unique id. Each helper opens its own connection from
 * AppSettings.DbInfo.Connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Web;

using jalriLioBanking.Common.Models;
using jalriLioBanking.Common.Models.Enums;
using jalriLioBanking.Common.Services;
using jalriLioBanking.Common.Utility;
using fenmeLia.Settings;


using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Constant = jalriLioBanking.Common.Utility.Constant;

namespace fenmeLia.Process
{
    public partial class ProcessHelper
    {
        //Gerekli alanlar Erp'den çekilir ve dolu mu kontrolü yapılır.
        public static ExcelResponseServerInfo GetDataFieldValueDorlevel(List<ExcelColumnHeader> columnHeaders, SlipSettings slipSettings, int row)
        {
            Log.Write("Method çağrıldı.", LogStatus.Information, "GetDataFieldValueDorlevel");
            Log.Default("GetDataFieldValueDorlevel");
            // The result is always a new object and never the caller's slipSettings. Its
            // SlipSettings carries the ERP display value (SetValue) for each resolved field.
            // Fields that were not found or do not apply to the voucher type hold an empty string.
            var result = new ExcelResponseServerInfo();
            result.ErrorMessages = new List<string>();
            result.SlipSettings = new SlipSettings();
            // Each of these locals ends in one of three states. An empty string means the lookup
            // found nothing. "Invalid VoucherType" means the field does not apply to this voucher
            // type. Anything else is the raw ERP value, which is used only by the error checks
            // below.
            var customerErpIdNumber = string.Empty;
            var bankErpIdNumber = string.Empty;
            var receiptSerialNo = string.Empty;
            var creditCardNo = string.Empty;
            var safeDepositCardNo = string.Empty;
            var accountingReferenceCode = string.Empty;
            var accountingCode = string.Empty;
            var plasiyerCode = string.Empty;
            var projectCode = string.Empty;

            try
            {
                using (var sqlConnection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if ((sqlConnection.State != ConnectionState.Open)) {
                        sqlConnection.Open();
                    }
                    // The customer code applies only to voucher types 1, 3 and 6. For example,
                    // type 2 sets customerErpIdNumber to "Invalid VoucherType". A row of type 2
                    // that still fills the customer column then gets the "Parametre değeri
                    // geçersizdir" message below.
                    if ((slipSettings.TransactionVoucherType == 1) ||
                        (slipSettings.TransactionVoucherType == 3) ||
                        (slipSettings.TransactionVoucherType == 6))
                    {
                        // Each input code is lowered, passed through ToEng and lowered again
                        // before the lookup. A null field throws here, and the method's catch then
                        // ends the whole row check.
                        var values = GetDbSpecificCharecterValue("CARI_KOD", "TBLCASABIT", CommonHelper.ToEng(slipSettings.ErpCustomerCode.ToLower()).ToLower(), "ISLETME_KODU NOT IN (-3)");
                        if (values.Count > 0)
                        {
                            // When several table rows fold to the same search text, the first one
                            // read wins. The query has no ORDER BY, so SQL Server does not
                            // guarantee which row that is. RealValue is the raw column value kept
                            // for the checks, and SetValue is the dbo.TRK form returned to the
                            // caller.
                            customerErpIdNumber = values.FirstOrDefault().RealValue;
                            result.SlipSettings.ErpCustomerCode = values.FirstOrDefault().SetValue;
                        }
                        else
                        {
                            customerErpIdNumber = "";
                            result.SlipSettings.ErpCustomerCode = "";
                        }
                    }
                    else
                        {
                            customerErpIdNumber = "Invalid VoucherType";
                            result.SlipSettings.ErpCustomerCode = "";
                        }


                    // The bank account code applies to types 1, 2, 3 and 6. Type 2 is the one type
                    // here that needs a bank code but no customer code.
                    if ((slipSettings.TransactionVoucherType == 1) ||
                        (slipSettings.TransactionVoucherType == 2) ||
                        (slipSettings.TransactionVoucherType == 3) ||
                        (slipSettings.TransactionVoucherType == 6))
                    {
                        // An empty condition makes the lookup read every row of TBLBNKHESSABIT
                        // before it matches in memory.
                        var values = GetDbSpecificCharecterValue("NETHESKODU", "TBLBNKHESSABIT", CommonHelper.ToEng(slipSettings.ErpBankCode.ToLower()).ToLower(), "");
                        if (values.Count > 0)
                        {
                            bankErpIdNumber = values.FirstOrDefault().RealValue;
                            result.SlipSettings.ErpBankCode = values.FirstOrDefault().SetValue;
                        }
                        else
                        {
                            bankErpIdNumber = "";
                            result.SlipSettings.ErpBankCode = "";
                        }
                    }
                    else
                        {
                            bankErpIdNumber = "Invalid VoucherType";
                            result.SlipSettings.ErpBankCode = ""; 
                        }
                     
                   
                    // The receipt serial applies to types 3, 4, 5 and 6. Types 4 and 5 use no
                    // other lookup in this method apart from the serial.
                    if ((slipSettings.TransactionVoucherType == 3) ||
                        (slipSettings.TransactionVoucherType == 4) ||
                        (slipSettings.TransactionVoucherType == 5) ||
                        (slipSettings.TransactionVoucherType == 6))
                    {
                        var values = GetDbSpecificCharecterValue("SERI_NO", "TBLDEKSERI", CommonHelper.ToEng(slipSettings.ReceiptSerialNo.ToLower()).ToLower(), "");
                        if (values.Count > 0)
                        {
                            receiptSerialNo = values.FirstOrDefault().RealValue;
                            result.SlipSettings.ReceiptSerialNo = values.FirstOrDefault().SetValue;
                        }
                        else
                        {
                            receiptSerialNo = "";
                            result.SlipSettings.ReceiptSerialNo = "";
                        }
                    }
                    else
                        {
                            receiptSerialNo = "Invalid VoucherType";
                            result.SlipSettings.ReceiptSerialNo = ""; 
                        }
                        
                    
                    // The credit card code is resolved only for type 6, which also takes customer,
                    // bank, serial, accounting and project codes.
                    if (slipSettings.TransactionVoucherType == 6)
                    {
                        var values = GetDbSpecificCharecterValue("KRTKODU", "TBLKRTMAS", CommonHelper.ToEng(slipSettings.CreditCardNo.ToLower()).ToLower(), "");
                        if (values.Count > 0)
                        {
                            creditCardNo = values.FirstOrDefault().RealValue;
                            result.SlipSettings.CreditCardNo = values.FirstOrDefault().SetValue;
                        }
                        else
                        {
                            creditCardNo = "";
                            result.SlipSettings.CreditCardNo = "";
                        }
                    }
                    else
                        {
                            creditCardNo = "Invalid VoucherType";
                            result.SlipSettings.CreditCardNo = ""; 
                        }
                    
                   
                    // The safe deposit (kasa) code is resolved only for type 8. Type 8 therefore
                    // marks customer, bank, serial and credit card as "Invalid VoucherType", and
                    // any of those filled on a type 8 row is reported.
                    if (slipSettings.TransactionVoucherType == 8)
                    {
                        var values = GetDbSpecificCharecterValue("KSMAS_KOD", "TBLKASA", CommonHelper.ToEng(slipSettings.SafeDepositCard.ToLower()).ToLower(), "");
                        if (values.Count > 0)
                        {
                            safeDepositCardNo = values.FirstOrDefault().RealValue;
                            result.SlipSettings.SafeDepositCard = values.FirstOrDefault().SetValue;
                        }
                        else
                        {
                            safeDepositCardNo = "";
                            result.SlipSettings.SafeDepositCard = "";
                        }
                    }
                    else 
                        {
                            safeDepositCardNo = "Invalid VoucherType";
                            result.SlipSettings.SafeDepositCard = ""; 
                        }
                        
                   
                    // The accounting reference code has the widest set, types 1, 2, 3, 6, 8 and
                    // 10. The project code below uses the same set.
                    if ((slipSettings.TransactionVoucherType == 1) ||
                        (slipSettings.TransactionVoucherType == 2) ||
                        (slipSettings.TransactionVoucherType == 3) ||
                        (slipSettings.TransactionVoucherType == 6) ||
                        (slipSettings.TransactionVoucherType == 8) ||
                        (slipSettings.TransactionVoucherType == 10))
                    {
                        var values = GetDbSpecificCharecterValue("GRUP_KOD", "TBLMUHAREF", CommonHelper.ToEng(slipSettings.AccountingReferenceCode.ToLower()).ToLower(), "");
                        if (values.Count > 0)
                        {
                            accountingReferenceCode = values.FirstOrDefault().RealValue;
                            result.SlipSettings.AccountingReferenceCode = values.FirstOrDefault().SetValue;
                        }
                        else
                        {
                            accountingReferenceCode = "";
                            result.SlipSettings.AccountingReferenceCode = "";
                        }
                    }
                    else
                        {
                            accountingReferenceCode = "Invalid VoucherType";
                            result.SlipSettings.AccountingReferenceCode = ""; 
                        }
                        
                    
                    // Only accounting plan rows with AGM = 'M' can match here. A code that exists
                    // under another AGM value is reported as not found, not as invalid.
                    if ((slipSettings.TransactionVoucherType == 3) ||
                        (slipSettings.TransactionVoucherType == 6) ||
                        (slipSettings.TransactionVoucherType == 10))
                    {
                        List<DbValue> values = GetDbSpecificCharecterValue("HESAP_KODU", "TBLMUPLAN", CommonHelper.ToEng(slipSettings.AccountingCode.ToLower()).ToLower(), "AGM = 'M'");
                        if (values.Count > 0)
                        {
                            accountingCode = values.FirstOrDefault().RealValue;
                            result.SlipSettings.AccountingCode = values.FirstOrDefault().SetValue;
                        }
                        else
                        {
                            accountingCode = "";
                            result.SlipSettings.AccountingCode = "";
                        }
                    }
                    else
                        {
                            accountingCode = "Invalid VoucherType";
                            result.SlipSettings.AccountingCode = "";
                        }
                        
                   
                    // The plasiyer code applies to the same types as the reference code except 10.
                    if ((slipSettings.TransactionVoucherType == 1) ||
                        (slipSettings.TransactionVoucherType == 2) ||
                        (slipSettings.TransactionVoucherType == 3) ||
                        (slipSettings.TransactionVoucherType == 6) ||
                        (slipSettings.TransactionVoucherType == 8))
                    {
                        var values = GetDbSpecificCharecterValue("PLASIYER_KODU", "TBLCARIPLASIYER", CommonHelper.ToEng(slipSettings.PlasiyerCode.ToLower()).ToLower(), "");
                        if (values.Count > 0)
                        {
                            plasiyerCode = values.FirstOrDefault().RealValue;
                            result.SlipSettings.PlasiyerCode = values.FirstOrDefault().SetValue;
                        }
                        else
                        {
                            plasiyerCode = "";
                            result.SlipSettings.PlasiyerCode = "";
                        }
                    }
                    else
                        {
                            plasiyerCode = "Invalid VoucherType";
                            result.SlipSettings.PlasiyerCode = "";
                        }
                        
                    
                    // A type outside every set in this method, such as 7 or 9, marks all fields
                    // "Invalid VoucherType". Any filled column on such a row then produces a type
                    // error.
                    if ((slipSettings.TransactionVoucherType == 1) ||
                        (slipSettings.TransactionVoucherType == 2) ||
                        (slipSettings.TransactionVoucherType == 3) ||
                        (slipSettings.TransactionVoucherType == 6) ||
                        (slipSettings.TransactionVoucherType == 8) ||
                        (slipSettings.TransactionVoucherType == 10))
                    {
                        // The project lookup runs last. The order of lookups has no effect on the
                        // result, because each writes only its own local and its own SlipSettings
                        // field.
                        var values = GetDbSpecificCharecterValue("PROJE_KODU", "TBLPROJE", CommonHelper.ToEng(slipSettings.ProjectCode.ToLower()).ToLower(), "");
                        if (values.Count > 0)
                        {
                            projectCode = values.FirstOrDefault().RealValue;
                            result.SlipSettings.ProjectCode = values.FirstOrDefault().SetValue;
                        }
                        else
                        {
                            projectCode = "";
                            result.SlipSettings.ProjectCode = "";
                        }
                    }
                    else
                    {
                        projectCode = "Invalid VoucherType";
                        result.SlipSettings.ProjectCode = "";
                    }

                    // A field is checked only when the row filled it, so an empty input is never
                    // an error. The exception is the receipt serial number, which is required
                    // below. Row index 0 is reported as "Satır: 2" and row 5 as "Satır: 7".
                    if (!string.IsNullOrEmpty(slipSettings.ErpCustomerCode))
                    {
                        // At most one message is added per field. An empty local fails
                        // StartsWith("Invalid"), and a non-applicable local is never empty.
                        // Example: row 3 with an unknown customer code on type 1 yields "(Satır:
                        // 5, Kolon: <header row>) @ Cari Hesap kodu bulunamadı."
                        if (string.IsNullOrEmpty(customerErpIdNumber))
                            result.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Cari Hesap kodu bulunamadı.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "Cari Hesap Kodu")));
                        // A filled field whose type does not apply gets the generic type message
                        // instead of a not-found message, even if the code exists in the ERP.
                        if (customerErpIdNumber.StartsWith("Invalid"))
                            result.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Parametre değeri geçersizdir. Fiş türünü kontrol ediniz.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "Cari Hesap Kodu")));
                    }
                    if (!string.IsNullOrEmpty(slipSettings.ErpBankCode))
                    {
                        if (string.IsNullOrEmpty(bankErpIdNumber))
                            result.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Banka Hesap kodu bulunamadı.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "Banka Hesap Kodu")));
                        if (bankErpIdNumber.StartsWith("Invalid"))
                            result.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Parametre değeri geçersizdir. Fiş türünü kontrol ediniz.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "Banka Hesap Kodu")));
                    }
                    // Unlike the other fields, an empty serial is not silently accepted. The else
                    // branch turns it into a required-field error for the types that use a serial.
                    if (!string.IsNullOrEmpty(slipSettings.ReceiptSerialNo))
                    {
                        if (string.IsNullOrEmpty(receiptSerialNo))
                            result.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Dekont Seri No bulunamadı.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "Dekont Seri Numarası")));
                        if (receiptSerialNo.StartsWith("Invalid"))
                            result.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Parametre değeri geçersizdir. Fiş türünü kontrol ediniz.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "Dekont Seri Numarası")));
                    }
                    else
                    {
                        // This type set must stay equal to the serial lookup's above. Otherwise a type would
                        // either need a serial it cannot resolve or skip one it requires.
                        if ((slipSettings.TransactionVoucherType == 3) ||
                           (slipSettings.TransactionVoucherType == 4) ||
                           (slipSettings.TransactionVoucherType == 5) ||
                           (slipSettings.TransactionVoucherType == 6))
                            result.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Dekont seri no zorunludur. Fiş türünü kontrol ediniz.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "Dekont Seri Numarası")));
                    }
                    // The credit card check follows the same two-case pattern as the fields above.
                    // Every field except the serial produces no message when the row leaves it
                    // empty.
                    if (!string.IsNullOrEmpty(slipSettings.CreditCardNo))
                    {
                        if (string.IsNullOrEmpty(creditCardNo))
                            result.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Kredi Kartı Numarası bulunamadı.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "Kredi Kartı Numarası")));
                        if (creditCardNo.StartsWith("Invalid"))
                            result.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Parametre değeri geçersizdir. Fiş türünü kontrol ediniz.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "Kredi Kartı Numarası")));
                    }
                    // The message names the header "Kasa Kartı". That header must exist in
                    // columnHeaders for either message to be built.
                    if (!string.IsNullOrEmpty(slipSettings.SafeDepositCard))
                    {
                        if (string.IsNullOrEmpty(safeDepositCardNo))
                            result.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Kasa  kodu bulunamadı.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "Kasa Kartı")));
                        if (safeDepositCardNo.StartsWith("Invalid"))
                            result.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Parametre değeri geçersizdir. Fiş türünü kontrol ediniz.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "Kasa Kartı")));
                    }
                    // Each message looks up its column label again through
                    // GetExcelColumnsRowDorlevel, and each lookup writes one information log line.
                    if (!string.IsNullOrEmpty(slipSettings.AccountingReferenceCode))
                    {
                        if (string.IsNullOrEmpty(accountingReferenceCode))
                            result.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Muhasebe Referans kodu bulunamadı.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "Muhasebe Referans Kodu")));
                        if (accountingReferenceCode.StartsWith("Invalid"))
                            result.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Parametre değeri geçersizdir. Fiş türünü kontrol ediniz.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "Muhasebe Referans Kodu")));
                    }
                    // The header looked up here is "ERP Muhasebe Kodu", which must match the Value
                    // text in columnHeaders exactly.
                    if (!string.IsNullOrEmpty(slipSettings.AccountingCode))
                    {
                        if (string.IsNullOrEmpty(accountingCode))
                            result.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ ERP muhasebe kodu bulunamadı.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders,"ERP Muhasebe Kodu")));
                        if (accountingCode.StartsWith("Invalid"))
                            result.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Parametre değeri geçersizdir. Fiş türünü kontrol ediniz.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "ERP Muhasebe Kodu")));
                    }
                    // The plasiyer check adds messages in the same format as the other fields.
                    if (!string.IsNullOrEmpty(slipSettings.PlasiyerCode))
                    {
                        if (string.IsNullOrEmpty(plasiyerCode))
                            result.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Plasiyer kodu bulunamadı.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "Plasiyer Kodu")));
                        if (plasiyerCode.StartsWith("Invalid"))
                            result.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Parametre değeri geçersizdir. Fiş türünü kontrol ediniz.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "Plasiyer Kodu")));
                    }
                    // The project check runs last, so its messages, when present, end the
                    // ErrorMessages list.
                    if (!string.IsNullOrEmpty(slipSettings.ProjectCode))
                    {
                        if (string.IsNullOrEmpty(projectCode))
                            result.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Proje kodu bulunamadı.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "Proje Kodu")));
                        if (projectCode.StartsWith("Invalid"))
                            result.ErrorMessages.Add(string.Format("(Satır: {0}, Kolon: {1}) @ Parametre değeri geçersizdir. Fiş türünü kontrol ediniz.", row + 2, GetExcelColumnsRowDorlevel(columnHeaders, "Proje Kodu")));
                    }
                }
            }
            catch (Exception exc)
            {
                // The exception text is added without row or column. Messages already added are
                // kept and the remaining checks are skipped. A header name missing from
                // columnHeaders also lands here, through GetExcelColumnsRowDorlevel.
                result.ErrorMessages.Add(exc.Message);
                // The exception is logged at Information level, while the other helpers in this
                // class log failures at Error.
                Log.Write(exc.Message, LogStatus.Information, "GetDataFieldValueDorlevel");
            }
            // An empty ErrorMessages list means every filled field resolved and matched its
            // voucher type, and the serial rule held.
            return result;
        }

        public static string GetExcelColumnsRowDorlevel(List<ExcelColumnHeader> excelColumnHeaders, string columnsName = "")
        {
            Log.Write("Method çağrıldı.", LogStatus.Information, "GetExcelColumnsRowDorlevel");
            // Matching uses exact, case-sensitive string equality on Value, and the first header
            // with that text wins. When no header matches, Find returns null and reading Row
            // throws. That exception goes to the calling method's catch.
            return excelColumnHeaders.Find(cw => cw.Value == columnsName).Row;
        }

        public static List<DbValue> GetDbSpecificCharecterValue(string tableField, string tableName, string tableSearchValue, string tableWhereCondition = "")
        {
            Log.Write("Method çağrıldı.", LogStatus.Information, "GetDbSpecificCharecterValue");
            // The method gets its result in two passes. SQL returns every row of the table, and
            // the filter at the end keeps only the rows whose folded code equals tableSearchValue.
            List<DbValue> result = new List<DbValue>();

            // Turkish letters in the column are mapped to ASCII before LOWER, so a stored code
            // "ÇAĞ" becomes "cag". The value is then put through CommonHelper.ToEng and lowered
            // again when read, the same chain callers apply to tableSearchValue. A caller that skips
            // that chain gets no match.
            var replaceIndex = "REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(dbo.TRK("
                                + tableField + "), 'Ğ', 'G'),'Ü', 'U'),'Ş','S'),'İ','I'),'Ö','O'),'Ç','C'),'ğ','g'),'ü','u'),'ş','s'),'ı','i'),'ö','o'),'ç','c')";

            // Each row yields three columns: CODE is the folded, lowered form used for matching,
            // REALCODE is the stored value, and SETVALUE is dbo.TRK of the stored value.
            // WITH(NOLOCK) reads the table without taking shared locks.
            var queryText = "SELECT LOWER(" + replaceIndex + ") CODE, " + tableField + " AS REALCODE, dbo.TRK("
                                + tableField + ") as SETVALUE FROM " + tableName + " WITH(NOLOCK)";

            // The condition text is appended to the SQL as given, for example "AGM = 'M'". An
            // empty or null condition returns the whole table.
            if (!string.IsNullOrEmpty(tableWhereCondition))
                queryText += " WHERE " + tableWhereCondition;

            using (var sqlConnection = new SqlConnection(AppSettings.DbInfo.Connection))
            {
                if ((sqlConnection.State != ConnectionState.Open)) {
                    sqlConnection.Open();
                }
                using (var sqlCommand = new SqlCommand(queryText, sqlConnection))
                {
                    using (var sqlDataReader = sqlCommand.ExecuteReader())
                    {
                        // Every row is materialized into memory before filtering, so the cost of
                        // one lookup grows with the size of the table and not with the number of
                        // matches.
                        while (sqlDataReader.Read())
                        {
                            result.Add(new DbValue
                            {
                                Value = CommonHelper.ToEng(sqlDataReader["CODE"].ToString().ToLower()).ToLower(), 
                                RealValue = (sqlDataReader["REALCODE"]).ToString(),
                                SetValue= (sqlDataReader["SETVALUE"]).ToString()
                            });
                        }
                    }
                }
            }
            // The comparison is ordinal string equality on the folded values. Example: a stored
            // "ÇAĞ" becomes "cag", and it matches only when the caller also passes "cag". No match
            // returns an empty list, never null. Duplicates all come back, and callers take the
            // first.
            var r = result.Where(dbv => dbv.Value == tableSearchValue).ToList();
            return r;
        }

        public static List<string> GetIbanNoListForPayment(string ibanNo)
        {
            // The self-join finds the customer (CARIKODU) and bank (BANKAKODU) of the given IBAN,
            // then returns every IBAN of that same pair, including the given one. An IBAN found
            // under several customer-bank rows can bring in IBANs from each pair.
            var command =
                "select s.Ibanno from TBLCABNKSABIT s inner join TBLCABNKSABIT s1 on s.CARIKODU=s1.CARIKODU and s.BANKAKODU = s1.BANKAKODU where s1.IBANNO = @IBANNO";
            var resultSet = new List<string>();
            try
            {
                using (var sqlConnection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (sqlConnection.State != ConnectionState.Open)
                        sqlConnection.Open();

                    using (var sqlCommand = new SqlCommand(command, sqlConnection))
                    {
                        // The IBAN is passed as a parameter, so its text is never part of the SQL
                        // string.
                        sqlCommand.Parameters.AddWithValue("IBANNO", ibanNo);

                        var sqlDataReader = sqlCommand.ExecuteReader();
                        while (sqlDataReader.Read())
                        {
                            // The SELECT yields a column named "Ibanno", and it is read here as
                            // "IBANNO". SqlDataReader's name lookup falls back to a
                            // case-insensitive match, which makes this read work.
                            resultSet.Add(sqlDataReader["IBANNO"].ToString());
                        }
                    }
                }

                // FindIndex gives the first position of an exact match, or -1 when the input IBAN
                // was not returned.
                var sortedData = resultSet.FindIndex(x => x == ibanNo);
                // The input is moved to the front only when it has 26 characters, the length of a
                // Turkish IBAN, and it was found. Example: [A, X, B] with input X becomes [X, A,
                // B]. A 24-character input keeps the read order.
                if (ibanNo.Length == 26 && sortedData != -1)
                {
                    resultSet.RemoveAt(sortedData);
                    resultSet.Insert(0, ibanNo);
                }
            }
            catch (Exception e)
            {
                // On failure the list already filled is returned as is, and the reordering is
                // skipped. A null ibanNo ends up here too, through ibanNo.Length, after the query
                // has found no rows.
                Log.Write("Exception: " + e.Message + " - " + e.StackTrace, LogStatus.Error, "GetIbanNoListForPayment");
            }
            return resultSet;
        }

        public static double GetCurrencyValue(DateTime _date, int dovizTipi)
        {
            Log.Write("Method çağrıldı.", LogStatus.Information, "GetCurrencyValue");
            // The rate source defaults to "MB" when CurrencySettings is null or its
            // CurrencyGetOption is empty.
            var _exchangeRateService = !string.IsNullOrEmpty(FirmSettings.CurrencySettings?.CurrencyGetOption) ? FirmSettings.CurrencySettings?.CurrencyGetOption : "MB";
            // -1 is passed on to the ERP path when no currency settings exist.
            var ERPMainVersion = FirmSettings.CurrencySettings != null ? FirmSettings.CurrencySettings.CurrencyERPType : -1;
            // The caller's currency type is first mapped to a sequence number, then to a name
            // through Constant.DorlevelCurrencyTypes. First throws when that number has no entry,
            // and nothing in this method catches it.
            int _dorlevelSiraNo = GetCurrencyNumberFromDorlevelNumber(dovizTipi);
            var _currName = Constant.DorlevelCurrencyTypes.First(p => p.Key == _dorlevelSiraNo).Value;

            // The local currency, as "TL" or "TRY", always has rate 1, whatever source is
            // configured.
            if (_currName == "TL" || _currName == "TRY")
            {
                return 1;
            }
            else if(_exchangeRateService == "MB")
            {
                // The exchangesFromStart cache is tried before any remote call. An entry matches
                // on currency name and on calendar date only, so the time parts of both dates are
                // ignored.
                if (exchangesFromStart != null && exchangesFromStart.Count > 0)
                {
                    var existing = exchangesFromStart.Where(p => p.Currency == _currName && Convert.ToDateTime(p.Date).Date == _date.Date).FirstOrDefault();
                    // Cached and fetched rates are both rounded to four decimals with Math.Round's
                    // default midpoint-to-even rule.
                    if (existing != null) return System.Math.Round(Convert.ToDouble(existing.ExchangeRate), 4);
                }
                
                // On a cache miss the rate is fetched from the TCMB service for the same currency
                // name and date.
                var tcmbExchangeRates = FintechEhoCloudService.GetExchangeRateFromTCMB(_currName, _date);
                // The "IdmError" error text returns 1, the same value as the local currency. Other
                // error texts fall through and return the service's ExchangeRate.
                if (tcmbExchangeRates.ErrorMessage == "IdmError")
                {
                    return 1;
                }
                var result = System.Math.Round(tcmbExchangeRates.ExchangeRate, 4);
                return result;
            }
            else if(_exchangeRateService == "ERP")
            {
                // On the ERP path the ERPMainVersion from settings and the original dovizTipi are
                // passed on, not the mapped sequence number.
                var erpExchangeRate = GetCurrencyValueFromERP(dovizTipi, _date, ERPMainVersion);
                var result = System.Math.Round(Convert.ToDouble(erpExchangeRate), 4);
                return result;
            }
            // Any other option value, for example "XYZ", returns 0 and not 1.
            return 0;
        }

        public static string GetZamanFromKasa(string uniqueId)
        {
            Log.Write("Method çağrıldı.", LogStatus.Information, "GetZamanFromKasa");
            // The result stays empty when no row matches or the query fails.
            var zaman = string.Empty;
            try
            {
                // Because the WHERE tests a hestra column, kasa rows with no matching hestra row
                // are dropped, so the query keeps only kasa rows that have a linked entry with
                // that YEDEK15. TOP 1 has no ORDER BY, so SQL Server does not fix which row is
                // returned when several match.
                var command =
                    "SELECT TOP 1 kasa.ZAMAN FROM TBLKASA kasa WITH (NOLOCK) LEFT JOIN TBLBNKHESTRA hestra WITH (NOLOCK) ON kasa.ENTEGREFKEY = hestra.ENTEGREFKEY " +
                    " WHERE hestra.YEDEK15=@uniqueId";
                using (var sqlConnection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (sqlConnection.State != ConnectionState.Open)
                        sqlConnection.Open();

                    using (var sqlCommand = new SqlCommand(command, sqlConnection))
                    {
                        sqlCommand.Parameters.AddWithValue("uniqueId", uniqueId);

                        var sqlDataReader = sqlCommand.ExecuteReader();
                        while (sqlDataReader.Read())
                        {
                            // TOP 1 makes the loop run at most once. A database NULL in ZAMAN
                            // becomes an empty string through ToString.
                            zaman = sqlDataReader["ZAMAN"].ToString();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are logged with the stack trace and swallowed, so the caller gets an
                // empty string on error, just as when nothing matches.
                Log.Write("Exception: " + e.Message + " - " + e.StackTrace, LogStatus.Error, "GetZamanFromKasa");
            }
            return zaman;
        }
    }
}
