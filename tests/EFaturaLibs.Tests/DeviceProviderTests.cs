using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using EFaturaContracts;
using EFaturaContracts.Result;
using Net.Pkcs11Interop.Common;
using Net.Pkcs11Interop.HighLevelAPI;
using Xunit;

namespace EFaturaLibs.Tests
{
    // Makes a softhsm2 token of its own in a temporary folder (softhsm2-util), holding an RSA key pair
    // (made by openssl, imported by softhsm2-util) and its self-signed certificate.
    public sealed class SoftHsmToken : IDisposable
    {
        public const string Library = "/usr/lib/softhsm/libsofthsm2.so";
        public const string Pin = "5678";
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "softhsm-" + Guid.NewGuid().ToString("N"));
        public readonly int SlotId;

        public SoftHsmToken()
        {
            Directory.CreateDirectory(Path.Combine(Folder, "tokens"));
            File.WriteAllText(Path.Combine(Folder, "softhsm2.conf"), "directories.tokendir = " + Path.Combine(Folder, "tokens") + "\nobjectstore.backend = file\n");
            Environment.SetEnvironmentVariable("SOFTHSM2_CONF", Path.Combine(Folder, "softhsm2.conf"));
            Run("softhsm2-util", "--init-token --free --label EFaturaLibs --so-pin 1234 --pin " + Pin);
            Run("openssl", "req -x509 -newkey rsa:2048 -nodes -days 30 -subj /CN=EFaturaImza -keyout key.pem -outform DER -out cert.der");
            Run("softhsm2-util", "--import key.pem --token EFaturaLibs --label imza --id 01 --pin " + Pin);

            var factories = new Pkcs11InteropFactories();
            using (var library = factories.Pkcs11LibraryFactory.LoadPkcs11Library(factories, Library, AppType.MultiThreaded))
            {
                var slot = library.GetSlotList(SlotsType.WithTokenPresent).First(s => s.GetTokenInfo().Label == "EFaturaLibs");
                SlotId = (int)slot.SlotId;
                using (var session = slot.OpenSession(SessionType.ReadWrite))
                {
                    session.Login(CKU.CKU_USER, Pin);
                    var f = session.Factories.ObjectAttributeFactory;
                    var certificate = new X509Certificate2(Path.Combine(Folder, "cert.der"));
                    session.CreateObject(new List<IObjectAttribute>
                    {
                        f.Create(CKA.CKA_CLASS, CKO.CKO_CERTIFICATE), f.Create(CKA.CKA_CERTIFICATE_TYPE, CKC.CKC_X_509), f.Create(CKA.CKA_TOKEN, true),
                        f.Create(CKA.CKA_LABEL, "imza"), f.Create(CKA.CKA_SUBJECT, certificate.SubjectName.RawData), f.Create(CKA.CKA_VALUE, certificate.RawData)
                    });
                    session.Logout();
                }
            }
        }

        private void Run(string program, string arguments)
        {
            var start = new ProcessStartInfo(program, arguments) { WorkingDirectory = Folder, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            start.EnvironmentVariables["SOFTHSM2_CONF"] = Path.Combine(Folder, "softhsm2.conf");
            using (var process = Process.Start(start))
            {
                var output = process.StandardOutput.ReadToEndAsync();
                var error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new InvalidOperationException(program + " " + arguments + ": " + output.Result + error);
            }
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }

    public class DeviceProviderTests : IClassFixture<SoftHsmToken>
    {
        private readonly SoftHsmToken token;

        public DeviceProviderTests(SoftHsmToken token)
        {
            this.token = token;
        }

        private string Settings(string password, NSlot slot)
        {
            return Convert.ToBase64String(Helpers.ObjectToByteArray(new NSignatureSettings
            {
                LibraryPath = SoftHsmToken.Library, Password = password, SlotId = token.SlotId, CertificateHandle = slot.SignerCertificates[0].HandleId,
                PublicKeyHandle = slot.SignerPublicKeys[0].HandleId, PrivateKeyHandle = slot.SignerPrivateKeys[0].HandleId
            }));
        }

        [Fact]
        public void DeviceProvider_ListsTheTokensSlotCertificateAndKeys()
        {
            var device = DeviceProvider.GetDeviceInfoByPassword(SoftHsmToken.Library);
            Assert.Equal(ResultCodes.Success, device.ResultCode);
            var listed = Assert.Single(device.DeviceInfo.Slots);
            Assert.Equal(new object[] { token.SlotId, "EFaturaImza" }, new object[] { listed.SlotId, listed.SignerCertificates.Single().SignerCertificate.GetNameInfo(X509NameType.SimpleName, false) });
            Assert.Empty(listed.SignerPrivateKeys);

            var slot = DeviceProvider.GetslotInfo(SoftHsmToken.Library, SoftHsmToken.Pin, token.SlotId);
            Assert.Equal(ResultCodes.Success, slot.ResultCode);
            Assert.Equal("CN=EFaturaImza", Assert.Single(slot.Slot.SignerCertificates).SignerCertificate.Subject);
            Assert.Equal("imza", Assert.Single(slot.Slot.SignerPrivateKeys).Label);
            Assert.Equal("imza", Assert.Single(slot.Slot.SignerPublicKeys).Label);

            // Validating stored settings finds the token's objects under the handles the listing gave.
            var validated = DeviceProvider.GetDeviceInfo(Settings(SoftHsmToken.Pin, slot.Slot)).DeviceInfo.Slots.Single();
            Assert.Equal(new[] { slot.Slot.SignerCertificates[0].HandleId, slot.Slot.SignerPrivateKeys[0].HandleId, slot.Slot.SignerPublicKeys[0].HandleId },
                new[] { validated.SignerCertificates.Single().HandleId, validated.SignerPrivateKeys.Single().HandleId, validated.SignerPublicKeys.Single().HandleId });
        }

        [Fact]
        public void DeviceProvider_GivesAnErrorForAWrongPinOrAMissingSlot()
        {
            var wrongPin = DeviceProvider.GetslotInfo(SoftHsmToken.Library, "0000", token.SlotId);
            Assert.Equal(new object[] { ResultCodes.Error, null }, new object[] { wrongPin.ResultCode, wrongPin.Slot });
            Assert.False(string.IsNullOrEmpty(wrongPin.ResultMessage));
            var slot = DeviceProvider.GetslotInfo(SoftHsmToken.Library, SoftHsmToken.Pin, token.SlotId).Slot;
            Assert.Equal(ResultCodes.Error, DeviceProvider.GetDeviceInfo(Settings("0000", slot)).ResultCode);
            Assert.Equal(ResultCodes.Error, DeviceProvider.GetslotInfo(SoftHsmToken.Library, SoftHsmToken.Pin, token.SlotId + 1).ResultCode);
        }
    }
}
