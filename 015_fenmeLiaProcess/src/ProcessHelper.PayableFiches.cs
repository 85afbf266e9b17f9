/*
 * Reads outgoing TL bank transfer records for a date range and a set of bank codes and maps each
 * row into a PayableFicheModel. It also returns the IBANs stored for a current-account code as a
 * JSON array string, and sets the DURUM status of records found by reference number. Each method
 * opens its own SqlConnection from AppSettings.DbInfo.Connection, so the methods share no
 * connection state. GetPayableFiches runs an UPDATE on DORLEVEL..NETSESSION and then its select,
 * in that order, on one connection. GetPayableFiches logs errors and rethrows them, while the
 * other two methods log and return a fallback value.
 */
using jalriLioBanking.Common;
using jalriLioBanking.Common.Models;
using jalriLioBanking.Common.Models.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace fenmeLia.Process
{
    public partial class ProcessHelper
    {
        /// <summary>
        /// Static readonly fields are set once when the type initializes, so every part of the
        /// partial ProcessHelper class uses this same screen instance.
        /// </summary>
        public static readonly LoadingScreen LoadingScreen = LoadingScreen.Instance;
        public static readonly NotificationScreen NotificationScreen = NotificationScreen.Instance;

        /// <summary>
        /// Returns one model per row of a three-part query over the inclusive date range. Both
        /// dates are cut to their date part before they are compared. The bank codes are filtered
        /// to integers, and the branch comes from AppSettings.FirmInfo.
        /// </summary>
        internal static List<PayableFicheModel> GetPayableFiches(DateTime startDate, DateTime endDate, string bankCode)
        {
            List<PayableFicheModel> payableFicheList = new List<PayableFicheModel>();
            try
            {
                // The firm number and branch are pasted into the text. TOP(1) with no ORDER BY
                // picks the process id of one matching session row, and every NETSESSION row that
                // carries that id then gets the value DBO.NETPROCESSID() returns.
                string updateQuery = string.Format(@"UPDATE DORLEVEL..NETSESSION SET V$PROCESSID = DBO.NETPROCESSID()WHERE V$PROCESSID = (SELECT TOP(1) V$PROCESSID FROM DORLEVEL..NETSESSION WHERE V$ISLETME_KODU = {0} AND V$SUBE_KODU = {1})", AppSettings.FirmInfo.FirmNumber, AppSettings.FirmInfo.Branch);

                // Keeps only comma-separated entries that parse as integers, so the list pasted
                // into the three IN (...) clauses holds digits and commas only. Example: " 67,
                // x,12" gives "67,12". If nothing survives, the result is empty and the query
                // becomes IN (), which SQL Server rejects. The catch below then logs that and
                // passes it on.
                string bankCodeList = string.Join(",", (bankCode ?? string.Empty).Split(',').Select(code => code.Trim()).Where(code => { int number; return int.TryParse(code, out number); }));

                // Three SELECTs are joined by UNION and tagged TYPE 1, 2 and 3. TYPE 1 takes
                // ISLEMTIPI 0 with HARTURU 2 and gets its receiver name from CASABIT. TYPE 2 takes
                // ISLEMTIPI 1, and TYPE 3 takes ISLEMTIPI 2 or 12; both are limited to the firm's
                // branch and give an empty ALICI_UNVAN. Every part keeps only HESAPTIPI 0,
                // DOVIZTIPI 0 and DURUM 1, and the debit side depends on TERSKAYIT. The inner
                // joins drop rows that have no CASABIT or TCMBANASABIT match. UNION also removes
                // identical rows. Placeholders 0, 4 and 8 are the bank list, 3 and 7 are the
                // branch, and the rest are the dates.
                string sqlCommand = string.Format(
                    //DorlevelBanka Hesabı Karttından Yurtiçi Banka Hesaplarına Yapılan Çıkışlar (Banka Hesapları Arası Havale EFT Kayıtları)
                    @"SELECT 1 AS TYPE, ISLEMTIPI, REFERANSNO,
                        L.BNKOPTARIH ISLEM_TARIHI, L.EFFEKTIFTARIH EFEKTIF_TARIHI, 
                        L.NETHESKODU KAYNAK_BANKAKODU, S.TCMBBANKAKODU KAYNAK_TCMBBANKAKODU, S.TCMBSUBEKODU KAYNAK_TCMBSUBEKODU, S.BANKAHESNO KAYNAK_HESAPNO,  S.IBANNO KAYNAK_IBANNO, S.TCMBBANKAADI KAYNAK_TCMBBANKAADI, 
                        L.KARSIHESKOD HEDEF_BANKAKODU, --Bu tip hareketlerde cari koduna karşılık gelmektedir
                        L.KARSIBANKAKODU HEDEF_TCMBBANKAKODU, L.KARSISUBEKODU HEDEF_TCMBSUBEKODU, L.KARSIBANKAHESNO HEDEF_HESAPNO, L.KARSIIBANNO HEDEF_IBANNO, 
                        L.DOVIZTIPI,(CASE WHEN L.DOVIZTIPI= 0 THEN 'TL' ELSE K1.ISIM END) DOVIZ_ISMI, L.DOVIZTUTAR, L.TUTAR, 
                        (CASE WHEN L.KARSIDOVIZTIPI = 0 THEN 'TL' ELSE K2.ISIM END) KARSIDOVIZ_ISMI,L.KARSIDOVIZTIPI, L.KARSIDOVIZTUTAR, --Karşı hesabın döviz tipi kaynak hesaptan farklı ise bu alana bakmak gerekecektir
                        L.ACIKLAMA, L.PROJEKODU, L.PLASIYERKODU, L.MUHREFKOD, 
                        S.ACIKLAMA KAYNAK_HESAP_ACIKLAMA, C.CARI_ISIM ALICI_UNVAN, TC.BANKAADI 
                        FROM BNKHESTRA H 
                        INNER JOIN BNKHESSABITOTR S ON S.NETHESKODU=H.NETHESKODU 
                        INNER JOIN BNKLOGTRA L ON L.ENTEGREFKEY=H.ENTEGREFKEY AND L.NETHESKODU=H.NETHESKODU 
                        LEFT OUTER JOIN DORLEVEL..KUR K1 ON L.DOVIZTIPI = K1.SIRA 
                        LEFT OUTER JOIN DORLEVEL..KUR K2 ON L.KARSIDOVIZTIPI = K2.SIRA 
                        INNER JOIN CASABIT C ON L.KARSIHESKOD=C.CARI_KOD 
                        INNER JOIN TCMBANASABIT TC ON L.KARSIBANKAKODU=TC.BANKAKODU 
                        WHERE (S.HESAPTIPI=0) --OR S.HESAPTIPI=14 OR S.HESAPTIPI=1 OR S.HESAPTIPI=7
                        AND ISLEMTIPI=0 AND ((TERSKAYIT<>'E' AND L.BA='A' ) OR ( TERSKAYIT='E' AND L.BA='B' )) AND HARTURU=2 
                        --AND L.NETHESKODU='VDSZ1'                                                         --Para çıkışının olduğu Dorlevel Banka Kodu
                        AND CAST(S.TCMBBANKAKODU AS INT) IN ({0})                                                       --YapıKredi için eklenen kısıt
                        AND L.BNKOPTARIH >= '{1}' AND L.BNKOPTARIH <= '{2}'                               --Tarih aralığı için eklenen kısıt
                        AND L.DOVIZTIPI = 0
                        AND L.DURUM = 1
                        UNION 
                        --Vadesiz Banka Hesaplarından Diğer Banka Hesaplarına Yapılan Çıkışlar (Banka Hesapları Arası Havale EFT Kaydı)
                        SELECT 2 AS TYPE, ISLEMTIPI, REFERANSNO,
                        L.BNKOPTARIH ISLEM_TARIHI, L.EFFEKTIFTARIH EFEKTIF_TARIHI,
                        L.NETHESKODU KAYNAK_BANKAKODU, S.TCMBBANKAKODU KAYNAK_TCMBBANKAKODU, S.TCMBSUBEKODU KAYNAK_TCMBSUBEKODU, S.BANKAHESNO KAYNAK_HESAPNO,  S.IBANNO KAYNAK_IBANNO,  S.TCMBBANKAADI KAYNAK_TCMBBANKAADI,
                        L.KARSIHESKOD HEDEF_BANKAKODU, --Bu tip hareketlerde banka koduna karşılık gelmektedir
                        L.KARSIBANKAKODU HEDEF_TCMBBANKAKODU, L.KARSISUBEKODU HEDEF_TCMBSUBEKODU, L.KARSIBANKAHESNO HEDEF_HESAPNO, L.KARSIIBANNO HEDEF_IBANNO,
                        L.DOVIZTIPI,(CASE WHEN L.DOVIZTIPI= 0 THEN 'TL' ELSE K1.ISIM END) DOVIZ_ISMI, L.DOVIZTUTAR, L.TUTAR,
                        (CASE WHEN L.KARSIDOVIZTIPI = 0 THEN 'TL' ELSE K2.ISIM END) KARSIDOVIZ_ISMI,
                        L.KARSIDOVIZTIPI, L.KARSIDOVIZTUTAR, --Karşı hesabın döviz tipi kaynak hesaptan farklı ise bu alana bakmak gerekecektir
                        L.ACIKLAMA, L.PROJEKODU, L.PLASIYERKODU, L.MUHREFKOD,
                        S.ACIKLAMA KAYNAK_HESAP_ACIKLAMA, '' ALICI_UNVAN, TC.BANKAADI 
                        FROM BNKLOGTRA L 
                        INNER JOIN BNKHESSABITOTR S ON S.NETHESKODU=L.NETHESKODU 
                        INNER JOIN TCMBANASABIT TC ON L.KARSIBANKAKODU=TC.BANKAKODU 
                        LEFT OUTER JOIN DORLEVEL..KUR K1 ON L.DOVIZTIPI = K1.SIRA 
                        LEFT OUTER JOIN DORLEVEL..KUR K2 ON L.KARSIDOVIZTIPI = K2.SIRA 
                        WHERE  ((L.SUBE_KODU = {3}) 
                        AND (ISLEMTIPI=1) 
                        AND (S.HESAPTIPI=0) 
                        AND ((TERSKAYIT<>'E' AND BA='A' ) OR ( TERSKAYIT='E' AND BA='B' ))) 
                        --AND L.NETHESKODU='VDSZ1'                                                         --Para çıkışının olduğu Dorlevel Banka Kodu
                        AND CAST(S.TCMBBANKAKODU AS INT) IN ({4})                                   --YapıKredi için eklenen kısıt
                        AND L.BNKOPTARIH >= '{5}' AND L.BNKOPTARIH <= '{6}'                               --Tarih aralığı için eklenen kısıt
                        AND L.DOVIZTIPI=0                                                                  --TL kayıtların gelmesi için eklenen kısıt
                        AND L.DURUM = 1
                        UNION 
                        --Vadesiz Banka Hesaplarından Aynı Bankanın Diğer Hesaplarına Yapılan Çıkışlar (Banka Hesapları Arası Virman)
                        SELECT 3 AS TYPE, ISLEMTIPI, REFERANSNO,
                        L.BNKOPTARIH ISLEM_TARIHI, L.EFFEKTIFTARIH EFEKTIF_TARIHI,
                        L.NETHESKODU KAYNAK_BANKAKODU, S.TCMBBANKAKODU KAYNAK_TCMBBANKAKODU, S.TCMBSUBEKODU KAYNAK_TCMBSUBEKODU, S.BANKAHESNO KAYNAK_HESAPNO,  S.IBANNO KAYNAK_IBANNO, S.TCMBBANKAADI KAYNAK_TCMBBANKAADI,
                        L.KARSIHESKOD HEDEF_BANKAKODU, --Bu tip hareketlerde banka koduna karşılık gelmektedir
                        L.KARSIBANKAKODU HEDEF_TCMBBANKAKODU, L.KARSISUBEKODU HEDEF_TCMBSUBEKODU, L.KARSIBANKAHESNO HEDEF_HESAPNO, L.KARSIIBANNO HEDEF_IBANNO,
                        L.DOVIZTIPI,(CASE WHEN L.DOVIZTIPI= 0 THEN 'TL' ELSE K1.ISIM END) DOVIZ_ISMI, L.DOVIZTUTAR, L.TUTAR,(CASE WHEN L.KARSIDOVIZTIPI = 0 THEN 'TL' ELSE K2.ISIM END) KARSIDOVIZ_ISMI,
                        L.KARSIDOVIZTIPI, L.KARSIDOVIZTUTAR, --Karşı hesabın döviz tipi kaynak hesaptan farklı ise bu alana bakmak gerekecektir
                        L.ACIKLAMA, L.PROJEKODU, L.PLASIYERKODU, L.MUHREFKOD,
                        S.ACIKLAMA KAYNAK_HESAP_ACIKLAMA, '' ALICI_UNVAN, TC.BANKAADI 
                        FROM BNKLOGTRA L 
                        INNER JOIN BNKHESSABITOTR S ON S.NETHESKODU=L.NETHESKODU 
                        INNER JOIN TCMBANASABIT TC ON L.KARSIBANKAKODU=TC.BANKAKODU 
                        LEFT OUTER JOIN DORLEVEL..KUR K1 ON L.DOVIZTIPI = K1.SIRA 
                        LEFT OUTER JOIN DORLEVEL..KUR K2 ON L.KARSIDOVIZTIPI = K2.SIRA 
                        WHERE  ((L.SUBE_KODU = {7}) 
                        AND (ISLEMTIPI=2 OR ISLEMTIPI=12 ) 
                        AND (S.HESAPTIPI=0) 
                        AND ((TERSKAYIT<>'E' AND BA='A' ) OR ( TERSKAYIT='E' AND BA='B' ))) 
                        --AND L.NETHESKODU='VDSZ1'                                                         --Para çıkışının olduğu Dorlevel Banka Kodu
                        AND CAST(S.TCMBBANKAKODU AS INT) IN ({8})                                                      --YapıKredi için eklenen kısıt
                        AND L.BNKOPTARIH >= '{9}' AND L.BNKOPTARIH <= '{10}'                              --Tarih aralığı için eklenen kısıt
                        AND L.DOVIZTIPI=0
                        AND L.DURUM=1",bankCodeList, startDate.Date.ToString("yyyy-MM-dd"), endDate.Date.ToString("yyyy-MM-dd"), AppSettings.FirmInfo.Branch, bankCodeList, startDate.Date.ToString("yyyy-MM-dd"), endDate.Date.ToString("yyyy-MM-dd"), AppSettings.FirmInfo.Branch, bankCodeList, startDate.Date.ToString("yyyy-MM-dd"), endDate.Date.ToString("yyyy-MM-dd"));

                using (SqlConnection dbConnection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    // A newly created SqlConnection starts closed, so Open always runs here.
                    if (dbConnection.State != ConnectionState.Open)
                        dbConnection.Open();

                    using (SqlCommand sqlCommand2 = new SqlCommand(updateQuery, dbConnection))
                    {
                        // The UPDATE finishes before the select starts. The select runs even if
                        // the UPDATE changed zero rows.
                        int price = sqlCommand2.ExecuteNonQuery();
                    }

                    using (SqlCommand selectCommand = new SqlCommand(sqlCommand, dbConnection))
                    {
                        // The reader is disposed before the connection, which the enclosing using
                        // blocks guarantee.
                        using (SqlDataReader reader = selectCommand.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // ISLEMTIPI "0" or "1" counts as Havale/EFT and any other value as
                                // Virman, so TYPE 3 rows become Virman. Only TYPE 1 uses
                                // ALICI_UNVAN as the receiver title; the other types reuse the
                                // source account description. For Havale/EFT, HEDEF_IBANNO passes
                                // through GetIbanNoListForPayment and the results are joined with
                                // commas. Currency is fixed to "TL" because the query keeps only
                                // DOVIZTIPI 0. A NULL TUTAR becomes "", which Convert.ToDecimal
                                // rejects, so the catch below handles it. FicheDate holds the
                                // column's ToString text in the current culture.
                                payableFicheList.Add(new PayableFicheModel()
                                {
                                    /// Gönderici Açıklaması
                                    Bank = reader["KAYNAK_TCMBBANKAADI"].ToString(),
                                    BankCode = reader["KAYNAK_TCMBBANKAKODU"].ToString(),
                                    TransactionType = reader["ISLEMTIPI"].ToString() == "1" || reader["ISLEMTIPI"].ToString() == "0" ? "Havale/EFT" : "Virman",

                                    /// Gönderici Çıkış Hesap Açıklaması
                                    SenderIban = reader["KAYNAK_IBANNO"].ToString(),
                                    BankAccountName = reader["KAYNAK_HESAP_ACIKLAMA"].ToString(),

                                    /// Alıcı açıklaması
                                    ReceiverTitle = reader["TYPE"].ToString() == "1" ? reader["ALICI_UNVAN"].ToString() : reader["KAYNAK_HESAP_ACIKLAMA"].ToString(),
                                    ReceiverBankCode = reader["BANKAADI"].ToString(),
                                    ReceiverIban = reader["ISLEMTIPI"].ToString() == "1" || reader["ISLEMTIPI"].ToString() == "0" ?
                                        string.Join(",", GetIbanNoListForPayment(reader["HEDEF_IBANNO"].ToString())) : reader["HEDEF_IBANNO"].ToString(),

                                    /// Tutar ve Döviz Tipi Açıklaması
                                    Amount = Convert.ToDecimal(reader["TUTAR"].ToString()),
                                    Currency = "TL",

                                    ///Açıklama
                                    Description = reader["ACIKLAMA"].ToString(),

                                    /// Fiş Üzerinde Referans No kayıtlı
                                    FicheNo = reader["REFERANSNO"].ToString(),
                                    FicheDate = reader["ISLEM_TARIHI"].ToString(),
                                    FicheType = Convert.ToInt32(reader["TYPE"].ToString())
                                });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, in the connection, the update, the select or the mapping of a row,
                // is logged and passed on, so that callers never take a partial list for the
                // whole one.
                Log.Write("Exception: " + ex.Message + " - " + ex.StackTrace, LogStatus.ERROR, "GetPayableFiches");
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }

            // This line is reached only when every step succeeded. It returns an empty list when
            // no rows match.
            return payableFicheList;
        }

        /// <summary>
        /// Returns the IBANNO values linked to the given CARI_KOD, serialized as a JSON array
        /// string. On any exception it logs and still returns whatever it had read by then, which
        /// is "[]" if the failure came before the first row.
        /// </summary>
        public static string GetIbansFromCustomerCard(string netHesCode)
        {
            // NOLOCK reads take no shared locks, so rows from uncommitted transactions can appear
            // in the result.
            string query = @"SELECT bankaSabit.IBANNO AS IBANNO FROM TBLCASABIT sabit WITH(NOLOCK) INNER JOIN TBLCABNKSABIT bankaSabit WITH(NOLOCK) ON sabit.CARI_KOD = bankaSabit.CARIKODU WHERE sabit.CARI_KOD=@code";

            List<string> ibanList = new List<string>();

            try
            {
                using (SqlConnection connection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (connection.State != ConnectionState.Open)
                        connection.Open();

                    using (SqlCommand command = new SqlCommand(query, connection))
                    {
                        // The code is sent as a command parameter, not pasted into the SQL text.
                        command.Parameters.AddWithValue("code", netHesCode);

                        SqlDataReader reader = command.ExecuteReader();
                        while (reader.Read())
                        {
                            // Duplicate IBANs are kept, and a NULL IBANNO becomes an empty string.
                            ibanList.Add(reader["IBANNO"].ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("Exception: " + ex.Message + " - " + ex.StackTrace, LogStatus.ERROR, "GetIbansFromCustomerCard");
            }

            // For example, two rows with values A and B produce ["A","B"].
            return JsonConvert.SerializeObject(ibanList);
        }

        /// <summary>
        /// Sets DURUM on every TBLBNKLOGTRA row whose REFERANSNO matches. It returns true whenever
        /// the command runs without an exception, even if no row matched, because the affected-row
        /// count is not checked.
        /// </summary>
        public static bool UpdateFicheStatus(string ficheNo, int status)
        {
            string query = @"UPDATE TBLBNKLOGTRA SET DURUM = @status WHERE REFERANSNO = @ficheNo";

            try
            {
                using (SqlConnection con = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (con.State != ConnectionState.Open)
                        con.Open();

                    using (SqlCommand command = new SqlCommand(query, con))
                    {
                        command.Parameters.AddWithValue("ficheNo", ficheNo);
                        command.Parameters.AddWithValue("status", status);

                        command.ExecuteNonQuery();
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Log.Write("Exception: " + ex.Message + " - " + ex.StackTrace, LogStatus.ERROR, "UpdateFicheStatus");

                // Any failure, whether connecting or updating, is logged and reported only as
                // false.
                return false;
            }
        }
    }
}
