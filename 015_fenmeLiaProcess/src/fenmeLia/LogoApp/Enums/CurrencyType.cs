namespace fenmeLia.LogoApp.Enums
{
    /// <summary>
    /// Currencies by the ERP's currency number (NETSISSIRA of DORLEVEL..KUR).
    /// </summary>
    public enum CurrencyType
    {
        // Lira under both of its names; TL, declared last, is the name Enum.GetName gives.
        TRY = 0,
        TL = 0,
        USD = 1,
        EUR = 2,
        GBP = 3,
        CHF = 4,
        JPY = 5
    }
}
