/*
 * A rule definition maps bank-side fields (bank code, account, process type, description) to the
 * ERP codes a voucher is built with. RuleDefinitionsRequestDorlevel carries a rule together with a
 * token and tenant, and RuleDefinitionsResponseDorlevel returns a list of such rules with error
 * and success text. ExcelResponseServerInfo pairs one SlipSettings read from a sheet with the
 * messages collected while reading it. The remaining classes only carry values: a header cell, a
 * value triple and a payable fiche.
 */
using System.Collections.Generic;

namespace jalriLioBanking.Common.Models
{
    /// <summary>
    /// A rule definition: which bank transactions become which ERP voucher, with the codes to use.
    /// TransactionVoucherType is a VoucherType value.
    /// </summary>
    public class SlipSettings
    {
        public int Id { get; set; }
        public string BankCode { get; set; }
        public string BankAccountCode { get; set; }
        public string BankProcessTypeCode { get; set; }
        public string BankDescription { get; set; }
        /// <summary>
        /// Held as a plain int, so any number can be stored; casting it to the
        /// TransactionVoucherType enum lands on a named member only for 1 to 7, 10, 11 and 12.
        /// </summary>
        public int TransactionVoucherType { get; set; }
        public string ErpCustomerCode { get; set; }
        public string ErpBankCode { get; set; }
        public string ReceiptSerialNo { get; set; }
        public string CreditCardNo { get; set; }
        public string SafeDepositCard { get; set; }
        public string AccountingReferenceCode { get; set; }
        public string AccountingCode { get; set; }
        public string PlasiyerCode { get; set; }
        public string ProjectCode { get; set; }
        public string Description { get; set; }
        public bool IsPlasiyerCodeFromCurrentAccount { get; set; }
        public bool IsPassDescriptionFromBank { get; set; }
        public bool IsCheckBillControlEnable { get; set; }
        public bool IsFromExcel { get; set; }
        public string DetailOrGeneral { get; set; }
        /// <summary>
        /// Nullable, so null stays distinct from a real row 0.
        /// </summary>
        public int? RowKey { get; set; }
        public string CustomerOrBankDescription { get; set; }
        public string PerDiemDescription { get; set; }
        public string CurrencyType { get; set; }
        public string DebitOrCredit { get; set; }
        public string CariReportCodeOne { get; set; }
        public string CariReportCodeTwo { get; set; }
    }

    /// <summary>
    /// Inherits every rule field, so one object carries both the rule and the caller's credentials.
    /// </summary>
    public class RuleDefinitionsRequestDorlevel : SlipSettings
    {
        public string IdmToken { get; set; }
        public string TenantId { get; set; }
    }

    public class RuleDefinitionsResponseDorlevel
    {
        /// <summary>
        /// Has no initializer, so it stays null until it is assigned, unlike ErrorMessages below.
        /// </summary>
        public List<RuleDefinitionsRequestDorlevel> RuleDefinitions { get; set; }
        public string ErrorMessage { get; set; }
        public string SuccessMessage { get; set; }
    }

    public class ExcelResponseServerInfo
    {
        /// <summary>
        /// Starts as an empty list, so messages can be added without a null check.
        /// </summary>
        public List<string> ErrorMessages { get; set; } = new List<string>();
        public SlipSettings SlipSettings { get; set; }
    }

    /// <summary>
    /// A header cell of the rule sheet: its text and the column it stands in.
    /// </summary>
    public class ExcelColumnHeader
    {
        public string Value { get; set; }
        public string Row { get; set; }
    }

    public class DbValue
    {
        public string Value { get; set; }
        public string RealValue { get; set; }
        public string SetValue { get; set; }
    }

    public class PayableFicheModel
    {
        public string Bank { get; set; }
        public string BankCode { get; set; }
        public string TransactionType { get; set; }
        public string SenderIban { get; set; }
        public string BankAccountName { get; set; }
        public string ReceiverTitle { get; set; }
        public string ReceiverBankCode { get; set; }
        public string ReceiverIban { get; set; }
        public decimal Amount { get; set; }
        public string Currency { get; set; }
        public string Description { get; set; }
        public string FicheNo { get; set; }
        /// <summary>
        /// Kept as text, so nothing here checks or parses the date format.
        /// </summary>
        public string FicheDate { get; set; }
        public int FicheType { get; set; }
    }
}
