/*
 * Posts cheque/note and cash vouchers for bank transactions into the ERP and supplies the reads
 * and lookups they rely on. CekSenetFisiOlustur and KasaFisiOlustur each open a company session on
 * a kernel object with a trusted key. Each fills a voucher object from the
 * DorlevelAccountSummaryData item, posts it, then links the ERP document back to the item's
 * UniqueId and releases every COM object in finally. Both return an empty string on success and
 * the exception message on failure, so callers test the result for emptiness. The SQL helpers open
 * their own connection from AppSettings.DbInfo.Connection, and the lookup helpers return the
 * result_Data field of a lookup dialog's JSON reply.
 */
using jalriLioBanking.Common;
using jalriLioBanking.Common.ExternalTables;
using jalriLioBanking.Common.Models.Enums;
using jalriLioBanking.Common.Utility;
using fenmeLia.LogoApp;
using fenmeLia.Models;
using fenmeLia.Settings;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.InteropServices;
using fenmeLia.LogoApp.Models;

namespace fenmeLia.Process
{
    public partial class ProcessHelper
    {
        /// <summary>
        /// Builds the description text for a transfer from the cached BnkHesSabits and CariSabits
        /// lists, starting with a type prefix. For example, tbBankaHvl with DekontNo "123" and a
        /// counter account whose TcmbBankaKodu differs gives "EFT 123 NOLU DEKONT " plus the
        /// counter account's Aciklama. With cariBanka true it returns the prefix plus the own
        /// account's Aciklama and no dekont number. The own account (accountSummaryItem.NetHesCode)
        /// must exist in BnkHesSabits, because its Aciklama is read without a null check.
        /// </summary>
        private static string GetDescWithLogicForHavaleVirman(DorlevelAccountSummaryData accountSummaryItem, NetOpenX50.TBankaHavaleEftTip islemTipi, string karsiHesKod, bool cariBanka = false)
        {
            Log.Write("Method çağrıldı.", LogStatus.INFO, "GetDescWithLogicForHavaleVirman");
            var tempDescCharacter = string.Empty;
            var tempDescForWillUse = string.Empty;

            var accountBankSabit =
                BnkHesSabits.FirstOrDefault(a => a.NetHesKodu == accountSummaryItem.NetHesCode);

            var karsiHesabaBnkHesSabit =
                   BnkHesSabits.FirstOrDefault(a => a.NetHesKodu == karsiHesKod);

            if (islemTipi == NetOpenX50.TBankaHavaleEftTip.tbBankaHvl)
            {
                // A counter account missing from BnkHesSabits counts as the same bank, so the
                // prefix stays "HAVALE "; only a known account with a different TcmbBankaKodu
                // gives "EFT ".
                if (karsiHesabaBnkHesSabit == null || karsiHesabaBnkHesSabit.TcmbBankaKodu == accountBankSabit.TcmbBankaKodu)
                {
                    tempDescCharacter = "HAVALE ";
                }
                else
                {
                    tempDescCharacter = "EFT ";
                }
            }
            else if (islemTipi == NetOpenX50.TBankaHavaleEftTip.tbCariHvl)
            {
                tempDescCharacter = "HAVALE ";
            }
            else
            {
                tempDescCharacter = "VIRMAN ";
            }

            tempDescForWillUse = tempDescCharacter;

            // Virman descriptions never carry the dekont number, and an empty DekontNo adds
            // nothing for the other types.
            if (islemTipi != NetOpenX50.TBankaHavaleEftTip.tbVirman && !string.IsNullOrEmpty(accountSummaryItem.DekontNo))
            {
                tempDescCharacter += (accountSummaryItem.DekontNo + " NOLU DEKONT ");
            }

            if (islemTipi == NetOpenX50.TBankaHavaleEftTip.tbCariHvl)
            {
                // For tbCariHvl the counter code is looked up as a CariKod; if no match is found,
                // ?. yields null and the concatenation leaves the text unchanged.
                tempDescCharacter +=
                 CariSabits.FirstOrDefault(f => f.CariKod == karsiHesKod)?.CariIsim;
            }
            else
            {
                tempDescCharacter +=
                 BnkHesSabits.FirstOrDefault(a => a.NetHesKodu == karsiHesKod)?.Aciklama;
            }

            // This variant omits the dekont number and counter name and is only returned when
            // cariBanka is true.
            tempDescForWillUse += accountBankSabit.Aciklama;

            return cariBanka ? tempDescForWillUse : tempDescCharacter;
        }


