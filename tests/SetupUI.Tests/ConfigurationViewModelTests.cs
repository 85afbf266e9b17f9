/*
 * Checks ConfigurationViewModel's error text, read through its string indexer by property name,
 * where null means the value is accepted. Empty strings count as missing for required fields.
 * Proxy fields are only checked while UseProxy is on, and switching it off resets UseProxyAuth and
 * all four proxy values.
 */
using SetupUI.ViewModel;
using Xunit;

namespace SetupUI.Tests
{
    public class ConfigurationViewModelTests
    {
        [Fact]
        public void RequiredFields_AreReportedByName()
        {
            var model = new ConfigurationViewModel { InstallLocation = "", SsoServiceAddress = "", PortNumber = "", PortNumberDorlevel = "" };
            Assert.Equal("*Kurulum Lokasyonu zorunludur", model["InstallLocation"]);
            Assert.Equal("*Servis Adresi zorunludur", model["SsoServiceAddress"]);
            Assert.Equal("*Veritabanı bağlantı bilgisi zorunludur", model["ConnectionString"]);
            Assert.Equal("*Port numarası zorunludur", model["PortNumber"]);
            Assert.Equal("*Port numarası zorunludur", model["PortNumberDorlevel"]);
            // ServiceInterval has no required rule, so it stays null.
            Assert.Null(model["ServiceInterval"]);

            // ConnectionString was left unset above and still reported missing; giving it a value
            // clears the error.
            model.ConnectionString = "Data Source=db;Initial Catalog=DORLEVEL";
            Assert.Null(model["ConnectionString"]);
        }

        [Fact]
        public void ProxyFields_AreRequiredOnlyWhileTheProxyIsOn_AndAreClearedWhenItGoesOff()
        {
            var model = new ConfigurationViewModel();
            // With the proxy off, the proxy fields give no error even though they are empty.
            Assert.Null(model["ProxyAddress"]);
            Assert.Null(model["ProxyUser"]);

            model.UseProxy = true;
            model.UseProxyAuth = true;
            Assert.Equal("*Proxy Adresi zorunludur", model["ProxyAddress"]);
            Assert.Equal("*Port numarası zorunludur", model["ProxyPort"]);
            Assert.Equal("*Proxy Kull. adı zorunludur", model["ProxyUser"]);
            Assert.Equal("*Proxy Kull. şifresi zorunludur", model["ProxyPassword"]);

            model.ProxyAddress = "http://proxy";
            model.ProxyPort = "8080";
            model.ProxyUser = "user";
            model.ProxyPassword = "secret";
            Assert.Null(model["ProxyAddress"]);
            Assert.Null(model["ProxyPassword"]);

            // Turning the proxy off sets UseProxyAuth to false and empties address, port, user and
            // password, which again removes their errors.
            model.UseProxy = false;
            Assert.False(model.UseProxyAuth);
            Assert.Equal(new string[] { "", "", "", "" }, new[] { model.ProxyAddress, model.ProxyPort, model.ProxyUser, model.ProxyPassword });
            Assert.Null(model["ProxyAddress"]);
            Assert.Null(model["ProxyUser"]);
        }
    }
}
