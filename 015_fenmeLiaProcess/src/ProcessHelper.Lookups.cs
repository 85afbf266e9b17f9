/*
 * Provides value pickers and small database lookups for the rest of the process code, all as
 * static members of the partial ProcessHelper class. The picker methods fill a DorlevelNetLookUp
 * with columns, a caption, a view and an optional filter, hand it to
 * AppHelper.Instance().OpenLookUp, and return the result_Data member of the JSON string that call
 * gives back. The remaining methods each open their own SqlConnection from
 * AppSettings.DbInfo.Connection and read at most one value or row. They read branch parameter
 * flags, convert currency numbers between the SIRA and NETSISSIRA columns of DORLEVEL..KUR, and
 * load bank account, card and current account details. Shared state is limited to AppSettings (the
 * connection string and FirmInfo.Branch) and the AppHelper instance, and no call order is required
 * between the methods.
 */
using jalriLioBanking.Common;
using jalriLioBanking.Common.Models.Enums;
using fenmeLia.LogoApp;
using fenmeLia.Models;
using fenmeLia.Settings;
using Newtonsoft.Json.Linq;
using System;
using System.Data.SqlClient;

namespace fenmeLia.Process
{
    public partial class ProcessHelper
    {
        /// <summary>
        /// Opens the bank account picker and returns the chosen account code. The candidate list is
        /// filtered relative to netHesCode according to voucherType, and both input values end up
        /// inside quoted literals of the where clause.
        /// </summary>
        public static string GetErpBankCodeFromLookUp(string netHesCode, int voucherType)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info);

            // The TCMB bank code of the given account is fetched first because both filters below
            // compare against it.
            var tcmbBankKodu = GetTcmbBankaKodu(netHesCode);
            // Single quotes are doubled so that each value stays inside its quoted SQL literal. A
            // null stays null, and interpolating null writes an empty literal ''.
            var safeNetHesCode = netHesCode?.Replace("'", "''");
            var safeTcmbBankKodu = tcmbBankKodu?.Replace("'", "''");

            // Five columns of BNKHESSABITOTRALL are shown. Every lookup in this file sets
            // ReturnIndex to 1.
            var lookUp = new LogoApp.Models.DorlevelNetLookUp();
            lookUp.LookUpFields.Add(new LogoApp.Models.DorlevelLookUpFields
            {
                FieldCaption = "Banka Hesap Kodu",
                FieldName = "NETHESKODU",
                FieldType = 1
            });
            lookUp.LookUpFields.Add(new LogoApp.Models.DorlevelLookUpFields
            {
                FieldCaption = "Aciklama",
                FieldName = "ACIKLAMA",
                FieldType = 1
            });
            lookUp.LookUpFields.Add(new LogoApp.Models.DorlevelLookUpFields
            {
                FieldCaption = "Banka Kodu",
                FieldName = "NETBANKAKODU",
                FieldType = 1
            });
            lookUp.LookUpFields.Add(new LogoApp.Models.DorlevelLookUpFields
            {
                FieldCaption = "Banka İsmi",
                FieldName = "NETBANKAISMI",
                FieldType = 1
            });
            lookUp.LookUpFields.Add(new LogoApp.Models.DorlevelLookUpFields
            {
                FieldCaption = "Iban No",
                FieldName = "IBANNO",
                FieldType = 1
            });
            lookUp.LookUpCation = "Banka Hesaplari Rehber";
            lookUp.ReturnIndex = 1;
            lookUp.ViewName = "BNKHESSABITOTRALL";
            // Type 1 lists accounts of types 0, 14 and 7 at other banks, whose TCMBBANKAKODU
            // differs. Type 2 lists the other accounts at the same bank, with the same
            // TCMBBANKAKODU but a different NETHESKODU. Both types drop rows whose KILIT is 'E'.
            // For example, if account A has bank code X, type 1 shows accounts whose bank code is
            // not X, and type 2 shows accounts at X other than A. Any other voucherType assigns no
            // WhereClause here.
            if (voucherType == 1)
                lookUp.WhereClause = $"(((HESAPTIPI=0 OR HESAPTIPI=14 OR HESAPTIPI=7) AND TCMBBANKAKODU<>'{safeTcmbBankKodu}') AND (BNKHESSABITOTRALL.KILIT <> 'E'))";
            if (voucherType == 2)
                lookUp.WhereClause = $"(((HESAPTIPI=0 OR HESAPTIPI=14 OR HESAPTIPI=7) AND NETHESKODU<>'{safeNetHesCode}' AND TCMBBANKAKODU='{safeTcmbBankKodu}') AND (BNKHESSABITOTRALL.KILIT <> 'E'))";

