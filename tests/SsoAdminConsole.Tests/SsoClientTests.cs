/*
 * Runs SsoClient against a local SSO service program started on a free port for each test, so
 * every test begins with a fresh service and no logins from other tests. The tests cover console
 * login, listing and removing logins, service settings, refused licence calls, and how the client
 * behaves once the service has died.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Dorlevel.Framework.SsoService.SsoContracts.Enums;
using Dorlevel.Services.SsoAdminConsole.Config;
using Xunit;
using static Tests.StandIn;

namespace SsoAdminConsole.Tests
{
    // Drives 011's SsoClient against the SSO stand-in, started on a free local port for each test.
    public class SsoClientTests : IDisposable
    {
        private readonly Process _service;
        /// <summary>
        /// xUnit builds a new test instance per test, so each test gets its own client.
        /// </summary>
        private readonly SsoClient _client = new SsoClient();

        /// <summary>
        /// The service starts first; Start returns only after the process prints its first output
        /// line, so Connect does not run ahead of the listener.
        /// </summary>
        public SsoClientTests()
        {
            string path = "//localhost:" + FreePort() + "/DorlevelSsoService";
            _service = Start("SsoService.exe", "net.tcp:" + path);
            _client.Connect(path);
        }

        /// <summary>
        /// The client is disposed before the service is stopped, and HasExited is checked because
        /// some tests kill the service themselves.
        /// </summary>
        public void Dispose()
        {
            _client.Dispose();
            if (!_service.HasExited)
                _service.Kill();
            _service.Dispose();
        }

        [Fact]
        public void LoginToConsole_AcceptsOnlyTheRightPassword()
        {
            Assert.True(_client.CheckIfConnected());

            object[] authParams;
            // A wrong password returns Error with the service's message and leaves authParams
            // null.
            var refused = _client.LoginToConsole("admin", "wrong", LoginType.Normal, out authParams);
            Assert.Equal(ResultCodes.Error, refused.ResultCode);
            Assert.Equal("Kullanıcı adı veya şifre hatalı.", refused.ResultMessage);
            Assert.Null(authParams);

            var accepted = _client.LoginToConsole("admin", "admin", LoginType.Normal, out authParams);
            Assert.Equal(ResultCodes.Success, accepted.ResultCode);
            // On success the service returns four auth values: an empty string, 1, and the user
            // name twice.
            Assert.Equal(new object[] { "", 1, "admin", "admin" }, authParams);
        }

        [Fact]
        public void Logins_AreListedUntilRemoved()
        {
            object[] authParams;
            _client.LoginToConsole("admin", "admin", LoginType.Normal, out authParams);

            // After one login exactly one entry is listed, and it carries this machine's name.
            var login = Assert.Single(_client.GetLogins());
            Assert.Equal("admin", login.Username);
            Assert.Equal(Environment.MachineName, login.ComputerName);

            // A login is removed by the UId, Pid and AppId read from the listing.
            _client.RemoveLogin(login.UId, login.Pid, login.AppId);
            Assert.Empty(_client.GetLogins());
        }

        [Fact]
        public void ServiceSettingsAreServed_LicencesRefused()
        {
            Assert.False(_client.GetServiceSettings().ProxySettings.UseDefaultProxy);

            // Licence calls are refused: GetLicenses returns Error with no summaries, and
            // reactivation fails too.
            var licences = _client.GetLicenses("0,2");
            Assert.Equal(ResultCodes.Error, licences.ResultCode);
            Assert.Null(licences.LicenseSummaries);
            Assert.Equal(ResultCodes.Error, _client.ReactivateLicense(0).ResultCode);
        }

        [Fact]
        public void CallAfterTheServiceStopped_IsAConnectionError()
        {
            _service.Kill();
            _service.WaitForExit();

            // Mono reports the broken session as a timeout, which the client answers with null; the
            // channel is dropped, and connecting again fails with the client's connection error.
            Assert.Null(_client.GetLogins());
            Assert.False(_client.CheckIfConnected());
            // After the failed call above has dropped the channel, the next call reconnects,
            // fails, and throws the client's own connection error.
            var error = Assert.Throws<CommunicationException>(() => _client.GetLogins());
            Assert.Equal("Connection Error", error.Message);
        }
    }
}
