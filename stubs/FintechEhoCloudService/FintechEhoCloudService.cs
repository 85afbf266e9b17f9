// Stand-in for the vendor's signed-in cloud rate service (FintechEhoCloudService), an outside server that can't be
// had here. It reads the central bank's (TCMB) rate sheet of the asked day in its XML form from a local folder, the
// file ddMMyyyy.xml of the folder that the appSettings key or environment variable TcmbRateFolder names; no network.
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace jalriLioBanking.Common.Services
{
    public class ExchangeRateResult
    {
        public string ErrorMessage { get; set; }
        public double ExchangeRate { get; set; }
    }

    /// <summary>
    /// Gives the forex selling rate per unit of a currency from the central bank's rate sheet of a day.
    /// </summary>
    public static class FintechEhoCloudService
    {
        private const string FolderSetting = "TcmbRateFolder";

        public static ExchangeRateResult GetExchangeRateFromTCMB(string currency, DateTime date)
        {
            var result = new ExchangeRateResult();
            string folder = ConfigurationManager.AppSettings[FolderSetting] ?? Environment.GetEnvironmentVariable(FolderSetting);
            string file = Path.Combine(folder ?? string.Empty, date.ToString("ddMMyyyy") + ".xml");
            if (string.IsNullOrEmpty(folder) || !File.Exists(file))
            {
                result.ErrorMessage = "Kur dosyası bulunamadı: " + file;
                return result;
            }
            try
            {
                var node = XDocument.Load(file).Descendants("Currency").FirstOrDefault(c => (string)c.Attribute("CurrencyCode") == currency);
                if (node == null)
                    result.ErrorMessage = "Kur bulunamadı: " + currency;
                else
                    result.ExchangeRate = double.Parse((string)node.Element("ForexSelling"), CultureInfo.InvariantCulture) / double.Parse((string)node.Element("Unit"), CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                result.ErrorMessage = ex.GetBaseException().Message;
            }
            return result;
        }
    }
}
