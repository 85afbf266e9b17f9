/*
 * Drives the ProcessHelper and Logic calls that open ERP forms, windows or lookups, then checks
 * what ErpClient.OpenedForms, ErpDatabase and the account summary window show afterwards.
 */
using System.Linq;
using System.Windows.Forms;
using NetOpenX50;
using Xunit;

namespace fenmeLia.Process.Tests
{
    /// <summary>
    /// The jobs that go through the ERP client hosting the add-on (its stand-in here).
    /// </summary>
    public class HostJobTests : ErpFixture
    {
        [Fact]
        public void OpenAccountSummary_opens_one_summary_of_the_account_over_the_dashboard()
        {
            using (var dashboard = new Dashboard())
            {
                dashboard.Show();
                var logic = new Logic();
                const string account = "{\"BankCode\":\"0\",\"AccountId\":\"17\",\"AccountNo\":\"6297979\",\"Iban\":\"" + Iban + "\",\"Currency\":\"TL\"}";

                // The third argument is a JSON array of [account JSON, bank name] pairs; the pair
                // here becomes the list entry "Banka B 111 ".
                logic.OpenAccountSummary(account, "Banka A", "[[\"{\\\"AccountNo\\\":\\\"111\\\"}\",\"Banka B\"]]", dashboard);
                var first = logic.AccountSummary;
                // A second call for the same account must reuse the open window rather than make
                // another, which the Assert.Same below checks.
                logic.OpenAccountSummary(account, "Banka A", "", dashboard);

                Assert.Same(first, logic.AccountSummary);
                Assert.True(first.Visible);
                Assert.Equal("Hesap Özeti - Banka A", first.Text);
                Assert.Contains($"Hesap No: 6297979\nIBAN: {Iban}\n", first.Controls.OfType<Label>().Single().Text);
                Assert.Contains("Banka B 111 ", first.Controls.OfType<ListBox>().Single().Items.Cast<string>());
                first.Close();
                // Once the first window is closed, the next call creates a new one.
                logic.OpenAccountSummary(account, "Banka C", "", dashboard);
                Assert.NotSame(first, logic.AccountSummary);
                logic.AccountSummary.Close();
            }
        }

        [Fact]
        public void OpenErpSlip_opens_the_ERP_form_of_the_voucher_type()
        {
            var line = new fenmeLia.Models.DorlevelAccountSummaryData { VoucherType = 4, DebitOrCredit = "A", ErpCheckBillNo = "CK-1", Date = new System.DateTime(2024, 2, 5), ErpFicheNoNew = "000000000000007" };
            ProcessHelper.OpenErpSlip(line, false);
            line.ErpCheckBillNo = "CK-1;CK-2";
            line.DebitOrCredit = "B";
            ProcessHelper.OpenErpSlip(line, true);
            line.VoucherType = 10;
            ProcessHelper.OpenErpSlip(line, false);

            // Each call adds one form: type 4 with A opens form 9 with the cheque number, type 4
            // with B and two cheques opens form 10 in edit mode with no parameters, and type 10
            // opens form 12 with year 2024, month 2 and the fiche number.
            Assert.Equal(new[] { "9|2|CK-1|False", "10|2||True", "12|4|2024,2,000000000000007|False" },
                ErpClient.OpenedForms.Select(f => $"{f.FormNo}|{f.OriginFormType}|{string.Join(",", f.Parameters)}|{f.Edit}"));
        }

        [Fact]
        public void Lookups_return_the_chosen_row_of_the_ERP_view()
        {
            // The row with ISLETME_KODU -3 is inserted first, yet the lookup is expected to return
            // C001.
            ErpDatabase.Insert("CARIANA", ("CARI_KOD", "GIZLI"), ("CARI_ISIM", "X"), ("CARI_ADRES", ""), ("ISLETME_KODU", -3));
            ErpDatabase.Insert("CARIANA", ("CARI_KOD", "C001"), ("CARI_ISIM", "ALICI"), ("CARI_ADRES", ""), ("ISLETME_KODU", 1));
            ErpDatabase.Insert("KASAMAS", ("KSMAS_KOD", "USDKASA"), ("KSMAS_NAME", "Döviz"), ("DOVIZTIPI", 1));
            ErpDatabase.Insert("KASAMAS", ("KSMAS_KOD", "TLKASA"), ("KSMAS_NAME", "Merkez"), ("DOVIZTIPI", 0));

            Assert.Equal("C001", ProcessHelper.GetErpCustomerCodeFromLookUp());
            // Called with "0,7", the lookup is expected to return the DOVIZTIPI 0 cash box, not
            // the DOVIZTIPI 1 one.
            Assert.Equal("TLKASA", ProcessHelper.GetSafeDepositCodeFromLookUp("0,7"));
        }
    }
}
