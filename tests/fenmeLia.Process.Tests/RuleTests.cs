/*
 * Checks the rules the posting jobs depend on by filling ProcessHelper's caches directly with
 * SetCache, so matching and descriptions run without SQL Server. Where a rule does reach SQL
 * Server, the test asserts the failure the fixture's closed port causes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using fenmeLia.Models;
using jalriLioBanking.Common.Models;
using jalriLioBanking.Common.Models.Enums;
using NetOpenX50;
using Xunit;

namespace fenmeLia.Process.Tests
{
    /// <summary>
    /// The rules the jobs rest on: IBAN and account matching, descriptions, currency codes, voucher
    /// types and the rule sheet's checks.
    /// </summary>
    public class RuleTests : ErpFixture
    {
        /// <summary>
        /// Builds an A or B line of 100 with dekont number 55 whose slip settings pass the bank's
        /// description on; the transfer, cash and dekont cases below start from it.
        /// </summary>
        static DorlevelAccountSummaryData Transfer(int voucherType, string debitOrCredit)
        {
            var line = Line(voucherType, 100, debitOrCredit, "U");
            line.DekontNo = "55";
            line.TransactionSlipSettings = new SlipSettings { IsPassDescriptionFromBank = true };
            return line;
        }

        [Fact]
        public void Account_and_description_matching()
        {
            SetCache("CariSabits", new List<CariSabitDetail>
            {
                new CariSabitDetail { CariKod = "C1", CariIsim = "Çağrı Şirketi", VergiNumarasi = "" },
                new CariSabitDetail { CariKod = "C2", CariIsim = "", VergiNumarasi = "1234567890" },
                new CariSabitDetail { CariKod = "C3", IbanNo = Iban }
            });
            // The name Çağrı Şirketi is found as CAGRI SIRKETI in upper-case ASCII text, so
            // matching disregards case and those Turkish letters.
            Assert.Equal("C1", ProcessHelper.GetMatchedCustomerCodeByIbanOrAccountNo("", "", null, "EFT CAGRI SIRKETI FATURA", TransactionVoucherType.Receipt));
            Assert.Equal("C2", ProcessHelper.GetMatchedCustomerCodeByIbanOrAccountNo(null, null, null, "VKN 1234567890 ODEME", TransactionVoucherType.CreditTransactionDetail));
            Assert.Equal("C3", ProcessHelper.GetMatchedCustomerCodeByIbanOrAccountNo(null, null, null, "GELEN " + Iban.Substring(0, 4) + " " + Iban.Substring(4), TransactionVoucherType.DebitTransactionDetail));
            // The description that matched C1 as a Receipt gives null as a Payment, so the voucher
            // type limits which matches apply.
            Assert.Null(ProcessHelper.GetMatchedCustomerCodeByIbanOrAccountNo("", "", null, "EFT CAGRI SIRKETI FATURA", TransactionVoucherType.Payment));
            Assert.Null(ProcessHelper.GetMatchedCustomerCodeByIbanOrAccountNo("", "", null, "BILINMEYEN", TransactionVoucherType.Receipt));

            SetCache("CheckBills", new List<CheckBillModel>
            {
                new CheckBillModel { CheckBillNo = "CK-7", ScYeri = "C", CekSenType = TCekSenType.csBCEK },
                new CheckBillModel { CheckBillNo = "CK-8", ScYeri = "T", CekSenType = TCekSenType.csMCEK }
            });
            Assert.Equal("CK-7", ProcessHelper.GetErpChecksByDescription("CEK ODEMESI CK-7 CK-8", TCekSenType.csBCEK).Single().CheckBillNo);
            // Both numbers appear in the text; each call returns only the cheque whose CekSenType
            // equals the type asked for.
            Assert.Equal("CK-8", ProcessHelper.GetErpChecksByDescription("CEK ODEMESI CK-7 CK-8", TCekSenType.csMCEK).Single().CheckBillNo);

            // Bank and branch codes are joined with '-' even when one side is empty; with both
            // null the result is empty.
            Assert.Equal(("0062-", "-123", ""), (ProcessHelper.GetReceiverBankBranchCode("0062", ""), ProcessHelper.GetReceiverBankBranchCode("", "123"), ProcessHelper.GetReceiverBankBranchCode(null, null)));
            // A non-empty IBAN wins over the account number; with no IBAN the account number is
            // used, and with neither the result is empty.
            Assert.Equal((Iban, "6297979", ""), (ProcessHelper.GetReceiverAccountIban(Iban, "6297979"), ProcessHelper.GetReceiverAccountIban("", "6297979"), ProcessHelper.GetReceiverAccountIban(null, "")));
        }

        [Fact]
        public void Transfer_type_direction_and_descriptions()
        {
            SetCache("BnkHesSabits", new List<BnkHesSabitDetail>
            {
                new BnkHesSabitDetail { NetHesKodu = "BNK01", TcmbBankaKodu = "0062", Aciklama = "GARANTI TL" },
                new BnkHesSabitDetail { NetHesKodu = "BNK02", TcmbBankaKodu = "0062", Aciklama = "GARANTI EK" },
                new BnkHesSabitDetail { NetHesKodu = "BNK03", TcmbBankaKodu = "0010", Aciklama = "ZIRAAT TL" }
            });
            SetCache("CariSabits", new List<CariSabitDetail> { new CariSabitDetail { CariKod = "C001", CariIsim = "ALICI AS" } });

            var sameBank = Transfer((int)TransactionVoucherType.HavaleEft, "B");
            sameBank.ErpBankCode = "BNK02";
            var otherBank = Transfer((int)TransactionVoucherType.HavaleEft, "A");
            otherBank.ErpBankCode = "BNK03";
            var customer = Transfer((int)TransactionVoucherType.HavaleEft, "B");
            customer.ErpCustomerCode = "C001";
            var virman = Transfer((int)TransactionVoucherType.Virman, "A");
            virman.ErpBankCode = "BNK02";
            // GeneralExplanation replaces only ACIKLAMA on the virman row; YEVACIKLAMA keeps the
            // built text.
            virman.GeneralExplanation = "ELLE YAZILAN";
            virman.ReceiverIban = "TR330006100519786457841327";
            otherBank.ReceiverIban = Iban;
            foreach (var item in new[] { sameBank, otherBank, customer, virman })
                Assert.Equal("", ProcessHelper.HavaleEftVirmanFisiOlustur(item));

            // Trace: BNK02 shares TCMB code 0062 with the line's own bank BNK01, so it reads
            // HAVALE; BNK03 has 0010 and reads EFT. The text is the kind, dekont number 55 and the
            // other account's Aciklama, while KARSIACIKLAMA names BNK01. ISLEMTIPI is 1 for banks,
            // 0 for the customer and 2 for virman, and BA is opposite to each line's side.
            Assert.Equal(new[]
            {
                "1|A|BNK02|HAVALE 55 NOLU DEKONT GARANTI EK|HAVALE 55 NOLU DEKONT GARANTI EK|HAVALE GARANTI TL|",
                "1|B|BNK03|EFT 55 NOLU DEKONT ZIRAAT TL|EFT 55 NOLU DEKONT ZIRAAT TL|EFT GARANTI TL|",
                "0|A|C001|HAVALE 55 NOLU DEKONT ALICI AS|HAVALE 55 NOLU DEKONT ALICI AS|HAVALE GARANTI TL|0001",
                "2|B|BNK02|ELLE YAZILAN|VIRMAN GARANTI EK|VIRMAN GARANTI TL|"
            }, Rows("TBLBNKLOGTRA").Select(r => $"{r["ISLEMTIPI"]}|{r["BA"]}|{r["KARSIHESKOD"]}|{r["ACIKLAMA"]}|{r["YEVACIKLAMA"]}|{r["KARSIACIKLAMA"]}|{r["KARSIBANKAKODU"]}"));
            // Only otherBank's ReceiverIban reaches KARSIIBANNO; the virman's is not written.
            Assert.Equal(new[] { null, Iban, null, null }, Rows("TBLBNKLOGTRA").Select(r => (string)r["KARSIIBANNO"]));

            var cash = Transfer(8, "A");
            cash.Amount = 75;
            cash.ErpSafeDepositCode = "KASA1";
            cash.ErpBankCode = "BNK01";
            Assert.Equal("", ProcessHelper.KasaFisiOlustur(cash));
            var kasa = Rows("TBLKASA").Single();
            // An A cash line of 75 gives IO "C", and the cash row text is the bank's Aciklama,
            // then .KODU: and its code.
            Assert.Equal(("C", "GARANTI TL .KODU:BNK01", "1"), (kasa["IO"], kasa["ACIKLAMA"], kasa["FISNO"]));
            Assert.Equal("NAKİT YATIRILAN", Rows("TBLBNKHESTRA").Last()["ACIKLAMA"]);
            // The accounting transfer row names cash fiche number 1 after .YAT.FNO:.
            Assert.Equal("GARANTI TL .YAT.FNO:1", Rows("TBLMUHAGEC").Single()["ACIKLAMA"]);

            var dekont = Transfer(3, "A");
            dekont.DekontSeriNo = "BD";
            dekont.AccountingCode = "600.01";
            dekont.Description = new string('X', 60);
            Assert.Equal("", ProcessHelper.BankaBorcAlacakFisiOlustur(new List<DorlevelAccountSummaryData> { dekont }));
            // With a 60-character description, every dekont line carries series and number, BD/1,
            // as ACIKLAMA1 instead.
            Assert.All(Rows("TBLDEKOTRA"), l => Assert.Equal("BD/1", l["ACIKLAMA1"]));
        }

        [Fact]
        public void Currency_codes_and_cheque_rules()
        {
            // An unknown currency code fails before any SQL Server call, while TRY passes that
            // step and then fails on the connection.
            Assert.Throws<InvalidOperationException>(() => ProcessHelper.ControlIban(Iban, "XYZ"));
            Assert.Throws<System.Data.SqlClient.SqlException>(() => ProcessHelper.ControlIban(Iban, "TRY"));
            // ControlAccountNo returns false here instead of throwing.
            Assert.False(ProcessHelper.ControlAccountNo("6297979", "TL"));

            var cheque = Transfer((int)TransactionVoucherType.Senet, "A");
            cheque.OppositeCurr = "USD";
            // The cheque side of the message is OppositeCurr and the transaction side is Currency.
            Assert.Equal("Çek / Senet 'e ait para birim ile işlem para birimi aynı olmalıdır. Çek-senet para birimi:USD işlem para birimi:TL", ProcessHelper.CekSenetFisiOlustur(cheque));
            var notCheque = Transfer(3, "A");
            notCheque.ErpCheckBillNo = "CK-1";
            // A type-3 line with a cheque number is refused with a message, and neither case
            // writes a cheque row.
            Assert.NotEqual("", ProcessHelper.CekSenetFisiOlustur(notCheque));
            Assert.Empty(Rows("TBLCEKSENDEK"));
        }

        [Fact]
        public void Rule_sheet_checks()
        {
            var headers = new List<ExcelColumnHeader> { new ExcelColumnHeader { Value = "Cari Hesap Kodu", Row = "F" } };
            var settings = new List<SlipSettings> { new SlipSettings { TransactionVoucherType = 1, ErpCustomerCode = "C1" }, new SlipSettings { TransactionVoucherType = 99 } };
            var messages = new List<string[]> { new[] { "(Satır: 2) Fiş Türü bilgisi geçersizdir." }, new[] { "Bankanın banka entegrasyonu aktif değildir" } };

            // With error messages already in the list the result is empty, also with null
            // settings; the empty message array used below gives a result instead.
            Assert.Empty(ProcessHelper.GetRuleDefinitionsCheckFromExcelSheetDorlevel(headers, settings, "idm", "tenant", messages));
            Assert.Empty(ProcessHelper.GetRuleDefinitionsCheckFromExcelSheetDorlevel(headers, null, "idm", "tenant", messages));
            Assert.Equal("F", ProcessHelper.GetExcelColumnsRowDorlevel(headers, "Cari Hesap Kodu"));
            // A header name not in the list throws NullReferenceException rather than returning
            // null.
            Assert.Throws<NullReferenceException>(() => ProcessHelper.GetExcelColumnsRowDorlevel(headers, "Proje Kodu"));

            // A row that passes the sheet's own checks is looked up in the ERP; without SQL Server each
            // such row comes back as one "Hatali" response carrying the connection error.
            var checkedRow = ProcessHelper.GetRuleDefinitionsCheckFromExcelSheetDorlevel(headers, settings.Take(1).ToList(), "idm", "tenant", new List<string[]> { new string[0] });
            Assert.Equal("Hatali", checkedRow.Single().SuccessMessage);
            Assert.Null(checkedRow.Single().RuleDefinitions);
        }
    }
}
