/*
 * Holds what DeviceProvider reads from a PKCS#11 library: the library's description and the token
 * slots, each with its certificate, private-key and public-key handles. NSignatureSettings names
 * one library, PIN, slot and set of handles. The DisplayValue properties build list text by
 * joining a handle or slot id with a label.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace EFaturaContracts
{
    public class DeviceInfo
    {
        public LibraryInfo Library { get; set; }

        public List<NSlot> Slots { get; set; }
    }

    public class LibraryInfo
    {
        public string Description { get; set; }

        public string Manufacturer { get; set; }
    }

    public class NSlot
    {
        public int SlotId { get; set; }

        public string TokenLabel { get; set; }

        public List<NCertificate> SignerCertificates { get; set; }

        public List<NPrivateKey> SignerPrivateKeys { get; set; }

        public List<NPublicKey> SignerPublicKeys { get; set; }

        /// <summary>
        /// For example, slot 0 with token label L gives "0 - L".
        /// </summary>
        public string DisplayValue
        {
            get { return string.Format("{0} - {1}", SlotId, TokenLabel); }
        }
    }

    public class NCertificate
    {
        public int HandleId { get; set; }

        public X509Certificate2 SignerCertificate { get; set; }

        public string DisplayValue
        {
            // With no certificate only the handle number shows. Otherwise handle 3 with subject
            // simple name N gives "3 - N".
            get { return SignerCertificate == null ? HandleId.ToString() : string.Format("{0} - {1}", HandleId, SignerCertificate.GetNameInfo(X509NameType.SimpleName, false)); }
        }
    }

    public class NPrivateKey
    {
        public int HandleId { get; set; }

        public string Label { get; set; }

        public string DisplayValue
        {
            get { return string.Format("{0} - {1}", HandleId, Label); }
        }
    }

    public class NPublicKey
    {
        public int HandleId { get; set; }

        public string Label { get; set; }

        public string DisplayValue
        {
            get { return string.Format("{0} - {1}", HandleId, Label); }
        }
    }

    public class ProviderDll
    {
        public string Path { get; set; }

        public string ProviderName { get; set; }

        public string Password { get; set; }

        public string DisplayValue
        {
            // Shows the name first and the path in parentheses, e.g. "P (C:\x.dll)".
            get { return string.Format("{0} ({1})", ProviderName, Path); }
        }
    }

    /// <summary>
    /// DeviceProvider.GetDeviceInfo reads this type back from a Base64 string. Only LibraryPath,
    /// Password and SlotId are used there; the handle fields are not read.
    /// </summary>
    [Serializable]
    public class NSignatureSettings
    {
        public string LibraryPath { get; set; }

        public string Password { get; set; }

        public int SlotId { get; set; }

        public int CertificateHandle { get; set; }

        public int PrivateKeyHandle { get; set; }

        public int PublicKeyHandle { get; set; }
    }
}
