namespace Dorlevel.EFatura.Enums
{
    /// <summary>
    /// The currencyID of UBL amounts.
    /// </summary>
    public enum CurrencyCodeContentType
    {
        TRY,
        USD,
        EUR,
        GBP
    }
}
