namespace fenmeLia.LogoApp.Enums
{
    /// <summary>
    /// Currencies by the ERP's currency number (NETSISSIRA of DORLEVEL..KUR).
    /// </summary>
    public enum CurrencyType
    {
        TL = 0,
        USD = 1,
        EUR = 2,
        GBP = 3,
        CHF = 4,
        JPY = 5
    }
}
