/*
 * Builds an account statement window entirely in its constructor, from the request, the chosen
 * account and the caller's account list; nothing is loaded after that. The request and the account
 * are dereferenced directly, so both must be non-null. The list and the callback may be null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using jalriLioBanking.Common.Models;

namespace fenmeLia
{
    /// <summary>
    /// The statement screen of one account: it shows the account and period it was asked for, and
    /// the caller's other accounts; "Geri" returns to the dashboard.
    /// </summary>
    public class AccountSummary : Form
    {
        public AccountSummary(BankAccountTransactionRequest request, AccountInformation accountInformation, List<AccountInformation> accountInformationList, Action navigateBack)
        {
            Text = "Hesap Özeti - " + accountInformation.BankName;
            Width = 640;
            Height = 420;
            var info = new Label
            {
                Dock = DockStyle.Top,
                Height = 100,
                Text = $"Banka: {accountInformation.BankName} ({accountInformation.BankCode})\nHesap No: {accountInformation.AccountNo}\nIBAN: {accountInformation.Iban}\nDöviz: {accountInformation.Currency}\nTarih: {request.StartDate:dd.MM.yyyy} - {request.EndDate:dd.MM.yyyy}"
            };
            var accounts = new ListBox { Dock = DockStyle.Fill };
            // A null list shows as an empty list; each item is text of the form "BankName
            // AccountNo Currency".
            accounts.Items.AddRange((accountInformationList ?? new List<AccountInformation>()).Select(a => (object)$"{a.BankName} {a.AccountNo} {a.Currency}").ToArray());
            var back = new Button { Text = "Geri", Dock = DockStyle.Bottom };
            // Invokes the callback before closing, so the dashboard reappears first; with a null
            // callback the form simply closes.
            back.Click += (s, e) => { navigateBack?.Invoke(); Close(); };
            // The Fill list is added first because WinForms docks controls in reverse order of
            // addition. The top label and the bottom button claim their edges first, and the list
            // fills what remains; added last, it would cover them.
            Controls.Add(accounts);
            Controls.Add(info);
            Controls.Add(back);
        }
    }
}
