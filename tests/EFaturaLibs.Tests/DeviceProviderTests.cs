/*
 * Tests DeviceProvider against the SoftHsmToken fixture, which xUnit creates once for this class
 * and disposes after its tests. Listing the library without a PIN finds the slot but no
 * certificate or private key. Listing the slot with the PIN returns the objects with their
 * handles. Settings turns those handles into the base64 form that GetDeviceInfo validates. The
 * second test checks that a wrong PIN or an absent slot comes back as an error result, not an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using EFaturaContracts;
using EFaturaContracts.Result;
using Xunit;

namespace EFaturaLibs.Tests
{
    public class DeviceProviderTests : IClassFixture<SoftHsmToken>
    {
        private readonly SoftHsmToken token;

        public DeviceProviderTests(SoftHsmToken token)
        {
            this.token = token;
        }

        private string Settings(string password, NSlot slot)
        {
            // Uses the handles of the first certificate and keys the given slot listing returned,
            // so validation can be compared against that listing.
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
            // The fixture creates the certificate as a private object, so without login none is
            // listed; the test expects the same of the private key.
            Assert.Equal(new object[] { token.SlotId, "EFatura", 0, 0 }, new object[] { listed.SlotId, listed.TokenLabel, listed.SignerCertificates.Count, listed.SignerPrivateKeys.Count });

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
            // A wrong PIN gives an Error result with no slot and a non-empty message.
            Assert.Equal(new object[] { ResultCodes.Error, null }, new object[] { wrongPin.ResultCode, wrongPin.Slot });
            Assert.False(string.IsNullOrEmpty(wrongPin.ResultMessage));
            var slot = DeviceProvider.GetslotInfo(SoftHsmToken.Library, SoftHsmToken.Pin, token.SlotId).Slot;
            Assert.Equal(ResultCodes.Error, DeviceProvider.GetDeviceInfo(Settings("0000", slot)).ResultCode);
            // The slot after the fixture's slot is taken to be absent, which should give an error.
            Assert.Equal(ResultCodes.Error, DeviceProvider.GetslotInfo(SoftHsmToken.Library, SoftHsmToken.Pin, token.SlotId + 1).ResultCode);
        }
    }
}
