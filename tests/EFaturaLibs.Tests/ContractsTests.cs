/*
 * Covers two helpers from EFaturaContracts. The first test writes program settings and one EFatura
 * entry into the 32-bit view of HKLM, reads them back through NRegistry.GetTemelsetInfo and checks
 * the converted values. Its finally block removes the entry tree and the values but leaves the key
 * itself. The second test checks that NCipherUtility encrypts to a different text on each call and
 * that every text decrypts back.
 */
using System.Security.Cryptography;
using EFaturaContracts;
using EFaturaContracts.Result;
using Microsoft.Win32;
using Xunit;

namespace EFaturaLibs.Tests
{
    public class ContractsTests
    {
        [Fact]
        public void NRegistry_ReadsTheProgramsSettingsAndItsEFaturaEntries()
        {
            const string path = @"Software\Dorlevel\9.0\Ticari";
            // The 32-bit registry view is used, so on a 64-bit system the values land where a
            // 32-bit reader looks.
            var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            try
            {
                using (var key = hklm.CreateSubKey(path))
                {
                    key.SetValue("ProgramDizini", "/opt/dorlevel");
                    key.SetValue("ConnectionString", "Data Source=localhost:5432/dorlevel;User Id=dorlevel;Password=dorlevel");
                    key.SetValue("DatabaseType", "ORACLE");
                    key.SetValue("DatabaseUser", "DORLEVEL");
                    // Values go in as strings or ints; the assertions expect Test 1 read as true,
                    // SealUsage 0 as false and the string SlotId read as the number 7.
                    using (var entry = key.CreateSubKey(@"EFatura\1"))
                    {
                        entry.SetValue("Label", "ABC_3");
                        entry.SetValue("Test", 1);
                        entry.SetValue("SealUsage", 0);
                        entry.SetValue("SlotId", "7");
                        entry.SetValue("Password", "5678");
                    }
                }

                var result = NRegistry.GetTemelsetInfo();

                Assert.Equal(ResultCodes.Success, result.ResultCode);
                var info = result.RegistryInfo;
                Assert.Equal(new[] { "/opt/dorlevel", "ORACLE", "DORLEVEL" }, new[] { info.ProgramDirectory, info.DatabaseType, info.DatabaseUser });
                var entryInfo = Assert.Single(info.EFaturaRegistryInfos);
                // CertificateHandle is never written, so it is expected to come back null.
                Assert.Equal(new object[] { "ABC_3", true, false, 7, "5678", null },
                    new object[] { entryInfo.Label, entryInfo.Test, entryInfo.SealUsage, entryInfo.SlotId, entryInfo.Password, entryInfo.CertificateHandle });
            }
            finally
            {
                using (var key = hklm.OpenSubKey(path, true))
                {
                    // Passing false stops both deletions from throwing when the test failed before
                    // creating them.
                    key.DeleteSubKeyTree("EFatura", false);
                    foreach (var name in new[] { "ProgramDizini", "ConnectionString", "DatabaseType", "DatabaseUser" })
                        key.DeleteValue(name, false);
                }
            }
        }

        [Fact]
        public void NCipherUtility_RoundTripsPasswordsWithAFreshIvEachTime()
        {
            var first = NCipherUtility.Encrypt<AesManaged>("şifre 123");
            var second = NCipherUtility.Encrypt<AesManaged>("şifre 123");

            // Two encryptions of the same text differing, while both decrypt, shows a fresh random
            // part is mixed in on each call.
            Assert.NotEqual(first, second);
            Assert.DoesNotContain("şifre", first);
            Assert.Equal("şifre 123", NCipherUtility.Decrypt<AesManaged>(first));
            Assert.Equal("şifre 123", NCipherUtility.Decrypt<AesManaged>(second));
            // The empty string decrypts to the empty string instead of failing.
            Assert.Equal(string.Empty, NCipherUtility.Decrypt<AesManaged>(string.Empty));
        }
    }
}
