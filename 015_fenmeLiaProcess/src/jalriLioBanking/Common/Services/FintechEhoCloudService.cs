using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Xml.Linq;

namespace jalriLioBanking.Common.Services
{
    public class ExchangeRateResult
    {
        public string ErrorMessage { get; set; }
        public double ExchangeRate { get; set; }
    }

    /// <summary>
    /// Reads the central bank's (TCMB) published rate sheet of a day and gives the forex selling rate.
    /// </summary>
    public static class FintechEhoCloudService
    {
        private const string BaseUrl = "https://www.tcmb.gov.tr/kurlar/";

        public static ExchangeRateResult GetExchangeRateFromTCMB(string currency, DateTime date)
        {
            var result = new ExchangeRateResult();
            try
            {
                var url = date.Date == DateTime.Today ? BaseUrl + "today.xml" : $"{BaseUrl}{date:yyyyMM}/{date:ddMMyyyy}.xml";
                using (var client = new HttpClient())
                {
                    var xml = XDocument.Parse(client.GetStringAsync(url).Result);
                    var node = xml.Descendants("Currency").FirstOrDefault(c => (string)c.Attribute("CurrencyCode") == currency);
                    if (node == null)
                        result.ErrorMessage = "Kur bulunamadı: " + currency;
                    else
                        result.ExchangeRate = double.Parse((string)node.Element("ForexSelling"), CultureInfo.InvariantCulture) / double.Parse((string)node.Element("Unit"), CultureInfo.InvariantCulture);
                }
            }
            catch (Exception ex)
            {
                result.ErrorMessage = ex.GetBaseException().Message;
            }
            return result;
        }
    }
}
