/*
 * Matches free-text bank transaction descriptions against bank accounts, customer accounts and
 * checks or notes loaded from the ERP database, and reads saved descriptions and cash-fiche
 * columns for a given unique id. SetBnkHesSabits, SetCariSabits and SetCheckBills each replace a
 * shared static list that the matching methods later read, so they must run before matching; until
 * then the matchers return empty results or null. Every database method opens its own connection
 * for one query. Most catch and log exceptions and return a default value, but GetTcmbBankaKodu
 * lets them reach its caller. It also computes the next cash fiche number and opens an
 * accounting-code lookup.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Windows.Forms;
using jalriLioBanking.Common;
using jalriLioBanking.Common.Models.Enums;
using jalriLioBanking.Common.Utility;
using fenmeLia.LogoApp;
using fenmeLia.LogoApp.Models;
using fenmeLia.Models;
using fenmeLia.Settings;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NetOpenX50;

namespace fenmeLia.Process
{
    public partial class ProcessHelper
    {
        #region LookUps
        /// <summary>
        /// Opens an ERP lookup window over the MUPLAN view with three columns and returns the
        /// result_Data member of the JSON reply. A reply that is not JSON throws from
        /// JObject.Parse, and that exception is not caught here. A reply without result_Data makes
        /// the dynamic access yield null, which is returned.
        /// </summary>
        public static string GetErpAccountingCodeFromLookUp()
        {
            Log.Write($"Method çağrıldı.", LogStatus.Information, "GetErpAccountingCodeFromLookUp");
            DorlevelNetLookUp dorlevelNetLookUp = new DorlevelNetLookUp();
            dorlevelNetLookUp.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Hesap Kodu", FieldName = "HESAP_KODU", FieldType = 1 });
            dorlevelNetLookUp.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Hesap Adı", FieldName = "HS_ADI", FieldType = 1 });
            dorlevelNetLookUp.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Tipi", FieldName = "AGM", FieldType = 1 });
            dorlevelNetLookUp.LookUpCation = "Muhasebe Kodlari";
            dorlevelNetLookUp.ReturnIndex = 1;
            dorlevelNetLookUp.ViewName = "MUPLAN";
            // Rows with SUBE_KODU -1 are listed along with the branch from the firm settings.
            dorlevelNetLookUp.WhereClause = $"SUBE_KODU=-1 OR SUBE_KODU={AppSettings.FirmInfo.Branch}";

            string result = AppHelper.Instance().OpenLookUp(dorlevelNetLookUp);
            dynamic obj = JObject.Parse(result);
            string accountingCode = obj.result_Data;
            return accountingCode;
        }
        #endregion

        /// <summary>
        /// When called off the control's UI thread, the action is marshalled with Control.Invoke,
        /// which blocks until it finishes there. Otherwise it runs inline. Exceptions thrown by the
        /// action reach the caller either way.
        /// </summary>
        public static void RunThreadSafely(System.Action action, System.Windows.Forms.Control control)
        {
            Log.Write($"Method çağrıldı.", LogStatus.Information, "RunThreadSafely");
            if (control.InvokeRequired)
            {
                control.Invoke(new Action(() => action()));
            }
            else
            {
                action();
            }
        }
        /// <summary>
        /// Resolves the description stored for a transaction. Check and note voucher types first
        /// try the check/note dekont table. Every other case, including a check or note with no
        /// dekont rows, runs one SQL query chosen by voucher type. The query is keyed on YEDEK15,
        /// or on GUID for journal fiches. Returns an empty string when nothing is found or the
        /// query fails.
        /// </summary>
        public static string GetDescriptionByUniqueId(string uniqueId, TransactionVoucherType transactionVoucherType, string debitOrCredit, DateTime ficheDate)
        {
            Log.Write($"Method çağrıldı.", LogStatus.Information, "GetDescriptionByUniqueId");
            string description = string.Empty;

            if (transactionVoucherType == TransactionVoucherType.Seans_Cek || transactionVoucherType == TransactionVoucherType.Seans_Senet)
            {
                // Maps direction to a numeric type. Seans_Cek gives 1 for "Credit" or "Alacak" and
                // 2 otherwise, and Seans_Senet gives 3 or 4 the same way. Any other text, such as
                // "Debit" or null, takes the second value, and the initial 1 is always
                // overwritten.
                int cekSenType = 1;
                if (transactionVoucherType == TransactionVoucherType.Seans_Cek)
                {
                    cekSenType = (debitOrCredit == "Credit" || debitOrCredit == "Alacak" ) ? 1 : 2;
                }

                if (transactionVoucherType == TransactionVoucherType.Seans_Senet)
                {
                    cekSenType = (debitOrCredit == "Credit" || debitOrCredit == "Alacak") ? 3 : 4;
                }
                var checkBillModels = GetCheckBillDekontFromTable(uniqueId, cekSenType);
                // With no rows the method falls through to the SQL below. Check and note types
                // match none of the branches there, so they use the default bank-log query.
                if (checkBillModels.Any())
                {
                    return checkBillModels.FirstOrDefault().Description;
                }
            }

            // Default query: the bank log description, joined to the bank transaction through
            // ENTEGREFKEY.
            string sqlQuery =
                        "SELECT dbo.TRK(logtra.ACIKLAMA) as ACIKLAMA FROM TBLBNKLOGTRA logtra WITH(NOLOCK) INNER JOIN TBLBNKHESTRA hestra WITH(NOLOCK) ON logtra.ENTEGREFKEY = hestra.ENTEGREFKEY " +
                        "WHERE hestra.YEDEK15=@uniqueId";

            if (transactionVoucherType == TransactionVoucherType.EFT_Havale || transactionVoucherType == TransactionVoucherType.GelenKasaVirman)
            {
                sqlQuery =
                        "SELECT dbo.TRK(ACIKLAMA1) AS ACIKLAMA FROM TBLDEKOTRA dekotra WITH(NOLOCK) INNER JOIN TBLBNKHESTRA hestra WITH(NOLOCK)  ON dekotra.ENTEGREFKEY = hestra.ENTEGREFKEY " +
                        "WHERE hestra.YEDEK15=@uniqueId";
            }
            else if (transactionVoucherType == TransactionVoucherType.Masraf)
            {
                sqlQuery =
                       "SELECT dbo.TRK(ACIKLAMA) AS ACIKLAMA FROM TBLBNKHESTRA WITH(NOLOCK) " +
                       "WHERE YEDEK15=@uniqueId";
            }
            else if (transactionVoucherType == TransactionVoucherType.MahsupisKodfisi)
            {
                // The date is cut to midnight before formatting, so only TBLMUHFIS rows whose
                // TARIH equals exactly that midnight value match. This branch filters on GUID, not
                // YEDEK15.
                var ficheDateStr = ficheDate.Date.ToString("yyyy-MM-dd HH:mm:ss.fff");
                sqlQuery =
                       $"SELECT TOP 1 dbo.TRK(ACIKLAMA2) AS ACIKLAMA FROM TBLMUHFIS WITH(NOLOCK) WHERE GUID=@uniqueId AND TARIH='{ficheDateStr}' ";
            }
            try
            {
                using (SqlConnection cnn = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (cnn.State != ConnectionState.Open)
                        cnn.Open();

                    using (var command = new SqlCommand(sqlQuery, cnn))
                    {
                        command.Parameters.AddWithValue("uniqueId", uniqueId);

                        using (SqlDataReader reader = command.ExecuteReader())
                        {
                            // Each row overwrites the previous one, so with several rows the last
                            // one read wins. Only the journal-fiche query limits itself to one
                            // row.
                            while (reader.Read())
                            {
                                description = reader["ACIKLAMA"].ToString();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Error, "GetDescriptionByUniqueId");
            }
            return description;
        }
        /// <summary>
        /// Reads the saved cash-fiche columns for the bank transaction whose YEDEK15 equals the id.
        /// It joins the cash row, the first journal fiche line (SIRA = 1) and TBLMUHAGEC rows with
        /// a positive amount. With no matching row, or on error, a freshly constructed KasaFisModel
        /// is returned.
        /// </summary>
        public static KasaFisModel GetSavedSafeDepositColumnsById(string uniqueId)
        {
            Log.Write($"Method çağrıldı.", LogStatus.Information, "GetSavedSafeDepositColumnsById");
            var result = new KasaFisModel();
            try
            {
                string sqlQuery =
                            "SELECT TOP 1 dbo.TRK(kasa.KSMAS_KOD) AS KSMAS_KOD, kasa.KOD, dbo.TRK(kasa.PLASIYER_KODU) AS PLASIYER_KODU, dbo.TRK(kasa.PROJE_KODU) AS PROJE_KODU, dbo.TRK(kasa.REFKOD) AS REFKOD, kasa.TUTAR,hestra.DOVIZTIPI, " +
                            "hestra.DOVIZTUTAR, dbo.TRK(kasa.ACIKLAMA) as GenelAciklama, " +
                            "dbo.TRK(hestra.ACIKLAMA) as BankaCariAciklama, dbo.TRK(muhfis.ACIKLAMA) as YevmiyeAciklama , " +
                            "muhagec.ACIKLAMA as YevmiyeAciklamaTwo FROM TBLKASA kasa WITH (NOLOCK) " +
                            "LEFT JOIN TBLBNKHESTRA hestra WITH (NOLOCK) ON kasa.ENTEGREFKEY = hestra.ENTEGREFKEY " +
                            "LEFT JOIN TBLMUHFIS muhfis WITH (NOLOCK) ON hestra.ENTEGREFKEY = muhfis.ENTEGREFKEY and muhfis.SIRA = 1" +
                            "LEFT JOIN TBLMUHAGEC muhagec WITH (NOLOCK) ON hestra.ENTEGREFKEY = muhagec.ENTEGREFKEY and muhagec.TUTAR > 0 " +
                            "WHERE hestra.YEDEK15=@uniqueId";

                using (SqlConnection cnn = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (cnn.State != ConnectionState.Open)
                        cnn.Open();

                    using (var command = new SqlCommand(sqlQuery, cnn))
                    {
                        command.Parameters.AddWithValue("uniqueId", uniqueId);

                        SqlDataReader reader = command.ExecuteReader();
                        while (reader.Read())
                        {
                            result.KSMAS_KOD = reader["KSMAS_KOD"].ToString();
                            result.KOD = reader["KOD"].ToString();
                            result.PLASIYER_KODU = reader["PLASIYER_KODU"].ToString();
                            result.PROJE_KODU = reader["PROJE_KODU"].ToString();
                            result.REFKOD = reader["REFKOD"].ToString();
                            // A NULL DOVIZTIPI, TUTAR or DOVIZTUTAR becomes "" through
                            // DBNull.ToString, and Convert throws a FormatException. The catch
                            // below logs it, and the fields already assigned for that row stay on
                            // the returned model.
                            result.DOVIZTIPI = Convert.ToInt32(reader["DOVIZTIPI"].ToString());
                            result.TUTAR = Convert.ToDouble(reader["TUTAR"].ToString());
                            result.DOVIZTUTAR = Convert.ToDouble(reader["DOVIZTUTAR"].ToString());
                            result.BankaCariAciklama = reader["BankaCariAciklama"].ToString();
                            // Falls back to the TBLMUHAGEC description when the journal fiche
                            // description is NULL or empty. For example, "" and "Masraf" give
                            // "Masraf".
                            result.YevmiyeAciklama = !string.IsNullOrEmpty(reader["YevmiyeAciklama"].ToString()) ? reader["YevmiyeAciklama"].ToString() : reader["YevmiyeAciklamaTwo"].ToString();
                            result.GenelAciklama = reader["GenelAciklama"].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Error, "GetSavedSafeDepositColumnsById");
            }
            return result;
        }
        /// <summary>
        /// Produces the next cash fiche number for TIP 'B' entries in the chosen direction: 'G'
        /// when isDebit is true, otherwise 'C'. It takes the highest numeric FISNO and adds one.
        /// </summary>
        internal static string GenerateFisNoForSafeDeposit(bool isDebit)
        {
            Log.Write($"Method çağrıldı.", LogStatus.Information, "GenerateFisNoForSafeDeposit");
            var statusOfIO = isDebit ? "'G'" : "'C'";

            // ISNUMERIC keeps non-numeric fiche numbers out of the ordering. CAST AS INT orders
            // "100" above "99", which a text sort would not.
            string sqlQuery =
                $"SELECT TOP 1 FISNO FROM TBLKASA " +
                $"WHERE ISNUMERIC(FISNO)=1 AND TIP = 'B' AND IO = {statusOfIO} " +
                $"ORDER BY CAST(FISNO AS INT) DESC";

            var fisNo = string.Empty;
            var fisNoInt = 0;
            try
            {
                using (SqlConnection cnn = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (cnn.State != ConnectionState.Open)
                        cnn.Open();

                    using (var command = new SqlCommand(sqlQuery, cnn))
                    {
                        SqlDataReader reader = command.ExecuteReader();
                        while (reader.Read())
                        {
                            fisNo = reader["FISNO"].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Error, "GenerateFisNoForSafeDeposit");
            }

            // No row leaves fisNo empty, so TryParse fails and "1" is returned. A logged query
            // failure ends the same way. A highest value of "0057" parses to 57 and gives "58",
            // dropping the leading zeros.
            if (int.TryParse(fisNo, out fisNoInt))
            {
                var fisNoInt2 = fisNoInt + 1;
                return fisNoInt2.ToString();
            }
            else
                return "1";
        }
        /// <summary>
        /// Finds the ERP bank account code whose IBAN or account number appears in the description.
        /// Para_Cikis only considers accounts at a different bank from the open account. Para_Giris
        /// only considers the same bank and skips the open account itself for IBAN matches, but not
        /// for account-number matches. GelenKasaVirman considers all accounts, and any other
        /// voucher type matches nothing. Returns an empty string on no match.
        /// </summary>
        private static string GetErpBankCodeFromErpByDescription(string description, TransactionVoucherType voucherType, string openNetHesCode)
        {
            Log.Write($"Method çağrıldı.", LogStatus.Information, "GetErpBankCodeFromErpByDescription");
            string bnkHesKodu = string.Empty;
            if (!string.IsNullOrEmpty(description))
            {
                // The bank code query runs even when the list is empty or the voucher type is not
                // handled. A database failure here is not caught in this method.
                var tcmbBankaKodu = GetTcmbBankaKodu(openNetHesCode);

                if (BnkHesSabits != null && BnkHesSabits.Count > 0)
                {
                    List<BnkHesSabitDetail> bnkHesSabitler = new List<BnkHesSabitDetail>();
                    if (voucherType == TransactionVoucherType.Para_Cikis)
                    {
                        // IBAN test: spaces are removed from the description only, and the
                        // comparison is case-sensitive. For example, "TR00 1111 2222" becomes
                        // "TR0011112222" and matches that IbanNo. The account-number test folds
                        // both sides with ToEng and lowercases them.
                        bnkHesSabitler = BnkHesSabits.Where(x => x.TcmbBankaKodu != tcmbBankaKodu).Where(w => (!string.IsNullOrWhiteSpace(w.IbanNo) && description.Replace(" ", "").Contains(w.IbanNo)) || (!string.IsNullOrWhiteSpace(w.BankaHesNo) && CommonHelper.ToEng(description).ToLower().Contains(CommonHelper.ToEng(w.BankaHesNo).ToLower()))).ToList();
                    }
                    else if (voucherType == TransactionVoucherType.Para_Giris)
                    {
                        bnkHesSabitler = BnkHesSabits.Where(x => x.TcmbBankaKodu == tcmbBankaKodu).Where(w => (w.NetHesKodu != openNetHesCode && !string.IsNullOrWhiteSpace(w.IbanNo) && description.Replace(" ", "").Contains(w.IbanNo)) || (!string.IsNullOrWhiteSpace(w.BankaHesNo) && CommonHelper.ToEng(description).ToLower().Contains(CommonHelper.ToEng(w.BankaHesNo).ToLower()))).ToList();
                    }
                    else if (voucherType == TransactionVoucherType.GelenKasaVirman)
                    {
                        bnkHesSabitler = BnkHesSabits.Where(w => (!string.IsNullOrWhiteSpace(w.IbanNo) && description.Replace(" ", "").Contains(w.IbanNo)) || (!string.IsNullOrWhiteSpace(w.BankaHesNo) && CommonHelper.ToEng(description).ToLower().Contains(CommonHelper.ToEng(w.BankaHesNo).ToLower()))).ToList();
                    }
                    if (bnkHesSabitler.Count > 0)
                    {
                        // The first match in load order wins when several accounts match.
                        bnkHesKodu = bnkHesSabitler.First().NetHesKodu;
                    }
                }
            }
            return bnkHesKodu;
        }
        /// <summary>
        /// Reloads the shared bank account list used by GetErpBankCodeFromErpByDescription. The
        /// list is replaced before the query, so a failure leaves it empty or holding only the rows
        /// read so far. Only HESAPTIPI 0, 14 or 7 rows whose KILIT is not 'E' are loaded.
        /// </summary>
        public static void SetBnkHesSabits()
        {
            Log.Write($"Method çağrıldı.", LogStatus.Information, "SetBnkHesSabits");
            BnkHesSabits = new List<BnkHesSabitDetail>();

            try
            {
                string sqlQuery = "SELECT dbo.TRK(NETHESKODU) as NETHESKODU,IBANNO,dbo.TRK(BANKAHESNO) as BANKAHESNO, TCMBBANKAKODU, ACIKLAMA  FROM BNKHESSABITOTRALL WHERE (HESAPTIPI=0 OR HESAPTIPI=14 OR HESAPTIPI=7) AND BNKHESSABITOTRALL.KILIT <> 'E'";

                using (SqlConnection cnn = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (cnn.State != ConnectionState.Open)
                        cnn.Open();

                    using (var command = new SqlCommand(sqlQuery, cnn))
                    {
                        SqlDataReader reader = command.ExecuteReader();

                        while (reader.Read())
                        {
                            BnkHesSabits.Add(new BnkHesSabitDetail()
                            {
                                NetHesKodu = reader["NETHESKODU"].ToString(),
                                IbanNo = reader["IBANNO"].ToString(),
                                BankaHesNo = reader["BANKAHESNO"].ToString(),
                                TcmbBankaKodu = reader["TCMBBANKAKODU"].ToString(),
                                Aciklama = reader["ACIKLAMA"].ToString(),
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Error, "SetBnkHesSabits");
            }
        }
        /// <summary>
        /// Finds the first loaded customer matching on identity number, tax number, name, IBAN or
        /// bank account number. Identity and tax numbers are raw, case-sensitive substring tests.
        /// Names and account numbers are compared after ToEng and lowercasing, and IBANs after
        /// removing spaces from the description.
        /// </summary>
        private static string GetErpCustomerCodeFromErpByDescription(string description)
        {
            Log.Write($"Method çağrıldı.", LogStatus.Information, "GetErpCustomerCodeFromErpByDescription");
            string cariKodu = string.Empty;
            if(!string.IsNullOrEmpty(description))
            {
                if (CariSabits != null && CariSabits.Count > 0)
                {
                    List<CariSabitDetail> cariSabitler = CariSabits.Where(w => (!string.IsNullOrWhiteSpace(w.TcKimlikNo) && description.Contains(w.TcKimlikNo)) || (!string.IsNullOrWhiteSpace(w.VergiNumarasi) && description.Contains(w.VergiNumarasi)) || (!string.IsNullOrWhiteSpace(w.CariIsim) && CommonHelper.ToEng(description).ToLower().Contains(CommonHelper.ToEng(w.CariIsim).ToLower())) || (!string.IsNullOrWhiteSpace(w.IbanNo) && description.Replace(" ", "").Contains(w.IbanNo)) || (!string.IsNullOrWhiteSpace(w.BankaHesNo) && CommonHelper.ToEng(description).ToLower().Contains(CommonHelper.ToEng(w.BankaHesNo).ToLower()))).ToList();

                    if (cariSabitler.Count > 0)
                    {
                        cariKodu = cariSabitler.First().CariKod;
                    }
                }
            }
            // No match, or an empty description, gives null rather than the empty string the
            // bank-code matcher returns.
            return cariKodu != string.Empty ? cariKodu : null;
        }
        /// <summary>
        /// Reloads the shared customer list. The left joins give one entry per customer and
        /// bank-row combination, and DISTINCT drops exact duplicates only. A customer with several
        /// bank accounts therefore appears several times, and one with none appears once with an
        /// empty IBAN and account number.
        /// </summary>
        public static void SetCariSabits()
        {
            Log.Write($"Method çağrıldı.", LogStatus.Information, "SetCariSabits");
            CariSabits = new List<CariSabitDetail>();
            try
            {
                string sqlQuery =
                            $@"select distinct dbo.TRK(casabit.CARI_KOD) as CARI_KOD, casabit.VERGI_NUMARASI, dbo.TRK(casabit.CARI_ISIM) as CARI_ISIM, casabitek.TCKIMLIKNO, 
                                            casabitbank.IBANNO, casabitbank.BANKAHESNO  from TBLCASABIT casabit
                                    left join TBLCASABITEK casabitek on casabit.CARI_KOD = casabitek.CARI_KOD
                                    left join TBLCABNKSABIT casabitbank on casabit.CARI_KOD = casabitbank.CARIKODU";

                using (SqlConnection cnn = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (cnn.State != ConnectionState.Open)
                        cnn.Open();

                    using (var command = new SqlCommand(sqlQuery, cnn))
                    {
                        SqlDataReader reader = command.ExecuteReader();

                        while (reader.Read())
                        {
                            CariSabits.Add(new CariSabitDetail()
                            {
                                CariKod = reader["CARI_KOD"].ToString(),
                                VergiNumarasi = reader["VERGI_NUMARASI"].ToString(),
                                CariIsim = reader["CARI_ISIM"].ToString(),
                                TcKimlikNo = reader["TCKIMLIKNO"].ToString(),
                                IbanNo = reader["IBANNO"].ToString(),
                                BankaHesNo = reader["BANKAHESNO"].ToString(),
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Error, "SetCariSabits");
            }
        }
        /// <summary>
        /// Returns every loaded check or note of the given type whose number or series occurs in
        /// the description as a case-sensitive substring. The result is an empty list when nothing
        /// matches or SetCheckBills has not filled the list.
        /// </summary>
        public static List<CheckBillModel> GetErpChecksByDescription(string description, TCekSenType cekSenType)
        {
            Log.Write($"Method çağrıldı.", LogStatus.Information, "GetErpChecksByDescription");
            List<CheckBillModel> checkBillModels = new List<CheckBillModel>();
            if (CheckBills != null && CheckBills.Count > 0)
            {
                // csBCEK and csBSEN are matched against rows with SC_YERI 'C', and every other
                // type against 'T'. TBLMCEK rows loaded with SC_YERI 'E' therefore never match.
                string scYeri = cekSenType == TCekSenType.csBCEK || cekSenType == TCekSenType.csBSEN ? "C" : "T";
                checkBillModels = CheckBills
                    .Where(w => (
                    w.ScYeri == scYeri &&
                    w.CekSenType == cekSenType &&
                    ((!string.IsNullOrWhiteSpace(w.CheckBillNo) && description.Contains(w.CheckBillNo)) || (!string.IsNullOrWhiteSpace(w.SeriNo) && description.Contains(w.SeriNo)))
                    )).ToList();
            }
            return checkBillModels;
        }
        /// <summary>
        /// Reloads the shared check and note list from four tables, keeping only rows with
        /// SC_SONDUR 'B'. Each SELECT tags its rows with a literal 0 to 3 that is later cast to
        /// TCekSenType. That literal order has to agree with the enum's numeric values for
        /// GetErpChecksByDescription to filter correctly. Currency is always set to "TL", while
        /// DovCinsi comes from DOVTIP.
        /// </summary>
        public static void SetCheckBills()
        {
            Log.Write($"Method çağrıldı.", LogStatus.Information, "SetCheckBills");
            CheckBills = new List<CheckBillModel>();

            try
            {
                string sqlQuery =
                                $@"
                                SELECT 0 as CekSenType, SC_NO, VADETRH, TUTAR, dbo.TRK(PLASIYER_KODU) AS PLASIYER_KODU, dbo.TRK(PROJE_KODU) AS PROJE_KODU, dbo.TRK(REFKOD) AS REFKOD, CEKSERI, DOVTUT, DOVTIP, SC_YERI FROM TBLMCEK WHERE SC_SONDUR='B' AND SC_YERI IN ('T','E') 
                                    UNION ALL
                                    SELECT 1 as CekSenType, SC_NO, VADETRH, TUTAR, dbo.TRK(PLASIYER_KODU) AS PLASIYER_KODU, dbo.TRK(PROJE_KODU) AS PROJE_KODU, dbo.TRK(REFKOD) AS REFKOD, CEKSERI, DOVTUT, DOVTIP, SC_YERI FROM TBLMSEN WHERE SC_SONDUR='B' AND SC_YERI = 'T'
                                    UNION ALL
                                    SELECT 2 as CekSenType, SC_NO, VADETRH, TUTAR, dbo.TRK(PLASIYER_KODU) AS PLASIYER_KODU, dbo.TRK(PROJE_KODU) AS PROJE_KODU, dbo.TRK(REFKOD) AS REFKOD, CEKSERI, DOVTUT, DOVTIP, SC_YERI FROM TBLBCEK WHERE SC_SONDUR='B' AND SC_YERI = 'C'
                                    UNION ALL
                                    SELECT 3 as CekSenType, SC_NO, VADETRH, TUTAR, dbo.TRK(PLASIYER_KODU) AS PLASIYER_KODU, dbo.TRK(PROJE_KODU) AS PROJE_KODU, dbo.TRK(REFKOD) AS REFKOD, CEKSERI, DOVTUT, DOVTIP, SC_YERI FROM TBLBSEN WHERE SC_SONDUR='B' AND SC_YERI = 'C'
                                ";

                using (SqlConnection cnn = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (cnn.State != ConnectionState.Open)
                        cnn.Open();

                    using (var command = new SqlCommand(sqlQuery, cnn))
                    {
                        SqlDataReader reader = command.ExecuteReader();

                        while (reader.Read())
                        {
                            // A NULL in VADETRH, TUTAR or DOVTIP throws, loading stops there and
                            // the rows already added remain. A NULL or zero foreign amount falls
                            // back to the local amount: DOVTUT 0 with TUTAR 1500 gives DovTutar
                            // 1500. Enum.GetName returns null when the converted number is not a
                            // defined CurrencyType member.
                            CheckBills.Add(new CheckBillModel()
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
                                DovCinsi = Enum.GetName(typeof(fenmeLia.LogoApp.Enums.CurrencyType), (fenmeLia.LogoApp.Enums.CurrencyType)GetCurrencyNumberFromDorlevelNumber(Convert.ToInt32(reader["DOVTIP"]))),
                                ScYeri = reader["SC_YERI"].ToString(),
                                CekSenType = (TCekSenType)Convert.ToInt32(reader["CekSenType"])
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Error, "SetCheckBills");
            }
        }
        /// <summary>
        /// Returns the TCMBBANKAKODU of the bank owning the given account code. The result is the
        /// last row read, or an empty string when nothing matches. Connection and query exceptions
        /// are not caught and reach the caller.
        /// </summary>
        private static string GetTcmbBankaKodu(string netHesCode)
        {
            Log.Write($"Method çağrıldı.", LogStatus.Information, "GetTcmbBankaKodu");
            string sqlQuery = "SELECT TCMBBANKAKODU FROM TBLBNKSABIT BNK INNER JOIN TBLBNKHESSABIT HES ON BNK.NETBANKAKODU = HES.NETBANKAKODU WHERE HES.NETHESKODU = @netHesCode";

            var tcmbBankaKodu = string.Empty;

            using (SqlConnection cnn = new SqlConnection(AppSettings.DbInfo.Connection))
            {
                if (cnn.State != ConnectionState.Open)
                    cnn.Open();

                using (var command = new SqlCommand(sqlQuery, cnn))
                {
                    // AddWithValue with a null value would leave the parameter unsupplied and make
                    // the command fail. A null code is therefore sent as an empty string, which
                    // normally finds no row and yields an empty result.
                    command.Parameters.AddWithValue("netHesCode", (object)netHesCode ?? string.Empty);

                    SqlDataReader reader = command.ExecuteReader();

                    while (reader.Read())
                    {
                        tcmbBankaKodu = reader["TCMBBANKAKODU"].ToString();
                    }
                }
            }
            return tcmbBankaKodu;
        }
    }
}
