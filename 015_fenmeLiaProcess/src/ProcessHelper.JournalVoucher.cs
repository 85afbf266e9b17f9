/*
 * Checks the ERP bank tables for bank transfers that already exist, and posts account-summary
 * items as journal vouchers through the NetOpenX COM library. DorlevelCheckTransferList first
 * calls DorlevelGetTransferList as a quick pre-check. It then builds the two expected sides of the
 * transfer and counts exact matches, first by amount and then by dekont number. YevmiyeFisiOlustur
 * opens a company session and writes two detail lines for each item. It saves the voucher, then
 * uses GetYevmiyeDetaySira to find the new rows' SIRA values so it can stamp each row with its
 * item's UniqueId. Every database call opens its own connection from AppSettings.DbInfo.Connection
 * and logs exceptions instead of rethrowing them.
 */
using fenmeLia.LogoApp;
using fenmeLia.Models;
using fenmeLia.Settings;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.InteropServices;
using jalriLioBanking.Common;
using jalriLioBanking.Common.Models.Enums;
using jalriLioBanking.Common.Utility;
using NetOpenX50;
using CurrencyType = fenmeLia.LogoApp.Enums.CurrencyType;
using Enum = System.Enum;

namespace fenmeLia.Process
{
    public partial class ProcessHelper
    {
        /*
        *   Banka metodlarına ait methodlar
       *
       */

