/*
 * Opens the account summary window for one account. An AccountInformation is built from the passed
 * values, plus an optional list of accounts read from a JSON array of string pairs. When the bank
 * code and account id are both not "0", the account number and IBAN are checked through
 * ProcessHelper, and the method stops with a notice if neither is found. The form is then created
 * on the dashboard's UI thread, and the AccountSummary field keeps a single live form.
 */
using jalriLioBanking.Common;
using jalriLioBanking.Common.Models;
using jalriLioBanking.Common.Models.Enums;
using fenmeLia.Process;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace fenmeLia
{
    public class Logic
    {
        /// <summary>
        /// Holds the last form that was created. It is checked for null or disposal before a new
        /// one is made.
        /// </summary>
        public AccountSummary AccountSummary = null;
        internal void OpenAccountSummary(string prms, string bankName, string accountList = "", Dashboard _dashboard = null)
        {
            ProcessHelper.Log.Write("Method çağrıldı.", LogStatus.SUCCESS, "OpenAccountSummary");

            List<AccountInformation> accountInformationList = null;
            if (!string.IsNullOrEmpty(accountList))
            {
                accountInformationList = new List<AccountInformation>();
                // Each inner array gives element 0 and element 1 to AccountInformation, as in
                // [["a","b"]]. An inner array with fewer than two items throws, and nothing here
                // catches it.
                foreach (var account in JsonConvert.DeserializeObject<string[][]>(accountList))
                {
                    accountInformationList.Add(new AccountInformation(account[0], account[1]));
                }
            }

            AccountInformation accountInfo = new AccountInformation(prms, bankName);

            var dataModel = new BankAccountTransactionRequest(accountInfo);

            if (accountInfo.BankCode != "0" && accountInfo.AccountId != "0")
            {
                var accountNoFound = ProcessHelper.ControlAccountNo(accountInfo.AccountNo, accountInfo.Currency);
                var ibanFound = ProcessHelper.ControlIban(accountInfo.Iban, accountInfo.Currency);

                // This is true only when both checks fail; finding either the IBAN or the account
                // number is enough to go on.
                if (ibanFound == accountNoFound && !ibanFound)
                {
                    ProcessHelper.NotificationScreen.ShowScreen("Seçmiş olduğunuz hesaba ait IBAN veya Hesap Numarası tanımı ERP banka hesapları arasında bulunamamıştır. Banka hesap kartlarını kontrolü sonrasında işleminize devam edebilirsiniz.", MessageBoxIcon.Asterisk, MessageBoxButtons.OK);
                    return;
                }
            }

            // Callers must pass a dashboard, because the form is created and shown through its
            // Invoke on the UI thread.
            _dashboard.Invoke((MethodInvoker)delegate
            {
                // If a form is still open, nothing new is shown and that form stays as it is.
                if (AccountSummary?.IsDisposed ?? true)
                {
                    try
                    {
                        AccountSummary = new AccountSummary(dataModel, accountInfo, accountInformationList, delegate { _dashboard.NavigateToDashboard(); });
                        AccountSummary.Show(_dashboard);
                    }
                    catch (Exception ex)
                    {
                        // The splash form is closed before the error notice is shown.
                        DevExpress.XtraSplashScreen.SplashScreenManager.CloseForm(false);
                        ProcessHelper.NotificationScreen.ShowScreen("İşleminizi gerçekleştiremiyoruz. Lütfen daha sonra tekrar deneyiniz. ", MessageBoxIcon.Error, MessageBoxButtons.OK);
                        AccountSummary?.Dispose();
                        ProcessHelper.Log.Write("Exception: " + ex.Message, LogStatus.ERROR, "OpenAccountSummary");
                    }
                }
            });
        }

        internal string GetApproximateData(string dateRange)
        {
            return ProcessHelper.GetApproximateData(dateRange);
        }
    }
}
