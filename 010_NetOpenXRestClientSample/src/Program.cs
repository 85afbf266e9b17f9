/*
 * Runs a console walkthrough of the NetOpenX REST client against a server at a local address: it
 * logs in once through a single oAuth2 object, then hands that same object to each manager in
 * turn. The managers cover companies, ARPs, items, item slips, mixed receipts, statement headers
 * and free-form queries. Each one lists, filters, fetches by id or parameter object, posts, puts
 * or deletes records. Login must come first and LogOut last, because every manager call in between
 * relies on the session held by the shared oAuth2 instance. Apart from the company list, results
 * are only kept in local variables and never inspected.
 */
using NetOpenX.Rest.Client.BLL;
using NetOpenX.Rest.Client.Model;
using NetOpenX.Rest.Client.Model.NetOpenX;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetOpenX.Rest.Client.Sample
{
    /// <summary>
    /// Sample entry point only; it keeps no fields, and all state lives in locals inside Main.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Calls run strictly top to bottom, so a later call sees whatever earlier posts and
        /// deletes did on the server.
        /// </summary>
        static void Main(string[] args)
        {            
            // The constructor takes the server's base address and a numeric second argument; every
            // manager built below is given this one instance.
            var oAuth = new oAuth2("http://localhost:7070", 100);
            // Credentials for both the application user and the MSSQL database go in one JLogin,
            // with branch code 0 and database GENPORT; this must finish before any manager call.
            oAuth.Login(new Model.JLogin
            {
                BranchCode = 0,
                DorlevelUser = "dorlevel",
                DorlevelPassword = "<dorlevel-password>",
                DbType = JNVTTipi.MSSQL,
                DbName = "GENPORT",
                DbPassword = "<db-password>",
                DbUser = "sa"
            });
             
            CompaniesManager _CompaniesManager = new CompaniesManager(oAuth);

            // Called with no filter, so whatever the server returns by default comes back wrapped
            // in a result with IsSuccessful and Data.
            var result = _CompaniesManager.GetInternal();
            // Data is only walked when IsSuccessful is true, so a failed call prints nothing and
            // execution carries on to the ARP section.
            if (result.IsSuccessful)
            {
                foreach (CompaniesInfo company in result.Data)
                {
                    // Each company prints as one line with its SirketAdi and SirketYili joined by
                    // " | ".
                    Console.WriteLine("{0} | {1}", company.SirketAdi, company.SirketYili);
                }
            }

            //CARI HESAP LISTELEME
            ARPsManager _ARPsManager = new ARPsManager(oAuth);

            #region "Kart Okuma Örnekleri"
            //TEMEL SORGU

            var testARPGetList = _ARPsManager.GetInternal();

            // Fetches by a single key, the same code J0001 that the post below creates.
            var testARPGet = _ARPsManager.GetInternalById("J0001");

            // Limit 10 with Offset 0 asks for at most ten rows from the start. Filter is passed as
            // SQL-style text, Fields restricts the columns returned to three, and Sort orders
            // ascending by CARI_KOD.
            var testARPGetParam = _ARPsManager.GetInternal(new SelectFilter
            {
                Limit = 10,
                Offset = 0,
                Filter = "CARI_KOD like '%NAW%'",
                Fields = new List<string>(new string[] { "CARI_KOD", "CARI_ISIM", "Plasiyer_Kodu" }),
                Sort = new List<SortParam>(new SortParam[] { new SortParam { Column = "CARI_KOD", SortType = SortParamType.ASC } })
            });

            // Both the primary and supplementary parts carry the same CARI_KOD so they describe
            // one account; CM_RAP_TARIH is set one month after the current moment.
            var testARPPost = _ARPsManager.PostInternal(new Model.NetOpenX.ARPs
            {
                CariTemelBilgi = new ARPsPrimInfo
                {
                    CARI_KOD = "J0001",
                    CARI_ISIM = "Rest Cari 1",
                    CARI_TIP = "S",
                    Sube_Kodu = 0,
                    ACIK1 = "acik1",
                    ACIK2 = "acik2",
                    ACIK3 = "acik3",
                    CARI_ADRES = "izmir",
                    CARI_IL = "izmir",
                    CARI_TEL = "2320000000",
                    CARI_ILCE = "ksk",
                    EMAIL = "info@company.example",
                    WEB = "www.company.example",
                    CM_RAP_TARIH = DateTime.Now.AddMonths(1)
                },
                CariEkBilgi = new ARPsSuppInfo
                {
                    CARI_KOD = "J0001",
                    TcKimlikNo = "12345678911",
                    Kull1N = 1,
                    Kull1S = "1",
                    S_Yedek1 = "syedek1"
                }
            });
            #endregion

            // Reuses the same logged-in oAuth2 as the other managers rather than opening a new
            // session.
            ItemsManager _ItemsManager = new ItemsManager(oAuth);

            #region Kart Okuma Örnekleri
            // Unfiltered item list, returned the same way as the ARP list.
            var testSTOKList = _ItemsManager.GetInternal();

            // Three conditions are combined with AND in one filter string, including a BETWEEN on
            // D_YEDEK10. Limit is 20, and Offset is left unset.
            var testSTOKGetParam = _ItemsManager.GetInternal(new SelectFilter
            {
                Filter = "Stok_Adi LIKE '%TASARIM%' AND Satis_Fiat1 > 0 AND D_YEDEK10 BETWEEN '2012/01/01' AND '2015/12/30'",
                Limit = 20
            });
            #endregion

            #region Kart Delete & Put Örnekleri
            //Stok Güncelleme
            var testSTOKPut = _ItemsManager.PutInternal("S0001", new Model.NetOpenX.Items
            {
                StokTemelBilgi = new ItemsPrimInfo
                {
                    Stok_Kodu = "S0001",
                    Stok_Adi = "Stok degistiriliyor",
                },
                StokEkBilgi = new ItemsSuppInfo
                {
                    Ingisim = "ssss"
                }
            });

            //Stok Silme
            var testSTOKDelete = _ItemsManager.DeleteInternalById("S0001");
            #endregion

            //Stok Ekleme
            var testSTOKPost = _ItemsManager.PostInternal(new Model.NetOpenX.Items
            {                
                StokTemelBilgi = new ItemsPrimInfo
                {
                    Stok_Kodu = "S00001",
                    Stok_Adi = "Stok adi2",
                    KDV_Orani = 12,
                    Alis_Kdv_Kodu=22,
                    Satis_Fiat1 = 124,
                    Satis_Fiat2 = 129,
                    Alis_Fiat1 = 114,
                    Alis_Fiat2 = 119,
                    Giris_Seri = "ER1",
                    Cikis_Seri = "MAN1",
                    Pay_1=1,
                    Payda_1=1,
                    Pay2=1,
                    Payda2=1,
                },
                StokEkBilgi = new ItemsSuppInfo
                {
                    Stok_Kodu = "S00001",
                    Ingisim = "The stock2",
                    I_Yedek1=40000,
                }
            });

            #region Fatura Modülü
            // Item slips need a slip type on most reads, supplied from the JTFaturaTip enum.
            ItemSlipsManager _ItemSlipsManager = new ItemSlipsManager(oAuth);

            #region Fatura Kart Okuma

            // Lists slips of type SATIS_FATURASI with no extra filter.
            var testFATList = _ItemSlipsManager.GetInternal(Model.Enums.JTFaturaTip.SATIS_FATURASI);

            // Same list call for PERAKENDE_SATIS with a filter on CariKod, sorted by Tarih
            // descending, so the newest ten come first.
            var testFATListParam = _ItemSlipsManager.GetInternal(Model.Enums.JTFaturaTip.PERAKENDE_SATIS, new SelectFilter
            {
                Limit = 10,
                Offset = 0,
                Filter = "CariKod = '00042'",
                Sort = new List<SortParam>(new SortParam[] { new SortParam { Column = "Tarih", SortType = SortParamType.DESC } })
            });

            // Identifies one slip by customer code, document number and type held in an
            // ItemSlipsParam object.
            var testFATGetParam = _ItemSlipsManager.GetInternalByParam(new Model.Custom.ItemSlipsParam
            {
                CustomerCode = "00042",
                DocumentNumber = "000000000000463",
                DocumentType = Model.Enums.JTFaturaTip.PERAKENDE_SATIS
            });

            // Same slip as the parameter lookup above, given as one semicolon-separated key: a
            // leading token, then the document number, then the customer code.
            var testFATGet = _ItemSlipsManager.GetInternalById("ftSSip;000000000000463;00042");
            #endregion

            #region Fatura Silme
            // Deletes by parameter object rather than by key string, for a PERAKENDE_SATIS slip of
            // customer 00001.
            var testFATDelete = _ItemSlipsManager.DeleteInternalByParam(new Model.Custom.ItemSlipsParam
            {
                CustomerCode = "00001",
                DocumentNumber = "W00000000000002",
                DocumentType = Model.Enums.JTFaturaTip.PERAKENDE_SATIS
            });
            #endregion

            #region Fatura Ekleme
            // Builds a full slip: a header carrying type, customer, dates and codes, plus one line
            // item, under series W with e-mail sending turned off.
            var testFATAdd = _ItemSlipsManager.PostInternal(new Model.NetOpenX.ItemSlips
             {
                 Seri = "W",
                 EPostaGonderilsin = false,
                 FatUst = new ItemSlipsHeader
                 {
                     Tip = Model.Enums.JTFaturaTip.PERAKENDE_SATIS,
                     CariKod = "00001",
                     Tarih = DateTime.Now,
                     SIPARIS_TEST = DateTime.Now,
                     TIPI = Model.Enums.JTFaturaTipi.Perakende,
                     KOD1 = "A",
                     PLA_KODU = "1",
                     Proje_Kodu = "1",
                     KDV_DAHILMI = true
                 },
                 Kalems = new List<ItemSlipLines>(new ItemSlipLines[] { new ItemSlipLines() { 
                     // Single line item for stock 051 in depot 1, quantity field 1 and both price
                     // fields 100.
                     StokKodu="051",
                     DEPO_KODU=1, 
                     STra_GCMIK=1,
                     ProjeKodu="1",
                     STra_NF=100,
                     STra_BF=100               
                 }})
             });
            #endregion

            #region Fatura Calculate
            // Gets an object built field for field like the one posted above; the returned value
            // goes to testFATCalculate and is not read.
            var testFATCalculate = _ItemSlipsManager.Calculate(new Model.NetOpenX.ItemSlips
            {
                Seri = "W",
                EPostaGonderilsin = false,
                FatUst = new ItemSlipsHeader
                {
                    Tip = Model.Enums.JTFaturaTip.PERAKENDE_SATIS,
                    CariKod = "00001",
                    Tarih = DateTime.Now,
                    SIPARIS_TEST = DateTime.Now,
                    TIPI = Model.Enums.JTFaturaTipi.Perakende,
                    KOD1 = "A",
                    PLA_KODU = "1",
                    Proje_Kodu = "1",
                    KDV_DAHILMI = true
                },
                Kalems = new List<ItemSlipLines>(new ItemSlipLines[] { new ItemSlipLines() { 
                     // Same line item as in the posted slip, so both calls receive identical
                     // input.
                     StokKodu="051",
                     DEPO_KODU=1, 
                     STra_GCMIK=1,
                     ProjeKodu="1",
                     STra_NF=100,
                     STra_BF=100               
                 }})
            });
            #endregion
            #endregion

            #region Masraflar Modülü
            // Mixed receipts are keyed by four values: cash code, document number, customer code
            // and transaction date.
            MixedReceiptsMainManager _MixedReceiptsMainManager = new MixedReceiptsMainManager(oAuth);

            // Looks up one record by those four key values held in a param object.
            var testMRMGetListParam = _MixedReceiptsMainManager.GetInternalByParam(new Model.Custom.MixedReceiptsMainParam
            {
                BelgeNo = "56565656",
                CariKod = "00001",
                IslemTarihi = new DateTime(2015, 11, 2),
                KasaKod = "01"
            });

            // Same four values as the param lookup, joined with semicolons in the order KasaKod,
            // BelgeNo, CariKod, then the date written year-month-day.
            var testMRMGet = _MixedReceiptsMainManager.GetInternalById("01;56565656;00001;2015-11-02");

            // Posts one header with two receipt lines, both of kind NAKİT and DOVTIP 0.
            var testMRMPost = _MixedReceiptsMainManager.PostInternal(new Model.NetOpenX.MixedReceiptsMain
            {
                IslemTarihi = new DateTime(2015, 10, 27),
                KasaKod = "01",
                BelgeNo = "45454545",
                CariKod = "00001",
                DOVTIP = 0,
                Tahsilats = new List<MixedReceipts>(new MixedReceipts[]{
                    new MixedReceipts{
                        // Each line sets its own Tutar, DovTutar and Kur: this one 15, 3 and 4,
                        // the next 20, 6 and 8.
                        Aciklama="a",
                        SozKodu="NAKİT",
                        Tutar=15,
                        PLA_KODU="1",
                        Referans_Kodu="1",
                        TaksitSay=0,
                        DovTutar=3,
                        Kur=4,
                        Proje_Kodu="1"                        
                    },
                    new MixedReceipts{
                        Aciklama="b",
                        SozKodu="NAKİT",
                        Tutar=20,
                        PLA_KODU="1",
                        Referans_Kodu="1",
                        TaksitSay=0,
                        DovTutar=6,
                        Kur=8,
                        Proje_Kodu="1"                     
                    }})
            });

            // Uses exactly the KasaKod, BelgeNo, CariKod and IslemTarihi posted above, so it
            // targets the record just created.
            var testMRMDelete = _MixedReceiptsMainManager.DeleteInternalByParam(new Model.Custom.MixedReceiptsMainParam
            {
                KasaKod = "01",
                BelgeNo = "45454545",
                CariKod = "00001",
                IslemTarihi = new DateTime(2015, 10, 27)
            });
            #endregion

            #region Dekont Modülü
            // Statement headers are read by series and number and posted with a list of lines.
            StatementsHeaderManager _StatementsHeaderManager = new StatementsHeaderManager(oAuth);

            // Looks up statement D with number 555.
            var testDKNGetByParam = _StatementsHeaderManager.GetInternalByParam(new Model.Custom.StatementsHeaderParam
            {
                Seri_No="D",
                Dekont_No=555
            });

            // Two lines share series D and carry equal Tutar 150 and Miktar 3, one with B_A "B"
            // and the other with B_A "A".
            var testDKNPost = _StatementsHeaderManager.PostInternal(new Model.NetOpenX.StatementsHeader
            {
                Seri_No = "D",
                Kalemler = new List<Model.NetOpenX.Statements>(new Model.NetOpenX.Statements[] { 
                    new Model.NetOpenX.Statements{ 
                        // Tarih is today's date formatted to text and parsed back, which drops the
                        // time of day: a call at 14:35 yields 00:00 of the same day.
                        DekontTip=Model.Enums.JTDekontTip.BEN_ALACAKLI, 
                        Kod="100-01-01-00001", 
                        Miktar=3,
                        Aciklama1="SDFGAFAD",
                        B_A="B",
                        DovTL="T",
                        Tarih=Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd")),
                        Plasiyer="P000001",
                        Proje_Kodu="1",                        
                        Tutar=150                        
                    }, 
                    new Model.NetOpenX.Statements{
                        DekontTip=Model.Enums.JTDekontTip.CARI_ALACAKLI,
                        Kod="101",                        
                        Aciklama1="thsefaef",
                        B_A="A",
                        Tutar=150,
                        Miktar=3,
                        Plasiyer="S000001",
                        Proje_Kodu="1",
                        DovTL="T",
                        DEPO_KODU=1,
                         Tarih=Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd"))
                    }
                })
            });
            #endregion

            #region Query Modülü
            // Sends raw SQL text to the server instead of building a SelectFilter.
            QueryManager _QueryManager = new QueryManager(oAuth);

            // TOP 20 caps the rows on the SQL Server side.
            var testQuery = _QueryManager.GetInternal(@"SELECT TOP 20 * FROM TBLCASABIT");            

            // Sums TUTAR per IO, cash code, branch and name, joining the master table on both code
            // and branch and counting only rows dated after KSSONDEV_D. The line breaks and
            // padding spaces become part of the SQL text.
            var cashTotalsSql = "SELECT SUM(KASA.TUTAR) AS TUTAR, KASA.IO,KASA.KSMAS_KOD,MAS.KSMAS_NAME,KASA.SUBE_KODU from TBLKASA KASA\r\n" +
                "                JOIN TBLKASAMAS MAS ON MAS.KSMAS_KOD = KASA.KSMAS_KOD AND MAS.SUBE_KODU = KASA.SUBE_KODU\r\n" +
                "                WHERE KASA.TARIH > MAS.KSSONDEV_D\r\n                " +
                "group by KASA.IO,KASA.KSMAS_KOD,KASA.SUBE_KODU,MAS.KSMAS_NAME\r\n                " +
                "ORDER BY KSMAS_KOD\r\n                ";
            // Same string overload as the query above, used here with the multi-line statement.
            var cashTotals = _QueryManager.GetInternal(cashTotalsSql);            
            #endregion

            // Ends the session only after every manager has finished, since they all share this
            // oAuth2 instance.
            oAuth.LogOut();

            // Keeps the console window open until a key is pressed.
            Console.ReadKey();
        }
    }
}