        /// <summary>
        /// Returns the ACIKLAMA of the first TBLKRTMAS row whose KRTKODU matches, or an empty
        /// string when no row is found. A null cardno is sent as an empty string, since
        /// AddWithValue cannot take a null value.
        /// </summary>
        public static string GetCreditCardAck(string cardno)
        {
            Log.Write("Method çağrıldı.", LogStatus.INFO, "GetCreditCardAck");
            string sqlAddText = "select ACIKLAMA from TBLKRTMAS where KRTKODU = @cardno";

            string acik = "";

            using (SqlConnection conn = new SqlConnection(AppSettings.DbInfo.Connection))
            {
                if (conn.State != System.Data.ConnectionState.Open)
                    conn.Open();

                using (SqlCommand cmd = new SqlCommand(sqlAddText, conn))
                {
                    cmd.Parameters.AddWithValue("@cardno", (object)cardno ?? string.Empty);
                    SqlDataReader reader = cmd.ExecuteReader();
                    if (reader.Read())
                    {
                        acik = reader["ACIKLAMA"].ToString();

                    }

                }
            }
            return acik;
        }

        /// <summary>
        /// Posts one cheque or note voucher per number in ErpCheckBillNo and records each in the
        /// voucher number map. VoucherType selects cheque or note, and DebitOrCredit "A" selects
        /// the csM variant, otherwise csB. Returns an empty string on success, a currency mismatch
        /// message, or the exception text.
        /// </summary>
        internal static string CekSenetFisiOlustur(DorlevelAccountSummaryData accountSummaryItem)
        {
            Log.Write("Method çağrıldı.", LogStatus.INFO, "CekSenetFisiOlustur");
            var result = string.Empty;

            // The check runs before any kernel object is created. For example, Currency "usd" and
            // OppositeCurr "EUR" return a message naming EUR and USD, and nothing is posted.
            if (accountSummaryItem.Currency.ToUpper() != accountSummaryItem.OppositeCurr.ToUpper())
            {
                return "Çek / Senet 'e ait para birim ile işlem para birimi aynı olmalıdır. Çek-senet para birimi:" + accountSummaryItem.OppositeCurr.ToUpper() +
                " işlem para birimi:" + accountSummaryItem.Currency.ToUpper();
            }

            Log.Write("Banka:" + accountSummaryItem.AccountBankName + " - Hesap:" + accountSummaryItem.AccountNumber + " - Tarih:" + accountSummaryItem.Date + " - Tutar:" + accountSummaryItem.StringAmount + " - Fiş Türü:" + EnumHelper.GetDescription((TransactionVoucherType)accountSummaryItem.VoucherType), LogStatus.INFO, "CekSenetFisiOlustur");
            var dorlevelKernel = new NetOpenX50.Kernel();
            NetOpenX50.Sirket mysirket = null;
            NetOpenX50.DekCekSen cekSenDekont = null;
            NetOpenX50.NetRS netRs = null;
            try
            {
                // The trusted key has to be set as HashCode before yeniSirketWithToken opens the
                // company, because the session is created under that key.
                var tempUkey = AppHelper.Instance().GetDorlevelTrustedUpkey();
                dorlevelKernel.HashCode = tempUkey;
                mysirket =
                                 dorlevelKernel.yeniSirketWithToken(NetOpenX50.TVTTipi.vtMSSQL, AppSettings.DbInfo.DatabaseName, AppSettings.DbInfo.Username, AppSettings.DbInfo.Password, AppSettings.FirmInfo.Username, "", AppSettings.FirmInfo.SSOToken, AppSettings.FirmInfo.Branch, true);
                netRs = dorlevelKernel.yeniNetRS(mysirket);

                string cekAciklama = string.Empty; //Çek - Senet insert sonrası güncelleme için

                // GeneralExplanation wins when it is present. Otherwise Description is used, but
                // it is blanked when IsPassDescriptionFromBank is set.
                if (string.IsNullOrEmpty(accountSummaryItem.GeneralExplanation))
                {
                    cekAciklama = accountSummaryItem.Description;
                    if (accountSummaryItem.TransactionSlipSettings != null && accountSummaryItem.TransactionSlipSettings.IsPassDescriptionFromBank)
                    {
                        cekAciklama = string.Empty;
                    }
                }
                else
                    cekAciklama = accountSummaryItem.GeneralExplanation;


                // Each number separated by a semicolon gets its own voucher and map row. For
                // example, "C1;C2" posts two vouchers, one with SC_NO and Fisno "C1" and one with
                // "C2".
                string[] checkBillNos = accountSummaryItem.ErpCheckBillNo.Split(';'); //Dekontla fiş arasındaki çek-senetler noktalı virgülle ayrılıyor

                foreach (string scNo in checkBillNos)
                {
                    // voucherTypeDetail encodes the variant as 1 for csMCEK, 2 for csBCEK, 3 for
                    // csMSEN and 4 for csBSEN. GetCheckBillDekontFromTable matches the same value
                    // against both VoucherTypeDetail and CEKSENTIP, so the numbering must stay in
                    // line with it.
                    int voucherTypeDetail = 1;
                    var cekSenType = NetOpenX50.TCekSenType.csMCEK;

                    if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.Cek)
                    {
                        cekSenType = accountSummaryItem.DebitOrCredit == "A"
                            ? NetOpenX50.TCekSenType.csMCEK
                            : NetOpenX50.TCekSenType.csBCEK;

                        // A fresh voucher object is created for each number, so every loop pass
                        // sets all of its fields again.
                        cekSenDekont = dorlevelKernel.yeniCSDekont(mysirket, NetOpenX50.TDekCSTip.csCek);

                        voucherTypeDetail = cekSenType == NetOpenX50.TCekSenType.csMCEK ? 1 : 2;
                    }

                    if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.Senet)
                    {
                        cekSenType = accountSummaryItem.DebitOrCredit == "A"
                            ? NetOpenX50.TCekSenType.csMSEN
                            : NetOpenX50.TCekSenType.csBSEN;
                        cekSenDekont = dorlevelKernel.yeniCSDekont(mysirket, NetOpenX50.TDekCSTip.csSenet);


                        voucherTypeDetail =
                               cekSenType == NetOpenX50.TCekSenType.csMSEN ? 3 : 4;
                    }

                    //veritabanından çek-senet bilgisi getiriliyor
                    var checkBill = GetCheckBills(cekSenType, null, scNo);
                    // Project, salesperson and reference codes come from the first stored record
                    // for this number; if none is found, the voucher keeps its defaults for them.
                    if (checkBill.Count > 0)
                    {
                        cekSenDekont.Proje_Kodu = checkBill.FirstOrDefault().ProjectCode;
                        cekSenDekont.Plasiyer_Kodu = checkBill.FirstOrDefault().PlasiyerCode;
                        cekSenDekont.ReferansKodu = checkBill.FirstOrDefault().MuhRefCode;
                    }

                    // The kernel receives a positive amount, with direction carried by the type.
                    // For example, -250 becomes 250.
                    cekSenDekont.Tutar = accountSummaryItem.Amount < 0 ? accountSummaryItem.Amount * -1 : accountSummaryItem.Amount;
                    // For currencies other than TL/TRY, the code is parsed into CurrencyType and
                    // then mapped by GetDorlevelCurrencyNumber. Enum.Parse throws for an unknown
                    // code, and the catch below then returns that message. CurrencyRate must have
                    // a value here.
                    if (accountSummaryItem.Currency != "TL" && accountSummaryItem.Currency != "TRY")
                    {
                        cekSenDekont.DovizTipi =
                            (short)ProcessHelper.GetDorlevelCurrencyNumber((int)(LogoApp.Enums.CurrencyType)Enum.Parse(typeof(LogoApp.Enums.CurrencyType), accountSummaryItem.Currency));
                        cekSenDekont.DovizKuru = accountSummaryItem.CurrencyRate.Value;
                    }
                    cekSenDekont.SC_NO = scNo;
                    cekSenDekont.Seri = accountSummaryItem.DekontSeriNo;
                    cekSenDekont.Dekont_Tarihi = accountSummaryItem.Date.Date;
                    cekSenDekont.Islem_Tarihi = accountSummaryItem.Date.Date;
                    // Aciklama takes at most 50 characters, so a 70-character text keeps its first
                    // 50.
                    cekSenDekont.Aciklama = cekAciklama.Length > 50 ? cekAciklama.Substring(0, 50) : cekAciklama;
                    // Fisno is set to the number itself, which lets the map row below (ErpUniqueId
                    // = scNo) be joined to TBLCEKSENDEK.FISNO later.
                    cekSenDekont.Fisno = scNo;
                    //Banka Kodu dekonttaki çek-senetin ilişkili olduğu CASAMAS banka kodu yatıyor
                    if (cekSenType == NetOpenX50.TCekSenType.csMCEK || cekSenType == NetOpenX50.TCekSenType.csMSEN)
                    {
                        var checkBillFromTable = GetCheckBillFromTable(cekSenType, scNo);
                        cekSenDekont.Banka_Kodu = checkBillFromTable.ScVerilenK;
                        cekSenDekont.VirmanHesapKodu = accountSummaryItem.NetHesCode;

                        cekSenDekont.CSDOdeme(cekSenType);
                    }
                    // For csB variants, C_M is "B" and the item's NetHesCode serves as the bank
                    // code directly before BCSDOdeme posts.
                    if (cekSenType == NetOpenX50.TCekSenType.csBCEK ||
                        cekSenType == NetOpenX50.TCekSenType.csBSEN)
                    {
                        cekSenDekont.C_M = "B";
                        cekSenDekont.Banka_Kodu = accountSummaryItem.NetHesCode;
                        cekSenDekont.BCSDOdeme(cekSenType);
                    }

                    Log.Write("Fiş Oluştur:Başarılı", LogStatus.INFO, "CekSenetFisiOlustur");

                    // The map row is written only after the kernel call returned for this number.
                    // If a later number fails, rows already written for earlier numbers stay in
                    // place.
                    var voucherNumberMap = VoucherNumberMap.Instance(AppSettings.DbInfo.Connection, Log);

                    voucherNumberMap.InsertTable(new VoucherNumberMapModel
                    {
                        BankMWUniqueId = accountSummaryItem.UniqueId,
                        ErpUniqueId = scNo,
                        VoucherType = accountSummaryItem.VoucherType,
                        VoucherTypeDetail = voucherTypeDetail
                    });

                }
            }
            catch (Exception ex)
            {
                Log.Write("Fiş Oluştur:Başarısız", LogStatus.INFO, "CekSenetFisiOlustur");
                Log.Write("Exception: " + ex.Message + " - " + ex.StackTrace, LogStatus.ERROR, "CekSenetFisiOlustur");
                result = ex.Message;
            }
            finally
            {
                // Objects created from the kernel are released before the kernel library is freed
                // and the kernel itself is released.
                if (cekSenDekont != null)
                    Marshal.ReleaseComObject(cekSenDekont);

                if (netRs != null)
                    Marshal.ReleaseComObject(netRs);

                if (mysirket != null)
                    Marshal.ReleaseComObject(mysirket);

                if (dorlevelKernel != null)
                    dorlevelKernel.FreeDorlevelLibrary();

                if (dorlevelKernel != null)
                    Marshal.ReleaseComObject(dorlevelKernel);
            }

