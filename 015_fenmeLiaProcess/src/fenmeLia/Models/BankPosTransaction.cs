using System;

namespace fenmeLia.Models
{
    /// <summary>
    /// One POS settlement line as the bank sends it (amounts as text), with the ERP codes to post it to.
    /// transmissionType 2 posts to the card-bank account, any other value to the customer.
    /// </summary>
    public class BankPosTransaction
    {
        public string posTransactionId { get; set; }
        public string ftpBank { get; set; }
        public string posNumber { get; set; }
        public string merchantNumber { get; set; }
        public DateTime transactionDate { get; set; }
        public DateTime historyOfValor { get; set; }
        public string currency { get; set; }
        public string grossAmount { get; set; }
        public string commissionAmount { get; set; }
        public string contributionAmount { get; set; }
        public string serviceCommissionAmount { get; set; }
        public int transmissionType { get; set; }
        public string receiptSerialNo { get; set; }
        public string erpBankCode { get; set; }
        public string erpBankCodeForPos { get; set; }
        public string erpCustomerCode { get; set; }
        public string accountingCode { get; set; }
        public string accountingReferenceCode { get; set; }
        public string plasiyerCode { get; set; }
        public string projectCode { get; set; }
    }

    public class BankPosFisBilgisi
    {
        public string PosTransactionId { get; set; }
        public string ErpFicheNo { get; set; }
        public string TransactionResult { get; set; }
    }
}