            // OpenLookUp returns JSON text, and result_Data is read from it through dynamic
            // binding and converted to the string return type.
            var resultStr = AppHelper.Instance().OpenLookUp(lookUp);

            dynamic obj = JObject.Parse(resultStr);
            return obj.result_Data;
        }

        /// <summary>
        /// Opens the project picker over the PROJE view, limited to rows with TUR='M', and returns
        /// the selected project code.
        /// </summary>
        public static string GetProjectCodeFromLookUp()
        {
            Log.Write("Method çağrıldı.", LogStatus.Info);

            var lookUp = new LogoApp.Models.DorlevelNetLookUp();
            lookUp.LookUpFields.Add(new LogoApp.Models.DorlevelLookUpFields
            {
                FieldCaption = "Proje Kodu",
                FieldName = "PROJE_KODU",
                FieldType = 1
            });
            lookUp.LookUpFields.Add(new LogoApp.Models.DorlevelLookUpFields
            {
                FieldCaption = "Aciklama",
                FieldName = "PROJE_ACIKLAMA",
                FieldType = 1
            });
            lookUp.LookUpCation = "Proje Kodlari";
            lookUp.ReturnIndex = 1;
            lookUp.ViewName = "PROJE";
            lookUp.WhereClause = "TUR='M'";

            var resultStr = AppHelper.Instance().OpenLookUp(lookUp);

            dynamic obj = JObject.Parse(resultStr);
            return obj.result_Data;
        }

        /// <summary>
        /// Opens the accounting reference picker over the MUHAREF view and returns the chosen
        /// GRUP_KOD value.
        /// </summary>
        public static string GetMuhRefCodeFromLookUp()
        {
            Log.Write("Method çağrıldı.", LogStatus.Info);

            var lookUp = new LogoApp.Models.DorlevelNetLookUp();
            lookUp.LookUpFields.Add(new LogoApp.Models.DorlevelLookUpFields
            {
                FieldCaption = "Muhasebe Ref. Kodu",
                FieldName = "GRUP_KOD",
                FieldType = 1
            });
            lookUp.LookUpFields.Add(new LogoApp.Models.DorlevelLookUpFields
            {
                FieldCaption = "Isim",
                FieldName = "GRUP_ISIM ",
                FieldType = 1
            });
            lookUp.LookUpCation = "Muhasebe Referans Kodlari";
            lookUp.ReturnIndex = 1;
            lookUp.ViewName = "MUHAREF";
            // Both the shared rows stored under branch -1 and the rows of the firm's configured
            // branch qualify.
            lookUp.WhereClause = $"SUBE_KODU=-1 OR SUBE_KODU={AppSettings.FirmInfo.Branch}";
            var resultStr = AppHelper.Instance().OpenLookUp(lookUp);

            dynamic obj = JObject.Parse(resultStr);
            return obj.result_Data;
        }

        /// <summary>
        /// Opens the plasiyer picker over CARIPLASIYER. No WhereClause is assigned, so this method
        /// adds no filter.
        /// </summary>
        public static string GetPlasiyerCodeFromLookUp()
        {
            Log.Write("Method çağrıldı.", LogStatus.Info);

            var lookUp = new LogoApp.Models.DorlevelNetLookUp();
            lookUp.LookUpFields.Add(new LogoApp.Models.DorlevelLookUpFields
            {
                FieldCaption = "Plasiyer Kodu",
                FieldName = "PLASIYER_KODU",
                FieldType = 1
            });
            lookUp.LookUpFields.Add(new LogoApp.Models.DorlevelLookUpFields
            {
                FieldCaption = "Aciklama",
                FieldName = "PLASIYER_ACIKLAMA",
                FieldType = 1
            });
            lookUp.LookUpCation = "Plasiyer Kodlari";
            lookUp.ReturnIndex = 1;
            lookUp.ViewName = "CARIPLASIYER";

            var resultStr = AppHelper.Instance().OpenLookUp(lookUp);

            dynamic obj = JObject.Parse(resultStr);
            return obj.result_Data;
        }

        /// <summary>
        /// Opens the credit card picker over KRTMAS and returns the chosen card code, with no
        /// WhereClause assigned.
        /// </summary>
        public static string GetCreditCardNoFromLookUp()
        {
            Log.Write("Method çağrıldı.", LogStatus.Info);

            var lookUp = new LogoApp.Models.DorlevelNetLookUp();
            lookUp.LookUpFields.Add(new LogoApp.Models.DorlevelLookUpFields
            {
                FieldCaption = "Kart Kodu",
                FieldName = "KRTKODU",
                FieldType = 1
            });
            lookUp.LookUpFields.Add(new LogoApp.Models.DorlevelLookUpFields
            {
                FieldCaption = "Aciklama",
                FieldName = "ACIKLAMA",
                FieldType = 1
            });
            lookUp.LookUpFields.Add(new LogoApp.Models.DorlevelLookUpFields
            {
                FieldCaption = "Banka Kodu",
                FieldName = "NETBANKAKODU",
                FieldType = 1
            });
            lookUp.LookUpCation = "Kredi Karti Rehber";
            lookUp.ReturnIndex = 1;
            lookUp.ViewName = "KRTMAS";

            var resultStr = AppHelper.Instance().OpenLookUp(lookUp);

            dynamic obj = JObject.Parse(resultStr);
            return obj.result_Data;
        }

        /// <summary>
        /// Opens the safe deposit picker over KASAMAS, restricted to the currency types passed in.
        /// </summary>
        public static string GetSafeDepositCodeFromLookUp(string dovizTipi)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info);

            var lookUp = new LogoApp.Models.DorlevelNetLookUp();
            lookUp.LookUpFields.Add(new LogoApp.Models.DorlevelLookUpFields
            {
                FieldCaption = "Kasa Kodu",
                FieldName = "KSMAS_KOD",
                FieldType = 1
            });
            lookUp.LookUpFields.Add(new LogoApp.Models.DorlevelLookUpFields
            {
                FieldCaption = "Kasa Adı",
                FieldName = "KSMAS_NAME",
                FieldType = 1
            });
            lookUp.LookUpCation = "Kasa Kodu Rehber";
            lookUp.ReturnIndex = 1;
            // dovizTipi is inserted verbatim between the parentheses, so the caller supplies the
            // IN list itself. For example, "0,1" produces DOVIZTIPI IN (0,1).
            lookUp.WhereClause = $"DOVIZTIPI IN ({dovizTipi})";
            lookUp.ViewName = "KASAMAS";

            var resultStr = AppHelper.Instance().OpenLookUp(lookUp);

            dynamic obj = JObject.Parse(resultStr);
            return obj.result_Data;
        }

        /// <summary>
        /// Returns true only when the YEDEK11 parameter for the firm's branch is "E".
        /// </summary>
        internal static bool IsOpenProjectApp()
        {
            Log.Write("Method çağrıldı.", LogStatus.Info);

            // The filter can match both the branch -1 row and the firm's branch row; the ORDER BY
            // makes TOP 1 read the firm's branch row when it exists.
            var sqlCommand = $"SELECT TOP 1 YEDEK11 FROM TBLPARAM WHERE SUBE_KODU=-1 OR SUBE_KODU={AppSettings.FirmInfo.Branch} ORDER BY CASE WHEN SUBE_KODU=-1 THEN 1 ELSE 0 END";
            var yedek11 = string.Empty;
            // Each query opens and disposes its own connection, so these helpers keep no
            // connection between calls.
            using (var connection = new SqlConnection(AppSettings.DbInfo.Connection))
            {
                if (connection.State != System.Data.ConnectionState.Open)
                    connection.Open();

                using (SqlCommand cmd = new SqlCommand(sqlCommand, connection))
                {
                    SqlDataReader rdr = cmd.ExecuteReader();

                    // TOP 1 means this loop runs at most once, and when no row matches yedek11
                    // keeps its empty default.
                    while (rdr.Read())
                    {
                        yedek11 = rdr["YEDEK11"].ToString();
                    }
                }
            }
            // The comparison is exact and case-sensitive. A NULL column becomes "" through
            // ToString, and values such as "e" or "E " also yield false.
            return !string.IsNullOrEmpty(yedek11) && yedek11 == "E";
        }

        /// <summary>
        /// Returns true only when the REF flag of the accounting parameters is "E". The parameters
        /// are joined to the branch table on ISLETME_KODU.
        /// </summary>
        internal static bool IsOpenMuhRefApp()
        {
            Log.Write("Method çağrıldı.", LogStatus.Info);

            // This query has no ORDER BY. When rows for branch -1 and for the firm's branch both
            // match, TOP 1 takes whichever row the server returns first.
            var sqlCommand = $"SELECT TOP 1 MUH.REF FROM TBLMUHAPRM AS MUH INNER JOIN TBLSUBELER AS SUBE ON MUH.ISLETME_KODU = SUBE.ISLETME_KODU WHERE SUBE.SUBE_KODU=-1 OR SUBE.SUBE_KODU={AppSettings.FirmInfo.Branch}";
            var muhRef = string.Empty;
            using (var connection = new SqlConnection(AppSettings.DbInfo.Connection))
            {
                if (connection.State != System.Data.ConnectionState.Open)
                    connection.Open();

                using (SqlCommand cmd = new SqlCommand(sqlCommand, connection))
                {
                    SqlDataReader rdr = cmd.ExecuteReader();

                    while (rdr.Read())
                    {
                        muhRef = rdr["REF"].ToString();
                    }
                }
            }
            return !string.IsNullOrEmpty(muhRef) && muhRef == "E";
        }

        /// <summary>
        /// Applies the same branch-preferring read as IsOpenProjectApp, this time to the
        /// PLASIYER_VAR flag.
        /// </summary>
        internal static bool IsOpenPlasiyerApp()
        {
            Log.Write("Method çağrıldı.", LogStatus.Info);

            var sqlCommand = $"SELECT TOP 1 PLASIYER_VAR FROM TBLPARAM WHERE SUBE_KODU=-1 OR SUBE_KODU={AppSettings.FirmInfo.Branch} ORDER BY CASE WHEN SUBE_KODU=-1 THEN 1 ELSE 0 END";
            var plasiyerVar = string.Empty;
            using (var connection = new SqlConnection(AppSettings.DbInfo.Connection))
            {
                if (connection.State != System.Data.ConnectionState.Open)
                    connection.Open();

                using (SqlCommand cmd = new SqlCommand(sqlCommand, connection))
                {
                    SqlDataReader rdr = cmd.ExecuteReader();

                    while (rdr.Read())
                    {
                        plasiyerVar = rdr["PLASIYER_VAR"].ToString();
                    }
                }
            }
            return !string.IsNullOrEmpty(plasiyerVar) && plasiyerVar == "E";
        }

        /// <summary>
        /// Maps a NETSISSIRA value to its SIRA in DORLEVEL..KUR, the opposite direction of
        /// GetCurrencyNumberFromDorlevelNumber. It returns 0 when no row matches.
        /// </summary>
        internal static int GetDorlevelCurrencyNumber(int currency)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info);

            // If several KUR rows share a NETSISSIRA, TOP 1 without ORDER BY returns one of them.
            var sqlCommand = $"SELECT TOP 1 SIRA FROM DORLEVEL..KUR WHERE NETSISSIRA={currency}";
            var sira = 0;
            using (var connection = new SqlConnection(AppSettings.DbInfo.Connection))
            {
                if (connection.State != System.Data.ConnectionState.Open)
                    connection.Open();

                using (SqlCommand cmd = new SqlCommand(sqlCommand, connection))
                {
                    SqlDataReader rdr = cmd.ExecuteReader();

                    while (rdr.Read())
                    {
                        // A NULL SIRA becomes an empty string, which Convert.ToInt32 rejects with
                        // a FormatException. That exception reaches the caller, because nothing in
                        // this method catches it.
                        sira = Convert.ToInt32(rdr["SIRA"].ToString());
                    }
                }
            }
            return sira;
        }

        /// <summary>
        /// Net kodu verilen döviz tipi numarasından para birim adı bulunuyor.
        /// </summary>
        internal static string GetDorlevelCurrencyName(int currency)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info);

            // The argument is matched against SIRA, so it must be a Dorlevel number, such as the
            // result of GetDorlevelCurrencyNumber. The method returns "" when no row matches.
            var sqlCommand = $"SELECT TOP 1 ISIM FROM DORLEVEL..KUR WHERE SIRA={currency}";
            var currencyName = "";
            using (var connection = new SqlConnection(AppSettings.DbInfo.Connection))
            {
                if (connection.State != System.Data.ConnectionState.Open)
                    connection.Open();

                using (SqlCommand cmd = new SqlCommand(sqlCommand, connection))
                {
                    SqlDataReader rdr = cmd.ExecuteReader();

                    while (rdr.Read())
                    {
                        currencyName = rdr["ISIM"].ToString();
                    }
                }
            }
            return currencyName;
        }

        /// <summary>
        /// Converts a SIRA value into its NETSISSIRA and returns 0 when no row matches, the reverse
        /// of GetDorlevelCurrencyNumber. For example, with a KUR row of SIRA=3 and NETSISSIRA=1,
        /// GetDorlevelCurrencyNumber(1) returns 3 and this method returns 1 for 3.
        /// </summary>
        internal static int GetCurrencyNumberFromDorlevelNumber(int currency)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info);

            var sqlCommand = $"SELECT TOP 1 NETSISSIRA FROM DORLEVEL..KUR WHERE SIRA={currency}";
            var dorlevelSira = 0;
            using (var connection = new SqlConnection(AppSettings.DbInfo.Connection))
            {
                if (connection.State != System.Data.ConnectionState.Open)
                    connection.Open();

                using (SqlCommand cmd = new SqlCommand(sqlCommand, connection))
                {
                    SqlDataReader rdr = cmd.ExecuteReader();

                    while (rdr.Read())
                    {
                        dorlevelSira = Convert.ToInt32(rdr["NETSISSIRA"].ToString());
                    }
                }
            }
            return dorlevelSira;
        }

        /// <summary>
        /// Loads the IBAN, account number, currency type and description of the bank account whose
        /// NETHESKODU equals erpBankCode. Exceptions are logged and swallowed, and the model is
        /// returned as filled so far.
        /// </summary>
        public static BnkHesSabitDetail GetBnkHesSabitDetailFromBankCode(string erpBankCode)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info);

            var model = new BnkHesSabitDetail();
            try
            {
                var configComm = "SELECT TOP 1 IBANNO,BANKAHESNO,DOVIZTIPI, dbo.TRK(ACIKLAMA) AS Aciklama FROM TBLBNKHESSABIT WHERE NETHESKODU= @erpBankCode";

                using (var connection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (connection.State != System.Data.ConnectionState.Open)
                        connection.Open();

                    using (SqlCommand cmd = new SqlCommand(configComm, connection))
                    {
                        // A null code is sent as an empty string, so the parameter always carries
                        // a string value.
                        cmd.Parameters.AddWithValue("@erpBankCode", erpBankCode ?? string.Empty);
                        SqlDataReader rdr = cmd.ExecuteReader();

                        while (rdr.Read())
                        {
                            // The order of these assignments matters on failure. If DOVIZTIPI is
                            // NULL, Convert.ToInt32("") throws after IbanNo and BankaHesNo are
                            // set. The catch logs the error, and the caller gets those two fields
                            // filled while NetHesKodu and Aciklama stay unset.
                            model.IbanNo = rdr["IBANNO"].ToString();
                            model.BankaHesNo = rdr["BANKAHESNO"].ToString();
                            model.DovizTipi = Convert.ToInt32(rdr["DOVIZTIPI"].ToString());
                            // NetHesKodu is assigned only when a row is read. If no account
                            // matches, it keeps the model's default value.
                            model.NetHesKodu = erpBankCode;
                            model.Aciklama = rdr["Aciklama"].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Error);
            }
            return model;
        }

        /// <summary>
        /// Returns the currency type of the bank account linked to a card through
        /// KREDIKARTBANKAHES. The result is 0 when no row matches or when any error is caught and
        /// logged.
        /// </summary>
        public static int GetCreditCardDovizTipi(string cardNo)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info);

            var dovizTipi = 0;
            try
            {
                // The query has no TOP 1. If the join yields several rows, the loop keeps the
                // DOVIZTIPI of the last row read.
                var configComm = @"	SELECT hes.DOVIZTIPI
	                                FROM [dbo].[TBLKRTMASFIRMA] frm with(NOLOCK)
	                                join [TBLBNKHESSABIT] hes with(NOLOCK) on frm.KREDIKARTBANKAHES = hes.NETHESKODU
	                                where KRTKODU =@cardNo";

                using (var connection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (connection.State != System.Data.ConnectionState.Open)
                        connection.Open();

                    using (SqlCommand cmd = new SqlCommand(configComm, connection))
                    {
                        cmd.Parameters.AddWithValue("@cardNo", cardNo ?? string.Empty);
                        SqlDataReader rdr = cmd.ExecuteReader();

                        while (rdr.Read())
                        {
                            dovizTipi = Convert.ToInt32(rdr["DOVIZTIPI"].ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Error);
            }
            return dovizTipi;
        }
        /// <summary>
        /// Loads the DOVIZLIMI flag, currency type and name of the current account with the given
        /// CARI_KOD. Errors are logged and swallowed, and the model is returned as filled so far.
        /// </summary>
        internal static CariSabitDetail GetCariSabitDetailByCariCode(string erpCariCode)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info);

            var model = new CariSabitDetail();
            try
            {
                var configComm = "SELECT TOP 1 DOVIZ_TIPI, DOVIZLIMI, dbo.TRK(CARI_ISIM) AS CariIsim  FROM TBLCASABIT WHERE CARI_KOD= @erpCariCode";

                using (var connection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (connection.State != System.Data.ConnectionState.Open)
                        connection.Open();

                    using (SqlCommand cmd = new SqlCommand(configComm, connection))
                    {
                        cmd.Parameters.AddWithValue("@erpCariCode", erpCariCode ?? string.Empty);
                        SqlDataReader rdr = cmd.ExecuteReader();

                        while (rdr.Read())
                        {
                            // DovizliMi is assigned before the integer conversion. A NULL
                            // DOVIZ_TIPI therefore leaves DovizliMi set and CariIsim unset once
                            // the exception is caught.
                            model.DovizliMi = rdr["DOVIZLIMI"].ToString();
                            model.DovizTipi = Convert.ToInt32(rdr["DOVIZ_TIPI"].ToString());
                            model.CariIsim = rdr["CariIsim"].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Error);
            }
            return model;
        }
    }
}
