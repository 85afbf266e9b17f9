using System;

namespace fenmeLia.Settings
{
    /// <summary>
    /// Where the ERP company database is and who works in it; the host fills these in.
    /// </summary>
    public class AppSettings
    {
        public DbInfo DbInfo { get; set; } = new DbInfo();
        public FirmInfo FirmInfo { get; set; } = new FirmInfo();
    }

    public class DbInfo
    {
        public string Connection { get; set; }
        public string DatabaseName { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }

    public class FirmInfo
    {
        public string Username { get; set; }
        public string SSOToken { get; set; }
        public int Branch { get; set; }
        public int FirmNumber { get; set; }
    }

    public class FirmSettings
    {
        public CurrencySettings CurrencySettings { get; set; }
    }

    /// <summary>
    /// CurrencyGetOption is "MB" (central bank) or "ERP"; CurrencyERPType is the ERP's rate kind.
    /// </summary>
    public class CurrencySettings
    {
        public string CurrencyGetOption { get; set; }
        public int CurrencyERPType { get; set; }
    }

    public class ExchangeRates
    {
        public string Currency { get; set; }
        public DateTime Date { get; set; }
        public double ExchangeRate { get; set; }
    }
}
