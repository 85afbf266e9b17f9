/*
 * Holds one matched statement line as a plain data object with settable properties and no logic of
 * its own.
 */
using System;
using jalriLioBanking.Common.Models;

namespace fenmeLia.Models
{
    /// <summary>
    /// One line of a bank account statement with the ERP codes it was matched to. DebitOrCredit is
    /// "B" (debit) or "A" (credit); VoucherType is a TransactionVoucherType value.
    /// </summary>
    public class DorlevelAccountSummaryData
    {
        public string UniqueId { get; set; }
        public string AccountBankName { get; set; }
        public string AccountNumber { get; set; }
        public DateTime Date { get; set; }
        /// <summary>
        /// Amount and StringAmount are set independently; nothing here keeps the two in step.
        /// </summary>
        public double Amount { get; set; }
        public string StringAmount { get; set; }
        public string Currency { get; set; }
        /// <summary>
        /// Nullable, so a missing rate stays distinct from a rate of zero.
        /// </summary>
        public double? CurrencyRate { get; set; }
        public string DebitOrCredit { get; set; }
        /// <summary>
        /// A plain int, so nothing here limits it to defined voucher types.
        /// </summary>
        public int VoucherType { get; set; }
        public string Description { get; set; }
        public string GeneralExplanation { get; set; }
        public string YevmiyeAciklama { get; set; }
        public string CariBankaAciklama { get; set; }
        public string DekontNo { get; set; }
        public string DekontSeriNo { get; set; }
        public string NetHesCode { get; set; }
        public string ErpBankCode { get; set; }
        public string ErpCustomerCode { get; set; }
        public string ErpBankAccountingCode { get; set; }
        public string AccountingCode { get; set; }
        public string ErpCreditCardNo { get; set; }
        public string ErpCheckBillNo { get; set; }
        public string ErpSafeDepositCode { get; set; }
        public string ErpFicheNoNew { get; set; }
        public string PlasiyerCode { get; set; }
        public string ProjectCode { get; set; }
        public string MuhRefCode { get; set; }
        public string CurrentReportCode { get; set; }
        public string CurrentReportCode2 { get; set; }
        public string OppositeCurr { get; set; }
        /// <summary>
        /// OppositeCurrType is a plain int that reads 0 when unset, while OppositeCurrAmount is
        /// nullable. An absent opposite amount therefore shows as null while its type still reads
        /// 0.
        /// </summary>
        public int OppositeCurrType { get; set; }
        public double? OppositeCurrAmount { get; set; }
        public string ReceiverIban { get; set; }
        public string ReceiverAccountNo { get; set; }
        public string ReceiverBankCode { get; set; }
        public string ReceiverBranchCode { get; set; }
        /// <summary>
        /// Starts null and stays null unless a caller sets it, so readers must check it before use.
        /// </summary>
        public SlipSettings TransactionSlipSettings { get; set; }
    }
}
