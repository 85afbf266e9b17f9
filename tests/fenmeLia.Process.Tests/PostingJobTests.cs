/*
 * Posts statement lines through ProcessHelper's voucher methods and reads the written rows back
 * from ErpDatabase. An empty string from a posting method means success; the journal test shows a
 * non-empty one once SQL Server is needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using fenmeLia.Models;
using jalriLioBanking.Common.Models;
using jalriLioBanking.Common.Models.Enums;
using Xunit;

namespace fenmeLia.Process.Tests
{
    /// <summary>
    /// One test per voucher the add-on posts through the ERP's COM library, read back from the stand-in.
    /// </summary>
    public class PostingJobTests : ErpFixture
    {
        [Fact]
        public void HavaleEftVirmanFisiOlustur_posts_the_transfer_and_tags_its_bank_row()
        {
            var item = Line((int)TransactionVoucherType.Virman, -1500.25, "B", "U-1");
            item.ErpBankCode = "BNK02";
            item.ReceiverIban = Iban;
            item.DekontNo = "778";

            Assert.Equal("", ProcessHelper.HavaleEftVirmanFisiOlustur(item));

            var log = Assert.Single(Rows("TBLBNKLOGTRA"));
            // The line is B with -1500.25, yet the log row holds BA "A" and a positive 1500.25, so
            // the side is flipped and the sign dropped; ISLEMTIPI 2 is what Virman writes.
            Assert.Equal((2, "BNK01", "BNK02", 1500.25, "A"), ((int)log["ISLEMTIPI"], log["NETHESKODU"], log["KARSIHESKOD"], (double)log["TUTAR"], log["BA"]));
            Assert.Equal(("EKSTRE ACIKLAMASI", "EKSTRE ACIKLAMASI", Iban, "778", Day.Date), (log["ACIKLAMA"], log["KARSIACIKLAMA"], log["KARSIIBANNO"], log["DEKONTNO"], (DateTime)log["BNKOPTARIH"]));
            // YEDEK15 of the bank row carries the line's UniqueId, tying the posted row to its
            // statement line.
            Assert.Equal("U-1", Assert.Single(Rows("TBLBNKHESTRA"))["YEDEK15"]);
        }

        [Fact]
        public void BankaBorcAlacakFisiOlustur_posts_one_dekont_with_two_lines_per_item()
        {
            var first = Line(3, 250, "A", "U-1");
            first.DekontSeriNo = "BD";
            first.ErpCustomerCode = "C001";
            first.CurrentReportCode = "R1";
            var second = Line(3, -90, "B", "U-2");
            second.DekontSeriNo = "BD";
            second.AccountingCode = "770.01";
            second.GeneralExplanation = "MASRAF";

            Assert.Equal("", ProcessHelper.BankaBorcAlacakFisiOlustur(new List<DorlevelAccountSummaryData> { first, second }));

            var lines = Rows("TBLDEKOTRA");
            // Each item gives a bank line and a counter line: the A item of 250 debits BNK01 and
            // credits customer C001, while the B item of -90 credits BNK01 and debits account
            // 770.01, both as positive amounts.
            Assert.Equal(new[] { "B|BNK01|B|250", "C|C001|A|250", "B|BNK01|A|90", "M|770.01|B|90" }, lines.Select(l => $"{l["C_M"]}|{l["KOD"]}|{l["B_A"]}|{l["TUTAR"]}"));
            // Both items share one dekont, numbered BD1 from series BD and the first number.
            Assert.All(lines, l => Assert.Equal("BD1", l["FISNO"]));
            // The first item has no GeneralExplanation and keeps the statement text; the second's
            // MASRAF replaces it on both its lines.
            Assert.Equal(new[] { "EKSTRE ACIKLAMASI", "EKSTRE ACIKLAMASI", "MASRAF", "MASRAF" }, lines.Select(l => l["ACIKLAMA1"]));
            Assert.Equal("R1", lines[1]["CRAPKOD"]);
            Assert.Equal(new[] { "U-1", "U-2" }, Rows("TBLBNKHESTRA").Select(r => r["YEDEK15"]));
        }

        [Fact]
        public void CekSenetFisiOlustur_pays_each_cheque_of_the_line_from_the_bank()
        {
            var item = Line((int)TransactionVoucherType.Cek, -4000, "B", "U-1");
            item.ErpCheckBillNo = "CK-1;CK-2";
            item.DekontSeriNo = "CS";

            Assert.Equal("", ProcessHelper.CekSenetFisiOlustur(item));

            var rows = Rows("TBLCEKSENDEK");
            // Splitting "CK-1;CK-2" on ';' gives two rows, and each carries the whole 4000, not a
            // share of it.
            Assert.Equal(new[] { "CK-1", "CK-2" }, rows.Select(r => r["SC_NO"]));
            Assert.All(rows, r => Assert.Equal((2, "BNK01", "B", 4000.0, "CS", "EKSTRE ACIKLAMASI"), ((int)r["CEKSENTIP"], r["BANKAKODU"], r["C_M"], (double)r["DEKTUTAR"], r["SERI_NO"], r["DEKONTACIK"])));
        }

        [Fact]
        public void KasaFisiOlustur_moves_the_amount_between_cash_box_and_bank()
        {
            var item = Line(8, -300, "B", "U-1");
            item.ErpSafeDepositCode = "KASA1";
            item.ErpBankCode = "BNK01";

            Assert.Equal("", ProcessHelper.KasaFisiOlustur(item));

            var kasa = Assert.Single(Rows("TBLKASA"));
            // A B line of -300 yields cash row IO "G" and bank row BA "A", both for 300; the A
            // case in RuleTests gives IO "C".
            Assert.Equal(("KASA1", "G", "B", "BNK01", 300.0, "1"), (kasa["KSMAS_KOD"], kasa["IO"], kasa["TIP"], kasa["KOD"], (double)kasa["TUTAR"], kasa["FISNO"]));
            var bank = Assert.Single(Rows("TBLBNKHESTRA"));
            Assert.Equal(("A", "U-1", "EKSTRE ACIKLAMASI"), (bank["BA"], bank["YEDEK15"], bank["ACIKLAMA"]));
        }

        [Fact]
        public void YevmiyeFisiOlustur_posts_the_journal_and_needs_SQL_Server_to_tag_its_lines()
        {
            var first = Line(10, 100, "A", "U-1");
            first.ErpBankAccountingCode = "102.01";
            first.AccountingCode = "120.01";
            var second = Line(10, -40, "B", "U-2");
            second.ErpBankAccountingCode = "102.01";
            second.AccountingCode = "770.01";

            var result = ProcessHelper.YevmiyeFisiOlustur(new List<DorlevelAccountSummaryData> { first, second });

            var lines = Rows("TBLMUHFIS");
            // Trace: the A line of 100 puts bank account 102.01 on BA 1 and 120.01 on BA 2; the B
            // line of -40 reverses this with 770.01.
            Assert.Equal(new[] { "102.01|1|100", "120.01|2|100", "102.01|2|40", "770.01|1|40" }, lines.Select(l => $"{l["HES_KOD"]}|{l["BA"]}|{l["TUTAR"]}"));
            // Both lines share the first journal number, zero-padded to 15 digits, and the date
            // without its 14:20 time.
            Assert.All(lines, l => Assert.Equal(("000000000000001", Day.Date), (l["FISNO"], (DateTime)l["TARIH"])));
            // GetYevmiyeDetaySira reads the lines' SIRA from SQL Server, so the GUID tagging stops there.
            Assert.NotEqual("", result);
            Assert.All(lines, l => Assert.Null(l["GUID"]));
        }

        [Fact]
        public void PosFisiOlustur_posts_card_bank_collection_and_commission_lines()
        {
            ProcessHelper.SetBnkHesSabits();
            BankPosTransaction Pos(string id, string gross, string commission, DateTime valor) => new BankPosTransaction
            {
                posTransactionId = id, ftpBank = "BANKA", posNumber = "P1", merchantNumber = "M1", transactionDate = Day, historyOfValor = valor, currency = "TL",
                grossAmount = gross, commissionAmount = commission, contributionAmount = "0", serviceCommissionAmount = "0", transmissionType = 2,
                receiptSerialNo = "PS", erpBankCode = "BNK01", erpBankCodeForPos = "KKB01", accountingCode = "653.01"
            };

            // Amounts are strings with a comma decimal, and commissions are negative.
            var result = ProcessHelper.PosFisiOlustur(new List<BankPosTransaction> { Pos("T1", "1000,50", "-20,50", Day.AddDays(1)), Pos("T2", "500", "-10", Day.AddDays(2)) });

            Assert.Equal(new[] { "T1|PS1|", "T2|PS1|" }, result.Select(r => $"{r.PosTransactionId}|{r.ErpFicheNo}|{r.TransactionResult}"));
            var lines = Rows("TBLDEKOTRA");
            // Trace: one card line for the gross total 1000.50 + 500 = 1500.5, one bank line per
            // transaction for 1000.50 - 20.50 = 980 and 500 - 10 = 490, and one commission line
            // for 20.50 + 10 = 30.5.
            Assert.Equal(new[] { "B|KKB01|A|1500.5", "B|BNK01|B|980", "B|BNK01|B|490", "M|653.01|B|30.5" }, lines.Select(l => $"{l["C_M"]}|{l["KOD"]}|{l["B_A"]}|{Text(l["TUTAR"])}"));
            // The first line's value date is the transaction day, not either historyOfValor.
            Assert.Equal(Day.Date, (DateTime)lines[0]["VALORTRH"]);
            Assert.Equal(new[] { "T1", "T1", "T2" }, Rows("TBLBNKHESTRA").Select(r => (string)r["YEDEK15"]));
        }

        [Fact]
        public void Card_updates_write_the_counterparty_account_once()
        {
            // This row maps the fixture's branch 0 to ISLETME_KODU 3, which the card row takes.
            NetOpenX50.ErpDatabase.Insert("TBLSUBELER", ("SUBE_KODU", 0), ("ISLETME_KODU", 3));
            var item = Line(1, 10, "B", "U-1");
            item.Currency = "TRY";
            item.ErpCustomerCode = "C001";
            item.ReceiverBankCode = "000062";
            item.ReceiverBranchCode = "0541";
            item.ReceiverAccountNo = "6297979";
            item.ReceiverIban = Iban + " ";

            ProcessHelper.UpdateCustomerCard(item);
            ProcessHelper.UpdateCustomerCard(item);

            var card = Assert.Single(Rows("TBLCABNKSABIT"));
            // Receiver bank code 000062 is cut to 0062, the IBAN's trailing space is dropped, and
            // the second call added no row.
            Assert.Equal(("3", "C001", "0062", "0541", "6297979", "H", Iban, "0"), (Text(card["ISLETME_KODU"]), card["CARIKODU"], card["BANKAKODU"], card["SUBEKODU"], card["BANKAHESNO"], card["DEFAULTMU"], card["IBANNO"], Text(card["YEDEK3"])));

            NetOpenX50.ErpDatabase.Insert("TBLBNKHESSABIT", ("NETHESKODU", "BNK02"), ("IBANNO", ""), ("BANKAHESNO", "1"));
            NetOpenX50.ErpDatabase.Insert("TBLBNKLOGTRA", ("REFERANSNO", "R9"), ("KARSIIBANNO", ""));
            item = Line(2, 10, "B", "U-2");
            item.Currency = "TRY";
            item.ErpBankCode = "BNK02";
            item.ReceiverIban = Iban;
            item.ReceiverAccountNo = "0000";

            ProcessHelper.UpdateBankCard(item);
            ProcessHelper.UpdateDekoTraTableForIban(Iban, "R9");
            ProcessHelper.UpdateDekoTraTableForIban("TR00BAD", "R9");

            // The IBAN is filled on the bank card, but BANKAHESNO keeps 1 rather than taking
            // ReceiverAccountNo 0000.
            Assert.Equal((Iban, "1"), (Rows("TBLBNKHESSABIT")[0]["IBANNO"], Rows("TBLBNKHESSABIT")[0]["BANKAHESNO"]));
            // The call with TR00BAD leaves the IBAN written by the first call in place.
            Assert.Equal(Iban, Rows("TBLBNKLOGTRA")[0]["KARSIIBANNO"]);
        }
    }
}
