using System.Collections.Generic;

namespace jalriLioBanking.Common.Utility
{
    public static class Constant
    {
        /// <summary>
        /// The ERP's currency numbers (NETSISSIRA of DORLEVEL..KUR) with the bank currency codes.
        /// Lira is known under both TL and TRY.
        /// </summary>
        public static readonly List<KeyValuePair<short, string>> DorlevelCurrencyTypes = new List<KeyValuePair<short, string>>
        {
            new KeyValuePair<short, string>(0, "TL"),
            new KeyValuePair<short, string>(0, "TRY"),
            new KeyValuePair<short, string>(1, "USD"),
            new KeyValuePair<short, string>(2, "EUR"),
            new KeyValuePair<short, string>(3, "GBP"),
            new KeyValuePair<short, string>(4, "CHF"),
            new KeyValuePair<short, string>(5, "JPY")
        };
    }
}
