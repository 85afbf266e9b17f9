/*
 * Writes bank data into the NetOpenX50 company database. Two methods patch IBAN and account-number
 * columns with direct UPDATE statements, and two build vouchers through the COM objects and then
 * tag the saved rows with more UPDATE statements. Each of the four methods follows the same steps:
 * create a Kernel, set its HashCode from the AppHelper token, open a Sirket with
 * yeniSirketWithToken using AppSettings, create a NetRS, do the work, and in finally release the
 * COM objects and free the library. Exceptions inside the try are logged. The two voucher methods
 * return the exception message, or an empty string on success. EscapeSqlValue prepares the text
 * values spliced into the SQL strings.
 */
using jalriLioBanking.Common;
using jalriLioBanking.Common.Models.Enums;
using jalriLioBanking.Common.Utility;
using fenmeLia.LogoApp;
using fenmeLia.LogoApp.Enums;
using fenmeLia.Models;
using fenmeLia.Settings;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace fenmeLia.Process
{
    public partial class ProcessHelper
    {
        /// <summary>
        /// Copies the receiver IBAN and/or account number onto the TBLBNKHESSABIT row whose
        /// NETHESKODU equals ErpBankCode. It does this only when that bank account's DovizTipi
        /// equals the currency number derived for the item. It returns nothing, and failures reach
        /// the caller only through the log.
        /// </summary>
        internal static void UpdateBankCard(DorlevelAccountSummaryData accountSummaryItem)
        {
            #region Variables and Settings


            Log.Write("Method çağrıldı", LogStatus.Information, MethodBase.GetCurrentMethod().Name);

            // The kernel is constructed before the try, so an exception from this constructor
            // leaves the method instead of being logged.
            NetOpenX50.Kernel kernel = new NetOpenX50.Kernel();
            NetOpenX50.Sirket sirket = null;
            NetOpenX50.NetRS rs = null;
            #endregion
            try
            {
                string DorlevelTrustedToken = AppHelper.Instance().GetDorlevelTrustedUpkey();
                kernel.HashCode = DorlevelTrustedToken;
                // Opens the company session on MSSQL with the database credentials, the firm user,
                // an empty string, the SSO token and the branch from AppSettings. Every query
                // below runs through the NetRS created from this session.
                sirket = kernel.yeniSirketWithToken(NetOpenX50.TVTTipi.vtMSSQL, AppSettings.DbInfo.DatabaseName, AppSettings.DbInfo.Username, AppSettings.DbInfo.Password, AppSettings.FirmInfo.Username, "", AppSettings.FirmInfo.SSOToken, AppSettings.FirmInfo.Branch, true);
                rs = kernel.yeniNetRS(sirket);
                // Enum.Parse throws for a currency text that is not a CurrencyType member, or for
                // null. The catch then logs it and no row is updated.
                int DorlevelCurrCode = (int)Enum.Parse(typeof(CurrencyType), accountSummaryItem.Currency);
                string Query = string.Empty;

                int DorlevelCurrNumber = 0;

                // TL leaves DorlevelCurrNumber at 0. For example, a "TL" item is written only to a
                // bank account whose DovizTipi is 0, and an account with DovizTipi 1 is skipped
                // without any log entry.
                if (DorlevelCurrCode != (int)CurrencyType.TL) { DorlevelCurrNumber = GetDorlevelCurrencyNumber(DorlevelCurrCode); }
                BnkHesSabitDetail bnkHesSabitDetail = GetBnkHesSabitDetailFromBankCode(accountSummaryItem.ErpBankCode);

                if(bnkHesSabitDetail.DovizTipi == DorlevelCurrNumber)
                {
                    // Picks the widest update the data allows. With a valid IBAN and an account
                    // number that is not all zeros, both columns are set. With only one of them
                    // valid, only that column is set. With neither valid, Query stays empty and
                    // the check below skips execution.
                    if (!string.IsNullOrEmpty(accountSummaryItem.ReceiverIban) && CommonHelper.IsIbanMatch(accountSummaryItem.ReceiverIban.Trim()) &&
                        !string.IsNullOrEmpty(accountSummaryItem.ReceiverAccountNo) && !CommonHelper.IsAllCharactersZero(accountSummaryItem.ReceiverAccountNo))
                    {
                        Query = $"UPDATE TBLBNKHESSABIT SET IBANNO='{EscapeSqlValue(accountSummaryItem.ReceiverIban.Trim())}',BANKAHESNO='{EscapeSqlValue(accountSummaryItem.ReceiverAccountNo.Trim())}' WHERE NETHESKODU='{EscapeSqlValue(accountSummaryItem.ErpBankCode)}'";
                    }
                    else if (!string.IsNullOrEmpty(accountSummaryItem.ReceiverIban) && CommonHelper.IsIbanMatch(accountSummaryItem.ReceiverIban.Trim()))
                    {
                        Query = $"UPDATE TBLBNKHESSABIT SET IBANNO='{EscapeSqlValue(accountSummaryItem.ReceiverIban.Trim())}' WHERE NETHESKODU='{EscapeSqlValue(accountSummaryItem.ErpBankCode)}'";
                    }
                    else if (!string.IsNullOrEmpty(accountSummaryItem.ReceiverAccountNo) && !CommonHelper.IsAllCharactersZero(accountSummaryItem.ReceiverAccountNo))
                    {
                        Query = $"UPDATE TBLBNKHESSABIT SET BANKAHESNO='{EscapeSqlValue(accountSummaryItem.ReceiverAccountNo.Trim())}' WHERE NETHESKODU='{EscapeSqlValue(accountSummaryItem.ErpBankCode)}'";
                    }

                    // An empty Query means neither value passed its check, so nothing is sent to
                    // the database.
                    if (!string.IsNullOrEmpty(Query))
                    {
                        rs.Calistir(Query);
                    }
                }

            }
            catch (Exception ex)
            {

                Log.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Error, MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                // Objects made from the kernel are released first, then FreeDorlevelLibrary runs
                // while the kernel is still alive, and the kernel is released last.
                if (rs != null) Marshal.ReleaseComObject(rs);
                if (sirket != null) Marshal.ReleaseComObject(sirket);
                if (kernel != null) kernel.FreeDorlevelLibrary();
                if (kernel != null) Marshal.ReleaseComObject(kernel);
            }
        }
        /// <summary>
        /// Writes a new counterparty IBAN into TBLBNKLOGTRA.KARSIIBANNO for every row whose
        /// REFERANSNO equals fichNo. fichNo is used untrimmed. A null fichNo becomes an empty
        /// string through EscapeSqlValue, so the filter is REFERANSNO=''.
        /// </summary>
        internal static void UpdateDekoTraTableForIban(string newIban, string fichNo)
        {
            Log.Write("Method çağrıldı", LogStatus.Information, MethodBase.GetCurrentMethod().Name);

            // Returns before any COM object is created when the IBAN is empty or fails IsIbanMatch
            // after trimming, so no session is opened in that case.
            if (string.IsNullOrEmpty(newIban) || !CommonHelper.IsIbanMatch(newIban.Trim())) return;


            NetOpenX50.Kernel kernel = null;
            NetOpenX50.Sirket sirket = null;
            NetOpenX50.NetRS rs = null;
            try
            {
                // Here the kernel is created inside the try, so a failure while constructing it is
                // logged rather than thrown to the caller.
                kernel = new NetOpenX50.Kernel();
                sirket = null;
                rs = null;
                string DorlevelTrustedToken = AppHelper.Instance().GetDorlevelTrustedUpkey();
                kernel.HashCode = DorlevelTrustedToken;
                sirket = kernel.yeniSirketWithToken(NetOpenX50.TVTTipi.vtMSSQL, AppSettings.DbInfo.DatabaseName, AppSettings.DbInfo.Username, AppSettings.DbInfo.Password, AppSettings.FirmInfo.Username, "", AppSettings.FirmInfo.SSOToken, AppSettings.FirmInfo.Branch, true);
                rs = kernel.yeniNetRS(sirket);

                // The IBAN is trimmed before it is stored, matching the trimmed value that was
                // validated above.
                string query = "UPDATE TBLBNKLOGTRA SET KARSIIBANNO ='" + EscapeSqlValue(newIban.Trim()) + "' WHERE REFERANSNO='" + EscapeSqlValue(fichNo) + "'";
                rs.Calistir(query);
            }
            catch (Exception ex)
            {

                Log.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Error, MethodBase.GetCurrentMethod().Name);
            }

            finally
            {
                // The recordset, company and kernel objects are released, and the library is freed.
                if (rs != null) Marshal.ReleaseComObject(rs);
                if (sirket != null) Marshal.ReleaseComObject(sirket);
                if (kernel != null) kernel.FreeDorlevelLibrary();
                if (kernel != null) Marshal.ReleaseComObject(kernel);
            }

        }

        /// <summary>
        /// Builds one Dekomas voucher from a list of bank movements. Each item adds two lines: a
        /// bank line on NetHesCode, and a counter line on a bank, customer or accounting code. The
        /// serial number, the header log and the FISNO come from the first item. Returns an empty
        /// string on success, or the exception message.
        /// </summary>
        internal static string BankaBorcAlacakFisiOlustur(List<DorlevelAccountSummaryData> accountSummaryItems)
        {
            #region Variables and Settings

            Log.Write("Method çağrıldı.", LogStatus.Information, MethodBase.GetCurrentMethod().Name);

            string strResponse = string.Empty;

            // This log runs before the try. For an empty list, FirstOrDefault returns null and the
            // property access throws NullReferenceException to the caller.
            Log.Write($"Banka:{accountSummaryItems.FirstOrDefault().AccountBankName} - Hesap:{accountSummaryItems.FirstOrDefault().AccountNumber} - Tarih:{accountSummaryItems.FirstOrDefault().Date.ToString()} - Toplam Tutar:{accountSummaryItems.Sum(s => s.Amount)} - Fiş Türü:{EnumHelper.GetDescription<TransactionVoucherType>((TransactionVoucherType)accountSummaryItems.FirstOrDefault().VoucherType)}",
                LogStatus.Information,
                MethodBase.GetCurrentMethod().Name);

            NetOpenX50.Kernel kernel = new NetOpenX50.Kernel();
            NetOpenX50.Sirket sirket = null;
            NetOpenX50.Dekont dekont = null;
            NetOpenX50.Dekomas dekomas = null;
            NetOpenX50.NetRS rs = null;
            #endregion

            try
            {
                string DorlevelTrustedToken = AppHelper.Instance().GetDorlevelTrustedUpkey();
                kernel.HashCode = DorlevelTrustedToken;
                sirket = kernel.yeniSirketWithToken(NetOpenX50.TVTTipi.vtMSSQL, AppSettings.DbInfo.DatabaseName, AppSettings.DbInfo.Username, AppSettings.DbInfo.Password, AppSettings.FirmInfo.Username, "", AppSettings.FirmInfo.SSOToken, AppSettings.FirmInfo.Branch, true);
                rs = kernel.yeniNetRS(sirket);

                int DorlevelCurrCode = 0;
                double CurrValue = 1;

                // All lines of the voucher share the number reserved here from the first item's
                // DekontSeriNo, so items with other serials still land in this one voucher.
                dekomas = kernel.yeniDekomas(sirket);

                dekomas.YeniNumaraAl(accountSummaryItems.FirstOrDefault().DekontSeriNo);


                string GenExp = string.Empty;

                // GenExp is filled only when at least one Description is non-empty and all items
                // share a single Description value. For example, ["Rent","Rent"] gives "Rent", but
                // ["Rent",null] forms two groups and leaves it empty.
                if (accountSummaryItems.Any(a => !string.IsNullOrEmpty(a.Description)) && accountSummaryItems.GroupBy(g => g.Description).Count() == 1)
                {
                    GenExp = accountSummaryItems.FirstOrDefault().Description;
                }

                // The first item's slip settings decide for the whole batch whether GenExp is
                // cleared.
                if (accountSummaryItems.FirstOrDefault().TransactionSlipSettings!=null && accountSummaryItems.FirstOrDefault().TransactionSlipSettings.IsPassDescriptionFromBank)
                {
                    GenExp = string.Empty;
                }


                foreach (DorlevelAccountSummaryData accountSummaryItem in accountSummaryItems)
                {
                    // Every branch below overwrites AccTotalExp, so GenExp never reaches the
                    // lines. A null Description becomes an empty explanation.
                    string AccTotalExp = GenExp;
                    if (!string.IsNullOrEmpty(accountSummaryItem.GeneralExplanation))
                    {
                        AccTotalExp = accountSummaryItem.GeneralExplanation;
                    }
                    else
                    {
                        AccTotalExp = accountSummaryItem.Description ?? string.Empty;
                    }

                    string exp2 = "";
                    // For VoucherType 6, the second explanation is the credit card number, a space
                    // and the text from GetCreditCardAck, cut to 50 characters. For example, a
                    // 20-character number plus a 40-character text gives 61 characters, and only
                    // the first 50 are kept.
                    if (accountSummaryItem.VoucherType == 6)
                    {
                        exp2 = GetCreditCardAck(accountSummaryItem.ErpCreditCardNo);
                        exp2 = accountSummaryItem.ErpCreditCardNo + " " + exp2;
                        if (exp2.Length > 50) exp2 = exp2.Substring(0, 50);


                    }


                    
                    // Bank line. Its B_A is the opposite of the counter line's only when
                    // DebitOrCredit is "A". For "A", the bank line gets "B" and the counter line
                    // "A". For "B", the bank line gets "A" and the counter line "B". For any other
                    // value, the bank line still gets "A" and the counter line takes that value
                    // unchanged.
                    dekont = dekomas.KalemEkle(NetOpenX50.TDekontTip.dekBanka);
                    dekont.Kod = accountSummaryItem.NetHesCode; 
                    dekont.C_M = "B";
               
                    dekont.B_A = accountSummaryItem.DebitOrCredit == "A" ? "B" : "A";
                    dekont.ValorGun = 0;
                    dekont.ValorTrh = accountSummaryItem.Date.Date;
                    // Amounts are stored unsigned, so -250 and 250 both give Tutar 250. The
                    // direction is carried only by B_A.
                    dekont.Tutar = accountSummaryItem.Amount < 0 ? accountSummaryItem.Amount * (-1) : accountSummaryItem.Amount;
                    dekont.Tarih = accountSummaryItem.Date.Date;
                    dekont.Plasiyer = accountSummaryItem.PlasiyerCode;
                    dekont.Proje_Kodu = accountSummaryItem.ProjectCode;
                    dekont.Referans = accountSummaryItem.MuhRefCode;
                    // Explanations are cut to 50 characters on both lines.
                    dekont.Aciklama1 = AccTotalExp.Length > 50 ? AccTotalExp.Substring(0, 50) : AccTotalExp;
                    dekont.Aciklama2 = exp2;

                    dekont.Belge_Tipi = "Banka";
                    // Only the texts "TL" and "TRY" count as local currency. Any other text must
                    // parse as a CurrencyType. For example, Amount 100 at rate 32.5 gives DOVTUT
                    // 100 and Tutar 3250.
                    if (accountSummaryItem.Currency != "TL" && accountSummaryItem.Currency != "TRY")
                    {
                        DorlevelCurrCode = GetDorlevelCurrencyNumber((int)Enum.Parse(typeof(CurrencyType), accountSummaryItem.Currency));
                        dekont.DOVTIP = DorlevelCurrCode;
                        // A null CurrencyRate throws here during the cast. The counter line reuses
                        // this rate and DorlevelCurrCode, so this line must be set before that one.
                        CurrValue = (double)accountSummaryItem.CurrencyRate;
                        dekont.DOVTUT = dekont.Tutar;
                        dekont.Tutar = dekont.Tutar * CurrValue;
                        dekont.DovTL = "D";
                    }
                    else
                    {
                        dekont.DovTL = "T";
                    }

                    // The counter line defaults to the accounting code with kind "M". A non-empty
                    // ErpBankCode takes precedence over ErpCustomerCode, so an item with both
                    // becomes a bank counter line.
                    NetOpenX50.TDekontTip dekokod = NetOpenX50.TDekontTip.dekMuhasebe;
                    string kodNum = accountSummaryItem.AccountingCode;
                    string kod2 = "M";
                    if (!string.IsNullOrEmpty(accountSummaryItem.ErpBankCode))
                    {
                        dekokod = NetOpenX50.TDekontTip.dekBanka;
                        kodNum = accountSummaryItem.ErpBankCode;
                        kod2 = "B";
                    }
                    else if (!string.IsNullOrEmpty(accountSummaryItem.ErpCustomerCode))
                    {
                        dekokod = NetOpenX50.TDekontTip.dekCari;
                        kodNum = accountSummaryItem.ErpCustomerCode;
                        kod2 = "C";
                    }

                    dekont = dekomas.KalemEkle(dekokod);
                    dekont.Kod = kodNum;
                    dekont.C_M = kod2;
                    dekont.B_A = accountSummaryItem.DebitOrCredit;
                    dekont.ValorGun = 0;
                    dekont.ValorTrh = accountSummaryItem.Date.Date;
                    dekont.Tutar = accountSummaryItem.Amount < 0 ? accountSummaryItem.Amount * (-1) : accountSummaryItem.Amount;
                    dekont.Tarih = accountSummaryItem.Date.Date;
                    dekont.Plasiyer = accountSummaryItem.PlasiyerCode;
                    dekont.Proje_Kodu = accountSummaryItem.ProjectCode;
                    dekont.Referans = accountSummaryItem.MuhRefCode;
                    dekont.Aciklama1 = AccTotalExp.Length > 50 ? AccTotalExp.Substring(0, 50) : AccTotalExp;
                    dekont.Aciklama2 = exp2;
                    dekont.Belge_Tipi = "Banka";
                    // Report codes are written only on customer counter lines.
                    if (kod2 == "C")
                    {
                        dekont.CRapKod = accountSummaryItem.CurrentReportCode;
                        dekont.Rapor_Kodu2 = accountSummaryItem.CurrentReportCode2;
                    }

                    // Repeats the bank line's conversion for the counter line. It uses the
                    // DorlevelCurrCode and CurrValue the bank-line branch set in this same
                    // iteration, because both checks test the same Currency.
                    if (accountSummaryItem.Currency != "TL" && accountSummaryItem.Currency != "TRY")
                    {

                        dekont.DOVTIP = DorlevelCurrCode;
                        dekont.DOVTUT = dekont.Tutar;
                        dekont.Tutar = dekont.Tutar * CurrValue;
                        dekont.DovTL = "D";
                    }
                    else
                    {
                        dekont.DovTL = "T";
                    }

                    // For a TL item posted to a customer, the customer's currency settings can
                    // attach a currency type to the line. Because && binds tighter than ||, the
                    // test passes when DovizliMi is "E" and either DovizTipi is non-zero or
                    // OppositeCurr is a non-empty value other than "TL" or "TRY".
                    if (accountSummaryItem.Currency == "TL" || accountSummaryItem.Currency == "TRY")
                    {
                        if (!string.IsNullOrEmpty(accountSummaryItem.ErpCustomerCode))
                        {
                            CariSabitDetail cariSabitDetail = GetCariSabitDetailByCariCode(accountSummaryItem.ErpCustomerCode);
                            if (cariSabitDetail.DovizliMi == "E" && (cariSabitDetail.DovizTipi != 0 || accountSummaryItem.OppositeCurr != "TL" && accountSummaryItem.OppositeCurr != "TRY" && !string.IsNullOrEmpty(accountSummaryItem.OppositeCurr)))
                            {
                                int oppositeCurrDorlevelType = 0;
                                oppositeCurrDorlevelType = (cariSabitDetail.DovizTipi == 0 && accountSummaryItem.OppositeCurr != "TL"
                                    && accountSummaryItem.OppositeCurr != "TRY" && !string.IsNullOrEmpty(accountSummaryItem.OppositeCurr)) ?
                                    GetDorlevelCurrencyNumber((int)Enum.Parse(typeof(CurrencyType), accountSummaryItem.OppositeCurr))
                                    : cariSabitDetail.DovizTipi;

                                // DOVTIP is taken from OppositeCurrType, not from
                                // oppositeCurrDorlevelType computed above. DOVTUT copies the TL
                                // amount unchanged, while DovTL stays "T".
                                dekont.DOVTIP = accountSummaryItem.OppositeCurrType;
                                dekont.DOVTUT = dekont.Tutar;
                                dekont.DovTL = "T";
                            }
                        }
                    }
                    // Runs for local and foreign items alike and overrides the counter line's
                    // currency fields. Tutar is divided by OppositeCurrAmount. For example, Tutar
                    // 3250 and OppositeCurrAmount 100 give DOVTUT 32.5, with DovTL "D". Equal
                    // Currency and OppositeCurr texts, or a null OppositeCurrAmount, skip this
                    // step.
                    if (accountSummaryItem.Currency != accountSummaryItem.OppositeCurr && accountSummaryItem.OppositeCurrAmount != null)
                    {
                        dekont.DOVTUT = dekont.Tutar / (double)accountSummaryItem.OppositeCurrAmount;
                        dekont.DOVTIP = accountSummaryItem.OppositeCurrType;
                        dekont.DovTL = "D";
                    }

                }

                // Tamamla completes the voucher. The SQL below identifies it through dekont, the
                // last line added, whose Seri_No and Dekont_No are shared by every line.
                dekomas.Tamamla();

                Log.Write("Fiş Oluştur:Başarılı", LogStatus.Information, MethodBase.GetCurrentMethod().Name);

                string setFisNoSql = string.Empty;
                string selectBankLineKeysSql = string.Empty;

                // If the first item has a DekontNo, that value becomes FISNO. Otherwise FISNO is
                // the serial followed by the number, so serial "A" and number 12 give "A12". The
                // fallback select filters only on that FISNO and C_M = 'B', not on SERI_NO and
                // DEKONT_NO.
                if (!string.IsNullOrEmpty(accountSummaryItems?.FirstOrDefault()?.DekontNo))
                {
                    setFisNoSql = "UPDATE TBLDEKOTRA SET FISNO ='" + EscapeSqlValue(accountSummaryItems?.FirstOrDefault()?.DekontNo) +
                        "' WHERE SERI_NO='" + EscapeSqlValue(dekont.Seri_No) + "' AND DEKONT_NO='" + dekont.Dekont_No.ToString() + "'";

                    selectBankLineKeysSql = "SELECT ENTEGREFKEY FROM TBLDEKOTRA WHERE FISNO ='" + EscapeSqlValue(accountSummaryItems?.FirstOrDefault()?.DekontNo) +
                        "' AND C_M = 'B' AND SERI_NO='" + EscapeSqlValue(dekont.Seri_No) + "' AND DEKONT_NO='" + dekont.Dekont_No.ToString() + "'";
                }
                else
                {
                    setFisNoSql = "UPDATE TBLDEKOTRA SET FISNO ='" + EscapeSqlValue(dekont.Seri_No) + dekont.Dekont_No.ToString() + "' WHERE SERI_NO='" + EscapeSqlValue(dekont.Seri_No) + "' AND DEKONT_NO='" + dekont.Dekont_No.ToString() + "'";
                    selectBankLineKeysSql = "SELECT ENTEGREFKEY FROM TBLDEKOTRA WHERE FISNO ='" + EscapeSqlValue(dekont.Seri_No) + dekont.Dekont_No.ToString() + "' AND C_M = 'B' ";
                }

                // FISNO has to be written before the select runs, because the select finds the
                // bank lines by the FISNO set here.
                rs.Calistir(setFisNoSql);

                // Reads the ENTEGREFKEY of every bank line of the voucher, advancing with SonrakiK
                // until EOF.
                rs.Ac(selectBankLineKeysSql);

                List<string> bankLineKeys = new List<string>();
                while (!rs.EOF)
                {
                    bankLineKeys.Add(rs.FieldByName("ENTEGREFKEY").AsString);
                    rs.SonrakiK();
                }
                // Pairs the keys with the items by position: key n receives the UniqueId of item n
                // through Skip(n). If there are more keys than items, the UniqueId is null and
                // EscapeSqlValue stores an empty string in YEDEK15.
                int recordNo = 0;
                foreach (string bankLineKey in bankLineKeys)
                {
                    string setUniqueIdSql = "UPDATE TBLBNKHESTRA SET YEDEK15 ='" + EscapeSqlValue(accountSummaryItems.Skip(recordNo).FirstOrDefault()?.UniqueId) + "' WHERE ENTEGREFKEY='" + EscapeSqlValue(bankLineKey) + "'";
                    rs.Calistir(setUniqueIdSql);
                    recordNo++;
                }

                // Each qualifying item runs the same statement on the whole voucher, setting
                // ACIKLAMA1 to SERI_NO, a slash and DEKONT_NO on every line. One qualifying item
                // is enough, and further ones repeat the same result.
                foreach (DorlevelAccountSummaryData accountSummaryItem in accountSummaryItems)
                {
                    if (string.IsNullOrEmpty(accountSummaryItem.GeneralExplanation)  && accountSummaryItem.TransactionSlipSettings != null && accountSummaryItem.TransactionSlipSettings.IsPassDescriptionFromBank)
                    {
                        string setDescriptionSql = "UPDATE TBLDEKOTRA SET  ACIKLAMA1 =CONCAT(SERI_NO,'/', DEKONT_NO)  WHERE SERI_NO ='" + EscapeSqlValue(dekont.Seri_No) + "' AND DEKONT_NO=" + dekont.Dekont_No.ToString();
                        rs.Calistir(setDescriptionSql);
                    }
                }

            }
            catch (Exception ex)
            {
                Log.Write("Fiş Oluştur:Başarısız", LogStatus.Information, MethodBase.GetCurrentMethod().Name);
                Log.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Error, MethodBase.GetCurrentMethod().Name);

                // A failure after Tamamla still returns its message, even though the voucher was
                // already completed at that point.
                strResponse = ex.Message;

            }
            finally
            {
                // The last line object, the recordset and the company are released, then the
                // library is freed before the kernel itself is released.
                if (dekont != null) Marshal.ReleaseComObject(dekont);
                if (rs != null) Marshal.ReleaseComObject(rs);
                if (sirket != null) Marshal.ReleaseComObject(sirket);
                if (kernel != null) kernel.FreeDorlevelLibrary();
                if (kernel != null) Marshal.ReleaseComObject(kernel);
            }

            return strResponse;
        }

        /// <summary>
        /// Creates one transfer document through BankaHavaleEftVirman for a single bank movement.
        /// It saves the document, then writes the item's UniqueId into TBLBNKHESTRA.YEDEK15 on the
        /// row with the document's Entegrefkey. Returns an empty string on success, or the
        /// exception message.
        /// </summary>
        public static string HavaleEftVirmanFisiOlustur(DorlevelAccountSummaryData accountSummaryItem)
        {
            #region Variables and Settings

            Log.Write("Method çağrıldı.", LogStatus.Information, MethodBase.GetCurrentMethod().Name);

            string strResponse = string.Empty;

            Log.Write($"Banka:{accountSummaryItem.AccountBankName} - Hesap:{accountSummaryItem.AccountNumber} - Tarih:{accountSummaryItem.Date.ToString()} - Tutar:{accountSummaryItem.StringAmount} - Fiş Türü:{EnumHelper.GetDescription<TransactionVoucherType>((TransactionVoucherType)accountSummaryItem.VoucherType)}",
                LogStatus.Information,
                MethodBase.GetCurrentMethod().Name);

            NetOpenX50.Kernel kernel = new NetOpenX50.Kernel() as NetOpenX50.Kernel;
            NetOpenX50.Sirket sirket = null;
            NetOpenX50.BankaHavaleEftVirman havaleVirman = null;
            NetOpenX50.BankaLogTra evrak = null;
            NetOpenX50.NetRS net_rs = null;
            #endregion
            try
            {
                string karsiHesKod = accountSummaryItem.ErpCustomerCode;
                // Chooses the transfer type and the counter account. The default is a customer
                // transfer to ErpCustomerCode. Virman switches to ErpBankCode. HavaleEft with a
                // non-empty ErpBankCode becomes a bank transfer. For example, HavaleEft with an
                // empty ErpBankCode stays a customer transfer.
                NetOpenX50.TBankaHavaleEftTip hvlTip = NetOpenX50.TBankaHavaleEftTip.tbCariHvl;

                if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.Virman)
                {
                    hvlTip = NetOpenX50.TBankaHavaleEftTip.tbVirman;
                    karsiHesKod = accountSummaryItem.ErpBankCode;
                }

                if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.HavaleEft && !string.IsNullOrEmpty(accountSummaryItem.ErpBankCode))
                {
                    hvlTip = NetOpenX50.TBankaHavaleEftTip.tbBankaHvl;
                    karsiHesKod = accountSummaryItem.ErpBankCode;
                }

                // Passed to yeniBankaHavaleEftVirman: 1 only when DebitOrCredit is "B", otherwise
                // 0.
                int cariBorclu0 = 0;

                if (accountSummaryItem.DebitOrCredit == "B")
                {
                    cariBorclu0 = 1;

                }

                string aciklama1 = string.Empty;
                string karsiAciklama = string.Empty;
                string yvmAciklama = string.Empty;

                // Each of the three explanations prefers its own override field:
                // GeneralExplanation, YevmiyeAciklama or CariBankaAciklama. Without one, it falls
                // back to Description, which GetDescWithLogicForHavaleVirman replaces when
                // IsPassDescriptionFromBank is set. Only the counter explanation passes true to
                // it.
                if (string.IsNullOrEmpty(accountSummaryItem.GeneralExplanation))
                {
                    aciklama1 = accountSummaryItem.Description;

                    if (accountSummaryItem.TransactionSlipSettings != null && accountSummaryItem.TransactionSlipSettings.IsPassDescriptionFromBank)
                    {
                        aciklama1 = GetDescWithLogicForHavaleVirman(accountSummaryItem, hvlTip, karsiHesKod);
                    }
                }
                else
                    aciklama1 = accountSummaryItem.GeneralExplanation;

                if (string.IsNullOrEmpty(accountSummaryItem.YevmiyeAciklama))
                {
                    yvmAciklama = accountSummaryItem.Description;

                    if (accountSummaryItem.TransactionSlipSettings != null && accountSummaryItem.TransactionSlipSettings.IsPassDescriptionFromBank)
                    {
                        yvmAciklama = GetDescWithLogicForHavaleVirman(accountSummaryItem, hvlTip, karsiHesKod);
                    }
                }
                else
                    yvmAciklama = accountSummaryItem.YevmiyeAciklama;

                if (string.IsNullOrEmpty(accountSummaryItem.CariBankaAciklama))
                {
                    karsiAciklama = accountSummaryItem.Description;

                    if (accountSummaryItem.TransactionSlipSettings != null && accountSummaryItem.TransactionSlipSettings.IsPassDescriptionFromBank)
                    {
                        karsiAciklama = GetDescWithLogicForHavaleVirman(accountSummaryItem, hvlTip, karsiHesKod, true);
                    }
                }
                else
                    karsiAciklama = accountSummaryItem.CariBankaAciklama;

                string DorlevelTrustedToken = AppHelper.Instance().GetDorlevelTrustedUpkey();
                kernel.HashCode = DorlevelTrustedToken;
                sirket = kernel.yeniSirketWithToken(NetOpenX50.TVTTipi.vtMSSQL, AppSettings.DbInfo.DatabaseName, AppSettings.DbInfo.Username, AppSettings.DbInfo.Password, AppSettings.FirmInfo.Username, "", AppSettings.FirmInfo.SSOToken, AppSettings.FirmInfo.Branch, true);
                net_rs = kernel.yeniNetRS(sirket);




                havaleVirman = kernel.yeniBankaHavaleEftVirman(sirket, hvlTip, cariBorclu0, accountSummaryItem.NetHesCode);

                // Each text is cut to 50 characters. A null text makes .Length throw here, and the
                // catch returns that message.
                string acklm = aciklama1.Length > 50 ? aciklama1.Substring(0, 50) : aciklama1;
                string yvmAck = yvmAciklama.Length > 50 ? yvmAciklama.Substring(0, 50) : yvmAciklama;
                string kAcl = karsiAciklama.Length > 50 ? karsiAciklama.Substring(0, 50) : karsiAciklama;


                // The document's fields are filled on this object and persist only when
                // EvrakKaydet runs.
                evrak = havaleVirman.EvrakYeni();
                evrak.EffektifTarih = accountSummaryItem.Date.Date;
                evrak.BnkOpTarih = accountSummaryItem.Date.Date;
                evrak.NetHesKodu = accountSummaryItem.NetHesCode;
                evrak.KarsiHesKod = karsiHesKod;
                evrak.Tutar = accountSummaryItem.Amount < 0 ? accountSummaryItem.Amount * (-1) : accountSummaryItem.Amount;
                evrak.YevAciklama = yvmAck;
                evrak.Aciklama = acklm;
                evrak.KarsiAciklama = kAcl;
                evrak.ProjeKodu = accountSummaryItem.ProjectCode;
                evrak.MuhRefKod = accountSummaryItem.MuhRefCode;
                evrak.PlasiyerKodu = accountSummaryItem.PlasiyerCode;
                evrak.DekontNo = accountSummaryItem.DekontNo;
                evrak.Yedek1 = accountSummaryItem.CurrentReportCode2;

                // Unlike UpdateBankCard, the IBAN is validated and stored without trimming.
                if (!string.IsNullOrEmpty(accountSummaryItem.ReceiverIban) && CommonHelper.IsIbanMatch(accountSummaryItem.ReceiverIban))
                {
                    evrak.KarsiIbanNo = accountSummaryItem.ReceiverIban;
                }


                // Customer transfers marked "B" get these fixed counterparty branch, bank and
                // account codes.
                if (accountSummaryItem.DebitOrCredit == "B" && hvlTip == NetOpenX50.TBankaHavaleEftTip.tbCariHvl)
                {
                    evrak.KarsiSubeKodu = "00001";
                    evrak.KarsiBankaKodu = "0001";
                    evrak.KarsiBankaHesNo = "000001";
                }

                // For foreign items, DovizTutar keeps the unsigned foreign amount and Tutar is
                // multiplied by CurrencyRate. A null rate leaves Tutar equal to the foreign
                // amount. For example, 100 at 32.5 gives DovizTutar 100 and Tutar 3250.
                if (accountSummaryItem.Currency != "TL" && accountSummaryItem.Currency != "TRY")
                {
                    evrak.DovizTutar = evrak.Tutar;
                    evrak.Tutar = accountSummaryItem.CurrencyRate != null ? evrak.Tutar * (double)accountSummaryItem.CurrencyRate : evrak.Tutar;

                    evrak.DovizTipi = GetDorlevelCurrencyNumber((int)Enum.Parse(typeof(CurrencyType), accountSummaryItem.Currency));
                    evrak.KarsiDovizTipi = accountSummaryItem.OppositeCurrType;
                    evrak.KarsiDovizTutar = evrak.Tutar;
                }

                #region Tl Cariler İçin Döviz Hesabı
                // For a TL customer transfer whose customer carries a currency, DovizTutar is
                // derived by dividing by GetCurrencyValue for the item's date. For example, Amount
                // -3250 at a value of 32.5 gives 100. The same && and || precedence as in the
                // voucher method applies.
                if (accountSummaryItem.Currency == "TL" || accountSummaryItem.Currency == "TRY")
                {
                    if (hvlTip == NetOpenX50.TBankaHavaleEftTip.tbCariHvl)
                    {
                        if (!string.IsNullOrEmpty(accountSummaryItem.ErpCustomerCode))
                        {
                            CariSabitDetail cariSabitDetail = GetCariSabitDetailByCariCode(accountSummaryItem.ErpCustomerCode);
                            if (cariSabitDetail.DovizliMi == "E" && (cariSabitDetail.DovizTipi != 0 || accountSummaryItem.OppositeCurr != "TL" && accountSummaryItem.OppositeCurr != "TRY" && !string.IsNullOrEmpty(accountSummaryItem.OppositeCurr)))
                            {
                                int oppositeCurrDorlevelType = 0;
                                oppositeCurrDorlevelType = (cariSabitDetail.DovizTipi == 0 && accountSummaryItem.OppositeCurr != "TL"
                                    && accountSummaryItem.OppositeCurr != "TRY" && !string.IsNullOrEmpty(accountSummaryItem.OppositeCurr)) ?
                                    GetDorlevelCurrencyNumber((int)Enum.Parse(typeof(CurrencyType), accountSummaryItem.OppositeCurr))
                                    : cariSabitDetail.DovizTipi;

                                evrak.DovizTutar = Math.Abs(accountSummaryItem.Amount) / GetCurrencyValue(accountSummaryItem.Date, oppositeCurrDorlevelType);
                                evrak.KarsiDovizTipi = accountSummaryItem.OppositeCurrType;
                                evrak.KarsiDovizTutar = evrak.Tutar;
                            }
                        }
                    }
                }
                #endregion

                // Equal Currency and OppositeCurr texts copy DovizTutar, so USD to USD with
                // DovizTutar 100 gives 100. Otherwise a non-null OppositeCurrAmount divides Tutar,
                // and Tutar 3250 over 100 gives 32.5.
                if (accountSummaryItem.Currency == accountSummaryItem.OppositeCurr)
                    evrak.KarsiDovizTutar = evrak.DovizTutar;
                else if (accountSummaryItem.Currency != accountSummaryItem.OppositeCurr && accountSummaryItem.OppositeCurrAmount != null)
                {
                    evrak.KarsiDovizTutar = evrak.Tutar / (double)accountSummaryItem.OppositeCurrAmount;
                    evrak.KarsiDovizTipi = accountSummaryItem.OppositeCurrType;
                }

                // Saving has to come before the YEDEK15 update below, which reads the Entegrefkey
                // from the saved document.
                havaleVirman.EvrakKaydet();



                Log.Write("Fiş Oluştur:Başarılı", LogStatus.Information, MethodBase.GetCurrentMethod().Name);

                string setUniqueIdSql = "UPDATE TBLBNKHESTRA SET YEDEK15 ='" + EscapeSqlValue(accountSummaryItem.UniqueId) + "' WHERE ENTEGREFKEY='" + EscapeSqlValue(evrak.Entegrefkey) + "'";
                net_rs.Calistir(setUniqueIdSql);
            }
            catch (Exception ex)
            {
                Log.Write("Fiş Oluştur:Başarısız", LogStatus.Information, MethodBase.GetCurrentMethod().Name);
                Log.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Error, MethodBase.GetCurrentMethod().Name);
                strResponse = ex.Message;
            }
            finally
            {
                // The transfer object, the recordset and the company are released, then the
                // library is freed and the kernel released last.
                if (havaleVirman != null) Marshal.ReleaseComObject(havaleVirman);
                if (net_rs != null) Marshal.ReleaseComObject(net_rs);
                if (sirket != null) Marshal.ReleaseComObject(sirket);
                if (kernel != null) kernel.FreeDorlevelLibrary();
                if (kernel != null) Marshal.ReleaseComObject(kernel);
            }
            return strResponse;
        }

        /// <summary>
        /// Converts the value with Convert.ToString, which returns an empty string for null, and
        /// doubles each single quote. For example, O'Brien becomes O''Brien, so the value can sit
        /// inside the quoted SQL literals above.
        /// </summary>
        private static string EscapeSqlValue(object value)
        {
            return Convert.ToString(value)?.Replace("'", "''");
        }
    }
}
