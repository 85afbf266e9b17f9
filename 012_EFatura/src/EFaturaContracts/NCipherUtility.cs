using System.Security.Cryptography;
using Dorlevel.Framework.SsoService.SsoContracts.Security;

namespace EFaturaContracts
{
    /// <summary>
    /// Encrypts the passwords kept in the settings table with the framework's CipherUtility, as plain
    /// Base64; an empty text stays empty.
    /// </summary>
    public static class NCipherUtility
    {
        public static string Encrypt<T>(string value) where T : SymmetricAlgorithm, new()
        {
            return string.IsNullOrEmpty(value) ? string.Empty : CipherUtility.Encrypt<T>(value, false);
        }

        public static string Decrypt<T>(string value) where T : SymmetricAlgorithm, new()
        {
            return string.IsNullOrEmpty(value) ? string.Empty : CipherUtility.Decrypt<T>(value);
        }
    }
}
