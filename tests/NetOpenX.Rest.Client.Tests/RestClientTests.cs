/*
 * Runs the REST client library against the service started on a free local port. xUnit builds a
 * new instance per test, so every test gets a fresh service with no earlier data, which the counts
 * and empty lists below rely on. All managers in a test share one oAuth2 object, so Login and
 * LogOut change what each of them may do. Results report failure through IsSuccessful and
 * ErrorDesc rather than by throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using NetOpenX.Rest.Client.BLL;
using NetOpenX.Rest.Client.Model;
using NetOpenX.Rest.Client.Model.Custom;
using NetOpenX.Rest.Client.Model.Enums;
using NetOpenX.Rest.Client.Model.NetOpenX;
using Xunit;
using static Tests.StandIn;

namespace NetOpenX.Rest.Client.Tests
{
    // Drives the client library against the REST stand-in, started on a free local port for each test.
    public class RestClientTests : IDisposable
    {
        private readonly Process _service;
        private readonly oAuth2 _oAuth;

        public RestClientTests()
        {
            int port = FreePort();
            _service = Start("NetOpenXRestService.exe", port.ToString());
            // The same port is given to the service and to the client's base address.
            _oAuth = new oAuth2("http://localhost:" + port, 30);
        }

        public void Dispose()
        {
            if (!_service.HasExited)
                _service.Kill();
            _service.Dispose();
        }

        /// <summary>
        /// Logs in with the given password and fixed MSSQL database settings; tests that pass no
        /// password expect the login to succeed.
        /// </summary>
        private RestResult<string> Login(string password = "<dorlevel-password>") => _oAuth.Login(new JLogin
        {
            DorlevelUser = "dorlevel", DorlevelPassword = password, DbType = JNVTTipi.MSSQL, DbName = "GENPORT", DbUser = "sa", DbPassword = "<db-password>"
        });

        [Fact]
        public void Login_WrongPasswordIsRefused_ManagersSaySo_UntilLoggedIn()
        {
            // Built before Login on the shared oAuth2, so the later Login applies to it without
            // building a new manager.
            var companies = new CompaniesManager(_oAuth);
            var refused = Login("wrong");
            Assert.False(refused.IsSuccessful);
            Assert.Equal("Kullanıcı adı veya şifre hatalı.", refused.ErrorDesc);
            // Before a successful login, a manager returns a failure with null Data.
            var denied = companies.GetInternal();
            Assert.False(denied.IsSuccessful);
            Assert.Null(denied.Data);
            Assert.Equal("Oturum açılmamış.", denied.ErrorDesc);

            Assert.True(Login().IsSuccessful);
            Assert.Equal(new[] { "GENPORT | 2026", "GENPORT2025 | 2025" }, companies.GetInternal().Data.Select(c => c.SirketAdi + " | " + c.SirketYili));

            // After LogOut, the same manager is refused again.
            Assert.True(_oAuth.LogOut().IsSuccessful);
            Assert.Equal("Oturum açılmamış.", companies.GetInternal().ErrorDesc);
        }

        [Fact]
        public void Failures_ComeBackAsErrorResults()
        {
            // A second free port that nothing listens on: the login fails with a non-empty
            // description instead of an exception.
            var unreachable = new oAuth2("http://localhost:" + FreePort(), 30).Login(new JLogin());
            Assert.False(unreachable.IsSuccessful);
            Assert.False(string.IsNullOrEmpty(unreachable.ErrorDesc));

            Login();
            // The service refuses plain SQL.
            var query = new QueryManager(_oAuth).GetInternal("SELECT TOP 20 * FROM TBLCASABIT");
            Assert.False(query.IsSuccessful);
            Assert.Contains("SQL çalıştırmaz", query.ErrorDesc);
            // J0001 does not exist yet in this test's fresh service, so reading it fails with a
            // not-found message.
            Assert.Equal("Kayıt bulunamadı: J0001", new ARPsManager(_oAuth).GetInternalById("J0001").ErrorDesc);
        }

        [Fact]
        public void ARPs_CreatedAccountIsReadBackByIdAndByFilter()
        {
            Login();
            var arps = new ARPsManager(_oAuth);
            // Four accounts are posted, J0001 among them, each with the same code in
            // CariTemelBilgi and CariEkBilgi.
            foreach (var code in new[] { "NAW01", "J0001", "NAW02", "NAW03" })
                Assert.True(arps.PostInternal(new ARPs
                {
                    CariTemelBilgi = new ARPsPrimInfo { CARI_KOD = code, CARI_ISIM = "Cari " + code, CARI_IL = "izmir", CM_RAP_TARIH = new DateTime(2026, 1, 2) },
                    CariEkBilgi = new ARPsSuppInfo { CARI_KOD = code, Kull1N = 1 }
                }).IsSuccessful);

            var byId = arps.GetInternalById("J0001");
            Assert.Equal("Cari J0001", byId.Data.CariTemelBilgi.CARI_ISIM);
            Assert.Equal(new DateTime(2026, 1, 2), byId.Data.CariTemelBilgi.CM_RAP_TARIH);
            Assert.Equal(4, arps.GetInternal().Data.Count);
            // Posting an existing code fails.
            Assert.Equal("Kayıt zaten var: J0001", arps.PostInternal(byId.Data).ErrorDesc);

            // Only NAW01, NAW02 and NAW03 match the case-insensitive like. Sorted descending they
            // are NAW03, NAW02, NAW01, and Offset 1 with Limit 1 leaves NAW02. Fields keeps only
            // the code and name, so CARI_IL and Kull1N come back null.
            var page = arps.GetInternal(new SelectFilter
            {
                Limit = 1,
                Offset = 1,
                Filter = "CARI_KOD like '%naw%' AND (CARI_IL = 'izmir' OR Kull1N > 5)",
                Fields = new List<string> { "CARI_KOD", "CARI_ISIM" },
                Sort = new List<SortParam> { new SortParam { Column = "CARI_KOD", SortType = SortParamType.DESC } }
            }).Data;
            var row = Assert.Single(page);
            Assert.Equal("NAW02", row.CariTemelBilgi.CARI_KOD);
            Assert.Equal("Cari NAW02", row.CariTemelBilgi.CARI_ISIM);
            Assert.Null(row.CariTemelBilgi.CARI_IL);
            Assert.Null(row.CariEkBilgi.Kull1N);
            // A malformed filter comes back as a failure.
            Assert.False(arps.GetInternal(new SelectFilter { Filter = "CARI_KOD like" }).IsSuccessful);
        }

        [Fact]
        public void Items_AreCreatedChangedAndDeleted()
        {
            Login();
            var items = new ItemsManager(_oAuth);
            // The post result is not checked here; the reads below show that it took effect.
            items.PostInternal(new Items
            {
                StokTemelBilgi = new ItemsPrimInfo { Stok_Kodu = "S0001", Stok_Adi = "Stok adi", KDV_Orani = 18, Satis_Fiat1 = 124 },
                StokEkBilgi = new ItemsSuppInfo { Stok_Kodu = "S0001", Ingisim = "The stock" }
            });
            // The update sends only Stok_Adi and Ingisim; fields it leaves out, such as
            // Satis_Fiat1, keep their values.
            var put = items.PutInternal("S0001", new Items { StokTemelBilgi = new ItemsPrimInfo { Stok_Adi = "Stok degistiriliyor" }, StokEkBilgi = new ItemsSuppInfo { Ingisim = "ssss" } });
            Assert.True(put.IsSuccessful);

            // The filter matches the new name despite the difference in case.
            var found = Assert.Single(items.GetInternal(new SelectFilter { Filter = "Stok_Adi LIKE '%DEGIS%' AND Satis_Fiat1 > 0", Limit = 20 }).Data);
            Assert.Equal(124, found.StokTemelBilgi.Satis_Fiat1);
            Assert.Equal("ssss", found.StokEkBilgi.Ingisim);
            // StokEkBilgi takes its code from the key given to PutInternal.
            Assert.Equal("S0001", found.StokEkBilgi.Stok_Kodu);

            Assert.True(items.DeleteInternalById("S0001").IsSuccessful);
            Assert.Empty(items.GetInternal().Data);
            // After the delete, deleting or updating the same code fails.
            Assert.False(items.DeleteInternalById("S0001").IsSuccessful);
            Assert.False(items.PutInternal("S0001", found).IsSuccessful);
        }

        [Fact]
        public void ItemSlips_AreCreatedReadCalculatedAndDeleted()
        {
            Login();
            // Only item 051 exists, with KDV_Orani 18; item 999 in the slip is never created.
            new ItemsManager(_oAuth).PostInternal(new Items { StokTemelBilgi = new ItemsPrimInfo { Stok_Kodu = "051", KDV_Orani = 18 } });
            var slips = new ItemSlipsManager(_oAuth);
            Func<bool, ItemSlips> slip = vatIncluded => new ItemSlips
            {
                Seri = "W",
                FatUst = new ItemSlipsHeader { Tip = JTFaturaTip.PERAKENDE_SATIS, CariKod = "00001", Tarih = new DateTime(2026, 3, 4), KDV_DAHILMI = vatIncluded },
                Kalems = new List<ItemSlipLines>
                {
                    new ItemSlipLines { StokKodu = "051", STra_GCMIK = 2, STra_NF = 59, STra_BF = 60 },
                    new ItemSlipLines { StokKodu = "999", STra_GCMIK = 1, STra_NF = 10 }
                }
            };

            // Without VAT included: subtotal 2 × 59 + 1 × 10 = 128, VAT 18% of the 118 on item 051
            // = 21.24, total 149.24.
            var posted = slips.PostInternal(slip(false)).Data.FatUst;
            Assert.Equal("W00000000000001", posted.BelgeNo);
            Assert.Equal(new decimal?[] { 128, 21.24m, 149.24m }, new[] { posted.AraToplam, posted.KdvTutari, posted.GenelToplam });
            // Document numbers are the series letter followed by zero-padded digits, 15 characters
            // in all, and go up by one per post.
            Assert.Equal("W00000000000002", slips.PostInternal(slip(false)).Data.FatUst.BelgeNo);

            var key = new ItemSlipsParam { DocumentType = JTFaturaTip.PERAKENDE_SATIS, DocumentNumber = "W00000000000001", CustomerCode = "00001" };
            Assert.Equal(2, slips.GetInternalByParam(key).Data.Kalems.Count);
            // The id is DocumentType, DocumentNumber and CustomerCode joined by semicolons.
            Assert.True(slips.GetInternalById("PERAKENDE_SATIS;W00000000000002;00001").IsSuccessful);
            Assert.Empty(slips.GetInternal(JTFaturaTip.SATIS_FATURASI).Data);
            // Descending by BelgeNo with Limit 1 returns the later slip.
            var listed = slips.GetInternal(JTFaturaTip.PERAKENDE_SATIS, new SelectFilter { Filter = "CariKod = '00001'", Limit = 1, Sort = new List<SortParam> { new SortParam { Column = "BelgeNo", SortType = SortParamType.DESC } } });
            Assert.Equal("W00000000000002", Assert.Single(listed.Data).FatUst.BelgeNo);

            // With VAT included, the 118 on item 051 splits into 100 net and 18 VAT, giving
            // subtotal 110, VAT 18 and total 128. Calculate assigns no number and stores nothing,
            // as the single slip left after the delete shows.
            var calculated = slips.Calculate(slip(true)).Data.FatUst;
            Assert.Equal(new decimal?[] { 110m, 18m, 128m }, new[] { calculated.AraToplam, calculated.KdvTutari, calculated.GenelToplam });
            Assert.Null(calculated.BelgeNo);

            Assert.True(slips.DeleteInternalByParam(key).IsSuccessful);
            Assert.False(slips.GetInternalByParam(key).IsSuccessful);
            Assert.Single(slips.GetInternal(JTFaturaTip.PERAKENDE_SATIS).Data);
        }

        [Fact]
        public void MixedReceipts_AreCreatedReadAndDeleted()
        {
            Login();
            var receipts = new MixedReceiptsMainManager(_oAuth);
            Assert.True(receipts.PostInternal(new MixedReceiptsMain
            {
                IslemTarihi = new DateTime(2015, 10, 27), KasaKod = "01", BelgeNo = "45454545", CariKod = "00001", DOVTIP = 0,
                Tahsilats = new List<MixedReceipts> { new MixedReceipts { Aciklama = "a", SozKodu = "NAKİT", Tutar = 15 }, new MixedReceipts { Aciklama = "b", Tutar = 20 } }
            }).IsSuccessful);

            // The id joins KasaKod, BelgeNo, CariKod and IslemTarihi with semicolons.
            var byId = receipts.GetInternalById("01;45454545;00001;2015-10-27").Data;
            // The second line sets no SozKodu, and none is filled in.
            Assert.Equal(new[] { "NAKİT", null }, byId.Tahsilats.Select(t => t.SozKodu));
            var key = new MixedReceiptsMainParam { KasaKod = "01", BelgeNo = "45454545", CariKod = "00001", IslemTarihi = new DateTime(2015, 10, 27) };
            // 15 + 20 = 35.
            Assert.Equal(35, receipts.GetInternalByParam(key).Data.Tahsilats.Sum(t => t.Tutar));

            Assert.True(receipts.DeleteInternalByParam(key).IsSuccessful);
            Assert.False(receipts.GetInternalByParam(key).IsSuccessful);
        }

        [Fact]
        public void Statements_AreNumberedPerSeriesAndReadBack()
        {
            Login();
            var statements = new StatementsHeaderManager(_oAuth);
            Func<string, StatementsHeader> statement = series => new StatementsHeader
            {
                Seri_No = series,
                Kalemler = new List<Statements>
                {
                    new Statements { DekontTip = JTDekontTip.BEN_ALACAKLI, Kod = "100-01-01-00001", B_A = "B", Tutar = 150, Tarih = new DateTime(2026, 3, 4) },
                    new Statements { DekontTip = JTDekontTip.CARI_ALACAKLI, Kod = "101", B_A = "A", Tutar = 150, DEPO_KODU = 1 }
                }
            };
            // Numbers run per series: D gets 1, E starts its own count at 1, and the next D gets
            // 2.
            Assert.Equal(1, statements.PostInternal(statement("D")).Data.Dekont_No);
            Assert.Equal(1, statements.PostInternal(statement("E")).Data.Dekont_No);
            Assert.Equal(2, statements.PostInternal(statement("D")).Data.Dekont_No);

            var read = statements.GetInternalByParam(new StatementsHeaderParam { Seri_No = "D", Dekont_No = 2 }).Data;
            Assert.Equal(2, read.Kalemler.Count);
            Assert.Equal(JTDekontTip.CARI_ALACAKLI, read.Kalemler[1].DekontTip);
            Assert.Equal(new DateTime(2026, 3, 4), read.Kalemler[0].Tarih);
            // No third D statement exists, so the read fails.
            Assert.False(statements.GetInternalByParam(new StatementsHeaderParam { Seri_No = "D", Dekont_No = 3 }).IsSuccessful);
        }
    }
}
