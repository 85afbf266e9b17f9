using Newtonsoft.Json;

namespace jalriLioBanking.Common.Models
{
    /// <summary>
    /// A bank account as the add-on's screens hand it over: prms is the account as JSON
    /// ({"BankCode":..,"AccountId":..,"AccountNo":..,"Iban":..,"Currency":..}).
    /// </summary>
    public class AccountInformation
    {
        public AccountInformation(string prms, string bankName)
        {
            JsonConvert.PopulateObject(prms, this);
            BankName = bankName;
        }

        public string BankName { get; set; }
        public string BankCode { get; set; }
        public string AccountId { get; set; }
        public string AccountNo { get; set; }
        public string Iban { get; set; }
        public string Currency { get; set; }
    }

    /// <summary>
    /// The statement request of an account, for today unless the dates are changed.
    /// </summary>
    public class BankAccountTransactionRequest
    {
        public BankAccountTransactionRequest(AccountInformation accountInformation)
        {
            AccountInformation = accountInformation;
        }

        public AccountInformation AccountInformation { get; }
        public System.DateTime StartDate { get; set; } = System.DateTime.Today;
        public System.DateTime EndDate { get; set; } = System.DateTime.Today;
    }
}
