/*
 * ProcessHelper's static settings, both logs, the voucher-type table and the firm settings are
 * assigned before Application.Run. They are therefore already in place when the Shown handler
 * calls Logic and ProcessHelper. The dashboard's Shown event does all of the work and then closes
 * the form, and the result it sets becomes the exit code.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using fenmeLia.Models;
using fenmeLia.Process;
using fenmeLia.Settings;
using jalriLioBanking.Common;
using jalriLioBanking.Common.ExternalTables;
using NetOpenX50;
using Newtonsoft.Json.Linq;

namespace fenmeLia.Example
{
    /// <summary>
    /// Does the host's part for the add-on: sets it up, shows the dashboard, opens the summary of the
    /// input's account and posts the input's statement line as a transfer voucher on the ERP stand-in.
    /// usage: fenmeLia.exe statement-line.json [sql server port]
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            // The input must hold "account", "bankName" and "line", and args[0] is read without a
            // check.
            var input = JObject.Parse(File.ReadAllText(args[0]));
            // The port defaults to 1433 when no second argument is given, and the connection gives
            // up after 2 seconds.
            var connection = $"Data Source=127.0.0.1,{(args.Length > 1 ? args[1] : "1433")};Initial Catalog=FIRMA;User ID=sa;Password=;Connect Timeout=2";
            // Both logs share this folder and are told apart by prefix, for example
            // Log_20240101.txt and PosLog_20240101.txt for the same day.
            var logFolder = Path.Combine(Path.GetTempPath(), "fenmeLia");
            ProcessHelper.AppSettings = new AppSettings
            {
                DbInfo = { Connection = connection, DatabaseName = "FIRMA", Username = "sa", Password = "" },
                FirmInfo = { Username = Environment.UserName, SSOToken = Guid.NewGuid().ToString("N"), Branch = 0, FirmNumber = 1 }
            };
            ProcessHelper.Log = new Log(logFolder);
            ProcessHelper.PosLogger = new PosLog(logFolder);
            ProcessHelper.VoucherTypeTable = new VoucherType(connection, ProcessHelper.Log);
            ProcessHelper.FirmSettings = new FirmSettings();

            // Set inside the Shown handler, which runs on the UI thread before Application.Run
            // returns, so Main returns the updated value.
            var result = 0;
            var dashboard = new Dashboard();
            dashboard.Shown += (s, e) =>
            {
                var logic = new Logic();
                logic.OpenAccountSummary(input["account"].ToString(), (string)input["bankName"], "", dashboard);
                Console.WriteLine("Hesap özeti: " + logic.AccountSummary?.Text);

                var line = input["line"].ToObject<DorlevelAccountSummaryData>();
                var error = ProcessHelper.HavaleEftVirmanFisiOlustur(line);
                // An empty string means the voucher was created, and any other text is the error
                // message.
                Console.WriteLine(error == "" ? "Fiş oluşturuldu." : "Fiş oluşturulamadı: " + error);
                result = error == "" ? 0 : 1;
                // Prints each row's non-empty columns, with dates as yyyy-MM-dd and other values
                // in invariant culture.
                foreach (var table in new[] { "TBLBNKLOGTRA", "TBLBNKHESTRA" })
                    foreach (var row in ErpDatabase.Rows(table))
                        Console.WriteLine(table + ": " + string.Join(", ", row.Where(c => c.Value != null && c.Value.ToString() != "").Select(c => $"{c.Key}={(c.Value is DateTime d ? d.ToString("yyyy-MM-dd") : Convert.ToString(c.Value, System.Globalization.CultureInfo.InvariantCulture))}")));
                // BeginInvoke queues Close to run after the handler returns, which ends
                // Application.Run.
                dashboard.BeginInvoke((MethodInvoker)dashboard.Close);
            };
            Application.Run(dashboard);
            return result;
        }
    }
}
