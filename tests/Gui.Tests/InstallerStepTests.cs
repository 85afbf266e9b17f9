/*
 * Runs the installation-type step inside a throwaway form while the SSO service runs on a free
 * port written to the Sso registry value. The test checks what OnEntered and OnMoveNext leave in
 * the registry, the SSO client, Globals and the MSI features. Dispose disconnects the client
 * before it stops the service.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using EFaturaContracts;
using EFaturaContracts.Enums;
using Gui.Sso;
using Microsoft.Win32;
using SharpSetup.Base;
using Xunit;
using static Tests.StandIn;

namespace Gui.Tests
{
    // 008's installer step against the SSO stand-in, started on a free local port that the registry names.
    public class InstallerStepTests : IDisposable
    {
        /// <summary>
        /// A per-user VirtualStore copy of the machine keys, which OnEntered is expected to remove
        /// as a whole.
        /// </summary>
        private const string VirtualStore = @"Software\Classes\VirtualStore\MACHINE\SOFTWARE\Wow6432Node\Dorlevel";
        private readonly Process _service;

        public InstallerStepTests()
        {
            int port = FreePort();
            _service = Start("SsoService.exe", "net.tcp://localhost:" + port + "/DorlevelSsoService");
            using (var key = Registry.LocalMachine.CreateSubKey(@"Software\Dorlevel\8.0"))
                key.SetValue("Sso", "localhost:" + port + "/DorlevelSsoService");
        }

        public void Dispose()
        {
            // Disconnects while the service is still running, before Kill.
            SsoClient.Instance().Disconnect();
            using (var key = Registry.LocalMachine.CreateSubKey(@"Software\Dorlevel\8.0"))
                key.DeleteValue("Sso", false);
            if (!_service.HasExited)
                _service.Kill();
            _service.Dispose();
        }

        [Fact]
        public void RefusedLicence_GivesOnline_AndNextPassesTheButtonsToTheFeature()
        {
            using (var form = new Form())
            using (var step = new InstallationTypeStep { Dock = DockStyle.Fill })
            {
                form.Controls.Add(step);
                form.Show();
                var online = (RadioButton)step.Controls["radioOnline"];
                var offline = (RadioButton)step.Controls["radioOffline"];

                // The subkey is created first so that the null check below proves OnEntered
                // deleted the tree, rather than that the tree never existed.
                Registry.CurrentUser.CreateSubKey(VirtualStore + @"\8.0").Close();
                step.OnEntered();
                Assert.Null(Registry.CurrentUser.OpenSubKey(VirtualStore));
                Assert.True(SsoClient.Instance().CheckIfConnected());
                Assert.Equal(EFModule.SaasEFatura, Globals.GetVariable<EFModel>("EFModel").EFModule);
                // A refused licence leaves online checked and both choices disabled.
                Assert.Equal(new[] { true, false, false, false }, new[] { online.Checked, offline.Checked, online.Enabled, offline.Enabled });

                // With online checked, MoveNext sets the EFaturaWebService feature to Local; with
                // offline checked, it sets it to Disabled.
                step.OnMoveNext(new ChangeStepEventArgs());
                Assert.Equal(FeatureState.Local, MsiConnection.Instance.Features["EFaturaWebService"].State);
                offline.Checked = true;
                step.OnMoveNext(new ChangeStepEventArgs());
                Assert.Equal(FeatureState.Disabled, MsiConnection.Instance.Features["EFaturaWebService"].State);
            }
        }

        [Fact]
        public void PleaseWaitDialog_ShowsItsMessage()
        {
            using (var dialog = new PleaseWaitDialog("Veritabanı güncelleniyor..."))
            {
                dialog.Show();
                // DoEvents lets the shown dialog handle its pending messages before it is checked.
                Application.DoEvents();
                Assert.True(dialog.Visible);
                Assert.Equal("Veritabanı güncelleniyor...", dialog.Controls["lblOperationInfo"].Text);
                dialog.Close();
            }
        }
    }
}