            return result;
        }

        /// <summary>
        /// Posts one cash-to-bank movement for the item through a kernel cash object, then tags the
        /// resulting bank row with the item's UniqueId. When the journal text carries an FNO
        /// marker, it also appends the voucher number to the accounting rows. Returns an empty
        /// string on success or the exception message.
        /// </summary>
        internal static string KasaFisiOlustur(DorlevelAccountSummaryData accountSummaryItem)
        {
            Log.Write("Method çağrıldı.", LogStatus.INFO, "KasaFisiOlustur");
            var result = string.Empty;
            Log.Write("Banka:" + accountSummaryItem.AccountBankName + " - Hesap:" + accountSummaryItem.AccountNumber + " - Tarih:" + accountSummaryItem.Date + " - Tutar:" + accountSummaryItem.StringAmount + " - Fiş Türü:" + EnumHelper.GetDescription((TransactionVoucherType)accountSummaryItem.VoucherType), LogStatus.INFO, "KasaFisiOlustur");
            var dorlevelKernel = new NetOpenX50.Kernel();
            NetOpenX50.Sirket mysirket = null;
            NetOpenX50.Kasa kasa = null;
            NetOpenX50.NetRS netRs = null;
            try
            {
                var tempUkey = AppHelper.Instance().GetDorlevelTrustedUpkey();
                dorlevelKernel.HashCode = tempUkey;
                mysirket =
                                 dorlevelKernel.yeniSirketWithToken(NetOpenX50.TVTTipi.vtMSSQL, AppSettings.DbInfo.DatabaseName, AppSettings.DbInfo.Username, AppSettings.DbInfo.Password, AppSettings.FirmInfo.Username, "", AppSettings.FirmInfo.SSOToken, AppSettings.FirmInfo.Branch, true);
                netRs = dorlevelKernel.yeniNetRS(mysirket);

                string masterDesc = string.Empty, kayitAciklama = string.Empty;

                //Banka bordrosu asenkron besleme için banka hareketinin belge no bilgisi alınması
                string bankaAciklama = string.Empty;
                // Bank text precedence is CariBankaAciklama first. Next, with
                // IsPassDescriptionFromBank, a fixed text by sign: "NAKİT YATIRILAN" for positive
                // amounts, "NAKİT ÇEKİLEN" for zero or negative. Otherwise Description is used.
                if (!string.IsNullOrEmpty(accountSummaryItem.CariBankaAciklama))
                    bankaAciklama = accountSummaryItem.CariBankaAciklama;
                else
                {
                    if (accountSummaryItem.TransactionSlipSettings != null && accountSummaryItem.TransactionSlipSettings.IsPassDescriptionFromBank)
                        bankaAciklama = accountSummaryItem.Amount > 0 ? "NAKİT YATIRILAN" : "NAKİT ÇEKİLEN";
                    else
                        bankaAciklama = accountSummaryItem.Description;
                }


                if (string.IsNullOrEmpty(accountSummaryItem.GeneralExplanation))
                {
                    masterDesc = accountSummaryItem.Description;
                    if (accountSummaryItem.TransactionSlipSettings != null && accountSummaryItem.TransactionSlipSettings.IsPassDescriptionFromBank)
                    {
                        // The own account must exist in BnkHesSabits here, because its Aciklama
                        // and NetHesKodu are read without a null check.
                        var accountBankSabit =
                            BnkHesSabits.FirstOrDefault(f => f.NetHesKodu == accountSummaryItem.NetHesCode);
                        // The layout is the bank name cut to 35 characters, " .KODU:", and the
                        // account code cut to 18 characters, which totals at most 60. Aciklama
                        // then takes its first 50.
                        masterDesc = (accountBankSabit.Aciklama.Length > 35
                                          ? accountBankSabit.Aciklama.Substring(0, 35)
                                          : accountBankSabit.Aciklama) + " .KODU:" +
                                     (accountBankSabit.NetHesKodu.Length > 18
                                          ? accountBankSabit.NetHesKodu.Substring(0, 18)
                                          : accountBankSabit.NetHesKodu);

                        // The journal text is the bank name cut to 25 characters plus " .ÇEK.FNO:"
                        // for negative amounts or " .YAT.FNO:" otherwise. The voucher number is
                        // appended later by the update on TBLMUHAGEC/TBLMUHFIS.
                        kayitAciklama =
                            (accountBankSabit.Aciklama.Length > 25
                                 ? accountBankSabit.Aciklama.Substring(0, 25)
                                 : accountBankSabit.Aciklama) + (accountSummaryItem.Amount < 0 ? " .ÇEK.FNO:" : " .YAT.FNO:");
                    }
                }

                else
                    masterDesc = accountSummaryItem.GeneralExplanation;

                // YevmiyeAciklama replaces any journal text built above.
                if (!string.IsNullOrEmpty(accountSummaryItem.YevmiyeAciklama))
                    kayitAciklama = accountSummaryItem.YevmiyeAciklama;
                // The next check can overwrite that choice. With null settings, Description is
                // used even when YevmiyeAciklama was set, so for settings null and YevmiyeAciklama
                // "X" the result is Description. With settings present but
                // IsPassDescriptionFromBank off and no YevmiyeAciklama, Description is used too.
                if (accountSummaryItem.TransactionSlipSettings == null || (accountSummaryItem.TransactionSlipSettings != null && !accountSummaryItem.TransactionSlipSettings.IsPassDescriptionFromBank &&
                    string.IsNullOrEmpty(accountSummaryItem.YevmiyeAciklama)))
                    kayitAciklama = accountSummaryItem.Description;

                kasa = dorlevelKernel.yeniKasa(mysirket);
                kasa.KsMas_Kod = accountSummaryItem.ErpSafeDepositCode;
                // DebitOrCredit "B" maps to "G" and anything else to "C".
                kasa.IO = accountSummaryItem.DebitOrCredit == "B"
                                         ? "G"
                                         : "C";
                kasa.Tip = "B";
                kasa.Kod = accountSummaryItem.ErpBankCode;
                kasa.Tutar = accountSummaryItem.Amount < 0 ? accountSummaryItem.Amount * -1 : accountSummaryItem.Amount;
                // The voucher number is generated before posting, and the same value is later used
                // to find the bank row (BELGENO) and to extend the accounting descriptions.
                kasa.Fisno = GenerateFisNoForSafeDeposit(accountSummaryItem.DebitOrCredit == "B");
                // DovizTut must take the positive foreign amount before Tutar is multiplied. For
                // example, 100 at rate 30.5 gives DovizTut 100, Tutar 3050 and Kur 30.5.
                if (accountSummaryItem.Currency != "TL" && accountSummaryItem.Currency!="TRY")
                {
                    var cur =
                        ProcessHelper.GetDorlevelCurrencyNumber((int)(LogoApp.Enums.CurrencyType)Enum.Parse(typeof(LogoApp.Enums.CurrencyType), accountSummaryItem.Currency));
                    kasa.DovizTipi = (short)cur;

                    var tempKur = accountSummaryItem.CurrencyRate.Value;
                    kasa.DovizTut = kasa.Tutar;
                    kasa.Tutar *= tempKur;
                    kasa.Kur = tempKur;
                }
                kasa.Plasiyer_Kodu = accountSummaryItem.PlasiyerCode;
                kasa.Proje_Kodu = accountSummaryItem.ProjectCode;
                kasa.ReferansKodu = accountSummaryItem.MuhRefCode;
                // Each of the three descriptions is cut to 50 characters.
                kasa.Aciklama = masterDesc.Length > 50 ? masterDesc.Substring(0, 50) : masterDesc;
                kasa.BankaAciklama = bankaAciklama.Length > 50 ? bankaAciklama.Substring(0, 50) : bankaAciklama;
                kasa.BankaYevmiyeAciklama = kayitAciklama.Length > 50 ? kayitAciklama.Substring(0, 50) : kayitAciklama;
                // Tarih keeps only the date, while BankaEfektifTarih keeps the full timestamp of
                // the bank item.
                kasa.Tarih = accountSummaryItem.Date.Date;
                kasa.BankaEfektifTarih = accountSummaryItem.Date;
                kasa.Islem(NetOpenX50.TKasaIslem.tkBankaHareket);
                Log.Write("Fiş Oluştur:Başarılı", LogStatus.INFO, "KasaFisiOlustur");

                // Writes the item's UniqueId into YEDEK15 of the bank movement row whose BELGENO
                // is this voucher's number, with BA set opposite to DebitOrCredit ("B" gives "A").
                // Single quotes are doubled because the values are concatenated into the SQL text.
                string sqlText2 = "UPDATE TBLBNKHESTRA SET YEDEK15 ='" + Convert.ToString(accountSummaryItem.UniqueId)?.Replace("'", "''") + "' WHERE HARTURU = 4 AND BA='" + (accountSummaryItem.DebitOrCredit == "B" ? "A" : "B") + "' AND BELGENO='" + Convert.ToString(kasa.Fisno)?.Replace("'", "''") + "'";

                netRs.Calistir(sqlText2);

                // This runs only when the journal text contains "FNO", as the " .YAT.FNO:"/"
                // .ÇEK.FNO:" texts do. The voucher number is then appended to both accounting
                // tables, matched by the posting's Entegrefkey, giving for example "... .YAT.FNO:"
                // followed by the number.
                if (!string.IsNullOrEmpty(kayitAciklama) && kayitAciklama.Contains("FNO"))
                {
                    string sqlText3 = "UPDATE TBLMUHAGEC SET ACIKLAMA = ACIKLAMA + '"
                                      + Convert.ToString(kasa.Fisno)?.Replace("'", "''") + "' WHERE ENTEGREFKEY='" + Convert.ToString(kasa.Entegrefkey)?.Replace("'", "''") + "'";
                    netRs.Calistir(sqlText3);

                    string sqlText4 = "UPDATE TBLMUHFIS SET ACIKLAMA = ACIKLAMA + '" + Convert.ToString(kasa.Fisno)?.Replace("'", "''")
                                      + "' WHERE ENTEGREFKEY='" + Convert.ToString(kasa.Entegrefkey)?.Replace("'", "''") + "'";
                    netRs.Calistir(sqlText4);

                }
            }
            catch (Exception ex)
            {
                Log.Write("Fiş Oluştur:Başarısız", LogStatus.INFO, "KasaFisiOlustur");
                Log.Write("Exception: " + ex.Message + " - " + ex.StackTrace, LogStatus.ERROR, "KasaFisiOlustur");
                result = ex.Message;
            }
            finally
            {

                if (kasa != null)
                    Marshal.ReleaseComObject(kasa);

                if (netRs != null)
                    Marshal.ReleaseComObject(netRs);

                if (mysirket != null)
                    Marshal.ReleaseComObject(mysirket);

                if (dorlevelKernel != null)
                    dorlevelKernel.FreeDorlevelLibrary();

                if (dorlevelKernel != null)
                    Marshal.ReleaseComObject(dorlevelKernel);
            }

            return result;

        }

        /// <summary>
        /// Reads one cheque/note row from the table named after the type, with its first two
        /// characters dropped. For example, csMCEK reads TBLMCEK and csBSEN reads TBLBSEN. A
        /// non-empty erpCheckBillNo filters on SC_NO and a non-empty cekSeri on CEKSERI.
        /// CekSenetFisiOlustur passes its number as erpCheckBillNo. With no matching row, an empty
        /// CheckBillModel is returned.
        /// </summary>
        public static CheckBillModel GetCheckBillFromTable(NetOpenX50.TCekSenType tCekSenType, string erpCheckBillNo = null, string cekSeri = null)
        {
            Log.Write("Method çağrıldı.", LogStatus.INFO, "GetCheckBillFromTable");
            var sqlAddText = "SELECT TOP 1 SC_NO, VADETRH, TUTAR, CEKSERI, dbo.TRK(PLASIYER_KODU) AS PLASIYER_KODU, dbo.TRK(PROJE_KODU) AS PROJE_KODU, dbo.TRK(SC_VERILENK) AS SC_VERILENK, DOVTUT, DOVTIP FROM TBL" + tCekSenType.ToString().Substring(2) + " WHERE ";
            if (!string.IsNullOrEmpty(erpCheckBillNo))
            {
                sqlAddText += "SC_NO = @scNo";
            }
            if (!string.IsNullOrEmpty(cekSeri))
            {
                sqlAddText += "CEKSERI = @cekSeri";
            }

            var checkBill = new CheckBillModel();
            using (SqlConnection conn = new SqlConnection(AppSettings.DbInfo.Connection))
            {
                if (conn.State != System.Data.ConnectionState.Open)
                    conn.Open();

                using (SqlCommand cmd = new SqlCommand(sqlAddText, conn))
                {
                    if (!string.IsNullOrEmpty(erpCheckBillNo))
                        cmd.Parameters.AddWithValue("@scNo", erpCheckBillNo);
                    if (!string.IsNullOrEmpty(cekSeri))
                        cmd.Parameters.AddWithValue("@cekSeri", cekSeri);
                    SqlDataReader reader = cmd.ExecuteReader();
                    if (reader.Read())
                    {
                        checkBill.CheckBillNo = reader["SC_NO"].ToString();
                        checkBill.DueDate = Convert.ToDateTime(reader["VADETRH"]);
                        checkBill.Amount = Convert.ToDouble(reader["TUTAR"]);
                        checkBill.SeriNo = reader["CEKSERI"].ToString();
                        checkBill.PlasiyerCode = reader["PLASIYER_KODU"].ToString();
                        checkBill.ProjectCode = reader["PROJE_KODU"].ToString();
                        checkBill.ScVerilenK = reader["SC_VERILENK"].ToString();
                        checkBill.DOVTIP = Convert.ToInt32(reader["DOVTIP"]);
                    }

                }
            }
            return checkBill;
        }
        /// <summary>
        /// Returns every cheque/note voucher linked to a bank item through the map table, joining
        /// TBLCEKSENDEK.FISNO to ErpUniqueId. voucherTypeDetail (1–4, as set in
        /// CekSenetFisiOlustur) filters both the map row and CEKSENTIP. A null uniqueuId is sent as
        /// an empty string.
        /// </summary>
        public static List<CheckBillModel> GetCheckBillDekontFromTable(string uniqueuId, int voucherTypeDetail)
        {
            Log.Write("Method çağrıldı.", LogStatus.INFO, "GetCheckBillDekontFromTable");
            var sqlAddText = "SELECT SC_NO, dbo.TRK(SC_VERILENK) AS SC_VERILENK, dbo.TRK(BANKAKODU) AS BANKAKODU, dbo.TRK(DEKPLASKODU) AS DEKPLASKODU, dbo.TRK(DEKPROJEKODU) AS DEKPROJEKODU, dbo.TRK(DEKREFKODU) AS DEKREFKODU, dbo.TRK(VIRMANHES_KOD) AS VIRMANHES_KOD, dbo.TRK(BORCCARI_KODU) AS BORCCARI_KODU, dbo.TRK(DEKONTACIK) AS DEKONTACIK, DEKDOVTUT, DEKTUTAR, dbo.TRK(SERI_NO) AS SERI_NO FROM TBLCEKSENDEK AS ceksen INNER JOIN ELOGOBANKING_VOUCHERNUMBERMAP AS numMap ON ceksen.FISNO = numMap.ErpUniqueId WHERE BankMWUniqueId=@uniqueId AND VoucherTypeDetail= " + voucherTypeDetail.ToString() + " AND ceksen.CEKSENTIP = " + voucherTypeDetail.ToString();

            var checkBills = new List<CheckBillModel>();
            using (SqlConnection conn = new SqlConnection(AppSettings.DbInfo.Connection))
            {
                if (conn.State != System.Data.ConnectionState.Open)
                    conn.Open();

                using (SqlCommand cmd = new SqlCommand(sqlAddText, conn))
                {
                    cmd.Parameters.AddWithValue("@uniqueId", (object)uniqueuId ?? string.Empty);
                    SqlDataReader reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        checkBills.Add(new CheckBillModel
                        {
                            CheckBillNo = reader["SC_NO"].ToString(),
                            ScVerilenK = reader["SC_VERILENK"].ToString(),
                            BankaKodu = reader["BANKAKODU"].ToString(),
                            PlasiyerCode = reader["DEKPLASKODU"].ToString(),
                            ProjectCode = reader["DEKPROJEKODU"].ToString(),
                            MuhRefCode = reader["DEKREFKODU"].ToString(),
                            VirmanHesapKodu=reader["VIRMANHES_KOD"].ToString(),
                            BorcCariKodu=reader["BORCCARI_KODU"].ToString(),
                            Description=reader["DEKONTACIK"].ToString(),
                            DEKDOVTUT = !string.IsNullOrEmpty(reader["DEKDOVTUT"].ToString()) ? Convert.ToDouble(reader["DEKDOVTUT"].ToString()) : 0,
                            DEKTUTAR = !string.IsNullOrEmpty(reader["DEKTUTAR"].ToString()) ? Convert.ToDouble(reader["DEKTUTAR"].ToString()) : 0,
                            SeriNo = reader["SERI_NO"].ToString()
                        });
                    }

                }
            }
            return checkBills;
        }

        /// <summary>
        /// Opens a lookup over the CARIANA view with code, name and address columns and returns the
        /// result_Data field from the JSON reply. With ReturnIndex 1, the returned value is taken
        /// from the first column, the code.
        /// </summary>
        public static string GetErpCustomerCodeFromLookUp()
        {
            Log.Write("Method çağrıldı.", LogStatus.INFO, "GetErpCustomerCodeFromLookUp");
            var dorlevelNetLookUp = new DorlevelNetLookUp();
            dorlevelNetLookUp.LookUpFields.Add(new DorlevelLookUpFields
            {
                FieldCaption = "Cari Kodu",
                FieldName = "CARI_KOD",
                FieldType = 1
            });
            dorlevelNetLookUp.LookUpFields.Add(new DorlevelLookUpFields
            {
                FieldCaption = "Cari Ismi",
                FieldName = "CARI_ISIM",
                FieldType = 1
            });
            dorlevelNetLookUp.LookUpFields.Add(new DorlevelLookUpFields
            {
                FieldCaption = "Cari Adres",
                FieldName = "CARI_ADRES",
                FieldType = 1
            });
            dorlevelNetLookUp.LookUpCation = "Cari Rehber";
            dorlevelNetLookUp.ReturnIndex = 1;
            dorlevelNetLookUp.ViewName = "CARIANA";
            // Rows whose ISLETME_KODU is -3 are kept out of the lookup list.
            dorlevelNetLookUp.WhereClause = "ISLETME_KODU NOT IN (-3)";
            var jobj = LogoApp.AppHelper.Instance().OpenLookUp(dorlevelNetLookUp);
            dynamic o = JObject.Parse(jobj);
            return o.result_Data;
        }

        /// <summary>
        /// Opens a lookup over the EHOKUR view with SIRA, BIRIM and ISIM columns and no row filter,
        /// returning result_Data from the JSON reply. With ReturnIndex 1, the returned value is
        /// taken from SIRA.
        /// </summary>
        public static string GetErpCurrencyFromLookUp()
        {
            Log.Write("Method çağrıldı.", LogStatus.INFO, "GetErpCurrencyFromLookUp");
            var dorlevelNetLookUp = new DorlevelNetLookUp();
            dorlevelNetLookUp.LookUpFields.Add(new DorlevelLookUpFields
            {
                FieldCaption = "Sira",
                FieldName = "SIRA",
                FieldType = 1
            });
            dorlevelNetLookUp.LookUpFields.Add(new DorlevelLookUpFields
            {
                FieldCaption = "Birim",
                FieldName = "BIRIM",
                FieldType = 1
            });
            dorlevelNetLookUp.LookUpFields.Add(new DorlevelLookUpFields
            {
                FieldCaption = "Isim",
                FieldName = "ISIM",
                FieldType = 1
            });
            dorlevelNetLookUp.LookUpCation = "Doviz Kurlari Rehber";
            dorlevelNetLookUp.ReturnIndex = 1;
            dorlevelNetLookUp.ViewName = "EHOKUR";
            var jobj = LogoApp.AppHelper.Instance().OpenLookUp(dorlevelNetLookUp);
            dynamic o = JObject.Parse(jobj);
            return o.result_Data;
        }

    }

}
