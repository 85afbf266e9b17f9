namespace fenmeLia.Helpers
{
    /// <summary>
    /// The voucher type of a rule definition.
    /// </summary>
    public enum VoucherType
    {
        COLLECTION = 1,
        EXPENSE = 2,
        PAYMENT = 3,
        BILLCOLLECTION = 4,
        BILLPAYMENT = 5,
        CREDITCARD = 6,
        BANK_TO_BANK = 8,
        PROVISIONSPENDING = 10
    }
}
