/*
 * Gives every test class the same starting point. The constructor rebuilds ProcessHelper's static
 * settings, log writers, voucher-type table and firm settings, then empties ErpDatabase,
 * ErpClient.OpenedForms and three private caches, so each test begins with nothing posted and
 * nothing cached. The helpers below build statement lines and read table rows back for the
 * asserts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using fenmeLia.Models;
using fenmeLia.Process;
using fenmeLia.Settings;
using jalriLioBanking.Common;
using jalriLioBanking.Common.ExternalTables;
using NetOpenX50;
using Xunit;
using static Tests.StandIn;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace fenmeLia.Process.Tests
{
    /// <summary>
    /// Sets ProcessHelper up as the host does, with the ERP's SQL Server pointed at a closed local
    /// port (there is none here), and empties the ERP stand-in before each test.
    /// </summary>
    public abstract class ErpFixture
    {
        protected ErpFixture()
        {
            // Connect Timeout=2 keeps each SQL Server attempt made by the code under test short,
            // since nothing answers on the port from FreePort.
            var connection = $"Data Source=127.0.0.1,{FreePort()};Initial Catalog=FIRMA;User ID=sa;Password=x;Connect Timeout=2";
            var logFolder = Path.Combine(Path.GetTempPath(), "fenmeLia.Process.Tests");
            ProcessHelper.AppSettings = new AppSettings
            {
                DbInfo = { Connection = connection, DatabaseName = "FIRMA", Username = "sa", Password = "x" },
                FirmInfo = { Username = "ERPUSER", SSOToken = "sso-token", Branch = 0, FirmNumber = 1 }
            };
            ProcessHelper.Log = new Log(logFolder);
            ProcessHelper.PosLogger = new PosLog(logFolder);
            ProcessHelper.VoucherTypeTable = new VoucherType(connection, ProcessHelper.Log);
            ProcessHelper.FirmSettings = new FirmSettings();
            ErpDatabase.Clear();
            ErpClient.OpenedForms.Clear();
            // ProcessHelper keeps these caches in static fields, so a list put in by one test
            // would otherwise still be there in the next; tests run one at a time for the same
            // reason.
            SetCache("BnkHesSabits", null);
            SetCache("CariSabits", null);
            SetCache("CheckBills", null);
        }

        /// <summary>Fills a cache that SetBnkHesSabits, SetCariSabits or SetCheckBills load from SQL Server.</summary>
        protected static void SetCache(string name, object value) =>
            typeof(ProcessHelper).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);

        protected static List<Dictionary<string, object>> Rows(string table) => ErpDatabase.Rows(table);

        /// <summary>
        /// Invariant culture makes numbers read back as text use a dot, so 1500.5 compares as
        /// "1500.5" on any machine.
        /// </summary>
        protected static string Text(object value) => Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);

        protected static readonly DateTime Day = new DateTime(2024, 3, 15, 14, 20, 0);

        /// <summary>
        /// Every line starts from bank BNK01, date Day and the text EKSTRE ACIKLAMASI; tests
        /// override fields only where a case needs it.
        /// </summary>
        protected static DorlevelAccountSummaryData Line(int voucherType, double amount, string debitOrCredit, string uniqueId) => new DorlevelAccountSummaryData
        {
            UniqueId = uniqueId, AccountBankName = "Banka", AccountNumber = "12345", Date = Day, Amount = amount, StringAmount = amount.ToString(),
            Currency = "TL", OppositeCurr = "TL", DebitOrCredit = debitOrCredit, VoucherType = voucherType, NetHesCode = "BNK01", Description = "EKSTRE ACIKLAMASI"
        };

        public const string Iban = "TR330006100519786457841326";
    }
}