        /// <summary>
        /// Banka aktarılacak kayıtların Dorlevel'te tekrar kaydının olup olmadığını kontrol eder.
        /// </summary>
        /// <param name="transferModels">Kontrol edilecek aktarım listesi</param>
        /// <param name="voucherType">Fiş türü</param>
        /// <param name="dekontNo">Dekont numarası</param>
        /// <returns>Dorlevel'te kaydı olan aktarımların listesi</returns>
        public static List<DorlevelCheckTransferModel> DorlevelGetTransferList(List<DorlevelTransferModel> transferModels, int voucherType, string dekontNo)
        {
            Log.Write("Method çağrıldı.", LogStatus.Debug, nameof(DorlevelGetTransferList));
            Log.Default(nameof(DorlevelGetTransferList));

            string queryString = string.Empty;
            string queryStringDekont = string.Empty;
            // Collects rows from every per-model query into one list; TARIH is taken from the
            // input model, not from the reader.
            List<DorlevelCheckTransferModel> dorlevelTransferList = new List<DorlevelCheckTransferModel>();
            // The amount query links each bank movement to its log row through ENTEGREFKEY and
            // matches on date, ISLEMTIPI, amount and currency, but not on BA or account code.
            queryString = @"SELECT TBL.DOVIZTIPI, TBL.TUTAR, TBL.BA, TBL.TARIH, TBL.NETHESKODU, TBL.BELGENO FROM TBLBNKHESTRA TBL WITH(NOLOCK) INNER JOIN TBLBNKLOGTRA LOG WITH(NOLOCK) ON TBL.ENTEGREFKEY = LOG.ENTEGREFKEY WHERE TBL.TARIH = @ficheDate and LOG.ISLEMTIPI = @voucherType and TBL.TUTAR = @amount and TBL.DOVIZTIPI = @currency";
            // The dekont query keeps the same columns and filters but matches BELGENO instead of
            // TUTAR.
            queryStringDekont = @"SELECT TBL.DOVIZTIPI, TBL.TUTAR, TBL.BA, TBL.TARIH, TBL.NETHESKODU, TBL.BELGENO FROM TBLBNKHESTRA TBL WITH(NOLOCK) INNER JOIN TBLBNKLOGTRA LOG WITH(NOLOCK) ON TBL.ENTEGREFKEY = LOG.ENTEGREFKEY WHERE TBL.TARIH = @ficheDate and LOG.ISLEMTIPI = @voucherType and TBL.BELGENO = @dekontNo and TBL.DOVIZTIPI = @currency";

            try
            {
                // Runs one query per transfer model, each on a fresh connection.
                foreach (var item in transferModels)
                {
                    using (var connection = new SqlConnection(AppSettings.DbInfo.Connection))
                    {
                        // A newly constructed SqlConnection starts closed, so this opens it every
                        // time.
                        if (connection.State != System.Data.ConnectionState.Open)
                            connection.Open();

                        using (SqlCommand command = new SqlCommand(queryString, connection))
                        {
                            command.Parameters.AddWithValue("ficheDate", item.Date);
                            command.Parameters.AddWithValue("voucherType", voucherType);
                            command.Parameters.AddWithValue("amount", item.Amount);
                            command.Parameters.AddWithValue("currency", item.Curr);

                            SqlDataReader dr = command.ExecuteReader();
                            while (dr.Read())
                            {
                                dorlevelTransferList.Add(new DorlevelCheckTransferModel
                                {
                                    TARIH = item.Date,
                                    BA = dr["BA"].ToString(),
                                    DOVIZTIPI = Convert.ToInt16(dr["DOVIZTIPI"]),
                                    TUTAR = Convert.ToDouble(dr["TUTAR"]),
                                    NETHESKODU = dr["NETHESKODU"].ToString(),
                                    BELGENO = dr["BELGENO"].ToString()
                                });

                            }
                        }
                    }
                }

                // The dekont pass runs only when the amount pass found nothing and a dekont number
                // was supplied, so the list never holds results from both passes.
                if (dorlevelTransferList.Count == 0 && !string.IsNullOrEmpty(dekontNo))
                {
                    foreach (var item in transferModels)
                    {
                        using (var connection = new SqlConnection(AppSettings.DbInfo.Connection))
                        {
                            if (connection.State != System.Data.ConnectionState.Open)
                                connection.Open();

                            using (SqlCommand command = new SqlCommand(queryStringDekont, connection))
                            {
                                command.Parameters.AddWithValue("ficheDate", item.Date);
                                command.Parameters.AddWithValue("voucherType", voucherType);
                                command.Parameters.AddWithValue("dekontNo", dekontNo);
                                command.Parameters.AddWithValue("currency", item.Curr);

                                SqlDataReader dr = command.ExecuteReader();
                                while (dr.Read())
                                {
                                    dorlevelTransferList.Add(new DorlevelCheckTransferModel
                                    {
                                        TARIH = item.Date,
                                        BA = dr["BA"].ToString(),
                                        DOVIZTIPI = Convert.ToInt16(dr["DOVIZTIPI"]),
                                        TUTAR = Convert.ToDouble(dr["TUTAR"]),
                                        NETHESKODU = dr["NETHESKODU"].ToString(),
                                        BELGENO = dr["BELGENO"].ToString()
                                    });

                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure partway through returns whatever rows were gathered before it, so the
                // caller cannot tell an error from a partial or empty match.
                Log.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Error, nameof(DorlevelGetTransferList));
            }

            return dorlevelTransferList;
        }

        /// <summary>
        /// Banka aktarılacak kayıtların Dorlevel'te tekrar kaydının olup olmadığını kontrol eder.
        /// </summary>
        /// <param name="ficheDate">Fiş tarihi</param>
        /// <param name="amount">Banka aktarım tutarı</param>
        /// <param name="currency">Banka aktarım dövizi</param>
        /// <param name="bankCardCurrency">Banka kart dövizi</param>
        /// <param name="debitOrCredit">Banka aktarım A/B içeriği</param>
        /// <param name="erpBankCode">Banka kart ERP kodu</param>
        /// <param name="receiverAccount">Alıcı(Banka kart olmayan) ERP kodu</param>
        /// <param name="voucherType">Fiş türü</param>
        /// <param name="dekontNo">Dekont numarası</param>
        /// <returns>Daha önce aktarım yapılmışsa 2 değerini, hiç aktarım yapılmamışsa 0 değerini, tek taraflı aktarım varşa 1 değerini döner.</returns>
        public static int DorlevelCheckTransferList(string ficheDate, double amount, int currency, int bankCardCurrency, string debitOrCredit, string erpBankCode, string receiverAccount, int voucherType, string dekontNo)
        {
            Log.Write("Method çağrıldı.", LogStatus.Debug, nameof(DorlevelCheckTransferList));
            Log.Default(nameof(DorlevelCheckTransferList));

            // Sums matching rows over both expected sides. A value above 2 is possible when the
            // same side was booked more than once.
            int count = 0;
            List<DorlevelTransferModel> transferModels = new List<DorlevelTransferModel>();
            List<DorlevelCheckTransferModel> transferListQuery = new List<DorlevelCheckTransferModel>();
            List<DorlevelCheckTransferModel> transferModelsNextControl = new List<DorlevelCheckTransferModel>();

            // A single-model list is built only to reuse DorlevelGetTransferList as a pre-check.
            transferModels.Add(new DorlevelTransferModel
            {
                Date = ficheDate,
                Amount = amount,
                Curr = currency
            });

            // When the pre-check finds no row, transferModelsNextControl stays empty, no count
            // query runs and 0 is returned.
            var dorlevelTransferList = DorlevelGetTransferList(transferModels, voucherType, dekontNo);
            if (dorlevelTransferList.Count > 0)
            {
                // For "A", the first expected side (i = 0) is the bank card: BA "A", the bank card
                // currency, erpBankCode and LINENR 2. The second side is the receiver: BA "B", the
                // transfer currency, receiverAccount and LINENR 1.
                if (debitOrCredit == "A")
                {
                    for (int i = 0; i < 2; i++)
                    {
                        if (voucherType == 1)
                        {
                            transferModelsNextControl.Add(new DorlevelCheckTransferModel
                            {
                                TUTAR = amount,
                                BA = i == 0 ? "A" : "B",
                                TARIH = ficheDate,
                                DOVIZTIPI = i == 0 ? bankCardCurrency : currency,
                                NETHESKODU = i == 0 ? erpBankCode : receiverAccount,
                                LINENR = i == 0 ? 2 : 1, //Üst limit
                                BELGENO = dekontNo
                            });
                        }
                        else
                        {
                            transferModelsNextControl.Add(new DorlevelCheckTransferModel
                            {
                                TUTAR = amount,
                                BA = i == 0 ? "A" : "B",
                                TARIH = ficheDate,
                                DOVIZTIPI = i == 0 ? bankCardCurrency : currency,
                                NETHESKODU = i == 0 ? erpBankCode : receiverAccount,
                                LINENR = i == 0 ? 2 : 1, //Üst limit
                                BELGENO = dekontNo
                            });
                        }
                    }
                }
                else if (debitOrCredit == "B")
                {
                    // For "B", the BA letters are swapped. Voucher type 1 keeps the bank card as
                    // the first side, while other types put the receiver first with LINENR 2. Any
                    // debitOrCredit other than "A" or "B" builds no sides, so the result is 0.
                    for (int i = 0; i < 2; i++)
                    {
                        if (voucherType == 1)
                        {
                            transferModelsNextControl.Add(new DorlevelCheckTransferModel
                            {
                                TUTAR = amount,
                                BA = i == 0 ? "B" : "A",
                                TARIH = ficheDate,
                                DOVIZTIPI = i == 0 ? bankCardCurrency : currency,
                                NETHESKODU = i == 0 ? erpBankCode : receiverAccount,
                                LINENR = i == 0 ? 2 : 1, //Üst limit
                                BELGENO = dekontNo
                            });
                        }
                        else
                        {
                            transferModelsNextControl.Add(new DorlevelCheckTransferModel
                            {
                                TUTAR = amount,
                                BA = i == 0 ? "B" : "A",
                                TARIH = ficheDate,
                                DOVIZTIPI = i == 0 ? currency : bankCardCurrency,
                                NETHESKODU = i == 0 ? receiverAccount : erpBankCode,
                                LINENR = i == 0 ? 2 : 1, //Üst limit
                                BELGENO = dekontNo
                            });
                        }
                    }
                }
            }

            if (transferModelsNextControl != null)
            {
                foreach (var item in transferModelsNextControl)
                {
                    if (item.LINENR == 1)
                    {
                        transferListQuery.Add(new DorlevelCheckTransferModel
                        {
                            TUTAR = item.TUTAR,
                            BA = voucherType == 1 ? item.BA : "B",
                            TARIH = item.TARIH,
                            DOVIZTIPI = item.DOVIZTIPI,
                            NETHESKODU = item.NETHESKODU,
                            BELGENO = item.BELGENO
                        });
                    }
                    else if (item.LINENR == 2)
                    {
                        transferListQuery.Add(new DorlevelCheckTransferModel
                        {
                            TUTAR = item.TUTAR,
                            BA = voucherType == 1 ? item.BA : "A",
                            TARIH = item.TARIH,
                            DOVIZTIPI = item.DOVIZTIPI,
                            NETHESKODU = item.NETHESKODU,
                            BELGENO = item.BELGENO
                        });
                    }
                }
            }

            // Unlike the pre-check, these COUNT queries also require the BA direction and the
            // NETHESKODU account to match.
            var queryString = @"SELECT count(*) FROM  TBLBNKHESTRA AS TBL WITH(NOLOCK) INNER JOIN TBLBNKLOGTRA LOG WITH(NOLOCK) ON TBL.ENTEGREFKEY = LOG.ENTEGREFKEY WHERE TBL.TARIH = @ficheDate AND LOG.ISLEMTIPI = @voucherType AND TBL.TUTAR = @amount AND TBL.DOVIZTIPI = @currency AND TBL.BA = @ba AND TBL.NETHESKODU = @netHesCode";
            var queryStringDekont = @"SELECT count(*) FROM  TBLBNKHESTRA AS TBL WITH(NOLOCK) INNER JOIN TBLBNKLOGTRA LOG WITH(NOLOCK) ON TBL.ENTEGREFKEY = LOG.ENTEGREFKEY WHERE TBL.TARIH = @ficheDate AND LOG.ISLEMTIPI = @voucherType AND TBL.BELGENO = @dekontNo AND TBL.DOVIZTIPI = @currency AND TBL.BA = @ba AND TBL.NETHESKODU = @netHesCode";

            try
            {
                // Issues one COUNT per expected side and adds the results. With two sides, 2 means
                // both sides were found once.
                foreach (var item in transferListQuery)
                {
                    using (var connection = new SqlConnection(AppSettings.DbInfo.Connection))
                    {
                        if (connection.State != System.Data.ConnectionState.Open)
                            connection.Open();

                        using (SqlCommand command = new SqlCommand(queryString, connection))
                        {
                            command.Parameters.AddWithValue("ficheDate", item.TARIH);
                            command.Parameters.AddWithValue("amount", item.TUTAR);
                            command.Parameters.AddWithValue("currency", item.DOVIZTIPI);
                            command.Parameters.AddWithValue("ba", item.BA);
                            command.Parameters.AddWithValue("netHesCode", item.NETHESKODU);
                            command.Parameters.AddWithValue("voucherType", voucherType);

                            // COUNT(*) comes back from SQL Server as an int, so the direct cast
                            // holds.
                            int countResult = (int)command.ExecuteScalar();
                            count += countResult;
                        }
                    }
                }

                // A total below 2 means both sides of the transfer were not found by amount. A
                // second pass then matches on the dekont number instead of the amount. The larger
                // of the two pass totals is kept.
                if (count < 2 && !string.IsNullOrEmpty(dekontNo))
                {
                    // Kept separate from count so the dekont hits are compared with the amount
                    // hits rather than added to them.
                    int dekontCount = 0;
                    foreach (var item in transferListQuery)
                    {
                        using (var connection = new SqlConnection(AppSettings.DbInfo.Connection))
                        {
                            if (connection.State != System.Data.ConnectionState.Open)
                                connection.Open();

                            using (SqlCommand command = new SqlCommand(queryStringDekont, connection))
                            {
                                command.Parameters.AddWithValue("ficheDate", item.TARIH);
                                command.Parameters.AddWithValue("dekontNo", dekontNo);
                                command.Parameters.AddWithValue("currency", item.DOVIZTIPI);
                                command.Parameters.AddWithValue("ba", item.BA);
                                command.Parameters.AddWithValue("netHesCode", item.NETHESKODU);
                                command.Parameters.AddWithValue("voucherType", voucherType);

                                int countResult = (int)command.ExecuteScalar();
                                dekontCount += countResult;
                            }
                        }
                    }
                    // Example: the amount pass finds 1 side and the dekont pass finds 2, so 2 is
                    // returned.
                    count = Math.Max(count, dekontCount);
                }
            }
            catch (Exception ex)
            {
                // On error the method returns the count reached so far.
                Log.Write($"Exception: {ex.Message}", LogStatus.Error, nameof(DorlevelCheckTransferList));
            }

            return count;
        }

        /*
      *   Hesap özeti metodlarına ait metodlar
      *
      */

        /// <summary>
        /// Banka nakit, kredi kartı ödeme, kredi kartı mutabakat hesap özetleri açıklamalı göre Dorlevel'te aktarıldığı takdirde banka A/B yönüne göre muhasebe kodunun getirelecektir.
        /// </summary>
        /// <param name="debtorIban">Borçlu IBAN</param>
        /// <returns>"B" şeklide banka borç A/B yönüne, "A" şeklinde banka alacak A/B yönüne göre getireceği karşılığı döner.</returns>
        public static string GetErpFromBnkDebt(string debtorIban)
        {
            // Returns the NETHESKODU of a bank account whose IBAN or bank account number equals
            // the input, despite the debitOrCredit variable name.
            Log.Write("Method çağrıldı.", LogStatus.Debug, nameof(GetErpFromBnkDebt));
            string debitOrCredit = string.Empty;

            // Both columns are compared with the same parameter. TOP 1 has no ORDER BY, so when
            // several accounts match, which one is returned is not fixed.
            var queryString = @"SELECT TOP 1 NETHESKODU FROM TBLBNKHESSABIT SBT WHERE SBT.IBANNO = @debtorIban OR SBT.BANKAHESNO = @debtorIban";
            try
            {
                using (var connection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (connection.State != System.Data.ConnectionState.Open)
                        connection.Open();

                    using (SqlCommand command = new SqlCommand(queryString, connection))
                    {
                        command.Parameters.AddWithValue("debtorIban", debtorIban);

                        SqlDataReader dr = command.ExecuteReader();
                        // The query yields at most one row. With no match or an error the result
                        // stays an empty string.
                        while (dr.Read())
                        {
                            debitOrCredit = dr["NETHESKODU"].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write($"Exception: {ex.Message}", LogStatus.Error, nameof(GetErpFromBnkDebt));
            }
            return debitOrCredit;
        }

        /// <summary>
        /// Dorlevel dövizin fiş tarihindeki varsayılan satış değerini verir.
        /// </summary>
        /// <param name="dovtip">Dorlevel döviz tipi tanımı</param>
        /// <param name="tarih">Fiş tarihi</param>
        /// <param name="cevrim">Çevrim tipi</param>
        /// <returns>Döviz kuru değeri</returns>
        public static string GetCurrencyValueFromERP(int dovtip, DateTime tarih, int cevrim)
        {
            // Returns the ERP's rate as text from the scalar function KURBUL, called with the
            // given currency type, date and conversion type and a fixed fourth argument of 0.
            Log.Write("Method çağrıldı.", LogStatus.Debug, nameof(GetCurrencyValueFromERP));
            string currency = string.Empty;

            var queryString = @"SELECT [dbo].[KURBUL] ( @dovtip, @tarih, @cevrim, 0)";
            try
            {
                using (var connection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (connection.State != System.Data.ConnectionState.Open)
                        connection.Open();

                    using (SqlCommand command = new SqlCommand(queryString, connection))
                    {
                        command.Parameters.AddWithValue("dovtip", dovtip);
                        // The date is sent as a yyyy-MM-dd string, so any time part of tarih is
                        // ignored.
                        command.Parameters.AddWithValue("tarih", tarih.ToString("yyyy-MM-dd"));
                        command.Parameters.AddWithValue("cevrim", cevrim);

                        SqlDataReader dr = command.ExecuteReader();
                        while (dr.Read())
                        {
                            // A NULL result becomes an empty string through DBNull.ToString, the
                            // same value returned when nothing is found or the query fails.
                            currency = dr.GetValue(0).ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write($"Exception: {ex.Message}", LogStatus.Error, nameof(GetCurrencyValueFromERP));
            }

            return currency;
        }

        /// <summary>
        /// Netsisde fiş oluşturur.
        /// </summary>
        /// <param name="accountSummaryItems">Hesap özeti verileri</param>
        /// <returns>Hata oluştuğunda dönen Exception mesajı</returns>
        public static string YevmiyeFisiOlustur(List<DorlevelAccountSummaryData> accountSummaryItems)
        {
            // Returns an empty string on success, or a failure text or exception message
            // otherwise.
            Log.Write("Method çağrıldı.", LogStatus.Debug, nameof(YevmiyeFisiOlustur));
            var result = string.Empty;

            // Requires a non-empty list. This line runs before the try, so on an empty list
            // FirstOrDefault yields null and the resulting exception reaches the caller.
            Log.Write($@"Banka:{accountSummaryItems.FirstOrDefault().AccountBankName} - Hesap:{accountSummaryItems.FirstOrDefault().AccountNumber} - Tarih:{accountSummaryItems.FirstOrDefault().Date} - Toplam Tutar:{accountSummaryItems.Sum(s => s.Amount)} - Fiş Türü:{EnumHelper.GetDescription((TransactionVoucherType)accountSummaryItems.FirstOrDefault().VoucherType)}", LogStatus.Debug, nameof(YevmiyeFisiOlustur));

            // Oluşturulan nesne sonlandırılmadan makinaya dökülür. Ayrıca Marshal.ReleaseComObject ile de serbest bırakılabilir.
            Kernel nsKernel = new Kernel();
            // The COM objects are declared outside the try so the finally block can release
            // whichever of them were created.
            Sirket nsSirket = null;
            NetRS nsRS = null;

            FisAna nsFis = null;
            FisAnaDetay fisAnaDetay = null;

            try
            {
                // The kernel's HashCode is set before the company session is opened with it.
                var trustedCode = AppHelper.Instance().GetDorlevelTrustedUpkey();
                nsKernel.HashCode = trustedCode;
                // Opens the company session using the database credentials, the firm user, SSO
                // token and branch from AppSettings.
                nsSirket = nsKernel.yeniSirketWithToken(TVTTipi.vtMSSQL, AppSettings.DbInfo.DatabaseName, AppSettings.DbInfo.Username, AppSettings.DbInfo.Password, AppSettings.FirmInfo.Username, "", AppSettings.FirmInfo.SSOToken, AppSettings.FirmInfo.Branch, true);
                // nsRS runs the raw UPDATE statements after the voucher is saved.
                nsRS = nsKernel.yeniNetRS(nsSirket);

                // The default header text is the first item's bank name and the description of its
                // voucher type.
                string mainFicheExplanations = accountSummaryItems.FirstOrDefault().AccountBankName + " / " + EnumHelper.GetDescription((TransactionVoucherType)accountSummaryItems.FirstOrDefault().VoucherType);

                // The header switches to the shared Description only when at least one item has
                // one and all items fall into one group. Example: three items all "Kira" give
                // header "Kira"; "Kira" plus null form two groups, so the default is kept. The
                // first item's IsPassDescriptionFromBank setting then blanks the header.
                if (accountSummaryItems.Any(a => !string.IsNullOrEmpty(a.Description)) && accountSummaryItems.GroupBy(g => g.Description).Count() == 1)
                {
                    mainFicheExplanations = accountSummaryItems.FirstOrDefault().Description;

                    if (accountSummaryItems.FirstOrDefault().TransactionSlipSettings != null && accountSummaryItems.FirstOrDefault().TransactionSlipSettings.IsPassDescriptionFromBank)
                    {
                        mainFicheExplanations = string.Empty;
                    }
                }

                // All items go into one mahsup voucher whose month, year, date and second header
                // text come from the first item.
                nsFis = nsKernel.yeniFis(nsSirket);
                nsFis.TransactSupport = false;
                nsFis.AyKodu = accountSummaryItems.FirstOrDefault().Date.Month;
                nsFis.YilKodu = accountSummaryItems.FirstOrDefault().Date.Year;
                nsFis.FisTip = TFisType.ftMahsup;
                nsFis.ACIK1 = mainFicheExplanations;
                nsFis.ACIK2 = accountSummaryItems.FirstOrDefault().GeneralExplanation;
                nsFis.Tarih = accountSummaryItems.FirstOrDefault().Date.Date;

                string detailFicheExplanations = string.Empty;
                foreach (var itemFiche in accountSummaryItems)
                {
                    // The detail text is reset to the header text for each item, then replaced by
                    // the item's own GeneralExplanation when present.
                    detailFicheExplanations = mainFicheExplanations;
                    if (!string.IsNullOrEmpty(itemFiche.GeneralExplanation))
                    {
                        detailFicheExplanations = itemFiche.GeneralExplanation;
                    }
                    // The first line for each item posts to the bank's ERP accounting code, in the
                    // item's own direction.
                    fisAnaDetay = nsFis.detayYeni();
                    // Only "B" gives Borç here, and only "A" gives Borç on the counter line, so
                    // any other value makes both lines Alacak.
                    fisAnaDetay.BorcAlacak = itemFiche.DebitOrCredit == "B" ? TFisAnaDetayType.adtBorc : TFisAnaDetayType.adtAlacak;   //B: Borç  A:Alacak
                    fisAnaDetay.HesapKodu = itemFiche.ErpBankAccountingCode;
                    // Explanations are cut to 100 and 35 characters to fit the ERP fields.
                    fisAnaDetay.Aciklama = mainFicheExplanations.Length > 100 ? mainFicheExplanations.Substring(0, 100) : mainFicheExplanations;
                    fisAnaDetay.Aciklama2 = detailFicheExplanations.Length > 35 ? detailFicheExplanations.Substring(0, 35) : detailFicheExplanations;

                    // Anything other than "TL" or "TRY" is treated as foreign. Enum.Parse is
                    // case-sensitive and throws on an unknown code; the catch below turns that
                    // into the returned message.
                    if (itemFiche.Currency != "TL" && itemFiche.Currency != "TRY")
                    {
                        // The enum member's numeric value is passed to GetDorlevelCurrencyNumber
                        // to get the ERP currency type.
                        var currencyValueDorlevel = GetDorlevelCurrencyNumber((int)(CurrencyType)Enum.Parse(typeof(CurrencyType), itemFiche.Currency));

                        fisAnaDetay.DovizTipi = currencyValueDorlevel;
                        // CurrencyRate must have a value for foreign currency lines. For example,
                        // Amount 100 at rate 30.5 gives DovizTut 100 and Tutar 3050. The absolute
                        // value of Amount is booked, because direction comes from BorcAlacak.
                        var curVal = itemFiche.CurrencyRate.Value;
                        fisAnaDetay.DovizTut = Math.Abs(itemFiche.Amount);
                        fisAnaDetay.Tutar = Math.Abs(itemFiche.Amount) * curVal;
                        fisAnaDetay.Dovizli = true;
                    }
                    else
                    {
                        // Local-currency lines book the absolute amount and leave DovizTipi unset.
                        // Example: -250 books 250, with the direction set by BorcAlacak.
                        fisAnaDetay.Tutar = itemFiche.Amount < 0 ? itemFiche.Amount * -1 : itemFiche.Amount;
                    }

                    // Reference code, project code and document date are copied onto each line.
                    fisAnaDetay.RefKodu = itemFiche.MuhRefCode;
                    fisAnaDetay.ProjeKodu = itemFiche.ProjectCode;
                    fisAnaDetay.EvrakTarihi = itemFiche.Date.Date;

                    // The second line is the counter entry on AccountingCode, with the opposite
                    // direction and the same amounts, so each item balances on its own.
                    fisAnaDetay = nsFis.detayYeni();
                    fisAnaDetay.BorcAlacak = itemFiche.DebitOrCredit == "A" ? TFisAnaDetayType.adtBorc : TFisAnaDetayType.adtAlacak;   //B: Borç  A:Alacak
                    fisAnaDetay.HesapKodu = itemFiche.AccountingCode;
                    fisAnaDetay.Aciklama = mainFicheExplanations.Length > 100 ? mainFicheExplanations.Substring(0, 100) : mainFicheExplanations;
                    fisAnaDetay.Aciklama2 = detailFicheExplanations.Length > 35 ? detailFicheExplanations.Substring(0, 35) : detailFicheExplanations;

                    if (itemFiche.Currency != "TL" && itemFiche.Currency != "TRY")
                    {
                        var currencyValueDorlevel = GetDorlevelCurrencyNumber((int)(CurrencyType)Enum.Parse(typeof(CurrencyType), itemFiche.Currency));

                        fisAnaDetay.DovizTipi = currencyValueDorlevel;
                        var curVal = itemFiche.CurrencyRate.Value;
                        fisAnaDetay.DovizTut = Math.Abs(itemFiche.Amount);
                        fisAnaDetay.Tutar = Math.Abs(itemFiche.Amount) * curVal;
                        fisAnaDetay.Dovizli = true;
                    }
                    else
                    {
                        fisAnaDetay.Tutar = itemFiche.Amount < 0 ? itemFiche.Amount * -1 : itemFiche.Amount;
                    }

                    fisAnaDetay.RefKodu = itemFiche.MuhRefCode;
                    fisAnaDetay.ProjeKodu = itemFiche.ProjectCode;
                    fisAnaDetay.EvrakTarihi = itemFiche.Date.Date;
                }

                // kayitYeni saves the voucher; a non-empty Fisno afterwards is taken as success.
                nsFis.kayitYeni();

                if (!string.IsNullOrEmpty(nsFis.Fisno))
                {
                    Log.Write("Fiş Oluştur:Başarılı", LogStatus.Debug, nameof(YevmiyeFisiOlustur));


                    // The SIRA values are fetched right after kayitYeni as this voucher's newest
                    // detaySayisi rows by KAYITTARIHI.
                    List<int> ficheDetaSira = GetYevmiyeDetaySira(nsFis.Fisno, nsFis.detaySayisi());

                    // Details were added two per item in order, so detail index count belongs to
                    // item count / 2. Example: 3 items give 6 details, and details 4 and 5 belong
                    // to item 2. Each detail is paired with the count-th smallest SIRA.
                    int count = 0;
                    while (count < nsFis.detaySayisi())
                    {
                        FisAnaDetay detayKaydi = nsFis.detayOku(count);

                        // Single quotes in the GUID and the voucher number are doubled before
                        // being placed into the SQL text.
                        var query = "UPDATE TBLMUHFIS SET GUID ='" + (accountSummaryItems[count / 2].UniqueId + "").Replace("'", "''") + "' WHERE FISNO = '" + nsFis.Fisno.Replace("'", "''") + "'AND SIRA = '" + ficheDetaSira[count] + "'";
                        nsRS.Calistir(query);

                        count += 1;
                    }
                }
                else
                {

                    Log.Write("Fiş Oluştur:Başarısız", LogStatus.Debug, nameof(YevmiyeFisiOlustur));
                    // A non-empty result tells the caller that no voucher was created.
                    result = "Fis olusturulamadi.";
                }
            }
            catch (Exception ex)
            {
                Log.Write("Fiş Oluştur:Başarısız", LogStatus.Debug, nameof(YevmiyeFisiOlustur));
                Log.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Error, nameof(YevmiyeFisiOlustur));
                // The exception message becomes the return value; the voucher may or may not have
                // been saved, depending on where the failure happened.
                result = ex.Message;
            }
            finally
            {
                // Only the last detail object is still referenced. Objects are released in reverse
                // order of creation, and the kernel is released last.
                if (fisAnaDetay != null)
                    Marshal.ReleaseComObject(fisAnaDetay);
                if (nsFis != null)
                    Marshal.ReleaseComObject(nsFis);
                if (nsRS != null)
                    Marshal.ReleaseComObject(nsRS);
                if (nsSirket != null)
                    Marshal.ReleaseComObject(nsSirket);
                // The Dorlevel library is freed before the kernel COM object itself is released.
                nsKernel.FreeDorlevelLibrary();
                Marshal.ReleaseComObject(nsKernel);
            }

            return result;
        }

        /// <summary>
        /// Fiş oluşturma sonrası hesap özetini ilgili fiş için eşleştirmek adına kayıt fiş kayıt sırasını döner.
        /// </summary>
        /// <param name="fisNo">Fiş numarası</param>
        /// <param name="detaySayisi">Fiş satır adedi</param>
        /// <returns>Fiş kayıt sıra listesi</returns>
        public static List<int> GetYevmiyeDetaySira(string fisNo, int detaySayisi)
        {
            Log.Write("Method çağrıldı.", LogStatus.Debug, nameof(GetYevmiyeDetaySira));
            List<int> orderList = new List<int>();

            // Takes the detaySayisi newest rows of the voucher by KAYITTARIHI. Rows with equal
            // timestamps have no fixed order among themselves.
            var queryString = @"SELECT TOP (@detaySayisi) SIRA FROM TBLMUHFIS WHERE FISNO = @fisNo ORDER BY KAYITTARIHI desc";
            try
            {
                using (var connection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (connection.State != System.Data.ConnectionState.Open)
                        connection.Open();

                    using (SqlCommand command = new SqlCommand(queryString, connection))
                    {
                        // TOP with a parameter works because the value is bound as an integer.
                        command.Parameters.AddWithValue("detaySayisi", detaySayisi);
                        command.Parameters.AddWithValue("fisNo", fisNo);

                        SqlDataReader dr = command.ExecuteReader();
                        while (dr.Read())
                        {
                            orderList.Add(Convert.ToInt32(dr["SIRA"]));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write($"Exception: {ex.Message}", LogStatus.Error, nameof(GetYevmiyeDetaySira));
            }

            // The rows are re-sorted by ascending SIRA so that index i lines up with the i-th
            // detail written. After an error the list may be empty or short.
            var orderedListItem = orderList.OrderBy(x => x).ToList();
            return orderedListItem;
        }
    }
}
