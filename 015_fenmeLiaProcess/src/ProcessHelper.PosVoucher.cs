/*
 * Posts a batch of POS settlement transactions to the Dorlevel ERP as one voucher through the
 * NetOpenX50 COM library, and reads related data back from ERP tables with plain SQL.
 * PosFisiOlustur opens a company session and reserves a voucher number. It then adds customer or
 * card-bank, bank collection and commission lines from grouped transactions, completes the
 * voucher, stamps its number and writes each bank-side row's transaction id into TBLBNKHESTRA. The
 * resulting number is recorded per transaction in VoucherTypeTable, which PosFisBilgisi later uses
 * to confirm that a bank row carrying that number exists. The remaining methods look up bank
 * accounting codes and saved per-diem voucher columns; each opens its own connection from
 * AppSettings.DbInfo, logs errors and returns an empty or default result instead of throwing.
 */
using jalriLioBanking.Common;
using jalriLioBanking.Common.Models;
using jalriLioBanking.Common.Models.Enums;
using jalriLioBanking.Common.Utility;
using jalriLioBanking.Common.ExternalTables;
using fenmeLia.LogoApp;
using fenmeLia.LogoApp.Enums;
using fenmeLia.Models;
using fenmeLia.Settings;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.InteropServices;

namespace fenmeLia.Process
{
    public partial class ProcessHelper
    {
        #region Methods
        /// <summary>
        /// Returns a model whose ErpFicheNo is filled only when the voucher number stored for
        /// uniqueId matches at least one TBLBNKHESTRA row by BELGENO; otherwise the model is left
        /// empty.
        /// </summary>
        public static BankPosFisBilgisi PosFisBilgisi(string uniqueId)
        {
            Log.Write("Method çağrıldı.", LogStatus.Information, "PosFisBilgisi");

            BankPosFisBilgisi model = new BankPosFisBilgisi();

            // An empty or null number skips the database query entirely.
            string erpFicheNo = VoucherTypeTable.GetErpFicheNo(uniqueId);

            if (!String.IsNullOrEmpty(erpFicheNo))
            {
                // WITH(NOLOCK) reads without shared locks, so a row from a transaction that is not
                // yet committed can still count as found.
                string query = "SELECT TOP 1 * FROM TBLBNKHESTRA WITH(NOLOCK) WHERE BELGENO=@erpFicheNo";

                try
                {
                    using (SqlConnection conn = new SqlConnection(AppSettings.DbInfo.Connection))
                    {
                        if (conn.State != System.Data.ConnectionState.Open)
                        {
                            conn.Open();
                        }

                        using (SqlCommand cmd = new SqlCommand(query, conn))
                        {
                            cmd.Parameters.AddWithValue("erpFicheNo", erpFicheNo);

                            // ExecuteScalar returns null when no row matches, which leaves
                            // ErpFicheNo unset.
                            object result = cmd.ExecuteScalar();
                            if (result != null)
                            {
                                model.ErpFicheNo = erpFicheNo;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures are only logged, so the caller gets the same empty model as for a
                    // missing row.
                    PosLogger.Write("Exception: " + ex.Message + " - " + ex.StackTrace, LogStatus.Error, "PosFisBilgisi");
                }
            }

            return model;
        }

        /// <summary>
        /// Builds one Dorlevel voucher for the whole batch. It adds customer or card-bank lines per
        /// merchant and currency, bank collection lines per merchant, currency and valor date, and
        /// commission lines per merchant and currency. The batch must not be empty, because the
        /// first element is read before the try block. Every transaction in the result gets the
        /// same voucher number and the same error text.
        /// </summary>
        internal static List<BankPosFisBilgisi> PosFisiOlustur(List<BankPosTransaction> bankPosTransactions)
        {
            Log.Write("Method çağrıldı.", LogStatus.Information, "PosFisiOlustur");

            List<BankPosFisBilgisi> fisBilgileri = new List<BankPosFisBilgisi>();
            // Stays empty on success; the catch fills it with the error text that is copied onto
            // every result.
            string dorlevelTransactionResult = string.Empty;
            // Built from the last added line after completion, and stays empty if the call fails
            // before that point.
            string fisNo = string.Empty;

            // The header values come from the first transaction only, so a batch that mixes banks
            // or POS numbers is logged under the first one's values.
            PosLogger.Write($"Banka:{bankPosTransactions.FirstOrDefault().ftpBank} - Pos Numarası:" +
                            $"{bankPosTransactions.FirstOrDefault().posNumber} - " +
                            $"Tarih:{bankPosTransactions.FirstOrDefault().transactionDate} - " +
                            $"Toplam Tutar:{bankPosTransactions.Sum(s => s.grossAmount.ToDoubleWithoutSign())} - Fiş Türü:Pos Fişi", LogStatus.Information, "PosFisiOlustur");

            // Created outside the try so that the finally block can free the library and release
            // the kernel even when a later step throws.
            NetOpenX50.Kernel netOpenX50 = new NetOpenX50.Kernel();
            NetOpenX50.Sirket sirket = null;        // Company Object
            NetOpenX50.Dekont dekont = null;        // Document Record Item
            NetOpenX50.Dekomas dekomas = null;      // Document Detail Information
            NetOpenX50.NetRS netRs = null;          // SQL'a direct query yazıp çalıştırmak için

            try
            {
                string girisAnahtari = AppHelper.Instance().GetDorlevelTrustedUpkey();

                netOpenX50.HashCode = girisAnahtari;

                // Opens the company on MSSQL with the database credentials and the firm user, SSO
                // token and branch from AppSettings; netRs and dekomas are both bound to this
                // company.
                sirket = netOpenX50.yeniSirketWithToken(NetOpenX50.TVTTipi.vtMSSQL, AppSettings.DbInfo.DatabaseName, AppSettings.DbInfo.Username, AppSettings.DbInfo.Password, AppSettings.FirmInfo.Username, "", AppSettings.FirmInfo.SSOToken, AppSettings.FirmInfo.Branch, true);
                netRs = netOpenX50.yeniNetRS(sirket);
                dekomas = netOpenX50.yeniDekomas(sirket);

                // Reserves a new number in the first transaction's receipt serial. Every line
                // added below belongs to this one voucher, so transactions with other serials
                // still land under the first one's serial.
                dekomas.YeniNumaraAl(bankPosTransactions.FirstOrDefault().receiptSerialNo);

                // Reused across all three loops; each foreign-currency line sets both values
                // before it reads them.
                int dorlevelCurrencyNumber = 0;
                double currencyValue = 1;
                // First transaction id of each bank-side (C_M = 'B') line, in the order the lines
                // are added.
                List<string> bankLineIds = new List<string>();

                //Banka İşlemleri
                var bnkHesAcc = bankPosTransactions.Where(w => w.grossAmount.ToDouble() != 0).GroupBy(g => new { g.merchantNumber, g.currency }).Select(s => new { s.Key.merchantNumber, Datas = s.ToList() }).ToList();
                // Zero-gross transactions are dropped before grouping, so they add nothing on this
                // side but still count in the bank and commission groups below.
                foreach (var item in bnkHesAcc)
                {
                    // A signed sum, so negative gross amounts reduce the total, and a group that
                    // nets to zero adds no line.
                    double amount = item.Datas.Sum(s => s.grossAmount.ToDouble());

                    BankPosTransaction model = item.Datas.FirstOrDefault();

                    if (amount != 0)
                    {
                        // transmissionType 2 posts to the card-bank account given by
                        // erpBankCodeForPos as a bank-side line; any other value posts to the
                        // customer account as a customer-side line.
                        dekont = dekomas.KalemEkle(model.transmissionType == 2 ? NetOpenX50.TDekontTip.dekKrediKarti : NetOpenX50.TDekontTip.dekCari);
                        dekont.Kod = model.transmissionType == 2 ? model.erpBankCodeForPos : model.erpCustomerCode;
                        dekont.C_M = model.transmissionType == 2 ? "B" : "C";
                        // Only bank-side lines are recorded, so the list lines up with the C_M =
                        // 'B' rows that are read back later.
                        if (model.transmissionType == 2) bankLineIds.Add(Convert.ToString(model.posTransactionId));
                        // A positive total is posted as credit ("A") and a negative one as debit
                        // ("B"), while Tutar keeps the absolute value.
                        dekont.B_A = amount > 0 ? "A" : "B";
                        dekont.ValorGun = 0;
                        // A single transaction, or several that share a valor date, use the first
                        // one's valor date; several with different valor dates fall back to the
                        // first one's transaction date. Example: valor dates on the 5th and the
                        // 7th give the transaction date.
                        dekont.ValorTrh = item.Datas.Count > 1 ? item.Datas.GroupBy(g => g.historyOfValor).Count() > 1 ? model.transactionDate.Date : model.historyOfValor.Date : model.historyOfValor.Date;
                        dekont.Tutar = amount < 0 ? -1 * amount : amount;
                        dekont.Tarih = model.transactionDate.Date;
                        dekont.Plasiyer = model.plasiyerCode;
                        dekont.Proje_Kodu = model.projectCode;
                        dekont.Referans = model.accountingReferenceCode;

                        // In the bank branch, a missing BnkHesSabits entry leaves only ", " plus
                        // the merchant number. In the customer branch, a missing CariSabits entry
                        // throws, and the catch turns that into an error result for the whole
                        // batch.
                        dekont.Aciklama1 = (model.transmissionType == 2 ? (BnkHesSabits.FirstOrDefault(f => f.NetHesKodu == model.erpBankCodeForPos)?.Aciklama + ", " + model.merchantNumber) : (CariSabits.FirstOrDefault(f => f.CariKod == model.erpCustomerCode).CariIsim + ", " + model.merchantNumber));

                        // Both "TL" and "TRY" count as local currency.
                        if (model.currency != "TL" && model.currency != "TRY")
                        {
                            // Enum.Parse needs the currency code to be a CurrencyType name; an
                            // unknown code throws and fails the whole voucher.
                            dorlevelCurrencyNumber = GetDorlevelCurrencyNumber((int)(CurrencyType)Enum.Parse(typeof(CurrencyType), model.currency));
                            dekont.DOVTIP = dorlevelCurrencyNumber;
                            currencyValue = GetCurrencyValue(model.transactionDate.Date, dorlevelCurrencyNumber);
                            dekont.DOVTUT = dekont.Tutar;
                            // DOVTUT keeps the foreign amount and Tutar becomes the local amount.
                            // Example: 100 at a rate of 30 gives DOVTUT 100 and Tutar 3000.
                            dekont.Tutar = dekont.Tutar * currencyValue;
                            dekont.DovTL = "D";
                        }
                        else
                        {
                            dekont.DovTL = "T";
                        }
                    }
                }
                //Banka İşlemleri

                //Komisyonlu merchants and date based grouping (grossAmount + commissionAmount + contributionAmount + serviceCommissionAmount)
                var komisyonHesAcc = bankPosTransactions.GroupBy(g => new { g.merchantNumber, g.currency, g.historyOfValor }).Select(s => new { s.Key.merchantNumber, Datas = s.ToList() }).ToList();
                // Adds one bank collection line per merchant, currency and valor date. There is no
                // zero filter, so every group adds a line even when its total is zero, and a
                // non-empty batch therefore always leaves dekont set for the voucher number step.
                foreach (var item in komisyonHesAcc)
                {
                    // Gross plus all three commission amounts, summed with their signs. Example:
                    // 1000, -25, 0 and -5 give 970.
                    double amount = item.Datas.Sum(s => s.grossAmount.ToDouble() + s.commissionAmount.ToDouble() + s.contributionAmount.ToDouble() + s.serviceCommissionAmount.ToDouble());

                    BankPosTransaction model = item.Datas.FirstOrDefault();

                    dekont = dekomas.KalemEkle(NetOpenX50.TDekontTip.dekBanka);
                    dekont.Kod = model.erpBankCode;
                    dekont.C_M = "B";
                    bankLineIds.Add(Convert.ToString(model.posTransactionId));
                    // The direction is the reverse of the customer-side line: a positive total is
                    // debit ("B") and a negative one is credit ("A").
                    dekont.B_A = amount > 0 ? "B" : "A";
                    dekont.ValorGun = 0;
                    // Grouping by valor date makes the date uniform within the group, so no
                    // fallback is needed here.
                    dekont.ValorTrh = model.historyOfValor.Date;
                    dekont.Tutar = amount < 0 ? -1 * amount : amount;
                    dekont.Tarih = model.transactionDate.Date;
                    dekont.Plasiyer = model.plasiyerCode;
                    dekont.Proje_Kodu = model.projectCode;
                    dekont.Referans = model.accountingReferenceCode;

                    dekont.Aciklama1 = "K.K. Tahsilat, " + model.merchantNumber;

                    if (model.currency != "TL" && model.currency != "TRY")
                    {
                        dorlevelCurrencyNumber = GetDorlevelCurrencyNumber((int)(CurrencyType)Enum.Parse(typeof(CurrencyType), model.currency));
                        dekont.DOVTIP = dorlevelCurrencyNumber;
                        currencyValue = GetCurrencyValue(model.transactionDate.Date, dorlevelCurrencyNumber);
                        dekont.DOVTUT = dekont.Tutar;
                        dekont.Tutar = dekont.Tutar * currencyValue;
                        dekont.DovTL = "D";
                    }
                    else
                    {
                        dekont.DovTL = "T";
                    }
                }
                //Komisyonlu merchants and date based grouping (grossAmount + commissionAmount + contributionAmount + serviceCommissionAmount)

                //Komisyon İşlemleri
                var muhHesAcc = bankPosTransactions.GroupBy(g => new { g.merchantNumber, g.currency }).Select(s => new { s.Key.merchantNumber, Datas = s.ToList() }).ToList();
                // Grouped by merchant and currency only, so commissions from different valor dates
                // are combined into one line.
                foreach (var item in muhHesAcc)
                {
                    double amount = item.Datas.Sum(s => s.commissionAmount.ToDouble() + s.contributionAmount.ToDouble() + s.serviceCommissionAmount.ToDouble());
                    // Groups whose commission total nets to zero add no line.
                    if (item.Datas.Sum(s => s.commissionAmount.ToDouble() + s.contributionAmount.ToDouble() + s.serviceCommissionAmount.ToDouble()) != 0)
                    {
                        BankPosTransaction model = item.Datas.FirstOrDefault();

                        dekont = dekomas.KalemEkle(NetOpenX50.TDekontTip.dekMuhasebe);
                        dekont.Kod = model.accountingCode;
                        dekont.C_M = "M";
                        // Always posted as debit with the absolute total, whatever the sign of the
                        // commission sum.
                        dekont.B_A = "B";
                        dekont.ValorGun = 0;
                        // Uses the same valor-date rule as the customer-side loop.
                        dekont.ValorTrh = item.Datas.Count > 1 ? item.Datas.GroupBy(g => g.historyOfValor).Count() > 1 ? model.transactionDate.Date : model.historyOfValor.Date : model.historyOfValor.Date;
                        dekont.Tutar = amount < 0 ? -1 * amount : amount;
                        dekont.Tarih = model.transactionDate.Date;
                        dekont.Plasiyer = model.plasiyerCode;
                        dekont.Proje_Kodu = model.projectCode;
                        dekont.Referans = model.accountingReferenceCode;

                        dekont.Aciklama1 = "Komisyon, " + model.merchantNumber;
                        if (model.currency != "TL" && model.currency != "TRY")
                        {
                            dorlevelCurrencyNumber = GetDorlevelCurrencyNumber((int)(CurrencyType)Enum.Parse(typeof(CurrencyType), model.currency));
                            dekont.DOVTIP = dorlevelCurrencyNumber;
                            currencyValue = GetCurrencyValue(model.transactionDate.Date, dorlevelCurrencyNumber);
                            dekont.DOVTUT = dekont.Tutar;
                            dekont.Tutar = dekont.Tutar * currencyValue;
                            dekont.DovTL = "D";
                        }
                        else
                        {
                            dekont.DovTL = "T";
                        }
                    }
                }
                //Komisyon İşlemleri

                dekomas.Tamamla();
                // Logged once Tamamla has returned without throwing; failures after this point are
                // still reported through the catch.
                PosLogger.Write("Fiş Oluştur:Başarılı", LogStatus.Information, "PosFisiOlustur");

                string commandText = string.Empty;
                string query = string.Empty;

                // dekont holds the last added line, and all lines share the voucher's serial and
                // number. Example: serial "A" with number 12 gives "A12".
                fisNo = dekont.Seri_No + dekont.Dekont_No.ToString();

                // Writes the combined number into FISNO on every row of this voucher.
                commandText = "UPDATE TBLDEKOTRA SET FISNO ='" + EscapeSqlValue(fisNo) + "' WHERE SERI_NO='" + EscapeSqlValue(dekont.Seri_No) + "' AND DEKONT_NO='" + dekont.Dekont_No.ToString() + "'";
                query = "SELECT ENTEGREFKEY FROM TBLDEKOTRA WHERE FISNO ='" + EscapeSqlValue(dekont.Seri_No + dekont.Dekont_No.ToString()) + "' AND C_M = 'B' ";

                // The update must run before the select, because the select finds this voucher's
                // rows by the FISNO value the update has just written.
                netRs.Calistir(commandText);

                netRs.Ac(query);

                List<string> fiches = new List<string>();

                // SonrakiK advances the cursor; without it, EOF would never be reached.
                while (!netRs.EOF)
                {
                    fiches.Add(netRs.FieldByName("ENTEGREFKEY").AsString);
                    netRs.SonrakiK();
                }

                var i = 0;
                // Rows are paired with bank-side lines by position. The i-th returned key gets the
                // first transaction id of the i-th bank-side line, and keys past the line count
                // get an empty value because the id is null.
                foreach (var item in fiches)
                {
                    string commandText1 = string.Empty;
                    commandText1 = "UPDATE TBLBNKHESTRA SET YEDEK15 ='" + EscapeSqlValue(bankLineIds.Skip(i).FirstOrDefault()) + "' WHERE ENTEGREFKEY='" + EscapeSqlValue(item) + "'";
                    // Each update runs on its own. If one fails partway, the earlier rows stay
                    // updated and the batch reports the error, with fisNo already set.
                    netRs.Calistir(commandText1);
                    i++;
                }
            }
            catch (Exception ex)
            {
                // Logged at Information level, followed by the exception details at Error level.
                PosLogger.Write("Fiş Oluştur:Başarısız", LogStatus.Information, "PosFisiOlustur");
                PosLogger.Write("Exception: " + ex.Message + " - " + ex.StackTrace, LogStatus.Error, "PosFisiOlustur");

                // Only the text before the first '<' is kept. Example: "Account locked<detail>"
                // gives "Account locked".
                dorlevelTransactionResult = ex.Message.Contains("<") ? ex.Message.Split('<')[0] : ex.Message;
            }
            finally
            {
                // The COM objects are released explicitly, and the kernel's library is freed and
                // released last, after the objects created from it.
                if (dekont != null) Marshal.ReleaseComObject(dekont);
                if (netRs != null) Marshal.ReleaseComObject(netRs);
                if (sirket != null) Marshal.ReleaseComObject(sirket);
                if (netOpenX50 != null) netOpenX50.FreeDorlevelLibrary();
                if (netOpenX50 != null) Marshal.ReleaseComObject(netOpenX50);
            }


            // Every input transaction gets a result carrying the shared voucher number and error
            // text, whether or not the voucher succeeded.
            foreach (BankPosTransaction item in bankPosTransactions)
            {
                fisBilgileri.Add(new BankPosFisBilgisi()
                {
                    ErpFicheNo = fisNo,
                    PosTransactionId = item.posTransactionId,
                    TransactionResult = dorlevelTransactionResult
                });

                // A transaction is recorded only when there was no error and a number exists. A
                // failure after fisNo was set, such as in the YEDEK15 updates, returns the number
                // but records nothing.
                if (String.IsNullOrEmpty(dorlevelTransactionResult) && !String.IsNullOrEmpty(fisNo))
                {
                    VoucherTypeTable.InsertTable(item.posTransactionId, 3, 4, false, 0, fisNo);
                }
            }

            // The list is non-empty for any non-empty batch, so the full result is logged as
            // indented JSON.
            if (fisBilgileri.Count > 0) PosLogger.Write("PosFisiOlustur : " + JsonConvert.SerializeObject(fisBilgileri, Formatting.Indented), LogStatus.Information, "PosFisiOlustur");

            return fisBilgileri;
        }

        /// <summary>
        /// Returns the BAGLIHESAPKODU of the bank account whose NETHESKODU matches erpBankCode, or
        /// an empty string when nothing matches or the query fails.
        /// </summary>
        private static string GetBagliHesapKodu(string erpBankCode)
        {
            Log.Write("Method çağrıldı.", LogStatus.Information, "GetBagliHesapKodu");

            string bagliHesapKodu = string.Empty;

            string query = "SELECT TOP 1 BAGLIHESAPKODU FROM TBLBNKHESSABIT WHERE NETHESKODU = @netHesKodu";

            try
            {
                using (SqlConnection conn = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (conn.State != System.Data.ConnectionState.Open)
                    {
                        conn.Open();
                    }

                    using (SqlCommand cmd = new SqlCommand(query, conn))
                    {
                        cmd.Parameters.AddWithValue("netHesKodu", erpBankCode);

                        SqlDataReader reader = cmd.ExecuteReader();

                        // TOP 1 allows at most one row, so the loop assigns the value once at
                        // most.
                        while (reader.Read())
                        {
                            bagliHesapKodu = reader["BAGLIHESAPKODU"].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("Exception: " + ex.Message, LogStatus.Error, "GetBagliHesapKodu");
            }

            return bagliHesapKodu;
        }

        /// <summary>
        /// Finds the NETMUHKODU of an unlocked bank account in the given currency, matched by IBAN,
        /// by account number or by either. Returns an empty string when inputs are missing, nothing
        /// matches or the query fails.
        /// </summary>
        public static string GetMatchedAccountingCode(string ibanNo, string accountNo, string currency)
        {
            Log.Write("Method çağrıldı.", LogStatus.Information, "GetMatchedAccountingCode");

            string dorlevelAccountingCode = string.Empty;

            // Eğer Iban Numarası ve Banka Hesap Numarası gelmez ise işlem yapma
            if ((String.IsNullOrEmpty(ibanNo) && String.IsNullOrEmpty(accountNo)) || String.IsNullOrEmpty(currency))
            {
                return dorlevelAccountingCode;
            }

            // First throws when the currency is missing from DorlevelCurrencyTypes. This happens
            // before the try block, so the exception reaches the caller.
            short erpCurrency = Constant.DorlevelCurrencyTypes.First(c => c.Value == currency).Key;

            // The WHERE clause is built in two parts: the currency and status filters first, then
            // the IBAN or account condition.
            string query = "SELECT TOP 1 NETMUHKODU FROM TBLBNKHESSABIT ";

            // TL accounts are matched on currency type 0 directly. Other currencies go through the
            // KUR table to compare with the Dorlevel currency number.
            if (currency == "TL" || currency == "TRY")
            {
                query += "WHERE KILIT <> 'E' AND DURUM=0 AND DOVIZTIPI =0 AND HESAPTIPI IN(0,7,14) AND ";
            }
            else
            {
                query += "B INNER JOIN DORLEVEL..KUR K ON B.DOVIZTIPI=K.SIRA WHERE B.KILIT <> 'E' AND B.DURUM=0 AND K.NETSISSIRA = @erpCurrency AND B.HESAPTIPI IN(0,7,14) AND ";
            }

            // When both values are given, a match on either one is enough.
            if (!String.IsNullOrEmpty(ibanNo) && !String.IsNullOrEmpty(accountNo))
            {
                query += "(IBANNO = @ibanNo OR BANKAHESNO = @accountNo)";
            }
            else if (!String.IsNullOrEmpty(ibanNo))
            {
                query += "IBANNO = @ibanNo";
            }
            else if (!String.IsNullOrEmpty(accountNo))
            {
                query += " BANKAHESNO = @accountNo";
            }
            else
            {
                return dorlevelAccountingCode;
            }

            try
            {
                using (SqlConnection conn = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (conn.State != System.Data.ConnectionState.Open)
                    {
                        conn.Open();
                    }

                    using (SqlCommand cmd = new SqlCommand(query, conn))
                    {
                        // erpCurrency is added for both query shapes; the TL query simply does not
                        // reference it.
                        cmd.Parameters.AddWithValue("erpCurrency", erpCurrency);
                        // Null inputs become empty strings so that each parameter has a value; an
                        // empty one is only sent when its condition was left out of the query.
                        cmd.Parameters.AddWithValue("ibanNo", ibanNo ?? string.Empty);
                        cmd.Parameters.AddWithValue("accountNo", accountNo ?? string.Empty);

                        SqlDataReader reader = cmd.ExecuteReader();

                        while (reader.Read())
                        {
                            // TOP 1 means at most one row; when there is none, the empty default
                            // is returned.
                            dorlevelAccountingCode = reader["NETMUHKODU"].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("Exception: " + ex.Message + " - " + ex.StackTrace, LogStatus.Error, "GetMatchedAccountingCode");
            }

            return dorlevelAccountingCode;
        }

        /// <summary>
        /// Reads the TBLMUHFIS rows that have the given GUID and are dated on ficheDate's day, and
        /// fills one PerDiemModel from them.
        /// </summary>
        public static PerDiemModel GetSavedPerDiemColumnsById(string id, string debitOrCredit, DateTime ficheDate)
        {
            Log.Write("Method çağrıldı.", LogStatus.Information, "GetSavedPerDiemColumnsById");

            // "Credit", "Alacak" and "A" map to "1"; any other value, including null, maps to "2".
            string debitOrCreditNumber = (debitOrCredit == "Credit" || debitOrCredit == "Alacak" || debitOrCredit == "A") ? "1" : "2";
            // The time is cut to midnight, so only rows whose TARIH is exactly 00:00:00.000 on
            // that day match.
            string ficheDateString = ficheDate.Date.ToString("yyyy-MM-dd HH:mm:ss.fff");

            string query = "SELECT dbo.TRK(REF_KOD) AS REF_KOD, dbo.TRK(PROJE_KODU) AS PROJE_KODU, HES_KOD, BA, DOVIZTIP, TUTAR, DOVIZTUT "
                         + " FROM TBLMUHFIS"
                         + " WHERE GUID = @uniqueId AND TARIH = @ficheDate;";

            PerDiemModel model = new PerDiemModel();

            try
            {
                using (SqlConnection conn = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (conn.State != System.Data.ConnectionState.Open)
                    {
                        conn.Open();
                    }

                    using (SqlCommand cmd = new SqlCommand(query, conn))
                    {
                        cmd.Parameters.AddWithValue("uniqueId", id);
                        cmd.Parameters.AddWithValue("ficheDate", ficheDateString);

                        SqlDataReader reader = cmd.ExecuteReader();

                        // Each row overwrites the shared fields, so they end up holding the values
                        // of the last row read; only the account code is split by side.
                        while (reader.Read())
                        {
                            model.ProjectCode = reader["PROJE_KODU"].ToString();
                            model.RefCode = reader["REF_KOD"].ToString();
                            // A null DOVIZTIP, TUTAR or DOVIZTUT makes Convert throw. The catch
                            // logs it, and the model keeps the fields set before that point.
                            model.CurrencyType = Convert.ToInt32(reader["DOVIZTIP"]);
                            model.Total = Convert.ToDouble(reader["TUTAR"]);
                            model.CurrencyTotal = Convert.ToDouble(reader["DOVIZTUT"]);

                            // A row on the opposite side from the requested one sets
                            // AccountingCode, and a row on the same side sets BankAccountingCode.
                            // Example: "Credit" gives "1", so a BA 1 row fills BankAccountingCode
                            // and a BA 2 row fills AccountingCode.
                            if (reader["BA"].ToString() != debitOrCreditNumber)
                                model.AccountingCode = reader["HES_KOD"].ToString();
                            else
                                model.BankAccountingCode = reader["HES_KOD"].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("Exception: " + ex.Message, LogStatus.Error, "GetSavedPerDiemColumnsById");
            }

            // A default model is returned when no row matches.
            return model;
        }
        #endregion
    }
}
