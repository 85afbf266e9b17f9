using System;
using System.Diagnostics;
using System.IO;
using SetupUI.Utils;
using SetupUI.ViewModel;
using Xunit;
using static Tests.StandIn;

namespace SetupUI.Tests
{
    // SsoProxy is static, so everything that calls it stays in this class, against the SSO stand-in
    // started on a free local port for each test.
    public class SsoProxyTests : IDisposable
    {
        private readonly Process _service;
        private readonly string _address;

        public SsoProxyTests()
        {
            _address = "//localhost:" + FreePort() + "/DorlevelSsoService";
            _service = Start("SsoService.exe", "net.tcp:" + _address);
        }

        public void Dispose()
        {
            if (!_service.HasExited)
                _service.Kill();
            _service.Dispose();
        }

        [Fact]
        public void CheckService_IsTrueOnlyWhileTheServiceAnswers()
        {
            SsoProxy.Configure(_address);
            Assert.True(SsoProxy.CheckService());

            _service.Kill();
            _service.WaitForExit();
            Assert.False(SsoProxy.CheckService());
        }

        // Each licence check gets a stand-in of its own: under load Mono's net.tcp service may hold a second
        // session's opening until the first has timed out, and SsoProxy opens a channel per call with no
        // open timeout.
        [Fact]
        public void ArchiveNumberCheck_IsRefusedWhenTheServiceRefuses()
        {
            SsoProxy.Configure(_address);
            Assert.False(SsoProxy.CheckArchiveVno("1234567890"));
        }

        [Fact]
        public void ArchiveLicenceCheck_IsRefusedWhenTheServiceRefuses()
        {
            SsoProxy.Configure(_address);
            Assert.False(SsoProxy.CheckEArchviceLicense());
        }

        [Fact]
        public void ConfigurationIsValid_NeedsLocationAndConnection_AndAsksTheSsoService()
        {
            var model = new ConfigurationViewModel { ConnectionString = "Data Source=db;Initial Catalog=DORLEVEL", SsoServiceAddress = _address };
            Assert.True(model.IsValid);

            model.InstallLocation = "";
            Assert.False(model.IsValid);
            model.InstallLocation = "/opt/Dorlevel";
            model.ConnectionString = null;
            Assert.False(model.IsValid);

            // With both given, the SSO service that does not answer makes the settings invalid.
            model.ConnectionString = "Data Source=db;Initial Catalog=DORLEVEL";
            _service.Kill();
            _service.WaitForExit();
            Assert.False(model.IsValid);
        }
    }
}
