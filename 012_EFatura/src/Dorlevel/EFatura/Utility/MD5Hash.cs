using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace Dorlevel.EFatura.Utility
{
    /// <summary>
    /// The MD5 hash sent with each document, as lower-case hexadecimal.
    /// </summary>
    public static class MD5Hash
    {
        public static string GetMD5Hash(string fileName)
        {
            return GetMD5Hash(File.ReadAllBytes(fileName));
        }

        public static string GetMD5Hash(byte[] data)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(data).Select(b => b.ToString("x2")));
        }
    }
}
