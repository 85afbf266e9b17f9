/*
 * Starts the SSO service as a separate mono process, from a temporary folder that holds a settings
 * file naming a proxy with an encrypted password. The test then connects the SSO client to it and
 * creates and disposes a LogoService. It checks that the process-wide default web proxy now sends
 * a service address through that proxy, with the decrypted password as its credential. Because
 * WebRequest.DefaultWebProxy is shared by the whole process, the finally block restores it before
 * stopping the process and deleting the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using EFatura.Base;
using EFatura.Utility;
using EFaturaContracts;
using Xunit;
using static Tests.StandIn;

namespace EFatura.Tests
{
    // The services take their web proxy from the SSO stand-in's settings, started on a free local port.
    [Collection("Services")]
    public class ProxyTests
    {
        [Fact]
        public void Services_UseTheProxyOfTheSsoServiceSettings()
        {
            // A new folder per run, so runs never share a settings file.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            // The service runs from the same folder as the ServiceSettings.xml written next.
            foreach (var file in new[] { "SsoService.exe", "Dorlevel.Framework.dll" })
                File.Copy(Path.Combine(bin, file), Path.Combine(folder, file));
            // The password is written encrypted with NCipherUtility; the assertion below expects
            // the plain text back from the proxy credentials.
            File.WriteAllText(Path.Combine(folder, "ServiceSettings.xml"), "<ServiceSettings><ProxySettings><UseDefaultProxy>false</UseDefaultProxy><ProxyAddress>http://vekil.example:3128</ProxyAddress>"
                + "<Username>vekil</Username><Password>" + NCipherUtility.Encrypt<AesManaged>("gizli") + "</Password></ProxySettings></ServiceSettings>");
            string address = "net.tcp://localhost:" + FreePort() + "/DorlevelSsoService";
            // FreePort comes from the statically imported StandIn class; the address is passed to
            // the service as its only argument.
            var sso = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "SsoService.exe") + "\" " + address) { UseShellExecute = false, RedirectStandardOutput = true });
            // Blocks until the service writes its first line of output, so Connect below is not
            // attempted before the process has got that far.
            sso.StandardOutput.ReadLine();
            // Saved so the finally block can undo the proxy change this test causes.
            IWebProxy before = WebRequest.DefaultWebProxy;
            try
            {
                SsoClient.Instance().Connect(address);
                // Constructing and disposing the service is the step expected to apply the proxy,
                // so no call is made on the instance.
                new LogoService(false, 999).Dispose();

                var service = new Uri("https://servis.example/PostBoxService.svc");
                // GetProxy returns the URI a request to the service address would go through.
                Assert.Equal(new Uri("http://vekil.example:3128/"), WebRequest.DefaultWebProxy.GetProxy(service));
                Assert.Equal("gizli", WebRequest.DefaultWebProxy.Credentials.GetCredential(service, "Basic").Password);
            }
            finally
            {
                WebRequest.DefaultWebProxy = before;
                SsoClient.Instance().Disconnect();
                sso.Kill();
                sso.WaitForExit();
                Directory.Delete(folder, true);
            }
        }
    }
}
