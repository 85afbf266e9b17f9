/*
 * Static helpers that read ERP ledger tables with SqlClient and, in one method, write through the
 * NetOpenX COM objects. The SQL readers each open their own connection from AppSettings.DbInfo,
 * log any exception and return what they had built so far: an empty string, a partly filled list,
 * a blank object or -1. GetApproximateData turns a range keyword into SQL filter fragments, sums
 * current-account and unmatched bank movements, sums cash box balances, and serializes the totals
 * to JSON. OpenErpSlip maps a movement's voucher type to a form number and a parameter list, using
 * GetBankaLogTra or GetDekoTra for some types. UpdateCustomerCard adds a customer bank account row
 * through a NetRS recordset only when no identical row exists and the IBAN passes the check.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Linq;
using NetOpenX50;
using System.Runtime.InteropServices;
using fenmeLia.Models;
using jalriLioBanking.Common.Models;
using jalriLioBanking.Common.Utility;
using jalriLioBanking.Common.Models.Enums;
using Newtonsoft.Json;
using System.Net.Http;


namespace fenmeLia.Process
{
    public partial class ProcessHelper
    {
        /// <summary>
        /// Cari hesap, banka ve borç ödeme mutabakatı özetini getirir
        /// </summary>
        /// <param name="dateRange">Tarih araligi </param>
        public static string GetApproximateData(string dateRange)
        {
            Log.Write("Method çağrıldı.", LogStatus.Debug, "GetApproximateData");
            // approximateData is logged at the end even when a query throws, so its fields can
            // still be null in that log line.
            ApproximateData approximateData = new ApproximateData();
            // Stays an empty string unless both queries finish, so on failure callers get ""
            // rather than JSON.
            var response = string.Empty;
            //Bugungun bilgisini icermektedir.
            DateTime itemDate = DateTime.Now;
            //Bu Ayin ilk gunu
            DateTime firstDayOfMonth = new DateTime(itemDate.Year, itemDate.Month, 1);
            //Bu Ayin son Gunu
            DateTime lastDayOfMonth = firstDayOfMonth.AddMonths(1).AddDays(-1);
            //Bu haftanin ilk gunu
            string firstDayOfWeek = itemDate.AddDays(-(((int)itemDate.DayOfWeek + 6) % 7)).ToShortDateString();
            //Bu haftan son gunu
            string lastDayOfWeek = itemDate.AddDays(6).ToShortDateString();

            // caCondition filters the unprefixed TARIH column of TBLCAHAR and TBLKASA. baCondition
            // filters B.TARIH of TBLBNKHESTRA. Both start with " AND" because they are appended
            // after a WHERE clause that already exists.
            string caCondition = string.Empty;
            string baCondition = string.Empty;

            // "toDay", "toWeek" and "toMonth" narrow the totals. "All" and any unknown value leave
            // both fragments empty, so only the "up to today" limit in the queries applies.
            // CONVERT style 103 reads dd/mm/yyyy, so the date strings are expected in that order.
            switch (dateRange)
            {
                case "toDay":
                    caCondition = " AND (TARIH >= CONVERT(dateTime, '" + DateTime.Today.ToShortDateString() + "', 103))";
                    baCondition = " AND (B.TARIH >= CONVERT(dateTime, '" + DateTime.Today.ToShortDateString() + "', 103))";
                    break;
                // The week starts on Monday: ((int)DayOfWeek + 6) % 7 is the number of days back,
                // e.g. Wednesday (3) goes back 2 and Sunday (0) goes back 6. The upper bound is
                // today plus six days.
                case "toWeek":
                    caCondition = " AND (TARIH >= CONVERT(dateTime, '" + firstDayOfWeek + "', 103)) AND (TARIH <= CONVERT(dateTime, '" + lastDayOfWeek + "', 103))";
                    baCondition = " AND (B.TARIH >= CONVERT(dateTime, '" + firstDayOfWeek + "', 103)) AND (B.TARIH <= CONVERT(dateTime, '" + lastDayOfWeek + "', 103))";
                    break;
                // Here the DateTime values themselves are concatenated, so their default ToString
                // text is used. lastDayOfMonth is the first of next month minus one day, e.g. the
                // 30th in a 30-day month.
                case "toMonth":
                    caCondition = " AND (TARIH >= CONVERT(dateTime, '" + firstDayOfMonth + "', 103)) AND (TARIH <= CONVERT(dateTime, '" + lastDayOfMonth + "', 103))";
                    baCondition = " AND (B.TARIH >= CONVERT(dateTime, '" + firstDayOfMonth + "', 103)) AND (B.TARIH <= CONVERT(dateTime, '" + lastDayOfMonth + "', 103))";
                    break;
                // baCondition is already empty, so clearing caCondition is enough for this case.
                case "All":
                    caCondition = string.Empty;
                    break;
                default:
                    break;
            }
            try
            {
                using (SqlConnection connection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (connection.State != ConnectionState.Open)
                        connection.Open();
                    //Cari hesap borç alacak
                    using (SqlCommand command = new SqlCommand(@"SELECT SUM(XX.BORC) AS BORC ,SUM(XX.ALACAK) AS ALACAK FROM
                                                            (
                                                            SELECT ISNULL(SUM(BORC),0) BORC, ISNULL(SUM(ALACAK),0) ALACAK FROM TBLCAHAR
                                                            WHERE TARIH<= CONVERT(DATE, GETDATE())" + caCondition + @"UNION ALL
                                                            SELECT ISNULL(SUM(CASE WHEN BA='B' THEN TUTAR ELSE 0 END),0) BORC, ISNULL(SUM(CASE WHEN BA='A' THEN TUTAR ELSE 0 END),0) ALACAK FROM TBLBNKHESTRA B WITH(NOLOCK) LEFT OUTER JOIN TBLCAHAR C ON ISNULL(B.ENTEGREFKEY,'AA')=ISNULL(C.ENT_REF_KEY,'BB')
                                                            WHERE C.ENT_REF_KEY IS NULL AND B.TARIH<= CONVERT(DATE, GETDATE()) " + baCondition + @")XX", connection))
                    {
                        // The query adds TBLCAHAR debits and credits to TBLBNKHESTRA movements
                        // that have no TBLCAHAR row with the same integration key. 'B' rows count
                        // as debit and 'A' rows as credit. The different ISNULL placeholders ('AA'
                        // and 'BB') keep two null keys from matching, so a bank row without a key
                        // is still counted. The outer SUM returns exactly one row.
                        var reader = command.ExecuteReader();
                        if (reader.Read())
                        {
                            // ALACAK goes to CreditBalance and BORC goes to Debt, both kept as the
                            // provider's text form of the number.
                            approximateData.CreditBalance = reader["ALACAK"] == null ? "0.00000000" : reader["ALACAK"].ToString();
                            approximateData.Debt = reader["BORC"] == null ? "0.00000000" : reader["BORC"].ToString();
                        }
                        reader.Close();
                    }

                    //Toplam banka bakiyesi                                           
                    using (SqlCommand command = new SqlCommand(@"WITH Q AS
                                                            (
                                                            SELECT TBLKASAMAS.KSMAS_KOD KASA_KODU,ISNULL(TBLKASAMAS.KSSONDEV_T,0)+ISNULL(X.TOPLAMTUTAR,0)TOPLAMTUTAR FROM TBLKASAMAS WITH (NOLOCK)
                                                            LEFT OUTER JOIN
                                                            (SELECT K.KSMAS_KOD,SUM( + (CASE WHEN IO='G' THEN (ISNULL(TUTAR,  0 ) ) ELSE (ISNULL((-1)*TUTAR,  0 ) ) END)) TOPLAMTUTAR FROM TBLKASA K WITH (NOLOCK)
                                                            INNER JOIN TBLKASAMAS MAS ON K.KSMAS_KOD=MAS.KSMAS_KOD
                                                            WHERE TARIH<=GETDATE()" + caCondition + @" GROUP BY K.KSMAS_KOD)X  ON X.KSMAS_KOD=TBLKASAMAS.KSMAS_KOD)
                                                            SELECT SUM(TOPLAMTUTAR) FROM Q", connection))
                    {
                        // For every cash box, the KSSONDEV_T column plus its TBLKASA movements up
                        // to now: IO='G' rows add and other rows subtract, filtered by
                        // caCondition. The per-box values are then summed, e.g. KSSONDEV_T 100
                        // with G 50 and C 20 gives 130. The result is stored as BankTitle.
                        var scalar = command.ExecuteScalar();
                        // A missing or NULL sum comes back as null or DBNull, whose text is empty,
                        // so the fixed zero string is used instead.
                        approximateData.BankTitle = string.IsNullOrEmpty(scalar?.ToString()) ? "0.00000000" : scalar?.ToString();
                    }
                }
                // Serialization happens only after both queries succeed.
                response = JsonConvert.SerializeObject(approximateData);
            }
            catch (Exception ex)
            {
                Log.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Exception, "GetApproximateData");
            }
            Log.Write($"Response\n{{\n  \"Borc\": \"{approximateData.Debt}\",\n  \"Alacak\": \"{approximateData.CreditBalance}\",\n  \"Banka\": \"{approximateData.BankTitle}\"\n}}", LogStatus.Debug, "GetApproximateData");
            return response;
        }

        /// <summary>
        /// Maps a bank movement's VoucherType to a Dorlevel form number, an origin form type and a
        /// positional parameter list, then opens that form. Any VoucherType not handled below opens
        /// form 37 with origin 2 and no parameters. The order of entries in parameterList is what
        /// the form expects, so it must not be reordered.
        /// </summary>
        internal static void OpenErpSlip(DorlevelAccountSummaryData accountSummaryItem, bool isForChange)
        {
            // DebitOrCredit "B" becomes "1"; anything else, including "A", becomes "0".
            Log.Write("Method çağrıldı.", LogStatus.Debug, "OpenErpSlip");
            string debitOrCreditStr = accountSummaryItem.DebitOrCredit == "B" ? "1" : "0";
            LogoApp.AppHelper.ModeTypes formMode = isForChange ? LogoApp.AppHelper.ModeTypes.Edit : LogoApp.AppHelper.ModeTypes.Show;
            List<string> parameterList = new List<string>();
            // 37 and 2 stay as the form and origin for any voucher type that no branch below sets.
            int formTypeNo = 37;
            int orgFormType = 2;
            if (accountSummaryItem.VoucherType == 1)
            {
                // Reads the TBLBNKLOGTRA row whose REFERANSNO is the fiche number. ISLEMTIPI 0
                // selects origin 13 and any other value selects 14; the form stays 37.
                orgFormType = GetBankaLogTra(accountSummaryItem.ErpFicheNoNew).IslemTipi == 0 ? 13 : 14;
                parameterList.Add(debitOrCreditStr);
                parameterList.Add(accountSummaryItem.NetHesCode);
                parameterList.Add(accountSummaryItem.ErpFicheNoNew);
            }
            else if (accountSummaryItem.VoucherType == 2)
            {
                orgFormType = 15;
                parameterList.Add(debitOrCreditStr);
                parameterList.Add(accountSummaryItem.NetHesCode);
                parameterList.Add(accountSummaryItem.ErpFicheNoNew);
            }
            else if (accountSummaryItem.VoucherType == 3 || accountSummaryItem.VoucherType == 6)
            {
                // Types 3 and 6 open form 11 with the series and number of the first receipt row
                // linked to the fiche. If none is found, the form gets an empty parameter list.
                formTypeNo = 11;
                var dekoTraDetail = GetDekoTra(accountSummaryItem.ErpFicheNoNew).FirstOrDefault();
                if (dekoTraDetail != null)
                {
                    parameterList.Add(dekoTraDetail.SeriNo);
                    parameterList.Add(dekoTraDetail.DekontNo.ToString());
                }
            }
            else if (accountSummaryItem.VoucherType == 4)
            {
                // A value containing ';' passes no check or bill number, so the form opens without
                // one.
                if (!accountSummaryItem.ErpCheckBillNo.Contains(";"))
                {
                    parameterList.Add(accountSummaryItem.ErpCheckBillNo);
                }
                // "A" opens form 9 and any other direction opens 10; the origin stays 2.
                formTypeNo = accountSummaryItem.DebitOrCredit == "A" ? 9 : 10;
            }
            else if (accountSummaryItem.VoucherType == 5)
            {
                if (!accountSummaryItem.ErpCheckBillNo.Contains(";"))
                {
                    parameterList.Add(accountSummaryItem.ErpCheckBillNo);
                }
                // "A" opens form 7 and any other direction opens 8; the origin stays 2.
                formTypeNo = accountSummaryItem.DebitOrCredit == "A" ? 7 : 8;
            }
            else if (accountSummaryItem.VoucherType == 8)
            {
                // Form 6 gets four positional values: the date as dd.MM.yyyy (invariant culture),
                // "G" for "B" or "C" otherwise, the fixed "B", and the value GetZamanFromKasa
                // returns for the UniqueId.
                formTypeNo = 6;
                orgFormType = 2;
                var zaman = GetZamanFromKasa(accountSummaryItem.UniqueId);
                parameterList.Add(accountSummaryItem.Date.ToString("dd.MM.yyyy", System.Globalization.CultureInfo.InvariantCulture));
                parameterList.Add(accountSummaryItem.DebitOrCredit == "B"
                    ? "G"
                    : "C");
                parameterList.Add("B");
                parameterList.Add(zaman);
            }
            else if (accountSummaryItem.VoucherType == 10)
            {
                // Form 12 with origin 4 gets the year, the month without padding (e.g. "3", not
                // "03") and the fiche number.
                formTypeNo = 12;
                orgFormType = 4;
                parameterList.Add(accountSummaryItem.Date.Year.ToString());
                parameterList.Add(accountSummaryItem.Date.Month.ToString());
                parameterList.Add(accountSummaryItem.ErpFicheNoNew);
            }
            
            LogoApp.AppHelper.Instance().OpenDorlevelForm(formTypeNo, orgFormType, parameterList, formMode);
        }

        /// <summary>
        /// Returns ACIKLAMA2 of the TBLDEKOTRA rows joined by ENTEGREFKEY to the bank movement with
        /// the given BELGENO and YEDEK15. With several rows the last one read wins; with no rows or
        /// an error it returns "".
        /// </summary>
        public static string GetCreditCardAck(string fisNo, string uniqueId)
        {
            Log.Write("Method çağrıldı.", LogStatus.Debug, "GetCreditCardAck");
            string aciklama2Value = "";
            try
            {
                string query = $@"SELECT dbo.TRK(ACIKLAMA2) AS ACIKLAMA2,hestra.ENTEGREFKEY,YEDEK15
									FROM TBLDEKOTRA dekotra
                                    INNER JOIN TBLBNKHESTRA hestra WITH(NOLOCK) on dekotra.ENTEGREFKEY = hestra.ENTEGREFKEY
                                    WHERE hestra.BELGENO = @fisNO and hestra.YEDEK15=@uniqueId";

                using (SqlConnection connection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (connection.State != ConnectionState.Open) connection.Open();

                    using (SqlCommand command = new SqlCommand(query, connection))
                    {
                        command.Parameters.AddWithValue("fisNo", fisNo);
                        command.Parameters.AddWithValue("uniqueId", uniqueId);

                        SqlDataReader reader = command.ExecuteReader();
                        while (reader.Read())
                        {
                            aciklama2Value = reader["ACIKLAMA2"].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Exception, "GetCreditCardAck");
            }

            return aciklama2Value;
        }

        /// <summary>
        /// The CTE collects the series and number of every receipt linked by ENTEGREFKEY to a bank
        /// movement with BELGENO = fisNo. The outer join then returns all TBLDEKOTRA lines of those
        /// receipts, not only the linked lines.
        /// </summary>
        public static List<DekoTraDetail> GetDekoTra(string fisNo)
        {
            Log.Write("Method çağrıldı.", LogStatus.Debug, "GetDekoTra");
            var dekoTraDetailList = new List<DekoTraDetail>();
            try
            {
                string query = $@"WITH Dekontlar as
                                    (
                                        SELECT dekotra.SERI_NO as seriNo, dekotra.DEKONT_NO as dekontNo FROM TBLDEKOTRA dekotra
                                        INNER JOIN TBLBNKHESTRA hestra WITH(NOLOCK) on dekotra.ENTEGREFKEY = hestra.ENTEGREFKEY
                                        WHERE hestra.BELGENO = @fisNo
                                    )
                                    SELECT dbo.TRK(dekotra.SERI_NO) as SERI_NO,
	                                    dekoTra.DEKONT_NO, 
	                                    dekoTra.SIRA_NO, 
	                                    dekoTra.FISNO, 
	                                    dekoTra.ENTEGREFKEY, 
	                                    dekoTra.C_M,
	                                    dbo.TRK(KOD) AS KOD,
	                                    dbo.TRK(dekoTra.PROJE_KODU) AS PROJE_KODU, 
	                                    dbo.TRK(dekoTra.PLASIYER) AS PLASIYER, 
	                                    dbo.TRK(dekoTra.REFERANS) AS REFERANS, 
	                                    dbo.TRK(dekoTra.ACIKLAMA1) AS ACIKLAMA1, 
	                                    dbo.TRK(dekoTra.ACIKLAMA2) AS ACIKLAMA2, 
	                                    dekoTra.DOVTIP, 
	                                    dekoTra.DOVTUT, 
	                                    dekoTra.TUTAR, 
	                                    dbo.TRK(dekoTra.CRAPKOD) AS CRAPKOD, 
	                                    dbo.TRK(dekoTra.RAPOR_KODU2) AS RAPOR_KODU2
	                                    FROM Dekontlar dekont
                                    INNER JOIN TBLDEKOTRA dekoTra on dekoTra.DEKONT_NO = dekontNo AND dekoTra.SERI_NO = seriNo";

                using (SqlConnection connection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (connection.State != ConnectionState.Open) connection.Open();

                    using (SqlCommand command = new SqlCommand(query, connection))
                    {
                        command.Parameters.AddWithValue("fisNo", fisNo);

                        SqlDataReader reader = command.ExecuteReader();
                        while (reader.Read())
                        {
                            // DEKONT_NO, SIRA_NO and DOVTIP are converted without an empty check,
                            // so a NULL there throws; the catch then returns the rows added so
                            // far. Empty DOVTUT and TUTAR become 0.
                            dekoTraDetailList.Add(new DekoTraDetail()
                            {
                                SeriNo = reader["SERI_NO"].ToString(),
                                DekontNo = Convert.ToInt32(reader["DEKONT_NO"].ToString()),
                                SiraNo = Convert.ToInt32(reader["SIRA_NO"].ToString()),
                                FisNo = reader["FISNO"].ToString(),
                                EntegrefKey = reader["ENTEGREFKEY"].ToString(),
                                CM = reader["C_M"].ToString(),
                                Kod = reader["KOD"].ToString(),
                                ProjeKodu = reader["PROJE_KODU"].ToString(),
                                PlasiyerKodu = reader["PLASIYER"].ToString(),
                                MuhRefKodu = reader["REFERANS"].ToString(),
                                ACIKLAMA1 = reader["ACIKLAMA1"].ToString(),
                                ACIKLAMA2 = reader["ACIKLAMA2"].ToString(),
                                DOVTIP = Convert.ToInt32(reader["DOVTIP"].ToString()),
                                DOVTUT = !string.IsNullOrEmpty(reader["DOVTUT"].ToString()) ? Convert.ToDouble(reader["DOVTUT"].ToString()) : 0,
                                TUTAR = !string.IsNullOrEmpty(reader["TUTAR"].ToString()) ? Convert.ToDouble(reader["TUTAR"].ToString()) : 0,
                                CariRaporKodu = reader["CRAPKOD"].ToString(),
                                CariRaporKodu2 = reader["RAPOR_KODU2"].ToString(),
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Exception, "GetDekoTra");
            }
            Log.Write("Method bitti.", LogStatus.Debug, "GetDekoTra");
            return dekoTraDetailList;
        }

        /// <summary>
        /// Fills one BankLogTraDetail from TBLBNKLOGTRA by REFERANSNO. If several rows match, the
        /// last row read overwrites the earlier ones; if none match, the blank object is returned
        /// unchanged. A null fisNo is sent as an empty string.
        /// </summary>
        public static BankLogTraDetail GetBankaLogTra(string fisNo)
        {
            Log.Write("Method çağrıldı.", LogStatus.Debug, "GetBankaLogTra");
            BankLogTraDetail bankaLogTraDetail = new BankLogTraDetail();
            try
            {
                string query = $@"SELECT dbo.TRK(KARSIHESKOD) AS KARSIHESKOD,ISLEMTIPI,BA,dbo.TRK(PLASIYERKODU) AS PLASIYERKODU,dbo.TRK(MUHREFKOD) AS MUHREFKOD,dbo.TRK(PROJEKODU) AS PROJEKODU,TUTAR,DOVIZTIPI,dbo.TRK(DEKONTNO) AS DEKONTNO,KARSIDOVIZTIPI,KARSIDOVIZTUTAR,DOVIZTUTAR,dbo.TRK(KARSIACIKLAMA) AS KARSIACIKLAMA,dbo.TRK(YEVACIKLAMA) AS YEVACIKLAMA,dbo.TRK(YEDEK1) AS CariRaporKodu2 FROM TBLBNKLOGTRA WITH(NOLOCK) WHERE REFERANSNO = @fisNo";

                using (SqlConnection connection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (connection.State != ConnectionState.Open) connection.Open();

                    using (SqlCommand command = new SqlCommand(query, connection))
                    {
                        command.Parameters.AddWithValue("fisNo", fisNo ?? string.Empty);

                        SqlDataReader reader = command.ExecuteReader();
                        while (reader.Read())
                        {
                            // ISLEMTIPI, TUTAR and DOVIZTIPI are converted directly. A NULL in any
                            // of them throws, and the object comes back with only the fields set
                            // before it.
                            bankaLogTraDetail.IslemTipi = Convert.ToInt32(reader["ISLEMTIPI"].ToString());
                            bankaLogTraDetail.KarsiHesKod = reader["KARSIHESKOD"].ToString();
                            bankaLogTraDetail.BA = reader["BA"].ToString();
                            bankaLogTraDetail.PlasiyerKodu = reader["PLASIYERKODU"].ToString();
                            bankaLogTraDetail.MuhRefKod = reader["MUHREFKOD"].ToString();
                            bankaLogTraDetail.ProjeKodu = reader["PROJEKODU"].ToString();
                            bankaLogTraDetail.Tutar = Convert.ToDouble(reader["TUTAR"].ToString());
                            bankaLogTraDetail.DovizTipi = Convert.ToInt32(reader["DOVIZTIPI"].ToString());
                            bankaLogTraDetail.DekontNo = reader["DEKONTNO"].ToString();
                            // The three counter-currency columns are optional and default to 0
                            // when empty.
                            bankaLogTraDetail.KARSIDOVIZTIPI = !string.IsNullOrEmpty(reader["KARSIDOVIZTIPI"].ToString()) ? Convert.ToInt32(reader["KARSIDOVIZTIPI"].ToString()) : 0;
                            bankaLogTraDetail.KARSIDOVIZTUTAR = !string.IsNullOrEmpty(reader["KARSIDOVIZTUTAR"].ToString()) ? Convert.ToDouble(reader["KARSIDOVIZTUTAR"].ToString()) : 0;
                            bankaLogTraDetail.DOVIZTUTAR = !string.IsNullOrEmpty(reader["DOVIZTUTAR"].ToString()) ? Convert.ToDouble(reader["DOVIZTUTAR"].ToString()) : 0;
                            bankaLogTraDetail.KarsiAciklama = reader["KARSIACIKLAMA"].ToString();
                            bankaLogTraDetail.YevAciklama = reader["YEVACIKLAMA"].ToString();
                            bankaLogTraDetail.CariRaporKodu2 = reader["CariRaporKodu2"].ToString();

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Exception, "GetBankaLogTra");
            }
            return bankaLogTraDetail;
        }

        /// <summary>
        /// The table name is the enum name without its first two characters, e.g. csBCEK reads
        /// TBLBCEK. Only rows with SC_SONDUR='B' are read; the series and number filters are added
        /// only when those arguments are non-empty.
        /// </summary>
        internal static List<CheckBillModel> GetCheckBills(TCekSenType cekSenType, string checkSeriNo = null, string sc_no = "")
        {
            Log.Write("Method çağrıldı.", LogStatus.Debug, "GetCheckBills");
            var checkBillList = new List<CheckBillModel>();
            try
            {
                string query = $"SELECT SC_NO, VADETRH, TUTAR, dbo.TRK(PLASIYER_KODU) AS PLASIYER_KODU, dbo.TRK(PROJE_KODU) AS PROJE_KODU, dbo.TRK(REFKOD) AS REFKOD, CEKSERI, DOVTUT, DOVTIP FROM TBL{cekSenType.ToString().Substring(2)} WHERE SC_SONDUR='B' AND ";
                // csBCEK and csBSEN need SC_YERI 'C', csMCEK accepts 'T' or 'E', and every other
                // type needs 'T'.
                if (cekSenType == TCekSenType.csBCEK || cekSenType == TCekSenType.csBSEN)
                {
                    query += $" SC_YERI = 'C'";
                }
                else if (cekSenType == TCekSenType.csMCEK)
                {
                    query += $" SC_YERI IN ('T','E')";
                }
                else
                {
                    query += $" SC_YERI = 'T'";
                }
                if (!string.IsNullOrEmpty(checkSeriNo))
                {
                    query += " AND CEKSERI=@checkSeriNo"; 
                }

                if (!string.IsNullOrEmpty(sc_no))
                {
                    query += " AND SC_NO=@scNo";
                }

                using (SqlConnection connection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (connection.State != ConnectionState.Open) connection.Open();

                    using (SqlCommand command = new SqlCommand(query, connection))
                    {
                        // Parameters are added under the same conditions that appended their
                        // placeholders, so the SQL text and the parameter set always match.
                        if (!string.IsNullOrEmpty(checkSeriNo)) command.Parameters.AddWithValue("checkSeriNo", checkSeriNo);
                        if (!string.IsNullOrEmpty(sc_no)) command.Parameters.AddWithValue("scNo", sc_no);

                        SqlDataReader reader = command.ExecuteReader();
                        while (reader.Read())
                        {
                            // DovTutar falls back to TUTAR when DOVTUT is NULL or 0, e.g. TUTAR
                            // 500 and DOVTUT 0 give 500. Currency is always "TL". DovCinsi is the
                            // CurrencyType name of the converted DOVTIP; Enum.GetName gives null
                            // for an undefined value.
                            checkBillList.Add(new CheckBillModel()
                            {
                                CheckBillNo = reader["SC_NO"].ToString(),
                                DueDate = Convert.ToDateTime(reader["VADETRH"]),
                                Amount = Convert.ToDouble(reader["TUTAR"]),
                                PlasiyerCode = reader["PLASIYER_KODU"].ToString(),
                                ProjectCode = reader["PROJE_KODU"].ToString(),
                                MuhRefCode = reader["REFKOD"].ToString(),
                                SeriNo = reader["CEKSERI"].ToString(),
                                DovTutar = reader["DOVTUT"] == DBNull.Value || Convert.ToDouble(reader["DOVTUT"]) == 0 ? Convert.ToDouble(reader["TUTAR"]) : Convert.ToDouble(reader["DOVTUT"]),
                                Currency = "TL",
                                DovCinsi = Enum.GetName(typeof(LogoApp.Enums.CurrencyType), (LogoApp.Enums.CurrencyType)GetCurrencyNumberFromDorlevelNumber(Convert.ToInt32(reader["DOVTIP"])))
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Exception, "GetCheckBills");
            }
            return checkBillList;
        }

        internal static int GetSafeDepositCurrencyType(string safeDepositCode)
        {
            Log.Write("Method çağrıldı.", LogStatus.Debug, "GetSafeDepositCurrencyType");
            // -1 is returned when no TBLKASAMAS row has the code, when DOVIZTIPI is NULL (the
            // conversion throws), or on any other error.
            var currencyTypeInt = -1;
            try
            {
                string query = "SELECT top 1 DOVIZTIPI FROM TBLKASAMAS WHERE KSMAS_KOD=@KSMAS_KOD";
                using (SqlConnection connection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (connection.State != ConnectionState.Open) connection.Open();

                    using (SqlCommand command = new SqlCommand(query, connection))
                    {
                        command.Parameters.AddWithValue("KSMAS_KOD", safeDepositCode);
                        SqlDataReader reader = command.ExecuteReader();
                        if (reader.Read())
                        {
                            currencyTypeInt = Convert.ToInt32(reader[0]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Exception, "GetSafeDepositCurrencyType");
            }
            return currencyTypeInt;
        }

        internal static void UpdateCustomerCard(DorlevelAccountSummaryData accountSummaryItem)
        {
            Log.Write("Method çağrıldı.", LogStatus.Debug, "UpdateCustomerCard");
            // The kernel is created before the try block so the finally block can always free it.
            Kernel _nKernel = new Kernel();
            Sirket _nSirket = null;
            NetRS _nNetRS = null;

            try
            {
                // HashCode is set from the trusted upkey before the company is opened with the SSO
                // token; NetRS is then created on that company.
                string upkey = LogoApp.AppHelper.Instance().GetDorlevelTrustedUpkey();
                _nKernel.HashCode = upkey;
                _nSirket = _nKernel.yeniSirketWithToken(TVTTipi.vtMSSQL, AppSettings.DbInfo.DatabaseName, AppSettings.DbInfo.Username, AppSettings.DbInfo.Password, AppSettings.FirmInfo.Username, "", AppSettings.FirmInfo.SSOToken, AppSettings.FirmInfo.Branch, true);
                _nNetRS = _nKernel.yeniNetRS(_nSirket);

                // firma ile alakalı bilgileri almak için yapılan sorgu
                _nNetRS.Ac("SELECT ISLETME_KODU FROM TBLSUBELER WHERE SUBE_KODU=-1 OR SUBE_KODU=" + AppSettings.FirmInfo.Branch);
                // enterprise ends up as ISLETME_KODU of the last row read for branch -1 or the
                // configured branch, and stays 0 when no row exists.
                int enterprise = 0;
                while (!_nNetRS.EOF)
                {
                    enterprise = _nNetRS.FieldByName("ISLETME_KODU").AsInteger;
                    _nNetRS.SonrakiK();
                }

                // Example: "TR0012" becomes "0012"; codes of four characters or fewer are left as
                // they are.
                if (!string.IsNullOrEmpty(accountSummaryItem.ReceiverBankCode) && accountSummaryItem.ReceiverBankCode.Length > 4) // banka kodu 4 karakter olmalıdır
                {
                    accountSummaryItem.ReceiverBankCode = accountSummaryItem.ReceiverBankCode.Substring(accountSummaryItem.ReceiverBankCode.Length - 4);
                }

                // Currency must be a CurrencyType name; an unknown name makes Enum.Parse throw,
                // and nothing is inserted.
                int cardCurrencyType = (int)Enum.Parse(typeof(LogoApp.Enums.CurrencyType), accountSummaryItem.Currency);

                // Doubling single quotes lets values sit inside the '...' literals. A null value
                // stays null, and string.Format writes it as empty text.
                Func<object, string> escape = value => value?.ToString().Replace("'", "''");

                //banka bilgisi kontrolu
                string query = string.Format("SELECT TOP 1 * FROM TBLCABNKSABIT WHERE ISLETME_KODU={0} AND CARIKODU='{1}' AND BANKAKODU='{2}' AND SUBEKODU='{3}' AND BANKAHESNO ='{4}' AND DEFAULTMU='{5}' AND IBANNO='{6}' AND YEDEK3={7}"
                    , enterprise, escape(accountSummaryItem.ErpCustomerCode), escape(accountSummaryItem.ReceiverBankCode), escape(accountSummaryItem.ReceiverBranchCode), escape(accountSummaryItem.ReceiverAccountNo), "H", escape(accountSummaryItem.ReceiverIban?.Trim()), cardCurrencyType);

                // The check matches every column of the row that would be inserted, including
                // DEFAULTMU 'H' and YEDEK3 as the currency number.
                _nNetRS.Ac(query);
                string cariKodu = string.Empty;
                // The flag starts true and is cleared by any matching row, so it blocks the insert
                // for an existing row as well as for a bad IBAN.
                bool ibanIsCorrect = true;
                while (!_nNetRS.EOF)
                {
                    ibanIsCorrect = false;
                    cariKodu = _nNetRS.FieldByName("CARIKODU").AsString;
                    _nNetRS.SonrakiK();
                }

                //Iban bilgisi dogru degilse kontinye etme
                if (!string.IsNullOrEmpty(accountSummaryItem.ReceiverIban) && !jalriLioBanking.Common.Utility.CommonHelper.IsIbanMatch(accountSummaryItem.ReceiverIban.Trim()))
                {
                    // An empty IBAN skips this check; a non-empty IBAN that IsIbanMatch rejects
                    // blocks the insert.
                    ibanIsCorrect = false;
                }

                // The insert runs only when no matching row was read and the IBAN check passed, so
                // repeated calls with the same data add the row once.
                if (string.IsNullOrEmpty(cariKodu) && ibanIsCorrect)   //query ile banka hesap cari kodu alamamıs ise insert çalıssın
                {
                    string insertQuery = string.Format("INSERT INTO TBLCABNKSABIT(ISLETME_KODU,CARIKODU,BANKAKODU,SUBEKODU,BANKAHESNO,DEFAULTMU,IBANNO,YEDEK3) VALUES({0},'{1}','{2}','{3}','{4}','{5}','{6}',{7})"
                        , enterprise, escape(accountSummaryItem.ErpCustomerCode), escape(accountSummaryItem.ReceiverBankCode), escape(accountSummaryItem.ReceiverBranchCode), escape(accountSummaryItem.ReceiverAccountNo), "H", escape(accountSummaryItem.ReceiverIban?.Trim()), cardCurrencyType);

                    _nNetRS.Calistir(insertQuery);
                }
            }
            catch (Exception ex)
            {
                Log.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Exception, "UpdateCustomerCard");
            }
            finally
            {
                // COM objects are released in reverse order of creation: the recordset, then the
                // company, then the library is freed before the kernel itself is released.
                if (_nNetRS != null) Marshal.ReleaseComObject(_nNetRS);

                if (_nSirket != null) Marshal.ReleaseComObject(_nSirket);

                if (_nKernel != null) _nKernel.FreeDorlevelLibrary();

                if (_nKernel != null) Marshal.ReleaseComObject(_nKernel);
            }
        }
    }
}
